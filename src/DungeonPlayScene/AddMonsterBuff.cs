/*
 * Adds a new buff to the action's target monster, one step per Update: a cap check, a
 * before-interrupt, creating and attaching the buff, its in-effect animation, an after-interrupt
 * and a log line. When the monster's buff list is full, the parent action is marked failed and
 * nothing is added.
 */
using UnityEngine;
using MinoType;

namespace DungeonPlayScene
{
	public class AddMonsterBuff : UtilityActionBase
	{
		protected enum State
		{
			Target,
			TimingAddMonsterBuffBefore,
			AddBuff,
			BuffInEffect,
			TimingAddMonsterBuffAfter,
			Log,
			End
		}
		protected State _state;

		protected Action.EffectResourceData _effectFileInfo;
		protected bool _charaEffect;

		protected InterruptSource _interruptSource;

		protected BuffIcon _targetBuffIcon;

		public AddMonsterBuff(Action action, uint monsterBuffID, float parameter, Action.EffectResourceData effectFileInfo, bool charaEffect, InterruptSource interruptSource) : base(action)
		{
			this._state = State.Target;

			this._effectFileInfo = effectFileInfo;
			this._charaEffect = charaEffect;
			this._interruptSource = interruptSource;

			// The target is copied from the passed action, so the caller must set its
			// targetMonster before constructing this.
			this.targetMonster = action.targetMonster;

			targetBuffID = monsterBuffID;
			targetBuffParameter = parameter;
		}

		public override bool Update()
		{
			switch (_state)
			{
			case State.Target:
				if (!targetMonster.IsBuffMax())
				{
					_state = State.TimingAddMonsterBuffBefore;
				}
				else
				{
					// Reports failure upward so a multi-target caller can mark its own parent
					// failed too.
					parentAction.success = false;
					_state = State.End;
				}
				break;

			case State.TimingAddMonsterBuffBefore:
				InterruptManager.Interrupt(this._interruptSource, InterruptTiming.AddMonsterBuffBefore, this);

				_state = State.AddBuff;
				break;
			case State.AddBuff:
				var buff = new MonsterBuff(targetBuffID, targetBuffParameter, 5);
				// targetBuff and the icon are set only when the monster accepts the buff; a
				// missing icon skips both the animation and the after-interrupt.
				if (targetMonster.AddBuff(buff, false))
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
				ActionManager.Add(new BuffInEffect(this._targetBuffIcon, this._effectFileInfo, this._charaEffect));

				_state = State.TimingAddMonsterBuffAfter;
				break;
			case State.TimingAddMonsterBuffAfter:
				InterruptManager.Interrupt(this._interruptSource, InterruptTiming.AddMonsterBuffAfter, this);

				this._state = State.Log;
				break;
			case State.Log:
				// ログ出力
				if (targetBuff != null)
				{
					// Logged only when the buff was actually attached.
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
