/*
 * A monster's basic attack on the player, run as a state machine that moves one state per Update
 * call. It sets damage from the monster's attack and the first parameter and rolls evasion and
 * critical. It then plays attack and hit effects with short timed gaps, applies either damage or
 * an avoidance, and logs the result. Interrupt hooks fire around the hit check and, only on a hit,
 * around the damage step. If the owner is already dead at the start, it goes straight to End.
 */
using UnityEngine;
using Evlalin;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
	public class MonsterSkillParts_1100023 : MonsterSkillParts
	{
		protected enum State
		{
			Target,

			TimingHitCheckBefore,
			HitCheck,
			TimingHitCheckAfter,

			AttackEffect,
			HitEffect,
			DamageEffect,
			TimingDamageBefore,
			Damage,
			TimingDamageAfter,

			Log,

			PlayerDieJudge,
			TimingPlayerAlive,

			End,
		};
		/// <summary>
		/// Both thresholds are compared against one accumulator that is reset only in AttackEffect.
		/// The damage step therefore starts about 0.04 seconds after the attack effect, not 0.04
		/// after the hit effect.
		/// </summary>
		protected const float effectWaitHit = 0.02f;
		protected const float effectWaitDamage = 0.04f;

		protected State _state;
		
		protected bool _miss;
		protected bool _criticalHit;

		protected float _effectWait;

		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
		};

		private static readonly uint[] useBuffData = new uint[]
		{
		};

		public MonsterSkillParts_1100023(uint partsID, float[] parameters, Monster monster) : base(partsID,parameters,monster)
		{
			_state = State.Target;
		}

		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;
			switch (_state)
			{
				case State.Target:
					if (ownerMonster.IsAlive())
					{
						_state = State.TimingHitCheckBefore;
					}
					else
					{
						_state = State.End;
					}
					break;

				case State.TimingHitCheckBefore:
					// Damage is the monster's attack scaled by the first parameter as a percentage
					// and truncated to int: attack 33 with parameter 50 gives 16.5, stored as 16.
					// Setting it before the interrupt lets interrupt handlers see the value.
					damage.SetDamage((int)((float)ownerMonster.GetAttack() * _parameters[0].value / 100f), MinoType.ElementType.None);
					InterruptManager.Interrupt(MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.HitCheckBefore, this);
					_state = State.HitCheck;
					break;

				case State.HitCheck:
					bool tutorialFlag = core.IsTutorial();
					// In a tutorial neither branch can fire, so the attack always hits and is
					// never critical. Because the two checks form an else-if chain, a critical is
					// rolled only when the attack did not miss.
					if (!tutorialFlag && core.player.CanAvoid() && !damage.IsHit(100f, core.parameter.avoidanceRate, 50))
					{
						_miss = true;
					}
					else if (!tutorialFlag && damage.IsCritical(Table.MonsterTable.GetCritical(ownerMonster.GetMonsterID())))
					{
						_criticalHit = true;
					}
					_state = State.TimingHitCheckAfter;
					break;

				case State.TimingHitCheckAfter:
					InterruptManager.Interrupt(MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.HitCheckAfter, this);
					_state = State.AttackEffect;
					break;

				case State.AttackEffect:
					if (_miss)
					{
						core.effectManager.Play(EffectManager.EffectType.MonsterAttack, core.effectManager.transform.TransformPoint(Defines.playerHPPosition), 0f);
						SoundManager.PlaySE("SE_DUNGEON_PLAYER_ATTACK_MISS");
					}
					else
					{
						core.effectManager.Play(EffectManager.EffectType.MonsterAttack, core.effectManager.transform.TransformPoint(Defines.playerHPPosition), 0f);
						SoundManager.PlaySE("SE_DUNGEON_MONSTER_ATTACK_COMMON");
					}
					_effectWait = 0f;
					_state = State.HitEffect;
					// Update returns false on the frame the attack effect starts and on each frame
					// spent waiting in the next two states.
					return false;

				case State.HitEffect:
					if (_effectWait >= effectWaitHit)
					{
						if (_miss)
						{
						}
						else
						{
							core.effectManager.Play(EffectManager.EffectType.MonsterHit, core.effectManager.transform.TransformPoint(Defines.playerHPPosition), 0f);
						}
						_state = State.DamageEffect;
					}
					else
					{
						_effectWait += Time.deltaTime;
						return false;
					}
					break;

				case State.DamageEffect:
					if (_effectWait >= effectWaitDamage)
					{
						// A miss skips TimingDamageBefore and goes straight to Damage, where the
						// player's Avoid is called instead of damage being applied.
						if (_miss)
						{
							_state = State.Damage;
						}
						else
						{
							_state = State.TimingDamageBefore;
						}
					}
					else
					{
						_effectWait += Time.deltaTime;
						return false;
					}
					break;

				case State.TimingDamageBefore:
					InterruptManager.Interrupt(MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.DamageBefore, this);
					_state = State.Damage;
					break;

				case State.Damage:
					if (_miss)
					{
						core.player.Avoid();
					}
					else
					{
						damage.GetDamage();
						core.player.Damage(damage.lastDamage);
					}
					_state = State.Log;
					break;

				case State.Log:
					// A miss is logged only when hitRate0 is not set on the damage object; after a
					// miss the flow also skips the DamageAfter interrupt.
					if (_miss)
					{
						if (!damage.hitRate0)
						{
							PutSituationMessage(CommonProgramText.LogMessage.Txt90014);
						}
					}
					else
					{
						PutSituationMessage(0);
						PutSituationMessage(CommonProgramText.LogMessage.Txt90013);
					}
					if (_miss)
					{
						_state = State.PlayerDieJudge;
					}
					else
					{
						_state = State.TimingDamageAfter;
					}
					break;

				case State.TimingDamageAfter:
					InterruptManager.Interrupt(MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.DamageAfter, this);
					_state = State.PlayerDieJudge;
					break;

				case State.PlayerDieJudge:
					_state = State.TimingPlayerAlive;
					break;

				case State.TimingPlayerAlive:
					_state = State.End;
					break;
			}
			return true;
		}
		public override bool IsEnd()
		{
			return _state == State.End;
		}

		private static bool IsDead(Monster monster)
		{
			return !monster.IsAlive();
		}
	}
}
