/*
 * Runs a step-by-step tutorial on the restaurant top screen, gated by an active flag. Each update,
 * UpdateCore reads the current step from the base class and acts on it. Setup steps place objects,
 * set the guide's text and expression and start fades. "In" and "Out" steps wait for those fades
 * to finish. Talk steps advance on a tap. The public methods hide base-class members with `new`
 * and forward to them only while the flag is set, so SetActive(true) must come before Setup,
 * LoadScene, StartTutorial or AdvanceStep have any effect.
 */
using Game;
using Game.Utility;
using Evlalin;

namespace RestaurantTopScene
{
	/// <summary>
	/// Because the overrides use `new` rather than `override`, the flag check only applies when
	/// calls go through a Tutorial-typed reference. A call through a TutorialRoot reference reaches
	/// the base version directly.
	/// </summary>
	public class Tutorial : TutorialRoot
	{
		//=========================================================================
		// 定義.
		//=========================================================================
		// ステップ.
		public enum Step
		{
			/// <summary>
			/// UpdateCore casts GetStep() straight to this enum, so the order matters: _100_Setup
			/// is 0 and the following members are 1 to 8 in the order listed. Inserting a member
			/// shifts every later value.
			/// </summary>
			_100_Setup = 0,
			_100_In,
			_100_WaitTalk1,
			_100_WaitTalk2,
			_100_Out,
			_200_Setup,
			_200_In,
			_200_Wait,
			Finish,
		}
		//=========================================================================
		// 変数.
		//=========================================================================
		bool _bActive = false;		// 有効フラグ.

		//=========================================================================
		// 関数.
		//=========================================================================
		// コンストラクタ.
		//-------------------------------------------------------------------------
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		//-------------------------------------------------------------------------
		public Tutorial()
			: base()
		{
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// チュートリアル処理モード名を取得.
		/// </summary>
		/// <returns>処理モード名.</returns>
		//-------------------------------------------------------------------------
		protected override string GetModeName()
		{
			// Returned to the base class as this tutorial's mode name.
			return "RestaurantTopScene";
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// 更新処理.
		/// </summary>
		//-------------------------------------------------------------------------
		protected override void UpdateCore()
		{
			// 有効フラグが無効の場合は処理しない.
			if (_bActive == false)
			{
				// Nothing runs while inactive, including step advances, so the tutorial freezes on
				// its current step until SetActive(true).
				return;
			}

			// Any step value outside 0 to 8 falls to the default case and only logs.
			switch ((Step)GetStep())
			{
			//=============================
			// 挨拶時
			//=============================
			case Step._100_Setup:
			{
				// Runs once per pass through _100_Setup, because the same case advances the step
				// before the next update.
				Plugin.SetLocalNotification( MinoType.LocalNotificationType.UnCooked );

				// 座標.
				SetObjectsPosition(100);
				// テキストセット.
				SetSolcheText((uint)Step._100_Setup);
				// ソルチ表情セット.
				SetSolcheEmotionType(SolcheEmotionType.Normal);
				// ソルチと会話位置セット.
				SetSolchePositionType(SolchePositionType.SmallSymple);
				// ソルチ表示.
				FadeInSolche();
				// ＴＡＰマスク表示.
				FadeInMask();
				// タッチマーク表示.
				FadeInTouchMark();
				// ステップ変更.
				AdvanceStep();
			} break;
			// Re-checked every update; the skip button appears only after the guide, tap mask and
			// touch mark have all finished fading in.
			case Step._100_In:
			{
				// ソルチ表示中・ＴＡＰマスク表示中・タッチマーク表示中かどうか.
				if (IsPlayingSolche() || IsPlayingMask() || IsPlayingTouchMark())
				{
					// なら表示終了待ち.
					break;
				}
				// スキップボタンを表示する.
				SetSkipButtonActive(true);
				// ステップ変更.
				AdvanceStep();
			} break;
			// Texts are selected by index: 0 in _100_Setup (from the enum cast), 1 here and 2 in
			// _200_Setup.
			case Step._100_WaitTalk1:
			{
				// タップ待ち.
				if (IsTouched())
				{
					// テキスト入れ替え.
					SetSolcheText(1);
					// ソルチ表情セット.
					SetSolcheEmotionType(SolcheEmotionType.Vaunt);	// ドヤ顔.
					// タッチ時.
					AdvanceStep();
				}
			} break;
			// The tap mask is not faded out here or in _100_Out, so it stays shown into the 200
			// steps.
			case Step._100_WaitTalk2:
			{
				// タップ待ち.
				if (IsTouched())
				{
					// ソルチ表示終了.
					FadeOutSolche();
					// タッチマーク表示終了.
					FadeOutTouchMark();
					// 表示終了.
					AdvanceStep();
				}
			} break;
			// Waits only for the guide and touch mark to finish fading out before moving on to
			// _200_Setup.
			case Step._100_Out:
			{
				// ソルチ表示中・タッチマーク表示中かどうか.
				if (IsPlayingSolche() || IsPlayingTouchMark())
				{
					// なら表示終了待ち.
					break;
				}
				// ステップ変更.
				AdvanceStep();
			} break;
			//=============================
			// クローズ時
			//=============================
			case Step._200_Setup:
			{
				// 座標.
				SetObjectsPosition(200);
				// テキストセット.
				SetSolcheText(2);
				// ソルチ表情セット.
				SetSolcheEmotionType(SolcheEmotionType.Smile);
				// ソルチ表示.
				FadeInSolche();
				// 赤枠マスク表示.
				FadeInRedFrame();
				// 指表示.
				FadeInFinger();
				// ステップ変更.
				AdvanceStep();
			} break;
			// The skip button shown in _100_In is hidden here once the guide, red frame and finger
			// have finished appearing.
			case Step._200_In:
			{
				// ソルチ表示中・赤枠マスク表示中・指表示中かどうか.
				if (IsPlayingSolche() || IsPlayingRedFrame() || IsPlayingFinger())
				{
					// なら表示終了待ち.
					break;
				}
				// Hides Skip button.
				SetSkipButtonActive(false);

				// ステップ変更.
				AdvanceStep();
			} break;
			// Nothing in this class advances past _200_Wait, so the tutorial stays here on every
			// update.
			case Step._200_Wait:
			{
			} break;
			case Step.Finish:
			{
				// 何もしない.
			} break;
			// Logs on every update while the step stays out of range.
			default:
			{
				// ステップエラー.
				Debug.Log("[RestaurantTop.Tutorial] step error ");
			} break;
			}
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// 有効フラグセット.
		/// </summary>
		/// <param name="bActive">当有効フラグ.</param>
		//-------------------------------------------------------------------------
		public void SetActive(bool bActive)
		{
			// Every gated method below reads this flag on each call, so changing it takes effect
			// immediately.
			_bActive = bActive;
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// 有効フラグ取得.
		/// </summary>
		//-------------------------------------------------------------------------
		public bool GetActive()
		{
			return _bActive;
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// 処理モードを設定する.
		/// </summary>
		/// <returns>TRUE:通常の処理を行う、FALSE:セットアップが完了しているので、次の処理へ進む.</returns>
		//-------------------------------------------------------------------------
		public new bool Setup(bool tutorialColliderIsActive = true)
		{
			// 無効フラグの場合は処理しない.
			if (_bActive == false)
			{
				// When inactive, this returns true without calling the base Setup.
				return true;
			}
			// 親クラスの Setup 関数を呼び出す.
			return base.Setup(tutorialColliderIsActive);
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// チュートリアル画像を取得する.
		/// </summary>
		/// <param name="isContinue">TRUE:途中から.</param>
		/// <param name="mode">処理するシーンインデックス.</param>
		//-------------------------------------------------------------------------
		public new void LoadScene(bool isContinue = false, int mode = 0)
		{
			// 無効フラグの場合は処理しない.
			if (_bActive == false)
			{
				// The mode argument is ignored; the base always receives 0.
				return;
			}
			// 親クラスの LoadScene 関数を呼び出す.
			base.LoadScene(isContinue, 0);
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// ステップを進める時のコールバック関数を登録.
		/// </summary>
		/// <param name="callback">コールバック関数.</param>
		//-------------------------------------------------------------------------
		public new void SetCallbackAdvancedStep(AdvancedStepCallback callback)
		{
			// 無効フラグの場合は処理しない.
			if (_bActive == false)
			{
				// When inactive, the callback is never registered, and it is not stored for later.
				return;
			}
			// 親クラスの SetCallbackAdvancedStep 関数を呼び出す.
			base.SetCallbackAdvancedStep(callback);
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// チュートリアル開始.
		/// </summary>
		//-------------------------------------------------------------------------
		public new void StartTutorial()
		{
			// 無効フラグの場合は処理しない.
			if (_bActive == false)
			{
				// When inactive, the tutorial does not start, and a later SetActive(true) does not
				// start it either.
				return;
			}
			// 親クラスの StartTutorial 関数を呼び出す.
			base.StartTutorial();
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// チュートリアルのセットアップが完了しているかチェック.
		/// </summary>
		/// <returns>true:セットアップ完了.</returns>
		//-------------------------------------------------------------------------
		public new bool IsSetuped()
		{
			// 無効フラグの場合は処理しない.
			if (_bActive == false)
			{
				// Reports setup as complete when inactive, so a caller polling for setup does not
				// wait forever.
				return true;
			}
			// 親クラスの IsSetuped 関数を呼び出す.
			return base.IsSetuped();
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// ステップを進める.
		/// </summary>
		//-------------------------------------------------------------------------
		public new void AdvanceStep()
		{
			// 無効フラグの場合は処理しない.
			if (_bActive == false)
			{
				// UpdateCore's calls resolve to this method, so the flag is checked again here
				// even though UpdateCore has already returned when inactive.
				return;
			}
			// 親クラスの AdvanceStep 関数を呼び出す.
			base.AdvanceStep();
		}
	}
}
