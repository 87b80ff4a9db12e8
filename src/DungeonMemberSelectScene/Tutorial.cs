/*
 * Runs the member-selection tutorial as a step machine in UpdateCore. Each section sets up the
 * guide character, its text and the overlay positions, fades them in and waits for the fades to
 * finish. The first section then waits for a touch and fades out; the second hands control to the
 * player. UpdateCore and every public wrapper do nothing unless SetActive(true) has been called,
 * so an inactive tutorial leaves the scene untouched while Setup and IsSetuped still report
 * success.
 */
using UnityEngine;
using D = Evlalin.Debug;

namespace DungeonMemberSelectScene
{
    public class Tutorial : Game.TutorialRoot
    {
        public Tutorial() {}

        /// <summary>
        /// Assigned in the inspector; StartTutorial dereferences it, so it must be set whenever the
        /// tutorial is active.
        /// </summary>
        [SerializeField] private UIScrollView	_controlScrollView = null;

        /// <summary>
        /// Values are cast from GetStep, and AdvanceStep moves to the next one, so declaration
        /// order is the flow: for example, _100_Out advances straight into _200_Setup.
        /// </summary>
        public enum Step
        {
            _100_Setup = 0,
            _100_In,
            _100_Wait,
            _100_Out,

            _200_Setup,
            _200_In,
            _200_Wait,

            Finish,
        }

        protected override string GetModeName()
        {
            return "DungeonMemberSelectScene";
        }

        protected override void UpdateCore()
        {
			if (_bActive == false) {
				return;
			}
            switch((Step)GetStep())
            {
            //-------------------------------------------------
            // 編成の仕方画面
            //-------------------------------------------------
            case Step._100_Setup:
                // Sets the local notification type for an unstarted dungeon before the first guide
                // appears.
                Game.Utility.Plugin.SetLocalNotification(MinoType.LocalNotificationType.UnStartedDungeon);

                SetSolcheEmotionType(SolcheEmotionType.Normal);
                SetSolchePositionType(SolchePositionType.SmallSymple);
                // The text index and the position key go together per section: 0 and 100 here, 1
                // and 200 in the second section.
                SetSolcheText(0);
                SetObjectsPosition(100);

                FadeInSolche();
                FadeInMask();
                FadeInRedFrame();
                FadeInTouchMark();

                AdvanceStep();
                break;
            case Step._100_In:
                // Advances only once all four fades started in setup have finished, so the touch
                // wait never begins mid-animation.
                if (IsPlayingMask() == false &&
                    IsPlayingSolche() == false &&
                    IsPlayingTouchMark() == false&&
				    IsPlayingRedFrame() == false)
                {
                    AdvanceStep();
                }
                break;
            case Step._100_Wait:
                if (IsTouched() == true)
                {
                    // All four fade-outs start together; the next step waits for every one of them
                    // to end.
                    FadeOutSolche();
                    FadeOutMask();
                    FadeOutRedFrame();
                    FadeOutTouchMark();

                    AdvanceStep();
                }
                break;
            case Step._100_Out:
                if (IsPlayingMask() == false &&
                    IsPlayingSolche() == false &&
                    IsPlayingTouchMark() == false &&
				    IsPlayingRedFrame() == false)
                {
                    AdvanceStep();
                }
                break;

            //-------------------------------------------------
            // 編成先のクエスト選択
            //-------------------------------------------------
            case Step._200_Setup:
                SetSolcheEmotionType(SolcheEmotionType.Normal);
                SetSolchePositionType(SolchePositionType.SmallSymple);
                SetSolcheText(1);
                SetObjectsPosition(200);

                FadeInSolche();
                FadeInMask();
                FadeInRedFrame();
                FadeInFinger();

                AdvanceStep();
                break;
            case Step._200_In:
                if (IsPlayingMask() == false &&
                    IsPlayingFinger() == false &&
                    IsPlayingSolche() == false &&
				    IsPlayingRedFrame() == false )
                {
                    // The skip button is hidden once the second guide is fully shown and is turned
                    // back on at Finish.
                    SetSkipButtonActive(false);
                    AdvanceStep();
                }
                break;
            // Nothing here advances the step, so it stays until AdvanceStep is called from outside
            // this switch.
            case Step._200_Wait:
                break;

             //-------------------------------------------------
            // 終了。
            //-------------------------------------------------
            case Step.Finish:
                SetSkipButtonActive(true);
                break;
            default:
                // Reached for any step value outside the enum.
                D.Log("[DungeonMemberSelectScene.Tutorial] step error ");
                break;
            }
        }

		private bool _bActive = false;
		public void SetActive(bool bActive) {
			_bActive = bActive;
		}
		public bool GetActive() {
			return _bActive;
		}
		/// <summary>
		/// When inactive, returns true so callers that check for success carry on without running
		/// the base setup.
		/// </summary>
		public bool Setup(bool tutorialColliderIsActive=true) {
			
			if (_bActive == false) {
				return true;
			}
			return base.Setup(tutorialColliderIsActive);
		}
		public void LoadScene(bool isContinue = true,int mode = 0 )
		{
			if (_bActive == false) {
				return;
			}
			base.LoadScene(isContinue, 0);
		}
		public void SetCallbackAdvancedStep(Game.TutorialRoot.AdvancedStepCallback callback)
		{
			if (_bActive == false) {
				return;
			}
			base.SetCallbackAdvancedStep(callback);
		}
		public void StartTutorial()
		{
			if (_bActive == false) {
				return;
			}
			base.StartTutorial();
			// Scrolling is turned off after the base start so the list cannot move while the
			// tutorial runs; nothing in this class turns it back on.
			_controlScrollView.enabled = false;
		}
		public bool IsSetuped()
		{
			if (_bActive == false) {
				return true;
			}
			return base.IsSetuped();
		}
		/// <summary>
		/// Inactive tutorials also ignore step advances requested from outside.
		/// </summary>
		public void AdvanceStep()
		{
			if (_bActive == false) {
				return;
			}
			base.AdvanceStep();
		}
	}
}
