/*
 * Drives the main menu scene. Awake sends a batch of server requests, and Update polls them every
 * frame, running each Setup* method once its request ends to fill badges, labels, characters and
 * atlases. Once the eight gating results are in, a step machine picks one of four paths: the
 * tutorial, a forced present box, a forced premium-point window, or a plain fade-in. GoNextStep
 * then opens pending popups one at a time. Each popup's close comes back through
 * WindowCloceReaction, which either continues the queue or changes scene. Two bool arrays indexed
 * by request type record whether each request's post-processing has begun and whether it has
 * finished.
 */
namespace MainScene
{
	using System;
	using System.Linq;
	using UnityEngine;
	using BackupData = Backup.BackupData;
	using MenuData = PlayData.MenuData;
	using SolcheRequestData = PlayData.SolcheRequestData;

	/// <summary>
	/// ルート.
	/// </summary>
	public class Root : Game.RootMenuSceneRoot
	{
		/// <summary>
		/// SetupPartyList gives every element party data, and the Main step calls StartIn on every
		/// element. The party list returned by the network must therefore have at least this many
		/// entries.
		/// </summary>
		public Character[]				_characters = null;
		public LuckyBonus				_luckyBonus = null;
		public BannerManager			_eventBanner = null;
		public Game.Indicator			_eventIndicator = null;
		public Badge					_badgeNotice = null;
		public Badge					_badgePresent = null;
		public Badge					_badgeSolcheWish = null;
		public UILabel					_labelPlayerName = null;
		public UILabel					_labelAttack = null;
		public UILabel					_labelDefence = null;
		public UILabel					_labelHP = null;
		public UISprite					_spriteSolcheWishNormal;
		public UISprite					_spriteSolcheWishJoy;
		public GameObject				_gameObjectSolcheWishEffect;
		public Tutorial					_tutorialController;
		public Evlalin.ProgramText		_programTextMain = null;
		public Evlalin.ProgramText		_programTextCommon = null;

		/// <summary>
		/// GoNextStep enters the popup steps between FadeIn and Main in a fixed priority.
		/// LoadTutorial moves on with an increment, so FadeIn must stay directly after it.
		/// </summary>
		private new enum SceneStep
		{
			Setup,				// ロード前の配置設定処理
			LoadTutorial,		// チュートリアル中はチュートリアル画面作成
			FadeIn,				// シーン開始フェード

			Notice,				// おしらせウィンドウ
			LoginBonus,			// ログインボーナスウィンドウ
			SolcheWich,			// 願い事ウィンドウ
			AskReview,			// クチコミ依頼

			PresentBox,			// プレゼントボックス
			ForcePresentBoxWait,	// 強制プレゼント開放待ち
			ForcePresentBox,	// 強制でプレゼントボックス区間

			BackConfirm,		// 戻る確認ウィンドウ

			PremiumPoint,		// プレミアムポイント
			ForcePremiumPointWait,	// 強制表示待ち
			ForcePremiumPoint,	// 強制プレミアムポイント

			Main,		// ソルチを含め表示されている区間
			FadeOut,	// シーン移行フェード
		}
		
		/// <summary>
		/// Each value is cast to int and used as the index passed to ShowWindow. The window manager
		/// decides which window each index opens.
		/// </summary>
		private new enum WindowType
		{
			CharaInfo,		// キャラ詳細ウィンドウ
			Notice,			// おしらせウィンドウ
			LoginBonus,		// ログインボーナスウィンドウ
			PresentBox,		// プレゼントボックス
			SolcheWish,		// 願い事ウィンドウ
			NoticeDetail,	// おしらせ詳細
			AskReview,		// クチコミ依頼
			PremiumPoint,	// プレミアムポイント
			Common,			// 汎用
		}

		private Evlalin.WindowManager		_windowManager = null;
		private UICamera					_menuCamera = null;
		/// <summary>
		/// Keeps the characters' StartIn a one-time action inside the Main step.
		/// </summary>
		private bool						_setupedAfterConnect = false;
		private Network						_network = new Network();
		
		/// <summary>
		/// Both arrays are indexed by a Network.RequestType cast to int. "Started" means a Setup*
		/// method has run its one-time body. "Setuped" means the result is fully applied; for the
		/// login bonus this can come later, while atlases are still loading.
		/// </summary>
		private bool[]						_startedSetupAfterConnects = null;
		private bool[]						_setupedAfterConnects = null;
		
		private SceneStep					_sceneStep = SceneStep.Setup;
		
		private bool						_isExistNewNotice = false;		// 新規のお知らせあり
		private bool						_isExistLoginBonus = false;		// ログインボーナスあり
		private bool						_isExistNewSolcheWish = false;	// 新規ソルチの願い事あり
		private bool						_isExistAskReview = false;		// クチコミ

		/// <summary>
		/// Number of login-bonus banner loads still outstanding. It is set to the entry count and
		/// lowered by every banner callback, including the immediate calls made for invalid IDs.
		/// Reaching zero is one condition for the login-bonus setup to finish.
		/// </summary>
		private int							_numLoadingLoginBonusAtlas = 0;
		/// <summary>
		/// One slot per login-bonus entry, in the order the server sent them. Slots for invalid IDs
		/// receive a null atlas.
		/// </summary>
		private UIAtlas[]					_atlasBannerLoginBonuss = null;
		/// <summary>
		/// Set by LoadTextureSolcheEndCallback. The login-bonus setup does not count as finished
		/// until this is non-null, and the login-bonus window receives it.
		/// </summary>
		private UIAtlas						_atlasSolche = null;

		private bool						_isTutorial = false;		// チュートリアルリトライか
		/// <summary>
		/// Limits the restart of the request batch after a date change to a single time.
		/// </summary>
		private bool						_isRetriedNetwork = false;	// ネットワークのリトライ済み

		/// <summary>
		/// Turns true once the back-key handler is registered with the root menu. Until then Update
		/// tries again every frame.
		/// </summary>
		private bool						_setBackButtonCallBack = false;

		//================================================================
		// Unity関数.
		//================================================================
		/// <summary>
		/// 初期化を行います.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			// Also called in the Setup step, where its bool result decides whether the whole batch
			// is fetched again.
			Game.GameNetworkManager.ClearDateChange();

			// The length of 11 must exceed every Network.RequestType value that is cast to int and
			// used as an index here.
			_startedSetupAfterConnects = new bool[11];
			_setupedAfterConnects = new bool[11];

			// ネットワーク
			StartNetwork();

			// Marks a tutorial retry only when the first tutorial is finished but MainFirstFinish
			// is not.
			if( BackupData.GetUserInfo().IsTutorialEnd( MinoType.TutorialType.First ) &&
				BackupData.GetUserInfo().IsTutorialEnd( MinoType.TutorialType.MainFirstFinish ) == false )
			{	// 未チュートリアル
				_isTutorial = true;
			}
			// Paired with RemoveItemList in OnDestroy.
			Game.Prefab.WindowNotice.InitializeItemList();
		}


		/// <summary>
		/// Clears both progress arrays and sends the full request batch. Awake and the one-time
		/// retry in Setup both use it, so after a retry every Setup* method reruns its one-time
		/// body on the fresh results.
		/// </summary>
		private void StartNetwork()
		{
			// ネットワークの初期化
			for( int i = 0; i < _setupedAfterConnects.Length; i++ )
			{
				_startedSetupAfterConnects[i] = false;
				_setupedAfterConnects[i] = false;
			}
			_network.ResetNoticeCount();

			// Ten requests are sent. The Setup gate checks eight of them; SolcheWish and
			// MaintenanceInfo are not part of that check.
			_network.Request( Network.RequestType.PartyList );
			_network.Request( Network.RequestType.NotisList );
			_network.Request( Network.RequestType.LoginBonus );
			_network.Request( Network.RequestType.SolcheWish );
			_network.Request( Network.RequestType.PresentBox );
			_network.Request( Network.RequestType.DailyLuckyBonus );
			_network.Request( Network.RequestType.Profile );
			_network.Request( Network.RequestType.AreaList );
			_network.Request( Network.RequestType.GroupRanking );
			_network.Request( Network.RequestType.MaintenanceInfo );
			
		}

		/// <summary>
		/// 開始時に一度だけ呼ばれます.
		/// </summary>
		protected override void Start()
		{
			base.Start();

			// The WindowManager must be on this same GameObject; every later window call goes
			// through this reference.
			_windowManager = this.gameObject.GetComponent<Evlalin.WindowManager>();
			_windowManager.Initialize();

			// インターフェース初期表示
			_labelPlayerName.text = BackupData.GetUserInfo().GetPlayerName();
			_labelAttack.text = string.Empty;
			_labelDefence.text = string.Empty;
			_labelHP.text = string.Empty;
			_luckyBonus.SetText( string.Empty );
			_badgeNotice.SetNum( 0 );
			_badgePresent.SetNum( 0 );
			_badgePresent.SetMax( Game.Defines.PresentNumMax );

			// ソルチの表示(一度ロードしてきていたら同期的に実行される)
			UIAtlas atlas = Game.TextureLoader<Game.SolcheLargeTextureLoader>.GetTexture( (uint)BackupData.userInfo.GetSolcheType(), LoadTextureSolcheEndCallback, true );

			if( atlas )
			{
				LoadTextureSolcheEndCallback( atlas, (uint)BackupData.userInfo.GetSolcheType() );
			}
		}
		
		protected override void Update()
		{
			base.Update();

			// Runs before the step switch so that IsConnectEnd reflects this frame's progress.
			_network.Update();

			switch( _sceneStep )
			{
			// Each Setup* method returns at once until its request ends and does its work only
			// once, so calling all of them every frame costs little. GroupRanking has no setup
			// body; its flag simply mirrors whether the connection has ended.
			case SceneStep.Setup:
				// ロードしてくるNetwork分
				SetupLoginBonus();
				SetupNotice();
				SetupSolcheWish();
				SetupPresentBox();
				SetupLuckyBonus();
				SetupPartyList();
				SetupProfile();
				SetupAreaList();
				_setupedAfterConnects[(int)Network.RequestType.GroupRanking] = _network.IsConnectEnd( Network.RequestType.GroupRanking );

				// すべてのネットワークが終了しているならメインシーケンスへ移行
				if( _setupedAfterConnects[(int)Network.RequestType.LoginBonus] &&
					_setupedAfterConnects[(int)Network.RequestType.NotisList] &&
					_setupedAfterConnects[(int)Network.RequestType.PresentBox] &&
					_setupedAfterConnects[(int)Network.RequestType.DailyLuckyBonus] &&
					_setupedAfterConnects[(int)Network.RequestType.Profile] &&
					_setupedAfterConnects[(int)Network.RequestType.PartyList] &&
					_setupedAfterConnects[(int)Network.RequestType.AreaList] &&
					_setupedAfterConnects[(int)Network.RequestType.GroupRanking] )
				{
					// ネットワーク時間更新確認
					bool isReconnect = Game.GameNetworkManager.ClearDateChange();
					// If the date changed during loading and no retry has happened yet, the batch
					// is fetched again once. A second date change is ignored because
					// _isRetriedNetwork stays true.
					if( isReconnect == false || _isRetriedNetwork )
					{	// 特に何もしない
						MenuData.MainInfo info = MenuData.GetMainInfo();
						// Marks today's first visit to the main scene as done. SetupSolcheWish
						// reads this flag, so the wish popup opens automatically only on the visit
						// where the flag was still false.
						info.isReceivedMainSceneTodaysOnceOnly = true;
						MenuData.SetMainInfo( info );

						_eventBanner.Initialize();
						_eventIndicator.Initialize();

						// Priority order: tutorial, forced present box, return to premium point,
						// then a plain fade-in. The forced paths reach FadeIn and the popup queue
						// only after their window closes without leaving the scene.
						if( _isTutorial )
						{
							_tutorialController.LoadScene( false );
							_sceneStep = SceneStep.LoadTutorial;
						}
						else if( MenuData.GetPresentBoxInfo().IsForceOpenPresentBoxWindow() )
						{
							WindowSetup();
							OnClickButtonPresent();
							_sceneStep = SceneStep.ForcePresentBoxWait;
						}
						else if( MenuData.GetMainInfo().jumpMainToPremiumPointScene )
						{
							OnClickButtonPremiumPoint();
							_sceneStep = SceneStep.ForcePremiumPointWait;
						}
						else
						{
							Evlalin.SceneManager.GetInstance().SetSceneFadeInStart();
							_sceneStep = SceneStep.FadeIn;
						}

						// The review popup is read here and checked last in GoNextStep's queue.
						_isExistAskReview = BackupData.userInfo.IsShowReviewWindow();
					}
					else
					{	// 時間リミットをクリアしていた場合は再取得
						_isRetriedNetwork = true;
						StartNetwork();
					}
				}
				break;

			case SceneStep.LoadTutorial:
				// Setup(false) returns true once the tutorial is ready. The increment then moves
				// the step to FadeIn because of the enum order.
				if( _tutorialController.Setup( false ) )
				{
					Evlalin.SceneManager.GetInstance().SetSceneFadeInStart();
					_sceneStep++;
				}
				break;

			case SceneStep.FadeIn:
				// Popups wait until both the scene fade and the loading window are gone.
				if( Evlalin.SceneManager.GetInstance().IsSceneChangeFade() == true ||
					Evlalin.SceneManager.GetInstance().GetLoadingClass().IsLoadingWindowActive() == true )
				{	// シーン遷移フェード中
					break;
				}

				// 次のシーンステップ
				GoNextStep();
				break;

			case SceneStep.LoginBonus:
				break;

			case SceneStep.SolcheWich:
				break;

			case SceneStep.ForcePresentBoxWait:
				// The present box opened in Setup must report that its forced opening has ended
				// before the fade-in starts. Its close reaction then sets the step to FadeIn.
				if( MenuData.GetPresentBoxInfo().IsEndForceOpenPresentBoxWindow() )
				{
					Evlalin.SceneManager.GetInstance().SetSceneFadeInStart();
					_sceneStep = SceneStep.ForcePresentBox;
				}
				break;

			case SceneStep.ForcePresentBox:
				break;

			case SceneStep.BackConfirm:
				break;

			case SceneStep.ForcePremiumPointWait:
				// The fade-in starts as soon as the premium-point window is open.
				if( _windowManager.IsOpenWindow() )
				{
					Evlalin.SceneManager.GetInstance().SetSceneFadeInStart();
					_sceneStep = SceneStep.ForcePremiumPoint;
				}
				break;
			case SceneStep.ForcePremiumPoint:
				break;

			case SceneStep.Main:
				// 後からのチュートリアル始動
				if( _isTutorial )
				{
					_isTutorial = false;
					_tutorialController.StartTutorial();
					_tutorialController.SetCallbackAdvancedStep( TutorialAdvancedStepCallback );
				}

				// キャラ登場
				if( _setupedAfterConnect == false )
				{
					for( uint i = 0; i < _characters.Length; i++ )
					{
						_characters[i].StartIn();
					}

					// Later returns to Main from a popup do not replay the entry animation.
					_setupedAfterConnect = true;
				}
				break;

			case SceneStep.FadeOut:
				break;
			}

			// 戻るボタンのアクションを差し込む
			if( _setBackButtonCallBack == false )
			{
				// The root menu object may not exist yet. A null result means the hookup is
				// retried next frame.
				var rootMenuObject = Game.RootMenu.GetInstance().GetRootMenuObject();
				if( rootMenuObject != null )
				{
					rootMenuObject.GetComponent<RootMenuAddtiveScene.Root>().SetDelegateBackButtonAction( OnAndroidBackKey );
					_setBackButtonCallBack = true;
				}
			}
		}

		/// <summary>
		/// Called by the tutorial controller as its steps advance; mode is ignored. Only the Finish
		/// step sends the TutorialEnd request.
		/// </summary>
		public void TutorialAdvancedStepCallback( int mode, int step )
		{
			switch( step )
			{
			case (int)Tutorial.Step.Finish:
				_network.Request( Network.RequestType.TutorialEnd );
				break;
			}
			return;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			Game.Prefab.WindowNotice.RemoveItemList();
		}

		/// <summary>
		/// 次のステップに進む
		/// </summary>
		private void GoNextStep()
		{
			// Makes sure the camera is set before any window opens.
			WindowSetup();

			// Each branch clears its flag before opening its window. When that window closes,
			// WindowCloceReaction calls back here and the next pending popup opens. Example: with
			// a notice and a review pending, the order is Notice, then AskReview, then Main with
			// banner auto-scroll on.
			if( _isExistNewNotice )
			{
				_isExistNewNotice = false;
				_sceneStep = SceneStep.Notice;
				OnClickButtonNotice();
			}
			else if( _isExistLoginBonus )
			{
				_isExistLoginBonus = false;
				_sceneStep = SceneStep.LoginBonus;
				Evlalin.Window window = _windowManager.ShowWindow( (int)WindowType.LoginBonus );
				var loginBonus = window.GetComponent<Game.Prefab.WindowLoginBonus>() as Game.Prefab.WindowLoginBonus;
				// The window receives the login-bonus list, the banner atlases in entry order, and
				// the solche atlas loaded in Start.
				loginBonus.SetParameter( _network.GetLoginBonusList(), _atlasBannerLoginBonuss, _atlasSolche );
			}
			else if( _isExistNewSolcheWish )
			{
				_isExistNewSolcheWish = false;
				_sceneStep = SceneStep.SolcheWich;
				OnClickButtonSolcheWish();
			}
			else if( _isExistAskReview )
			{
				_isExistAskReview = false;
				_sceneStep = SceneStep.AskReview;
				_windowManager.ShowWindow( (int)WindowType.AskReview );
			}
			else
			{	// 定常処理へ
				_sceneStep = SceneStep.Main;
				_eventBanner.SetActiveAutoScroll( true );
			}
		}

		/// <summary>
		/// ウィンドウを閉じた際の戻り値反応処理
		/// </summary>
		public void WindowCloceReaction( int returnInt )
		{	// Evlalin.IWindowResponse の WindowClosed からの戻り値
			// Turned back on at every close, because each window opener turns it off.
			_eventBanner.SetActiveAutoScroll( true );

			switch( _sceneStep )
			{
			case SceneStep.Notice:
				GoNextStep();
				break;

			case SceneStep.LoginBonus:
				GoNextStep();
				break;

			case SceneStep.SolcheWich:
				// The wish window's return value is added to the present badge count.
				_badgePresent.Add( returnInt );
				GoNextStep();
				// Runs after GoNextStep, which may already have opened the next popup. It
				// refreshes the wish button for wishes cleared in the window.
				UpdateSolcheWishButton();
				break;

			case SceneStep.AskReview:
				GoNextStep();
				break;

			case SceneStep.ForcePresentBox:
				// 通信でプレゼント数が更新されているためボタン表示の調整
				_badgePresent.SetNum( returnInt );
				// With the step at FadeIn, the next Update calls GoNextStep, so pending popups
				// still follow the forced present box.
				_sceneStep = SceneStep.FadeIn;
				break;

			case SceneStep.PresentBox:
				// 通信でプレゼント数が更新されているためボタン表示の調整
				_badgePresent.SetNum( returnInt );
				_sceneStep = SceneStep.Main;
				break;

			case SceneStep.BackConfirm:
				// Yes leaves for the lobby through the root menu's back handler. The back delegate
				// that points here is cleared before leaving.
				if( returnInt == (int)Game.Prefab.WindowCommon.ButtonKind.Yes )
				{	// ロビーシーンに戻る
					var rootMenuObject = Game.RootMenu.GetInstance().GetRootMenuObject();
					if( rootMenuObject != null )
					{
						rootMenuObject.GetComponent<RootMenuAddtiveScene.Root>().ClearDelegateBackButtonAction();
						rootMenuObject.GetComponent<RootMenuAddtiveScene.Root>().OnClickButtonBack();

						_setBackButtonCallBack = true;
					}

					Evlalin.SceneManager.GetInstance().GetLoadingClass().ClearBannerAtlas();
				}
				else
				{
					// Any other answer stays in this scene.
					_sceneStep = SceneStep.Main;
				}
				break;

			case SceneStep.PremiumPoint:
			case SceneStep.ForcePremiumPoint:
				// Yes opens SellModeScene and No opens PremiumPointExchangeScene. Both set
				// jumpMainToPremiumPointScene, which Setup reads to reopen the premium-point
				// window when this scene is entered again. Any other result goes back to FadeIn on
				// the forced path, so the popup queue runs, or to Main otherwise.
				if( returnInt == (int)Game.Prefab.WindowCommon.ButtonKind.Yes )
				{
					Evlalin.SceneManager.GetInstance().LoadNewScene( "SellModeScene", true, true );
					var info = PlayData.MenuData.GetMainInfo();
					info.jumpMainToPremiumPointScene = true;
					PlayData.MenuData.SetMainInfo( info );
					_sceneStep = SceneStep.FadeOut;
				}
				else if( returnInt == (int)Game.Prefab.WindowCommon.ButtonKind.No )
				{
					Evlalin.SceneManager.GetInstance().LoadNewScene( "PremiumPointExchangeScene", true, true );
					var info = PlayData.MenuData.GetMainInfo();
					info.jumpMainToPremiumPointScene = true;
					PlayData.MenuData.SetMainInfo( info );
					_sceneStep = SceneStep.FadeOut;
				}
				else
				{
					if( _sceneStep == SceneStep.ForcePremiumPoint )
					{
						_sceneStep = SceneStep.FadeIn;
					}
					else
					{
						_sceneStep = SceneStep.Main;
					}
				}
				break;
			}
		}

		/// <summary>
		/// ボタンクリック：お友達ソルチリストへ
		/// </summary>
		public void OnClickButtonFollowList()
		{
			Evlalin.SceneManager.GetInstance().LoadNewScene( "FollowListTopScene", true, false );
			_sceneStep = SceneStep.FadeOut;
		}

		/// <summary>
		/// ボタンクリック：おしらせウィンドウを開く
		/// </summary>
		public void OnClickButtonNotice()
		{
			// Also reached from GoNextStep. The Notice step makes the close continue the queue.
			// Opening the window sets the notice badge to zero.
			_sceneStep = SceneStep.Notice;
			WindowSetup();
			Evlalin.Window window = _windowManager.ShowWindow( (int)WindowType.Notice );
			var notice = window.GetComponent<Game.Prefab.WindowNotice>() as Game.Prefab.WindowNotice;
			notice.SetParameter(
				_network,
				_network.GetInfoList() );
			_badgeNotice.SetNum( 0 );
			_eventBanner.SetActiveAutoScroll( false );
		}

		/// <summary>
		/// ボタンクリック：願い事ウィンドウを開く
		/// </summary>
		public void OnClickButtonSolcheWish()
		{
			// When opened from the button, closing still runs GoNextStep. With an empty queue that
			// returns the scene to Main.
			_sceneStep = SceneStep.SolcheWich;
			WindowSetup();
			_windowManager.ShowWindow( (int)WindowType.SolcheWish );
			_eventBanner.SetActiveAutoScroll( false );
		}

		/// <summary>
		/// ボタンクリック：プレゼントBOXウィンドウを開く
		/// </summary>
		public void OnClickButtonPresent()
		{
			// Does not call WindowSetup itself. On the forced path Setup calls it just before,
			// then replaces this step with ForcePresentBoxWait.
			_sceneStep = SceneStep.PresentBox;
			var window = _windowManager.ShowWindow( (int)WindowType.PresentBox ) as Game.Prefab.WindowPresentBoxConnect;
			window.SetParameter();
			_eventBanner.SetActiveAutoScroll( false );
		}

		/// <summary>
		/// ボタンクリック：パーティ編成へ
		/// </summary>
		public void OnClickButtonPartyForm()
		{
			Evlalin.SceneManager.GetInstance().LoadNewScene( "PartyFormScene", true, true );
			_sceneStep = SceneStep.FadeOut;
		}

		/// <summary>
		/// ボタンクリック：プレミアムポイントショップウィンドウ
		/// </summary>
		public void OnClickButtonPremiumPoint()
		{
			// On the forced path the Setup step replaces this step with ForcePremiumPointWait
			// right after the call.
			_sceneStep = SceneStep.PremiumPoint;
			WindowSetup();
			_windowManager.ShowWindow( (int)WindowType.PremiumPoint );
			_eventBanner.SetActiveAutoScroll( false );
		}

		/// <summary>
		/// キャラクタがクリックされたとき
		/// </summary>
		public void OnClickCharacter( uint selectCharaIndex )
		{
			// Indices greater than PartyMyCharaNum are logged and ignored.
			if( (uint)Game.Defines.PartyMyCharaNum < selectCharaIndex )
			{	// あるはず無い値わたされた
				Evlalin.Debug.LogFormat( "<color=red>MainScene.Root.OnClickCharacter()不正なキャラ番号を検知しました。-> {0}</color>", selectCharaIndex ); 
				return;
			}

			WindowSetup();
			Evlalin.Window window = _windowManager.ShowWindow( (int)WindowType.CharaInfo );

			var commonCharaInfo = window.GetComponent<Game.Prefab.CharaInfoController>() as Game.Prefab.CharaInfoController;
			// Entries whose charaID is InvalidID are set to null before the list goes to the info
			// window. The clicked index is passed as the selected position.
			Game.Character[] chara_list = _network.GetPartyList( BackupData.partyInfo.GetLastSelectPartyIndex() );

			// 無効は null にする
			for( int i = 0; i < chara_list.Length; i++ )
			{
				if( chara_list[i].charaID == Game.Defines.InvalidID )
				{
					chara_list[i] = null;
				}
			}

			// 現在のパーティは [] でナンバーを送る。
			commonCharaInfo.SetWindowCharaInfo(
				chara_list,
				(int)selectCharaIndex,
				false,
				null,
				false );

			_eventBanner.SetActiveAutoScroll( false );
		}

		/// <summary>
		/// バナーウィンドウがクリックされたとき
		/// </summary>
		public void OnClickBanner( uint bannerID )
		{
			int noticeTableIndex;
			uint relationID;

			// 関係IDを取る
			Table.BannerTable.GetRelationID( bannerID, out relationID );

			if( Table.BannerTable.GetBridgeNoticeID( bannerID, out noticeTableIndex ) )
			{	// お知らせID
				var window = _windowManager.ShowWindow( (int)WindowType.NoticeDetail ) as Game.Prefab.WindowNoticeDetail;
				window.SetInfoParameter( noticeTableIndex, relationID, false );	// 通知ウィンドウの情報を通信を行わずに表示する
				_eventBanner.SetActiveAutoScroll( false );
			}
		}

		public void OnClickGoButton( uint bannerID )
		{	// イベントIDが入っていなとき以外でこちらに入ることはないはず

			// イベントIDを取り出す
			uint eventID = Table.BannerTable.GetRelationID( bannerID );

			// The event ID must be valid, must be of type EventID, and must map to a valid area.
			// Otherwise the method returns without changing scene.
			if( Table.ConvertID.IsValid( eventID ) == false )
			{	// 有効なIDではない
				return;
			}

			if( Table.ConvertID.IsIDType( eventID, MinoType.IDType.EventID ) == false )
			{	// イベントIDではない
				return;
			}

			uint areaID = Table.EventTable.GetAreaID( eventID );

			if( Table.ConvertID.IsValid( areaID ) == false )
			{	// 有効なIDではない
				return;
			}

			// 選択情報に設定
			MenuData.SelectAreaDungeonInfo info = MenuData.GetSelectAreaDungeon();
			info.eventID = eventID;
			info.SetAreaID( Table.EventTable.GetAreaID( info.eventID ) );
			info.SetDungeonID( Game.Defines.InvalidID );
			info.UpdateBackgroundTexture();
			MenuData.SetSelectAreaDungeonInfo( info );


			// プロローグが見終えているか
			bool prologueFlag = false;

			// エリアされ取得
			Game.GameNetworkCommand.ResponseUserAreaList areaList = _network.GetAreaList();

			// Scans every area. prologueFlag takes the value of the last matching entry, and stays
			// false if none match.
			foreach( var data in areaList._areaDatas )
			{
				if( data._areaID.value == areaID )
				{
					prologueFlag = data._prologueFlag;
				}
			}
			

			// 空のワールドステージ選択を挟む
			Evlalin.SceneManager.GetInstance().BackSceneStackByName( "ApplicationScene" );
			Evlalin.SceneManager.GetInstance().AddSceneforStack( "DungeonAreaSelectScene" );
			Evlalin.SceneManager.GetInstance().AddSceneforStack( "DungeonEventSelectScene" );

			// 表示したことないプロローグがあれば先に表示する
			if( !prologueFlag && Game.Utility.StoryTextUtility.IsExistPrologueFile( areaID ) )
			{
				MenuData.SetAreaPrologueInfo(
					new MenuData.AreaPrologueInfo()
					{
						sceneType = MenuData.AreaPrologueInfo.SceneType.AreaFirstVisit,
					}
				);

				// Done only on the prologue route.
				Evlalin.SceneManager.GetInstance().SetRootMenuReleaseReserve( true );	// 予約開放

				Evlalin.SceneManager.GetInstance().ChangeScene( "DungeonAreaPrologueScene", true, true );
			}
			else
			{
				Evlalin.SceneManager.GetInstance().ChangeScene( "DungeonStageSelectScene", true, true );
			}

			_sceneStep = SceneStep.FadeOut;
		}

		/// <summary>
		/// Androidデバイスのバックボタンが押されたとき
		/// </summary>
		private void OnAndroidBackKey()
		{
			// The BackConfirm step sends the Yes/No answer to WindowCloceReaction.
			_sceneStep = SceneStep.BackConfirm;
			WindowSetup();

			Evlalin.Window window = _windowManager.ShowWindow( (int)WindowType.Common );
			var commonMessage = window.GetComponent<Game.Prefab.WindowCommon>() as Game.Prefab.WindowCommon;

			commonMessage.SetWindowParamater(
				Game.Prefab.WindowCommon.ButtonSetType.YesNo,
				_programTextCommon.GetText( 6u, false ),
				_programTextCommon.GetText( 7u, false ) );

			_eventBanner.SetActiveAutoScroll( false );
		}

		//================================================================
		// ローカル関数.
		//================================================================
		/// <summary>
		/// ウィンドウマネージャーのカメラの設定を行います.
		/// </summary>
		public void WindowSetup()
		{
			// The camera is fetched once; later calls reuse it.
			if( _menuCamera == null )
			{
				_menuCamera = Game.RootMenu.GetInstance().GetUICamera();
				_windowManager.SetRootMenuCamera( _menuCamera );
			}
		}

		/// <summary>
		/// ログインボーナス初期化
		/// </summary>
		public void SetupLoginBonus()
		{
			Network.RequestType reqType = Network.RequestType.LoginBonus;
			// Same pattern as the other Setup* methods: wait for the request to end, run the body
			// once under the started flag, then mark the setup finished.
			if( _network.IsConnectEnd( reqType ) == false )
			{
				return;
			}

			if( _startedSetupAfterConnects[(int)reqType] == false )
			{
				_startedSetupAfterConnects[(int)reqType] = true;

				// ログインボーナスの情報
				Game.GameNetworkCommand.ResponseUserBonusLogin loginBonusInfo;
				loginBonusInfo = _network.GetLoginBonusList();

				// 一つでも存在するならログインボーナスを表示する
				if( loginBonusInfo == null
					|| loginBonusInfo._loginBonusDatas == null
					|| loginBonusInfo._loginBonusDatas.Length <= 0 )
				{
					_isExistLoginBonus = false;
				}
				else
				{
					int length = 0;
					foreach( var d in loginBonusInfo._loginBonusDatas )
					{
						if( Table.ConvertID.IsValid( d._loginBonusID.value ) )
						{
							length++;
						}
					}

					if( length == 0 )
					{
						_isExistLoginBonus = false;
					}
					else
					{
						_isExistLoginBonus = true;
					}
				}

				if( _isExistLoginBonus )
				{
					// バナー用アトラスのイベントの数だけスペースを設ける
					_numLoadingLoginBonusAtlas = loginBonusInfo._loginBonusDatas.Length;
					_atlasBannerLoginBonuss = new UIAtlas[_numLoadingLoginBonusAtlas];

					for( int i = 0; i < _atlasBannerLoginBonuss.Length; i++ )
					{
						uint loginBonusID = loginBonusInfo._loginBonusDatas[i]._loginBonusID.value;
						if( Table.ConvertID.IsValid( loginBonusID ) == false )
						{
							// Invalid IDs are reported at once with a null atlas so the counter
							// can still reach zero.
							LoadTextureLoginBonusBannerEndCallback( null, loginBonusID );
							continue;
						}

						UIAtlas atlas = Game.TextureLoader<Game.BannerBasicTextureLoader>.GetTexture( loginBonusID, LoadTextureLoginBonusBannerEndCallback, true );

						// 同期的に置換わった時
						if( atlas != null )
						{
							LoadTextureLoginBonusBannerEndCallback( atlas, loginBonusID );
						}
					}
				}
				else
				{
					// With no bonus to show, the setup finishes immediately without waiting for
					// the solche atlas.
					_setupedAfterConnects[(int)reqType] = true;
				}
			}

			// アトラス全て取得してきた
			if( _setupedAfterConnects[(int)reqType] == false
				&& _numLoadingLoginBonusAtlas == 0
				&& _atlasSolche != null )
			{
				// Checked every frame, because the loads finish later. Example: three entries lead
				// to three callbacks and the counter drops from 3 to 0; once the solche atlas is
				// also set, the flag turns true.
				_setupedAfterConnects[(int)reqType] = true;
			}
		}

		/// <summary>
		/// ソルチアトラスロード完了
		/// </summary>
		public void LoadTextureSolcheEndCallback( UIAtlas atlas, uint tableID )
		{
			_atlasSolche = atlas;
		}

		/// <summary>
		/// ログインボーナスバナーアトラスロード完了
		/// </summary>
		public void LoadTextureLoginBonusBannerEndCallback( UIAtlas atlas, uint tableID )
		{
			// サーバーからきた順にイベントIDが入っているので一致するIDを探してスペースに指定する
			var loginBonusInfo = _network.GetLoginBonusList();
			// Every entry with a matching ID gets the atlas, so duplicate IDs share it. The
			// counter drops once per call.
			for( int i = 0; i < loginBonusInfo._loginBonusDatas.Length; i++ )
			{
				uint loginBonusID = loginBonusInfo._loginBonusDatas[i]._loginBonusID.value;
				if( loginBonusID == tableID )
				{
					_atlasBannerLoginBonuss[i] = atlas;
				}
			}
			_numLoadingLoginBonusAtlas--;
		}

		/// <summary>
		/// おしらせ初期化
		/// </summary>
		public void SetupNotice()
		{
			Network.RequestType reqType = Network.RequestType.NotisList;
			if( _network.IsConnectEnd( reqType ) == false )
			{
				return;
			}

			if( _startedSetupAfterConnects[(int)reqType] == false )
			{
				_startedSetupAfterConnects[(int)reqType] = true;

				// Notices whose _startAt is later than this time count as unseen.
				System.DateTime viewTime = BackupData.GetUserInfo().GetNoticeListViewTime();
				int badgeNum = 0;

				Game.GameNetworkCommand.ResponseInfoList info = _network.GetInfoList();
				if( info == null )
				{
					badgeNum = 0;
				}
				else
				{
					// まだ見ていないものの数を取得
					for( int i = info._entry.Length - 1; 0 <= i; i-- )
					{
						Game.GameNetworkCommand.ResponseInfoListEntry tempInfo = info._entry[i];
						DateTime date = DateTime.Parse( tempInfo._startAt );

						if( date > viewTime )
						{	// 見ていない
							badgeNum++;
						}
					}
				}
				_badgeNotice.SetNum( badgeNum );

				// ロビーに入っていったとき一番最初だけお知らせを自動で表示する
				PlayData.MenuData.LoginStatusInfo loginStatus;
				loginStatus = PlayData.MenuData.GetLoginStatusInfo();
				System.DateTime nowTime = Game.GameNetworkManager.GetNowTime();
				System.TimeSpan deltaTime = nowTime - viewTime;
				// && binds tighter than ||. The notice opens if any notice is unseen, or if this
				// is the first check of the login and the last view was at least a whole day ago.
				// Example: a view 30 hours ago gives Days 1 and opens the notice; a view 20 hours
				// ago gives 0 and opens it only when badgeNum > 0.
				if( badgeNum > 0 || !loginStatus.isViewedInfo && deltaTime.Days != 0 )
				{
					_isExistNewNotice = true;
				}
				// Marks this login as checked, so later visits open the notice only when something
				// is unseen.
				loginStatus.isViewedInfo = true;
				PlayData.MenuData.SetLoginStatusInfo( loginStatus );

				// 初期化
				_setupedAfterConnects[(int)reqType] = true;
			}
		}

		/// <summary>
		/// ソルチの願事取得
		/// </summary>
		public void SetupSolcheWish()
		{
			Network.RequestType reqType = Network.RequestType.SolcheWish;
			if( _network.IsConnectEnd( reqType ) == false )
			{
				return;
			}

			if( _startedSetupAfterConnects[(int)reqType] == false )
			{
				_startedSetupAfterConnects[(int)reqType] = true;

				// 初期化
				_setupedAfterConnects[(int)reqType] = true;

				//------------------------------
				// 取得データ
				Game.GameNetworkCommand.ResponseUserSolcheRequestList solcheWish = _network.GetSolcheWishList();
				if( solcheWish != null )
				{
					// A null response leaves the stored request list as it was.
					SolcheRequestData.SetSolcheRequestList( solcheWish );
				}

				// ログインボーナスウィンドウを開くまでは新規の願事なしとしたい
				_isExistNewSolcheWish = ( MenuData.GetMainInfo().isReceivedMainSceneTodaysOnceOnly == false );

				// ボタンのエフェクト
				UpdateSolcheWishButton();

				// ソルチの種類で矯正差し替え
				switch( BackupData.userInfo.GetSolcheType() )
				{
				case MinoType.SolcheType.Meat:
					_spriteSolcheWishNormal.spriteName = "Soulchef001";
					_spriteSolcheWishJoy.spriteName = "Soulchef001_02";
					break;
				case MinoType.SolcheType.Fish:
					_spriteSolcheWishNormal.spriteName = "Soulchef002";
					_spriteSolcheWishJoy.spriteName = "Soulchef002_02";
					break;
				case MinoType.SolcheType.Vegeta:
					_spriteSolcheWishNormal.spriteName = "Soulchef003";
					_spriteSolcheWishJoy.spriteName = "Soulchef003_02";
					break;
				}
			}
		}

		/// <summary>
		/// Counts wishes that are both valid and cleared. Example: a count of 2 shows badge 2 with
		/// the joy sprite and the effect; a count of 0 shows only the normal sprite.
		/// </summary>
		public void UpdateSolcheWishButton()
		{
			int newNum = 0;
			for( int index = 0; index < Game.Defines.SolcheRequestNum; index++ )
			{
				if( SolcheRequestData.IsValid( index ) && SolcheRequestData.GetClearFlag( index ) )
				{
					newNum++;
				}
			}

			_badgeSolcheWish.SetNum( newNum );
			if( newNum == 0 )
			{
				_spriteSolcheWishNormal.gameObject.SetActive( true );
				_spriteSolcheWishJoy.gameObject.SetActive( false );
				_gameObjectSolcheWishEffect.SetActive( false );
			}
			else
			{
				_spriteSolcheWishNormal.gameObject.SetActive( false );
				_spriteSolcheWishJoy.gameObject.SetActive( true );
				_gameObjectSolcheWishEffect.SetActive( true );
			}
		}

		/// <summary>
		/// プレゼント情報
		/// </summary>
		public void SetupPresentBox()
		{
			Network.RequestType reqType = Network.RequestType.PresentBox;
			if( _network.IsConnectEnd( reqType ) == false )
			{
				return;
			}

			if( _startedSetupAfterConnects[(int)reqType] == false )
			{
				_startedSetupAfterConnects[(int)reqType] = true;

				// 初期化
				_setupedAfterConnects[(int)reqType] = true;

				// プレゼントのBOXボタン
				_badgePresent.SetNum( _network.GetPresentBoxList()._presentDatas.Length );
			}
		}

		/// <summary>
		/// ラッキーボーナス情報
		/// </summary>
		public void SetupLuckyBonus()
		{
			Network.RequestType reqType = Network.RequestType.DailyLuckyBonus;
			if( _network.IsConnectEnd( reqType ) == false )
			{
				return;
			}

			if( _startedSetupAfterConnects[(int)reqType] == false )
			{
				_startedSetupAfterConnects[(int)reqType] = true;

				// 初期化
				_setupedAfterConnects[(int)reqType] = true;

				// 今日のラッキーボーナス
				uint luckyBonus = MenuData.GetMainInfo().luckyBonus;
				// Reads luckyBonus from MenuData's main info. The ID must be valid and of type
				// LuckyBonusID; otherwise entry 0 of the main program text is shown instead.
				if( Table.ConvertID.IsValid( luckyBonus ) &&
					Table.ConvertID.GetIDType( luckyBonus ) == MinoType.IDType.LuckyBonusID )
				{
					_luckyBonus.SetText( Table.LuckyBonusTable.GetText( luckyBonus ) );
				}
				else
				{
					_luckyBonus.SetText( _programTextMain.GetText( 0u, false ) );
				}
			}
		}

		/// <summary>
		/// パーティリストの情報
		/// </summary>
		public void SetupPartyList()
		{
			Network.RequestType reqType = Network.RequestType.PartyList;
			if( _network.IsConnectEnd( reqType ) == false )
			{
				return;
			}

			if( _startedSetupAfterConnects[(int)reqType] == false )
			{
				_startedSetupAfterConnects[(int)reqType] = true;

				// 初期化
				_setupedAfterConnects[(int)reqType] = true;

				// パーティ
				Game.Character[] list = _network.GetPartyList( BackupData.partyInfo.GetLastSelectPartyIndex() );
				// The loop is bounded by _characters.Length, so the list must have at least that
				// many entries. Every slot gets its index and data, including invalid ones.
				for( uint i = 0; i < _characters.Length; i++ )
				{
					Game.Character chr = list[i];
					_characters[i].SetCharaData( i, chr );
				}

				// キャラクターを走査してステータスの設定
				int attack = 0;
				int defence = 0;
				int hp = 0;
				// Totals skip slots with InvalidID. Example: two valid characters with attack 120
				// and 80 show 200.
				for( uint i = 0; i < _characters.Length; i++ )
				{
					if( list[i].charaID == Game.Defines.InvalidID )
					{
						continue;
					}

					attack += list[i].attack;
					defence+= list[i].defence;
					hp+= list[i].maxHP;
				}

				// 設定
				_labelAttack.text = attack.ToString();
				_labelDefence.text = defence.ToString();
				_labelHP.text = hp.ToString();
			}
		}

		/// <summary>
		/// プロフィール情報
		/// </summary>
		public void SetupProfile()
		{
			// Only marks the setup finished; nothing else is applied here.
			Network.RequestType reqType = Network.RequestType.Profile;
			if( _network.IsConnectEnd( reqType ) == false )
			{
				return;
			}

			if( _startedSetupAfterConnects[(int)reqType] == false )
			{
				_startedSetupAfterConnects[(int)reqType] = true;

				// 初期化
				_setupedAfterConnects[(int)reqType] = true;
			}
		}

		/// <summary>
		/// エリアリスト情報
		/// </summary>
		public void SetupAreaList()
		{
			// Only marks the setup finished; OnClickGoButton reads the area list later from
			// _network.
			Network.RequestType reqType = Network.RequestType.AreaList;
			if( _network.IsConnectEnd( reqType ) == false )
			{
				return;
			}

			if( _startedSetupAfterConnects[(int)reqType] == false )
			{
				_startedSetupAfterConnects[(int)reqType] = true;

				// 初期化
				_setupedAfterConnects[(int)reqType] = true;
			}
		}

        public override void PreDestroy()
        {
            // The indicator is torn down before the base PreDestroy runs.
            _eventIndicator.PreDestroy();
            base.PreDestroy();
        }
	}
}
