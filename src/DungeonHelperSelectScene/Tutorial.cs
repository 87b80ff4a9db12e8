/*
 * Drives this scene's tutorial overlay step by step. Setup fades in Solche, the red frame, the
 * mask and the finger; In waits for those fades to end; Wait holds until something outside calls
 * AdvanceStep. _bActive gates every public entry point: when it is false, UpdateCore does nothing,
 * the void methods return at once, and Setup and IsSetuped report true so callers waiting on them
 * go on. SetActive must therefore be called before the other methods.
 */
using Network;
using UnityEngine;

namespace DungeonHelperSelectScene
{
	public class Tutorial : Game.TutorialRoot
	{
		public enum Step
		{
			_100_Setup = 0,
			_100_In,
			_100_Wait,
			_100_Out,
		
			Finish,
		}

		/// <summary>
		/// Set by Root from its tutorial check.
		/// </summary>
		private bool			_bActive;


		//シーン名
		protected override string GetModeName()
		{	
			return "DungeonHelperSelectScene";
		}


		protected override void UpdateCore()
		{
			if(!_bActive){
				return;
			}

			switch( (Step)GetStep() )
			{
				// Also schedules the unstarted-dungeon local notification, which Root removes once
				// the tutorial dungeon start has been sent.
				case Step._100_Setup:
					//ローカル通知処理：冒険場所選択を開始する
					Game.Utility.Plugin.SetLocalNotification( MinoType.LocalNotificationType.UnStartedDungeon );

					SetSolcheText(0);
					SetSolcheEmotionType(SolcheEmotionType.Normal);
					SetSolchePositionType(SolchePositionType.SmallSymple);
					SetObjectsPosition(100);
					FadeInSolche();
					FadeInRedFrame();
					FadeInMask();
					FadeInFinger();
					AdvanceStep();
					break;

				case Step._100_In:
					if( IsPlayingRedFrame() || IsPlayingSolche() || IsPlayingMask() || IsPlayingFinger() ){
						break;
					}
					SetSkipButtonActive( false );
					AdvanceStep();
					break;

				// Left only by an AdvanceStep call from outside, such as Root.StartDungeon.
				case Step._100_Wait:
					break;

				case Step._100_Out:
					SetSkipButtonActive( false );
					AdvanceStep();
					break;
				case Step.Finish:
					break;
				default:
					Evlalin.Debug.Log("[DungeonHelperSelectScene.Tutorial] step error ");
					break;				
			}
		}


		public void SetActive( bool bActive )
		{
			_bActive = bActive;
		}

		public bool GetActive()
		{
			return _bActive;
		}


		public new bool Setup( bool tutorialColliderIsActive = true )
		{
			if(!_bActive){
				return true;
			}

			return base.Setup( tutorialColliderIsActive );
		}

		public new void LoadScene( bool isContinue = false, int mode = 0 )
		{
			if(!_bActive){
				return;
			}

			// The mode argument is not passed on; 0 is used.
			base.LoadScene( isContinue, 0 );
		}

		public new void SetCallbackAdvancedStep( AdvancedStepCallback callback )
		{
			if(!_bActive){
				return;
			}

			base.SetCallbackAdvancedStep( callback );
		}

		public new void StartTutorial()
		{
			if(!_bActive){
				return;
			}

			base.StartTutorial();
		}

		public new bool IsSetuped()
		{
			if(!_bActive){
				return true;
			}

			return base.IsSetuped();
		}

		public new void AdvanceStep()
		{
			if(!_bActive){
				return;
			}

			base.AdvanceStep();
		}

	}
}
