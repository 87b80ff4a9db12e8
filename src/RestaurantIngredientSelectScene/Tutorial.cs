/*
 * Drives the tutorial overlay for the ingredient-select scene as a state machine over Step, run on
 * each UpdateCore call. Each of seven phases goes through Setup, In, Wait and Finish. Setup sets
 * the guide character's text, emotion and object positions and starts fade-ins. In waits for those
 * fades to end, Wait waits for a touch and starts fade-outs, and Finish waits for the fade-outs.
 * Objects left visible at the end of one phase carry into the next, so later Setups change only
 * what differs. The skip button stays on until the last phase's In step.
 */
using UnityEngine;

namespace RestaurantIngredientSelectScene
{ 
  public class Tutorial : Game.TutorialRoot
  {
    protected override string GetModeName() { return "RestaurantIngredientSelectScene"; }

    /// <summary>
    /// Every case either breaks early while something is still animating or calls AdvanceStep once,
    /// so each call moves at most one step.
    /// </summary>
    protected override void UpdateCore()
    {
      // ステップにより処理を分ける
      switch((Step)GetStep())
      {
        // 初期化(会話)
        case Step._0_Setup:
          Evlalin.Debug.Log("Step._0_Setup");
          SetSolcheEmotionType(SolcheEmotionType.Normal);
          SetSolchePositionType(SolchePositionType.SmallSymple);
          SetSolcheText(0);

          // Each phase that moves the overlay passes its own value (100, 200, 300, 400). Phases 3
          // to 5 keep the layout from phase 2.
          SetObjectsPosition(100);

          FadeInSolche();
          FadeInFinger();
          FadeInRedFrame();
          FadeInMask();
          FadeInTouchMark();
          SetSkipButtonActive(true);

          AdvanceStep();
          Evlalin.Debug.Log("In");
          break;
        // 開始(会話)
        case Step._0_In:
          // Waits on four of the animations started in Setup; the touch mark is not checked here.
          if( IsPlayingSolche() || IsPlayingFinger() || IsPlayingRedFrame() || IsPlayingMask())
          {
            break; // 待機
          }

          AdvanceStep();
          Evlalin.Debug.Log("Step._0_In");
          break;
        // 入力待ち(会話)
        case Step._0_Wait:
          if(IsTouched())
          {
            // The mask is not among the fade-outs, so Finish does not wait on it.
            FadeOutSolche();
            FadeOutFinger();
            FadeOutRedFrame();
            FadeOutTouchMark();
            Evlalin.Debug.Log("Step._0_Wait");
            AdvanceStep();
          }
          break;
        // 終了(会話)
        case Step._0_Finish:
          if(IsPlayingSolche() || IsPlayingFinger() || IsPlayingRedFrame())
          {
            break; // 待機
          }

          Evlalin.Debug.Log("Step._0_Finish");
          AdvanceStep();
          break;

        // 初期化(「＋」ボタン指定)
        case Step._1_Setup:
          Evlalin.Debug.Log("Step._1_Setup");
          // Text 1 is shown, and the emotion set in phase 0 is kept.
          SetSolcheText(1);

          SetObjectsPosition(200);

          SetSkipButtonActive(true);

          FadeInSolche();
          FadeInRedFrame();
          FadeInMask();
          FadeInFinger();
          FadeInTouchMark();

          AdvanceStep();
          break;
        // 開始(「＋」ボタン指定)
        case Step._1_In:
          if(IsPlayingSolche() || IsPlayingFinger() || IsPlayingRedFrame() || IsPlayingMask())
          {
            break; // 待機
          }

          AdvanceStep();
          Evlalin.Debug.Log("Step._1_In");
          break;
        // 入力待ち(「＋」ボタン指定)
        case Step._1_Wait:
          if(IsTouched())
          {
            // The guide character is not faded out here. It stays on screen through phases 2 to 5
            // without another FadeInSolche.
            FadeOutFinger();
            FadeOutRedFrame();
            FadeOutTouchMark();
            Evlalin.Debug.Log("Step._1_Wait");
            AdvanceStep();
          }
          break;
        // 終了(「＋」ボタン指定)
        case Step._1_Finish:
          if(IsPlayingSolche() || IsPlayingFinger() || IsPlayingRedFrame())
          {
            break; // 待機
          }

          Evlalin.Debug.Log("Step._1_Finish");
          AdvanceStep();
          break;

        // 初期化(栄養摂取計算会話)
        case Step._2_Setup:
          Evlalin.Debug.Log("Step._2_Setup");
          // There is no text change or character fade-in here, because the character from phase 1
          // is still showing; only its emotion changes.
          SetSolcheEmotionType(SolcheEmotionType.Vaunt);

          SetObjectsPosition(300);

          SetSkipButtonActive(true);

          FadeInRedFrame();
          FadeInMask();
          FadeInFinger();
          FadeInTouchMark();

          AdvanceStep();
          break;
        // 開始(栄養摂取計算会話)
        case Step._2_In:
          if(IsPlayingSolche() || IsPlayingFinger() || IsPlayingRedFrame() || IsPlayingMask())
          {
            break; // 待機
          }

          AdvanceStep();
          Evlalin.Debug.Log("Step._2_In");
          break;
        // 入力待ち(栄養摂取計算会話)
        case Step._2_Wait:
          if(IsTouched())
          {
            // Only the touch mark fades, so the finger, red frame and mask stay for the next
            // phases. For the same reason, Finish waits only on the touch mark.
            FadeOutTouchMark();
            Evlalin.Debug.Log("Step._2_Wait");
            AdvanceStep();
          }
          break;
        // 終了(栄養摂取計算会話)
        case Step._2_Finish:
          if(IsPlayingTouchMark())
          {
            break; // 待機
          }

          Evlalin.Debug.Log("Step._2_Finish");
          AdvanceStep();
          break;

        // 初期化(「ソルチェー登場(２回目)」)
        case Step._3_Setup:
          Evlalin.Debug.Log("Step._3_Setup");

          // Phase 3 changes only the emotion and keeps everything else from phase 2, so its In
          // check normally passes at once.
          SetSolcheEmotionType(SolcheEmotionType.Smile);

          SetSkipButtonActive(true);

          AdvanceStep();
          break;
        // 開始(「ソルチェー登場(２回目)」)
        case Step._3_In:
          if(IsPlayingSolche() || IsPlayingFinger() || IsPlayingRedFrame() || IsPlayingMask())
          {
            break; // 待機
          }

          AdvanceStep();
          Evlalin.Debug.Log("Step._3_In");
          break;
        // 入力待ち(「ソルチェー登場(２回目)」)
        case Step._3_Wait:
          if(IsTouched())
          {
            Evlalin.Debug.Log("Step._3_Wait");
            AdvanceStep();
          }
          break;
        // 終了(「ソルチェー登場(２回目)」)
        case Step._3_Finish:
          if(IsPlayingSolche())
          {
            break; // 待機
          }

          Evlalin.Debug.Log("Step._3_Finish");
          AdvanceStep();
          break;

        // 初期化(「栄養摂取解説2」)
        case Step._4_Setup:
          Evlalin.Debug.Log("Step._4_Setup");
          // Like phase 3, this phase changes only the emotion and starts no fades.
          SetSolcheEmotionType(SolcheEmotionType.Normal);

          SetSkipButtonActive(true);

          AdvanceStep();
          break;
        // 開始(「栄養摂取解説2」)
        case Step._4_In:
          if(IsPlayingSolche())
          {
            break; // 待機
          }

          AdvanceStep();
          Evlalin.Debug.Log("Step._4_In");
          break;
        // 入力待ち(「栄養摂取解説2」)
        case Step._4_Wait:
          if(IsTouched())
          {
            Evlalin.Debug.Log("Step._4_Wait");
            AdvanceStep();
          }
          break;
        // 終了(「栄養摂取解説2」)
        case Step._4_Finish:
          // Nothing was faded out in Wait, so Finish advances without waiting.
          Evlalin.Debug.Log("Step._4_Finish");
          AdvanceStep();
          break;

        // 初期化(「作品完成」)
        case Step._5_Setup:
          Evlalin.Debug.Log("Step._5_Setup");
          SetSolcheEmotionType(SolcheEmotionType.Smile);

          SetSkipButtonActive(true);

          AdvanceStep();
          break;
        // 開始(「作品完成」)
        case Step._5_In:
          if(IsPlayingSolche())
          {
            break; // 待機
          }

          AdvanceStep();
          Evlalin.Debug.Log("Step._5_In");
          break;
        // 入力待ち(「作品完成」)
        case Step._5_Wait:
          if(IsTouched())
          {
            // Clears the character, frame, finger and touch mark before the final phase fades them
            // back in with text 2.
            FadeOutSolche();
            FadeOutRedFrame();
            FadeOutFinger();
            FadeOutTouchMark();
            Evlalin.Debug.Log("Step._5_Wait");
            AdvanceStep();
          }
          break;

        // 終了（「作品完成」)
        case Step._5_Finish:
         // セリフの表示が終わるまで待つ
          if(IsPlayingSolche() || IsPlayingFinger() || IsPlayingRedFrame())
          {
            break; // 待機
          }
          Evlalin.Debug.Log("Step._5_Finish");            
          AdvanceStep();
          break;

        // 初期化(「完成画面遷移」)
        case Step._6_Setup:
          Evlalin.Debug.Log("Step._4_Setup");
          SetSolcheText(2);
          SetSolcheEmotionType(SolcheEmotionType.Smile);
          // The final phase uses the last layout and shows text 2 without a touch mark.
          SetObjectsPosition(400);

          SetSkipButtonActive(true);

          FadeInSolche();
          FadeInRedFrame();
          FadeInMask();
          FadeInFinger();

          AdvanceStep();
          break;
        // 開始(「完成画面遷移」)
        case Step._6_In:
          if(IsPlayingSolche() || IsPlayingFinger() || IsPlayingRedFrame() || IsPlayingMask())
          {
            break; // 待機
          }

          // From this point the skip button is off.
          SetSkipButtonActive(false);

          AdvanceStep();
          Evlalin.Debug.Log("Step._4_In");
          break;
        // 入力待ち(「完成画面遷移」)
        case Step._6_Wait:
          // This case does nothing. The tutorial stays at _6_Wait on every call unless the step is
          // changed outside this switch.
          break;
        // 終了(「完成画面遷移」)
        case Step._6_Finish:
          Evlalin.Debug.Log("Step._4_Finish");
          AdvanceStep();
          break;
        
        // Covers _Max and any value outside the enum by doing nothing.
        default:
          break;
      } // switch(_StepName)
    } // override public void UpdateCore()

    // ステップ
    public enum Step
    {
      /// <summary>
      /// Values are consecutive with four per phase, so phase n's Setup is 4n. _Max equals the
      /// number of steps, 28.
      /// </summary>
      _0_Setup = 0,
      _0_In    = 1,
      _0_Wait  = 2,
      _0_Finish= 3,

      _1_Setup = 4,
      _1_In    = 5,
      _1_Wait  = 6,
      _1_Finish= 7,

      _2_Setup = 8,
      _2_In    = 9,
      _2_Wait  = 10,
      _2_Finish= 11,

      _3_Setup = 12,
      _3_In    = 13,
      _3_Wait  = 14,
      _3_Finish= 15,
       
      _4_Setup = 16,
      _4_In    = 17,
      _4_Wait  = 18,
      _4_Finish= 19,

      _5_Setup = 20,
      _5_In    = 21,
      _5_Wait  = 22,
      _5_Finish= 23,

      _6_Setup = 24,
      _6_In    = 25,
      _6_Wait  = 26,
      _6_Finish= 27,

      _Max     = 28,
    };
  } // public class Tutorial
} // namespace RestaurantIngredientSelectScene
