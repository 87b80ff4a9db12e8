/*
 * Deals element damage, based on the player's attack, to every targetable living monster on the
 * grid, one monster per loop, and logs the outcome. Each pass plays an element effect on the first
 * remaining target and waits a short timer. It then sets up the shared damage record, fires the
 * DamageBefore interrupt, queues a DamageMonster action, records the damage and element resist for
 * that monster and fires DamageAfter. After all hits, a second pass visits every target once. The
 * Log state then writes one shared message or one per monster, unless they were already written
 * per hit.
 */
using Game.Utility;
using UnityEngine;
using System;
using System.Collections.Generic;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
	public class CharaSkillParts_400020 : CharaSkillParts
	{
		protected enum State
		{
			Target,
			SkillPartsEffect,
			SkillPartsEffectWait,
			TimingDamageBefore,
			Damage,
			LogForward,
			TimingDamageAfter,
			MonsterDieJudge,
			TimingMonsterAlive,
			Log,
			End
		}

		protected State _state;
		protected List<Monster> _targetMonsters = new List<Monster>();
		protected List<Monster> _monsters;
		protected float _damagePercentage;
		/// <summary>
		/// Set when any hit had an element resist other than 1.0, which rules out the single shared
		/// message.
		/// </summary>
		protected bool _weekOrResist;
		/// <summary>
		/// Filled in LogForward. Dictionary.Add throws on a repeated key, so each monster may be
		/// hit only once per run.
		/// </summary>
		protected Dictionary<Monster, int> _damages = new Dictionary<Monster, int>();
		protected Dictionary<Monster, float> _elementResists = new Dictionary<Monster, float>();
		protected EffectBase _skillEffect;
		protected EffectBase _hitEffect;
		protected const float effectWait = 0.1f;
		protected float _effectWait;
		/// <summary>
		/// Fixed at construction from whether a DamageAfter interrupt exists. When true, each hit
		/// is logged right away and the final Log state writes nothing.
		/// </summary>
		protected bool _logForward;

		private static readonly Action.EffectResourceData[] effectFileInfos =
		{
			new Action.EffectResourceData("SkillAttackFirePercentage01", 5),
			new Action.EffectResourceData("SkillAttackThunderPercentage01", 5),
			new Action.EffectResourceData("SkillAttackIcePercentage01", 5),
			new Action.EffectResourceData("SkillAttackWindPercentage01", 5),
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

		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			float[] parameters = new float[10];

			float magicPercentage = parametersInfo[0]._initial.value;
			parameters[0] = magicPercentage;

			float elementType = parametersInfo[1]._initial.value;
			parameters[1] = elementType;

			for (int i = 0; i < parameters.Length; ++i)
			{
				parameters[i] = Mathf.Clamp(parameters[i], 0, parametersInfo[i]._boostMax.value);
			}
			return parameters;
		}

		public CharaSkillParts_400020(uint partsID, float[] parameters, Character owner)
			: base(partsID, parameters, owner)
		{
			Initialize();
		}

		public CharaSkillParts_400020(uint partsID, float[] parameters, uint owner)
			: base(partsID, parameters, owner)
		{
			Initialize();
		}

		private void Initialize()
		{
			_state = State.Target;
			// Stored as a fraction, so a parameter of 150 gives 1.5.
			_damagePercentage = _parameters[0].value / 100.0f;
			_logForward = InterruptManager.IsInterrupt(MinoType.InterruptTiming.DamageAfter);
		}

		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;

			switch (_state)
			{
				case State.Target:
					{
						// The outer index runs 0 to 5 and the inner 0 to 4, and the order of hits
						// follows this scan, inner index first.
						for (int j = 0; j < 6; ++j)
						{
							for (int i = 0; i < 5; ++i)
							{
								Monster monster = core.monsterManager[i, j];
								if (monster != null)
								{
									if(monster.CanTarget() && monster.IsAlive() == true)
									{
										_targetMonsters.Add(monster);
									}
								}
							}
						}

						if (_targetMonsters.Count > 0)
						{
							_monsters = new List<Monster>(_targetMonsters);
							_state = State.SkillPartsEffect;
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
						targetMonster = _monsters[0];

						// Maps the element value to an effect entry: 0 and 1 play entry 0, 2 plays
						// entry 1, 3 plays entry 2, and 4 to 6 play entry 3. The value must be 0
						// to 6 to index the table.
						int[] effectList =
						{
							0, 0, 1, 2, 3, 3, 3
						};

						_skillEffect = core.charaSkillEffectManager.Play(effectFileInfos[effectList[(int)_parameters[1].value]], targetMonster.transform.position);
						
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
						// With attack 80 and a parameter of 150, the damage is (int)(80 * 1.5) =
						// 120. The cast drops any fraction.
						damage.SetDamage((int)(core.player.GetAttack() * _damagePercentage), (MinoType.ElementType)_parameters[1].value, targetMonster);
						InterruptManager.Interrupt(GetInterruptSource(), MinoType.InterruptTiming.DamageBefore, this);

						_state = State.Damage;
					}
					break;
				case State.Damage:
					{
						// ダメージ処理
						if (ownerCharacter != null)
						{
							// The damage counts as Skill when an owning character exists and as
							// Item otherwise.
							ActionManager.Add(new DamageMonster(this, true, false, Defines.DamageType.Skill, 9999));
						}
						else
						{
							ActionManager.Add(new DamageMonster(this, true, false, Defines.DamageType.Item, 9999));
						}

						_state = State.LogForward;
					}
					break;
				case State.LogForward:
					{
						this._damages.Add(targetMonster, damage.lastDamage);

						this._elementResists.Add(targetMonster, damage.elementResist);
						if (damage.elementResist != 1.0f)
						{
							_weekOrResist = true;
						}

						if (_logForward)
						{
							PutLog();
						}
						
						_state = State.TimingDamageAfter;
					}
					break;
				case State.TimingDamageAfter:
					{
						InterruptManager.Interrupt(GetInterruptSource(), MinoType.InterruptTiming.DamageAfter, this);
						
						_monsters.Remove(targetMonster);

						if (_monsters.Count > 0)
						{
							_state = State.SkillPartsEffect;
						}
						else
						{
							// The working copy is refilled so that the MonsterDieJudge loop visits
							// each original target once more.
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
							_state = State.Log;
						}
					}
					break;
				case State.Log:
					{
						if (!_logForward)
						{
							// One shared message is used only when there were hits, no resist
							// differed from 1.0 and IsSameValue holds against the last hit's
							// damage. Otherwise each stored result is replayed.
							if ((_damages.Count > 0) && (!_weekOrResist && IsSameValue(_damages, damage.lastDamage) == true))
							{
								PutSituationMessage(1);
							}
							else
							{
								foreach (KeyValuePair<Monster, int> damagesEle in _damages)
								{
									// PutLog reads targetMonster and damage.lastDamage, so both
									// are overwritten with each stored entry before the call.
									targetMonster = damagesEle.Key;
									damage.lastDamage = damagesEle.Value;

									PutLog();
								}
							}
						}
						_state = State.End;
					}
					break;
			}

			return true;
		}

		public override bool IsEnd()
		{
			return _state == State.End;
		}

		public void PutLog()
		{
			// Throws for a monster not recorded in LogForward. A resist above 1.0 gives message 2,
			// below 1.0 gives message 3, and exactly 1.0 gives message 0.
			float elementResist = _elementResists[targetMonster];
			if (elementResist > 1.0f)
			{
				PutSituationMessage(2);
			}
			else if (elementResist < 1.0f)
			{
				PutSituationMessage(3);
			}
			else
			{
				PutSituationMessage(0);
			}
		}

	}

}//namespace DungeonPlayScene
