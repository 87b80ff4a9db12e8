/*
 * Drives a step-by-step tutorial overlay on the dungeon stage select screen, with two variants
 * chosen by GetMode(). UpdateCore hands each call to one of two step machines that read GetStep()
 * as a Step value. In each case the code either breaks to retry the same step on the next call or
 * calls AdvanceStep, and the cases are written in enum order. Setup steps configure the guide
 * character and fade in the frame, mask and finger or touch mark, and In steps wait for those
 * animations to finish. Mode 1 chains the Tutorial01 and Tutorial02 steps and saves the
 * tutorial-end flag through the backup user info.
 */
namespace DungeonStageSelectScene
{
	public class Tutorial : Game.TutorialRoot
	{
		/// <summary>
		/// Step values serve as GetStep() ordinals: the Tutorial01 block is 0–3 and Tutorial02 is
		/// 4–7. The value after Tutorial01_0_Finish is therefore Tutorial02_0_Setup, which mode 1
		/// handles and mode 0 sends to default.
		/// </summary>
		public enum Step
		{
			Tutorial01_0_Setup = 0,
			Tutorial01_0_In,
			Tutorial01_0_Wait,
			Tutorial01_0_Finish,
			
			Tutorial02_0_Setup,
			Tutorial02_0_In,
			Tutorial02_0_Wait,
			Tutorial02_0_Finish,
			
			Tutorial_Max,
		}
		
		/// <summary>
		/// Mode 0 maps to the plain name, and every other mode, not only 1, yields the _02 name.
		/// </summary>
		protected override string GetModeName() { return GetMode() == 0? "DungeonStageSelectScene" : "DungeonStageSelectScene_02"; }
		protected override void UpdateCore()
		{
			// Modes other than 0 and 1 run no step logic.
			switch ( GetMode() )
			{
				case 0: UpdateFirstTutorial(); break;
				case 1: UpdateSecondaryTutorial(); break;
			}
		}

		private void UpdateFirstTutorial()
		{
			switch ( (Step)GetStep() ) {
				case Step.Tutorial01_0_Setup:
                    Evlalin.Debug.Log("Stepup");
					SetSolcheEmotionType( SolcheEmotionType.Normal );
					SetSolchePositionType( SolchePositionType.SmallSymple );
					SetSolcheText( 0 );
					
					SetObjectsPosition( 100 );
					FadeInSolche();
					FadeInFinger();
					FadeInRedFrame();
					FadeInMask();
					
					AdvanceStep();
                    Evlalin.Debug.Log("In");
					break;

				case Step.Tutorial01_0_In:
					// Each check breaks without advancing, so this step is checked again until the
					// guide, frame and finger animations have all stopped.
					if ( IsPlayingSolche() )    { break; }
					if ( IsPlayingRedFrame() )  { break; }
					if ( IsPlayingFinger() )    { break; }
					
					SetSkipButtonActive(false);
					
					AdvanceStep();
                    Evlalin.Debug.Log("Wait");
					break;

				case Step.Tutorial01_0_Wait:
					// Nothing in this method leaves the Wait step.
					break;

				case Step.Tutorial01_0_Finish:
                    Evlalin.Debug.Log("Finish");
					SetAllBarrierColliderActive( false );
					AdvanceStep();
					break;

                default:
                    break;
			}
		}
		
		private void UpdateSecondaryTutorial()
		{
			switch ( (Step)GetStep() ) {
				case Step.Tutorial01_0_Setup:
                    Evlalin.Debug.Log("Stepup");
					SetSolcheEmotionType( SolcheEmotionType.Smile );
					SetSolchePositionType( SolchePositionType.SmallSymple );
					SetSolcheText( 0 );
					
					SetObjectsPosition( 100 );
					
					FadeInSolche();
					FadeInRedFrame();
					FadeInMask();
					
					FadeInTouchMark();
					
					AdvanceStep();
                    Evlalin.Debug.Log("In");
					break;

				case Step.Tutorial01_0_In:
					// Unlike mode 0 this waits on the touch mark instead of a finger, and it
					// enables the skip button once the animations end.
					if ( IsPlayingSolche() ) { break;   }
					if ( IsPlayingRedFrame() ) { break; }
					
					if ( IsPlayingTouchMark() ) { break; }
					
					AdvanceStep();
					
					SetSkipButtonActive(true);
                    Evlalin.Debug.Log("Wait");
					break;

				// Only a touch advances this step, and until then the skip button stays enabled.
				case Step.Tutorial01_0_Wait:
					if ( IsTouched() )
					{
						FadeOutTouchMark();
						
						SetSkipButtonActive(false);
						SetAllBarrierColliderActive( false );
						AdvanceStep();
					}
					break;

				// Records the tutorial as ended and saves before the Tutorial02 steps start, so
				// the flag is already stored while the second part runs.
				case Step.Tutorial01_0_Finish:
                    Evlalin.Debug.Log("Finish");
					Backup.BackupData.GetUserInfo().SetTutorialEnd( MinoType.TutorialType.StageSelectProposalRestaurant, true);
					Backup.BackupData.GetUserInfo().Save();
					
					
					AdvanceStep();
					break;
					
					
					
				// The guide, frame and mask remain from the first part, so only the touch mark,
				// which was faded out on the last touch, is faded in again, now with text 1.
				case Step.Tutorial02_0_Setup:
                    Evlalin.Debug.Log("Stepup");
					SetSolcheEmotionType( SolcheEmotionType.Smile );
					SetSolchePositionType( SolchePositionType.SmallSymple );
					SetSolcheText( 1 );
					
					SetObjectsPosition( 100 );
					
					FadeInTouchMark();
					
					AdvanceStep();
                    Evlalin.Debug.Log("In");
					break;

				case Step.Tutorial02_0_In:
					if ( IsPlayingTouchMark() ) { break; }
					
					AdvanceStep();
					
					
					SetSkipButtonActive(true);
                    Evlalin.Debug.Log("Wait");
					break;

				case Step.Tutorial02_0_Wait:
					if ( IsTouched() )
					{
						// On this touch every element this tutorial showed fades out, and the
						// barrier colliders are switched off.
						FadeOutSolche();
						FadeOutRedFrame();
						FadeOutMask();
						FadeOutTouchMark();
						
						SetSkipButtonActive(false);
						SetAllBarrierColliderActive( false );
						AdvanceStep();
					}
					break;

				case Step.Tutorial02_0_Finish:
                    Evlalin.Debug.Log("Finish");
					// Writes the same tutorial flag again, and after this AdvanceStep the step
					// matches none of the cases and falls to default.
					Backup.BackupData.GetUserInfo().SetTutorialEnd( MinoType.TutorialType.StageSelectProposalRestaurant, true);
					Backup.BackupData.GetUserInfo().Save();
					
					
					AdvanceStep();
					break;
                default:
                    break;
			}
		}
	}
}
