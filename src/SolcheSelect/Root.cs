/*
 * Drives the scene where the player picks one of three solche, either as the tutorial opening or
 * as a later paid change, through a single integer step that Update advances once per frame.
 * Update sends each step range to the fade-in, first dialogue, selection, second dialogue, network
 * and exit handlers, while the button, tap and window callbacks jump _step directly.
 * _solcheTypeSelects holds the three types by display slot, and slot 0 is the one in focus;
 * sprites, colours and info windows are looked up by type value instead. The choice is saved only
 * in the server response callback, and in the opening the tutorial progress is then also sent
 * before leaving for the dungeon area scene.
 */
using UnityEngine;
using Game;
using Network;

namespace SolcheSelect 
{
	public class Root : Game.SceneRoot
	{
		/// <summary>
		/// Length in frames of the background colour blend in ColorBGAnimation; with 15, each
		/// Update moves the blend 1/15 of the way.
		/// </summary>
		private const int frameMax = 15;

		public enum SceneType : int {
			Opening = 0,
			SolcheSelect,
			Max,
		}
		/// <summary>
		/// Opening runs the full dialogue flow and skips the decision-button and price checks;
		/// SolcheSelect goes straight to the selection and charges gems after the first change.
		/// Awake sets the value.
		/// </summary>
		private SceneType			_sceneType = SceneType.SolcheSelect;

		/// <summary>
		/// Update picks a handler by comparing _step with the first member of each group, so
		/// members must keep this order.
		/// </summary>
		private enum Step : int {
			FadeIn = 0,								// フェードイン

			Talk1,									// フキダシ
			Talk1_SolchePopIn,
			Talk1_BalloonPop2,
			Talk1_Hay,
			Talk1_YouAre,
			Talk1_PreaseSelect,
			Talk1_BalloonOut2,

			SolcheSelect,							// ソルチェの選択
			/// <summary>
			/// Alias with the same value as SolcheSelect, so the next member continues one past it.
			/// </summary>
			SolcheSelect_Setup = SolcheSelect,
			SolcheSelect_MoveSelectPosition,
			SolcheSelect_StartMain,
			SolcheSelect_Main_Wait,
			SolcheSelect_RollLeft,
			SolcheSelect_RollRight,
			SolcheSelect_Sideout,
			SolcheSelect_Confirmation_Wait,
			SolcheSelect_Sidein,
			SolcheSelect_EffectIn_Start,
			SolcheSelect_Effectin_ButtonWait,
			SolcheSelect_Effectin_TouchWait,
			SolcheSelect_EffectOut,
			
			Talk2,									// フキダシ
			Talk2_Setup = Talk2,
			Talk2_LetsGo1,
			Talk2_LetsGo2,

			Network_Start,							// ネットワーク通信
			/// <summary>
			/// Idles until the server callback changes _step.
			/// </summary>
			Network_SendSolcheType,					// 現在のソルチェ送信
			Network_SendTutorialProgress,			// チュートリアルプログレス

			GoNextScene,							// 次のシーンへ
			FadeOut,
		}


		/// <summary>
		/// Handler for a tap on the full-screen collider: it clears the touch wait so Update
		/// resumes the step sequence next frame, and plays the page sound only when a wait was
		/// pending.
		/// </summary>
		public void TouchReactionFullScreen()
		{
			if( _waitTouch )
			{
				Evlalin.SoundManager.PlaySE("SE_DUNGEON_TUTORIAL_FEED_PAGE");
			}
			_waitTouch = false;
		}

		public enum SolcheEmotionType : int {
			Normal = 0,
			Smile,
			Vaunt,
			Surprise,
			Trouble,
		}


		// ソルチェの配置
		public GameObject[] _gameObjectSolcheRoots = new GameObject[3];
		// スプライトオブジェクト
		public GameObject[] _gameObjectSolcheSprites = new GameObject[3];
		// エフェクトスプライトオブジェクト
		public GameObject[] _gameObjectSolcheInEffect = new GameObject[3];

		// BGの色
		public Color _fadeColor;
		/// <summary>
		/// Background colour per solche, indexed by the SolcheType value, not by slot.
		/// </summary>
		public Color[] colors = new Color[3];
		
		// フェード用にカメラのレンダリングを無効にするために必要
		public UnityEngine.Animator		_animatorColorBG;
		/// <summary>
		/// ColorBGAnimation writes the same colour to elements 0 and 1.
		/// </summary>
		public UISprite[] 				_spriteColorBGs;
		public UnityEngine.Animator		_animatorSpotlight;
		// 演出用エフェクトオブジェクト
		public UnityEngine.GameObject	_animatorConfettiEffect;
		public UnityEngine.Animator		_animatorBackEffect;
		public UnityEngine.Animator		_animatorSolcheRoll;
		// 「どのソルチェにする？」テキスト
		public UnityEngine.Animator 	_animatorChooseText;
		// 警告テキスト
		public UnityEngine.GameObject	_gameObjectChooseCaution;
		// フキダシ
		public UnityEngine.Animator		_animatorSolcheBalloon;
		// フキダシのテキストラベル
		public UILabel					_labelSolcheBalloon;
		// 各ソルチェの情報ウインドウ
		public UnityEngine.GameObject[]	_gameObjectWindows = new UnityEngine.GameObject[3];
		// 現在いるソルチェをリストから見つける
		private MinoType.SolcheType[] _solcheTypeSelects = new MinoType.SolcheType[3];
		// ソルチェ情報ウインドウ
		public UnityEngine.Animator		_animatorSolcheWindow;
		// 矢印
		public UnityEngine.Animator		_animatorArrow;
		// タップマーク
		public UnityEngine.Animator		_animatorTouchMark;
		// 決定ボタン
		public UIButton					_buttonDecision;
		// 決定ボタン無効時の画像
		public UnityEngine.GameObject	_gameObjectDecisionOff;
		// 完了ボタン
		public UIButton					_buttonConplete;
		// バックボタン
		public UIButton					_buttonBack;
		public UnityEngine.Animator		_animatorButtonBack;
		// YESボタン
		public UIButton					_buttonYes;
		// NOボタン
		public UIButton					_buttonNo;
		// おすすめソルチェ
		public UnityEngine.Animator		_animatorSuggestionSolche;

		// シーンのステップ
		private int _step;
		// 画面中央取得
		public UnityEngine.BoxCollider	_colliderFullScreen;
		// ソルチェロール
		public UnityEngine.GameObject	_gameObjectSolcheRoll;
		// アローハリボテ左
		public UnityEngine.BoxCollider	_colliderArrowLeft;
		// アローハリボテ右
		public UnityEngine.BoxCollider	_colliderArrowRight;
		// 決定ボタンはりぼて
		public UnityEngine.BoxCollider	_colliderDecision;
		// バックボタンはりぼて
		public UnityEngine.BoxCollider	_colliderBack;
		// YESボタンハリボテ
		public UnityEngine.BoxCollider	_colliderYes;
		// YESボタンSE用
		public Evlalin.ButtonSoundController _buttonSoundYes;
		// NOボタンハリボテ
		public UnityEngine.BoxCollider	_colliderNo;

		// InGame側からのリクエストへの対応用フレームスキップ
		private bool					_frameSkipByButtonReaction;
		// タッチ待ちシーケンス中かどうか
		private bool					_waitTouch;

		// ウィンドウ
		public enum WindowType : int {
			/// <summary>
			/// The int value is the index passed to _windowManager.ShowWindow.
			/// </summary>
			LackGem = 0,
			Error,
			Confirmation,
			
			Shop,

			Max,
		}
		// ウィンドウマネージャ
		public Evlalin.WindowManager	_windowManager;
		// テキスト関係
		public Evlalin.ProgramText		_programTextSolcheSerif;
		public Evlalin.ProgramText		_programTextErrorCommon;
		/// <summary>
		/// ShowWindow records it so ClosedWindowReaction knows which dialog the result code belongs
		/// to.
		/// </summary>
		private WindowType				_currentWindow;

		/// <summary>
		/// Fetched in Awake; UpdateDecisionButton compares against it and ResponseIsSuccessCallback
		/// writes the new type into it and stores it.
		/// </summary>
		Backup.BackupData.UserInfo _userInfo;

		/// <summary>
		/// The type stored for the user when the scene opens; Awake places it in slot 0, and only
		/// this type shows the suggestion mark.
		/// </summary>
		protected MinoType.SolcheType _solcheTypeSuggestion;


		protected void Awake()
		{
			{
				base.Awake();
			}

			{
				// Progress still at TitleStart means the player comes from the title, so the scene
				// runs as the opening; otherwise it is a later change.
				if( Backup.BackupData.userInfo.GetTutorialProgress() == MinoType.TutorialProgress.TitleStart )
				{
					_sceneType = SceneType.Opening;
				}
				else
				{
					_sceneType = SceneType.SolcheSelect;
				}

				_userInfo = Backup.BackupData.GetUserInfo();

			}


			// ソルチェ左から並び替え設定
			_solcheTypeSelects[0] = MinoType.SolcheType.Meat;
			_solcheTypeSelects[1] = MinoType.SolcheType.Fish;
			_solcheTypeSelects[2] = MinoType.SolcheType.Vegeta;

			_solcheTypeSuggestion = _userInfo.GetSolcheType();

			// Rotates the slots so the stored type ends in slot 0: Fish rotates left, giving Fish,
			// Vegeta, Meat; Vegeta rotates right, giving Vegeta, Meat, Fish. Meat already sits in
			// slot 0 and only needs its sprites parented, which ChangeSelectSolche does itself in
			// the other cases.
			switch( _solcheTypeSuggestion )
			{
			case MinoType.SolcheType.Meat:
				
				UpdateSolcheHierarchy();
				break;
			case MinoType.SolcheType.Fish:
				ChangeSelectSolche( Direction.Left );
				break;
			case MinoType.SolcheType.Vegeta:
				ChangeSelectSolche( Direction.Right );
				break;
			}

			// Runs after the rotation so the button and window reflect the slot-0 type.
			UpdateDecisionButton( _solcheTypeSelects[0] );

			UpdateActiveSolcheWindow( _solcheTypeSelects[0] );

			if( this._sceneType == SceneType.SolcheSelect )
			{
				// A later change skips the intro, so every animator is parked on its wait pose
				// here and Fadein jumps straight to SolcheSelect_StartMain.
				Evlalin.SoundManager.PlayBGM( "BGM_TOWN_INTERMSSION" );

				_animatorSolcheRoll.			Play( "Solche_move_wait" );
				_animatorArrow.					Play( "Arrow_wait" );
				_animatorSpotlight.				Play( "Spotlight_wait" );
				_animatorColorBG.				Play( "BG_Color_wait" );
				_animatorChooseText.			Play( "ChooseText_wait" );
				_animatorSolcheWindow.			Play( "Window_wait" );
				_animatorButtonBack.			Play( "Menu_Wait" );

				_gameObjectChooseCaution.		SetActive( false );
				_buttonConplete.				gameObject.SetActive( false );
				_buttonYes.						gameObject.SetActive( false );
				_buttonNo.						gameObject.SetActive( false );
				_animatorSuggestionSolche.		gameObject.SetActive( false );
				
				// 初回だけソルチェ変更ボタンの音を変更する
				if( Backup.BackupData.userInfo.IsSolcheFirstChanged() )
				{
					_buttonSoundYes._audioLabel =	"SE_UICOMMON_ENTER_01";
				}
			}
			else
			{
				// In the opening, the selection UI stays hidden until Talk1 finishes and the
				// SolcheSelect step shows it.
				_buttonDecision.				gameObject.SetActive( false );
				_gameObjectDecisionOff.			SetActive( false );
				_buttonConplete.				gameObject.SetActive( false );
				_buttonYes.						gameObject.SetActive( false );
				_buttonNo.						gameObject.SetActive( false );

				SetActiveSolcheSelectCollider( false );
			}

			// Must follow the slot arrangement above, because Setup paints the background with the
			// slot-0 colour.
			_colorBGAnimation.Setup( this );
		}

		// Use this for initialization
		protected void Start () 
		{
			base.Start();

			_windowManager.Initialize();
			// Stays hidden until SolcheSelect_EffectIn_Start shows it.
			_animatorConfettiEffect.SetActive( false );
		}
		// Update is called once per frame
		protected void Update () 
		{
			base.Update();
			// The colour blend advances every frame, even during touch waits and skipped frames.
			_colorBGAnimation.Update();

			// ソルチェ選択確定が呼ばれたときはこの次のフレームはきちんとアニメーションが終わるまで処理を動かさない。
			if( _frameSkipByButtonReaction )
			{
				// Set by the button handlers and by EffectIn_Start; it skips step processing for
				// exactly one frame and then clears.
				_frameSkipByButtonReaction = false;
				return;
			}

			// Only TouchReactionFullScreen clears this flag, so the dialogue steps stop here until
			// the player taps.
			if( _waitTouch )
			{
				return;
			}

			// The chain depends on Step's order; for example, SolcheSelect_Sidein is at least
			// SolcheSelect and below Talk2, so it goes to SolcheSelect().
			if( _step < (int)Step.Talk1 )
			{// フェードイン
				Fadein();
			}else if( _step < (int)Step.SolcheSelect )
			{// フニンドリー
				Talk1();
			}else if( _step < (int)Step.Talk2 )
			{// ソルチェ選択
				SolcheSelect();
			}else if( _step < (int)Step.Network_Start )
			{// フニンドリー
				Talk2();
			}else if( _step < (int)Step.GoNextScene )
			{// ネットワーク通信
				NetworkSequence();
			}else
			{
				EndSequence();
			}
			
		}

		// フェードイン
		private void Fadein()
		{
			// Waits until the scene manager's fade has finished.
			if( Evlalin.SceneManager.GetInstance().IsSceneChangeFade() )
			{
				return;
			}
			
			if( this._sceneType == SceneType.SolcheSelect )
			{
				// Skips Talk1 and the intro animation steps, because Awake already put the UI in
				// its wait poses.
				_step	= (int)Step.SolcheSelect_StartMain;
			}else
			{
				// Opening: moves on to Step.Talk1.
				_step++;
			}
		}


		// ソルチェのポップイン
		private void Talk1()
		{
			// Each case advances _step at most once per frame, and each case that sets _waitTouch
			// needs a tap before the next case runs.
			switch( (Step)_step )
			{
			case Step.Talk1:
				Evlalin.SoundManager.PlayBGM( "BGM_TOWN_INTERMSSION" );
				SetSolcheEmotionType( SolcheEmotionType.Normal );
				_animatorSolcheRoll.Play( "Solche_in" );

				_step++;
				break;
			case Step.Talk1_SolchePopIn:
				
				if( Evlalin.Utility.AnimatorIsPlaying( _animatorSolcheRoll ) ){break;}

				_animatorSolcheBalloon.Play( "Fukidashi_in" );
				_animatorTouchMark.Play( "Touch_Mark_In" );
				_step++;
				break;
			case Step.Talk1_BalloonPop2:
				// Set on every frame while the balloon is still animating in, so the first line is
				// in place once the animation ends.
				SetSolcheText( 0 );

				if( Evlalin.Utility.AnimatorIsPlaying( _animatorSolcheBalloon ) ){break;}
				
				_waitTouch = true;
				_step++;
				break;
			case Step.Talk1_Hay:
				SetSolcheEmotionType( SolcheEmotionType.Smile );
				SetSolcheText( 1 );

				_waitTouch = true;
				_step++;
				break;
			case Step.Talk1_YouAre:
				SetSolcheEmotionType( SolcheEmotionType.Normal );
				SetSolcheText( 2 );

				_waitTouch = true;
				_step++;
				break;
			case Step.Talk1_PreaseSelect:
				
				_animatorSolcheBalloon.Play( "Fukidashi_out" );
				_animatorTouchMark.Play( "Touch_Mark_Out" );
				_step++;
				break;
			case Step.Talk1_BalloonOut2:

				if( Evlalin.Utility.AnimatorIsPlaying( _animatorSolcheBalloon ) ){break;}

				// Leaves Talk1's range; the next Update enters SolcheSelect at its setup step.
				_step++;
				break;
			}
		}
		// ソルチェのしたいこと言い
		private void Talk2()
		{
			// Reached only in the opening, after the selection effect; SolcheSelect mode never
			// sets a Talk2 step.
			switch( (Step)_step )
			{
			case Step.Talk2:
				SetSolcheEmotionType( SolcheEmotionType.Vaunt );
				
				SetSolcheText( 7 );

				_waitTouch = true;

				_step++;
				break;
			case Step.Talk2_LetsGo1:

				SetSolcheEmotionType( SolcheEmotionType.Smile );
				SetSolcheText( 8 );

				_waitTouch = true;

				_step++;
				break;
			case Step.Talk2_LetsGo2:
				// Equal to the next member anyway; this hands control to NetworkSequence.
				_step= (int)Step.Network_Start;
				break;
			}
		}

		// ソルチェ選択
		private void SolcheSelect()
		{
			// The back key counts only in the later-change mode, and only while the player is
			// browsing or a roll is finishing, not during the confirmation or effect steps.
			if( _sceneType == SceneType.SolcheSelect )
			{
				if( _step == (int)Step.SolcheSelect_Main_Wait ||
				    _step == (int)Step.SolcheSelect_RollLeft ||
				    _step == (int)Step.SolcheSelect_RollRight )
				{
					if( IsPushedAndroidBackKey() )
					{
						OnButtonBackReaction();
					}
				}
			}
		

			switch( (Step)_step )
			{
			// Opening path only, reached from Talk1: plays the intro clips that SolcheSelect mode
			// starts directly in their wait poses.
			case Step.SolcheSelect:
				
				_animatorSolcheRoll.Play( "Solche_Select_in" );
				_animatorArrow.Play( "Arrow_in" );
				_animatorSpotlight.Play( "Spotlight_in" );
				_animatorColorBG.Play( "BG_Color_in" );
				_animatorChooseText.Play( "ChooseText_in" );
				_animatorSolcheWindow.Play( "Window_in" );
				_animatorSuggestionSolche.Play( "Suggestion_In" );

				UpdateActiveSolcheWindow( _solcheTypeSelects[0] );

				_buttonDecision.gameObject.SetActive( true );
				_step++;
				break;

			case Step.SolcheSelect_MoveSelectPosition:
				
				// Waits for both intro clips, by name, before input is enabled.
				if( Evlalin.Utility.AnimatorIsPlaying( _animatorSolcheRoll , "Solche_Select_in" ) ||
				    Evlalin.Utility.AnimatorIsPlaying( _animatorArrow , "Arrow_in" ) )
				{break;}

				_step++;
				break;
			
			// Common re-entry point after the intro, after each roll and after a declined
			// confirmation; it re-enables slot input and refreshes everything from slot 0.
			case Step.SolcheSelect_StartMain:
				_colliderFullScreen.enabled = false;
				SetActiveSolcheSelectCollider( true );

				

				UpdateDecisionButton( _solcheTypeSelects[0] );


				UpdateActiveSolcheWindow( _solcheTypeSelects[0] );

				// Replays the window and suggestion entry only if they are not already entering or
				// idle, so arriving from the intro does not restart them.
				if( !Evlalin.Utility.AnimatorIsStatus( _animatorSolcheWindow , "Window_in" ) && 
				    !Evlalin.Utility.AnimatorIsStatus( _animatorSolcheWindow , "Window_wait" ))
				{
					_animatorSolcheWindow.Play( "Window_in" );
				}
					
				if( !Evlalin.Utility.AnimatorIsStatus( _animatorSuggestionSolche , "Suggestion_In" ) && 
				    !Evlalin.Utility.AnimatorIsStatus( _animatorSuggestionSolche , "Suggestion_Wait" ))
				{
					if( _solcheTypeSelects[0] == _solcheTypeSuggestion)
					{
						_animatorSuggestionSolche.Play( "Suggestion_In" );
					}
				}

				_step++;
				break;

			// Idle; the arrow and decision handlers move _step on from here.
			case Step.SolcheSelect_Main_Wait:

				break;

			// Reached from the right arrow: the slots rotate only after the roll clip ends, moving
			// slot 2 to slot 0, so Meat, Fish, Vegeta becomes Vegeta, Meat, Fish.
			case Step.SolcheSelect_RollLeft:
				
				if( Evlalin.Utility.AnimatorIsPlaying( _animatorSolcheRoll ) ){break;}
				
				_animatorSolcheRoll.Play( "Solche_move_wait" );
				ChangeSelectSolche( Direction.Right );

				_step = (int)Step.SolcheSelect_StartMain;

				break;
			// Reached from the left arrow, whose rotation already happened in
			// StartSelectMoveSolche; only the pose is reset here.
			case Step.SolcheSelect_RollRight:

				if( Evlalin.Utility.AnimatorIsPlaying( _animatorSolcheRoll ) ){break;}
				
				_animatorSolcheRoll.Play( "Solche_move_wait" );

				_step = (int)Step.SolcheSelect_StartMain;

				break;

			// After the decision: once the roll clip ends, the balloon with the per-type line and
			// the yes/no buttons appear.
			case Step.SolcheSelect_Sideout:
				
				if( Evlalin.Utility.AnimatorIsPlaying( _animatorSolcheRoll ) ){break;}
				
				_animatorSolcheBalloon.Play( "Fukidashi_in" );
				_buttonYes.gameObject.SetActive( true );
				_buttonNo.gameObject.SetActive( true );
				SetActiveConfirmationCollider( true );
				_step++;
				break;
			
			
			
			
			// Idle until OnButtonYesReaction, OnButtonNoReaction or ClosedWindowReaction sets
			// _step.
			case Step.SolcheSelect_Confirmation_Wait:
				break;

			// After No: waits for the balloon to leave, then shows the decision button again and
			// returns to browsing.
			case Step.SolcheSelect_Sidein:
				
				if( Evlalin.Utility.AnimatorIsPlaying( _animatorSolcheBalloon ) ){break;}
				
				_buttonDecision.gameObject.SetActive( true );
				_step = (int)Step.SolcheSelect_StartMain;
				break;

			case Step.SolcheSelect_EffectIn_Start:
	
				// Skips step processing for the next frame.
				_frameSkipByButtonReaction = true;

				_buttonYes.					gameObject.SetActive( false );
				_buttonNo.					gameObject.SetActive( false );
				SetActiveConfirmationCollider( false );

				SetSolcheText( 6 );
				SetSolcheEmotionType( SolcheEmotionType.Smile );
				
				_animatorChooseText.		Play( "ConfirmationText_out_end" );


				_animatorSpotlight.			Play( "Spotlight_out" );
				_animatorBackEffect.		Play( "Back_Effect_in" );
				_animatorConfettiEffect.	SetActive( true );

				if( _sceneType == SceneType.SolcheSelect )
				{
					_buttonConplete.gameObject.SetActive( true );
					
					_colliderFullScreen.enabled = false;
					// Later change: waits at Effectin_ButtonWait for the complete button.
					_step = (int)Step.SolcheSelect_EffectIn_Start + 1;
				}
				else
				{// チュートリアル
					_animatorTouchMark.Play( "Touch_Mark_In" );

					_colliderFullScreen.enabled = true;
					_waitTouch = true;

					// Opening: jumps past ButtonWait to Effectin_TouchWait, which runs once a tap
					// clears _waitTouch.
					_step = (int)Step.SolcheSelect_EffectIn_Start + 2;
				}

				break;

			// Idle until OnButtonCompleteReaction moves to GoNextScene.
			case Step.SolcheSelect_Effectin_ButtonWait:

				break;

			case Step.SolcheSelect_Effectin_TouchWait:
				
				_animatorBackEffect.		Play( "Back_Effect_out" );
				_animatorConfettiEffect.	SetActive( false );
				_animatorColorBG.			Play( "BG_Color_out" );

				_step = (int)Step.SolcheSelect_Effectin_TouchWait + 1;

				break;

			case Step.SolcheSelect_EffectOut:
				
				if( Evlalin.Utility.AnimatorIsPlaying( _animatorBackEffect ) ){break;}
				
				// The opening continues with the second dialogue.
				_step = (int)Step.Talk2;
				break;
			}
		}

		// アローボタン
		public void OnButtonArrowLeftReaction()
		{
			// Left arrow brings the slot 1 type into focus; the slots rotate at once inside
			// StartSelectMoveSolche, and SolcheSelect_RollRight only waits for the clip.
			_frameSkipByButtonReaction = true;


			StartSelectMoveSolche( Direction.Right	);
			_step = (int)Step.SolcheSelect_RollRight;
			Evlalin.SoundManager.PlaySE("SE_UICOMMON_SLIDE_01");
		}

		public void OnButtonArrowRightReaction()
		{
			// Right arrow brings the slot 2 type into focus; the rotation waits until
			// SolcheSelect_RollLeft sees the clip finished.
			_frameSkipByButtonReaction = true;

			StartSelectMoveSolche( Direction.Left );
			_step = (int)Step.SolcheSelect_RollLeft;
			Evlalin.SoundManager.PlaySE("SE_UICOMMON_SLIDE_01");
		}

		public void OnButtonDecisiontReaction()
		{
			// The line depends on the focused type: ID 3 for Meat, 5 for Fish, 4 for Vegeta.
			switch( _solcheTypeSelects[0] )
			{
			case MinoType.SolcheType.Meat:	SetSolcheText(3);	break;
			case MinoType.SolcheType.Fish:	SetSolcheText(5);	break;
			case MinoType.SolcheType.Vegeta:SetSolcheText(4);	break;
			}
			
			SetActiveSolcheSelectCollider( false );

			_frameSkipByButtonReaction = true;
			_buttonDecision.			gameObject.SetActive( false );
			_animatorSolcheRoll.		Play( "Solche_Side_out" );
			_animatorSolcheWindow.		Play( "Window_out" );

			// The suggestion mark is shown only for the stored type, so it is taken out only in
			// that case.
			if( _solcheTypeSelects[0] == _solcheTypeSuggestion )
			{
				_animatorSuggestionSolche.	Play( "Suggestion_Out" );
			}

			_animatorArrow.				Play( "Arrow_out" );
			_animatorChooseText.		Play( "ChooseText_out" );
			if( this._sceneType == SceneType.SolcheSelect )
			{
				_animatorButtonBack.		Play( "Menu_Out" );
			}

			_step = (int)Step.SolcheSelect_Sideout;
		}

		public void OnButtonYesReaction()
		{
			// In the later-change mode, the first change goes straight to the network. Later
			// changes cost Game.Defines.SolcheChangePrice gems and first open a confirmation
			// window. With too few gems, an error window (when IsKeds holds) or a lack-of-gem
			// window opens, and _step stays at Confirmation_Wait. The opening skips all of this
			// and plays the effect; its network send comes after Talk2.
			if( _sceneType == SceneType.SolcheSelect )
			{
				if( !Backup.BackupData.userInfo.IsSolcheFirstChanged() )
				{
					_step= (int)Step.Network_Start;
				}
				else
				{
					if( PlayData.MenuData.userPropertyInfo.GetGem() >= Game.Defines.SolcheChangePrice )
					{
						ShowWindow( WindowType.Confirmation );
					}
					else
					{
						if( PlayData.MenuData.userPropertyInfo.IsKeds() )
						{
							Game.Prefab.WindowErrorCommon wind = (Game.Prefab.WindowErrorCommon) ShowWindow( WindowType.Error );
							wind.SetWindowParamater( 
							                        _programTextErrorCommon.GetText( 22 ),
							                        _programTextErrorCommon.GetText( 23 ),
							                        Game.Prefab.WindowErrorCommon.WindowType.OK);
						}
						else
						{
							Game.Prefab.WindowLackGem wind = (Game.Prefab.WindowLackGem) ShowWindow( WindowType.LackGem );
							wind.SetParameter( Game.Defines.SolcheChangePrice, PlayData.MenuData.userPropertyInfo.GetGem() );
						}
					}
				}
			}
			else
			{
				_step= (int)Step.SolcheSelect_EffectIn_Start;
			}
		}

		/// <summary>
		/// Reverses the decision: hides yes/no, plays the side-in clips and returns through
		/// SolcheSelect_Sidein.
		/// </summary>
		public void OnButtonNoReaction()
		{
			_frameSkipByButtonReaction = true;
			
			_buttonYes.gameObject.SetActive( false );
			_buttonNo.gameObject.SetActive( false );
			SetActiveConfirmationCollider( false );

			_animatorSolcheRoll.		Play( "Solche_Side_in" );
			_animatorArrow.				Play( "Arrow_in" );
			_animatorSolcheBalloon.		Play( "Fukidashi_out" );
			_animatorChooseText.		Play( "ConfirmationText_out" );
			if( this._sceneType == SceneType.SolcheSelect )
			{
				_animatorButtonBack.		Play( "Menu_In" );
			}

			_step = (int)Step.SolcheSelect_Sidein;
		}

		/// <summary>
		/// True only on the frame Escape goes down while no window is open, so the key does not act
		/// behind a dialog.
		/// </summary>
		public bool IsPushedAndroidBackKey()
		{
			if( !Input.GetKeyDown( KeyCode.Escape ) )
			{
				return false;
			}

			if( !_windowManager.IsCloseWindow() )
			{
				return false;
			}

			return true;
		}

		public void OnButtonBackReaction()
		{
			// Leaves without changing the type; in the later-change mode, EndSequence then
			// releases the scene.
			_step = (int)Step.GoNextScene;
		}

		public void OnButtonCompleteReaction()
		{
			_step = (int)Step.GoNextScene;
		}

		private Evlalin.Window ShowWindow( WindowType windowType )
		{
			// Recorded before showing so ClosedWindowReaction can match the result; the returned
			// window is cast and filled by the caller.
			_currentWindow = windowType;
			return _windowManager.ShowWindow( (int)_currentWindow );
		}
		public void ClosedWindowReaction( int result )
		{
			// ウィンドウ
			switch( this._currentWindow )
			{
			case WindowType.LackGem:
				if( result == 1 )
				{
					ShowWindow( WindowType.Shop );
				}
				break;
			case WindowType.Error:
				
				break;
			case WindowType.Confirmation:
				if( result == 0 )
				{
					_step = (int)Step.Network_Start;
				}
				break;
			case WindowType.Shop:
				break;
			}
		}
		/// <summary>
		/// Names the direction the slots rotate in ChangeSelectSolche, not which arrow was pressed.
		/// </summary>
		private enum Direction : int
		{
			Left,
			Right,
		}

		// 選択ソルチェ変更開始
		private void StartSelectMoveSolche( Direction dir )
		{
			// Turns off slot input for the length of the roll; SolcheSelect_StartMain turns it
			// back on.
			SetActiveSolcheSelectCollider( false );


			// Checked before any rotation, so it tests the type leaving focus.
			if( _solcheTypeSelects[0] == _solcheTypeSuggestion)
			{
				_animatorSuggestionSolche.Play( "Suggestion_Out" );
			}

			// Left: colour and button already target slot 2, which becomes slot 0 when the roll
			// ends. Right: they target slot 1, and the rotation below moves it to slot 0 at once.
			if( (int)dir == (int)Direction.Left )
			{
				_animatorSolcheRoll.Play("Solche_move_LtoR");
				
				_colorBGAnimation.Play( _solcheTypeSelects[2] );
				UpdateDecisionButton( _solcheTypeSelects[2] );
			}else
			{
				_animatorSolcheRoll.Play("Solche_move_RtoL");
				
				_colorBGAnimation.Play( _solcheTypeSelects[1] );
				UpdateDecisionButton( _solcheTypeSelects[1] );

				ChangeSelectSolche( Direction.Left );
			}

			_animatorSolcheWindow.Play( "Window_out" );
		}
		/// <summary>
		/// Shows only the info window whose index equals the type value; a value outside 0 to 2
		/// hides all three.
		/// </summary>
		private void UpdateActiveSolcheWindow( MinoType.SolcheType solcheType )
		{
			int index = (int)solcheType;

			for( int i = 0 ; i < 3 ; ++i )
			{
				if( index == i )
				{
					_gameObjectWindows[i].SetActive( true );
				}else
				{
					_gameObjectWindows[i].SetActive( false );
				}
			}
		}
		/// <summary>
		/// Right moves each entry up one slot and slot 2 to slot 0; Left moves each entry down and
		/// slot 0 to slot 2. The sprites are then reparented to match.
		/// </summary>
		private void ChangeSelectSolche( Direction dir )
		{
			{
				MinoType.SolcheType temp;
				if( dir == Direction.Right )
				{
					temp = _solcheTypeSelects[2];
					_solcheTypeSelects[2] = _solcheTypeSelects[1];
					_solcheTypeSelects[1] = _solcheTypeSelects[0];
					_solcheTypeSelects[0] = temp;
				}else
				{
					temp = _solcheTypeSelects[0];
					_solcheTypeSelects[0] = _solcheTypeSelects[1];
					_solcheTypeSelects[1] = _solcheTypeSelects[2];
					_solcheTypeSelects[2] = temp;
				}
			}

			UpdateSolcheHierarchy();
		}

		/// <summary>
		/// Blends the two background sprites from one solche type's colour to another's over
		/// frameMax frames, driven by Root.Update.
		/// </summary>
		class ColorBGAnimation
		{
			private Root	_root;
			private int		_frame;
			

			private MinoType.SolcheType _solcheTypeNow;
			private MinoType.SolcheType _solcheTypeNext;

			public ColorBGAnimation()
			{
				_frame = 0;
				_solcheTypeNow = MinoType.SolcheType.Meat;
				_solcheTypeNext = MinoType.SolcheType.Meat;
			}

			public void Setup( Root root )
			{
				_root = root;

				_solcheTypeNow = root._solcheTypeSelects[0];
				_solcheTypeNext = root._solcheTypeSelects[0];

				// Both sprites get the final colour at once, so no blend runs at start.
				_root._spriteColorBGs[0].color = _root.colors[(int)_solcheTypeNow];
				_root._spriteColorBGs[1].color = _root.colors[(int)_solcheTypeNow];
			}

			public void Update()
			{
				// Nothing to do once the target is reached, or if Play asked for the current type.
				if( _solcheTypeNow == _solcheTypeNext ){return;}

				_frame ++;

				// Frame 1 gives t = 1/15, and frame 15 gives t = 1, the target colour.
				_root._spriteColorBGs[0].color = Color.Lerp( _root.colors[(int)_solcheTypeNow], _root.colors[(int)_solcheTypeNext] , (float)_frame /(float)frameMax );
				_root._spriteColorBGs[1].color = Color.Lerp( _root.colors[(int)_solcheTypeNow], _root.colors[(int)_solcheTypeNext] , (float)_frame /(float)frameMax );


				if( _frame >= frameMax )
				{
					// Ends the blend; _frame keeps its value until the next Play.
					_solcheTypeNow = _solcheTypeNext;
				}
			}

			public void Play( MinoType.SolcheType solcheType )
			{
				// Restarts from frame 0 toward the new type; the blend starts from
				// _solcheTypeNow's colour, which is still the old type if a previous blend had not
				// finished.
				_solcheTypeNext = solcheType;
				_frame = 0;
			}
		}

		/// <summary>
		/// Created with the Root, before Awake calls Setup.
		/// </summary>
		private  ColorBGAnimation _colorBGAnimation = new ColorBGAnimation();


		private void UpdateSolcheHierarchy()
		{
			{
				// Slot i's root receives the sprite of the type in slot i; the local transform is
				// reset so the sprite sits exactly on the slot, and ParentHasChanged lets the NGUI
				// sprite update for its new parent.
				for( uint i = 0 ; i < 3 ; i++ )
				{
					_gameObjectSolcheSprites[(int)_solcheTypeSelects[i]].transform.SetParent( _gameObjectSolcheRoots[i].transform );
					_gameObjectSolcheSprites[(int)_solcheTypeSelects[i]].transform.localPosition = Vector3.zero;
					_gameObjectSolcheSprites[(int)_solcheTypeSelects[i]].transform.localRotation = Quaternion.Euler( 0 , 0 , 0 );
					
					_gameObjectSolcheSprites[(int)_solcheTypeSelects[i]].transform.localScale = Vector3.one;
					
					_gameObjectSolcheSprites[(int)_solcheTypeSelects[i]].GetComponent<UISprite>().ParentHasChanged();
				}
			}
		}

		protected void SetSolcheEmotionType( SolcheEmotionType solcheEmotinoType )
		{
			// Changes only the sprite of the focused type in slot 0.
			switch( solcheEmotinoType )
			{
			case SolcheEmotionType.Normal:
				_gameObjectSolcheSprites[(int)_solcheTypeSelects[0]].GetComponent<UISprite>().spriteName = "Solche_00";
				break;
			case SolcheEmotionType.Smile:
				_gameObjectSolcheSprites[(int)_solcheTypeSelects[0]].GetComponent<UISprite>().spriteName = "Solche_01";
				break;
			case SolcheEmotionType.Vaunt:
				_gameObjectSolcheSprites[(int)_solcheTypeSelects[0]].GetComponent<UISprite>().spriteName = "Solche_02";
				break;
			case SolcheEmotionType.Surprise:
				_gameObjectSolcheSprites[(int)_solcheTypeSelects[0]].GetComponent<UISprite>().spriteName = "Solche_03";
				break;
			case SolcheEmotionType.Trouble:
				_gameObjectSolcheSprites[(int)_solcheTypeSelects[0]].GetComponent<UISprite>().spriteName = "Solche_04";
				break;
			}
		}
		protected void SetSolcheText( string text )
		{
			// Prefixes an NGUI colour tag to the raw text.
			_labelSolcheBalloon.text = "[000000]" + text;
		}


		protected void SetSolcheText( uint textID )
		{
			// Without a text source, the label is left as it is.
			if( _programTextSolcheSerif == null ){return;}

			string text = _programTextSolcheSerif.GetText( textID );

			_labelSolcheBalloon.text = text;
		}

		private void UpdateDecisionButton( MinoType.SolcheType selectedSolcheType )
		{
			// Only in the later-change mode: choosing the type the user already has is refused by
			// disabling the button and its collider.
			if( _sceneType != SceneType.Opening && 
			   selectedSolcheType == _userInfo.GetSolcheType() )
			{
				_colliderDecision.enabled = false;
				_buttonDecision.SetState( UIButtonColor.State.Disabled , true );
			}else
			{
				_colliderDecision.enabled = true;
				_buttonDecision.SetState( UIButtonColor.State.Normal , true );
			}
		}

		private void SetActiveConfirmationCollider( bool set )
		{
			// The full-screen tap collider is on exactly when the yes/no input is off.
			_colliderFullScreen.enabled = !set;
		}

		private void SetActiveSolcheSelectCollider( bool set )
		{
			// Slot input and the full-screen tap collider never run together; the roll object is
			// shown or hidden along with the slot input.
			_colliderFullScreen.enabled = !set;

			_gameObjectSolcheRoll.SetActive( set );
		}


		private void NetworkSequence()
		{
			switch( (Step)_step )
			{
			case Step.Network_Start:
				Network.NetworkCommand.RequestUserProfileSolcheUpdate networkCommand = new Network.NetworkCommand.RequestUserProfileSolcheUpdate();
				// Sends the slot-0 type as its int value.
				networkCommand.solcheType	= (int)_solcheTypeSelects[0];

				Game.GameNetworkRequestSet.SetSolcheType( new Game.GameNetworkHandler.ResponseIsSuccessCallback( ResponseIsSuccessCallback ), networkCommand, Game.GameNetworkManager.ConnectingWindowType.Mask, null );
				
				// Moves to Network_SendSolcheType, which idles until ResponseIsSuccessCallback
				// sets the next step.
				_step++;
				break;

			case Step.Network_SendSolcheType:break;
			case Step.Network_SendTutorialProgress:break;
			}
		}


		// ソルチェ選択
		public void ResponseIsSuccessCallback( bool success )
		{
			{
				if( _sceneType == SceneType.SolcheSelect )
				{
					// Gems are taken only when the free change was already used, matching
					// OnButtonYesReaction's rule; the flag is set afterwards so every later change
					// costs gems.
					if( Backup.BackupData.userInfo.IsSolcheFirstChanged() )
					{
						PlayData.MenuData.userPropertyInfo.SubGemAuto( Game.Defines.SolcheChangePrice );
					}
					
					_userInfo.SetSolcheFirstChanged( true );
					_step = (int)Step.SolcheSelect_EffectIn_Start;
				}else
				{
					// Opening: reports the tutorial progress, and EndGameNetworkCallback ends the
					// scene when that request finishes.
					Network.NetworkCommand.RequestUserTutorialProgressUpdate networkCommand = new Network.NetworkCommand.RequestUserTutorialProgressUpdate();
					networkCommand.tutorialProgress = 6;
					GameNetworkRequestSet.SetTutorialProgress( new GameNetworkHandler.ResponseIsSuccessCallback( ResponseSetTutorialProgressIsSuccessCallback ), networkCommand, GameNetworkManager.ConnectingWindowType.Mask, new GameNetworkManager.EndGameNetworkCallback(EndGameNetworkCallback) );
					
					_step = (int)Step.Network_SendTutorialProgress;
				}
				// In both modes, the chosen type is stored locally after the response.
				_userInfo.SetSolcheType( _solcheTypeSelects[0] );
				Backup.BackupData.SetUserInfo( _userInfo );
				Backup.BackupData.userInfo.Save();
			}
		}


		public void ResponseSetTutorialProgressIsSuccessCallback( bool success ){}
		public void EndGameNetworkCallback()
		{
			// Advances local progress by one, saves it and removes the UnFixedSolche local
			// notification.
			Backup.BackupData.userInfo.AddTutorialProgress( 1 );
			Backup.BackupData.userInfo.Save();
			
			// 通知の削除
			Game.Utility.Plugin.RemoveLocalNotification(MinoType.LocalNotificationType.UnFixedSolche);

			_step = (int)Step.GoNextScene;
		}

		private void EndSequence()
		{
			switch( (Step)_step )
			{
			case Step.GoNextScene:
				// Issues the scene request once and then moves to FadeOut, which idles while the
				// scene manager takes over.
				if( this._sceneType == SceneType.SolcheSelect )
				{
					Evlalin.SceneManager.GetInstance().ReleaseRequest( true , true );
				}else
				{
					Evlalin.SceneManager.GetInstance().SetNextFadeColor( Color.black );
					
					Evlalin.SceneManager.GetInstance().ChangeScene( "DungeonAreaSelectScene" , true , true );
				}
				
				_step++;
				break;
			case Step.FadeOut:
				
				break;
			}
		}
	}
}
