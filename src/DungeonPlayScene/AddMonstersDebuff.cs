/*
 * Spreads one debuff across several monsters picked at random, running a single-target child
 * action for each pick. Candidates come from one CanTarget-filtered query. Each candidate is
 * removed as it is drawn, so none repeats. The run stops after addCount picks or when the list
 * empties, and a failed child marks the parent action failed as well.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DungeonPlayScene
{
	public class AddMonstersDebuff : UtilityActionBase
	{
		protected enum State
		{
			Target,
			NextTarget,
			AddBuff,
			AddBuffWait,
			End
		}
		protected State _state;

		protected List<Monster> _targetMonsters = new List<Monster>();
		protected MinoType.MonsterTarget _monsterTargetID;

		protected Action.EffectResourceData _effectFileInfo;
		protected bool _charaEffect;

		protected bool _forceAddBuffParameter;

		protected bool _excludeMimic;
		protected bool _excludeBoss;

		public AddMonstersDebuff(Action action, MinoType.MonsterTarget monsterTargetID, int addCount, uint monsterDebuffID, float parameter, Action.EffectResourceData effectFileInfo, bool charaEffect, bool forceAddBuffParameter = false, bool excludeMimic = false, bool excludeBoss = false) : base(action)
		{
			this._state = State.Target;

			this._monsterTargetID = monsterTargetID;
			this._effectFileInfo = effectFileInfo;
			this._charaEffect = charaEffect;
			this._forceAddBuffParameter = forceAddBuffParameter;
			this._excludeMimic = excludeMimic;
			this._excludeBoss = excludeBoss;

			loopCount = addCount;
			targetBuffID = monsterDebuffID;
			targetBuffParameter = parameter;
		}

		public override bool Update()
		{
			switch (_state)
			{
			case State.Target:
				_targetMonsters.AddRange(GetMonsterTargets(_monsterTargetID, CanTarget));
				if (_targetMonsters.Count > 0)
				{
					_state = State.NextTarget;
				}
				else
				{
					parentAction.success = false;
					_state = State.End;
				}
				break;

			case State.NextTarget:
				if (loopCount > 0)
				{
					// Reset so that running out of candidates leaves no target and ends the run.
					this.targetMonster = null;
					while (_targetMonsters.Count > 0)
					{
						// The int overload of Random.Range excludes its maximum, so any list index
						// can come up; a monster is kept only if it has debuff room or already
						// holds this debuff.
						var monster = _targetMonsters[Random.Range(0, _targetMonsters.Count)];
						_targetMonsters.Remove(monster);
						if (monster.IsDebuffMax() == false || monster.debuffList.Find((buff) => { return buff.buffID == targetBuffID; }) != null)
						{
							this.targetMonster = monster;
							break;
						}
					}

					if (this.targetMonster != null)
					{
						loopCount--;

						_state = State.AddBuff;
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
			
			case State.AddBuff:
				int index = 2;
				// 2 selects AddBuffParameter's message for an already capped value; -1 suppresses
				// it when this action is owned by a party buff.
				if (ownerPartyBuff != null)
				{
					index = -1;
				}
				targetBuff = targetMonster.debuffList.Find((buff) => { return buff.buffID == targetBuffID; });
				// 未所持ならAddBuffを行う
				if (this._forceAddBuffParameter && targetBuff != null)
				{
					// Raises the held debuff rather than adding another; the child takes
					// targetMonster from this action, which was set in the pick step.
					ActionManager.Add(new AddBuffParameter(this, targetBuff, this.targetBuffParameter, this._effectFileInfo, this._charaEffect, 1, index));
				}
				else
				{
					ActionManager.Add(new AddMonsterDebuff(this, targetBuffID, this.targetBuffParameter, this._effectFileInfo, this._charaEffect, this.GetInterruptSource()));
				}

				_state = State.AddBuffWait;
				break;
			case State.AddBuffWait:
				// Nothing shown resets the flag to true, so after one failure each later pass also
				// marks the parent failed.
				if (success == false)
				{
					parentAction.success = false; 
				}

				_state = State.NextTarget;
				break;
			}

			return true;
		}
		public override bool IsEnd()
		{
			return this._state == State.End;
		}

		private bool CanTarget(Monster monster)
		{
			if (monster.IsDebuffMax())
			{
				// A monster with a full debuff list stays eligible only when forcing a parameter
				// increase and it already carries this debuff.
				if (this._forceAddBuffParameter == false || monster.debuffList.Find((buff) => { return buff.buffID == targetBuffID; }) == null)
				{
					return false;
				}
			}
			if (this._excludeMimic && monster.IsMimicking())
			{
				return false;
			}
			if (this._excludeBoss && monster.IsBoss())
			{
				return false;
			}
			return true;
		}
	}
}
