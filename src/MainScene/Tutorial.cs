/*
 * Runs the main-scene tutorial as a step machine over Step, advanced frame by frame through
 * UpdateCore. Each of the two phases fades its elements in, waits for the fades, shows the skip
 * button, waits for a touch, fades out and waits again. Phase 100 brings in the mask and touch
 * mark, which stay through phase 200 and fade out at its end, after which the barrier colliders
 * are turned off. Finish does nothing here; Root's step callback reacts to it.
 */
namespace MainScene
{
	using UnityEngine;
	using MenuData = PlayData.MenuData;
	using RootMenu = Game.RootMenu;
	using Defines = Game.Defines;

	public class Tutorial : Game.TutorialRoot
	{
		/// <summary>
		/// Root's callback compares the step number with Finish cast to int.
		/// </summary>
		public enum Step
		{
			_100_InSetup,		// 始め
			_100_In,			// 始め
			_100_Wait,
			_100_OutSetup,		// 終わり
			_100_Out,			// 終わり

			_200_InSetup,		// 始め
			_200_In,			// 始め
			_200_Wait,
			_200_OutSetup,		// 終わり
			_200_Out,			// 終わり

			Finish,
		}

		protected override string GetModeName()
		{
			return "MainScene";
		}

		protected override void UpdateCore()
		{
			switch( (Step)GetStep() )
			{
			case Step._100_InSetup:
				{
					SetSolcheEmotionType( SolcheEmotionType.Smile );
					SetSolchePositionType( SolchePositionType.SmallSymple );
					SetSolcheText( 0 );

					// 100 and 200 choose the object layout for each phase.
					SetObjectsPosition( 100 );

					// マスクしてタッチさせる
					FadeInSolche();
					FadeInRedFrame();
					FadeInMask();
					FadeInTouchMark();

					AdvanceStep();
				}
				break;

			case Step._100_In:
				if( IsPlayingSolche() ||
					IsPlayingRedFrame() ||
					IsPlayingMask() ||
					IsPlayingTouchMark() )
				{	// フェード途中
					break;
				}

				SetSkipButtonActive( true );
				AdvanceStep();
				break;

			case Step._100_Wait:
				if( IsTouched() )
				{
					AdvanceStep();
				}
				break;

			case Step._100_OutSetup:
				FadeOutSolche();
				FadeOutRedFrame();
				AdvanceStep();
				break;

			case Step._100_Out:
				if( IsPlayingSolche() ||
					IsPlayingRedFrame() )
				{	// フェード途中
					break;
				}
				// Moves straight to _200_InSetup, leaving the mask and touch mark visible.
				AdvanceStep();		//そのまま次へ

				break;

			case Step._200_InSetup:
				{
					SetSolcheEmotionType( SolcheEmotionType.Vaunt );
					SetSolcheText( 1 );

					SetObjectsPosition( 200 );

					FadeInSolche();
					FadeInRedFrame();

					AdvanceStep();
				}
				break;

			case Step._200_In:
				if( IsPlayingSolche() ||
					IsPlayingRedFrame() )
				{	// フェード途中
					break;
				}

				SetSkipButtonActive( true );
				AdvanceStep();
				break;

			case Step._200_Wait:
				if( IsTouched() )
				{
					AdvanceStep();
				}
				break;

			case Step._200_OutSetup:
				// マスク外す
				FadeOutSolche();
				FadeOutRedFrame();

				FadeOutMask();
				FadeOutTouchMark();

				AdvanceStep();
				break;

			case Step._200_Out:
				if( IsPlayingSolche() ||
					IsPlayingRedFrame() ||
					IsPlayingMask() ||
					IsPlayingTouchMark() )
				{	// フェード途中
					break;
				}

				// Once every fade has ended, the barrier colliders are turned off.
				SetAllBarrierColliderActive( false );
				AdvanceStep();		//そのまま次へ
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
