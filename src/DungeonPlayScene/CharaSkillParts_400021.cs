/*
 * Hits random living targets a set number of times, with damage scaled from the player's attack.
 * No target is hit twice until every living target has been hit once. Each hit plays an element
 * effect, waits a short timer, prepares the shared damage record and fires DamageBefore. It then
 * rolls the damage once, queues a DamageMonster action, writes a message from the element resist
 * and fires DamageAfter. When the hit count runs out, a last pass visits every original target
 * once before the part ends. If there is no living target at the start, success is cleared and the
 * part ends at once.
 */
using Game.Utility;
using UnityEngine;
using System;
using System.Collections.Generic;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
	public class CharaSkillParts_400021 : CharaSkillParts
	{
		protected enum State
		{
			Target,
			SkillPartsEffect,
			SkillPartsEffectWait,
			TimingDamageBefore,
			Damage,
			TimingDamageAfter,
			Log,
			NextCheck,
			MonsterDieJudge,
			TimingMonsterAlive,
			End
		}

		protected State _state;
		protected List<Monster> _targetMonsters = new List<Monster>();
		protected List<Monster> _monsters;
		protected float _damagePercentage;
		/// <summary>
		/// Hits left. It is checked only after a hit, so a count of 0 or less still gives one hit.
		/// </summary>
		protected int _attackCount;
		protected EffectBase _skillEffect;
		protected EffectBase _hitEffect;
		protected EffectBase _damageEffect;
		protected const float effectWait = 0.1f;
		protected float _effectWait;

		private static readonly Action.EffectResourceData[] effectFileInfos =
		{
			new Action.EffectResourceData("SkillAttackNormalPercentage01", 5),
			new Action.EffectResourceData("SkillAttackFirePercentage01", 5),
			new Action.EffectResourceData("SkillAttackThunderPercentage01", 5),
			new Action.EffectResourceData("SkillAttackIcePercentage01", 5),
			new Action.EffectResourceData("SkillAttackWindPercentage01", 5),
			new Action.EffectResourceData("SkillAttackDark", 5)
		};


		private static readonly uint[] useBuffData = { };

		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		/// <summary>
		/// The percentage is interpolated by level, then raised by soul boost, where 50 boosts
		/// reach _boostMax. With initial 100, level max 200, boost max 250, at level 5 of 10 with
		/// 25 boosts: 100 + 100*4/9 = 144.4, plus 150*0.5 = 219.4, which floors to 219. A maxLevel
		/// of 1 gives the initial value.
		/// </summary>
		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			float[] parameters = new float[10];

			float magicPercentage = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
			magicPercentage += (parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * (soulBoostNum / 50.0f);
			magicPercentage = Mathf.Floor(magicPercentage);
			parameters[0] = magicPercentage;

			// The hit count and element come straight from their initial values, with no level or
			// soul boost scaling.
			float hitNum = parametersInfo[1]._initial.value;
			parameters[1] = hitNum;

			float elementType = parametersInfo[2]._initial.value;
			parameters[2] = elementType;

			// Each slot is clamped to [0, _boostMax]. With the summary's numbers at level 10 of 10
			// and 50 boosts, the percentage is 200 + 150 = 350, clamped to 250.
			for (int i = 0; i < parameters.Length; ++i)
			{
				parameters[i] = Mathf.Clamp(parameters[i], 0, parametersInfo[i]._boostMax.value);
			}
			return parameters;
		}

		public CharaSkillParts_400021(uint partsID, float[] parameters, Character owner)
			: base(partsID, parameters, owner)
		{
			Initialize();
		}

		public CharaSkillParts_400021(uint partsID, float[] parameters, uint owner)
			: base(partsID, parameters, owner)
		{
			Initialize();
		}

		private void Initialize()
		{
			_state = State.Target;

			// Kept as a whole percentage; the division by 100 happens when the damage is set.
			_damagePercentage = _parameters[0].value;

			_attackCount = (int)_parameters[1].value;
		}

		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;

			switch (_state)
			{
				case State.Target:
					{
						_targetMonsters.AddRange(core.monsterManager.GetLocatableTargetObjects());
						if (_targetMonsters.Count > 0)
						{
							_monsters = new List<Monster>(_targetMonsters);
							// _targetMonsters keeps the dead as well; only the working copy is
							// filtered, both here and on refill.
							_monsters.RemoveAll(IsDead);
							if (_monsters.Count > 0)
							{
								_state = State.SkillPartsEffect;
							}
							else
							{
								success = false;
								_state = State.End;
							}
						}
						else
						{
							success = false;
							_state = State.End;
						}
					}
					break;
				case State.SkillPartsEffect:
					{
						targetMonster = _monsters[UnityEngine.Random.Range(0, _monsters.Count)];

						// Element values 0 to 6 pick entries 0, 1, 2, 3, 4, 3 and 5, so values 3
						// and 5 share an effect.
						int[] effectList =
						{
							0, 1, 2, 3, 4, 3, 5
						};
						_skillEffect = core.charaSkillEffectManager.Play(effectFileInfos[effectList[(int)_parameters[2].value]], targetMonster.transform.position);
						
						_effectWait = effectWait;
						_state = State.SkillPartsEffectWait;
					}
					break;
				case State.SkillPartsEffectWait:
					{
						if (_effectWait <= 0)
						{
							_state = State.TimingDamageBefore;
						}
						else
						{
							_effectWait -= Time.deltaTime;
							return false;
						}
					}
					break;
				case State.TimingDamageBefore:
					{
						// With attack 80 and a percentage of 219, the damage is (int)(80 * 219 /
						// 100.0) = 175.
						damage.SetDamage((int)(core.player.GetAttack() * _damagePercentage / 100.0f), (MinoType.ElementType)_parameters[2].value, targetMonster);
						InterruptManager.Interrupt(GetInterruptSource(), MinoType.InterruptTiming.DamageBefore, this);
						
						_state = State.Damage;
					}
					break;
				case State.Damage:
					{
						// ダメージを一度先に抽選して耐性計算させる
						damage.GetDamage(false, 9999);
						
						// ダメージ処理
						if (ownerCharacter != null)
						{
							ActionManager.Add(new DamageMonster(this, true, false, Defines.DamageType.Skill, 9999));
						}
						else
						{
							ActionManager.Add(new DamageMonster(this, true, false, Defines.DamageType.Item, 9999));
						}

						_state = State.Log;
					}
					break;
				case State.Log:
					{
						// The message follows this hit's resist: above 1.0 gives message 1, below
						// 1.0 gives message 2, and exactly 1.0 gives message 0. It is written
						// before the DamageAfter interrupt.
						if (damage.elementResist > 1.0f)
						{
							PutSituationMessage(1);
						}
						else if (damage.elementResist < 1.0f)
						{
							PutSituationMessage(2);
						}
						else
						{
							PutSituationMessage(0);
						}

						_state = State.TimingDamageAfter;
					}
					break;
				case State.TimingDamageAfter:
					{
						// ダメージ処理後
						InterruptManager.Interrupt(GetInterruptSource(), MinoType.InterruptTiming.DamageAfter, this);

						_state = State.NextCheck;
					}
					break;
				case State.NextCheck:
					{
						// Take 3 hits and two living targets A and B. The first two hits take each
						// once in random order. The pool then empties with one hit left and is
						// refilled from the living targets for the third hit.
						_attackCount--;
						_monsters.Remove(targetMonster);
						if (_attackCount > 0 && _monsters.Count <= 0)
						{
							// 残数が回数を満たないとき最初から候補を設定しなおす
							_monsters = new List<Monster>(_targetMonsters);
							_monsters.RemoveAll(IsDead);
							if (_monsters.Count <= 0)
							{
								// 候補零のときここで終了させる
								_attackCount = 0;
							}
						}

						if (_attackCount > 0)
						{
							_state = State.SkillPartsEffect;
						}
						else
						{
							// The final pass uses the unfiltered target list, so dead targets are
							// visited too.
							_monsters = new List<Monster>(_targetMonsters);

							_state = State.MonsterDieJudge;
						}
					}
					break;
				case State.MonsterDieJudge:
					{
						targetMonster = _monsters[0];
						
						_state = State.TimingMonsterAlive;
					}
					break;
				case State.TimingMonsterAlive:
					{
						_monsters.Remove(targetMonster);

						if (_monsters.Count > 0)
						{
							_state = State.MonsterDieJudge;
						}
						else
						{
							_state = State.End;
						}
					}
					break;
			}

			return true;
		}

		public override bool IsEnd()
		{
			return _state == State.End;
		}

		static bool IsDead(Monster monster)
		{
			return !monster.IsAlive();
		}
	}

}//namespace DungeonPlayScene
