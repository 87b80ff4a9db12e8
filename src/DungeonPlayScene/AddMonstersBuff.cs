/*
 * Spreads one buff across several monsters picked at random, running a single-target child action
 * per pick. Candidates are gathered once through CanTarget. Each candidate is drawn and removed
 * from the list, so no monster is picked twice. The run stops after addCount picks or when
 * candidates run out, and any child failure is passed up to the parent action.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DungeonPlayScene
{
	public class AddMonstersBuff : UtilityActionBase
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

		public AddMonstersBuff(Action action, MinoType.MonsterTarget monsterTargetID, int addCount, uint monsterBuffID, float parameter, Action.EffectResourceData effectFileInfo, bool charaEffect, bool forceAddBuffParameter = false, bool excludeMimic = false, bool excludeBoss = false) : base(action)
		{
			this._state = State.Target;

			this._monsterTargetID = monsterTargetID;
			this._effectFileInfo = effectFileInfo;
			this._charaEffect = charaEffect;
			this._forceAddBuffParameter = forceAddBuffParameter;
			this._excludeMimic = excludeMimic;
			this._excludeBoss = excludeBoss;

			loopCount = addCount;
			targetBuffID = monsterBuffID;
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
					// Cleared first so an exhausted list leaves no stale target and the run ends.
					this.targetMonster = null;
					while (_targetMonsters.Count > 0)
					{
						// Random.Range's int maximum is exclusive, so every index can be drawn; a
						// drawn monster is kept only if it has buff room or already holds this
						// buff.
						var monster = _targetMonsters[Random.Range(0, _targetMonsters.Count)];
						_targetMonsters.Remove(monster);
						if (monster.IsBuffMax() == false || monster.buffList.Find((buff) => { return buff.buffID == targetBuffID; }) != null)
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
				// Index 2 is AddBuffParameter's capped-buff message; -1 silences it when this
				// action belongs to a party buff.
				if (ownerPartyBuff != null)
				{
					index = -1;
				}
				targetBuff = targetMonster.buffList.Find((buff) => { return buff.buffID == targetBuffID; });
				// 未所持ならAddBuffを行う
				if (this._forceAddBuffParameter && targetBuff != null)
				{
					// Raises the existing buff instead of adding another one; the child reads
					// targetMonster from this action, as set in the pick step.
					ActionManager.Add(new AddBuffParameter(this, targetBuff, this.targetBuffParameter, this._effectFileInfo, this._charaEffect, 1, index));
				}
				else
				{
					ActionManager.Add(new AddMonsterBuff(this, targetBuffID, this.targetBuffParameter, this._effectFileInfo, this._charaEffect, this.GetInterruptSource()));
				}

				_state = State.AddBuffWait;
				break;
			case State.AddBuffWait:
				// The flag is never set back to true here, so once a pick fails, every later pass
				// also marks the parent failed.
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
			// A monster with full buffs qualifies only when forcing a parameter increase and it
			// already holds this buff.
			if (monster.IsBuffMax())
			{
				if (this._forceAddBuffParameter == false || monster.buffList.Find((buff) => { return buff.buffID == targetBuffID; }) == null)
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
