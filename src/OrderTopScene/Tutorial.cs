/*
 * Runs two scripted tutorial sequences on the order top screen, one before and one after a gacha,
 * as step-based state machines. The base class holds the current mode and step. UpdateCore picks
 * the sequence for the mode. Each step either starts fades and advances at once, or waits for
 * fades or a touch before advancing. Steps whose case only breaks are never advanced by this
 * class.
 */
using UnityEngine;
using Game;

namespace OrderTopScene
{
	public class Tutorial : TutorialRoot
	{
		public enum Mode
		{
			GachaBefore,
			GachaAfter,
			Max
		}
		
		public enum GachaBeforeStep
		{
			_100_InSetup,
			_100_In,
			_100_Serifu_1,
			_100_Serifu_2,
			_100_OutSetup,
			_100_Out,
			_200_InSetup,
			_200_In,
			_200_Wait,
			_200_OutSetup,
			Finish
		}
		
		public enum GachaAfterStep
		{
			_100_Setup,
			_100_In,
			_100_Serifu_1,
			_100_Serifu_2,
			Finish
		}
		
		public Tutorial()
		{
		}
		
		/// <summary>
		/// Unlisted modes, such as Max, yield an empty name.
		/// </summary>
		protected override string GetModeName()
		{
			switch( (Mode)GetMode() ) {
			case Mode.GachaBefore:	return "OrderTopScene_01";
			case Mode.GachaAfter:	return "OrderTopScene_02";
			}
			
			return string.Empty;
		}
		
		/// <summary>
		/// Modes other than the two sequences, including Max, do nothing.
		/// </summary>
		protected override void UpdateCore()
		{
			switch( (Mode)GetMode() ) {
			case Mode.GachaBefore:	UpdateGachaBefore();		break;
			case Mode.GachaAfter:	UpdateGachaAfter();			break;
			}
		}
		
		private void UpdateGachaBefore()
		{
			switch( (GachaBeforeStep)GetStep() ) {
			// Setup steps start their fades and advance in the same call, so their work runs only
			// once.
			case GachaBeforeStep._100_InSetup:
				SetSolcheEmotionType( SolcheEmotionType.Vaunt );
				SetSolchePositionType( SolchePositionType.SmallSymple );
				SetSolcheText( 0 );
				SetObjectsPosition( 50 );
				FadeInSolche();
				FadeInRedFrame();
				FadeInMask();
				FadeInTouchMark();
				AdvanceStep();
				break;
			case GachaBeforeStep._100_In:
				// Holds until the Solche, red frame and mask fades all finish; the touch-mark fade
				// is not waited on.
				if( IsPlayingSolche() || IsPlayingRedFrame() || IsPlayingMask() ) break;
				AdvanceStep();
				break;
			case GachaBeforeStep._100_Serifu_1:
				// Waits for a touch, then moves the guide objects to position 100 and hides the
				// skip button.
				if( IsTouched() == false ) break;
				SetSolcheEmotionType( SolcheEmotionType.Smile );
				SetSolcheText( 1 );
				SetObjectsPosition( 100 );
				FadeInFinger();
				FadeOutTouchMark();
				SetSkipButtonActive( false );
				AdvanceStep();
				break;
			// No case here advances this step, _100_Out or _200_Wait.
			case GachaBeforeStep._100_Serifu_2:
				break;
			case GachaBeforeStep._100_OutSetup:
				FadeOutSolche();
				FadeOutRedFrame();
				FadeOutFinger();
				// Shows the skip button between the two guide phases; it is hidden again once the
				// _200 fades finish.
				SetSkipButtonActive( true );
				AdvanceStep();
				break;
			case GachaBeforeStep._100_Out:
				break;

			case GachaBeforeStep._200_InSetup:
				SetObjectsPosition( 200 );
				FadeInRedFrame();
				FadeInFinger();
				AdvanceStep();
				break;
			case GachaBeforeStep._200_In:
				if( IsPlayingRedFrame() || IsPlayingFinger() ) break;
				SetSkipButtonActive( false );
				AdvanceStep();
				break;
			case GachaBeforeStep._200_Wait:
				break;
			// Unlike _100_OutSetup, this also fades out the mask before reaching Finish.
			case GachaBeforeStep._200_OutSetup:
				FadeOutSolche();
				FadeOutRedFrame();
				FadeOutFinger();
				FadeOutMask();
				AdvanceStep();
				break;

			case GachaBeforeStep.Finish:
				break;
			default:
				Evlalin.Debug.Log( "[DungeonAreaSelectScene.Tutorial] step error " );
				break;
			}
		}
		private void UpdateGachaAfter()
		{
			switch( (GachaAfterStep)GetStep() ) {
			case GachaAfterStep._100_Setup:
				SetSolcheEmotionType( SolcheEmotionType.Normal );
				SetSolchePositionType( SolchePositionType.SmallSymple );
				SetSolcheText( 0 );
				SetObjectsPosition( 100 );
				FadeInSolche();
				FadeInRedFrame();
				FadeInMask();
				FadeInTouchMark();
				AdvanceStep();
				break;
			case GachaAfterStep._100_In:
				if( IsPlayingSolche() || IsPlayingRedFrame() || IsPlayingMask() ) break;
				AdvanceStep();
				break;
			case GachaAfterStep._100_Serifu_1:
				if( IsTouched() == false ) break;
				SetSolcheEmotionType( SolcheEmotionType.Smile );
				SetSolcheText( 1 );
				FadeInFinger();
				FadeOutTouchMark();
				AdvanceStep();
				break;
			// Advances to Finish on its first update, unlike the pre-gacha _100_Serifu_2, which
			// holds.
			case GachaAfterStep._100_Serifu_2:
				SetSkipButtonActive( false );
				AdvanceStep();
				break;
			
			case GachaAfterStep.Finish:
				break;
			default:
				Evlalin.Debug.Log( "[DungeonAreaSelectScene.Tutorial] step error " );
				break;
			}
		}
	}
}
