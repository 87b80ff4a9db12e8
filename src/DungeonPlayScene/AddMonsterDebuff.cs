/*
 * Mirrors the monster buff adder for debuffs, advancing one step per Update through a debuff-cap
 * check, before-interrupt, attaching a new debuff, its in-effect animation, an after-interrupt and
 * a log line. A full debuff list marks the parent action failed and ends without adding anything.
 */
using UnityEngine;
using MinoType;

namespace DungeonPlayScene
{
	public class AddMonsterDebuff : UtilityActionBase
	{
		protected enum State
		{
			Target,
			TimingAddMonsterDebuffBefore,
			AddBuff,
			BuffInEffect,
			TimingAddMonsterDebuffAfter,
			Log,
			End
		}
		protected State _state;

		protected Action.EffectResourceData _effectFileInfo;
		protected bool _charaEffect;

		protected InterruptSource _interruptSource;

		protected BuffIcon _targetBuffIcon;

		public AddMonsterDebuff(Action action, uint monsterDebuffID, float parameter, Action.EffectResourceData effectFileInfo, bool charaEffect, InterruptSource interruptSource) : base(action)
		{
			this._state = State.Target;

			this._effectFileInfo = effectFileInfo;
			this._charaEffect = charaEffect;
			this._interruptSource = interruptSource;

			// Copied from the passed action, so a caller must set that action's targetMonster
			// before building this one.
			this.targetMonster = action.targetMonster;

			targetBuffID = monsterDebuffID;
			targetBuffParameter = parameter;
		}

		public override bool Update()
		{
			switch (_state)
			{
			case State.Target:
				if (!targetMonster.IsDebuffMax())
				{
					_state = State.TimingAddMonsterDebuffBefore;
				}
				else
				{
					// Failure is reported upward so a multi-target caller can pass it on to its
					// own parent.
					parentAction.success = false;
					_state = State.End;
				}
				break;

			case State.TimingAddMonsterDebuffBefore:
				InterruptManager.Interrupt(this._interruptSource, InterruptTiming.AddMonsterDebuffBefore, this);

				_state = State.AddBuff;
				break;
			case State.AddBuff:
				var buff = new MonsterDebuff(targetBuffID, targetBuffParameter, 5);
				// targetBuff and the icon are set only when the debuff is accepted; with no icon,
				// the animation and the after-interrupt are both skipped.
				if (targetMonster.AddDebuff(buff, false))
				{
					targetBuff = buff;
					this._targetBuffIcon = this.targetMonster.buffViewer.GetBuffIcon(targetBuff);
				}

				if (this._targetBuffIcon != null)
				{
					_state = State.BuffInEffect;
				}
				else
				{
					_state = State.Log;
				}
				break;
			case State.BuffInEffect:
				ActionManager.Add(new DebuffInEffect(this._targetBuffIcon, this._effectFileInfo, this._charaEffect));

				_state = State.TimingAddMonsterDebuffAfter;
				break;

			case State.TimingAddMonsterDebuffAfter:
				InterruptManager.Interrupt(this._interruptSource, InterruptTiming.AddMonsterDebuffAfter, this);

				this._state = State.Log;
				break;
			case State.Log:
				// ログ出力
				if (targetBuff != null)
				{
					// Logged only when this action actually attached a debuff.
					PutSituationMessage(0);
				}

				this._state = State.End;
				break;
			}

			return true;
		}
		public override bool IsEnd()
		{
			return this._state == State.End;
		}
	}
}
