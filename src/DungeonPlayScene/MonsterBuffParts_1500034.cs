/*
 * Lowers the avoidance of monsters one at a time in random order, in a single pass. Update
 * advances a state machine by one step per call. It gathers alive monsters whose avoidance is
 * above 0, picks one, subtracts the configured amount held in addAvoidance, logs, plays an effect
 * and waits 0.2 seconds, then picks the next. Finding no candidates at gathering marks the part
 * unsuccessful, while running out later simply ends it.
 */
using System.Collections.Generic;
using UnityEngine;


namespace DungeonPlayScene
{
	public class MonsterBuffParts_1500034 : BuffPartsBase
	{
		protected enum State
		{
			Target,
			NextTarget,
			ReducingAvoidance,
			Log,
			SkillPartsEffect,
			SkillPartsEffectWait,

			End
		}
		protected const float effectWait = 0.2f;
		protected State _state;
		protected List<Monster> _targetMonsters = new List<Monster>();
		protected float _effectWait;

		public MonsterBuffParts_1500034(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner)
		{
			_state = State.Target;
			addAvoidance=		(int)_parameters[0].value;	//回避減少効果[%]
		}

		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillReducingAvoidance", 3),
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


		public override bool Update()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			switch (_state)
			{
				case State.Target:
					_targetMonsters.AddRange(
						GetMonsterTargets(
							((MinoType.MonsterTarget)(int)_parameters[1].value),	//適用対象
							// 対象選定時のコールバック
							delegate(Monster monster)
							{
								// Dead monsters and those already at 0 avoidance are excluded
								// here, and this test is not repeated when a monster is picked.
								return monster.GetAvoidance() > 0.0f && monster.IsAlive();
							}));

					if (_targetMonsters.Count > 0)
					{
						_state = State.NextTarget;
					}
					else
					{
						// モンスターがいないので失敗で終了.
						success = false;
						_state = State.End;
					}
					break;

				case State.NextTarget:
					targetMonster = null;
					// Integer Random.Range excludes its upper bound, and each pick is removed, so
					// every candidate is handled at most once. Monsters at the buff cap are
					// discarded without any reduction.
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
						_state = State.ReducingAvoidance;
					}
					else
					{
						// There are no further rounds: an exhausted list ends the part and leaves
						// success as it was.
						_state = State.End;
					}
					break;

				case State.ReducingAvoidance:
					// The stored amount is passed to SubAvoidance, so it acts as a decrease even
					// though the field is named addAvoidance.
					targetMonster.SubAvoidance(addAvoidance);
					_state = State.Log;
					break;

				case State.Log:
					PutSituationMessage(0);
					_state = State.SkillPartsEffect;
					break;

				case State.SkillPartsEffect:
					//スキル効果エフェクト再生
					dungeonCore.floorSkillEffectManager.Play(effectFileInfos[0],
							targetMonster.transform.position);
					_effectWait = effectWait;
					_state = State.SkillPartsEffectWait;
					break;

				case State.SkillPartsEffectWait:
					// Returns false on each call until the 0.2 seconds have been used up by
					// Time.deltaTime. The next call then goes back to NextTarget.
					if (_effectWait <= 0.0f)
					{
						_state = State.NextTarget;
					}
					else
					{
						_effectWait -= Time.deltaTime;
						return false;
					}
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
