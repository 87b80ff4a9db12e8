/*
 * Routes effect requests by EffectType to the pooled controller set for that type. Start pairs
 * each slot of the inspector array with the enum value of the same index and skips empty slots, so
 * the array order must follow the enum. Play returns the started instance, or null when no
 * controller is set. IsPlaying is true while any controller has an effect running.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DungeonPlayScene
{
	public class EffectManager : MonoBehaviour
	{
		public enum EffectType
		{
			PlayerAttack,
			PlayerHit,
			PlayerCriticalAttack,
			PlayerCriticalHit,
			PanelOpen,
			GetGold,
			GetIngredient,
			GetEquipment,
			GetCookware,
			KeepItem,
			MonsterAttack,
			MonsterHit,
			MonsterDead,
			SoulGet,
			SoulNum,
			Damage,
			Heal,
			AppearMonster,
			AppearBoss,
			ApeearIngredient,
			BuffIn,
			DebuffIn,
			TransparentPanel,
			AutoSoulBoostChara,
			PlayerAttackDragon,
			PlayerHitDragon,
			PlayerCriticalAttackDragon,
			PlayerCriticalHitDragon,
			PlayerAttackNightmare,
			PlayerHitNightmare,
			PlayerCriticalAttackNightmare,
			PlayerCriticalHitNightmare,
			/// <summary>
			/// Max counts the types rather than naming an effect, and it sizes the default
			/// inspector array.
			/// </summary>
			Max
		};
		private Dictionary<EffectType, EffectController> _effectControllers;
		public EffectController[] _inputEffectControllers = new EffectController[(int)EffectType.Max];
		protected virtual void Awake()
		{
		}

		protected virtual void Start()
		{
			_effectControllers = new Dictionary<EffectType, EffectController>();
			EffectType type = EffectType.PlayerAttack;
			foreach (EffectController controller in _inputEffectControllers)
			{
				if (controller != null)
				{
					_effectControllers.Add(type, controller);
				}
				// type advances even for empty slots, which keeps array index and enum value
				// aligned; an array longer than Max would produce keys past Max.
				type++;
			}
		}

		protected virtual void Update()
		{
		}

		public EffectBase Play(EffectType type, Vector3 position, float delay = 0)
		{
			EffectController controller;
			// _effectControllers is only built in Start, so calling Play before then throws
			// NullReferenceException.
			if (!_effectControllers.TryGetValue(type, out controller) || controller == null)
			{
				return null;
			}
			EffectBase effect = controller.Play(position, delay);

			return effect;
		}

		public bool IsPlaying()
		{
			foreach (EffectController effectController in _effectControllers.Values)
			{
				if (effectController.IsPlaying())
				{
					return true;
				}
			}

			return false;
		}
	}
}
