/*
 * Drives the screen where the player sets up a party before entering the selected dungeon. It
 * reads the chosen area and dungeon from MenuData to classify the dungeon, builds lookup data for
 * the owned characters and equipment, and wires the nostrum toggles, party pages and window
 * managers. Update steps through a state machine: Setup waits for the root menu, the tutorial and
 * the connection flag, then GetNetworkDataCoroutine fetches data, and InitializeScene fills the
 * party pages and starts the fade-in. Leaving goes through ChangeScene and BackupSave, which
 * upload or save party data and the auto-powerup flag before the next scene loads.
 */
namespace DungeonMemberSelectScene
{
	using System.Collections;
	using System.Collections.Generic;
	using Backup;
	using Evlalin;
	using Game;
	using Game.Prefab;
	using Game.Utility;
	using MinoType;
	using Network;
	using PlayData;
	using UnityEngine;
	using Debug = Evlalin.Debug;
	using GameNetworkCommand = Game.GameNetworkCommand;

	/// <summary>
	/// ダンジョンメンバー選択シーンのルート
	/// </summary>
	public class Root : RootMenuSceneRoot
	{
		/// <summary>
		/// 背景スプライト
		/// </summary>
		[SerializeField]
		private UISprite _spriteBG = null;

		/// <summary>
		/// ウィンドウマネージャ
		/// </summary>
	    [SerializeField]
	    private WindowManager _windowManager = null;
		
		/// <summary>
		/// 吹き出しマネージャ
		/// </summary>
	    [SerializeField]
	    private WindowManager _balloonManager = null;

		/// <summary>
		/// スクリプト生成ノストラム左
		/// </summary>
		[SerializeField]
		private NostrumInfo _scriptNostrumL;

		/// <summary>
		/// スクリプト生成ノストラム右
		/// </summary>
		[SerializeField]
		private NostrumInfo _scriptNostrumR;

		/// <summary>
		/// スクリプト生成パーティセット
		/// </summary>
		[SerializeField]
		private PartySet _scriptPartySet;

		/// <summary>
		/// 獲得素材リスト作成用オリジナル
		/// </summary>
		[SerializeField]
		private GameObject _masterIngredient;

		/// <summary>
		/// 通常ノストラムトグル
		/// </summary>
		[SerializeField]
		private UIToggle _toggleNostrumL;

		/// <summary>
		/// 特殊ノストラムトグル
		/// </summary>
		[SerializeField]
		private UIToggle _toggleNostrumR;
		
		/// <summary>
		/// ProgramText
		/// </summary>
		[SerializeField]
	    protected Evlalin.ProgramText _programText;

		/// <summary>
		/// 共通ProgramText
		/// </summary>
		[SerializeField]
		protected Evlalin.ProgramText _programTextCommon;
		
		/// <summary>
		/// 共通ProgramText(エラー)
		/// </summary>
		[SerializeField]
		protected Evlalin.ProgramText _programTextErrCommon;

		/// <summary>
		/// チュートリアル
		/// </summary>
		[SerializeField]
		private Tutorial _tutorial = null;

		/// <summary>
		/// 一時的：チュートリアル起動
		/// </summary>
		[Tooltip("一時的：チュートリアル起動")]
		[SerializeField]
		private bool _isTutorial = false;
		
		/// <summary>
		/// 通常ダンジョン
		/// </summary>
		[SerializeField]
		private ContentNormal _contentNormal = null;

		/// <summary>
		/// チャレンジダンジョン
		/// </summary>
		[SerializeField]
		private ContentChallenge _contentChallenge = null;

		/// <summary>
		/// 一日一回ダンジョン
		/// </summary>
		[SerializeField]
		private ContentOnceDay _contentOnceDay = null;

		/// <summary>
		/// Powerup自動取得ボタン
		/// </summary>
		[SerializeField]
		private GameObject _autoPowerupBtnObject = null;

		/// <summary>
		/// シーンSE ノストラムハード スロットに入れた時
		/// </summary>
		[SerializeField]
		private string _seLabelNostrumSelect = string.Empty;

		/// <summary>
		/// シーンSE ノストラムハード スロットから外した時
		/// </summary>
		[SerializeField]
		private string _seLabelNostrumCancel = string.Empty;

		/// <summary>
		/// シーンSE パワーアップ自動 スロットに入れた時
		/// </summary>
		[SerializeField]
		private string _seLabelPowerupAutoSelect = string.Empty;

		/// <summary>
		/// シーンSE パワーアップ自動  スロットから外した時
		/// </summary>
		[SerializeField]
		private string _seLabelPowerupAutoCancel = string.Empty;

		/// <summary>
		/// シーン遷移先のシーン名
		/// </summary>
		private string _nextSceneName = string.Empty;

		/// <summary>
		/// ステータス
		/// </summary>
		private State _state = State.Setup;

		/// <summary>
		/// カメラ
		/// </summary>
		private UICamera _menuCamera = null;

		/// <summary>
		/// ウィンドウの種類
		/// </summary>
		private WindowType _currentWindowType = WindowType.Max;

		/// <summary>
		/// 買い出し候補になっているウィンドウの種類
		/// </summary>
		private WindowType _shopingWindowType = WindowType.Max;

		/// <summary>
		/// 所持ノストラムの数
		/// </summary>
		private int _holdNostrumNum = 0;

		/// <summary>
		/// 接続確認
		/// </summary>
		private bool _isConnected = false;

		/// <summary>
		/// コルーチンが走っているか
		/// </summary>
		private bool _isStartedCoroutine = false;

		/// <summary>
		/// パーティー編成をサーバーに送るか
		/// </summary>
		private bool _isUpdatePartyPage = false;

		/// <summary>
		/// チャレンジダンジョンか
		/// </summary>
		private bool _isChallengeDungeon = false;

		/// <summary>
		/// 通常ダンジョンか
		/// </summary>
		private bool _isNormalDungeon = false;
				
		/// <summary>
		/// 高難度ダンジョンか
		/// </summary>
		private bool _isHardModeDungeon = false;
		
		/// <summary>
		/// 一日一回ダンジョンか
		/// </summary>
		private bool _isOnceDayDungeon = false;
		
		/// <summary>
		/// サーバーにパーティ情報を送るか
		/// </summary>
		private bool _isUpdatePartySet = false;

		/// <summary>
		/// Powerup自動獲得ボタンのToggle
		/// </summary>
		private UIToggle _autoPowerupBtnToggle = null;

		/// <summary>
		/// 通信で取得したパーティ内容
		/// </summary>
		private GameNetworkCommand.ResponseUserPartyList _networkPartyList;

		/// <summary>
		/// 通信で取得したプロフィール情報
		/// </summary>
		private GameNetworkCommand.ResponseUserProfile _netowrkProfile;

		/// <summary>
		/// オーダー用 キャラリスト一覧（持っているマスターデータ）
		/// </summary>
		private List<DropdownListSort.ItemData> _masterCharaItemData;

		/// <summary>
		/// オーダー用 装備リスト一覧（持っているマスターデータ）
		/// </summary>
		private List<DropdownListSort.ItemData> _masterEquipmentItemData;

		/// <summary>
		/// IDKey参照用 キャラリスト
		/// </summary>
		private Dictionary<uint, DropdownListSort.ItemData> _dictCharaItemData;

		/// <summary>
		/// IDKey参照用 装備リスト
		/// </summary>
		private Dictionary<uint, DropdownListSort.ItemData> _dictEquipmentItemData;

		
		/// <summary>
		/// チャレンジダンジョンか
		/// </summary>
		/// <returns>チャレンジダンジョンか</returns>
		private bool IsChallengeDungeon()
		{
			// The three classifiers each re-read the selected area from MenuData and look up its
			// type in the area table, so Awake calls them once and caches the answers in fields.
			MenuData.SelectAreaDungeonInfo areaDungeonInfo = MenuData.GetSelectAreaDungeon();
			AreaType areaType = Table.AreaTable.GetAreaType(areaDungeonInfo.areaID);
			
			// True only when the selected area's type is Challenge.
			return (areaType == AreaType.Challenge) ? true : false;
		}

		/// <summary>
		/// 一日一回ダンジョンか
		/// </summary>
		/// <returns>一日一回ダンジョンか</returns>
		private bool IsOnceDayDungeon()
		{
			MenuData.SelectAreaDungeonInfo areaDungeonInfo = MenuData.GetSelectAreaDungeon();
			AreaType areaType = Table.AreaTable.GetAreaType(areaDungeonInfo.areaID);

			// True only when the selected area's type is OnceDay.
			return (areaType == AreaType.OnceDay ? true : false);
		}

		/// <summary>
		/// 高難度ダンジョンか
		/// </summary>
		/// <returns>高難度ダンジョンか</returns>
		private bool IsHardModeDungeon()
		{
			MenuData.SelectAreaDungeonInfo areaDungeonInfo = MenuData.GetSelectAreaDungeon();
			AreaType areaType = Table.AreaTable.GetAreaType(areaDungeonInfo.areaID);

			// A Hard area is neither Challenge nor OnceDay, so Awake also marks it as a normal
			// dungeon; both flags then go to _contentNormal.
			return (areaType == AreaType.Hard) ? true : false;
		}
		/// <summary>
		/// 獲得リストを作成する
		/// </summary>
		/// <returns>獲得素材ID</returns>
		private uint[] GetObtainIngredients()
		{
			MenuData.SelectAreaDungeonInfo areaDungeonInfo = MenuData.GetSelectAreaDungeon();
			// Ingredient IDs are keyed by the selected dungeon ID, not the area ID;
			// OnClickButtonRewardList passes them to the obtain-ingredient window.
			return Table.DungeonTable.GetIngredientIDs(areaDungeonInfo.dungeonID);
		}

		/// <summary>
		/// ノストラムの個数取得
		/// </summary>
		/// <returns>所持しているノストラムの個数</returns>
		private int GetNormalNostrumNum()
		{
			// Start clears useNostrum when this count is zero, and the shop flow compares it
			// before and after a purchase.
			return MenuData.userPropertyInfo.GetIngredientNostrum();
		}
		/// <summary>
		/// 通常ノストラムチェック
		/// </summary>
		/// <returns>通常ノストラムチェック</returns>
		private bool IsUseNormalNostrum()
		{
			// The left nostrum toggle handler writes this flag back through
			// MenuData.SetSelectAreaDungeonInfo.
			return MenuData.GetSelectAreaDungeon().useNostrum;
		}

		/// <summary>
		/// 特殊ノストラムの個数取得
		/// </summary>
		/// <returns>所持している特殊ノストラムの個数</returns>
		private int GetSpecialNostrumNum()
		{
			return MenuData.userPropertyInfo.GetSpecialIngredientNostrum();
		}
		/// <summary>
		/// 特殊ノストラムチェック
		/// </summary>
		/// <returns>特殊ノストラムチェック</returns>
		private bool IsUseSpecialNostrum()
		{
			return MenuData.GetSelectAreaDungeon().useSpecialNostrum;
		}

		#region window delegate

		/// <summary>
		/// Windowが閉じたときのコールバック
		/// </summary>
		public void WindowCloseDelegateWindowCloseAction()
		{
			// Start registers this with RootMenu as the window-close delegate, and
			// WindowCloseReactionFunction calls it after the shop closes. It rebuilds both nostrum
			// displays from the current stock and use flags, so purchases made in a window show
			// up.
			_scriptNostrumL.Initialize(this.GetNormalNostrumNum(), this.IsUseNormalNostrum());
			_scriptNostrumR.Initialize(this.GetSpecialNostrumNum(), this.IsUseSpecialNostrum());
		}
		#endregion

		#region 基底クラスメソッド

		/// <summary>
		///	生成処理
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			// Start, Update and the network callbacks read these cached flags. They are set once
			// here and not recomputed.
			_isChallengeDungeon = IsChallengeDungeon();
			_isOnceDayDungeon = IsOnceDayDungeon();
			// Normal means neither Challenge nor OnceDay. For example, a Hard area gives
			// _isNormalDungeon true and _isHardModeDungeon true.
			_isNormalDungeon = (_isChallengeDungeon || _isOnceDayDungeon) ? false : true;
			_isHardModeDungeon = IsHardModeDungeon();

			// The field is reset to false before the expression, so the inspector value has no
			// effect. The tutorial then runs only when the First tutorial is not ended and the
			// saved progress is GetDungeon.
			_isTutorial = false;
			TutorialProgress progress = Backup.BackupData.userInfo.GetTutorialProgress();
			bool isEndTutorial = Backup.BackupData.userInfo.IsTutorialEnd(TutorialType.First);
			_isTutorial =  _isTutorial == true ? _isTutorial : ((isEndTutorial == false) && progress == TutorialProgress.GetDungeon) ? true : false;
			_tutorial.SetActive(_isTutorial);
			_tutorial.LoadScene(true, 0);
			// The step callback registered here only logs the step number.
			_tutorial.SetCallbackAdvancedStep(AdvancedTutorialStepReaction);
		}

		/// <summary>
		///	開始処理
		/// </summary>
		protected override void Start()
		{
			// 力粉かスペシャル力粉を持っていない場合は使用しない
			MenuData.SelectAreaDungeonInfo info = MenuData.GetSelectAreaDungeon();
			// A use flag left on from an earlier visit is cleared when none of that nostrum is
			// held. The changed info is written back with SetSelectAreaDungeonInfo.
			if (this.GetNormalNostrumNum() == 0) {
				info.useNostrum = false;
			}
			if (this.GetSpecialNostrumNum() == 0) {
				info.useSpecialNostrum = false;
			}
			MenuData.SetSelectAreaDungeonInfo(info);

			// Each owned character becomes one ItemData, added both to the list used by auto order
			// and to a dictionary keyed by management ID. Dictionary.Add throws on a repeated key,
			// so management IDs must be unique among the slots.
			_masterCharaItemData = new List<DropdownListSort.ItemData>();
			_dictCharaItemData = new Dictionary<uint, DropdownListSort.ItemData>();

			Dictionary<ValueUInt, BackupData.MyCharaInfo.MyChara> charas = BackupData.myCharaInfo.slots;
			foreach (KeyValuePair<ValueUInt, BackupData.MyCharaInfo.MyChara> data in charas)
			{
				// 自動オーダー用キャラリスト
				DropdownListSort.ItemData itemData = new DropdownListSort.ItemData(data.Value);
				_masterCharaItemData.Add(itemData);

				// IDKey参照用 キャラリスト
				_dictCharaItemData.Add(itemData.managementID, itemData);
			}

			// Equipment is handled the same way. SetItemDataNowSetting indexes both dictionaries
			// directly, so every non-invalid ID on a party character must be present here, or the
			// lookup throws KeyNotFoundException.
			_masterEquipmentItemData = new List<DropdownListSort.ItemData>();
			_dictEquipmentItemData = new Dictionary<uint, DropdownListSort.ItemData>();

			Dictionary<ValueUInt, BackupData.MyEquipmentInfo.MyEquipment> equipment = BackupData.myEquipmentInfo.slots;
			foreach (KeyValuePair<ValueUInt, BackupData.MyEquipmentInfo.MyEquipment> data in equipment)
			{
				// 自動オーダー用装備リスト
				DropdownListSort.ItemData itemData = new DropdownListSort.ItemData(data.Value);
				_masterEquipmentItemData.Add(itemData);

				// IDKey参照用 装備リスト
				_dictEquipmentItemData.Add(itemData.managementID, itemData);
			}

			// The toggle must exist on the button object. It starts from the saved flag, and a
			// changed value is persisted only in RootMenuDownButtonCoroutine. The button is shown
			// only for dungeons already cleared.
			_autoPowerupBtnToggle = _autoPowerupBtnObject.GetComponent<UIToggle>();
			Debug.Assert(_autoPowerupBtnToggle != null);
			_autoPowerupBtnToggle.value = Backup.BackupData.userInfo.flgPowerupAutoMode;
			_autoPowerupBtnObject.SetActive(MenuData.GetSelectAreaDungeon().isDungeonCleared);

			base.Start();

			// Network results and window-tracking state are cleared before any request starts.
			// WindowType.Max serves as "no window".
			_networkPartyList = null;
			_netowrkProfile = null;
			_balloonManager.Initialize(null);
			_windowManager.Initialize(null);
			_menuCamera = null;
			_currentWindowType = WindowType.Max;
			_shopingWindowType = WindowType.Max;
			_holdNostrumNum = 0;
			// Each nostrum display gets its held count and current use flag, plus whether this is
			// a once-day dungeon.
			_scriptNostrumL.Initialize(this.GetNormalNostrumNum(), this.IsUseNormalNostrum());
			_scriptNostrumL.SetOnceDayDungeon(_isOnceDayDungeon);
			_scriptNostrumR.Initialize(this.GetSpecialNostrumNum(), this.IsUseSpecialNostrum());
			_scriptNostrumR.SetOnceDayDungeon(_isOnceDayDungeon);
			_scriptPartySet.Initialize(-1);
			_contentNormal.Initialize(_isNormalDungeon, _isHardModeDungeon);
			_contentChallenge.Initialize(_isChallengeDungeon, _programText);
			_contentOnceDay.Initialize(_isOnceDayDungeon, _programText);

			// The background is replaced only when the area has a valid background ID. Otherwise
			// the sprite keeps whatever the prefab set.
			uint bgAreaID = MenuData.GetSelectAreaDungeon().backgroundAreaID;
			if (bgAreaID != Defines.InvalidID) {
				_spriteBG.atlas = TextureLoader<AreaBGTextureLoader>.LoadSyncTexture(bgAreaID, false);
				_spriteBG.spriteName = AreaBGTextureLoader.GetSpriteName(bgAreaID);
			}

			// GameObject.Find returns null when no active object has that name, and the next call
			// would then throw. An active object with that name must exist when Start runs.
			GameObject iconIngredient = GameObject.Find("Icon_Ingredient");
			iconIngredient.SetActive(false);

			// After these two calls, closing any window refreshes the nostrum displays. The down
			// button saves or uploads party data through RootMenuDownButtonCoroutine.
			RootMenu.GetInstance().SetWindowCloseDelegate(this.WindowCloseDelegateWindowCloseAction);
			RootMenu.GetInstance().SetDownButtonCoroutine(this.RootMenuDownButtonCoroutine);

			// The call passes true, which sets _isConnected, a condition the Setup state checks
			// before moving on.
			this.ConnectCallback(true);

			_state = State.Setup;
		}

		/// <summary>
		///	更新処理
		/// </summary>
		protected override void Update()
		{
			// The camera is looked up every frame until RootMenu returns one, and only then handed
			// to the window manager.
			this.SetMenuCameraForWindowManager();
			base.Update();

			switch (_state)
			{
			case State.Setup:
				// All three conditions must hold in the same frame. _tutorial.Setup(true) is
				// polled again each frame until it reports ready.
				if (RootMenu.GetInstance().IsSceneSettingAvailable() && _tutorial.Setup(true) && _isConnected == true)
				{
					// 設定完了
					_state = State.GetNetworkData;
				}
				break;
			case State.GetNetworkData:
				// The state moves to WaitNetworkData before the coroutine starts, so this case
				// runs once. The coroutine later sets InitializeScene.
				_state = State.WaitNetworkData;
				StartCoroutine(GetNetworkDataCoroutine());
				break;
			case State.InitializeScene:
				// This state is reached when GetNetworkDataCoroutine finishes, or directly from
				// ConnectCallback(false). The party pages are filled from _networkPartyList, or
				// from empty characters when it is null.
				this.InitializePartySet();
				_contentChallenge.SetReachingFloor(_isChallengeDungeon, _netowrkProfile);

				// タイトルテキスト表示
				if (_isChallengeDungeon) {
					// A challenge dungeon uses a fixed program text for the title. Other dungeons
					// show the selected area's name.
					RootMenu.GetInstance().SetMainText(_programText.GetText(9, false));
				} else {
					RootMenu.GetInstance().SetMainText(Table.AreaTable.GetName(MenuData.GetSelectAreaDungeon().areaID));
				}

				// The fade-in starts only after the pages and title are set, and the scene then
				// idles in Main until a button calls ChangeScene.
				SceneManager.GetInstance().SetSceneFadeInStart();
				_state = State.Main;
				break;
			case State.Main:
				break;
			case State.BackupSave:
				// The registered down-button coroutine is cleared, and ChangeSceneCoroutine runs
				// that coroutine itself before loading the target scene.
				RootMenu.GetInstance().ClearDownButtonCoroutine();
				StartCoroutine(this.ChangeSceneCoroutine());
				// The ChangeScene state does nothing while the coroutine runs. The coroutine sets
				// Exit when it finishes.
				this._state = State.ChangeScene;
				break;
			case State.ChangeScene:
				break;
			case State.Exit:
				break;
			case State.WaitNetworkData:
				break;
			case State.EndNetworkData:
				break;
			}
		}
		#endregion

		#region シーン遷移

		/// <summary>
		/// シーン遷移の開始
		/// </summary>
		/// <param name="sceneName">遷移するシーン名</param>
		protected void ChangeScene(string sceneName)
		{
			// Only the target and the state are recorded here. The next Update in BackupSave does
			// the saving and loading.
			this._nextSceneName = sceneName;
			this._state = State.BackupSave;
		}

		/// <summary>
		/// シーン遷移の終了
		/// </summary>
		/// <returns>my IEnumerator</returns>
		protected virtual IEnumerator ChangeSceneCoroutine()
		{
			// The load waits until party upload and local saves have finished. If
			// _isStartedCoroutine is already set, the inner coroutine returns at once without
			// saving.
			yield return StartCoroutine(this.RootMenuDownButtonCoroutine());

			// With an empty target name, no scene is loaded, but the state still becomes Exit.
			if (_nextSceneName.Length > 0) {
				SceneManager.GetInstance().LoadNewScene(_nextSceneName, true, true);
			}
			this._state = State.Exit;
		}

		#endregion

		/// <summary>
		/// RootMenu.DownButtonCoroutineをオーバーライド（下の共通メニューボタンのコールバック）
		/// </summary>
		/// <returns>my IEnumelator</returns>
		protected virtual IEnumerator RootMenuDownButtonCoroutine()
		{
			// GetNetworkDataCoroutine shares this guard flag, so while one of the two coroutines
			// holds it, the other returns immediately.
			if (_isStartedCoroutine) {
				yield break;
			}
			_isStartedCoroutine = true;

			// 通信して、チェックタイム入れる
			if (_isUpdatePartySet) {
				// The upload happens only after OnClickButtonAutoOrder has set _isUpdatePartySet.
				// The loop ends only when EndNetworkDataPartyCallback clears that flag.
				NetworkCommand.RequestUserPartyListUpdate uploadData = _scriptPartySet.GetNetworkDataParty();
				GameNetworkRequestSet.SetPartyData(
					this.SetNetworkDataPartyCallback,
					uploadData,
					GameNetworkManager.ConnectingWindowType.Mask,
					this.EndNetworkDataPartyCallback);

				while (_isUpdatePartySet) {
					yield return null;
				}
			}

			// ChangePageCallback has already stored the last page index in partyInfo. Here it is
			// written to local storage only if a page change happened.
			if (_isUpdatePartyPage) 
			{
				// ローカルにパーティ保存
				BackupData.partyInfo.Save();
			}

			// The user-info save is skipped when the toggle still matches the saved auto-powerup
			// flag.
			if (BackupData.userInfo.flgPowerupAutoMode != _autoPowerupBtnToggle.value)
			{
				BackupData.userInfo.flgPowerupAutoMode = _autoPowerupBtnToggle.value;
				BackupData.userInfo.Save();
			}

			// Releasing the guard lets either coroutine run again.
			_isStartedCoroutine = false;
		}
		#region ボタン

		/// <summary>
		/// 吹き出しボタンコールバック
		/// </summary>
		/// <param name="buttonIndex">buttonIndex</param>
		public void BalloonReactionFunction(int buttonIndex)
		{
			Debug.Log("call BalloonReactionFunction : buttonIndex" + buttonIndex);
		}

		/// <summary>
		/// 吹き出しボタンコールバック
		/// </summary>
		/// <param name="buttonIndex">buttonIndex</param>
		public void BalloonCloseReactionFunction(int buttonIndex)
		{
			Debug.Log("call BalloonCloseReactionFunction : buttonIndex" + buttonIndex);
		}
		/// <summary>
		/// シーン固有ウィンドウのボタンコールバック
		/// </summary>
		/// <param name="buttonIndex">buttonIndex</param>
		public void WindowReactionFunction(int buttonIndex)
		{
			Debug.Log("call WindowReactionFunction : buttonIndex" + buttonIndex);
		}

		/// <summary>
		/// シーン固有ウィンドウのクローズボタンコールバック
		/// </summary>
		/// <param name="buttonIndex">buttonIndex</param>
		public void WindowCloseReactionFunction(int buttonIndex)
		{
			Debug.Log("call WindowCloseReactionFunction : buttonIndex" + buttonIndex);

			// Button 0 on an empty-nostrum prompt opens the shop on its ingredient tab. The
			// current count is recorded so that closing the shop can tell whether a purchase
			// happened.
			if (_currentWindowType == WindowType.EmptyNostrum || _currentWindowType == WindowType.EmptySpecialNostrum) {
				if (buttonIndex == 0) {
					_shopingWindowType = _currentWindowType;
					_holdNostrumNum = (_shopingWindowType == WindowType.EmptyNostrum) ? this.GetNormalNostrumNum() : this.GetSpecialNostrumNum();
					_currentWindowType = WindowType.ShopManager;

					WindowShopManager window = (WindowShopManager)_windowManager.ShowWindow((int)_currentWindowType);
					window.SetTypeFirstOpenTabForBuyGoods(WindowBuyGoods.ReceiveGoodsInfo.TmpGoodsType.Ingredient);
				}
			}
			else if (_currentWindowType == WindowType.ShopManager) {
				// The counts are read, and the displays rebuilt, before the toggle handlers run,
				// so IsEnable reflects the new stock. For example, held 0 and now 3: 0 < 3, so the
				// nostrum is switched on.
				int curNormalNostrumNum = this.GetNormalNostrumNum();
				int curSpecialNostrumNum = this.GetSpecialNostrumNum();
				this.WindowCloseDelegateWindowCloseAction();
				
				if (_shopingWindowType == WindowType.EmptyNostrum) {
					if (_holdNostrumNum < curNormalNostrumNum) {
						// The handler runs while the toggle still reads false, so it writes a use
						// flag of true and plays the select SE. The toggle is then set true to
						// match; reversing the order would write false.
						OnClickButtonNostrumL();
						_toggleNostrumL.value = true;
					}
				} else if (_shopingWindowType == WindowType.EmptySpecialNostrum) {
					if (_holdNostrumNum < curSpecialNostrumNum) {
						OnClickButtonNostrumR();
						_toggleNostrumR.value = true;
					}
				}

				// The reset keeps a later ShopManager close from repeating the purchase check.
				_shopingWindowType = WindowType.Max;
				_holdNostrumNum = 0;
			}
		}

		#endregion

		#region 吹き出し/ウィンドウ
		/// <summary>
		/// WindowManagerにカメラを登録
		/// </summary>
		private void SetMenuCameraForWindowManager()
		{
			// The field stays null, and the lookup is retried, until RootMenu supplies a camera.
			if (_menuCamera == null) {
				_menuCamera = RootMenu.GetInstance().GetUICamera();
				if (_menuCamera != null) {
					_windowManager.SetRootMenuCamera(_menuCamera);
				}
			}
		}

		/// <summary>
		/// リストボタン
		/// </summary>
		public void OnClickButtonRewardList()
		{
			// _currentWindowType is set before showing because WindowCloseReactionFunction
			// branches on it when the window closes.
			_currentWindowType = WindowType.Ingredient;
			// 素材データウィンドウ
			WindowObtainIngredient window = (WindowObtainIngredient)_windowManager.ShowWindow((int)_currentWindowType);
			// The window gets the ingredient template object and the dungeon's ingredient IDs, and
			// is set up right after.
			window.Initialize(_masterIngredient, this.GetObtainIngredients());
			window.Setup();
		}

		/// <summary>
		///	確定ボタンコールバック
		/// </summary>
		public void OnClickButtonOk()
		{
			// パーティに誰かが存在するか調べる
			if (_scriptPartySet.GetCurrentPageCharaNum() > 0) {
				// パーティの位置を保存
				BackupData.dungeonProcessInfo.SetPartyCharaSetIndex(_scriptPartySet.GetCurrentPageIdx());
				// The page index is saved only when the current page has at least one character.
				// The scene change itself is deferred to the BackupSave state.
				BackupData.dungeonProcessInfo.Save();

				ChangeScene("DungeonHelperSelectScene");
			} else { 
				// 出演者が１人もいない
				this._currentWindowType = WindowType.EmptyCharaSet;
				// EmptyCharaSet matches no branch in WindowCloseReactionFunction, so closing this
				// error window changes nothing else.
				WindowErrorCommon window = (WindowErrorCommon)_windowManager.ShowWindow((int)_currentWindowType);
				window.SetWindowParamater(
					_programTextErrCommon.GetText(24, false),	// オススメ助人
					_programTextErrCommon.GetText(25, false),	// パーティ無いので出来ない
					WindowErrorCommon.WindowType.OK);
			}
		}

		/// <summary>
		///	ボタンコールバック「編成」
		/// </summary>
		public void OnClickButtonPartyForm()
		{
			// Like every exit, this goes through ChangeScene, so the party upload and the saves
			// run first.
			this.ChangeScene("PartyFormScene");
		}

		/// <summary>
		/// ノストラムボタンSE
		/// </summary>
		/// <param name="bCheck">チェックするか</param>
		void PlaySE4ButtonNostrum( bool bCheck)
		{
			// A toggle value of true plays the cancel label, and false plays the select label.
			if( bCheck)
				SoundManager.PlaySE( _seLabelNostrumCancel, 0f, -1);
			else
				SoundManager.PlaySE( _seLabelNostrumSelect, 0f, -1);
		}

		/// <summary>
		///	ボタンコールバック「ノストラム左」
		/// </summary>
		public void OnClickButtonNostrumL()
		{
			PlaySE4ButtonNostrum(_toggleNostrumL.value);

			// When the nostrum is usable, the use flag is written as the opposite of the toggle
			// value read here. When it is not, a MoveNo prompt opens, and its close is handled in
			// WindowCloseReactionFunction.
			if (_scriptNostrumL.IsEnable()) {
				Debug.Log("Skip OnClickButtonNostrumL.");

				MenuData.SelectAreaDungeonInfo info = MenuData.GetSelectAreaDungeon();
				info.useNostrum = !_toggleNostrumL.value;
				MenuData.SetSelectAreaDungeonInfo(info);
			}
			else {
				Debug.Log("Please, Go to Nostrum Shop.");
				// Recording EmptyNostrum makes button 0 of this prompt open the shop for normal
				// nostrum.
				this._currentWindowType = WindowType.EmptyNostrum;
				WindowCommon window = (WindowCommon)_windowManager.ShowWindow((int)_currentWindowType);
				window.SetWindowParamater(
					WindowCommon.ButtonSetType.MoveNo, 
					_programTextCommon.GetText(14, false), 
					_programTextCommon.GetText(15, false));
			}
		}

		/// <summary>
		///	ボタンコールバック「ノストラム右」
		/// </summary>
		public void OnClickButtonNostrumR()
		{
			PlaySE4ButtonNostrum(_toggleNostrumR.value);

			if (_scriptNostrumR.IsEnable()) {
				Debug.Log("Skip OnClickButtonNostrumR.");

				MenuData.SelectAreaDungeonInfo info = MenuData.GetSelectAreaDungeon();
				// This mirrors the left handler but writes useSpecialNostrum.
				info.useSpecialNostrum = !_toggleNostrumR.value;
				MenuData.SetSelectAreaDungeonInfo(info);
			}
			else {
				Debug.Log("Please, Go to Nostrum Shop.");
				// EmptySpecialNostrum sends the later shop check to the special nostrum count.
				this._currentWindowType = WindowType.EmptySpecialNostrum;
				WindowCommon window = (WindowCommon)_windowManager.ShowWindow((int)_currentWindowType);
				window.SetWindowParamater(
					WindowCommon.ButtonSetType.MoveNo, 
					_programTextCommon.GetText(14, false), 
					_programTextCommon.GetText(16, false));
			}
		}

		/// <summary>
		/// ボタンコールバック「powerup自動取得」
		/// </summary>
		public void OnClickButtonPowerupAuto()
		{
			// Only the sound depends on the toggle. The flag itself is saved when the scene is
			// left.
			if (_autoPowerupBtnToggle.value) {
				SoundManager.PlaySE(_seLabelPowerupAutoCancel, 0f, -1);
			} else {
				SoundManager.PlaySE(_seLabelPowerupAutoSelect, 0f, -1);
			}
		}
		#endregion

		#region 吹き出し/ウィンドウ

		/// <summary>
		/// キャラ情報ウィンドウを開く
		/// </summary>
		/// <param name="param">IDOptionParam</param>
		private void OpenWindowCharaInfo(IconBase.ParameterForBalloon param)
		{
			// Icons with an invalid management ID are ignored.
			if (param._managementID == Defines.InvalidID) {
				return;
			}

			// The page index comes from option slot 2 and the character index from slot 0. The
			// page index must be within the party set's page array.
			int optionPageIdx = IconChara.Options.GetUserOption(param._options, 2);
			int optionCharaIdx = IconChara.Options.GetUserOption(param._options, 0);

			PartySetPageBase[] pages = this._scriptPartySet.GetPartySetPages();
			PartySetPageBase page = pages[optionPageIdx];

			int charaNum = page.GetPageCharaNum();
			Character[] charas = new Character[charaNum];
			for (int i = 0; i < charaNum; i++) {
				charas[i] = page.GetPageChara(i).gameCharacter;
				// Slots whose character has an invalid management ID are passed to the info window
				// as null.
				if (charas[i].managementCharaID == Defines.InvalidID) {
					charas[i] = null;
				}
			}

			_currentWindowType = WindowType.CharacterInfo;
			Game.Prefab.CharaInfoController window = (Game.Prefab.CharaInfoController)_windowManager.ShowWindow((int)_currentWindowType);
			window.SetWindowCharaInfo(charas, optionCharaIdx, false, null, false);
		}

		/// <summary>
		/// 装備アイテム詳細吹き出しを表示
		/// </summary>
		/// <param name="param">表示するアイコンのパラメータ</param>
		private void OpenBalloonEquipment(IconBase.ParameterForBalloon param)
		{
			// The balloon is placed at the icon's world position and shows the item's table ID
			// with the quality decoded from its options.
			int quality = IconEquipment.Options.GetQualityValue(param._options);

			Window window = this._balloonManager.ShowWindow((int)BalloonType.Equipment);
			BalloonEquipment balloonWindow = window.GetComponent<BalloonEquipment>();
			balloonWindow.SetPosition(param._worldPosX, param._worldPosY);
			balloonWindow.SetParameter(param._tableID, quality);
		}

		/// <summary>
		/// 装備アイテム吹き出しを閉じる
		/// </summary>
		private void CloseBalloonEquipment()
		{
			this._balloonManager.CloseWindow((int)BalloonType.Equipment);
		}
		#endregion

		/// <summary>
		/// ページ変更時ページ情報をローカルに保存するコールバック
		/// </summary>
		/// <param name="currentObject">currentObject</param>
		/// <param name="currentPage">currentPage</param>
		private void ChangePageCallback(GameObject currentObject, int currentPage)
		{
			// The index is only stored in memory here, and _isUpdatePartyPage makes
			// RootMenuDownButtonCoroutine save it on exit.
			BackupData.partyInfo.SetLastSelectPartyIndex(currentPage);
			_isUpdatePartyPage = true;
		}

		/// <summary>
		/// パーティー編成
		/// </summary>
		private void InitializePartySet()
		{
			// Only Party-type pages receive data, and partyCount numbers them separately from the
			// page index. For example, pages [Party, other, Party] give page 0 party 0 and page 2
			// party 1.
			PartySetPageBase[] pages = _scriptPartySet.GetPartySetPages();
			int partyCount = 0;
			for (int i = 0; i < pages.Length; ++i)
			{
				PartySetPageBase page = pages[i];
				if (page.GetPageType() == Game.Prefab.PartySet.PageType.Party)
				{
					page.Set(i, GetPartySetData(partyCount));
					partyCount++;
				}
			}

			// The last selected page is restored before the page-change callback is added. The
			// tutorial starts once the pages are filled.
			_scriptPartySet.SetPage(BackupData.partyInfo.GetLastSelectPartyIndex());
			_scriptPartySet.AddChangingPageCallback(ChangePageCallback);
			_tutorial.StartTutorial();
		}

		/// <summary>
		/// パーティーセットのデータを取得する
		/// </summary>
		/// <param name="partyNo">パーティー番号</param>
		/// <returns>パーティセットのデータ</returns>
		private Character[] GetPartySetData(int partyNo)
		{
			// With network data, each slot is built from the party list. Without it, each of the
			// PartyMyCharaNum slots gets an invalid-ID character with empty equipment.
			Character[] charas = new Character[Defines.PartyMyCharaNum];

			if (_networkPartyList != null)
			{
				for (int i = 0; i < Defines.PartyMyCharaNum; i++) {
					charas[i] = Character.CreateFromPartyChara(partyNo, i, this._networkPartyList);
				}
			}
			else
			{
				uint[] equipmentIDs = CharaEquipments.CreateEmptyEquipmets();
				for (int i = 0; i < Defines.PartyMyCharaNum; i++) {
					charas[i] = Character.CreateFromManagementChara(Defines.InvalidID, equipmentIDs);
				}
			}

			CharaEquipments.ManagementIDChecker(charas);
			return charas;
		}
		
		/// <summary>
		/// 通信
		/// </summary>
		/// <param name="isSuccess">成功したか</param>
		private void ConnectCallback(bool isSuccess)
		{
			// On failure, the network fetch is skipped and InitializeScene builds the pages from
			// empty characters.
			if (isSuccess) {
				_isConnected = true;
			} else {
				// 通信できなかったらローカルで進める
				_state = State.InitializeScene;
			}
		}
		/// <summary>
		/// 通信:パーティ情報取得コールバック
		/// </summary>
		/// <param name="partyData">取得したデータ</param>
		private void ResponseGetPartyDataCallback(GameNetworkCommand.ResponseUserPartyList partyData)
		{
			// In tutorial or challenge mode, this response ends the wait. Otherwise
			// EndGameNetworkCallback does, so exactly one of the two sets EndNetworkData.
			_networkPartyList = partyData;

			if (_isTutorial || _isChallengeDungeon) {
				_state = State.EndNetworkData;
			}
		}

		private void EndGameNetworkCallback()
		{
			// This is the complement of ResponseGetPartyDataCallback, which ends the wait in
			// tutorial or challenge mode.
			if (_isTutorial || _isChallengeDungeon) {
			} else {
				_state = State.EndNetworkData;
			}
		}

		/// <summary>
		/// 通信:プロフィール情報取得コールバック
		/// </summary>
		/// <param name="profileData">取得したデータ</param>
		private void ResponseGetProfileDataCallback(GameNetworkCommand.ResponseUserProfile profileData)
		{
			_netowrkProfile = profileData;

			// SetReachingFloor uses the stored profile. The response ends the wait only in
			// tutorial mode; otherwise EndGameNetworkProfileCallback does.
			if (_isTutorial) {
				_state = State.EndNetworkData;
			}
		}

		private void EndGameNetworkProfileCallback()
		{
			// This is the complement of the tutorial check in ResponseGetProfileDataCallback.
			if (_isTutorial) {
			} else {
				_state = State.EndNetworkData;
			}
		}

		/// <summary>
		/// 通信:チュートリアル情報を更新
		/// </summary>
		/// <param name="success">成功したか</param>
		private void ResponseIsSuccessCallback( bool success)
		{
		}

		private void EndGameNetworkTutorialCallback()
		{
			// The tutorial-progress wait ends only through this end callback.
			_state = State.EndNetworkData;
		}

		/// <summary>
		/// 必要なデータの取得
		/// </summary>
		/// <returns>my IEnumelator</returns>
		private IEnumerator GetNetworkDataCoroutine()
		{
			// The guard is shared with RootMenuDownButtonCoroutine, and the state is held at
			// WaitNetworkData while requests run.
			if (this._isStartedCoroutine) {
				yield break;
			}
			_isStartedCoroutine = true;
			_state = State.WaitNetworkData;
			
			GameNetworkRequestSet.GetPartyData(
				this.ResponseGetPartyDataCallback,
				GameNetworkManager.ConnectingWindowType.Mask,
				this.EndGameNetworkCallback);

			// Each wait loop ends when a callback sets EndNetworkData. Before each later request,
			// the state is set back to WaitNetworkData so its loop actually waits.
			while (_state != State.EndNetworkData) {
				yield return null;
			}

			// The profile is fetched only for challenge dungeons, where SetReachingFloor uses it.
			if (_isChallengeDungeon) {
				_state = State.WaitNetworkData;
				
				GameNetworkRequestSet.GetProfileData(
					this.ResponseGetProfileDataCallback,
					GameNetworkManager.ConnectingWindowType.Mask,
					this.EndGameNetworkProfileCallback);

				while (_state != State.EndNetworkData) {
					yield return null;
				}
			}

			if (_isTutorial) {
				_state = State.WaitNetworkData;
				NetworkCommand.RequestUserTutorialProgressUpdate data = new NetworkCommand.RequestUserTutorialProgressUpdate();
				// The request carries a fixed progress value. Once it completes, the local
				// progress is advanced by one and saved.
				data.tutorialProgress = 9;
				GameNetworkRequestSet.SetTutorialProgress(
					this.ResponseIsSuccessCallback,
					data,
					GameNetworkManager.ConnectingWindowType.Mask,
					this.EndGameNetworkTutorialCallback);

				while (_state != State.EndNetworkData) {
					yield return null;
				}
				BackupData.userInfo.AddTutorialProgress(1);
				BackupData.userInfo.Save();
			}

			// The next Update handles InitializeScene, and the guard is released.
			_state = State.InitializeScene;
			_isStartedCoroutine = false;
		}

		/// <summary>
		/// チュートリアルの進行による反応
		/// </summary>
		/// <param name="mode">チュートリアルモード</param>
		/// <param name="step">進行したステップ番号</param>
		private void AdvancedTutorialStepReaction(int mode, int step)
		{
			Debug.Log("Step=" + step);
		}
		/// <summary>
		/// 解放時処理
		/// </summary>
		public override void PreDestroy()
		{
			// The party set is released before the base class teardown.
			_scriptPartySet.PreDestroy();
			base.PreDestroy();
		}

		/// <summary>
		/// 通信結果コールバック（SetPartyData専用）
		/// </summary>
		/// <param name="success">secuss</param>
		protected void SetNetworkDataPartyCallback(bool success)
		{
		}

		/// <summary>
		/// 通信終了（SetPartyData専用）
		/// </summary>
		protected void EndNetworkDataPartyCallback()
		{
			// Clearing this flag ends the upload wait loop in RootMenuDownButtonCoroutine.
			_isUpdatePartySet = false;
		}

		/// <summary>
		/// スクリプトオーダー押下
		/// </summary>
		public void OnClickButtonAutoOrder()
		{
			// Auto order works on the current page only: it reads that page's characters, lets
			// AutoOrder choose a new lineup, writes the lineup back and flags it for upload on
			// exit.
			PartySetPageBase pages = _scriptPartySet.GetCurrentPages();
			Character[] setCharas = new Character[Defines.PartyMyCharaNum];
			List<DropdownListSort.ItemData> willUseCharaItemData = new List<DropdownListSort.ItemData>();
			List<DropdownListSort.ItemData> willUseEquipmentItemData = new List<DropdownListSort.ItemData>();

			for (int idx =0; idx < setCharas.Length; ++idx)
			{
				// The current page must hold at least PartyMyCharaNum characters.
				setCharas[idx] = pages.GetPageChara(idx).GetInfo();//編成候補を右ビューに
			}

			// 現在の編成候補を利用不能
			SetItemDataNowSetting(true, setCharas);

			// 編成候補を再設定
			setCharas = PartyFormPaletteUtility.AutoOrder.Get(_masterCharaItemData, _masterEquipmentItemData, setCharas, ref willUseCharaItemData, ref willUseEquipmentItemData );
			
			// 更新した編成候補を利用可能
			SetItemDataNowSetting(false, setCharas);

			// 更新した編成候補を反映
			pages.Set(pages.pageIdx, setCharas);
			// The page is refreshed, and the flag makes RootMenuDownButtonCoroutine upload this
			// lineup.
			_scriptPartySet.UpdateForceCurrentPage();
			//パーティ編成情報 通信開始フラグ
			_isUpdatePartySet = true;
		}

		/// <summary>
		/// マスターデータの使い中フラグを変更、利用不能か利用可能かを設定
		/// </summary>
		/// <param name="bNowSetting">使い中にするか</param>
		/// <param name="charas">対象のキャラ</param>
		private void SetItemDataNowSetting(bool bNowSetting, Character[] charas)
		{
			// Every element must be non-null. Each valid character ID and each valid equipment ID
			// has its bNowSetting flag set in the lookup dictionaries built in Start.
			for (int i = 0; i < charas.Length; ++i)
			{
				uint[] equipmentIDs = charas[i].managementEquipmentIDs;
				if (charas[i].managementCharaID != Defines.InvalidID)
				{
					_dictCharaItemData[charas[i].managementCharaID].bNowSetting = bNowSetting;
				}

				for (int j = 0; j < equipmentIDs.Length; ++j)
				{
					if (equipmentIDs[j] != Defines.InvalidID)
					{
						_dictEquipmentItemData[equipmentIDs[j]].bNowSetting = bNowSetting;
					}
				}
			}
		}

		/// <summary>
		/// 吹き出しの種類
		/// </summary>
		public enum BalloonType
		{
			/// <summary>
			/// These values are cast to int and used as window indices in _balloonManager.
			/// </summary>
			Equipment = 0,
			Max = 1,
		}

		/// <summary>
		/// ステータス
		/// </summary>
		private enum State
		{
			/// <summary>
			/// The numbers are only labels. Update switches on the names, and the network wait
			/// states follow Exit.
			/// </summary>
			Setup = 0,
			GetNetworkData = 1,
			InitializeScene = 2,
			Main = 3,
			BackupSave = 4,
			ChangeScene = 5,
			Exit = 6,
			WaitNetworkData = 7,
			EndNetworkData = 8,
		}

		/// <summary>
		/// ウィンドウの種類
		/// </summary>
		public enum WindowType
		{
			/// <summary>
			/// These values are cast to int as window indices for _windowManager, and Max marks
			/// that no window or shop candidate is tracked.
			/// </summary>
			Ingredient = 0,
			EmptyCharaSet = 1,
			EmptyNostrum = 2,
			EmptySpecialNostrum = 3,
			CharacterInfo = 4,
			ShopManager = 5,
			Max = 6,
		}
	}
}
