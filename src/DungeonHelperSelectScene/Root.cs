/*
 * Runs the helper-selection screen shown before a dungeon. Update is a per-frame state machine. It
 * waits for the root menu, then ReceiveMessage fetches the follow list and then the helper list.
 * Next it fills a wrapped scroll view of reused item objects, fades in and waits for the player.
 * Sorting and the saved reversal flag fix the order of _helperDataList, and _selectItemNumber
 * indexes into that ordered list for both display and departure. Departure may first show an
 * upcoming-maintenance prompt; StartDungeon then saves the dungeon setup locally and sends the
 * start request, and the WaitNetwork state picks the next scene from the reply. In the tutorial,
 * extra progress requests are sent between these states, and with tutorial data only the first
 * returned helper is kept.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using static Network.NetworkCommand;
using Backup;

namespace DungeonHelperSelectScene
{
	public class Root : Game.RootMenuSceneRoot
	{
		enum WindowType
		{
			WindowCharaInfo,	///< キャラクター情報ウィンドウ
			WindowCommon,		///< 汎用ウィンドウ
			Max,
		};

		enum BalloonType
		{
			BalloonEquipment,		///< 装備オブジェクト
			BalloonCharaAutoSkill,	///< キャラ固有技オブジェクト
			Max,
		};

		enum State
		{
			Setup,						//!< セットアップ.
			GetHelperData,				//!< 助っ人データ受信中.
			MakeItemOneChara,			//!< アイテムを1キャラ分作る.
			TutorialSendGetHelper,      //!< チュートリアル用助っ人受け取り
			FadeIn,						//!< フェードイン中.
			Main,						//!< 通常時.
			MaintenanceInfo,			//!< メンテナンス情報
			WaitNetwork,				//!< 送信待機中
			TutorialSendDungeonStartData,//!< チュートリアルダンジョン開始データ送信
			ChangeScene,				//!< シーン切り替え中.
			Exit,
		};

		enum ReceiveState
		{
			FollowListSet,					//!< フォローリストの受信開始
			FollowListWait,					//!< フォローリストの受信待ち
			HelperDateSet,					//!< 助っ人データの受信開始
			HelperDateWait,					//!< 助っ人データの受信待ち
			End,
		}

		enum NextScene
		{
			Dungeon,
			MemberSelect,
			EventSelect,
			None,
		}

		enum MaintenanceType
		{
			Normal,
			Bridge,
		}

		// 最大表示件数
		private const int itemCloneMax = 5;
		/// <summary>
		/// Value of _selectItemNumber when no helper is chosen; StartDungeon asserts the selection
		/// is not this.
		/// </summary>
		private const int noneSelectItemValue = -1;
		/// <summary>
		/// Window used by IsShowMaintenanceInfo: the prompt appears only when maintenance begins
		/// within this many seconds from now.
		/// </summary>
		private const int maintenanceInfoShowAgoSeconds = 3600;	// メンテナンス情報を出す時間(秒)

		private State _state = State.Setup;
		/// <summary>
		/// 0 is FollowListSet, so receiving always starts with the follow list.
		/// </summary>
		private ReceiveState _receiveState = 0;
		private bool _bTutorial = false;
		/// <summary>
		/// Set in Awake only when _bTutorial is false; either flag requests tutorial helper data,
		/// keeps one helper and locks scrolling.
		/// </summary>
		private bool _bUseTutorialData = false;

		#region member
		/// @brief スクロールView
		public ScrollViewCustom _scrollView;	

		[UnityEngine.SerializeField]
		private UIWrapContent _wrapContent;

		[UnityEngine.SerializeField]
		private UnityEngine.GameObject _wrapContentObject;

		/// @brief 入力コンポーネント
		[UnityEngine.SerializeField]
		private UICamera _camera = null;

		/// @brief ScrollView内のオブジェクト
		[UnityEngine.SerializeField]
		private UnityEngine.GameObject _item = null;

		/// @brief 出発ボタン
		[UnityEngine.SerializeField]
		private UIButton _buttonDeparture;

		/// @brief トグルオブジェクト
		[UnityEngine.SerializeField] 
		private UnityEngine.GameObject _toggle = null;

		/// @brief WindowManagerクラス
		[UnityEngine.SerializeField]
		private Evlalin.WindowManager _windowManager = null;

		/// @brief BalloonManagerクラス
		[UnityEngine.SerializeField]
		private Evlalin.WindowManager _balloonManager = null;

		/// @brief 背景のUISprite
		[UnityEngine.SerializeField]
		private UISprite _spriteBG = null;

		[UnityEngine.SerializeField]
		private Tutorial _tutorial = null;

		/// @brief プログラムテキスト共通枠
		[UnityEngine.SerializeField]
		private Evlalin.ProgramText _programTextWindowCommon = null;

		/// @brief プログラムテキスト時間
		[UnityEngine.SerializeField]
		private Evlalin.ProgramText _programTextDateDisplay = null;

		/// @brief 並び替えボタン
		[UnityEngine.SerializeField]
		private UIButton _buttonReversal = null;

		/// @brief  現在選ばれているアイテム
		private int _selectItemNumber;

		/// @brief  HelperItemリスト
		private List<Game.Utility.ViewHelper> _helperItemList = new List<Game.Utility.ViewHelper>();

		/// @brief  HelperDataリスト
		private List<HelperData> _helperDataList = new List<HelperData>();

		/// @brief  フォローリスト
		private Game.GameNetworkCommand.ResponseUserFollowList _followList = null;

		// シーンのネットワーク通信の結果を待続ける為の変数
		private bool _isSendEnd = false;							//!< 送信が完了したかどうか
		/// <summary>
		/// _isSendEnd and _isSendSuccess are written by GetSendNetworkState and polled by Update;
		/// the tutorial progress sends and the dungeon start send share them, so each send clears
		/// _isSendEnd before going out.
		/// </summary>
		private bool _isSendSuccess = false;						//!< 送信が成功したかどうか
		//!< データ受信が成功したかどうか
		private bool _bReceiveSuccess = false;

		// 次のシーンを判別
		private NextScene _nextScene = NextScene.None;
		#endregion

		#region Function

		/// <summary>
		/// 初期化を行う
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			// 必須コンポーネント確認
			Evlalin.Debug.Assert( null != _wrapContent );
			Evlalin.Debug.Assert( null != _camera );
			Evlalin.Debug.Assert( null != _item );
			Evlalin.Debug.Assert( null != _buttonDeparture );
			Evlalin.Debug.Assert( null != _toggle );


			// チュートリアル進行度
			MinoType.TutorialProgress tutorialProgress = BackupData.userInfo.GetTutorialProgress();
			// Holds true while the First tutorial has not ended; together with GetParty progress
			// it switches the tutorial on.
			bool bFirstTutorialDone = !BackupData.userInfo.IsTutorialEnd(MinoType.TutorialType.First);
			_bTutorial = (tutorialProgress == MinoType.TutorialProgress.GetParty) && bFirstTutorialDone ;
			if( _bTutorial == false ){
				// Checked only outside the tutorial: true while the DungeonCombo tutorial has not
				// ended.
				_bUseTutorialData = !BackupData.userInfo.IsTutorialEnd(MinoType.TutorialType.DungeonCombo);
			}


			// チュートリアル関連
			_tutorial.SetActive(_bTutorial);
			// SetActive has to come first, because Tutorial's LoadScene and
			// SetCallbackAdvancedStep do nothing while it is inactive.
			_tutorial.LoadScene(true, 0);
			_tutorial.SetCallbackAdvancedStep(AdvancedTutorialStepReaction);
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		protected override void Start()
		{
			// キャラアイテムが生成されるまで操作できなくする
			SetActiveScrollView( false );
			// Input stays off until the FadeIn state ends, so nothing can be pressed before the
			// list exists.
			SetEnableControl( false );

			// 出発ボタンはどんな時も有効にしておく
			_buttonDeparture.isEnabled = true;

			// Scrolling is locked whenever tutorial helper data is used, since that list holds a
			// single helper.
			_scrollView.enabled = !(_bTutorial || _bUseTutorialData);

			base.Start();

			// 各種ウィンドウに入力イベントをセット
			_windowManager.Initialize( null );
			_windowManager.SetRootMenuCamera( _camera );

			// 各種ウィンドウに入力イベントをセット
			_balloonManager.Initialize( null );

			// 背景テクスチャセット
			uint backAreaID = PlayData.MenuData.GetSelectAreaDungeon().backgroundAreaID;
			// An invalid background ID leaves the background sprite as set up in the scene.
			if( backAreaID != Game.Defines.InvalidID ){
				_spriteBG.atlas		= Game.TextureLoader<Game.AreaBGTextureLoader>.LoadSyncTexture( backAreaID, false );
				_spriteBG.spriteName= Game.AreaBGTextureLoader.GetSpriteName( backAreaID );
			}

			// 選択エリア名セット
			Game.RootMenu.GetInstance().SetMainText( Table.AreaTable.GetName( PlayData.MenuData.GetSelectAreaDungeon().areaID ) );
		}

		/// <summary>
		/// 毎フレーム単位の更新を行う
		/// </summary>
		protected override void Update()
		{
			base.Update();

			// Retried every frame until the tutorial reports ready, except once the scene change
			// has begun; an inactive Tutorial reports ready at once.
			if( !_tutorial.IsSetuped() && _state != State.ChangeScene ) {
				_tutorial.Setup(true);
			}

			switch( _state ){
			case State.Setup:	// セットアップ
				// Waits here until the root menu accepts scene settings, then hooks its back
				// button to OnClickBackButton and moves its UI camera into the window manager.
				if( Game.RootMenu.GetInstance().IsSceneSettingAvailable() ){
					Game.RootMenu.GetInstance().SetBackButtonDelegate( OnClickBackButton );
					// 各種ウィンドウに入力イベントをセット
					_windowManager.SetRootMenuCamera( Game.RootMenu.GetInstance().GetUICamera() );
					_state = State.GetHelperData;
				}
				break;

			case State.GetHelperData:
				// 助っ人データを受信して、作成されていればキャラアイテムを作成する
				if(
					ReceiveMessage() &&
					_tutorial.IsSetuped() )
				{
					// Runs once both the follow and helper lists have arrived and the tutorial is
					// set up; item objects are made now, and data is bound to them by MakeItem.
					BuildScrollItem();
					_state = State.MakeItemOneChara;
				}
				break;

			// 先に一体分の情報を受信して処理を進める
			case State.MakeItemOneChara:

				// 助っ人情報を受信してたら表示する(0～1体)
				if( _helperDataList.Count == 1 ){
					// With a single helper the wrap content is switched off in BuildScrollItem, so
					// the one item is filled here directly; realIndex 0 maps to data index 0.
					MakeItem( _item, 0, 0 );
				}

				if( _bTutorial ){
					// Sent before fade-in; TutorialSendGetHelper waits for its reply before moving
					// to FadeIn.
					SendTutorialProgress( MinoType.TutorialProgress.GetHelper, Game.GameNetworkManager.ConnectingWindowType.Mask );
					_state = State.TutorialSendGetHelper;
				}else{
					_state = State.FadeIn;
				}
				// Fade-in starts here whether or not a tutorial send is still pending.
				Evlalin.SceneManager.GetInstance().SetSceneFadeInStart();
				break;

			case State.TutorialSendGetHelper:
				if( _isSendEnd ){
					_isSendEnd = false;
					// Local progress advances once the send finishes; _isSendSuccess is not
					// checked here.
					BackupData.GetUserInfo().AddTutorialProgress(1);
					BackupData.GetUserInfo().Save();
					_state = State.FadeIn;
				}
				break;

			// フェードインが終了したら処理を進める
			case State.FadeIn:
				if( !Evlalin.SceneManager.GetInstance().IsSceneChangeFade() ){
					_tutorial.StartTutorial();
					SetEnableControl( true );
					_state = State.Main;
				}
				break;

			case State.Main:
				break;

			case State.MaintenanceInfo:
				break;

			// ネットワーク送信待ち
			case State.WaitNetwork:
				// 送信待ち
				if( _isSendEnd ){
					// In the tutorial the start result is not checked: the next progress send
					// follows and the scene always goes to the dungeon.
					if( _bTutorial ){
						SendTutorialProgress( MinoType.TutorialProgress.SendDungeonStartData, Game.GameNetworkManager.ConnectingWindowType.Plane );
						_state = State.TutorialSendDungeonStartData;
					}else{
						// A failed dungeon start leads back to event or area selection instead of
						// the dungeon.
						_nextScene = _isSendSuccess ? NextScene.Dungeon : NextScene.EventSelect;
						_state = State.ChangeScene;
					}
				}
				break;

			case State.TutorialSendDungeonStartData:
				// 送信待ち
				if( _isSendEnd ){
					BackupData.GetUserInfo().AddTutorialProgress(1);
					BackupData.GetUserInfo().Save();

					// ローカル通知を消す
					Game.Utility.Plugin.RemoveLocalNotification( MinoType.LocalNotificationType.UnStartedDungeon );

					_nextScene = NextScene.Dungeon;
					_state = State.ChangeScene;
				}
				break;

			case State.ChangeScene:
				// シーン切り替えを処理する
				ChangeScene();
				// Exit does nothing, so ChangeScene runs just once.
				_state = State.Exit;
				break;

			case State.Exit:
				break;
			}
		}

		/// <summary>
		/// UICamera の コンポーネントを無効化をする
		/// </summary>
		private void SetEnableControl( bool enable )
		{
			_camera.useMouse = enable;
			_camera.useTouch = enable;
			_camera.useKeyboard = enable;
			_camera.useController = enable;
		}

		/// <summary>
		/// スクロールViewのアクティブを切り替える
		/// </summary>
		private void SetActiveScrollView( bool active )
		{
			_scrollView.gameObject.SetActive( active );
			_scrollView.verticalScrollBar.gameObject.SetActive( active );
		}

		/// <summary>
		/// スクロールViewに入れるアイテムを作る
		/// </summary>
		private void BuildScrollItem()
		{
			// The wrap content calls MakeItem whenever an item object moves onto a data index.
			_wrapContent.onInitializeItem = new UIWrapContent.OnInitializeItem(MakeItem);

			int count = _helperDataList.Count;

			// 実際に作る量(bufferの確保用)
			int num = count < itemCloneMax ? count : itemCloneMax;

			// 全キャラ数に対して巻戻しの数（巻戻しは同一オブジェクトの使い回し）
			_wrapContent.minIndex = (-(count - 1));
			// The index range runs from -(count-1) up to 0, so realIndex is zero or negative and
			// MakeItem negates it; for example 7 helpers give minIndex -6 and data indices 0 to 6.
			_wrapContent.maxIndex = 0;

			UIToggledObjects obj = _toggle.GetComponent<UIToggledObjects>();
			// インスペクタで追加した値が表示されてしまうので(応急処置)リストの初期化を行っておく
			obj.activate.Clear();
			obj.deactivate.Clear();

			// データリストの数を最大数としてアイテムを作成
			for( int i = 0; i < num; ++i ){
				// 最初の1つはprefabで作成されているので、生成しない
				UnityEngine.GameObject go = i == 0 ? _item: CloneObject( _item );
				// Every item object, prefab or clone, is recorded so that ReleaseSelectButton and
				// UpdateListReversal can reach all of them.
				Game.Utility.ViewHelper obj_temp = go.GetComponent< Game.Utility.ViewHelper >();
				_helperItemList.Add(obj_temp);
				AddToggleTargetItem(obj, go);
			}

			// 表示数が少ない場合はスクロールを無効にする
			if(count <= 3){
				// With 2 or 3 helpers the wrap still lays items out but dragging is off; with 1
				// helper the wrap is off too and the item is filled in MakeItemOneChara.
				_wrapContent.enabled = (count == 1) ? false : true;
				_scrollView.enabled = false;
			}

			// トグルの明示的な初期化を行う
			UIToggle ui = _toggle.GetComponent< UIToggle >();
			// Starting from false fixes which of Content_1 and Content_2 shows on every item.
			ui.value = false;

			// 表示不可を設定したものを表示可能にする
			SetActiveScrollView( true );
		}

		/// <summary>
		/// すでにインスタンス済みのアイテムを作る
		/// </summary>
		/// <param name='obj'>ItemオブジェクトのUnityEngine.Gameobject情報をあらわす</param>
		/// <param name='wrapIndex'>Wrapすしているときの仮想Index</param>
		/// <param name='realIndex'>データと紐付いているIndex</param>
		private void MakeItem( UnityEngine.GameObject obj, int wrapIndex, int realIndex )
		{
			//初めのほうはrealindexがマイナス値でくることが有る
			int index = -realIndex;

			// Because realIndex runs from 0 down to -(count-1), negating it gives the data index;
			// realIndex -3 is the fourth helper.
			Evlalin.Debug.Assert( _helperDataList.Count != 0 );

			var viewHelper = obj.GetComponent< Game.Utility.ViewHelper >();

			bool bNeedCreate;

			// An item is rebuilt only when it now shows another helper than last time and the
			// index lies inside the list; UpdateListReversal sets _makeIndex to -1 to force a
			// rebuild of all items.
			if( viewHelper._makeIndex != index && _helperDataList.Count > index ){
				bNeedCreate = true;
			}else{
				bNeedCreate = false;
			}

			if( bNeedCreate ){
				HelperData helperData = _helperDataList[ index ];

				// 選択アイテムの実数配列が数字の場合
				bool bItemSelect = ( index == _selectItemNumber ) ? true : false;

				// 選択アイテムならば非アクティブに設定
				viewHelper._boxCollider.enabled = !bItemSelect;

				// 選択アイテムならば背景化する
				viewHelper.SetSelectObject( bItemSelect );

				// 生成したIndexを記入
				viewHelper._makeIndex = index;

				// オブジェクトに仮想Indexを仕込んでおく
				viewHelper._releaseButton._sendProperty	= index;
				// Both buttons carry the data index, not the wrap index, so their handlers can
				// read _helperDataList directly.
				viewHelper._buttonCharaIcon._sendProperty	= index;

				// The current local time is passed along with the helper info and the friend and
				// group flags.
				viewHelper.Set(helperData._helperInfo,System.DateTime.Now,helperData._bRealFriend,helperData._bGroup);
			}
		}

		/// <summary>
		/// オブジェクト複製メソッド
		/// </summary>
		private UnityEngine.GameObject CloneObject( UnityEngine.GameObject go )
		{
			UnityEngine.GameObject clone = ( UnityEngine.GameObject )UnityEngine.GameObject.Instantiate( go );

			// The clone takes the same parent, position and scale as the source object.
			clone.transform.parent = go.transform.parent;
			clone.transform.localPosition = go.transform.localPosition;
			clone.transform.localScale = go.transform.localScale;

			return clone;
		}

		/// <summary>
		/// アイテムをトグルオブジェクトへ登録
		/// </summary>
		private void AddToggleTargetItem( UIToggledObjects toggleObjects, UnityEngine.GameObject go )
		{
			// Each item must have children named Content_2 and Content_1; when the toggle is on,
			// Content_2 is shown and Content_1 hidden.
			toggleObjects.activate.Add( go.transform.FindChild( "Content_2" ).gameObject );
			toggleObjects.deactivate.Add( go.transform.FindChild( "Content_1" ).gameObject );
			
		}

		/// <summary>
		/// シーン遷移を行う
		/// </summary>
		private void ChangeScene()
		{
			// Reads _nextScene, which WaitNetwork, TutorialSendDungeonStartData or
			// OnClickBackButton set before switching to ChangeScene.
			switch( _nextScene ){
			case NextScene.Dungeon:
			{
				// 保持しているエッセンスが0個の場合、ダンジョン内で選択されないため無くす
				if( PlayData.MenuData.userPropertyInfo.GetIngredientNostrum() <= 0){
					PlayData.MenuData.SelectAreaDungeonInfo areaDungeon = PlayData.MenuData.GetSelectAreaDungeon();
					areaDungeon.useNostrum = false;
					PlayData.MenuData.SetSelectAreaDungeonInfo( areaDungeon );
				}
				// 保持しているエッセンスが0個の場合、ダンジョン内で選択されないため無くす
				if( PlayData.MenuData.userPropertyInfo.GetSpecialIngredientNostrum() <= 0){
					PlayData.MenuData.SelectAreaDungeonInfo areaDungeon = PlayData.MenuData.GetSelectAreaDungeon();
					areaDungeon.useSpecialNostrum = false;
					PlayData.MenuData.SetSelectAreaDungeonInfo( areaDungeon );
				}

				// ローディングを起動するように指定
				Evlalin.SceneManager.GetInstance().SetNextLoadingTypeTIPS();
				// The root menu is released on the way into the dungeon scene.
				Evlalin.SceneManager.GetInstance().SetRootMenuReleaseReserve( true );
				Evlalin.SceneManager.GetInstance().LoadNewScene( "DungeonPlayScene", true, true );
				break;
			}

			case NextScene.MemberSelect:
			{
				// 現在表示されているシーンを破棄
				Evlalin.SceneManager.GetInstance().ReleaseRequest( true, true );
				break;
			}

			case NextScene.EventSelect:
			{
				// エリア移動するイベントがある場合はシーン選択する
				bool bAreaMove = false;
				List< uint > eventList = PlayData.EventData.GetOpenedEventList();
				for( int i = 0; i < eventList.Count; ++i ){
					// Any opened event tied to an area makes the event selection scene the return
					// target.
					if( Table.EventTable.GetAreaID( eventList[ i ] ) != Game.Defines.InvalidID ){
						bAreaMove = true;
					}
				}

				// 1日に一度だけダンジョンだったら無条件で次のシーンはAreaSelect
				if( Table.DungeonTable.GetDungeonType( PlayData.MenuData.GetSelectAreaDungeon().dungeonID ) == MinoType.DungeonType.OnceDay  ){
					// Overrides the event check: a once-a-day dungeon always returns to area
					// selection.
					bAreaMove = false;
				}

				// ダンジョンのシーンまで戻ってから、ねくす;トシーンへ遷移を開始する
				Evlalin.SceneManager.GetInstance().BackSceneStackByName( bAreaMove == true ? "DungeonEventSelectScene" : "DungeonAreaSelectScene" );
				
				// 現在表示されているシーンを破棄
				Evlalin.SceneManager.GetInstance().ReleaseRequest( true, true );
				break;
			}
			case NextScene.None:
				Evlalin.Debug.Assert(false);
				break;
			}
		}

		/// <summary>
		/// キャラ選択ボタン処理
		/// </summary>
		/// <param name='index'>
		/// 選択したインデックス
		/// </param>
		private void ReleaseSelectButton( int index )
		{
			// 押されたのが異なるキャラならボタンを非選択にしてアイテムを選択する
			if( _selectItemNumber != index  )
			{
				// Walks only the existing item objects; helpers not shown right now get their
				// selection look when MakeItem rebuilds them.
				foreach( Game.Utility.ViewHelper obj in _helperItemList )
				{
					// 選択アイテムの実数配列が数字の場合
					bool bItemSelect = ( obj._makeIndex == index ) ? true : false;

					// 選択アイテムならば非アクティブに設定
					obj._boxCollider.enabled = !bItemSelect;

					// 選択アイテムならば背景化する
					obj.SetSelectObject( bItemSelect );
				}

				// 生成したIndex記入
				_selectItemNumber = index;

				// 出発ボタンを有効にする
				_buttonDeparture.isEnabled = true;
				// Departure is enabled only on this path and in Start, so after a cancel another
				// helper must be picked first.
				Evlalin.SoundManager.PlaySE( "SE_UICOMMON_SELECT_01" );
			}
			else
			{
				// そうでなければアイテム選択を解除してボタンを無効
				_selectItemNumber = noneSelectItemValue;
				// Pressing the selected helper again clears the choice and disables departure.
				_buttonDeparture.isEnabled = false;
				Evlalin.SoundManager.PlaySE( "SE_UICOMMON_CANCEL_01" );
			}
		}

		/// <summary>
		/// 戻るボタンを押した
		/// </summary>
		private void OnClickBackButton()
		{
			// Skips the network states; ChangeScene releases this scene on the next Update.
			_state = State.ChangeScene;
			_nextScene = NextScene.MemberSelect;
			// Input goes off so nothing else can be pressed while the scene is released.
			SetEnableControl( false );
		}

		/// <summary>
		/// 出発ボタンを押した時
		/// </summary>
		private void OnClickDepartureButton()
		{
			// メンテナンス情報を表示する
			if( IsShowMaintenanceInfo()&&(!_bTutorial) ){
				// MaintenanceInfo does nothing in Update; CloseMaintenanceInfoWindow leaves it.
				_state = State.MaintenanceInfo;

				// 文章の生成
				string strTimeBeginTime = string.Empty;
				// Builds the begin month, day, hour and minute, then the end hour and minute, with
				// separators taken from the date text table.
				strTimeBeginTime += BackupData.userInfo.nextMaintenanceBeginTime.ToString( "MM" + _programTextDateDisplay.GetText( 6 ) + "dd" + _programTextDateDisplay.GetText( 3 ) );
				strTimeBeginTime += BackupData.userInfo.nextMaintenanceBeginTime.ToString( "HH" + _programTextDateDisplay.GetText( 7 ) + "mm" );
				strTimeBeginTime += _programTextDateDisplay.GetText( 8 );	// から
				strTimeBeginTime += BackupData.userInfo.nextMaintenanceEndTime.ToString( "HH" + _programTextDateDisplay.GetText( 7 ) + "mm" );

				// ウィンドウ表示
				string outputText = string.Format( _programTextWindowCommon.GetText( 18 ), strTimeBeginTime );
				Game.Prefab.WindowCommon window = ( Game.Prefab.WindowCommon )_windowManager.ShowWindow( (int)WindowType.WindowCommon );
				// The YesNo window's answer reaches CloseMaintenanceInfoWindow as a button index.
				window.SetWindowParamater( Game.Prefab.WindowCommon.ButtonSetType.YesNo, _programTextWindowCommon.GetText( 17 ), outputText );
			}else{
				StartDungeon();
			}
		}


		/// <summary>
		/// エッセンス・カケラ装備バルーン関連
		/// </summary>
		private void OpenBalloonEquipment( Game.Prefab.IconBase.ParameterForBalloon param )
		{
			// Quality and level are unpacked from the icon's packed options before the balloon is
			// filled.
			int quality = Game.Prefab.IconEquipment.Options.GetQualityValue( param._options );

			var window = _balloonManager.ShowWindow( (int)BalloonType.BalloonEquipment );
			var balloon = window.GetComponent<Game.Prefab.BalloonEquipment>();
			balloon.SetPosition( param._worldPosX,param._worldPosY );
			balloon.SetParameter( param._tableID, quality );
		}
		private void CloseBalloonEquipment()
		{
			_balloonManager.CloseWindow((int)BalloonType.BalloonEquipment);
		}

		/// <summary>
		/// キャラ固有技バルーン関連
		/// </summary>
		private void OpenBalloonCharaAutoSkill( Game.Prefab.IconBase.ParameterForBalloon param )
		{
			int level = Game.Prefab.IconCharaAutoSkill.Options.GetLevel( param._options );

			var window = _balloonManager.ShowWindow( (int)BalloonType.BalloonCharaAutoSkill );
			var balloon = window.GetComponent<Game.Prefab.BalloonCharaAutoSkill>();
			balloon.SetPosition( param._worldPosX,param._worldPosY );
			balloon.SetParameter( param._tableID, level );
		}
		private void CloseBalloonCharaAutoSkill()
		{
			_balloonManager.CloseWindow((int)BalloonType.BalloonCharaAutoSkill);
		}

		/// <summary>
		/// キャラの表示ボタン
		/// </summary>
		private void ReleaseIconChara( int realIndex )
		{
			Evlalin.Debug.Log("OpenCharaIndex = " + realIndex.ToString());

			// ウィンドウを表示
			Evlalin.Window popup = _windowManager.ShowWindow( (int)WindowType.WindowCharaInfo );
			var ctrl = popup.GetComponent< Game.Prefab.CharaInfoController >();
			// realIndex must be a valid index into _helperDataList; a Character is built from that
			// helper's info for the info window.
			Game.Character data = Game.Character.CreateFromHelperCharaInfo( _helperDataList[ realIndex ]._helperInfo );
			ctrl.SetWindowCharaInfo( data, false, false, false, false );
		}

		///--------------------------------------
		/// 通信関連
		///--------------------------------------

		/// <summary>
		/// 受信メッセージに対する処理
		/// </summary>
		private bool ReceiveMessage()
		{

			switch( _receiveState )
			{
			// Each Set case sends one request and moves to its Wait case; the Wait cases move on
			// once a callback sets _bReceiveSuccess. The follow list comes first because every
			// HelperData is built with _followList.
			case ReceiveState.FollowListSet :
				Game.GameNetworkRequestSet.GetFollowList( ResponseGetFollowListCallback );
				_receiveState ++;
				break;
			case ReceiveState.HelperDateSet :
				RequestUserHelperList request = new RequestUserHelperList();
				// Tutorial or tutorial data both ask the server for tutorial helpers.
				request.tutorialFlag = _bTutorial || _bUseTutorialData;
				Game.GameNetworkRequestSet.GetHelperData( GetHelperData, request);
				_receiveState ++;
				break;

			case ReceiveState.FollowListWait :
			case ReceiveState.HelperDateWait :
				// _bReceiveSuccess is shared by both waits and cleared here, so the helper wait
				// cannot pass on the follow list's flag.
				if( _bReceiveSuccess ){
					++ _receiveState;
					_bReceiveSuccess = false;
				}
				break;

			case ReceiveState.End:
				// Stays true on every later call, so GetHelperData in Update goes on.
				return true;
			}

			return false;
		}

		/// <summary>
		/// フォローリストの受信
		/// </summary>
		/// <param name='followList'>
		/// フォローリスト
		/// </param>
		public void ResponseGetFollowListCallback( Game.GameNetworkCommand.ResponseUserFollowList followList )
		{
			// Any response, including null, counts as received.
			_followList = followList;
			_bReceiveSuccess = true;
		}

		/// <summary>
		/// 助っ人データを受信する
		/// </summary>
		private void GetHelperData( Game.GameNetworkCommand.ResponseUserHelperList helperDataList )
		{
			if( null != helperDataList ){
				// データを登録
				if(_bTutorial ||_bUseTutorialData){
					// Tutorial data keeps only the first returned helper.
					_helperDataList.Add( new HelperData( helperDataList._helperDatas[0], _followList ) );

				}else{
					foreach( Game.GameNetworkCommand.ResponseUserHelperListHelperData data in helperDataList._helperDatas ){
						_helperDataList.Add( new HelperData( data, _followList ) );
					}
				}

				// 本フレンド＞フォロー＞他＞レベル＞レア度＞プレイヤーID
				_helperDataList.Sort( HelperDataListSortFunc );

				Evlalin.Debug.Log( "Get HelperDateList" );
				// 並び順状態反映
				if(Backup.BackupData.userInfo.flgHelperListReversal){
					// Reversing after the sort turns the whole order around, so real friends end
					// up last.
					_helperDataList.Reverse();
					_buttonReversal.normalSprite = "helper_select_btn_reversal_On";
				}
			}
			else
			{
				Evlalin.Debug.Assert( false, "Dont Get HelperData" );
				// Requests the helper list again instead of going on with an empty list.
				_receiveState = ReceiveState.HelperDateSet;
				return;
			}
			// Set only when a response arrived. A missing response sends the helper request again.
			_bReceiveSuccess = true;
		}

		/// <summary>
		/// 送信した通信の結果が成功したかどうかを判別する
		/// </summary>
		/// <param name='success'>結果が成功ならtrue失敗ならEvent</param>
		private void GetSendNetworkState( bool success)
		{
			_isSendEnd = true;
			_isSendSuccess = success;
			
			if( false == success ){
				Evlalin.Debug.Assert( true, "Dont Send Message" );
			}
		}

		/// <summary>
		/// チュートリアル進行度のセット 成功したか
		/// </summary>
		/// <param name="success"></param>
		private void SendTutorialProgress( MinoType.TutorialProgress progress, Game.GameNetworkManager.ConnectingWindowType type )
		{
			// Cleared first so Update waits for this reply and not an earlier one.
			_isSendEnd = false;
			_isSendSuccess = false;

			RequestUserTutorialProgressUpdate rep = new RequestUserTutorialProgressUpdate();
			rep.tutorialProgress = (int)progress;
			Game.GameNetworkRequestSet.SetTutorialProgress( GetSendNetworkState, rep, type );
		}

		/// <summary>
		/// ソート関数（降順）
		/// </summary>
		/// <returns>ソート結果値</returns>
		/// <param name='a'>判定対象１</param>
		/// <param name='b'>判定対象２</param>
		private int HelperDataListSortFunc( HelperData a, HelperData b )
		{
			int ret;
			// 本フレンド＞フォロー＞レベル＞プレイヤーID
			if( a._bRealFriend != b._bRealFriend ){
				// A negative result puts a first: real friends first, then followed players, then
				// group members, then higher level, higher rarity and higher player ID.
				return a._bRealFriend == true ? -1 : 1;
			}

			if( a._helperInfo.followFlag != b._helperInfo.followFlag ){
				return a._helperInfo.followFlag == true ? -1 : 1;
			}

			if( a._bGroup != b._bGroup ){
				return a._bGroup == true ? -1 : 1;
			}

			// Descending level: a at 30 and b at 25 give -5, so a sorts first.
			ret = b._helperInfo.level.value - a._helperInfo.level.value;
			if( ret != 0 ){
				return ret;
			}

			// レアリティで比較
			ret = (int)Table.CharaTable.GetCharaRarity(b._helperInfo.charaID.value) - (int)Table.CharaTable.GetCharaRarity(a._helperInfo.charaID.value);
			if( ret != 0 ){
				return ret;
			}

			// IDで比較
			if( b._helperInfo.playerID.value == a._helperInfo.playerID.value ){
				return 0;
			}
			// Larger player IDs come first; equal IDs compare as 0.
			return b._helperInfo.playerID.value > a._helperInfo.playerID.value ? 1 : -1;
		}


		// チュートリアルを進行させた時に呼ばれる
		private void AdvancedTutorialStepReaction(int mode, int step )
		{
			Evlalin.Debug.Log("Step=" + step.ToString() );
		}


		// ダンジョン開始
		private void StartDungeon()
		{
			// Input goes off at once so a second press cannot start another send.
			SetEnableControl( false );
			Evlalin.Debug.Assert( _selectItemNumber != noneSelectItemValue );

			// セットしてセーブ
			BackupData.dungeonProcessInfo.SetHelperCharaInfo( _helperDataList[ _selectItemNumber ]._helperInfo );

			//現在のエリアとダンジョン、構成をセットしてセーブ
			uint areaID = PlayData.MenuData.GetSelectAreaDungeon().areaID;
			uint dungeonID = PlayData.MenuData.GetSelectAreaDungeon().dungeonID;
			// The dungeon starts at its first hierarchy and that hierarchy's first floor; the
			// saved hierarchy index is 0.
			uint hierarchyID = Table.DungeonTable.GetHierarchyID( dungeonID, 0 );
			uint floorID = Table.HierarchyTable.GetFloorID( hierarchyID, 0 );
			uint eventID = PlayData.MenuData.GetSelectAreaDungeon().eventID;
			Evlalin.Debug.Log( string.Format( "[{0}][{1}][{2}][{3}][{4}]", areaID, dungeonID, hierarchyID, floorID, eventID ) );

			// 消費したアイテムIDと使用状態をセットする
			bool useNostrum			= PlayData.MenuData.GetSelectAreaDungeon().useNostrum;
			bool useSpecialNostrum	= PlayData.MenuData.GetSelectAreaDungeon().useSpecialNostrum;

			// Room for both item kinds; itemIndex counts how many are used, so using only the
			// special one fills useGoods[0] and leaves itemIndex 1.
			uint[] useGoods = new uint[ 2 ];
			int itemIndex = 0;
			if( useNostrum == true ){
				useGoods[ itemIndex++ ] = PlayData.MenuData.userPropertyInfo.goodsNostrumID.value;

				// エッセンスを一つ減らしておく
				PlayData.MenuData.userPropertyInfo.SetIngredientNostrum( PlayData.MenuData.userPropertyInfo.GetIngredientNostrum() - 1 );
			}
			if( useSpecialNostrum == true ){
				useGoods[ itemIndex++ ] = PlayData.MenuData.userPropertyInfo.goodsSpNostrumID.value;

				// 特別なエッセンスを一つ減らしておく
				PlayData.MenuData.userPropertyInfo.SetSpecialIngredientNostrum( PlayData.MenuData.userPropertyInfo.GetSpecialIngredientNostrum() - 1 );
			}

			// クライアント側のデータを更新しておく
			BackupData.dungeonProcessInfo.floorInfo.SetAreaID(areaID);
			BackupData.dungeonProcessInfo.floorInfo.SetDungeonID( dungeonID );
			BackupData.dungeonProcessInfo.floorInfo.SetHierarchyID( 0 );
			BackupData.dungeonProcessInfo.floorInfo.SetFloorID( floorID );
			BackupData.dungeonProcessInfo.floorInfo.SetEventID( eventID );
			for( int i = 0; i < Game.Defines.DungeonMissionNum; ++i ){
				BackupData.dungeonProcessInfo.floorInfo.SetMissionClearFlag( i,PlayData.DungeonData.GetMissionClearFlag( (uint)i ) );
			}
			BackupData.GetUserInfo().Save();	// ここでセーブしておけば、ダンジョン中途終了してもセットした情報は残る

			// ダンジョン開始データを送信する
			RequestUserDungeonStart req = new RequestUserDungeonStart();
			req.areaID = areaID;
			req.dungeonID = dungeonID;
			req.selectPartySetNumber = BackupData.GetDungeonProcessInfo().GetPartyCharaSetIndex();
			req.selectHelperData = new RequestUserDungeonStartHelperData();
			req.selectHelperData.helperPlayerID = BackupData.GetDungeonProcessInfo().GetHelperCharaInfo().playerID.value;
			// Sized to the used count so unused slots are not sent.
			req.useGoodsIDs = new uint[ itemIndex ];

			for( int i = 0; i < itemIndex; ++i ){
				req.useGoodsIDs[ i ] = useGoods[ i ];
			}

			_isSendEnd = false;
			Game.GameNetworkRequestSet.DungeonStart( GetSendNetworkState, req );
			// Update's WaitNetwork state takes over once GetSendNetworkState sets _isSendEnd.
			_state = State.WaitNetwork;
			// Does nothing when the tutorial is inactive; in the tutorial it moves past the Wait
			// step.
			_tutorial.AdvanceStep();
		}


		/// <summary>
		/// ボタンを押した時に処理を行う
		/// </summary>
		private void CloseMaintenanceInfoWindow( int buttonIndex )
		{
			// Button presses are ignored unless the maintenance prompt is open.
			if( _state == State.MaintenanceInfo ){
				switch( buttonIndex ){
				case 0:	// うんの
					StartDungeon();
					break;
				case 1:
				case 3:	// いやーん　なので戻す
					_state = State.Main;
					break;
				}
			}
		}


		/// <summary>
		/// メンテナンス情報を表示する状態か
		/// </summary>
		private bool IsShowMaintenanceInfo()
		{
			if( BackupData.userInfo.nextMaintenanceType.value !=  (int)MaintenanceType.Normal ){ 
				return false;	// 通常のメンテじゃなかったら出さない(フレンド中止の話)
			}
			if( BackupData.userInfo.nextMaintenanceBeginTime == DateTime.MinValue || BackupData.userInfo.nextMaintenanceEndTime == DateTime.MinValue ){
				return false;	// 次回のメンテ情報がなければ出さない
			}
			if( Game.GameNetworkManager.GetNowTime() > BackupData.userInfo.nextMaintenanceBeginTime ){
				return false;	// すでにメンテが始まっていたら出さない
			}
			// span is zero or negative here, so the prompt shows only when maintenance begins
			// within the next hour: 30 minutes ahead gives -1800 and shows, 2 hours ahead gives
			// -7200 and is skipped.
			TimeSpan span = Game.GameNetworkManager.GetNowTime() - BackupData.userInfo.nextMaintenanceBeginTime;
			if( span.TotalSeconds > maintenanceInfoShowAgoSeconds ){
				return false;	// 次のメンテから時間が経ち過ぎていたら出さない
			}
			if( span.TotalSeconds < -maintenanceInfoShowAgoSeconds ){
				return false;	// 次のメンテまでまだ時間があれば出さない
			}

			return true;
		}


		/// <summary>
		/// ヘルパー並べ替えボタン
		/// </summary>
		public void OnClickReversalButton()
		{
			_helperDataList.Reverse();

			// The flag is saved so the next list load reverses again in GetHelperData.
			BackupData.userInfo.flgHelperListReversal = !BackupData.userInfo.flgHelperListReversal;
			BackupData.userInfo.Save();

			if(Backup.BackupData.userInfo.flgHelperListReversal){
				_buttonReversal.normalSprite = "helper_select_btn_reversal_On";
			}else{
				_buttonReversal.normalSprite = "helper_select_btn_reversal_Off";
			}

			// ページング表示をリセットする
			_scrollView.ResetPosition();
			// Momentum is cleared and the spring stopped so the list rests at its reset position.
			_scrollView.currentMomentum = new UnityEngine.Vector3( 0.0f, 0.0f, 0.0f );
			_scrollView.DisableSpring();

			UpdateListReversal();
		}

		/// <summary>
		/// ヘルパーリスト反転表示
		/// </summary>
		public void UpdateListReversal()
		{
			// 最初に押していたIndexが変える必要がある。
			int itemSize = _wrapContent.itemSize;
			int minIndex = _wrapContent.minIndex;
			int maxIndex = _wrapContent.maxIndex;
			UIWrapContent.OnInitializeItem initializeItem = _wrapContent.onInitializeItem;
			bool cullContent = _wrapContent.cullContent;
			UnityEngine.Object.Destroy(_wrapContent);
			// Only these five settings move to the new component; the old one is destroyed and a
			// new one is added on the same object.
			_wrapContent = _wrapContentObject.AddComponent<UIWrapContent>();
			_wrapContent.itemSize = itemSize;
			_wrapContent.cullContent = cullContent;
			_wrapContent.minIndex = minIndex;
			_wrapContent.maxIndex = maxIndex;
			_wrapContent.onInitializeItem = initializeItem;

			// 1匹以下の場合は機能停止しておく
			_wrapContent.enabled = (_helperDataList.Count == 1) ? false : true;

			// 再表示する時に最新情報を引き直すように全部初期化する
			foreach( Game.Utility.ViewHelper obj in _helperItemList ){
				// -1 matches no data index, so MakeItem rebuilds every item on next display; the
				// selection then moves to data index 0, the new top helper.
				obj._makeIndex = -1;
			}

			// 選択アイテムを先頭に変更
			_selectItemNumber = 0;
		}
		#endregion
	}
}
