/*
 * Two player pick-up actions, one for cookware and one for equipment, each run as a small state
 * machine that moves one step per Update call. Each raises a before-interrupt, then records the
 * item in the run's reward info, removes it from its floor manager and plays a pickup effect. It
 * then raises an after-interrupt and writes a log line. Starting from the before-timing state, the
 * fourth Update call reaches End, after which IsEnd reports true.
 */
using System.Collections.Generic;
using DungeonPlayScene;

namespace DungeonPlayScene
{
	/// <summary>
	/// プレイヤーの通常行動をするクラス
	/// </summary>
	public class GetCookware : NormalActionBase
	{
		/// <summary>
		/// Steps in the order Update walks them; End has no case, so further Update calls change
		/// nothing once it is reached.
		/// </summary>
		protected enum State
		{
			TimingGetCookwareBefore, GetCookware, TimingGetCookwareAfter, Log, End,
		}

		protected State _state;

		public GetCookware(Cookware cookware)
		{
			_state = State.TimingGetCookwareBefore;

			targetCookware = cookware;
		}
		private void Initialise()
		{
		}

		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;

			switch (_state)
			{
				case State.TimingGetCookwareBefore:
					InterruptManager.Interrupt(MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.GetCookwareBefore, this);
					_state = State.GetCookware;
					break;
				case State.GetCookware:
					// Cookware is recorded with a fixed count of 1, whereas the equipment action
					// passes the item's quality value here.
					Backup.BackupData.dungeonProcessInfo.rewardInfo.AddRewardCookware(targetCookware.GetCookwareID(), 1);
					core.cookwareManager.Remove(targetCookware);
					// The position and ID are still read from targetCookware after it has been
					// removed from cookwareManager. The next line relies on Play returning an
					// EffectGetFloorObject for EffectType.GetCookware, since any other type makes
					// the as-cast produce null.
					EffectGetFloorObject eff = core.effectManager.Play(EffectManager.EffectType.GetCookware, targetCookware.transform.position) as EffectGetFloorObject;
					eff.SetFloorObject(targetCookware.GetCookwareID());
					_state = State.TimingGetCookwareAfter;
					break;
				case State.TimingGetCookwareAfter:
					InterruptManager.Interrupt(MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.GetCookwareAfter, this);
					_state = State.Log;
					break;
				case State.Log:
					PutSituationMessage(CommonProgramText.LogMessage.Txt90025);
					_state = State.End;
					break;
			}

			// Always returns true; completion is reported only through IsEnd.
			return true;
		}

		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}

	public class GetEquipment : NormalActionBase
	{
		protected enum State
		{
			TimingGetEquipmentBefore, GetEquipment, TimingGetEquipmentAfter, Log, End,
		}

		protected State _state;

		public GetEquipment(Equipment equipment)
		{
			_state = State.TimingGetEquipmentBefore;

			targetEquipment = equipment;
		}
		private void Initialise()
		{
		}

		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;

			switch (_state)
			{
				case State.TimingGetEquipmentBefore:
					InterruptManager.Interrupt(MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.GetEquipmentBefore, this);
					_state = State.GetEquipment;
					break;
				case State.GetEquipment:
					// The second argument is the equipment's quality value, where the cookware
					// action passes a fixed 1.
					Backup.BackupData.dungeonProcessInfo.rewardInfo.AddRewardEquipment(targetEquipment.GetEquipmentID(), targetEquipment.GetQualityValue());
					core.equipmentManager.Remove(targetEquipment);
					EffectGetFloorObject eff = core.effectManager.Play(EffectManager.EffectType.GetEquipment, targetEquipment.transform.position) as EffectGetFloorObject;
					eff.SetFloorObject(targetEquipment.GetEquipmentID());
					_state = State.TimingGetEquipmentAfter;
					break;
				case State.TimingGetEquipmentAfter:
					InterruptManager.Interrupt(MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.GetEquipmentAfter, this);
					_state = State.Log;
					break;
				case State.Log:
					PutSituationMessage(CommonProgramText.LogMessage.Txt90024);
					_state = State.End;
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
