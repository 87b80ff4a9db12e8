/*
 * Runs the gacha order screen. After the gacha list arrives from the server, it orders the entries
 * by descending display priority. A coroutine then builds one GachaPackage per entry: it loads the
 * large banners from asset bundles and adds an upper-banner object once that package's atlas is
 * ready. Each frame, Update first runs UpdatePage, which animates page switches requested by the
 * upper banner's centering callbacks, and then runs the SceneStep switch for setup, fade-in and
 * ordering. Order buttons set _requestWindowType and _orderCount and move to OrderCheck, which
 * shows an error, gem-shortage or confirmation window. WindowCloseReaction then routes back to
 * Main_Wait, to the shop, or into another order check, and order details are stored in
 * PlayData.MenuData's GachaInfo.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Network;
using MinoType;


namespace OrderTopScene
{
	/// <summary>
	/// Each override of the base scene root's Awake, Start, Update and PreDestroy calls its base
	/// version.
	/// </summary>
	public class Root : Game.RootMenuSceneRoot
	{
		/// <summary>
		/// Holds the kind of order request waiting to be handled: buttons and WindowCloseReaction
		/// set it, and OrderCheck reads it. CheckTicket and ErrorTicket have their own cases there,
		/// and the other three values share the default branch.
		/// </summary>
		private enum OrderWindowType
		{
			OrderGem,				// ジェムで注文する
			OrderTicket,			// 1枚消費してチケットで注文する
			CheckTicket,			// 消費するか聞く
			ErrorTicket,			// チケット枚数が足りない
			OrderPaidGem,			// 有償ジェムで注文する
		}
		
		// 3個までなのでアニメーション生成時はループに3が作りこんでいます。
		// 増やす場合は3をMaxに書き換えてください。
		private enum PageStep
		{
			/// <summary>
			/// UpdatePage reads these steps: Slide_L and Slide_R start the old page's fade-out,
			/// Fadeout_L and Fadeout_R wait for it and then fade the new page in, and Fadein waits
			/// before returning to Wait.
			/// </summary>
			Wait,				// 待機
			Slide_L,			// スライド準備
			Fadeout_L,			// 左にスライドアウトアニメーション
			SetPage_L,			// ページ差し替え時にスライドアウトウィンド終了
			Slide_R,			// スライド準備
			Fadeout_R,			// 右にスライドアウトアニメーション
			SetPage_R,			// ページ差し替え時にスライドアウトウィンド終了
			Fadein,				// スライドインアニメーション終了
		}

		private enum SceneStep
		{
			/// <summary>
			/// This is value 0, so it is the starting value of _step; Update does nothing until the
			/// gacha-list callback moves on from it.
			/// </summary>
			StartNetwork_Wait,	// 通信待機
			TutorialNetwork_Start,
			TutorialNetwork_Wait,
			SetUpStart,			// セットアップ開始
			SetUping,			// セットアップ中
			SetUpEnd,			// セットアップ終了
			TutorialSetup,		// チュートリアルセットアップ待機
			Fadein_Start,		// フェードイン開始
			Fadein,				// フェードイン終了
			Main_Wait,			// メインループ
			OrderCheck,			// 注文した回数などの処理
			Window_Ticket,		// チケットで注文するウィンドウ
			Window_Confirmation,// 注文した後の確認ウィンドウ
			Window_LackGemNormal,		// ジェム不足ウィンドウ
			Window_LackGemPaid,			// ジェム不足ウィンドウ(有償)
			Window_LackGemKidsSupport,	// ジェム不足ウィンドウ(キッズサポ)
			Window_Error,		// エラー状態のウィンドウ
			Window_NoticeDetail,// お知らせ詳細のウィンドウ
			Window_Shop_Start,	// ショップへ遷移する处理
			Window_Shop_Wait,	// ショップへ遷移する待機状態
			Fadeout,			// フェードアウト
		}

		/// <summary>
		/// These values are cast to int and passed as the window index to
		/// _windowManager.ShowWindow.
		/// </summary>
		enum WindowIndex
		{
			Order,				// 注文
			Lack,				// ジェム不足
			Error,				// エラー
			Shop,				// ジェム購入
			NoticeDetail,		// お知らせ詳細
			LackPaidGem,		// 有償ジェム不足
		}

		#region 定数
		private const int bannerSDisplayNumMin = 3;
		#endregion 定数

		// インスペクタから使う

		// バナースクロールViewで処理するオブジェクトたち
		public GameObject _originalGameObjectBannerS;
		public GameObject _gameobjectBannerSRoot;
		public GameObject _gameObjectBannerSArrowRoot;
		/// <summary>
		/// Awake hooks onDragStarted on this scroll view; its child count and indices drive the
		/// page indices.
		/// </summary>
		public UIScrollView _scrollViewUpperBannerList;
		public UIGrid _gridUpperBannerList;
		/// <summary>
		/// SetUpperBanner calls SortBasedOnScrollMovement on this before reading children by index.
		/// </summary>
		public UIWrapContent _wrapContentUpperBannerList;
		public UICenterOnChild _centerUpperBannerList;		// CenterOnChildスクリプトからコピーして処理を書いてます。
		public GameObject _tweenerBannerList;				// ドラッグ後の動きで使うTween
		public BoxCollider _colliderBannerScroll;			// ScrollViewにあるColliderを一時的にオフにする

		/// <summary>
		/// _gameObjectIndicatorOff is a template cloned once per package under _gridIndicator, and
		/// _gameObjectIndicatorOn is moved onto the clone for the current page.
		/// </summary>
		public UIGrid _gridIndicator;
		public GameObject _gameObjectIndicatorOff;
		public GameObject _gameObjectIndicatorOn;

		/// <summary>
		/// Indexed by (int)GachaType, one page per type; SetPage and UnenableColliderPage walk
		/// indices 0 to 2, so this needs at least three entries.
		/// </summary>
		public GachaPage[] _GachaPage;
		/// <summary>
		/// Indexed by (int)GachaType like _GachaPage; UpdatePage plays the slide clips on these.
		/// </summary>
		public Animator[] _animatorPage;
	
		/// <summary>
		/// Shows the order, error, shortage, shop and notice windows by WindowIndex.
		/// </summary>
		public Evlalin.WindowManager _windowManager;
		[SerializeField]
		private Evlalin.WindowManager _balloonManager;

		/// <summary>
		/// Loaded and set up only when _tutorialMode is not Max.
		/// </summary>
		public Tutorial _tutorialContloller;

		[SerializeField]
		private GameObject _bannerContainer;
		/// <summary>
		/// Given to each banner character through GachaBannerBase.Option in MakeGachaPackage.
		/// </summary>
		public GameObject _prefubStarLL;
		// ガチャテキスト
		public Evlalin.ProgramText _programTextErrorCommon;
		/// <summary>
		/// Passed to order confirmation windows through SetProgramText.
		/// </summary>
		public Evlalin.ProgramText _programTextRoot;

		// インスペクタから使う終わり
		private SceneStep _step;
		/// <summary>
		/// Decides which branch OrderCheck takes on the next Update.
		/// </summary>
		private OrderWindowType _requestWindowType;
		/// <summary>
		/// 1 or 10 from the gem buttons, 1 from the paid-gem and single-ticket paths, or the count
		/// a ticket window returns through WindowCloseReaction.
		/// </summary>
		private int _orderCount;
		/// <summary>
		/// Stays null until MakeGachaPackage finishes, which is why UpdatePage returns early before
		/// that.
		/// </summary>
		private GachaPackage[] _gachaPackages;
		/// <summary>
		/// Raw child indices in the upper-banner grid; they can exceed the package count once
		/// banners are duplicated, so they go through GetIndexForSetting before indexing packages.
		/// </summary>
		private int _pageIndexNow;
		private int _pageIndexBefore;
		/// <summary>
		/// Slide direction for the next centering: the arrow buttons and the DragDirection methods
		/// set it, OnCenterCallback turns it into _pageStep, and the slide steps reset it to Wait.
		/// </summary>
		private PageStep _stepReserve = PageStep.Slide_L;
		private PageStep _pageStep;
		private GameObject[] _gameObjectIndicatorOffs;
		/// <summary>
		/// Max means no tutorial; Awake picks GachaBefore or GachaAfter.
		/// </summary>
		private Tutorial.Mode _tutorialMode = Tutorial.Mode.Max;
		/// <summary>
		/// Server gacha entries after sorting by descending _displayPriority.
		/// </summary>
		private Game.GameNetworkCommand.ResponseUserGachaListGachaData[] _networkGachaDatas;
		/// <summary>
		/// Handoff to TextureLoadBannerCallBack, which reads these two fields instead of taking a
		/// package, so they must be set before every call.
		/// </summary>
		private GachaPackage _makingPackage;
		private int _makingindex;

		private Evlalin.BundleTween _bundleTweenBannerList;
		private GameObject _currentUpperBanner;						// _scrollViewUpperBannerListの現在到達してるオブジェクト
		/// <summary>
		/// Set when a drag starts and cleared after the swipe SE plays, so arrow-button centering
		/// plays no sound.
		/// </summary>
		private bool _isPlaySlideSE;

		/// <summary>
		/// An empty label turns off the swipe sound in OnCenterCallback.
		/// </summary>
		public string _seLabelSwipe = string.Empty;

		/// <summary>
		/// When true, MakeGachaPackage shows only the tutorial gacha during a tutorial and hides it
		/// otherwise.
		/// </summary>
		private bool _haveTutorialGacha;
		
		private bool IsTutorial()
		{
			// Max is the no-tutorial marker set at field initialization.
			return ( _tutorialMode != Tutorial.Mode.Max );
		}


		//---------------------------------------------------------------------
		// シーン構築に使う処理
		//---------------------------------------------------------------------
		protected override void Awake()
		{
			// Base setup runs first, then the event hooks are attached.
			base.Awake();

			// scrollViewのドラッグ開始した時のイベント
			_scrollViewUpperBannerList.onDragStarted += OnDragStarted;

			// onCenter はCenterOnChildスクリプトからコピーして処理を書いてます。
			_centerUpperBannerList.onCenter += OnCenterCallback;
			// Removed again in PreDestroy.
			_centerUpperBannerList.onFinished += OnFinishedCallback;

			// ドラッグ後の動きで使うTween
			_bundleTweenBannerList = new Evlalin.BundleTween( _tweenerBannerList );

			// Both managers must be initialized before MakeGachaPackage gives _balloonManager to
			// banner characters.
			_windowManager.Initialize( null );
			_balloonManager.Initialize( null );

			// The progress flag carries the first-gacha tutorial across visits: it is set on the
			// first visit, and the next visit after the first tutorial ends sees it, runs
			// GachaAfter and clears it.
			PlayData.MenuData.ProgressInfo progressInfo = PlayData.MenuData.GetProgressInfo();
			// While the first tutorial is unfinished, every visit runs GachaBefore.
			if ( !Backup.BackupData.GetUserInfo().IsTutorialEnd( TutorialType.First ) )
			{
				_tutorialMode = Tutorial.Mode.GachaBefore;
				progressInfo.isFirstGachaTutorial = true;
			}
			else if ( progressInfo.isFirstGachaTutorial )
			{
				//押すとボタンチュートリアルが終わる
				_tutorialMode = Tutorial.Mode.GachaAfter;
				// Cleared here so GachaAfter runs only once.
				progressInfo.isFirstGachaTutorial = false;
			}

			// progressInfo is written back only here, and both branches that change it also set a
			// tutorial mode.
			if ( _tutorialMode != Tutorial.Mode.Max )
			{
				_tutorialContloller.LoadScene( true, (int)_tutorialMode );
				PlayData.MenuData.SetProgressInfo( progressInfo );
			}

		}

		protected override void Start()
		{
			base.Start();
			// _step stays at StartNetwork_Wait until ResponseGetGachaListCallback sets the next
			// step.
			Game.GameNetworkRequestSet.GetGachaList( ResponseGetGachaListCallback );
		}

		/// <summary>
		/// Copies the entries into _networkGachaDatas by descending priority, with equal priorities
		/// keeping server order. Each pass finds the largest priority below the previous one and
		/// copies every entry with it. For priorities [2,5,2,7] the passes take 7 (index 3), then 5
		/// (index 1), then 2 (indices 0 and 2), giving 3,1,0,2.
		/// </summary>
		public void ResponseGetGachaListCallback(Game.GameNetworkCommand.ResponseUserGachaList gachaList)
		{

			_networkGachaDatas = new Game.GameNetworkCommand.ResponseUserGachaListGachaData[gachaList._gachaDatas.Length];

			// gachaDatasはgachaType順にソートされている。処理を行っていく
			// gachaTypeは0から1ずつ増えていく数字なので大きい数字から小さい数字になるように処理をする
			// gachaDatasは取得したい大きい値数が1列になって入っている配列。
			// この場合はdisplayPriorityが取得したい値。

			// ★書式の説明
			// maxData	：今回の取得したい値の上限
			// maxNowData	：今回の取得した一番大きい値
			// data.	：gachaData
			int maxData = int.MaxValue;
			// dataCount only rises when an entry is copied, so the outer loop ends only after
			// every slot is filled. Any priority can become maxNowData, so each pass copies at
			// least one entry.
			int dataCount = 0;

			// 頭から処理をしていくので繰り返す。
			// gachaList._gachaDatas.Length分ループして_networkGachaDatasが埋まっていくので
			// それより上に処理が行くことはない。
			while ( dataCount < _networkGachaDatas.Length )
			{
				// Starting at int.MinValue means any priority can be chosen as this pass's
				// maximum.
				int maxNowData = int.MinValue;
				
				// この段階でmaxNowDataが今回の最大値
				for ( int dataIndex = 0; dataIndex < gachaList._gachaDatas.Length; dataIndex++)
				{
					// The strict "< maxData" leaves out priorities copied in earlier passes.
					int gachaPriority = gachaList._gachaDatas[ dataIndex]._displayPriority.value;
					if ( gachaPriority > maxNowData && gachaPriority < maxData )
					{
						maxNowData = gachaPriority;
					}
				}

				// 現在のmaxData以下になるまでループして_networkGachaDatasに指値していく。
				for (int dataIndex = 0; dataIndex < gachaList._gachaDatas.Length; dataIndex++)
				{
					int gachaPriority = gachaList._gachaDatas[ dataIndex]._displayPriority.value;
					// The dataCount guard stops writing past the array once it is full.
					if ( gachaPriority == maxNowData && dataCount < _networkGachaDatas.Length )
					{
						_networkGachaDatas[ dataCount] = gachaList._gachaDatas[ dataIndex];
						dataCount++;
					}
				}
				// 一つ下の値へ。
				maxData = maxNowData;
			}
			// _networkGachaDataが必要。
			// データ検索の関係でこちらでデータ保存
			_haveTutorialGacha = false;
			// Marks whether the tutorial gacha is in the list, which MakeGachaPackage uses for
			// filtering.
			foreach (Game.GameNetworkCommand.ResponseUserGachaListGachaData info in _networkGachaDatas)
			{
				if (info._gachaID.value == Game.Defines.GachaIDTutorial)
				{
					_haveTutorialGacha = true;
				}
			}

			PlayData.MenuData.GachaInfo gachaInfo = PlayData.MenuData.GetGachaInfo();
			// Uses the list as received from the server together with the current server time.
			gachaInfo.SetOpenGacha( gachaList, Game.GameNetworkManager.GetNowTime() );
			PlayData.MenuData.SetGachaInfo( gachaInfo );

			// GachaBefore first reports tutorial progress; other modes go straight to setup.
			if ( _tutorialMode == Tutorial.Mode.GachaBefore )
			{
				_step = SceneStep.TutorialNetwork_Start;
			}
			else
			{
				_step = SceneStep.SetUpStart;
			}
		}

		protected override void Update()
		{
			// UpdatePage runs before the scene switch every frame, so page slides keep animating
			// while order windows are open.
			base.Update();
			UpdatePage();
			switch ( _step )
			{
				// ネットワーク待機
				case SceneStep.StartNetwork_Wait:
					break;

				case SceneStep.TutorialNetwork_Start:
					// チュートリアル処理
					Network.NetworkCommand.RequestUserTutorialProgressUpdate req = new Network.NetworkCommand.RequestUserTutorialProgressUpdate();
					// チュートリアル最終番号を15と仮定して記載
					req.tutorialProgress = 15;
					// The callback moves _step to SetUpStart whatever its result.
					Game.GameNetworkRequestSet.SetTutorialProgress( ResponseSetTutorialProgressIsSuccessCallback, req );
					_step = SceneStep.TutorialNetwork_Wait;
					break;

				// チュートリアルネットワーク待機
				case SceneStep.TutorialNetwork_Wait:
					break;
				// セットアップ開始
				case SceneStep.SetUpStart:
					// Set before StartCoroutine because the coroutine runs at once up to its first
					// yield; with no entries it sets SetUpEnd before yielding, and a later
					// assignment would overwrite that.
					_step = SceneStep.SetUping;
					// Makes the first UpdatePage slide, if any, start from page 0.
					_pageIndexBefore = 0;
					StartCoroutine( MakeGachaPackage() );
					break;

				// セットアップ中
				case SceneStep.SetUping:
					// なにもしない。SetUpping中
					break;

				// セットアップ終了
				case SceneStep.SetUpEnd:
					// 初期表示するページを決める
					SetStartIndex();

					// 終わったらアッパーバナーに初期表示するページを渡す
					SetUpperBanner();
					
					// アッパーバナーで移動すると表示するページが決まるのでこのタイミングで2回目の処理
					SetPage( GetIndexForSetting( _pageIndexNow ) );

					// 見えている現在のガチャページのUIColliderを有効にする
					EnableColliderPage( GetIndexForSetting( _pageIndexNow ) );

					// フェードインに移動する
					if (IsTutorial())
					{
						// Waits for the tutorial setup before fading in.
						_step = SceneStep.TutorialSetup;
						//チュートリアル中はバナースクロールを一時的に禁止
						_colliderBannerScroll.enabled = false;
					}
					else
					{
						_step = SceneStep.Fadein_Start;
					}
					break;

				case SceneStep.TutorialSetup:
					// Polled each frame until Setup returns true; returning here is safe because
					// nothing follows the switch.
					if( _tutorialContloller.Setup( true ) == false ) return;
					_step = SceneStep.Fadein_Start;
					break;

				// フェードイン開始
				case SceneStep.Fadein_Start:
					// Fade-in starts only after the pages and the upper banner are positioned.
					Evlalin.SceneManager.GetInstance().SetSceneFadeInStart();
					_step = SceneStep.Fadein;
					break;

				// フェードイン中
				case SceneStep.Fadein:
					// Main handling starts only once the scene fade is finished.
					if( Evlalin.SceneManager.GetInstance().IsSceneChangeFade() == true ) return;

					// Lets the root menu refresh the gem counts shown on the pages when its
					// windows close.
					Game.RootMenu.GetInstance().SetWindowCloseDelegate( WindowCloseDelegateWindowCloseAction );
					
					// 持ちジェムにバルーンを表示するので、ページ側の処理を呼ぶ
					foreach (GachaPage page in _GachaPage)
					{
						page.ShowPaidGemBalloon();
					}
					// _pageIndexNow comes from SetStartIndex here, so it is already a package
					// index.
					PlayBanerLBonusPP(_pageIndexNow);
					if ( IsTutorial() )
					{
						_tutorialContloller.StartTutorial();
						if (_tutorialMode == Tutorial.Mode.GachaAfter)
						{
							// 階層のボタンを押したら消えるチュートリアル
							Game.RootMenu.GetInstance().SetDownButtonCoroutine( RootMenuDownButtonCoroutine );
						}

					}
					else
					{
						// The date-change window appears only outside the tutorial.
						Game.GameNetworkManager.ShowDateChangeWindow();
					}
					_step = SceneStep.Main_Wait;
					break;

				// メインループ
				case SceneStep.Main_Wait:
					break;

				// 注文の処理チェック
				case SceneStep.OrderCheck:
					// Uses the page currently shown and pauses its banner animation while a window
					// is open; WindowCloseReactionReturnToMainWait starts it again.
					GachaPackage package = _gachaPackages[ GetIndexForSetting( _pageIndexNow)];
					_GachaPage[(int)package.type].SetBannerAnime( false);
					switch ( _requestWindowType)
					{
						// チケットの枚数が足りなかった。
						case OrderWindowType.ErrorTicket:
							// Reached when the ticket button found zero tickets; closing this goes
							// back to Main_Wait.
							Game.Prefab.WindowErrorCommon errorWindow = (Game.Prefab.WindowErrorCommon)_windowManager.ShowWindow( (int)WindowIndex.Error);
							errorWindow.SetWindowParamater( _programTextErrorCommon.GetText( 32), _programTextErrorCommon.GetText( 33), Game.Prefab.WindowErrorCommon.WindowType.OK);
							_step = SceneStep.Window_Error;
							break;

						// チケットをつかって注文するウィンドウを表示
						case OrderWindowType.CheckTicket:
							// More than one ticket: the window shows the owned count, and its
							// close result returns through WindowCloseReaction as an OrderTicket
							// check with that count.
							Game.Prefab.WindowOrderConfirmation confirmTicket = (Game.Prefab.WindowOrderConfirmation)_windowManager.ShowWindow( (int)WindowIndex.Order);
							confirmTicket.SetProgramText( _programTextRoot);
							confirmTicket.SetConfirmationParameter(
								ConvertGachaType4Window( package.type),
								package.gachaID,
								package.atlasBanner,
								package.spriteNameBannerM,
								package.GetHaveNumUseGoods()
							);
							_step = SceneStep.Window_Ticket;
							break;

						// 持っているマイキャラ＋注文した数が所持できる限界数を超えたらエラーが出る
						default:
							// This capacity check covers ticket, paid-gem and gem orders alike;
							// holding HoldingMyCharaMax - 5 characters fails a 10-order but passes
							// a 1-order.
							if ( Backup.BackupData.myCharaInfo.GetMyCharaNum() + _orderCount > Game.Defines.HoldingMyCharaMax)
							{
								Game.Prefab.WindowErrorCommon maxCharaWindow = (Game.Prefab.WindowErrorCommon)_windowManager.ShowWindow( (int)WindowIndex.Error);
								maxCharaWindow.SetWindowParamater( _programTextErrorCommon.GetText( 30), string.Format( _programTextErrorCommon.GetText( 31), Game.Defines.HoldingMyCharaMax), Game.Prefab.WindowErrorCommon.WindowType.OK);
				_step = SceneStep.Window_Error;
			}
							// ティケット注文
							else if ( _requestWindowType == OrderWindowType.OrderTicket)
							{
								//↓ガチャストッパーカウント
								SetGachaStopperCount(package);
								//
								Game.Prefab.WindowOrderConfirmation confirmationTicket = (Game.Prefab.WindowOrderConfirmation)_windowManager.ShowWindow( (int)WindowIndex.Order);
								confirmationTicket.SetProgramText( _programTextRoot);
								// The order count is passed twice, as the consumed and the ordered
								// amount.
								confirmationTicket.SetTicketCompleteParameter(
									ConvertGachaType4Window( package.type),
									package.gachaID,
									package.atlasBanner,
									package.spriteNameBannerM,
									package.useGoodsID,
									package.GetHaveNumUseGoods(),
									_orderCount,
									_orderCount
								);

								// Records the order as a ticket order in PlayData's GachaInfo.
								SetCurrentGachaPlayDataForTicket( package, _orderCount);

				_step = SceneStep.Window_Confirmation;
			}
							// 有償ジェム注文
							else if ( _requestWindowType == OrderWindowType.OrderPaidGem)
							{
								// Paid-gem orders go through their own price, shortage and
								// confirmation path.
								OrderCheckPaidGemSetting(package);
							}
							// ジェム注文
							else
							{
								bool isLimit10 = false;
								
								int consumeGem;
								int haveGem = PlayData.MenuData.userPropertyInfo.GetGem();
								// A 10-order uses the package's ten-price and its daily-limit
								// flag; any other count multiplies the single price, so with a
								// single price of 50 a 1-order costs 50.
								if( _orderCount == 10)
								{
									consumeGem = package.GetPriceTen();
									isLimit10 = package.isSaleLimitTen();
								}
								else
								{
									consumeGem = package.GetPriceOne() * _orderCount;
								}

								// チュートリアルの時は所持ジェムを消費ジェムと同じ値にしておく。
								if ( _tutorialMode == Tutorial.Mode.GachaBefore)
								{
									// In GachaBefore the tutorial advances and the owned gems are
									// set equal to the cost, so the shortage check always passes
									// and the confirmation opens.
									_tutorialContloller.AdvanceStep();
									haveGem = consumeGem;
								}

								// ここで判定する
								if ( haveGem < consumeGem)
								{
									// キッズだった場合
									if ( PlayData.MenuData.userPropertyInfo.IsKeds())
									{
										Game.Prefab.WindowErrorCommon errorKidsWindow = (Game.Prefab.WindowErrorCommon)_windowManager.ShowWindow( (int)WindowIndex.Error);
										errorKidsWindow.SetWindowParamater( _programTextErrorCommon.GetText( 22), _programTextErrorCommon.GetText( 23), Game.Prefab.WindowErrorCommon.WindowType.OK);
										_step = SceneStep.Window_LackGemKidsSupport;
					}
					// キッズじゃなかった場合
					else
					{
										Game.Prefab.WindowLackGem lackWindow = (Game.Prefab.WindowLackGem)_windowManager.ShowWindow( (int)WindowIndex.Lack);
										lackWindow.SetParameter( consumeGem, haveGem);
										_step = SceneStep.Window_LackGemNormal;
									}
								}
								// 持っているGemが足りている場合
								else
							{
									// Enough gems: stopper data is saved, then the completion
									// window opens.
									SetGachaStopperCount(package);
									Game.Prefab.WindowOrderConfirmation confirmationGem = (Game.Prefab.WindowOrderConfirmation)_windowManager.ShowWindow( (int)WindowIndex.Order);
									confirmationGem.SetProgramText( _programTextRoot);
									confirmationGem.SetGemCompleteParameter(
										ConvertGachaType4Window( package.type),
										package.gachaID,
										package.atlasBanner,
										package.spriteNameBannerM,
										haveGem,
										consumeGem,
										_orderCount,
										false,
										isLimit10
									);

									// Not recorded for Premium packages; see
									// SetCurrentGachaPlayDataForGem.
									SetCurrentGachaPlayDataForGem(package, _orderCount, false, isLimit10 );
									// チュートリアルの時はウィンドウにチュートリアルを渡す
									if ( _tutorialMode == Tutorial.Mode.GachaBefore)
									{
										// Gives the tutorial controller to the window so the
										// tutorial can continue inside it.
										confirmationGem.SetTutorial( _tutorialContloller);
									}

									_step = SceneStep.Window_Confirmation;
								}
							}
							break;
					}
					break;

				// チケットで注文するウィンドウ
				case SceneStep.Window_Ticket:
					break;

				// 注文したあとの確認ウィンドウ
				case SceneStep.Window_Confirmation:
					break;

				// ジェム不足の、ショップに飛ばす処理
				case SceneStep.Window_LackGemNormal:
				case SceneStep.Window_LackGemPaid:
					break;

				// ジェム不足で終わる処理
				case SceneStep.Window_LackGemKidsSupport:
					break;

				// エラーウィンドウ
				case SceneStep.Window_Error:
					break;

				// ショップに飛ぶ処理
				case SceneStep.Window_Shop_Start:
					// Opened one frame after a shortage window closes with result 1.
					_windowManager.ShowWindow( (int)WindowIndex.Shop);
					_step = SceneStep.Window_Shop_Wait;
					break;

				// ショップの待機
				case SceneStep.Window_Shop_Wait:
					break;

				// お知らせ詳細のウィンドウ
				case SceneStep.Window_NoticeDetail:
					break;

				default:
					break;
			}
		}
		// ウィンドウを閉じた後メイン待機に戻る処理をまとめた
		private void WindowCloseReactionReturnToMainWait(GachaPackage package)
		{
			// バナーアニメーションを再開する
			_GachaPage[(int)package.type].SetBannerAnime( true);
			// Clears any current-gacha record saved for the order, so a cancelled or finished
			// order does not set the next start page.
			PlayData.MenuData.GachaInfo gachaInfo = PlayData.MenuData.GetGachaInfo();
			gachaInfo.ResetCurrentGacha();
			PlayData.MenuData.SetGachaInfo( gachaInfo );
			_step = SceneStep.Main_Wait;
		}

		public void WindowCloseReaction( int orderCount)
		{
			// Called when a window closes, with orderCount meaning a ticket count after the ticket
			// window and a choice after shortage windows; 0 cancels.
			GachaPackage package = _gachaPackages[ GetIndexForSetting( _pageIndexNow)];
			// Checked before the zero test so that after the shop, whatever the result, gem counts
			// refresh and the scene returns to Main_Wait.
			if ( _step == SceneStep.Window_Shop_Wait)
			{
				WindowCloseDelegateWindowCloseAction();
				WindowCloseReactionReturnToMainWait(package);
				return;
			}
			if ( orderCount == 0)
			{
				WindowCloseReactionReturnToMainWait(package);
				return;
			}

			switch ( _step)
			{
				case SceneStep.Window_Ticket:
					// The ticket window's count becomes a direct ticket order, which goes through
					// the capacity check on the next Update.
					_requestWindowType = OrderWindowType.OrderTicket;
					_orderCount = orderCount;
					_step = SceneStep.OrderCheck;
					break;

				case SceneStep.Window_Confirmation:
					WindowCloseReactionReturnToMainWait(package);
					break;

				case SceneStep.Window_LackGemNormal:
					// Result 1 opens the shop; any other non-zero result goes back to Main_Wait.
					if ( orderCount == 1)
					{
						_step = SceneStep.Window_Shop_Start;
					}
					else
					{
						WindowCloseReactionReturnToMainWait(package);
					}
					break;
				case SceneStep.Window_LackGemPaid:
					if(orderCount == 1)
			{
						_step = SceneStep.Window_Shop_Start;
					}
					else
					{
						WindowCloseReactionReturnToMainWait(package);
					}
					break;

				case SceneStep.Window_LackGemKidsSupport:
				case SceneStep.Window_Error:
				case SceneStep.Window_NoticeDetail:
					WindowCloseReactionReturnToMainWait(package);
					break;
			}
		}

		// バナーの矢印を押したとき
		public void OnClickButtonBannerArrowL()
		{
			// The left arrow centers the previous child and reserves Slide_R, so pages move right.
			_stepReserve = PageStep.Slide_R;

			List<Transform> childList = _gridUpperBannerList.GetChildList();
			int current = childList.IndexOf(_currentUpperBanner.transform) - 1;

			// Wraps around: with 4 children and the first centered, -1 becomes 3.
			if (current < 0)
			{
				current = childList.Count - 1;
			}

			// CenterOn leads to OnCenterCallback, which starts the page slide.
			_centerUpperBannerList.CenterOn(childList[current]);

			// Scrollのうごきを止める
			_tweenerBannerList.SetActive(false);
			// The auto-scroll tween is stopped so it cannot fight the manual move;
			// OnFinishedCallback restarts it.
			_bundleTweenBannerList.Stop( 0.0f);
		}

		public void OnClickButtonBannerArrowR()
		{
			// The right arrow centers the next child and reserves Slide_L.
			_stepReserve = PageStep.Slide_L;

			List<Transform> childList = _gridUpperBannerList.GetChildList();
			int current = childList.IndexOf( _currentUpperBanner.transform) + 1;

			// Wraps around: with 4 children and the last centered, 4 becomes 0.
			if ( current == childList.Count)
			{
				current = 0;
			}

			_centerUpperBannerList.CenterOn( childList[ current]);

			// Scrollのうごきを止める
			_tweenerBannerList.SetActive(false);
			_bundleTweenBannerList.Stop( 0.0f);
		}

		// 中央オブジェクトが変わった直後で制御の都合上動く前の方向に引っ張られたとき用
		public void DragDirectionLeft()
		{
			// Sets only the reserved direction used by the next OnCenterCallback.
			_stepReserve = PageStep.Slide_L;
		}
		public void DragDirectionRight()
		{
			_stepReserve = PageStep.Slide_R;
		}
		public void OnDragStarted()
		{
			// Arms the swipe SE for the next centering and stops the auto-scroll tween during the
			// drag.
			_isPlaySlideSE = true;
			_tweenerBannerList.SetActive( false);
			_bundleTweenBannerList.Stop( 0.0f);
		}

		// centerOnChildスクリプトのCenterContainerメソッドから最後にこのメソッドを呼んでもらってる
		// UpdateページをするためにPageStepを変える
		public void OnCenterCallback( GameObject centeredObject)
		{
			// すでに計算されたオブジェクトなら処理をしない
			if ( _currentUpperBanner == centeredObject)
			{
				// Re-centering the same object would otherwise restart the slide animation.
				return;
			}

			// アッパーバナーをスワイプしたら効果音
			if ( _isPlaySlideSE && _seLabelSwipe.Length > 0)
			{
				// Plays at most once per drag, because the flag is cleared here.
				Evlalin.SoundManager.PlaySE( _seLabelSwipe);
				_isPlaySlideSE = false;
			}

			_currentUpperBanner = centeredObject;

			// 現在のindexと一つ前のindexを持つ
			_pageIndexBefore = _pageIndexNow;
			List<Transform> childList = _gridUpperBannerList.GetChildList();
			// Raw child index; it can be past the package count when banners were duplicated.
			_pageIndexNow = childList.IndexOf( _currentUpperBanner.transform);

			// Any reserve other than Slide_L, including Wait, slides to the right.
			if( _stepReserve == PageStep.Slide_L)
			{
				_pageStep = PageStep.Slide_L;
			}
			else
			{
				_pageStep = PageStep.Slide_R;
			}

			// The indicator follows the package index, not the duplicated child index.
			UpdateIndicator( GetIndexForSetting( _pageIndexNow));
		}

		// _centerUpperBannerListが終わってから呼ばれる
		public void OnFinishedCallback()
		{
			// Tweenの動きを再開
			_tweenerBannerList.SetActive( true);
			// Restarts the auto-scroll stopped by a drag or an arrow press.
			_bundleTweenBannerList.Play();
		}

		//---------------------------------------------------------------------
		// ボタンからCallbackで呼ぶ処理
		//---------------------------------------------------------------------
		/// <summary>
		/// ボタンからCallbackで呼ぶ処理 ジェム注文
		/// </summary>
		public void OnClickButtonOrderOne()
		{
			// Handled by OrderCheck on the next Update.
			_requestWindowType = OrderWindowType.OrderGem;
			_orderCount = 1;
			_step = SceneStep.OrderCheck;
		}

		/// <summary>
		/// ボタンからCallbackで呼ぶ処理 ジェム10連注文
		/// </summary>
		public void OnClickButtonOrderTen()
		{
			_requestWindowType = OrderWindowType.OrderGem;
			_orderCount = 10;
			_step = SceneStep.OrderCheck;
		}

		/// <summary>
		/// ボタンからCallbackで呼ぶ処理 アイテム注文
		/// </summary>
		public void OnClickButtonOrderTicket()
		{
			// 0 tickets gives an error, exactly 1 orders one directly, and more opens the
			// ticket-count window.
			int haveGoods = _gachaPackages[ GetIndexForSetting( _pageIndexNow)].GetHaveNumUseGoods();
			if ( haveGoods == 0)
			{
				_requestWindowType = OrderWindowType.ErrorTicket;
			}
			else
			if( haveGoods == 1)
			{
				_requestWindowType = OrderWindowType.OrderTicket;
				_orderCount = 1;
			}
			else
			{
				_requestWindowType = OrderWindowType.CheckTicket;
			}
			_step = SceneStep.OrderCheck;
		}

		// 注文ページだとDBに接続する前なので必要な情報を渡してくる
		public void ButtonReactionInfo( uint gachaID)
		{
			uint bannerID;
			// Gachas with no banner-table entry, or with notice ID 0, do nothing on click.
			if( Table.BannerTable.GetIDByRelationID( gachaID, out bannerID) == false ) return;

			int noticeID = Table.BannerTable.GetBridgeNoticeID( bannerID);
			// お知らせ画像が指定されてない場合クリックしない
			if( noticeID == 0 ) return;

			// The notice opens over the page with its banner animation paused; closing it returns
			// to Main_Wait.
			Game.Prefab.WindowNoticeDetail noticeWindow = (Game.Prefab.WindowNoticeDetail)_windowManager.ShowWindow( (int)WindowIndex.NoticeDetail);
			noticeWindow.SetInfoParameter( noticeID, 0, false);
			GachaPackage package = _gachaPackages[ GetIndexForSetting( _pageIndexNow)];
			_GachaPage[(int)package.type].SetBannerAnime( false);
			_step = SceneStep.Window_NoticeDetail;
        }

		//---------------------------------------------------------------------
		// サーバーから受け取ったガチャの情報を表示できる状態にして保持
		// それを適用してバナーを生成↓
		//---------------------------------------------------------------------

		// coroutine can be used only in RootMenuScene
		private IEnumerator MakeGachaPackage()
		{
			// バナーの枚数の最大値を出すのに使う
			int bannerNumMax = 0;

			// Index of each package in build order, stored on its upper banner through SetPackage.
			int packageindex = 0;

			List<GachaPackage> listGachaPackage = new List<GachaPackage>();

			// 残りストッパー数取得するのに必要
			DateTime nowDateTime = Game.GameNetworkManager.GetNowTime();
			PlayData.MenuData.GachaInfo playDataInfo = PlayData.MenuData.GetGachaInfo();

			
			// ガチャの情報の数だけループで回す
			GachaBannerBase.Option option = new GachaBannerBase.Option();
			option._prefubStarLL = _prefubStarLL;

			foreach ( Game.GameNetworkCommand.ResponseUserGachaListGachaData gachaInfo in _networkGachaDatas)
			{
				// If no tutorial gacha exists, every entry is kept.
				if ( _haveTutorialGacha)
				{
					if ( IsTutorial())
					{
						if ( gachaInfo._gachaID.value != Game.Defines.GachaIDTutorial) continue;
					}
					else
					{
						if ( gachaInfo._gachaID.value == Game.Defines.GachaIDTutorial) continue;
					}
				}
				// あとで読み込みでのアセットバンドルアンロードのためのリスト　次の段で使う
				List<string> bannerPath = new List<string>();

				// Separate from bannerIndex because slot 0 is the base banner and uses no
				// character ID.
				int characterIndex = 0;

				// gachaPackageの初期化
				GachaPackage addPackage = new GachaPackage();

				// ガチャの情報からgachaPackageに値を代入する
				addPackage.gachaID = gachaInfo._gachaID.value;
				addPackage.useGoodsID = gachaInfo._goodsID.value;
				// gachaタイプの指定
				switch ( (MinoType.GachaType)gachaInfo._gachaType.value)
				{
					case MinoType.GachaType.Event:
						addPackage.type = GachaType.Event;
						break;
					case MinoType.GachaType.Standard:
						addPackage.type = GachaType.Star;
						break;
					case MinoType.GachaType.Premium:
						addPackage.type = GachaType.Premium;
						break;
				}

				// 昇格中かいなか
				addPackage.isPowerup = false;

				// ガチャ一度見てみたかをチェックし反映↓
				addPackage.isNew = Backup.BackupData.recordInfo.IsGetGachaID( addPackage.gachaID) ? false : true;
				
				// ガチャは何時までか(星ガチャに必要)
				addPackage.dataGachaEnd = gachaInfo._endTime;

				// 値段、ガチャ残り時間、ガチャストッパー読む。
				addPackage.priceNormalOne = gachaInfo._singleNormalPrice.value;
				addPackage.priceNormalTen = gachaInfo._multiNormalPrice.value;
				addPackage.priceNormalPaidGem = gachaInfo._paidLimitedNormalPrice.value;
				addPackage.priceSaleOne = gachaInfo._singleSalePrice.value;
				addPackage.priceSaleTen = gachaInfo._multiSalePrice.value;
				// デイリー限定価格を表示するかどうか
				if( playDataInfo.IsShowDailyLimitedGacha( addPackage.gachaID ) )
				{
					addPackage.priceSaleLimitTen = gachaInfo._dailyLimitedPrice.value;
				}
				else
				{
					addPackage.priceSaleLimitTen = addPackage.priceNormalTen;
				}
				addPackage.isEnableSaleLimitTen = playDataInfo.IsEnableDailyLimitedGacha(addPackage.gachaID,nowDateTime);
				
				addPackage.priceSalePaidGem = gachaInfo._paidLimitedSalePrice.value;
				addPackage.dataSaleEnd = gachaInfo._discountEndTime;
				addPackage.dataSaleLimitTenEnd = gachaInfo._dailyLimitedEndTime;
				
				// ガチャストッパー情報
				addPackage.stopperNowCount = gachaInfo._stopperCount.value;
				addPackage.stopperLimitCount = gachaInfo._stopperValue.value;
				
				// 単発・10連特典の加護ポイントがあるか(値が0じゃなかったらある)
				addPackage.isSingleBonusPP = ( gachaInfo._singleBonusPremiumPoint.value == 0 ) ? false: true;
				addPackage.isMultiBonusPP = ( gachaInfo._multiBonusPremiumPoint.value == 0 ) ? false: true;
				
				// バナーの数をカウント(有効なCharaIDが続く間だけ数える)

				int bannerNum = 1;
				for ( int bannerIndex = 0; bannerIndex < gachaInfo._bannerCharaIDs.Length; bannerIndex++)
				{
					if ( !Table.ConvertID.IsValid( gachaInfo._bannerCharaIDs[ bannerIndex].value) )
					{
						break;
					}
					bannerNum ++;
				}
				
				// 配列をバナーの数で初期化する
				addPackage.gameObjectBannerLs = new GameObject[ bannerNum];
				addPackage.gachaBannerCharacters = new GachaBannerCharacter[bannerNum];

				// バナーの枚数のチェック
				bannerNumMax = Mathf.Max( bannerNumMax, bannerNum);

				// アセットバンドルを読み込んでいく。
				for ( int bannerIndex = 0; bannerIndex < bannerNum; bannerIndex++ )
				{
					GameObject prefabBannarL = null;

					// Formatted with "D2", so slot 0 loads file number 01.
					int prefabNum = bannerIndex + 1; // 序数で使うから0からではなく1から始まる

					// バナーテーブルIDを使ってバナーファイル名を取得する
					uint bannerID;
					if ( Table.BannerTable.GetIDByRelationID( addPackage.gachaID, out bannerID))
					{
						uint bannerGraphicID = Table.BannerTable.GetBannerGraphicID( bannerID);
						string errorAssetBundle = null;
						string fileName = Table.ConvertID.ToString( bannerGraphicID) + "_Gacha_L_" + prefabNum.ToString( "D2");

						// _Gacha_L_＊＊で分けることにする
						string path = "Assets/Resources/Prefab/Banner/Gacha/" + Table.ConvertID.ToString( bannerGraphicID) + "/" + fileName;
						
						// The bundle path is lowercased, and the asset is loaded by its lowercase
						// file name.
						path = path.ToLower();
						errorAssetBundle = null;
						// If no bundle has this path, the prefab stays null and the slot stays
						// empty.
						if ( Evlalin.AssetBundleManager.ContainsAssetBundle(path))
						{
							Evlalin.AssetBundleManager.StartLoadingAssetBundle(path);
							// wait until the asset bundle is loaded.
							yield return null;
							// Polls each frame until the bundle is loaded or an error string is
							// set.
							while (Evlalin.AssetBundleManager.GetLoadedAssetBundle( path, out errorAssetBundle) == null)
							{
								if (errorAssetBundle != null)
								{
									break;
								}
								yield return 0;
							}

							Evlalin.LoadedAssetBundle bundle = Evlalin.AssetBundleManager.GetLoadedAssetBundle( path, out errorAssetBundle);
							if ( bundle != null)
							{
								prefabBannarL = bundle.LoadAsset<GameObject>( fileName.ToLower());
							}
							// Every path that was started is kept for unloading, even if loading
							// failed.
							bannerPath.Add( path);
						}
					}

					// ロードしたバナ−Lをインスタンス化して配列に入れていく
					if ( prefabBannarL)
					{
						addPackage.gameObjectBannerLs[ bannerIndex] = (GameObject)Instantiate( prefabBannarL);
						addPackage.gameObjectBannerLs[ bannerIndex].transform.SetParent( _bannerContainer.transform, false);
						addPackage.bannerContainer = _bannerContainer;
						// Waits one frame, then checks the instance still exists before setting it
						// up.
						yield return 0;
						if( addPackage.gameObjectBannerLs[ bannerIndex] != null)
						{
							// Large banners start inactive; pages turn them on when shown.
							addPackage.gameObjectBannerLs[ bannerIndex].SetActive( false);
							// Slot 0 is the base banner with no character, so its character slot
							// stays null.
							if( bannerIndex == 0)
							{
								GachaBannerBase bannerBase = addPackage.gameObjectBannerLs[ bannerIndex].GetComponent<GachaBannerBase>();
								if( bannerBase != null)
								{
									bannerBase.Initialize( Game.Defines.InvalidID, null);
								}
								addPackage.gachaBannerCharacters[ bannerIndex] = null;
							}
							else
							{
								GachaBannerCharacter bannerChara = addPackage.gameObjectBannerLs[ bannerIndex].GetComponent<GachaBannerCharacter>();
								if( bannerChara != null)
					{
										// characterIndex moves forward only after a character
										// banner is set up, reading _bannerCharaIDs in order.
										bannerChara.Initialize( gachaInfo._bannerCharaIDs[ characterIndex].value, option);
										bannerChara.InitializeBuffView(_balloonManager, LongPressStartEventHandler, LongPressReleaseEventHandler);
						bannerChara.UpdatePowerupParameter( 0);
						characterIndex++;
					}
								addPackage.gachaBannerCharacters[ bannerIndex] = bannerChara;
							}

						}

					}
				}

				// アセットバンドルをアンロードする
				foreach ( string path in bannerPath)
				{
					// Runs only after every slot of this package is instantiated.
					Evlalin.AssetBundleManager.UnloadAssetBundle( path, false);
				}

				// テクスチャの非同期読み込み、packageBannerSの生成を行うプロセスに行ってもらう
				_makingPackage = addPackage;
				// TextureLoadBannerCallBack reads these fields to create this package's upper
				// banner.
				_makingindex = packageindex;

                // GetTexture may return a cached atlas at once, or return nothing and call the
                // callback later.
                _makingPackage.atlasBanner = Game.TextureLoader<Game.BannerBasicTextureLoader>.GetTexture( addPackage.gachaID, TextureLoadBannerCallBack );

				// With a cached atlas the callback is not triggered, so it is called here to
				// create the upper banner.
				if ( _makingPackage.atlasBanner)
				{
					// atlasLoadが終わっていたらコールバックを呼ぶ
                    TextureLoadBannerCallBack( _makingPackage.atlasBanner, addPackage.gachaID);
                }
                else
                {
					// AtlasLoadが終わってなかったら呼ばれるまで待つ
				while ( _makingPackage.atlasBanner == null)
				{
					// The callback sets atlasBanner, which ends this wait.
					yield return 0;
				}
				}


				// テクスチャの非同期読み込みが終わり作ったものをリストに追加する。
				listGachaPackage.Add( addPackage);
				packageindex ++;
			}

			// リストから配列に入れ替える
			_gachaPackages = listGachaPackage.ToArray();

			// バナーが3件に満たない場合は足りるまで複製する
			if( _gridUpperBannerList.transform.childCount > 1)
			{
				// With two or more but fewer than three upper banners, every package's banner is
				// added again until there are at least three; 2 packages become 4 children. A
				// single banner is not duplicated. The copies keep their original indices.
				while ( _gridUpperBannerList.transform.childCount < 3)
				{
					for ( int index = 0; index < _gachaPackages.Length; index++)
					{
						_makingPackage = _gachaPackages[index];
						_makingindex = index;
						TextureLoadBannerCallBack( _makingPackage.atlasBanner, _makingPackage.gachaID);
					}
				}
			}

			//最大値分ガチャテンプレのインジゲーター生成
			for (int templateIdx = 0; templateIdx < _GachaPage.Length; templateIdx++)
			{
				// Every page template makes indicators for the largest banner count.
				_GachaPage[ templateIdx ].InitializeIndicator(bannerNumMax);
			}


			// 作るのが完了したらガチャのセットアップ終了画面に変更する処理に変える
			_step = SceneStep.SetUpEnd;
			yield break;
		}

		// TextureLoadBannerが呼ばれたときに呼ばれるコールバック
		private void TextureLoadBannerCallBack( UIAtlas atlas, uint tableID)
		{
			GameObject gameObjectBannnerS = null;
			// Completes the package in _makingPackage and appends one upper banner for it to the
			// grid.
			_makingPackage.atlasBanner = atlas;
			
			// アッパーバナーを作る
			gameObjectBannnerS = (GameObject)Instantiate( _originalGameObjectBannerS);
			gameObjectBannnerS.transform.SetParent( _gridUpperBannerList.transform);
			gameObjectBannnerS.transform.localPosition = Vector3.zero;
			gameObjectBannnerS.transform.localScale = Vector3.one;
			// Gives the banner its package and build index.
			gameObjectBannnerS.GetComponent<BannarS>().SetPackage( _makingPackage, _makingindex);

			// spriteNameの生成 BannerLでは使わないがバナーsで使うので生成。
			_makingPackage.spriteNameBannerM = Game.BannerBasicTextureLoader.GetSpriteNameCommon( tableID);
		}

		// どのページを初期表示するかオプションを考慮して設置する
		private void SetStartIndex()
		{

			// -1 means no match; each index keeps the first package that matches.
			int indexTutorialGacha = -1;
			int indexEventGacha = -1;
			int indexGachaIDGacha = -1;
			PlayData.MenuData.GachaInfo gachaInfo = PlayData.MenuData.GetGachaInfo();
			
			for ( int packageCount = 0 ; packageCount < _gachaPackages.Length; packageCount++)
			{
				GachaPackage package = _gachaPackages[ packageCount];

				if ( indexTutorialGacha == -1)
				{
					// The first Star package serves as the tutorial page.
					if ( package.type == GachaType.Star)
					{
						indexTutorialGacha = packageCount;
					}
				}
				if ( indexEventGacha == -1)
				{
					if ( package.type == GachaType.Event)
					{
						indexEventGacha = packageCount;
					}
				}
				if ( indexGachaIDGacha == -1)
				{
					if ( package.gachaID == gachaInfo.currentGachaID)
					{
						indexGachaIDGacha = packageCount;
					}
				}
			}
			// In the tutorial the order is first Star, then first Event, then page 0.
			if ( IsTutorial())
			{
				// チュートリアルガチャページを最初にセット
				_pageIndexNow = ( indexTutorialGacha != -1) ? indexTutorialGacha
									: ( indexEventGacha != -1) ? indexEventGacha : 0;
			}
			else
			{
				// 直前に注文したものを初期表示する処理
				if ( indexGachaIDGacha != -1)
				{
					_pageIndexNow = indexGachaIDGacha;

					// The last ordered gacha sets the start page only once, then its record is
					// cleared.
					gachaInfo.ResetCurrentGacha();
					PlayData.MenuData.SetGachaInfo( gachaInfo);
				}
				else
				{
					_pageIndexNow = 0;
				}
			}
		}

		// アッパーバナーに表示するためのページ処理
		private void SetUpperBanner()
		{
			// 作るもののリストの順番を入れ替えるかもしれないので、正しい順番にする。
			_wrapContentUpperBannerList.SortBasedOnScrollMovement();
			// The children are put in grid order before indexing by _pageIndexNow.
			_gridUpperBannerList.Reposition();

			// 現在オブジェクトの取得 指定した順番にするのでこの処理を通している
			_currentUpperBanner = _gridUpperBannerList.transform.transform.GetChild( _pageIndexNow).gameObject;

			// x軸のみ正しいためx,y,z軸の取得
			Vector3 pos = _scrollViewUpperBannerList.transform.localPosition;
			// x軸のみ_currentUpperBannerのx軸の値にする
			pos.x = -_currentUpperBanner.transform.localPosition.x;
			
			// バナーの最初の位置を_currentUpperBannerの位置にする。
			_scrollViewUpperBannerList.transform.localPosition = pos;

			// おなじものをclipOffsetに反映させる。
			Vector2 cilipOffset = _scrollViewUpperBannerList.GetComponent<UIPanel>().clipOffset;
			cilipOffset.x = ( _currentUpperBanner.transform.localPosition.x);
			_scrollViewUpperBannerList.GetComponent<UIPanel>().clipOffset = cilipOffset;

			// _gameObjectIndicatorOffs作成
			Evlalin.Debug.Assert( _gameObjectIndicatorOffs == null );
			// One indicator per package, not per duplicated child.
			_gameObjectIndicatorOffs = new GameObject[ _gachaPackages.Length];
			for ( int indexIndicate = 0; indexIndicate < _gachaPackages.Length; indexIndicate++ )
			{
				_gameObjectIndicatorOffs[ indexIndicate] = (GameObject)Instantiate( _gameObjectIndicatorOff);
				_gameObjectIndicatorOffs[ indexIndicate].SetActive( true);
				_gameObjectIndicatorOffs[ indexIndicate].transform.SetParent( _gridIndicator.transform, false);
			}
			_gridIndicator.Reposition();
			
			UpdateIndicator( GetIndexForSetting( _pageIndexNow ));

			// Hides the template so only the clones show.
			_gameObjectIndicatorOff.SetActive(false);

			// バナーの枚数が足りない場合は表示関係を消す
			if( _gachaPackages.Length < 2)
			{
				_gridIndicator.gameObject.SetActive( false);
				_gameObjectIndicatorOn.gameObject.SetActive( false);

				_gameObjectBannerSArrowRoot.SetActive( false);
				Evlalin.Utility.SetBoxColliderEnableChildrenAll( _gameobjectBannerSRoot, false);
			}
		}

		private void SetPage( int gachaIndex)
		{
			GachaPackage gachaPackage = _gachaPackages[ gachaIndex];

			// ガチャを見てみたかチェックの反映↓
			if (Backup.BackupData.recordInfo.AddGachaID(gachaPackage.gachaID))
			{
				Backup.BackupData.recordInfo.Save();
			}

			// The page for the package's type gets the package, and only that page stays active.
			GachaPage gachaPage = _GachaPage[(int)gachaPackage.type];

			// Pageにパッケージをセットする
			gachaPage.SetPackage( gachaPackage);

			// 表示させるページ以外はActiveをオフにして処理

			for ( int gachaTemplateIndex = 0; gachaTemplateIndex < 3; gachaTemplateIndex ++)
			{
				if( gachaTemplateIndex == (int)gachaPackage.type)
				{
					_GachaPage[ gachaTemplateIndex ].SetActive( true);
				}
				else
				{
					_GachaPage[ gachaTemplateIndex ].SetActive( false);
				}
			}
			

			// Debug準備済否
			switch ( gachaPackage.type )
			{
				case GachaType.Star:
					break;
				case GachaType.Premium:
					break;
				case GachaType.Event:
					break;
				default:
					break;
			}
		}

		//--------------------------------------------------------
		// シーン実行中に使う

		// すべてのPageのUIButtonのColliderをオフにする処理
		private void UnenableColliderPage()
		{
			// Turns off input on all three pages while a slide is running.
			for( int index = 0; index < 3; index++)
			{
				_GachaPage[ index ].SetEnableCollider( false);
			}
		}
		
		// 表示するPageのUIButtonのColliderをオンにする処理
		private void EnableColliderPage( int gachaIndex)
		{
			GachaPackage gachaPackage = _gachaPackages[ gachaIndex];
			// Turns input back on only for the page of the given package.
			_GachaPage[ ( int)gachaPackage.type].SetEnableCollider( true);
		}

		// ページャーの動きの処理
		public void UpdatePage()
		{
			// Returns early until MakeGachaPackage has built the packages.
			if ( _gachaPackages == null)
			{
				return;
			}
			// 処理が実行されるタイミングがちがう場合もあるのでローカル変数で呼んでおく
			int pageIndexBefore = GetIndexForSetting( _pageIndexBefore);
			int pageIndexNow = GetIndexForSetting( _pageIndexNow);

			switch ( _pageStep)
			{
				// 検知待ち状態　一番最初
				case PageStep.Wait:
					break;

				case PageStep.Slide_L:
					// Shows the old page again, blocks input and starts its fade-out; the reserve
					// is cleared so later callbacks need a fresh direction.
					SetPage( pageIndexBefore );
					// 操作させないコライダー無効化
					UnenableColliderPage();
					// 前
					_animatorPage[ (int)_gachaPackages[ pageIndexBefore].type].Play("Banner_L_Switch_FadeOut_ToLeft");
					_pageStep = PageStep.Fadeout_L;
					_stepReserve = PageStep.Wait;
					break;

				case PageStep.Fadeout_L:
					// Waits while the fade-out clip is still playing.
					if ( Evlalin.Utility.AnimatorIsPlaying( _animatorPage[ (int)_gachaPackages[ pageIndexBefore].type], "Banner_L_Switch_FadeOut_ToLeft", 1.0f))
					{
						break;
					}
					// Swaps in the new page, turns its input on and fades it in from the other
					// side.
					SetPage( pageIndexNow);
					// 操作させるコライダー有効化
					EnableColliderPage( pageIndexNow);
					_animatorPage[ (int)_gachaPackages[ pageIndexNow].type].Play("Banner_L_Switch_FadeIn_FromRight");
					_pageStep = PageStep.Fadein;
					break;

				case PageStep.Slide_R:
					// Mirror of Slide_L with the clips for the opposite direction.
					SetPage( pageIndexBefore );
					// 操作させないコライダー無効化
					UnenableColliderPage();
					// 前
					_animatorPage[ (int)_gachaPackages[ pageIndexBefore].type].Play("Banner_L_Switch_FadeOut_ToRight");
					_pageStep = PageStep.Fadeout_R;
					_stepReserve = PageStep.Wait;
					break;

				case PageStep.Fadeout_R:
					if ( Evlalin.Utility.AnimatorIsPlaying( _animatorPage[ (int)_gachaPackages[ pageIndexBefore].type], "Banner_L_Switch_FadeOut_ToRight", 1.0f))
					{
						break;
					}
					SetPage( pageIndexNow);
					// 操作させるコライダー有効化
					EnableColliderPage( pageIndexNow);
					_animatorPage[ (int)_gachaPackages[ pageIndexNow].type].Play("Banner_L_Switch_FadeIn_FromLeft");
					_pageStep = PageStep.Fadein;
					break;

				// 指示があるまで待機する
				case PageStep.Fadein:
					// Once the fade-in ends, the bonus effect plays for the new page and paging
					// waits again.
					if ( Evlalin.Utility.AnimatorIsPlaying( _animatorPage[ (int)_gachaPackages[ pageIndexNow].type], 1.0f) == true)
					{
						break;
					}

					PlayBanerLBonusPP(pageIndexNow);
					_pageStep = PageStep.Wait;
					break;
			}
		}

		private void UpdateIndicator( int index)
		{
			// index must be a package index less than the package count.
			_gameObjectIndicatorOn.transform.localPosition = _gameObjectIndicatorOffs[ index].transform.localPosition;
		}

		private int GetIndexForSetting( int index)
		{
			// ガチャが3つ未満の場合はパッケージ数で割った余りを渡す
			if( _gachaPackages.Length < 3)
			{
				// Fewer than three packages means the upper banners were duplicated, so the child
				// index wraps: with 2 packages, child 3 maps to package 1.
				return index % _gachaPackages.Length;
			}
			else
			{
				return index;
			}
		}

		// 種類を変換する。
		private Game.Prefab.WindowOrderConfirmation.Type ConvertGachaType4Window( GachaType type)
		{
			switch( type)
			{
				case GachaType.Star:	return Game.Prefab.WindowOrderConfirmation.Type.StarGacha;
				case GachaType.Premium:	return Game.Prefab.WindowOrderConfirmation.Type.PremiumGacha;
				case GachaType.Event:	return Game.Prefab.WindowOrderConfirmation.Type.EventGacha;
				// Types not listed map to Max.
				default:				return Game.Prefab.WindowOrderConfirmation.Type.Max;
			}
		}

		public void ResponseSetTutorialProgressIsSuccessCallback( bool success)
		{
			// Adds one to the local tutorial progress, saves it, and starts setup.
			Backup.BackupData.userInfo.AddTutorialProgress( 1);
			Backup.BackupData.userInfo.Save();

			_step = SceneStep.SetUpStart;
		}

		// ルートの戻るボタンを押したときに遷移する
		protected virtual IEnumerator RootMenuDownButtonCoroutine()
		{
			// Replaces the root menu's normal back action during GachaAfter with a change to
			// MovieScene.
			Game.RootMenu.GetInstance().DownButtonActionCancelFromCoroutine();

			PlayData.MenuData.LoginStatusInfo loginStatusInfo = PlayData.MenuData.GetLoginStatusInfo();
			loginStatusInfo.isMovieReturnTitle = false;
			PlayData.MenuData.SetLoginStatusInfo(loginStatusInfo);

			Evlalin.SceneManager.GetInstance().SetRootMenuReleaseReserve( true);
			Evlalin.SceneManager.GetInstance().ChangeScene("MovieScene", true);

			yield break;
		}
		
		// 有償ジェム購入
		private void OrderCheckPaidGemSetting( GachaPackage package)
		{
			// Compares the paid-gem price with the paid gems owned only.
			int consumeGem = package.GetPricePaidGem();
			int nowPaidGem = PlayData.MenuData.userPropertyInfo.GetPaidGem();
			
			// チュートリアル中は注文しない
			if ( _tutorialMode == Tutorial.Mode.GachaBefore)
			{
				_GachaPage[ (int)package.type].SetBannerAnime( true);
				_step = SceneStep.Main_Wait;
				return;
			}
			// エラーメッセージ生成、次の段階はショップに飛ぶ処理
			if ( nowPaidGem < consumeGem)
			{
				if( PlayData.MenuData.userPropertyInfo.IsKeds())
				{
					Game.Prefab.WindowErrorCommon errorKidsWindow = (Game.Prefab.WindowErrorCommon)_windowManager.ShowWindow( (int)WindowIndex.Error);
					errorKidsWindow.SetWindowParamater( _programTextErrorCommon.GetText( 22), _programTextErrorCommon.GetText( 23), Game.Prefab.WindowErrorCommon.WindowType.OK);
					_step = SceneStep.Window_LackGemKidsSupport;
				}
				else
				{
					// Closing this with result 1 opens the shop.
					Game.Prefab.WindowLackGemPay lackWindow = (Game.Prefab.WindowLackGemPay)_windowManager.ShowWindow( (int)WindowIndex.LackPaidGem);
					lackWindow.SetParameter( consumeGem, nowPaidGem);
					_step = SceneStep.Window_LackGemPaid;
				}
			}
			// ガチャを買う！確認ウィンドウ表示する。
			else
			{
				// Same confirmation as the gem path, but with the paid flag set and no daily
				// limit.
				SetGachaStopperCount(package);
				Game.Prefab.WindowOrderConfirmation confirmationGem = (Game.Prefab.WindowOrderConfirmation)_windowManager.ShowWindow( (int)WindowIndex.Order);
				confirmationGem.SetProgramText( _programTextRoot);
				confirmationGem.SetGemCompleteParameter(
					ConvertGachaType4Window( package.type),
					package.gachaID,
					package.atlasBanner,
					package.spriteNameBannerM,
					nowPaidGem,
					consumeGem,
					_orderCount,
					true,
					false
				);
				SetCurrentGachaPlayDataForGem(package, _orderCount, true, false);
				_step = SceneStep.Window_Confirmation;
        }
		}

		// ウィンドウを閉じたときに、見た目上の持ちジェム数を更新する
		public void WindowCloseDelegateWindowCloseAction()
		{
			// Updates the gem count on every page, not only the one shown.
			foreach (GachaPage page in _GachaPage)
			{
				page.UpdateGemNum();

			}


		}
		
		//---------------------------------------------------------------------
		// ボタンからCallbackで呼ぶ処理
		//---------------------------------------------------------------------
		/// <summary>
		/// ボタンからCallbackで呼ぶ処理 有償ジェム1回注文
		/// </summary>
		public void OnClickButtonOrderPaidGem()
		{
			// Handled by OrderCheck, which uses OrderCheckPaidGemSetting.
			_requestWindowType = OrderWindowType.OrderPaidGem;
			_orderCount = 1;
			_step = SceneStep.OrderCheck;
		}

		public override void PreDestroy()
		{
			// Removes the callbacks added in Awake before the base teardown.
			_centerUpperBannerList.onCenter -= OnCenterCallback;
			_centerUpperBannerList.onFinished -= OnFinishedCallback;
			base.PreDestroy();
		}

		private void SetGachaStopperCount(GachaPackage package)
		{
			// PlayDataにストッパー回数、残り回数を保存する
			PlayData.MenuData.GachaInfo gachaInfo = PlayData.MenuData.GetGachaInfo();
			// Saves the stopper limit and the count before the order.
			gachaInfo.stopperLimit = package.stopperLimitCount;
			gachaInfo.stopperCountBefore = package.stopperNowCount;
			// 注文後のストッパー数は未取得なので-1にしておく
			gachaInfo.stopperCountAfter = -1;
			PlayData.MenuData.SetGachaInfo( gachaInfo);
		}

		#region バフのロングプレス時の挙動

		/// <summary>
		/// ロングプレス開始.
		/// </summary>
		/// <param name="buffIcon">バフアイコンモデル.</param>
		public void LongPressStartEventHandler(DungeonPlayScene.BuffIcon buffIcon)
		{
			// Pauses the current page's banner animation while a buff icon is held down.
			GachaPackage package = _gachaPackages[GetIndexForSetting(_pageIndexNow)];
			_GachaPage[(int)package.type].SetBannerAnime(false);
		}

		/// <summary>
		/// ロングプレス終了時
		/// </summary>
		/// <param name="buffIcon">バフアイコンモデル.</param>
		public void LongPressReleaseEventHandler(DungeonPlayScene.BuffIcon buffIcon)
		{
			GachaPackage package = _gachaPackages[GetIndexForSetting(_pageIndexNow)];
			// Restarts it when the press ends.
			_GachaPage[(int)package.type].SetBannerAnime(true);
		}

		#endregion

		#region シーンスキップ処理に渡してあげるガチャ情報を保存する処理
		private void SetCurrentGachaPlayDataForGem( GachaPackage package, int orderCount, bool isPaidGem, bool isLimitTen)
		{
			// プレミアムガチャは対象外
			if ( package.type == GachaType.Premium)
			{
				return;
			}

			PlayData.MenuData.GachaInfo gachaInfo = PlayData.MenuData.GetGachaInfo();
			MinoType.GachaType gachaType = MinoType.GachaType.Max;
			PlayData.MenuData.GachaInfo.DetaileType detaileType = PlayData.MenuData.GachaInfo.DetaileType.Max;
			int normalPrice = 0;
			int salePrice = 0;

			// 現在のgachaTypeをMinoTypeの変数に入れる。
			if ( package.type == GachaType.Event)
			{
				gachaType = MinoType.GachaType.Event;
			}
			else
			{
				gachaType = MinoType.GachaType.Standard;
			}

			// 現在ガチャの支払い種別をチェック
			if( isPaidGem )
			{
				detaileType = PlayData.MenuData.GachaInfo.DetaileType.PaidGem;
			}
			else if ( isLimitTen )
			{
				detaileType = PlayData.MenuData.GachaInfo.DetaileType.GemLimitSale;
			}
			else
			{
				detaileType = PlayData.MenuData.GachaInfo.DetaileType.Gem;
			}

			// 今回表示する値段の指値(有償ジェムガチャもチェック)
			if ( detaileType == PlayData.MenuData.GachaInfo.DetaileType.PaidGem)
			{
				normalPrice = package.priceNormalPaidGem;
				salePrice = package.priceSalePaidGem;
			}
			else if ( detaileType == PlayData.MenuData.GachaInfo.DetaileType.GemLimitSale )
			{
				normalPrice = package.priceNormalTen;
				salePrice = package.priceSaleLimitTen;
			}
			else if ( orderCount == 10)
			{
				normalPrice = package.priceNormalTen;
				salePrice = package.priceSaleTen;
			}
			else
			{
				normalPrice = package.priceNormalOne;
				salePrice = package.priceSaleOne;
			}

			// Gem orders use no goods, so InvalidID goes in the goods slot.
			gachaInfo.SetCurrentGacha( gachaType, detaileType, package.gachaID, orderCount, Game.Defines.InvalidID, normalPrice, salePrice);
			PlayData.MenuData.SetGachaInfo( gachaInfo);
		}

			private void SetCurrentGachaPlayDataForTicket(GachaPackage package, int orderCount)
		{
			// Unlike the gem version, this also records Premium packages.
			PlayData.MenuData.GachaInfo gachaInfo = PlayData.MenuData.GetGachaInfo();
			MinoType.GachaType gachaType = MinoType.GachaType.Max;
			PlayData.MenuData.GachaInfo.DetaileType detaileType = PlayData.MenuData.GachaInfo.DetaileType.Ticket;
			// 値段の情報はないので0とおく。

			// 現在のgachaTypeをMinoTypeの変数に入れる↓
			if ( package.type == GachaType.Premium)
			{
				gachaType = MinoType.GachaType.Premium;
			}
			else if ( package.type == GachaType.Event)
			{
				gachaType = MinoType.GachaType.Event;
			}
			else
			{
				gachaType = MinoType.GachaType.Standard;
			}

			// Ticket orders save the ticket goods ID and zero prices.
			gachaInfo.SetCurrentGacha( gachaType, detaileType, package.gachaID, orderCount, package.useGoodsID, 0, 0);
			PlayData.MenuData.SetGachaInfo( gachaInfo);
		}

		private void ResetCurrentGachaPlayData()
		{
			// Clears the current-gacha record in PlayData.
			PlayData.MenuData.GachaInfo gachaInfo = PlayData.MenuData.GetGachaInfo();
			gachaInfo.ResetCurrentGacha();
			PlayData.MenuData.SetGachaInfo( gachaInfo);
		}
		#endregion


		private void PlayBanerLBonusPP(int gachaIndex)
		{
			// gachaIndex must be a package index, not a raw child index.
			GachaPackage gachaPackage = _gachaPackages[gachaIndex];
			GachaPage gachaPage = _GachaPage[(int)gachaPackage.type];
			gachaPage.PlayBannerLBonusPP(gachaPackage);
		}

	}
}
