/*
 * Drives the restaurant eat scene tutorial as a per-frame state machine over a mode and a step
 * number held by the base class. UpdateCore reads GetMode and GetStep, runs the actions for the
 * current step and calls AdvanceStep. Each block of steps follows the same pattern: Setup sets
 * text, emotion and fades, In waits for the fade-ins, Wait waits for a touch, and Finish closes
 * the block. The First and Secondary flows differ in which overlays, skip button and barrier
 * colliders they use. Only the Secondary flow records the tutorial as ended, locally and on the
 * server.
 */
using UnityEngine;
using Game;
using Network;

namespace RestaurantEatScene
{
	/// <summary>
	/// 制御フロー.
	/// </summary>
	public class Tutorial : TutorialRoot
	{
		#region 列挙型
		/// <summary>
		/// Compared with the int returned by GetMode; Max has no case of its own, so it takes the
		/// fallback path in both switches below.
		/// </summary>
		public enum Mode
		{
			First,		// 最初のチュートリアル
			Secondary,	// 2回目のチュートリアル
			Max,
		}
	
		/// <summary>
		/// 画面ステップ
		/// </summary>
		public enum Step
		{
			/// <summary>
			/// Cases below are written in declaration order, and each stage relies on the overlays
			/// the previous one left; _Max has no case, so once reached UpdateCore does nothing.
			/// </summary>
			_0_Setup, _0_In, _0_Wait, _0_Finish,
			_1_Setup, _1_In, _1_Wait_0, _1_Wait_1, _1_Finish,
			_2_Setup, _2_In, _2_Wait, _2_Finish,
			_3_Setup, _3_In, _3_Wait, _3_Finish,
			_Max,
		}
		#endregion

		#region 関数

		#region CallbackReceivedMethods

		/// <summary>
		/// Passed as the completion callback for the end-flag update sent in the Secondary flow's
		/// last step; the flow does not use its result.
		/// </summary>
		public void ResponseIsSuccessSendTutorialCallback( bool isSuccess )
		{
		}

		#endregion

		#region - Protected -

		/// <summary>
		/// Any mode other than First, Max included, gets the Secondary name; for example GetMode()
		/// == 2 returns RestaurantEatScene_02.
		/// </summary>
		protected override string GetModeName()
		{
			switch( GetMode() )
			{
			case (int)Mode.First:
				return "RestaurantEatScene";
			case (int)Mode.Secondary:
				return "RestaurantEatScene_02";
			}
			return "RestaurantEatScene_02";
		}

		/// <summary>
		/// 制御フロー
		/// </summary>
		protected override void UpdateCore()
		{
			// Modes other than First reach the Secondary case through default, so an out-of-range
			// mode runs the Secondary flow.
			switch( GetMode() )
			{
			case (int)Mode.First:
				{
					switch( (Step)GetStep() )
					{
					// Setup steps start the fade-ins and advance at once, so the In step can poll
					// those animations on the next call.
					case Step._0_Setup:
						SetSolcheEmotionType( SolcheEmotionType.Smile );
						SetSolchePositionType( SolchePositionType.SmallSymple );
						SetSolcheText( 0 );
						SetObjectsPosition( 100 );
						FadeInSolche();
						FadeInMask();
						FadeInTouchMark();
						SetSkipButtonActive( true );
						AdvanceStep();
					Evlalin.Debug.Log("In");
						break;
					case Step._0_In:
					// Stays on this step while Solche's fade-in plays, then moves on to waiting
					// for a touch.
					if (IsPlayingSolche())
					{
						break;
					}
					AdvanceStep();
				Evlalin.Debug.Log("Step._0_In");
					break;
					case Step._0_Wait:
					// Advances only on a touch; the touch mark starts fading out and Finish waits
					// for that fade to end.
					if (IsTouched())
					{
						FadeOutTouchMark();
				Evlalin.Debug.Log("Step._0_Wait");
						AdvanceStep();
					}
					break;
					case Step._0_Finish:
					if (IsPlayingTouchMark())
					{
						break;
					}
				Evlalin.Debug.Log("Step._0_Finish");
					AdvanceStep();
					break;
					///////////////////////////////////////////////
					case Step._1_Setup:
				Evlalin.Debug.Log("Step._1_Setup");
					SetSolcheEmotionType(SolcheEmotionType.Normal);
					SetSolcheText(1);
					FadeInFinger();
					FadeInRedFrame();
					FadeInMask();
					SetSkipButtonActive(true);
					AdvanceStep();
					break;
					case Step._1_In:
					// Waits until both the red frame and finger fade-ins end, then hides the skip
					// button.
					if (IsPlayingRedFrame() || IsPlayingFinger())
					{
						break;
					}
					SetSkipButtonActive(false);
					AdvanceStep();
				Evlalin.Debug.Log("Step._1_In");
					break;
					// No action here, and _1_Finish below does nothing either, so in the First
					// flow this switch alone never reaches _2_Setup.
					case Step._1_Wait_0:
					break;
					case Step._1_Wait_1:
					// Starts all four fade-outs and advances in the same call without waiting for
					// them.
					FadeOutMask();
					FadeOutFinger();
					FadeOutRedFrame();
					FadeOutSolche();
					AdvanceStep();
				Evlalin.Debug.Log("Step._1_Wait_1");
					break;
					case Step._1_Finish:
					break;
					///////////////////////////////////////////////
					case Step._2_Setup:
				Evlalin.Debug.Log("Step._2_Setup");
					SetSolcheText(2);
					SetSolcheEmotionType(SolcheEmotionType.Normal);
					SetObjectsPosition(200);
					SetSkipButtonActive(true);
					FadeInSolche();
					FadeInRedFrame();
					FadeInMask();
					FadeInTouchMark();
					AdvanceStep();
					break;
					case Step._2_In:
					if (IsPlayingSolche() || IsPlayingRedFrame())
					{
						break;
					}
					AdvanceStep();
				Evlalin.Debug.Log("Step._2_In");
					break;
					case Step._2_Wait:
					if (IsTouched())
					{
						FadeOutTouchMark();
						AdvanceStep();
						SetAllBarrierColliderActive( false );
				Evlalin.Debug.Log("Step._2_Wait");
					}
					break;
					case Step._2_Finish:
					if (IsPlayingTouchMark())
					{
						break;
					}
				Evlalin.Debug.Log("Step._2_Finish");
					AdvanceStep();
					break;
					///////////////////////////////////////////////
					case Step._3_Setup:
				Evlalin.Debug.Log("Step._3_Setup");
					SetSolcheText(3);
					SetSolcheEmotionType(SolcheEmotionType.Smile);
					SetObjectsPosition(200);
					SetSkipButtonActive(true);
					FadeInTouchMark();
					AdvanceStep();
					break;
					case Step._3_In:
					if (IsPlayingSolche() || IsPlayingRedFrame())
					{
						break;
					}
					AdvanceStep();
				Evlalin.Debug.Log("Step._3_In");
					break;
					case Step._3_Wait:
					// The final touch fades out every overlay and turns the barrier colliders off;
					// _3_Finish then advances without waiting for the fades.
					if (IsTouched())
					{
						FadeOutMask();
						FadeOutSolche();
						FadeOutRedFrame();
						FadeOutTouchMark();
						AdvanceStep();
						SetAllBarrierColliderActive( false );
				Evlalin.Debug.Log("Step._3_Wait");
					}
					break;
					case Step._3_Finish:
				Evlalin.Debug.Log("Step._3_Finish");
					AdvanceStep();
					break;
					default:
						break;
					}
				}
				break;
			case (int)Mode.Secondary:
			default:
				{
					switch( (Step)GetStep() )
					{
					case Step._0_Setup:
						// The Secondary flow turns barrier colliders on at its start and off again
						// in _3_Wait.
						SetAllBarrierColliderActive( true );
						SetSolcheEmotionType( SolcheEmotionType.Smile );
						SetSolchePositionType( SolchePositionType.SmallSymple );
						SetSolcheText( 0 );
						SetObjectsPosition( 100 );
						FadeInSolche();
						FadeInMask();
						FadeInTouchMark();
						FadeInRedFrame();
						AdvanceStep();
					Evlalin.Debug.Log("In");
						break;
					case Step._0_In:
					if (IsPlayingSolche())
					{
						break;
					}
					AdvanceStep();
					// The skip button shows only while a touch is awaited and hides again when the
					// touch comes; every stage of this flow repeats that pattern.
					SetSkipButtonActive( true );
				Evlalin.Debug.Log("Step._0_In");
					break;
					case Step._0_Wait:
					if (IsTouched())
					{
						SetSkipButtonActive( false );
						FadeOutTouchMark();
				Evlalin.Debug.Log("Step._0_Wait");
						AdvanceStep();
					}
					break;
					case Step._0_Finish:
					if (IsPlayingTouchMark())
					{
						break;
					}
				Evlalin.Debug.Log("Step._0_Finish");
					AdvanceStep();
					break;
					///////////////////////////////////////////////
					case Step._1_Setup:
				Evlalin.Debug.Log("Step._1_Setup");
					SetSolcheEmotionType(SolcheEmotionType.Normal);
					SetSolcheText(1);
					SetObjectsPosition( 100 );
					FadeInTouchMark();
					AdvanceStep();
					break;
					case Step._1_In:
					if (IsPlayingTouchMark())
					{
						break;
					}
					AdvanceStep();
					SetSkipButtonActive( true );
				Evlalin.Debug.Log("Step._1_In");
					break;
					case Step._1_Wait_0:
					if( IsTouched() )
					{
						SetSkipButtonActive( false );
						FadeOutTouchMark();
						AdvanceStep();
					}
					break;
					case Step._1_Wait_1:
					if( IsPlayingTouchMark() )
					{
						break;
					}
					AdvanceStep();
				Evlalin.Debug.Log("Step._1_Wait_1");
					break;
					case Step._1_Finish:
					AdvanceStep();
				Evlalin.Debug.Log("Step._1_Finish");
					break;
					///////////////////////////////////////////////
					case Step._2_Setup:
				Evlalin.Debug.Log("Step._2_Setup");
					SetSolcheText(2);
					SetSolcheEmotionType(SolcheEmotionType.Vaunt);
					SetObjectsPosition(100);
					FadeInTouchMark();
					AdvanceStep();
					break;
					case Step._2_In:
					if( IsPlayingTouchMark() )
					{
						break;
					}
					SetSkipButtonActive( true );
					// Unlike the other stages, the touch is taken in _2_In itself and the touch
					// mark is not faded out; _2_Wait then advances straight away.
					if (IsTouched())
					{
						AdvanceStep();
				Evlalin.Debug.Log("Step._2_In");
					}
					break;
					case Step._2_Wait:
					AdvanceStep();
				Evlalin.Debug.Log("Step._2_Wait");
					break;
					case Step._2_Finish:
					if (IsPlayingTouchMark())
					{
						break;
					}
				Evlalin.Debug.Log("Step._2_Finish");
					AdvanceStep();
					break;
					///////////////////////////////////////////////
					case Step._3_Setup:
				Evlalin.Debug.Log("Step._3_Setup");
					SetSolcheText(3);
					SetSolcheEmotionType(SolcheEmotionType.Normal);
					SetObjectsPosition(100);
					FadeInTouchMark();
					AdvanceStep();
					break;
					case Step._3_In:
					if( IsPlayingTouchMark() )
					{
						break;
					}
					SetSkipButtonActive( true );
					AdvanceStep();
				Evlalin.Debug.Log("Step._3_In");
					break;
					// The step advances on touch; the Finish step below then waits for the
					// fade-outs to end.
					case Step._3_Wait:
					if (IsTouched())
					{
						SetSkipButtonActive( false );
						FadeOutTouchMark();
						FadeOutMask();
						FadeOutSolche();
						FadeOutRedFrame();
						SetAllBarrierColliderActive( false );
						AdvanceStep();
				Evlalin.Debug.Log("Step._3_Wait");
					}
					break;
					case Step._3_Finish:
					// Waits for the touch mark, mask and Solche fade-outs, but not the red frame,
					// before recording completion.
					if( IsPlayingTouchMark() || IsPlayingMask() || IsPlayingSolche() )
					{
						break;
					}
				Evlalin.Debug.Log("Step._3_Finish");
						// The end flag is set and saved first so that the bit flag read two lines
						// below already includes LearningAutoSkill; the request then sends the
						// whole bit set behind a mask connecting window.
						Backup.BackupData.userInfo.SetTutorialEnd(MinoType.TutorialType.LearningAutoSkill, true);
						Backup.BackupData.Save();

						Network.NetworkCommand.RequestUserTutorialEndflagUpdate request = new Network.NetworkCommand.RequestUserTutorialEndflagUpdate();
						request.tutorialEndFlag = Backup.BackupData.GetUserInfo().GetTutorialEndBitFlag();
						GameNetworkRequestSet.UpdateTutorialEndflag( ResponseIsSuccessSendTutorialCallback, request, GameNetworkManager.ConnectingWindowType.Mask );
					// Moves to _Max, which no case handles, so the request is sent only once.
					AdvanceStep();
					break;
					default:
						break;
					}
				}
				break;
			}
		}
		#endregion

		#endregion
	}
}
