/*
 * Scripts the tutorial on the order result scene as a step machine run by UpdateCore. It sets up
 * and fades in the character, red frame, mask and touch mark. It then waits for those fades, waits
 * for a touch, fades everything out and reaches Finish. Each step calls AdvanceStep once its work
 * is done.
 */
using UnityEngine;

namespace OrderResultScene
{
	public class Tutorial : Game.TutorialRoot
	{
		public enum Step
		{
			_100_InSetup,
			_100_In,
			_100_Wait,
			_100_OutSetup,
			_100_Out,

			Finish
		}

		protected override string GetModeName()
		{
			return "OrderResultScene";
		}

		protected override void UpdateCore()
		{
			switch ( (Step)GetStep() )
			{
			case Step._100_InSetup:
				SetSolcheEmotionType( SolcheEmotionType.Vaunt );
				SetSolchePositionType( SolchePositionType.SmallSymple );
				SetSolcheText( 0 );
				// Positions the tutorial objects for the page used by every step here.
				SetObjectsPosition( 100 );

				FadeInSolche();
				FadeInRedFrame();
				FadeInMask();
				FadeInTouchMark();

				AdvanceStep();
				break;
			case Step._100_In:
				// Stays in this step until all four fades have finished, and only then enables the
				// skip button.
				if( IsPlayingSolche() || IsPlayingRedFrame() || IsPlayingMask() || IsPlayingTouchMark() )
				{
					break;
				}

				SetSkipButtonActive( true );
				AdvanceStep();
				break;
				case Step._100_Wait:
				if ( IsTouched() )
				{
					AdvanceStep();
				}
				break;
			case Step._100_OutSetup:
				FadeOutSolche();
				FadeOutRedFrame();
				FadeOutMask();
				FadeOutTouchMark();

				AdvanceStep();
				break;
			case Step._100_Out:
				if( IsPlayingSolche() || IsPlayingRedFrame() || IsPlayingMask() || IsPlayingTouchMark() )
				{
					break;
				}

				// After the fade-out ends, the skip button and the collider outside the red frame
				// are turned off.
				SetSkipButtonActive( false );
				SetRedFrameOutsideColliderActive( false );
				AdvanceStep();
				break;
			case Step.Finish:
				break;
			default:
				Evlalin.Debug.Log( "[DungeonAreaSelectScene.Tutorial] step error " );
				break;
			}
		}
	}
}
