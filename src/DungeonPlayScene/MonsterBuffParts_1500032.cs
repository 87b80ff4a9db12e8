/*
 * Heals living monsters by a percentage of their maximum HP, one at a time in random order, over a
 * configured number of rounds. Each Update call advances a state machine by one step. The steps
 * are: gather candidates, pick one, play an effect and wait, fire the heal-before interrupt, hand
 * a HealMonster action to ActionManager, fire the heal-after interrupt, log, then pick again. When
 * a round's candidates run out, control returns to Target, which starts another round while
 * loopCount is positive. IsEnd reports true once End is reached.
 */
using System.Collections.Generic;
using UnityEngine;


namespace DungeonPlayScene
{
	public class MonsterBuffParts_1500032 : BuffPartsBase
	{
		protected enum State
		{
			Target,
			NextTarget,
			RecoveringHP,
			SkillPartsEffect,
			SkillPartsEffectWait,
			TimingHealBefore,
			Heal,
			TimingHealAfter,
			Log,

			End
		}
		protected const float effectWait = 0.2f;
		protected State _state;
		/// <summary>
		/// Candidates for the current round. NextTarget drains this list, so it is empty whenever
		/// Target runs again.
		/// </summary>
		protected List<Monster> _targetMonsters = new List<Monster>();
		protected int _healPercentage;
		protected float _effectWait;

		public MonsterBuffParts_1500032(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner)
		{
			_state = State.Target;
			_healPercentage		= (int)_parameters[0].value;	//HP効果[%]
			// Target spends one of these per round that finds candidates, so a value of 2 gathers
			// and heals twice before ending.
			loopCount=			(int)_parameters[1].value;	//発動回数[回]
		}

		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillRecoverHpRandom", 5),
		};

		private static readonly uint[] useBuffData = new uint[0];

		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}


		/// <summary>
		/// Returns false only while the effect timer is still running.
		/// </summary>
		public override bool Update()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			switch (_state)
			{
				case State.Target:
					if (loopCount > 0)
					{
						_targetMonsters.AddRange(
							GetMonsterTargets(
								((MinoType.MonsterTarget)(int)_parameters[2].value),	//回復対象
								// 対象選定時のコールバック
								delegate(Monster monster)
								{
									return monster.IsAlive();
								}));

						if (_targetMonsters.Count > 0)
						{
							--loopCount;
							_state = State.NextTarget;
						}
						else
						{
							_state = State.End;
						}
					}
					else
					{
						_state = State.End;
					}
					break;

				case State.NextTarget:
					targetMonster = null;
					// Integer Random.Range excludes its upper bound, so the index stays inside the
					// list. Each pick is removed, so a monster is visited at most once per round,
					// and monsters at the buff cap are dropped without healing.
					while (_targetMonsters.Count > 0)
					{
						Monster addTarget = _targetMonsters[Random.Range(0, _targetMonsters.Count)];
						_targetMonsters.Remove(addTarget);

						if (!addTarget.IsBuffMax())
						{
							targetMonster = addTarget;
							break;
						}
					}
					
					if(targetMonster != null)
					{
						_state = State.SkillPartsEffect;
					}
					else
					{
						// The list is empty here, so Target either starts another round or ends.
						_state = State.Target;
					}
					
					break;

				case State.SkillPartsEffect:

					dungeonCore.floorSkillEffectManager.Play(effectFileInfos[0], targetMonster.transform.position);
					_effectWait = effectWait;
					_state = State.SkillPartsEffectWait;

					break;

				case State.SkillPartsEffectWait:

					if (_effectWait <= 0.0f)
					{
						_state = State.TimingHealBefore;
					}
					else
					{
						_effectWait -= Time.deltaTime;
						return false;
					}

					break;

				case State.TimingHealBefore:

					InterruptManager.Interrupt(
							GetInterruptSource(),
							MinoType.InterruptTiming.HealBefore,
							this);

					_state = State.Heal;

					break;

				// With maxHP 250 and 10 percent the heal is 25. With maxHP 5 it comes to 0 and is
				// raised to 1.
				case State.Heal:

					//HP効果
					healPoint = (int)(targetMonster.maxHP * _healPercentage / 100);
					// 最低でも1回復する.
					if (healPoint < 1) healPoint = 1;

					// The amount goes to ActionManager as a HealMonster action carrying this part,
					// placed between the heal-before and heal-after interrupts.
					ActionManager.Add(new HealMonster(this, healPoint));

					_state = State.TimingHealAfter;

					break;

				case State.TimingHealAfter:

					InterruptManager.Interrupt(
							GetInterruptSource(),
							MinoType.InterruptTiming.HealAfter,
							this);

					_state = State.Log;

					break;
				
				case State.Log:

					PutSituationMessage(0);
					_state = State.NextTarget;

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
