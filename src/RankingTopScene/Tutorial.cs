/*
 * Runs the ranking-top tutorial as a per-frame step machine. It has two highlighted phases of
 * character dialogue, each started with a red-frame fade and advanced by touches or by animations
 * finishing. Nothing runs unless `SetActive(true)` was called. The hiding wrappers at the end turn
 * setup, scene loading and step calls into no-ops while the tutorial is inactive. When the last
 * dialogue fades out, the completion flag is saved locally and sent to the server. The machine
 * waits for the network callback before reaching `Finish`, which deactivates itself.
 */
using UnityEngine;
using MinoType;

namespace RankingTopScene
{
	public class Tutorial : Game.TutorialRoot
	{
		public enum Step : int {
			_100_Setup = 0,
			_100_In,
			_100_WaitTalk1,
			_100_WaitEmotionVaunt,
			_100_WaitTalk2,
			_100_Out,

			_200_In,
			_200_WaitEmotionNormal,
			_200_WaitTalk1,
			_200_WaitTalk2,
			_200_WaitFadeOutRedFrame,
			_200_WaitEmotionSmile,
			_200_WaitTalk3,
			_200_Out,

			_SendCallbackWait,
			Finish,
		}

		private bool _bActive = false;
		private bool _bConnectEnd = false;
		private bool _bGroupRankingActive = false;

		protected override string GetModeName()
		{
			return "RankingTopScene";
		}

		protected override void UpdateCore()
		{
			// Inactive tutorials skip every step, so the step counter stays wherever it was.
			if(!_bActive) return;

			// The `Step` enum values must stay in step order, because `AdvanceStep` moves to the
			// next value numerically.
			Step eStep = (Step)GetStep();
			switch (eStep) {
			case Step._100_Setup:
				Game.Utility.Plugin.SetLocalNotification( LocalNotificationType.UnEntryRanking );

				SetSolcheText( 0 );
				SetSolcheEmotionType( Game.TutorialRoot.SolcheEmotionType.Smile );
				SetSolchePositionType( Game.TutorialRoot.SolchePositionType.SmallSymple );
				SetObjectsPosition( 100 );
				FadeInSolche();
				FadeInRedFrame();
				FadeInMask();
				FadeInTouchMark();
				AdvanceStep();
				break;
			case Step._100_In:
				if( IsPlayingRedFrame() || IsPlayingSolche() || IsPlayingMask() || IsPlayingTouchMark() ) break;
				SetSkipButtonActive( true );
				AdvanceStep();
				break;
			case Step._100_WaitTalk1:
				// Returning here has the same effect as `break`: the step is retried next frame
				// until a touch arrives.
				if (!IsTouched()) return;
				SetSolcheText( 1 );
				SetSolcheEmotionType( Game.TutorialRoot.SolcheEmotionType.Vaunt );
				AdvanceStep();
				break;
			case Step._100_WaitEmotionVaunt:
			// Both emotion-change steps only wait for the character animation to end before moving
			// on.
			case Step._200_WaitEmotionNormal:
				if (!IsPlayingSolche()) {
					AdvanceStep();
				}
				break;
			case Step._100_WaitTalk2:
				if (!IsTouched()) return;
				FadeOutRedFrame();
				AdvanceStep();
				break;
			case Step._100_Out:
				if( IsPlayingRedFrame() ) break;
				SetObjectsPosition( 200 );
				SetSolcheText(2);
				SetSolcheEmotionType( Game.TutorialRoot.SolcheEmotionType.Normal);
				FadeInRedFrame();
				AdvanceStep();
				break;
			case Step._200_In:
				if( IsPlayingRedFrame() ) break;
				AdvanceStep();
				break;
			case Step._200_WaitTalk1:
				if (!IsTouched()) return;
				SetSolcheText( 3 );
				AdvanceStep();
				break;
			case Step._200_WaitTalk2:
				if (!IsTouched()) return;
				FadeOutRedFrame();
				AdvanceStep();
				break;
			case Step._200_WaitFadeOutRedFrame:
				if( IsPlayingRedFrame() ) break;
				// Text 5 is shown when group ranking is active, and text 4 otherwise.
				SetSolcheText( (uint)(_bGroupRankingActive ? 5 : 4) );
				
				SetSolcheEmotionType( Game.TutorialRoot.SolcheEmotionType.Smile );
				AdvanceStep();
				break;
			case Step._200_WaitEmotionSmile:
				if (IsPlayingSolche() || IsPlayingMask() || IsPlayingTouchMark() ) break;
				// ボタンを押すと次のダイアログが出てくるタイミング
				SetSkipButtonActive( true );
				AdvanceStep();
				break;
			case Step._200_WaitTalk3:
				if (!IsTouched()) return;
				FadeOutSolche();
				FadeOutMask();
				FadeOutTouchMark();
				AdvanceStep();
				break;
			case Step._200_Out:
				if (IsPlayingSolche() || IsPlayingMask() || IsPlayingTouchMark() ) break;
				// Advances first so that the next frames land in `_SendCallbackWait` while the
				// request is in flight.
				AdvanceStep();
				SetAllBarrierColliderActive(false);
				
				// チュートリアル完了フラグを立てて保存
				Backup.BackupData.GetUserInfo().SetTutorialEnd( TutorialType.RankingBasic, true );
				Backup.BackupData.userInfo.Save();
				// Cleared just before the request so that only this request's callback can release
				// the wait step.
				_bConnectEnd = false;
			Game.Utility.Plugin.RemoveLocalNotification( LocalNotificationType.UnEntryRanking );

				// チュートリアル完了状況の保存処理
				Network.NetworkCommand.RequestUserTutorialEndflagUpdate soapParam = new Network.NetworkCommand.RequestUserTutorialEndflagUpdate();
				soapParam.tutorialEndFlag = Backup.BackupData.GetUserInfo().GetTutorialEndBitFlag();
				// The connecting mask is shown during the request.
				Game.GameNetworkRequestSet.UpdateTutorialEndflag(TurorialEndCallback, soapParam, Game.GameNetworkManager.ConnectingWindowType.Mask );

				break;
				
			case Step._SendCallbackWait:
				if (_bConnectEnd) {
					AdvanceStep();
				}
				break;
				
			case Step.Finish:
				_bActive = false;
				break;
			default:
				Evlalin.Debug.Log("[RankingTop.Tutorial] step error " );
				break;
			}
		}
		
		/// <summary>
		/// Marks the request as finished whether or not it succeeded, so a failed update still lets
		/// the tutorial finish.
		/// </summary>
		private void TurorialEndCallback( bool bSuccess )
		{
			_bConnectEnd = true;
		}
		
		public void SetActive( bool bActive )
		{
			_bActive = bActive;
		}
		
		public bool GetActive()
		{
			return _bActive;
		}
		
		public void SetGroupRankingActive( bool bActive )
		{
			_bGroupRankingActive = bActive;
		}

		/// <summary>
		/// These wrappers hide, not override, the base methods, so the inactive check only applies
		/// when calling through a `Tutorial` reference. While inactive, `Setup` reports `true` so
		/// callers do not wait on it.
		/// </summary>
		public new bool Setup( bool tutorialColliderIsActive = true )
		{
			if(!_bActive) return true;
			return base.Setup( tutorialColliderIsActive );
		}
		
		public new void LoadScene( bool isContinue = false, int mode = 0 )
		{
			if(!_bActive) return;
			// Always passes mode 0 to the base, whatever `mode` the caller gave.
			base.LoadScene( isContinue, 0 );
		}
		
		public new void SetCallbackAdvancedStep( Game.TutorialRoot.AdvancedStepCallback callback )
		{
			if(!_bActive) return;
			base.SetCallbackAdvancedStep( callback );
		}
		
		public new void StartTutorial()
		{
			if(!_bActive) return;
			base.StartTutorial();
		}
		
		/// <summary>
		/// Reports setup as done while inactive, so scene code waiting on it can proceed.
		/// </summary>
		public new bool IsSetuped()
		{
			if(!_bActive) return true;
			return base.IsSetuped();
		}

		public new void AdvanceStep()
		{
			if(!_bActive) return;
			base.AdvanceStep();
		}
	}
}
