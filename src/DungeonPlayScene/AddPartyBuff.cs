/*
 * Gives the player party a buff. For a stackable buff the party already holds, it instead hands
 * off to AddBuffParameter to raise the buff's value. The new-buff path runs one step per Update
 * through a cap check, before-interrupt, attaching the buff, its in-effect animation, an
 * after-interrupt and a log line. A full buff list marks the parent action failed.
 */
using UnityEngine;
using MinoType;

namespace DungeonPlayScene
{
	public class AddPartyBuff : UtilityActionBase
	{
		protected enum State
		{
			Target,
			TimingAddPartyBuffBefore,
			AddBuff,
			BuffInEffect,
			TimingAddPartyBuffAfter,
			Log,
			AddBuffParameterWait,
			End
		}
		protected State _state;

		protected uint _partyBuffID;
		protected float _parameter;

		/// <summary>
		/// Index 0 is used for a new buff and index 1 for raising an existing one, so the stackable
		/// path needs at least two entries.
		/// </summary>
		protected Action.EffectResourceData[] _effectFileInfos;
		protected bool _charaEffect;

		protected InterruptSource _interruptSource;

		protected BuffIcon _targetBuffIcon;

		public AddPartyBuff(Action action, uint partyBuffID, float parameter, Action.EffectResourceData[] effectFileInfos, bool charaEffect, InterruptSource interruptSource) : base(action)
		{
			this._state = State.Target;

			this._partyBuffID = partyBuffID;
			this._parameter = parameter;

			this._effectFileInfos = effectFileInfos;
			this._charaEffect = charaEffect;
			this._interruptSource = interruptSource;
		}

		public override bool Update()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;

			switch (_state)
			{
			case State.Target:
				targetBuff = dungeonCore.player.buffList.Find((buff) => { return buff.buffID == _partyBuffID; });
				
				// 加算するパーティーバフか
				if (Table.PartyBuffTable.IsOverlap(_partyBuffID) && targetBuff != null)
				{
					ActionManager.Add(new AddBuffParameter(this, targetBuff, this._parameter, this._effectFileInfos[1], this._charaEffect, 1, 2));
					
					// The child runs as its own action; this one only ends on the next step.
					this._state = State.AddBuffParameterWait;
				}
				else
				{
					// Cleared so the log step reports only a buff this action itself attached.
					targetBuff = null;
					if (!dungeonCore.player.IsBuffMax())
					{
						this._state = State.TimingAddPartyBuffBefore;
					}
					else
					{
						parentAction.success = false;
						_state = State.End;
					}
				}
				break;

			case State.TimingAddPartyBuffBefore:
				InterruptManager.Interrupt(_interruptSource, InterruptTiming.AddPartyBuffBefore, this);

				_state = State.AddBuff;
				break;
			case State.AddBuff:
				var buff = new PartyBuff(this._partyBuffID, this._parameter, 2);
				if (dungeonCore.player.AddBuff(buff, false))
				{
					targetBuff = buff;
					this._targetBuffIcon = dungeonCore.statusView.buffViewer.GetBuffIcon(targetBuff);
				}

				// A missing icon skips the animation and the after-interrupt and goes straight to
				// the log.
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
				ActionManager.Add(new BuffInEffect(this._targetBuffIcon, this._effectFileInfos[0], this._charaEffect));

				_state = State.TimingAddPartyBuffAfter;
				break;

			case State.TimingAddPartyBuffAfter:
				InterruptManager.Interrupt(_interruptSource, InterruptTiming.AddPartyBuffAfter, this);

				this._state = State.Log;
				break;
			case State.Log:
				// ログ出力
				if (targetBuff != null)
				{
					PutSituationMessage(0);
				}

				this._state = State.End;
				break;
			case State.AddBuffParameterWait:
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
