/*
 * Runs a short scripted dialogue for the restaurant share scene as a per-frame step machine on top
 * of Game.TutorialRoot. UpdateCore reads the current step, waits on fades, Solche animation or
 * touches, and then calls AdvanceStep. The last steps mark the tutorial as finished, save it,
 * report the end flag to the server and wait for the reply callback. Every entry point checks
 * _bActive first, so nothing runs until SetActive(true) is called.
 */
namespace RestaurantShareScene
{
	/// <summary>
	/// チュートリアル.
	/// </summary>
	public class Tutorial : Game.TutorialRoot
	{
		//------------------------------
		// 変数
		//------------------------------
		/// <summary>
		/// アクティブ状態.
		/// </summary>
		private bool _bActive;
		
		/// <summary>
		/// 通信結果待ち.
		/// </summary>
		private bool _bConnectEnd;

		//------------------------------
		// 定数
		//------------------------------
		/// <summary>
		/// ステップ.
		/// </summary>
		public enum Step
		{
			/// <summary>
			/// Each case in UpdateCore names one of these members; a step value outside them
			/// reaches the default branch, which only logs.
			/// </summary>
			_100_Setup,
			_100_In,
			_100_Wait_Talk1,
			_100_WaitEmotionNormal,
			_100_Wait_Talk2,
			_100_WaitEmotionSmile,
			_100_Wait_Talk3,
			_100_Out,
			_SendCallbackWait,
			Finish
		}

		//------------------------------
		// メソッド(public)
		//------------------------------
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public Tutorial
		(
		)
		{
		}

		//------------------------------
		// メソッド(オーバーライド用)
		//------------------------------
		/// <summary>
		/// モード名取得.
		/// </summary>
		/// <returns>モード名.</returns>
		protected override string GetModeName()
		{
			return "RestaurantShareScene";
		}

		/// <summary>
		/// 更新処理.
		/// </summary>
		protected override void UpdateCore()
		{
			// While inactive, nothing happens each frame and the step stays where it is until
			// SetActive(true).
			if( _bActive == false )
			{
				return;
			}
		
			switch( (Step)GetStep() )
			{
				case Step._100_Setup:
					// The UnEatShareFood notification stays set while the tutorial runs and is
					// removed in _100_Out once the end is recorded.
					Game.Utility.Plugin.SetLocalNotification(MinoType.LocalNotificationType.UnEatShareFood);
				
					SetSolcheText( 0 );
					SetSolcheEmotionType( Game.TutorialRoot.SolcheEmotionType.Normal );
					SetSolchePositionType( Game.TutorialRoot.SolchePositionType.SmallSymple );
					SetObjectsPosition( 100 );
		            
		            // All four elements fade in together, and _100_In waits until none of them is
		            // still playing before the first touch is checked.
		            FadeInSolche();
		            FadeInRedFrame();
					FadeInMask();
					FadeInTouchMark();
					AdvanceStep();
					break;
		
				case Step._100_In:				
					if( IsPlayingRedFrame() ||
		            	IsPlayingSolche() ||
		                IsPlayingMask() ||
		                IsPlayingTouchMark() )
					{
						break;
					}
					AdvanceStep();
					break;
				
				case Step._100_Wait_Talk1:
					// Text 1 and the Smile emotion appear only after a touch, and the next step
					// waits for the Solche animation before checking for another touch.
					if( IsTouched() == false )
					{
						break;
					}
				
					SetSolcheText( 1 );
					SetSolcheEmotionType( Game.TutorialRoot.SolcheEmotionType.Smile );
					AdvanceStep();
					break;
				// Both emotion waits share one body and hold until IsPlayingSolche is false, so
				// the next talk step only starts once the emotion change has finished.
				case Step._100_WaitEmotionNormal:
				case Step._100_WaitEmotionSmile:
					if( IsPlayingSolche() )
					{
						break;
					}
					AdvanceStep();
					break;
		
				case Step._100_Wait_Talk2:
					if( IsTouched() == false )
					{
						break;
					}
				
					SetSolcheText( 2 );
					SetSolcheEmotionType( Game.TutorialRoot.SolcheEmotionType.Normal );
					AdvanceStep();
					break;
					
				case Step._100_Wait_Talk3:
					if( IsTouched() == false )
					{
						break;
					}
					// The barrier colliders are switched off when the last touch is taken, before
					// the four elements fade out.
					SetAllBarrierColliderActive( false );
					
					FadeOutSolche();
		            FadeOutRedFrame();
					FadeOutMask();
					FadeOutTouchMark();
					AdvanceStep();
					break;
		
				case Step._100_Out:
					if( IsPlayingRedFrame() ||
		            	IsPlayingSolche() ||
		                IsPlayingMask() ||
		                IsPlayingTouchMark() )
					{
						break;
					}
					
					// チュートリアル終了.
					Backup.BackupData.GetUserInfo().SetTutorialEnd( MinoType.TutorialType.RestaurantEatShare, true );
					Backup.BackupData.userInfo.Save();
				
					Game.Utility.Plugin.RemoveLocalNotification(MinoType.LocalNotificationType.UnEatShareFood);
				
					// 報告.
					_bConnectEnd = false;
					// _bConnectEnd was just reset, so _SendCallbackWait waits for the callback of
					// this request and not for an earlier one.
					Network.NetworkCommand.RequestUserTutorialEndflagUpdate parameter = new Network.NetworkCommand.RequestUserTutorialEndflagUpdate();
					
					parameter.tutorialEndFlag 	= Backup.BackupData.GetUserInfo().GetTutorialEndBitFlag();
					Game.GameNetworkRequestSet.UpdateTutorialEndflag( TurorialEndCallback, parameter, Game.GameNetworkManager.ConnectingWindowType.Mask );
					AdvanceStep();
					break;
				
				case Step._SendCallbackWait:
					// TurorialEndCallback sets this flag whatever bSuccess is, so the step
					// advances after a failed request as well as a successful one; Finish then
					// does nothing on later frames.
					if( _bConnectEnd )
					{
						AdvanceStep();
					}
					break;
					
				case Step.Finish:
					break;
				default:
					Evlalin.Debug.Log("[RestaurantShareScene.Tutorial] step error ");
					break;
			}
		}
		
		/// <summary>
		/// 通信結果コールバック.
		/// </summary>
		/// <param name="bSuccess">成功状態.</param>
		private void TurorialEndCallback( bool bSuccess )
		{
			// 終了許可.
			_bConnectEnd = true;
		}

		//------------------------------
		// アクセッサ
		//------------------------------
		/// <summary>
		/// アクティブ状態設定.
		/// </summary>
		/// <param name="bActive">アクティブ状態.</param>
		public void SetActive
		(
			bool bActive
		)
		{
			_bActive = bActive;
		}

		/// <summary>
		/// アクティブ状態取得.
		/// </summary>
		/// <returns>アクティブ状態.</returns>
		public bool GetActive()
		{
			return _bActive;
		}

		//------------------------------
		// メソッド(オーバーライド)
		//------------------------------
		/// <summary>
		/// セットアップ処理定義.
		/// </summary>
		/// <param name="tutorialColliderIsActive">チュートリアルコライダーのアクティブ状態.</param>
		public new bool Setup
		(
			bool tutorialColliderIsActive = true	// チュートリアルコライダーのアクティブ状態.
		)
		{
			// チュートリアル中ではない場合はスルー.
			if( _bActive == false )
			{
				// Returning true while inactive lets callers that wait on setup go on, even though
				// the base setup never runs.
				return true;
			}
		
			return base.Setup(tutorialColliderIsActive);
		}

		/// <summary>
		/// シーンロード.
		/// </summary>
		/// <param name="isContinue">強制引継ぎ.</param>
		/// <param name="mode">モード.</param>
		public new void LoadScene
		(
			bool		isContinue	= false,	// 強制引継ぎ.
			int			mode		= 0
		)
		{
			// チュートリアル中ではない場合はスルー.
			if( _bActive == false )
			{
				return;
			}
		
			base.LoadScene(isContinue, 0);
		}

		/// <summary>
		/// チュートリアル中のステップ進行が終了した場合に呼ばれるコールバック設定.
		/// </summary>
		/// <param name="callback">コールバック.</param>
		public new void SetCallbackAdvancedStep
		(
			Game.TutorialRoot.AdvancedStepCallback callback
		)
		{
			// チュートリアル中ではない場合はスルー.
			if( _bActive == false )
			{
				return;
			}
		
			base.SetCallbackAdvancedStep( callback );
		}

		/// <summary>
		/// チュートリアル開始.
		/// </summary>
		public new void StartTutorial()
		{
			// チュートリアル中ではない場合はスルー.
			if( _bActive == false )
			{
				return;
			}
		
			base.StartTutorial();
		}

		/// <summary>
		/// セットアップを完了しているか取得.
		/// </summary>
		/// <returns>セットアップを完了しているか.</returns>
		public new bool IsSetuped()
		{
			// チュートリアル中ではない場合はスルー.
			if( _bActive == false )
			{
				// Reports setup as complete when inactive, matching the true that Setup returns in
				// that case.
				return true;
			}
		
			return base.IsSetuped();
		}
		
		/// <summary>
		/// チュートリアルのステップを進める.
		/// </summary>
		public new void AdvanceStep()
		{
			// チュートリアル中ではない場合はスルー.
			if( _bActive == false )
			{
				return;
			}
		
			// These methods hide the base ones with new rather than overriding them, so the
			// _bActive check applies only to calls made through a Tutorial-typed reference.
			base.AdvanceStep();
		}
	}
}
