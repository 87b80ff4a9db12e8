/*
 * Builds a skill part that, on its first Update, queues one percentage-damage action against every
 * visible monster and then finishes on the next Update. GetParameters turns table rows into the
 * ten-slot float array the part is built with, and Update later reads slots 0 to 3 back from
 * _parameters as rate, element, number and loop. Only each row's initial value is used, so level
 * and soul boost do not change the result.
 */
namespace DungeonPlayScene
{
	using UnityEngine;

	/// <summary>WB 広域大地の鉄槌: 索敵範囲内の表示されているすべてのモンスターに対し属性増減しているATKの[n]%分のダメージを与える。(パーセンテージ溜め)</summary>
	public class CharaSkillParts_400054 : CharaSkillParts
	{
		public CharaSkillParts_400054(uint partsID, float[] parameters, Character owner)
		: base(partsID, parameters, owner)
		{
			this.Initialize();
		}

		public CharaSkillParts_400054(uint partsID, float[] parameters, uint owner)
		: base(partsID, parameters, owner)
		{
			this.Initialize();
		}

		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillAttackNormalPercentage01", 5),
			new Action.EffectResourceData("SkillAttackFirePercentage01", 5),
			new Action.EffectResourceData("SkillAttackThunderPercentage01", 5),
			new Action.EffectResourceData("SkillAttackIcePercentage01", 5),
			new Action.EffectResourceData("SkillAttackWindPercentage01", 5),
		};

		private static readonly uint[] useBuffData = new uint[]
		{
		};
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}
		/// <summary>
		/// parametersInfo must hold at least ten rows, because the clamp loop reads _boostMax at
		/// every index up to 9; slots 4 to 9 are never set and stay 0 after clamping.
		/// </summary>
		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			var parameters = new float[10];

			float rate = parametersInfo[0]._initial.value;
			parameters[0] = rate;
			float elementType = parametersInfo[1]._initial.value;
			parameters[1] = elementType;
			float number = parametersInfo[2]._initial.value;
			parameters[2] = number;
			float loop = parametersInfo[3]._initial.value;
			parameters[3] = loop;

			// Keeps each slot within 0 and that row's boostMax; for example an initial rate of 150
			// with boostMax 120 becomes 120.
			for (int i = 0; i < 10; i++)
			{
				parameters[i] = Mathf.Clamp(parameters[i], 0.0f, parametersInfo[i]._boostMax.value);
			}

			return parameters;
		}


		protected enum State
		{
			Damage,
			DamageWait,
			End,
		}
		protected State _state;

		protected const float effectWait = 0.1f;
		protected float _effectWait;

		private void Initialize()
		{
			this._state = State.Damage;
		}

		public override bool Update()
		{
			switch (_state)
			{
			case State.Damage:
				// The element is stored as a float and cast through int to the enum, so a table
				// value of 2.0 selects the enum member whose value is 2; number and loop are
				// truncated the same way.
				ActionManager.Add(new DamageMonsterPercentage(this, MinoType.MonsterTarget.VisibleAll, _parameters[0].value, (MinoType.ElementType)(int)_parameters[1].value, (int)_parameters[2].value, (int)_parameters[3].value, -1, effectFileInfos));
				_state = State.DamageWait;
				break;
			// Adds one more Update after the action is queued, so IsEnd becomes true on the second
			// call rather than the first.
			case State.DamageWait:
				_state = State.End;
				break;
			}
			return true;
		}

		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}
}
