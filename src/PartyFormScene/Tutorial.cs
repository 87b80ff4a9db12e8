/*
 * Runs the party-formation tutorial as a step machine that only acts while the instance is marked
 * active. Steps come in groups (100, 200, 220, 240, 300, 400). Each group sets Solche's emotion,
 * position and text, passes its group number to SetObjectsPosition and fades in the overlay
 * pieces. It then waits for the fades to finish, waits for input, fades the pieces out and waits
 * again before the next group starts. The public wrappers forward to the base tutorial only when
 * active, so an inactive tutorial never blocks a caller. StartTutorial locks the scroll view, and
 * the last step unlocks it, switches off the barrier colliders and deactivates the tutorial.
 */
using UnityEngine;

namespace PartyFormScene
{
    // チュートリアルクラス
    public class Tutorial : Game.TutorialRoot
    {
        /// <summary>
        /// UpdateCore reads the current step as this enum, and its cases are written to run through
        /// the members in declaration order, each one leaving through AdvanceStep; inserting or
        /// reordering members changes which case runs next.
        /// </summary>
        public enum Step
        {
            _100_Setup,
            _100_In,
            _100_Wait,
            _100_Out,

            _200_Setup,
            _200_In,
            _200_Wait,
            _200_Input,
            _200_Out,

            _220_Setup,
            _220_In,
            _220_Wait,
            _220_Out,

            _240_Setup,
            _240_In,
            _240_Wait,
            _240_Out,

            _300_Setup,
            _300_In,
            _300_Wait1,
            _300_Wait2,
            _300_Out,

            _400_Setup,
            _400_In,
            _400_Wait,
            _400_Out,

            /// <summary>
            /// Terminal step where UpdateCore does nothing; _400_Out deactivates the tutorial right
            /// after advancing into it.
            /// </summary>
            Finish,
        };


        // スクロール
        [SerializeField]
        private UIScrollView _controlScrollView;
        
        // このチュートリアルが使用中か？
        private bool _bActive = false;



        protected override string GetModeName()
        {
            return "PartyFormScene";
        }

        /// <summary>
        /// Runs exactly one case per call for the current step, so every fade-in, touch wait and
        /// fade-out of a group takes at least one call of its own.
        /// </summary>
        protected override void UpdateCore()
        {
            // Without this guard an inactive tutorial could fade in overlays it could never leave,
            // because the AdvanceStep wrapper also refuses to act while inactive.
            if (!_bActive)
                return;


            switch( (Step)GetStep() )
            {
                case Step._100_Setup:
                    // Registers a local notification of type UnFormedParty as the very first
                    // action, before any overlay is shown.
                    Game.Utility.Plugin.SetLocalNotification(MinoType.LocalNotificationType.UnFormedParty);
                    
                    SetSolcheEmotionType(Game.TutorialRoot.SolcheEmotionType.Normal);
                    SetSolchePositionType(Game.TutorialRoot.SolchePositionType.SmallSymple);
                    // Text indices run 0 to 6 across the groups in order; _300 is the only group
                    // that uses two of them (4 and 5).
                    SetSolcheText(0);

                    SetObjectsPosition(100);

                    FadeInSolche();
                    FadeInMask();
                    FadeInRedFrame();
                    FadeInTouchMark();

                    // Advances in the same call that starts the fade-ins; _100_In then holds until
                    // they have all finished.
                    AdvanceStep();

                    break;

                case Step._100_In:

                    // Stays in this step while any of the four fades is still playing, so touches
                    // are only looked at once the overlay is fully shown.
                    if( IsPlayingMask() == true ||
                        IsPlayingSolche() == true ||
                        IsPlayingTouchMark() == true ||
                        IsPlayingRedFrame() == true )
                    {
                        break;
                    }

                    AdvanceStep();
                    break;

                case Step._100_Wait:

                    // A touch starts all four fade-outs together; _100_Out then waits for them to
                    // end before _200_Setup can show the next message.
                    if( IsTouched() )
                    {
                        FadeOutSolche();
                        FadeOutMask();
                        FadeOutRedFrame();
                        FadeOutTouchMark();

                        AdvanceStep();
                    }

                    break;

                case Step._100_Out:

                    if( IsPlayingMask() == true ||
                        IsPlayingSolche() == true ||
                        IsPlayingTouchMark() == true ||
                        IsPlayingRedFrame() == true )
                    {
                        break;
                    }

                    AdvanceStep();

                    break;




















                // Unlike the other groups, _200 shows the finger instead of the touch mark and its
                // Wait step ignores touches; the In and Out checks test the finger for the same
                // reason.
                case Step._200_Setup:
                    SetSolcheEmotionType(Game.TutorialRoot.SolcheEmotionType.Vaunt);
                    SetSolchePositionType(Game.TutorialRoot.SolchePositionType.SmallSymple);
                    SetSolcheText(1);
                    
                    SetObjectsPosition(200);

                    FadeInSolche();
                    FadeInMask();
                    FadeInRedFrame();
                    FadeInFinger();

                    AdvanceStep();

                    break;

                case Step._200_In:

                    if( IsPlayingMask() == true ||
                        IsPlayingSolche() == true ||
                        IsPlayingRedFrame() == true ||
                        IsPlayingFinger() == true )
                    {
                        break;
                    }
                    
                    // The skip button goes off once the finger is fully shown and stays off until
                    // _200_Input turns it back on.
                    SetSkipButtonActive(false);

                    AdvanceStep();

                    break;

                // UpdateCore never advances out of this step itself, so reaching _200_Input
                // depends on an AdvanceStep call made from outside the switch.
                case Step._200_Wait:
                    break;

                case Step._200_Input:
                    // _200_Input runs once: it starts the fade-outs, restores the skip button and
                    // moves straight to _200_Out without waiting for a touch.
                    FadeOutSolche();
                    FadeOutMask();
                    FadeOutRedFrame();
                    FadeOutFinger();

                    SetSkipButtonActive(true);
                    
                    AdvanceStep();

                    break;

                case Step._200_Out:

                    if( IsPlayingMask() == true ||
                        IsPlayingSolche() == true ||
                        IsPlayingRedFrame() == true ||
                        IsPlayingFinger() == true )
                    {
                        break;
                    }

                    AdvanceStep();

                    break;










                
                
                
                // _220 and _240 repeat the _100 pattern with texts 2 and 3, differing only in
                // Solche's emotion and the position group.
                case Step._220_Setup:
                    SetSolcheEmotionType(Game.TutorialRoot.SolcheEmotionType.Smile);
                    SetSolchePositionType(Game.TutorialRoot.SolchePositionType.SmallSymple);
                    SetSolcheText(2);
                    
                    SetObjectsPosition(220);

                    FadeInSolche();
                    FadeInMask();
                    FadeInRedFrame();
                    FadeInTouchMark();

                    AdvanceStep();

                    break;

                case Step._220_In:

                    if( IsPlayingMask() == true ||
                        IsPlayingSolche() == true ||
                        IsPlayingTouchMark() == true ||
                        IsPlayingRedFrame() == true )
                    {
                        break;
                    }

                    AdvanceStep();

                    break;

                case Step._220_Wait:

                    if( IsTouched() )
                    {
                        FadeOutSolche();
                        FadeOutMask();
                        FadeOutRedFrame();
                        FadeOutTouchMark();

                        AdvanceStep();
                    }

                    break;

                case Step._220_Out:

                    if( IsPlayingMask() == true ||
                        IsPlayingSolche() == true ||
                        IsPlayingTouchMark() == true ||
                        IsPlayingRedFrame() == true )
                    {
                        break;
                    }

                    AdvanceStep();

                    break;











                case Step._240_Setup:
                    SetSolcheEmotionType(Game.TutorialRoot.SolcheEmotionType.Vaunt);
                    SetSolchePositionType(Game.TutorialRoot.SolchePositionType.SmallSymple);
                    SetSolcheText(3);
                    
                    SetObjectsPosition(240);

                    FadeInSolche();
                    FadeInMask();
                    FadeInRedFrame();
                    FadeInTouchMark();

                    AdvanceStep();

                    break;

                case Step._240_In:

                    if( IsPlayingMask() == true ||
                        IsPlayingSolche() == true ||
                        IsPlayingTouchMark() == true ||
                        IsPlayingRedFrame() == true )
                    {
                        break;
                    }

                    AdvanceStep();

                    break;

                case Step._240_Wait:

                    if( IsTouched() )
                    {
                        FadeOutSolche();
                        FadeOutMask();
                        FadeOutRedFrame();
                        FadeOutTouchMark();

                        AdvanceStep();
                    }

                    break;

                case Step._240_Out:

                    if( IsPlayingMask() == true ||
                        IsPlayingSolche() == true ||
                        IsPlayingTouchMark() == true ||
                        IsPlayingRedFrame() == true )
                    {
                        break;
                    }

                    AdvanceStep();

                    break;











                case Step._300_Setup:
                    SetSolcheEmotionType(Game.TutorialRoot.SolcheEmotionType.Normal);
                    SetSolchePositionType(Game.TutorialRoot.SolchePositionType.SmallSymple);
                    SetSolcheText(4);
                    
                    SetObjectsPosition(300);

                    FadeInSolche();
                    FadeInMask();
                    FadeInRedFrame();
                    FadeInTouchMark();

                    AdvanceStep();

                    break;

                case Step._300_In:

                    if( IsPlayingMask() == true ||
                        IsPlayingSolche() == true ||
                        IsPlayingTouchMark() == true ||
                        IsPlayingRedFrame() == true )
                    {
                        break;
                    }

                    AdvanceStep();

                    break;

                // The first touch in _300 keeps the overlay up and only switches Solche to Smile
                // with text 5; the second touch, in _300_Wait2, fades everything out.
                case Step._300_Wait1:

                    if( IsTouched() )
                    {
                        SetSolcheEmotionType(Game.TutorialRoot.SolcheEmotionType.Smile);
                        SetSolcheText(5);

                        AdvanceStep();
                    }

                    break;

                case Step._300_Wait2:
                    
                    if( IsTouched() )
                    {
                        FadeOutSolche();
                        FadeOutMask();
                        FadeOutRedFrame();
                        FadeOutTouchMark();

                        AdvanceStep();
                    }

                    break;

                case Step._300_Out:

                    if( IsPlayingMask() == true ||
                        IsPlayingSolche() == true ||
                        IsPlayingTouchMark() == true ||
                        IsPlayingRedFrame() == true )
                    {
                        break;
                    }

                    AdvanceStep();

                    break;



                



                case Step._400_Setup:
                    SetSolcheEmotionType(Game.TutorialRoot.SolcheEmotionType.Vaunt);
                    SetSolchePositionType(Game.TutorialRoot.SolchePositionType.SmallSymple);
                    SetSolcheText(6);
                    
                    SetObjectsPosition(400);

                    FadeInSolche();
                    FadeInMask();
                    FadeInRedFrame();
                    FadeInTouchMark();

                    AdvanceStep();

                    break;

                case Step._400_In:

                    if( IsPlayingMask() == true ||
                        IsPlayingSolche() == true ||
                        IsPlayingTouchMark() == true ||
                        IsPlayingRedFrame() == true )
                    {
                        break;
                    }

                    // The skip button comes back on here, in the same call that moves to
                    // _400_Wait.
                    AdvanceStep();
                    SetSkipButtonActive(true);
                    break;

                case Step._400_Wait:

                    if( IsTouched() )
                    {
                        FadeOutSolche();
                        FadeOutMask();
                        FadeOutRedFrame();
                        FadeOutTouchMark();

                        AdvanceStep();
                    }

                    break;

                case Step._400_Out:

                    if( IsPlayingMask() == true ||
                        IsPlayingSolche() == true ||
                        IsPlayingTouchMark() == true ||
                        IsPlayingRedFrame() == true )
                    {
                        break;
                    }

                    // AdvanceStep has to come before SetActive(false), because the wrapper ignores
                    // calls once inactive. The lines after it undo what StartTutorial set up:
                    // barrier colliders off, the scroll view enabled again, and the tutorial
                    // marked inactive so UpdateCore and every wrapper stop acting.
                    AdvanceStep();

                    SetAllBarrierColliderActive(false);
                    _controlScrollView.enabled = true;
                    SetActive(false);

                    break;




                case Step.Finish:
                    break;




                // Reached only for step values outside this enum; it logs and leaves the step
                // unchanged, so the message repeats on every call.
                default:
                    Evlalin.Debug.Log("[PartyFormScene.Tutorial] step error " );
                    break;
            }
        }


        // アクティブを設定する
        public void SetActive( bool bActive )
        {
            // This flag gates everything in the class and starts false, so a caller must set it
            // true before Setup and StartTutorial will do anything.
            _bActive = bActive;
        }

        // アクティブを取得する
        public bool GetActive()
        {
            return _bActive;
        }

        // チュートリアルの準備をする
        public bool Setup( bool tutorialColliderIsActive = true )
        {
            // When inactive it reports success, so a caller waiting on Setup carries on as if the
            // tutorial were ready.
            if( !_bActive )
                return true;

            return base.Setup( tutorialColliderIsActive );
        }

        // シーンの読み込みのセット
        public void LoadScene( bool isContinue = true, int mode = 0 )
        {
            if( !_bActive )
                return;

            // The mode argument is ignored; the base always receives 0.
            base.LoadScene( isContinue, 0 );
        }

        // ステップが進んだ時に呼ばれるコールバックを設定
        public void SetCallbackAdvancedStep( Game.TutorialRoot.AdvancedStepCallback callback )
        {
            if( !_bActive )
                return;

            base.SetCallbackAdvancedStep( callback );
        }

        // チュートリアルを開始する
        public void StartTutorial()
        {
            if( !_bActive )
                return;

            base.StartTutorial();

            // Disabled only after the base has started the tutorial; the only place that enables
            // it again is the end of _400_Out.
            _controlScrollView.enabled = false;
        }

        // セットアップは完了しているか？
        public bool IsSetuped()
        {
            // Returns true when inactive, for the same reason as Setup.
            if( !_bActive )
                return true;

            return base.IsSetuped();
        }

        // ステップを進ませる
        public void AdvanceStep()
        {
            // Every step change made in UpdateCore goes through this wrapper, so none happens
            // while the tutorial is inactive.
            if( !_bActive )
                return;

            base.AdvanceStep();
        }
    }
}
