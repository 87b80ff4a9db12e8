/*
 * Runs the chef-select tutorial as a step machine advanced by UpdateCore once per update. Each of
 * the three pages goes through Setup, In, Wait and Finish. Setup sets the guide character's text,
 * expression and position and fades in the overlays. In waits until those fades end, Wait waits
 * for a touch and starts the fade-outs, and Finish waits for them to end. The skip button is shown
 * on the first page and hidden once the last page has faded in.
 */
using UnityEngine;
using Evlalin;
using Backup;
using Table;
using PlayData;
using Debug = Evlalin.Debug;

namespace RestaurantChefSelectScene {
#pragma warning disable 0162
#pragma warning disable 0219

public class Tutorial : Game.TutorialRoot
{
    /// <summary>
    /// The values are consecutive from 0, so each AdvanceStep moves to the next entry in order.
    /// </summary>
    public enum Step : int 
	{
		_0_Setup = 0,
		_0_In,
		_0_Wait,
		_0_Finish,

		_1_Setup,	//	料理選択について
		_1_In,
		_1_Wait,
		_1_Finish,

		_2_Setup,	
		_2_In,
		_2_Wait,
		_2_Finish,

		_Max,
    }

    protected override string GetModeName()
    {
		return "RestaurantChefSelectScene";
    }

    protected override void UpdateCore()
    {
		Step step = (Step)GetStep();

		switch(step)
		{
		////////////////////////
		case Step._0_Setup:	
			{
				Debug.Log("Step._0_Setup");

				// The guide character is faded in only on pages 0 and 2; page 0's Wait keeps it on
				// screen, so page 1 reuses it.
				SetSolcheEmotionType(SolcheEmotionType.Vaunt);
				SetSolchePositionType(SolchePositionType.SmallSymple);

				SetSolcheText(0);

				/////////////////////////////
				//オフセット位置設定
				SetObjectsPosition(100);

				FadeInSolche();
				FadeInFinger();
				FadeInRedFrame();
				FadeInMask();
				FadeInTouchMark();

				SetSkipButtonActive(true);
				// Setup advances at once, so the fade-ins it starts are awaited in the In step.
				AdvanceStep();

				Debug.Log("In");
			}
			break;

		////////////////////////
		case Step._0_In:	
			// Every In and Finish step waits until all the fades it checks have ended, so one page
			// never overlaps the next.
			if (IsPlayingSolche() || IsPlayingRedFrame())
			{
				break;
			}
			
			AdvanceStep();

			Debug.Log("Step._0_In");

			break;

		case Step._0_Wait:
		{
			// Waits here until the player touches, and only the pointer, the red frame and the
			// touch mark are faded out.
			if(IsTouched())
			{
				FadeOutFinger();
				FadeOutRedFrame();
				FadeOutTouchMark();

				Debug.Log("Step._0_Wait");

				AdvanceStep();
			}
			break;
		}

		case Step._0_Finish:
			// The checked fades include the guide character, which is not fading on this page, so
			// this step waits only on what is actually animating.
			if (IsPlayingSolche() || IsPlayingFinger() || IsPlayingRedFrame())
			{
				break;
			}

			Debug.Log("Step._0_Finish");

			AdvanceStep();
			break;

		/////////////////////////////////
		case Step._1_Setup:

			Debug.Log("Step._1_Setup");
			/////////////////////////////
			//オフセット位置設定
			SetSolcheText(1);

			SetObjectsPosition(150);

			SetSolcheEmotionType(SolcheEmotionType.Smile);

              	FadeInRedFrame();
		FadeInMask();
			FadeInFinger();

			AdvanceStep();

			Debug.Log("Step._1_Setup");

			break;

		case Step._1_In:		//イン

			if (IsPlayingSolche() || IsPlayingRedFrame() || IsPlayingFinger())
			{
				break;
			}

			AdvanceStep();

			Debug.Log("Step._1_In");
			break;

		case Step._1_Wait:		//つぎへボタン

			if(IsTouched())
			{
				// Unlike page 0, this page also fades out the guide character, and page 2 fades it
				// in again with new text.
				FadeOutSolche();
				FadeOutFinger();
				FadeOutRedFrame();
				FadeOutTouchMark();

				Debug.Log("Step._1_Wait");

				AdvanceStep();
			}
			break;

		case Step._1_Finish:
			if (IsPlayingSolche() || IsPlayingFinger() || IsPlayingRedFrame())
			{
				break;
			}

			Debug.Log("Step._1_Finish");

			AdvanceStep();

			break;
		//////////////////////////
		case Step._2_Setup:
			Debug.Log("Step._2_Setup");

			SetSolcheText(2);
			SetSolcheEmotionType(SolcheEmotionType.Normal);
			SetObjectsPosition(200);

			FadeInSolche();
			FadeInRedFrame();
		FadeInMask();
			FadeInFinger();
			AdvanceStep();
			break;

		case Step._2_In:		//イン
			if (IsPlayingSolche() || IsPlayingRedFrame() || IsPlayingFinger())
			{
				break;
			}

			// The skip button is hidden once the last page has fully appeared.
			SetSkipButtonActive(false);

			AdvanceStep();

			Debug.Log("Step._2_In");

			break;

		// Nothing advances this step inside UpdateCore.
		case Step._2_Wait:
			break;

		// 終了
		case Step._2_Finish:

			Debug.Log("Step._2_Finish");

			AdvanceStep();

			break;

		default:
			break;
		}
    }
}
}
