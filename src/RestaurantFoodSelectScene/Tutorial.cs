/*
 * Drives the restaurant food-select tutorial as a step machine built on Game.TutorialRoot, run
 * from UpdateCore. UpdateCore picks one of three step sequences from the current mode. Each step
 * either starts fades and text for the guide character, red frame, mask and touch markers, or
 * waits for those animations, a touch or an outside flag, and then calls AdvanceStep. The two
 * public AutoCook flags are set from outside and let the first sequence move on when a window
 * opens or closes. The last sequence saves and sends the tutorial end flag, then holds until the
 * network callback has run.
 */
using UnityEngine;
using System;
using Game;

namespace RestaurantFoodSelectScene
{
    public class Tutorial : Game.TutorialRoot
    {
        #region enum
        //! モード
        public enum Mode
        {
            BaseFirst,
            BaseSecond,
            Release,

            Max
        }

        /// <summary>
        /// Steps are read as GetStep cast to this enum, and each case hands over to the member
        /// declared after it, so reordering members changes the flow.
        /// </summary>
        public enum StepMode0
        {
            //! 【１００】やあ
            _100_Setup,
            _100_In,
            _100_Wait,
            _100_Out,

            //! 【１５０】戦いの方法
            _150_Setup,
            _150_In,
            _150_4_WaitTalk1,
            _150_4_WaitTalk2,
            _150_4_WaitTalk3,
            _150_4_WaitTalk4,
            _150_4_OutRedFrame,

            //! 【２００】料理工程
            _200_SetUp,
            _200_In,
            _200_WaitTalk1,
            _200_InReadFrame,
            _200_WaitTalk2,
            _200_Out,

            //! 【２５０】調理開始
            _250_Setup,
            _250_In,
            _250_Wait,
            _250_Out,

            //! 【３００】ゲーム1
            _300_Setup,
            _300_In,
            _300_WaitTalk1,
            _300_OpenWindow,
            _300_Out,

            //! 【４００】ゲーム1まけ
            _400_Setup,
            _400_In,
            _400_Wait,

            Finish,
        }

        public enum StepMode1
        {
            //! 【１００】
            _100_Setup,
            _100_In,
            _100_WaitTalk,
            _100_Out,

            Finish,
        }

        public enum StepMode2
        {
            //! 【１００】	調理工程説明
            //! 【１１０】	栄養素ゲージの区分
            //! 【１２０】	栄養素ゲージの役割
            _100_Setup,
            _100_In,
            _100_WaitTalk1,
            _100_WaitEmotionVaunt,
            _100_WaitTalk2,
            _100_WaitEmotionSmile,
            _100_WaitTalk3,
            _100_Out,

            //! 【２００】	料理の完成
            //! 【２１０】	料理完成補足
            //! 【２２０】	テスト
            _200_Setup,
            _200_In,
            _200_Wait,
            _200_Out,

            /// <summary>
            /// Held after the end flag request is sent, until TurorialEndCallback sets
            /// _bConnectEnd.
            /// </summary>
            _SendCallbackWait,
            Finish,
        }
        #endregion

        #region
        /// <summary>
        /// Only mode 0 uses this: window 0 is shown at step 300, and its open and closed states
        /// drive the hand-over to step 400.
        /// </summary>
        [SerializeField]
        private Evlalin.WindowManager _windowManager;
        #endregion

        #region property
        /// <summary>
        /// Written outside this class; mode 0 idles at _250_Wait until this is true.
        /// </summary>
        [System.NonSerialized]
        public bool _bIsOpenWindowAutoCook;
        /// <summary>
        /// Read only at _400_Wait; once it is true the last mode-0 visuals fade out and the
        /// sequence reaches Finish.
        /// </summary>
        [System.NonSerialized]
        public bool _bIsCloseWindowAutoCook;
        #endregion

        #region field
        /// <summary>
        /// Gates UpdateCore and every wrapper method below; while it is false, nothing in the
        /// tutorial runs.
        /// </summary>
        private bool _bActive;
        /// <summary>
        /// Cleared just before the end flag request and set by its callback, so the wait step moves
        /// on only after that callback has run.
        /// </summary>
        private bool _bConnectEnd;
        #endregion

        #region function
        /// <summary>
        /// Example: mode 1 gives RestaurantFoodSelectScene_02, while Release, Max or any unlisted
        /// value falls through to the _03 name.
        /// </summary>
        protected override string GetModeName()
        {
			switch((Mode)GetMode()) {
			case Mode.BaseFirst:
				return "RestaurantFoodSelectScene";	// シーンあわせ

			case Mode.BaseSecond:
				return "RestaurantFoodSelectScene_02";

			case Mode.Release:
			default:
				return "RestaurantFoodSelectScene_03";
			}
        }

        /// <summary>
        /// Dispatches by mode; Max or any other value matches no case, so no step runs.
        /// </summary>
        protected override void UpdateCore()
        {
            if (_bActive == false)
            {
                return;
            }

            switch ((Mode)GetMode())
            {
                case (Mode.BaseFirst):
                    UpdateMode0();
                    break;

				case (Mode.BaseSecond):
                    UpdateMode1();
                    break;

				case (Mode.Release):
                    UpdateMode2();
                    break;
            }
        }

        /// <summary>
        /// Setup steps start fades and advance at once, while In and Out steps poll the IsPlaying
        /// checks each update and advance only when all of them report done, so one step's visuals
        /// finish before the next step is set up.
        /// </summary>
        private void UpdateMode0()
        {
            switch((StepMode0)GetStep())
            {
                /////////////////////
                //! 【１００】やあ
                //! 【１５０】戦いの方法
				case (StepMode0._100_Setup):
				{
					SetObjectsPosition( 100 );
					SetSolcheText( 0 );
					SetSolcheEmotionType( TutorialRoot.SolcheEmotionType.Smile );
					SetSolchePositionType( TutorialRoot.SolchePositionType.SmallSymple );
					FadeInSolche();
					FadeInRedFrame();
					FadeInMask();
					FadeInTouchMark();
					AdvanceStep();
					break;
				}

				case (StepMode0._100_In):
				{
					if( IsPlayingRedFrame() || IsPlayingSolche() || IsPlayingMask() || IsPlayingTouchMark() )
					{
						break;
					}
					// The skip button appears only after the first fade-in ends; step 250 hides it
					// while the player must act, and step 300 shows it again.
					SetSkipButtonActive( true );
					AdvanceStep();
					break;
				}

				case (StepMode0._100_Wait):
				{
					if( IsTouched() )
					{
						FadeOutSolche();
						FadeOutRedFrame();
						AdvanceStep();
					}
					break;
				}

				case (StepMode0._100_Out):
				{
					// Only the character and frame were faded out, so the mask and touch mark stay
					// up into step 150.
					if( IsPlayingSolche() || IsPlayingRedFrame() )
					{
						break;
					}
					AdvanceStep();
					break;
				}

				case (StepMode0._150_Setup):
				{
					// Text 1 starts a chain of touches through texts 2 to 4 and then a fade-out,
					// and each touch advances exactly one step.
					SetObjectsPosition( 150 );
					SetSolcheText( 1 );
					SetSolcheEmotionType( TutorialRoot.SolcheEmotionType.Vaunt );
					FadeInSolche();
					FadeInRedFrame();
					AdvanceStep();
					break;
				}

				case (StepMode0._150_In):
				{
					if( IsPlayingSolche() )
					{
						break;
					}
					AdvanceStep();
					break;
				}

				case (StepMode0._150_4_WaitTalk1):
				{
					if( IsTouched() )
					{
						SetSolcheText( 2 );
						SetSolcheEmotionType( TutorialRoot.SolcheEmotionType.Smile );
						AdvanceStep();
					}
					break;
				}

				case (StepMode0._150_4_WaitTalk2):
				{
					if( IsTouched() )
					{
						SetSolcheText( 3 );
						SetSolcheEmotionType( TutorialRoot.SolcheEmotionType.Normal );
						AdvanceStep();
					}
					break;
				}

				case (StepMode0._150_4_WaitTalk3):
				{
					if( IsTouched() )
					{
						SetSolcheText( 4 );
						SetSolcheEmotionType( TutorialRoot.SolcheEmotionType.Smile );
						AdvanceStep();
					}
					break;
				}

				case (StepMode0._150_4_WaitTalk4):
				{
					if( IsTouched() )
					{
						FadeOutSolche();
						FadeOutRedFrame();
						AdvanceStep();
					}
					break;
				}

				case (StepMode0._150_4_OutRedFrame):
				{
					if( IsPlayingSolche() || IsPlayingMask() || IsPlayingRedFrame() )
					{
						break;
					}
					AdvanceStep();
					break;
				}

                /////////////////////
                //! 【２００】調理工程表示
				case (StepMode0._200_SetUp):
				{
					SetObjectsPosition( 200 );
					SetSolcheText( 5 );
					SetSolcheEmotionType( TutorialRoot.SolcheEmotionType.Vaunt );
					FadeInSolche();
					AdvanceStep();
					break;
				}

				case (StepMode0._200_In):
				{
					if( IsPlayingSolche() || IsPlayingMask() )
					{
						break;
					}
					AdvanceStep();
					break;
				}

				case (StepMode0._200_WaitTalk1):
				{
					if( IsTouched() )
					{
						SetSolcheText( 6 );
						SetSolcheEmotionType( TutorialRoot.SolcheEmotionType.Smile );
						AdvanceStep();
					}
					break;
				}

				// Starts no animation and advances on its first update, so the second talk waits
				// only for the next touch.
				case (StepMode0._200_InReadFrame):
				{
					AdvanceStep();
					break;
				}

				case (StepMode0._200_WaitTalk2):
				{
					if( IsTouched() )
					{
						FadeOutSolche();
						FadeOutRedFrame();
						FadeOutTouchMark();
						FadeOutMaskHole();
						AdvanceStep();
					}
					break;
				}

				case (StepMode0._200_Out):
				{
					// Only the frame and touch mark are waited on before step 250 is set up.
					if( IsPlayingRedFrame() || IsPlayingTouchMark() )
					{
						break;
					}
					AdvanceStep();
					break;
				}

                /////////////////////
                //! 【２５０】調理開始
				case (StepMode0._250_Setup):
				{
					// Text 8 shows with the finger pointer and mask hole; here the player must
					// press the cooking control, so this part does not advance on a touch.
					SetObjectsPosition( 250 );
					SetSolcheText( 8 );
					SetSolcheEmotionType( TutorialRoot.SolcheEmotionType.Smile );
					FadeInSolche();
					FadeInRedFrame();
					FadeInFinger();
					FadeInMaskHole();
					AdvanceStep();
					break;
				}

				case (StepMode0._250_In):
				{
					if( IsPlayingRedFrame() || IsPlayingFinger() )
					{
						break;
					}
					// Skip is hidden while the tutorial waits for the real window to open.
					SetSkipButtonActive( false );
					AdvanceStep();
					break;
				}

				case (StepMode0._250_Wait):
				{
					// Until the outside flag turns true, this step does nothing each update.
					if( _bIsOpenWindowAutoCook )
					{
						FadeOutSolche();
						FadeOutRedFrame();
						FadeOutFinger();
						AdvanceStep();
					}
					break;
				}

				case (StepMode0._250_Out):
				{
					if( IsPlayingSolche() || IsPlayingRedFrame() || IsPlayingFinger() )
					{
						break;
					}
					AdvanceStep();
					break;
				}

                /////////////////////
                //! 【３００】ゲーム1
				case (StepMode0._300_Setup):
				{
					SetObjectsPosition( 300 );
					SetSolcheText( 9 );
					SetSolcheEmotionType( TutorialRoot.SolcheEmotionType.Vaunt );
					FadeInSolche();
					FadeInRedFrame();
					FadeInTouchMark();
					FadeInMask();
					SetSkipButtonActive( true );
					AdvanceStep();
					break;
				}

				case (StepMode0._300_In):
				{
					if( IsPlayingSolche() || IsPlayingRedFrame() || IsPlayingTouchMark() || IsPlayingMask() )
					{
						break;
					}
					AdvanceStep();
					break;
				}

				case (StepMode0._300_WaitTalk1):
				{
					if( IsTouched() )
					{
						SetSolcheText( 10 );
						SetSolcheEmotionType( TutorialRoot.SolcheEmotionType.Normal );
						AdvanceStep();
					}
					break;
				}

				case (StepMode0._300_OpenWindow):
				{
					if( IsTouched() )
					{
						FadeOutSolche();
						FadeOutRedFrame();
						FadeOutTouchMark();
						FadeOutMask();
						// Window 0 opens on the same touch that starts the fade-outs; _300_Out
						// waits for the fades before it watches the window.
						_windowManager.ShowWindow( 0 );
						AdvanceStep();
					}
					break;
				}

				case (StepMode0._300_Out):
				{
					if( IsPlayingSolche() || IsPlayingRedFrame() || IsPlayingTouchMark() || IsPlayingMask() )
					{
						break;
					}

					// While the window is open, the barrier colliders are turned off so it can be
					// used; both window checks run on every update.
					if( _windowManager.IsOpenWindow() )
					{
						SetAllBarrierColliderActive( false );
					}

					if( _windowManager.IsCloseWindow() )
					{
						// When the window closes, the step 400 layout and the outside collider of
						// the red frame are set up here, so _400_Setup only waits for these
						// fade-ins.
						SetObjectsPosition( 400 );
						SetSolcheText( 11 );
						SetSolcheEmotionType( SolcheEmotionType.Smile );
						FadeInSolche();
						FadeInRedFrame();
						FadeInFinger();
						FadeInMask();
						FadeInMaskHole();
						SetRedFrameOutsideColliderActive( true );
						AdvanceStep();
					}
					break;
				}

                /////////////////////
                //! 【４００】ゲーム1まけ
				case (StepMode0._400_Setup):
				{
					// _400_Setup and _400_In use the same wait, so once the fades end they pass on
					// two consecutive updates.
					if( IsPlayingSolche() || IsPlayingRedFrame() || IsPlayingFinger() || IsPlayingMask() )
					{
						break;
					}
					AdvanceStep();
					break;
				}

				case (StepMode0._400_In):
				{
					if( IsPlayingSolche() || IsPlayingRedFrame() || IsPlayingFinger() || IsPlayingMask() )
					{
						break;
					}
					AdvanceStep();
					break;
				}

				case (StepMode0._400_Wait):
				{
					// Once the flag is true, the fades start and the step moves to Finish without
					// waiting for them to end.
					if( _bIsCloseWindowAutoCook )
					{
						FadeOutSolche();
						FadeOutRedFrame();
						FadeOutFinger();
						FadeOutMask();
						FadeOutMaskHole();
						AdvanceStep();
					}
					break;
				}

				// Resting state: nothing runs and the step does not change here.
				case ( StepMode0.Finish ):
				{
					break;
				}

				default:
				{
					Evlalin.Debug.Log( "[RestaurantFoodSelectSceneMode0.Tutorial] step error " );
					break;
				}
            }
        }

		/// <summary>
		/// Shows one message with mask and frame; after the touch and the fade-out, the barrier
		/// colliders are turned off and the sequence reaches Finish.
		/// </summary>
		private void UpdateMode1()
        {
            switch((StepMode1)GetStep())
            {
				case (StepMode1._100_Setup):
				{
					SetObjectsPosition( 100 );
					SetSolcheText( 0 );
					SetSolcheEmotionType( TutorialRoot.SolcheEmotionType.Normal );
					SetSolchePositionType( TutorialRoot.SolchePositionType.SmallSymple );
					FadeInSolche();
					FadeInMask();
					FadeInRedFrame();
					AdvanceStep();
					break;
				}

				case (StepMode1._100_In):
				{
					if( IsPlayingSolche() || IsPlayingMask() || IsPlayingRedFrame() )
					{
						break;
					}
					AdvanceStep();
					break;
				}

				case (StepMode1._100_WaitTalk):
				{
					if( IsTouched() == false )
					{
						break;
					}
					FadeOutSolche();
					FadeOutMask();
					FadeOutRedFrame();
					AdvanceStep();
					break;
				}

				case (StepMode1._100_Out):
				{
					if( IsPlayingSolche() || IsPlayingMask() || IsPlayingRedFrame() )
					{
						break;
					}
					// Colliders are released only after every fade has ended.
					SetAllBarrierColliderActive( false );
					AdvanceStep();
					break;
				}

				case ( StepMode1.Finish ):
					break;

				default:
					Evlalin.Debug.Log( "[RestaurantFoodSelectSceneMode1.Tutorial] step error " );
					break;
			}
		}




		/// <summary>
		/// Runs two explanation blocks, then saves and sends the tutorial end flag; each
		/// WaitEmotion step holds until IsPlayingSolche reports false before the next touch is
		/// read.
		/// </summary>
		private void UpdateMode2()
		{
			switch( (StepMode2)GetStep() )
			{
				case ( StepMode2._100_Setup ):
				{
					SetObjectsPosition( 100 );
					SetSolcheText( 0 );
					SetSolcheEmotionType( TutorialRoot.SolcheEmotionType.Normal );
					SetSolchePositionType( TutorialRoot.SolchePositionType.SmallSymple );
					FadeInSolche();
					FadeInMask();
					FadeInRedFrame();
					FadeInTouchMark();
					AdvanceStep();
					break;
				}

				case ( StepMode2._100_In ):
				{
					if( IsPlayingSolche() || IsPlayingMask() || IsPlayingRedFrame() || IsPlayingTouchMark() )
					{
						break;
					}
					SetSkipButtonActive( true );
					AdvanceStep();
					break;
				}

				case ( StepMode2._100_WaitTalk1 ):
				{
					if( IsTouched() == false )
					{
						break;
					}
					SetSolcheText( 1 );
					SetSolcheEmotionType( TutorialRoot.SolcheEmotionType.Vaunt );
					AdvanceStep();
					break;
				}

				case ( StepMode2._100_WaitEmotionVaunt ):
				{
					if( IsPlayingSolche() == false )
					{
						AdvanceStep();
					}
					break;
				}

				case ( StepMode2._100_WaitTalk2 ):
				{
					if( IsTouched() == false )
					{
						break;
					}
					SetSolcheText( 2 );
					SetSolcheEmotionType( TutorialRoot.SolcheEmotionType.Smile );
					AdvanceStep();
					break;
				}

				case ( StepMode2._100_WaitEmotionSmile ):
				{
					if( IsPlayingSolche() == false )
					{
						AdvanceStep();
					}
					break;
				}

				case ( StepMode2._100_WaitTalk3 ):
				{
					if( IsTouched() == false )
					{
						break;
					}
					// Skip is turned off while this block fades out and turned on again at
					// _200_In.
					SetSkipButtonActive( false );
					FadeOutTouchMark();
					FadeOutMask();
					FadeOutRedFrame();
					AdvanceStep();
					break;
				}

				case ( StepMode2._100_Out ):
				{
					if( IsPlayingMask() || IsPlayingRedFrame() || IsPlayingTouchMark() )
					{
						break;
					}
					AdvanceStep();
					break;
				}




				case ( StepMode2._200_Setup ):
				{
					// The character was not faded out at the end of the first block, so only the
					// mask, frame and touch mark are faded back in.
					SetObjectsPosition( 200 );
					SetSolcheText( 3 );
					SetSolcheEmotionType( TutorialRoot.SolcheEmotionType.Normal );
					SetSolchePositionType( TutorialRoot.SolchePositionType.SmallSymple );
					FadeInMask();
					FadeInRedFrame();
					FadeInTouchMark();
					AdvanceStep();
					break;
				}

				case ( StepMode2._200_In ):
				{
					if( IsPlayingMask() || IsPlayingRedFrame() || IsPlayingTouchMark() )
					{
						break;
					}
					SetSkipButtonActive( true );
					AdvanceStep();
					break;
				}

				case ( StepMode2._200_Wait ):
				{
					if( IsTouched() == false )
					{
						break;
					}
					// Barrier colliders are released on the final touch, before the fade-outs
					// finish.
					SetAllBarrierColliderActive( false );
					FadeOutSolche();
					FadeOutTouchMark();
					FadeOutMask();
					FadeOutRedFrame();
					AdvanceStep();
					break;
				}

				case ( StepMode2._200_Out ):
				{
					if( IsPlayingMask() || IsPlayingRedFrame() || IsPlayingTouchMark() || IsPlayingSolche() )
					{
						break;
					}

					//! チュートリアルフラグ
					Backup.BackupData.GetUserInfo().SetTutorialEnd( MinoType.TutorialType.RestaurantAwakening, true );
					Backup.BackupData.GetUserInfo().Save();

					//! チュートリアルフラグ送信
					_bConnectEnd = false;
					// The request carries the whole tutorial bit flag set, not just this
					// tutorial's bit.
					Network.NetworkCommand.RequestUserTutorialEndflagUpdate command = new Network.NetworkCommand.RequestUserTutorialEndflagUpdate();
					command.tutorialEndFlag = Backup.BackupData.GetUserInfo().GetTutorialEndBitFlag();
					Game.GameNetworkRequestSet.UpdateTutorialEndflag( new Game.GameNetworkHandler.ResponseIsSuccessCallback( TurorialEndCallback ), command, Game.GameNetworkManager.ConnectingWindowType.Mask, null );

					AdvanceStep();
					break;
				}

				case ( StepMode2._SendCallbackWait ):
				{
					if( _bConnectEnd )
					{
						AdvanceStep();
					}
					break;
				}

				case ( StepMode2.Finish ):
					break;

				default:
					Evlalin.Debug.Log( "[RestaurantFoodSelectSceneMode2.Tutorial] step error " );
					break;
			}
		}

		/// <summary>
		/// bSuccess is ignored: a failed request also releases the wait, and the locally saved flag
		/// stays set.
		/// </summary>
		void TurorialEndCallback( bool bSuccess )
		{
			_bConnectEnd = true;
		}




		/// <summary>
		/// Must be true before the wrappers below do anything; setting it false partway through
		/// freezes the current step.
		/// </summary>
		public void SetActive( bool bActive )
        {
            _bActive = bActive;
        }

        public bool GetActive()
        {
            return _bActive;
        }

        /// <summary>
        /// Returns true when inactive so callers waiting on setup do not block; because it hides
        /// the base method with new, the guard applies only to calls made through a Tutorial
        /// reference.
        /// </summary>
        public new bool Setup( bool tutorialColliderIsActive = true )
        {
            if( _bActive == false )
            {
                return true;
            }

            return base.Setup( tutorialColliderIsActive );
        }

        /// <summary>
        /// Does nothing while inactive; otherwise passes both arguments unchanged to the base.
        /// </summary>
        public new void LoadScene(bool isContinue = false, int mode = 0)
        {
            if( _bActive == false )
            {
                return;
            }

            base.LoadScene(isContinue, mode);
        }

        /// <summary>
        /// The callback is not registered while inactive, so it will not fire for this tutorial.
        /// </summary>
        public new void SetCallbackAdvancedStep( Game.TutorialRoot.AdvancedStepCallback callback )
        {
            if( _bActive == false )
            {
                return;
            }

            base.SetCallbackAdvancedStep( callback );
        }

        public void StartTutorial()
        {
            if(_bActive == false)
            {
                return;
            }

            base.StartTutorial();
        }

        /// <summary>
        /// Like Setup, this reports true when inactive, so an inactive tutorial counts as ready.
        /// </summary>
        public new bool IsSetuped()
        {
            if(_bActive == false)
            {
                return true;
            }

            return base.IsSetuped();
        }

        /// <summary>
        /// The step handlers above call this version; because they run only from an active
        /// UpdateCore, the guard there always passes.
        /// </summary>
        public new void AdvanceStep()
        {
            if ( _bActive == false )
            {
                return;
            }

            base.AdvanceStep();
        }
        #endregion
    }
}
