/*
 * Raises the parameter of a buff the target already holds, one step per Update call until IsEnd
 * reports End. A buff at 99 or more skips straight to the optional second message. Otherwise the
 * steps run in order: before-interrupt, icon effect, the addition, after-interrupt, then the first
 * message. Interrupts fire only when the buff's ID type is a party or monster buff or debuff, and
 * the ID type picks which timing is used.
 */
using UnityEngine;
using MinoType;

namespace DungeonPlayScene
{
	public class AddBuffParameter : UtilityActionBase
	{
		protected enum State
		{
			Target,
			TimingAddBuffParameterBefore,
			BuffAddParameterEffect,
			AddBuffParameter,
			TimingAddBuffParameterAfter,
			Log,
			Log2,
			End
		}
		protected State _state;

		protected uint _partyBuffID;
		/// <summary>
		/// Captured at construction, so the increase reported later also counts any change made to
		/// the buff between construction and the add step.
		/// </summary>
		protected float _beforeParameter;

		protected Action.EffectResourceData _effectFileInfo;
		protected bool _charaEffect;
		protected int _messageIndex;
		protected int _messageIndex2;

		protected BuffIcon _targetBuffIcon;

		public AddBuffParameter(Action action, BuffBase buff, float parameter, Action.EffectResourceData effectFileInfo, bool charaEffect, int messageIndex, int messageIndex2) : base(action)
		{
			this._state = State.Target;

			this._effectFileInfo = effectFileInfo;
			this._charaEffect = charaEffect;
			this._messageIndex = messageIndex;
			this._messageIndex2 = messageIndex2;

			this.targetMonster = action.targetMonster;

			targetBuff = buff;
			this._beforeParameter = targetBuff.parameter;
			targetBuffID = buff.buffID;
			// The amount is truncated to an int, so a parameter of 2.7 adds 2.
			targetBuffParameter = (int)parameter;
		}

		public override bool Update()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;

			switch (_state)
			{
			case State.Target:
				// Buffs at 99 or above get no addition, no effect and no interrupts.
				if (targetBuff.parameter < 99.0f)
				{
					_state = State.TimingAddBuffParameterBefore;
				}
				else
				{
					_state = State.Log2;
				}
				break;
			
			case State.TimingAddBuffParameterBefore:
				var buffType = Table.ConvertID.GetIDType(targetBuff.buffID);
				if (buffType == IDType.PartyBuffID || buffType == IDType.PartyDebuffID)
				{
					InterruptManager.Interrupt(GetInterruptSource(), InterruptTiming.AddPartyBuffParameterBefore, this);
				}
				else if (buffType == IDType.MonsterBuffID || buffType == IDType.MonsterDebuffID)
				{
					InterruptManager.Interrupt(GetInterruptSource(), InterruptTiming.AddMonsterBuffParameterBefore, this);
				}

				_state = State.BuffAddParameterEffect;
				break;
			case State.BuffAddParameterEffect:
				BuffIcon buffIcon = null;
				if (this.targetMonster != null)
				{
					// A monster target uses its own buff viewer; with no target monster the icon
					// comes from the status view's viewer.
					buffIcon = targetMonster.buffViewer.GetBuffIcon(targetBuff);
				}
				else
				{
					buffIcon = dungeonCore.statusView.buffViewer.GetBuffIcon(targetBuff);
				}
				ActionManager.Add(new BuffIconEffect(buffIcon, this._effectFileInfo, 0.01f, this._charaEffect));

				this._state = State.AddBuffParameter;
				break;
			case State.AddBuffParameter:
				targetBuff.parameter += this.targetBuffParameter;
				// Records the net change against the value captured at construction: 10 before,
				// plus 5, gives 15 and records 5.
				relieveBuffParamater = (int)(targetBuff.parameter - this._beforeParameter);

				this._state = State.TimingAddBuffParameterAfter;
				break;
			case State.TimingAddBuffParameterAfter:
				var buffType2 = Table.ConvertID.GetIDType(targetBuff.buffID);
				if (buffType2 == IDType.PartyBuffID || buffType2 == IDType.PartyDebuffID)
				{
					InterruptManager.Interrupt(GetInterruptSource(), InterruptTiming.AddPartyBuffParameterAfter, this);
				}
				else if (buffType2 == IDType.MonsterBuffID || buffType2 == IDType.MonsterDebuffID)
				{
					InterruptManager.Interrupt(GetInterruptSource(), InterruptTiming.AddMonsterBuffParameterAfter, this);
				}

				this._state = State.Log;
				break;
			case State.Log:
				PutSituationMessage(this._messageIndex);

				this._state = State.End;
				break;
			case State.Log2:
				// A negative second index suppresses this message, which multi-target callers use
				// to stay silent when the buff is already capped.
				if(this._messageIndex2 >= 0)
				{
					PutSituationMessage(this._messageIndex2);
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
