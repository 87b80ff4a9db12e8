/*
 * Runs a sell screen where the player marks owned characters and equipment in a palette and trades
 * them for premium points. Update drives a state machine that waits for the root menu, fetches
 * party and profile data, fills the palette and then idles in Main. SwitchSelectable and
 * SelectEquipmentCallback change the selection flags on the master item lists and keep the
 * counters and labels in step. The sell button builds a SellInfo, shows confirmation windows, and
 * then NetworkSellItemsCoroutine sends lock changes and the sale before removing sold items
 * locally. _state is shared by Update, the coroutines and the network callbacks, and
 * _isStartedCoroutine stops the guarded coroutines from overlapping.
 */
namespace SellModeScene
{

// <summary>
// 仲介モード:目的選択シーンルート
// </summary>
public class Root : Game.RootMenuSceneRoot
{
	#region - define -
	// 選択できるアイテムの数を決める値
	private const int SelectableItemMax = 99;
	// プレミアムソードのTable.EquipmentParameter.ID
	private const uint PremiumSwordID = 2210001u;
	#endregion

	#region - public type -
	/// <summary>
	/// Besides steering Update, _state is the handshake for network waits: a coroutine sets
	/// WaitNetworkData, sends a request and loops until a callback writes EndNetworkData.
	/// </summary>
	protected enum State
	{
		Setup,					// セットアップ
		GetNetworkData,			// 通信データ取得
		InitializeScene,		// シーン初期化
		Main,					// メイン
		SellWindow,				// 売却ウィンドウ表示中
		SetNetworkData,			// 通信データ更新(シーン移行時に行う)
		ChangeScene,			// シーン移行
		Exit,					// 終了
		WaitNetworkData,		// 通信待機中
		EndNetworkData,			// 通信終了
	}

	/// <summary>
	/// Values are cast to int and passed as window indices to ShowWindow and CloseWindow;
	/// _currentWindowType holds the open one so WindowCloseReactionFunction knows how to react, and
	/// Max means no window.
	/// </summary>
	protected enum WindowType
	{
		CharacterInfo,			// キャラクター情報
		EquipmentInfo,			// 装備情報
		Completion,				// 売却完了
		Confirmation,			// 売却確認
		RarityConfirmation,		// 売却確認(レア)
		SelectEquipments,		// 装備を選択して売却
		Max,
	}
	#endregion
	
	#region - serialize field -
	// パーティー用パレット
	[UnityEngine.SerializeField] protected Palette		_partyFormPalette;
	
	// WindowManager
	[UnityEngine.SerializeField] protected Evlalin.WindowManager				_windowManager;

	/// <summary>
	/// These four labels show, in order, the PP of the current selection, owned PP plus that
	/// selection (clamped), owned PP alone and the number of selected items;
	/// UpdateSelectableItemsText fills all of them.
	/// </summary>
	[UnityEngine.SerializeField] protected UILabel			_labelLocalTotalPP;
	[UnityEngine.SerializeField] protected UILabel			_labelGloballTotalPP;
	[UnityEngine.SerializeField] private UILabel			_labelPremiumPoint;
	[UnityEngine.SerializeField] protected UILabel			_labelSelectedItems;
									
	/// <summary>
	/// Enabled only while at least one item is selected.
	/// </summary>
	[UnityEngine.SerializeField] protected UIButton			_changeButton;
	
	// プログラムテキスト
	[UnityEngine.SerializeField] protected Evlalin.ProgramText	_programText;

	/// <summary>
	/// Enabled only while the equipment tab is current; OnTabChangeValueCallback switches it.
	/// </summary>
	[UnityEngine.SerializeField] protected UIButton		_selectEquipmentButton;
	#endregion

	#region - field -
	// シーン状態
	protected State					_state;
	
	// メニュー用Camera
	protected UICamera				_menuCamera;
	
	/// <summary>
	/// Set by ConnectCallback(true); the Setup state waits for it before fetching data.
	/// </summary>
	protected bool						_isConnected;
	/// <summary>
	/// Party and profile responses are stored here, applied to the palette in InitializePartySet
	/// and reused after a sale to reassign restaurant characters.
	/// </summary>
	protected Game.GameNetworkCommand.ResponseUserPartyList	_networkPartyList;
	protected Game.GameNetworkCommand.ResponseUserProfile	_networkPartyProfile;
	/// <summary>
	/// Guard shared by GetNetworkDataCoroutine, NetworkSellItemsCoroutine and
	/// RootMenuDownButtonCoroutine: while it is set, a newly started one exits at once, and the
	/// Android back key is refused.
	/// </summary>
	protected bool						_isStartedCoroutine;

	// 現在選択している数
	private int							_selectedCount;
	/// <summary>
	/// Counts selected characters only, so SwitchSelectable can refuse to select the last
	/// unselected character.
	/// </summary>
	private int							_selectedCharaCount;
	// 現在の選択状態でのPP
	private int							_valueLocalTotalPP;
	// 現在の所有しているPP
	private int							_valueTotalPP;
	/// <summary>
	/// Master item lists taken from the palette; the selection code flips bSelected and bSelectable
	/// on these items and then calls the palette's Reload.
	/// </summary>
	private System.Collections.Generic.List<Game.Utility.DropdownListSort.ItemData> _masterCharas;
	private System.Collections.Generic.List<Game.Utility.DropdownListSort.ItemData> _masterEquipments;
	/// <summary>
	/// Items shown in the open character or equipment info window; cleared when that window closes.
	/// </summary>
	private Game.Utility.DropdownListSort.ItemData[] _windowTargetItemDatas;

	// 次の遷移シーン名
	protected WindowType				_currentWindowType		= WindowType.Max;
	/// <summary>
	/// An empty name makes ChangeSceneCoroutine skip loading a scene.
	/// </summary>
	protected string					_nextSceneName			= string.Empty;
	/// <summary>
	/// PP gained by the last sale, shown in the completion window; -1 means no sale reply has been
	/// received.
	/// </summary>
	private int							_valueAddPP				= -1;
	/// <summary>
	/// Snapshot of the selection taken when the sell button is pressed; set to null once the sale
	/// flow is cancelled or finished.
	/// </summary>
	private SellInfo					_sellInfo;
	#endregion

	#region - public function -
	/// <summary>
	/// キャラクタータブ用のプログラムテキストIDを返します。
	/// </summary>
	/// <returns> キャラクタータブ用のプログラムテキストID </returns>
	public virtual uint GetProgramTextIdx4Chara()		{ return 0u; }

	/// <summary>
	/// 装備タブ用のプログラムテキストIDを返します。
	/// </summary>
	/// <returns> 装備タブ用のプログラムテキストID </returns>
	public virtual uint GetProgramTextIdx4Equipment()	{ return 1u; }
	#endregion

	#region - private function -
	/// <summary>
	/// Awake
	/// </summary>
	protected override void Awake()
	{
		// 親処理
		base.Awake();
		
		Evlalin.Debug.Assert(_labelLocalTotalPP != null);
		Evlalin.Debug.Assert(_labelGloballTotalPP != null);
		Evlalin.Debug.Assert(_labelSelectedItems != null);
		Evlalin.Debug.Assert(_changeButton != null);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Start()
	{
		Game.TextureLoader<Game.IconTextureLoader>.SetDelayLoadingMax(15);

		// 親処理
		base.Start();

		// パレット(キャラクター、装備)のタブ名をセット
		_partyFormPalette.SetTabTextFormat(_programText.GetText(GetProgramTextIdx4Chara(), false), _programText.GetText(GetProgramTextIdx4Equipment(), false));

		// パレットタブが変更したときのコールバックをセット
		_partyFormPalette.SetTabChangeCallback( OnTabChangeValueCallback );

		// 各パレットが所有しているインデックスを調べるコールバックをセット
		_partyFormPalette.SetInPartyCallback(IsInPartyCharaCallback, IsInPartyEquipmentCallback);

		// パーティーパレットを初期化
		_partyFormPalette.Initialize();

		// ウィンドウマネージャーを初期化
		_windowManager.Initialize(null);
		// Left null so SetMenuCameraForWindowManager, called every Update, keeps asking the root
		// menu until a camera exists.
		_menuCamera			= null;

		// ウィンドウタイプ初期化
		_currentWindowType	= WindowType.Max;

		// Hands RootMenuDownButtonCoroutine to the root menu for its bottom buttons; it is cleared
		// again in the SetNetworkData state before this scene runs it itself.
		Game.RootMenu.GetInstance().SetDownButtonCoroutine(RootMenuDownButtonCoroutine);

		// Must be filled before UpdateSelectableItems, which walks both lists.
		_masterCharas		= _partyFormPalette.GetCharaMasterItemDatas();
		_masterEquipments	= _partyFormPalette.GetEquipmentMasterItemDatas();

		// Owned PP starts from stored play data and is later replaced by the value the server
		// returns after a sale.
		_valueTotalPP		= PlayData.MenuData.userPropertyInfo.GetPremiumPoint();
		_valueAddPP			= -1;

		// Rebuilds the counters from any bSelected flags already present, then refreshes labels
		// and the sell button.
		UpdateSelectableItems();
		UpdateSelectableItemsText();
		UpdateSelectableItemsChangeButton();

		// Marks the connection as ready so the Setup state can advance once the root menu allows
		// scene setup.
		ConnectCallback(true);
		_state = State.Setup;
	}

	/// <summary>
	/// 更新
	/// </summary>
	protected override void Update()
	{
		// ウインドウ管理のカメラをセット
		SetMenuCameraForWindowManager();

		// 親処理
		base.Update();
		
		// Flow: Setup waits for the root menu and connection, GetNetworkData starts the fetch
		// once, the coroutine later sets InitializeScene, and that state applies the data, starts
		// the fade-in and moves to Main.
		switch (_state) {
		case State.Setup:
			// データ取得(RootMenu描画の完了を待つ)
			if (Game.RootMenu.GetInstance().IsSceneSettingAvailable() && _isConnected) {
				_state = State.GetNetworkData;
			}
			break;
		// The state changes before StartCoroutine so the next frame cannot start a second fetch.
		case State.GetNetworkData:
			// データ取得開始
			_state = State.WaitNetworkData;
			StartCoroutine(GetNetworkDataCoroutine());
			break;
		case State.InitializeScene:
			// データ取得終了
			// シーン初期化
			InitializePartySet();
			
			// The fade-in starts only after the palette has been given the fetched party and
			// profile data.
			Evlalin.SceneManager.GetInstance().SetSceneFadeInStart();
			
			// メイン待機へ
			_state = State.Main;
			break;
		case State.Main:
			break;
		case State.SellWindow:
			break;
		// Clears the bottom-button coroutine from the root menu, then ChangeSceneCoroutine runs it
		// once itself before loading the next scene.
		case State.SetNetworkData:
			// Scene移行前処理
			Game.RootMenu.GetInstance().ClearDownButtonCoroutine();
			StartCoroutine(ChangeSceneCoroutine());
			_state = State.ChangeScene;
			break;
		case State.ChangeScene:
			break;
		case State.Exit:
			break;
		case State.WaitNetworkData:		// データ通信待ち状態
		case State.EndNetworkData:		// データ通信終了状態
			break;
		}
	}
	
	/// <summary>
	/// シーンを移行する
	/// </summary>
	protected void ChangeScene(string sceneName)
	{
		// Scene移行
		_nextSceneName = sceneName;
		// The actual switch happens on the next Update, in the SetNetworkData state.
		_state = State.SetNetworkData;
	}

	/// <summary>
	/// ウインドウ管理のカメラをセット
	/// </summary>
	protected void SetMenuCameraForWindowManager()
	{
		// Retried each frame until the root menu returns a camera; once stored it is not fetched
		// again.
		if (_menuCamera == null) {
			// メニュー画面のカメラ取得
			_menuCamera = Game.RootMenu.GetInstance().GetUICamera();
			if (_menuCamera != null) {
				// ウインドウ管理のカメラをセット
				_windowManager.SetRootMenuCamera(_menuCamera);
			}
		}
	}

	/// <summary>
	/// ポイント交換ボタンが押された
	/// </summary>
	public void OnClickChangePointButton()
	{
		// Update does nothing in SellWindow; the window callbacks move the state back to Main.
		_state = State.SellWindow;

		// A fresh snapshot per press, so counts and IDs match the current selection.
		_sellInfo = new SellInfo();
		_sellInfo.Setup(_partyFormPalette);

		// The rarity window comes first when any selected item is in a party, any character has
		// rarity 3 or more, or any equipment has rarity 1 or more; pressing its button 0 opens the
		// ordinary confirmation window.
		if (_sellInfo.IsRarityConfirmation()) {
			_currentWindowType = WindowType.RarityConfirmation;
			var window = (Game.Prefab.WindowSellRarityConfirmation)_windowManager.ShowWindow((int)_currentWindowType);
			window.Initialize(_sellInfo.charaRarityOver, _sellInfo.equipRarityOver, _sellInfo.inParty);
		} else {
			_currentWindowType = WindowType.Confirmation;
			var window = (Game.Prefab.WindowSellConfirmation)_windowManager.ShowWindow((int)_currentWindowType);
			window.Initialize(_sellInfo.GetSellItemNum(), _sellInfo.preCalcPP, IsEnableAndroidBackKeyCallback);
		}
	}

	/// <summary>
	/// プレミアムポイント交換ボタンを押した
	/// </summary>
	public void OnClickButtonPremiumPointExchange()
	{
		// Going through ChangeScene makes lock and sort state get saved before the new scene
		// loads.
		ChangeScene("PremiumPointExchangeScene");
	}

	/// <summary>
	/// 装備を選択して売却ボタンを押した
	/// </summary>
	public void OnClickButtonSelectEquipments()
	{
		// The window reports the chosen filters back through SelectEquipmentCallback.
		_currentWindowType = WindowType.SelectEquipments;
		var window = (Game.Prefab.WindowSellSelectEquipment)_windowManager.ShowWindow((int)_currentWindowType);
		window.Initialize(SelectEquipmentCallback);
	}

	/// <summary>
	/// Androidの戻るボタン制御コールバック
	/// </summary>
	public bool IsEnableAndroidBackKeyCallback()
	{
		// The back key is refused while any guarded coroutine is running.
		return _isStartedCoroutine ? false : true;
	}

	/// <summary>
	/// シーンの初期化
	/// </summary>
	protected void InitializePartySet()
	{
		// Party and profile flags must reach the palette before Reload rebuilds it.
		_partyFormPalette.SetupInParty(_networkPartyList);
		_partyFormPalette.SetupInProfile(_networkPartyProfile);
		_partyFormPalette.Reload();
	}

	/// <summary>
	/// 接続完了
	/// </summary>
	protected void ConnectCallback(bool isSuccess)
	{
		// On failure the fetch is skipped and the state jumps straight to InitializeScene.
		if (isSuccess) {
			_isConnected		= true;
		} else {
			_state				= State.InitializeScene;
		}
	}

	/// <summary>
	/// 終了
	/// </summary>
	protected void EndGameNetworkCallback()
	{
	}
	
	/// <summary>
	/// 取得コールバック
	/// </summary>
	protected void GetNetworkDataPartyCallback(Game.GameNetworkCommand.ResponseUserPartyList partyList)
	{
		// Each of these callbacks sets EndNetworkData, which ends the matching wait loop in
		// GetNetworkDataCoroutine.
		_networkPartyList	= partyList;
		_state				= State.EndNetworkData;
	}
	protected void GetNetworkDataProfileCallback(Game.GameNetworkCommand.ResponseUserProfile partyProfile)
	{
		_networkPartyProfile= partyProfile;
		_state				= State.EndNetworkData;
	}

	/// <summary>
	/// 取得コールバック
	/// </summary>
	protected void GetNetworkDataResultCallback(bool bSuccess)
	{
		// Only success releases the wait loops in UpdateCharactorCoroutine and
		// UpdateEquipmentCoroutine; a false result leaves _state unchanged.
		if (bSuccess) {
			_state = State.EndNetworkData;
		} else {
		}
	}

	/// <summary>
	/// 次シーン情報登録
	/// </summary>
	public void WindowReactionFunction(int buttonIndex)
	{
		Evlalin.Debug.Log("call WindowReactionFunction : buttonIndex" + buttonIndex);
		// Only button 0 of the ordinary confirmation window starts the sale; the coroutine's guard
		// ignores repeated presses while one is running.
		if (_currentWindowType == WindowType.Confirmation) {
			if (buttonIndex == 0) {
				StartCoroutine(NetworkSellItemsCoroutine());
			}
		}
	}

	/// <summary>
	/// 次シーン情報登録
	/// </summary>
	public void WindowCloseReactionFunction(int buttonIndex)
	{
		Evlalin.Debug.Log("call WindowCloseReactionFunction : buttonIndex" + buttonIndex);

		// Routes the close by which window is open; the character and equipment info branches
		// reload the palette only when the shared utility reports a change.
		if (_currentWindowType == WindowType.CharacterInfo) {
			// キャラクターウィンドウ
			if (Game.Prefab.PartyFormPaletteUtility.WindowCloseReactionFunctionForCharaInfo(buttonIndex, _windowTargetItemDatas, WindowCloseReactionForCharaInfoAndEquipmentInfo)) {
				_partyFormPalette.Reload();
			}
			// Cleared so a later close cannot act on the items of an earlier window.
			_windowTargetItemDatas = null;
		} else if (_currentWindowType == WindowType.EquipmentInfo) {
			// 装備ウィンドウ
			if (Game.Prefab.PartyFormPaletteUtility.WindowCloseReactionFunctionForEquipmentInfo(buttonIndex, _windowTargetItemDatas, WindowCloseReactionForCharaInfoAndEquipmentInfo)) {
				_partyFormPalette.Reload();
			}
			_windowTargetItemDatas = null;
		} else if (_currentWindowType == WindowType.RarityConfirmation) {
			// 売却レア確認ウィンドウ
			if (buttonIndex == 0) {
				// 売却開始
				_currentWindowType = WindowType.Confirmation;
				// Confirming the rarity warning leads into the ordinary confirmation window, using
				// the counts and PP already in _sellInfo.
				var window = (Game.Prefab.WindowSellConfirmation)_windowManager.ShowWindow((int)_currentWindowType);
				window.Initialize(_sellInfo.GetSellItemNum(), _sellInfo.preCalcPP, IsEnableAndroidBackKeyCallback);
			} else {
				// 中断
				_state = State.Main;
				_sellInfo = null;
			}
		} else if (_currentWindowType == WindowType.Confirmation) {
			// 売却確認ウィンドウ
			if (buttonIndex == 1) {
				// 通信前に中断した時
				_state = State.Main;
				_sellInfo = null;
			} else if (buttonIndex == 3) {
				// 完了ウィンドウ表示
				_currentWindowType = WindowType.Completion;
				var window = (Game.Prefab.WindowSellCompletion)_windowManager.ShowWindow((int)_currentWindowType);
				window.Initialize(_valueAddPP);
			}
		} else if (_currentWindowType == WindowType.Completion) {
			// 売却完了ウィンドウ
			_state = State.Main;
			// Closing the completion window ends the sale flow and returns to Main.
			_sellInfo = null;
		} else if (_currentWindowType == WindowType.SelectEquipments) {
			// 装備選択ウィンドウ
			// 何も終了しない
		}
	}

	/// <summary>
	/// キャラクターウィンドウ、装備ウィンドウの終了処理
	/// </summary>
	private bool WindowCloseReactionForCharaInfoAndEquipmentInfo(Game.Prefab.PartyFormPaletteDragItem.Type type, Game.Utility.DropdownListSort.ItemData[] itemDatas, bool[] bLockUpdates, bool[] bLookeds)
	{
		// Applies the lock toggles and seen marks from an info window and returns true when the
		// palette needs a reload.
		bool bUpdated = false;

		Evlalin.Debug.Assert(itemDatas.Length == bLockUpdates.Length);
		Evlalin.Debug.Assert(itemDatas.Length == bLookeds.Length);

		// Mismatched array lengths return false without changing any item.
		if (itemDatas.Length != bLockUpdates.Length) {
			return false;
		}
		if (itemDatas.Length != bLookeds.Length) {
			return false;
		}

		// ロックの通信を行って、通信が成功してからデータを更新する
		for (int i = 0; i < itemDatas.Length; ++i) {
			// A newly locked item that was selected is deselected without a reload, since the
			// caller reloads once; other lock toggles always count as an update.
			if (bLockUpdates[i]) {
				itemDatas[i].bLock	= !itemDatas[i].bLock;
				if (itemDatas[i].bLock && itemDatas[i].bSelected) {
					if (SwitchSelectable(itemDatas[i], false)) {
						bUpdated = true;
					}
				} else {
					bUpdated = true;
				}
			}
			if (bLookeds[i]) {
				// A cleared new mark also counts as an update, while an earlier true is kept.
				bUpdated	= Game.Prefab.PartyFormPaletteUtility.DisableNewMark(type, itemDatas[i]) ? true : bUpdated;
			}
		}
		return bUpdated;
	}

	/// <summary>
	/// 選択のON/OFF切り替え
	/// </summary>
	protected bool SwitchSelectable(Game.Utility.DropdownListSort.ItemData itemData, bool bAutoReload)
	{
		// Toggles one item's selection and returns true only when it changed, keeping counts, PP
		// total, the selectable flags, labels and button in step.
		var type			= Table.ConvertID.GetIDType(itemData.tableID);
		// Captured before the toggle so the code below can tell whether this call filled or
		// unfilled the 99 slots.
		bool bOldFull		= _selectedCount == SelectableItemMax;
		if (itemData.bInProfile) {
			// プロフィール設定中のモンスター・装備は選択できない
			return false;
		}
		// When all 99 slots are used, only deselection is allowed.
		if (bOldFull && !itemData.bSelected) {
			return false;
		}
		if (!itemData.bSelected) {
			// 選択する場合はロック中のモンスター・装備は選択できない
			if (itemData.bLock) {
				return false;
			}

			// モンスターは1体は必ず残す
			if (type == MinoType.IDType.CharaID && _selectedCharaCount + 1 == _masterCharas.Count) {
				return false;
			}
		}

		itemData.bSelected = !itemData.bSelected;
		
		if (itemData.bSelected) {
			_valueLocalTotalPP += itemData.premiumPoint;
			_selectedCount				++;
			_selectedCharaCount			= type == MinoType.IDType.CharaID ? _selectedCharaCount + 1 : _selectedCharaCount;
			Evlalin.SoundManager.PlaySE("SE_UICOMMON_SELECT_01");
		} else {
			_valueLocalTotalPP -= itemData.premiumPoint;
			_selectedCount				--;
			_selectedCharaCount			= type == MinoType.IDType.CharaID ? _selectedCharaCount - 1 : _selectedCharaCount;
			Evlalin.SoundManager.PlaySE("SE_UICOMMON_CANCEL_01");
		}
		// When this toggle reaches 99, every unselected item becomes unselectable; when it drops
		// from 99, every item becomes selectable again. Example: 98 selected, one more selected
		// gives 99, so only the selected items stay selectable.
		if (!bOldFull && _selectedCount == SelectableItemMax) {
			// If newly full
			for (int i = 0; i < _masterCharas.Count; ++i) {
				var item				= _masterCharas[i];
				item.bSelectable		= item.bSelected;
			}
			for (int i = 0; i < _masterEquipments.Count; ++i) {

				var item				= _masterEquipments[i];
				item.bSelectable		= item.bSelected;
			}
		} else if (bOldFull && _selectedCount != SelectableItemMax) {
			// If newly unfulled
			for (int i = 0; i < _masterCharas.Count; ++i) {
				var item				= _masterCharas[i];
				item.bSelectable		= true;
			}
			for (int i = 0; i < _masterEquipments.Count; ++i) {

				var item				= _masterEquipments[i];
				item.bSelectable		= true;
			}
		}
		// Callers that change many items pass false and reload once themselves.
		if (bAutoReload) {
			_partyFormPalette.Reload();
		}

		UpdateSelectableItemsText();
		UpdateSelectableItemsChangeButton();

		return true;
	}

	/// <summary>
	/// リリースボタンを押して、登録したキャラクターリリースのコールバック先
	/// </summary>
	protected void ReactionReleaseButtonReleaseChara(int property)
	{
		// The property carries a management ID; InvalidID means nothing to release, and otherwise
		// the first matching palette item is toggled with a reload.
		uint managementID = (uint)property;
		if (managementID != Game.Defines.InvalidID) {
			var itemData	= Game.Prefab.PartyFormPaletteUtility.GetItemDataByPaletteList(managementID, _partyFormPalette.listChara, true);
			SwitchSelectable(itemData[0], true);
		}
	}

	/// <summary>
	/// リリースボタンを押して、登録した装備リリースのコールバック先
	/// </summary>
	protected void ReactionReleaseButtonReleaseEquipment(int property)
	{
		uint managementID = (uint)property;
		if (managementID != Game.Defines.InvalidID) {
			var itemData	= Game.Prefab.PartyFormPaletteUtility.GetItemDataByPaletteList(managementID, _partyFormPalette.listEquipment, true);
			SwitchSelectable(itemData[0], true);
		}
	}

	/// <summary>
	/// キャラクターウィンドウのオープン
	/// </summary>
	protected void OpenWindowCharaInfo(Game.Utility.DropdownListSort.ItemData[] itemDatas, int currentSlot)
	{
		_currentWindowType = WindowType.CharacterInfo;
		Game.Prefab.PartyFormPaletteUtility.OpenWindowCharaInfo(_windowManager, (int)_currentWindowType, itemDatas, currentSlot, null);
	}

	/// <summary>
	/// キャラクター情報ウィンドウを開く
	/// </summary>
	protected void OpenWindowCharaInfoInPalette(Game.Prefab.IconBase.ParameterForBalloon param)
	{
		// The icon options hold the page number at user option 0 and the slot number at user
		// option 1.
		int pageNo	= Game.Prefab.IconChara.Options.GetUserOption(param._options, 0);
		int slotNo	= Game.Prefab.IconChara.Options.GetUserOption(param._options, 1);
		var itemDatas	= _partyFormPalette.listChara.GetPageItemDatas(pageNo);
		// Stored so WindowCloseReactionFunction can apply lock and seen changes to these items
		// when the window closes.
		_windowTargetItemDatas = Game.Prefab.PartyFormPaletteUtility.GetItemDataByPaletteList(param._managementID, itemDatas, false);
		OpenWindowCharaInfo(_windowTargetItemDatas, slotNo);
	}

	/// <summary>
	/// 装備ウィンドウのオープン
	/// </summary>
	protected void OpenWindowEquipmentInfo(Game.Utility.DropdownListSort.ItemData[] itemDatas, int currentSlot)
	{
		_currentWindowType = WindowType.EquipmentInfo;
		Game.Prefab.PartyFormPaletteUtility.OpenWindowEquipmentInfo(_windowManager, (int)_currentWindowType, itemDatas, currentSlot);
	}

	/// <summary>
	/// 装備情報ウィンドウを開く
	/// </summary>
	protected void OpenWindowEquipmentInfoInPalette(Game.Prefab.IconBase.ParameterForBalloon param)
	{
		int pageNo	= Game.Prefab.IconEquipment.Options.GetUserOption(param._options, 0);
		int slotNo	= Game.Prefab.IconEquipment.Options.GetUserOption(param._options, 1);
		var itemDatas	= _partyFormPalette.listEquipment.GetPageItemDatas(pageNo);
		_windowTargetItemDatas = Game.Prefab.PartyFormPaletteUtility.GetItemDataByPaletteList(param._managementID, itemDatas, false);
		// No window opens when no item matches the management ID.
		if (_windowTargetItemDatas != null) {
			OpenWindowEquipmentInfo(_windowTargetItemDatas, slotNo);
		}
	}

	/// <summary>
	/// モンスターの選択情報の更新
	/// </summary>
	private void UpdateSelectableItems()
	{
		// 選択情報更新
		_selectedCount				= 0;
		// Recounts from scratch over both master lists; only the character list adds to
		// _selectedCharaCount, and every selected item's PP is summed.
		_selectedCharaCount			= 0;
		_valueLocalTotalPP			= 0;
		for (int i = 0; i < _masterCharas.Count; ++i) {
			var item = _masterCharas[i];
			if (item.bSelected) {
				++_selectedCount;
				++_selectedCharaCount;
				_valueLocalTotalPP += item.premiumPoint;
			}
		}
		for (int i = 0; i < _masterEquipments.Count; ++i) {

			var item = _masterEquipments[i];
			if (item.bSelected) {
				++_selectedCount;
				_valueLocalTotalPP += item.premiumPoint;
			}
		}

		// Same 99-slot rule as in SwitchSelectable, applied without regard to any earlier state.
		if (_selectedCount == SelectableItemMax) {
			for (int i = 0; i < _masterCharas.Count; ++i) {
				var item				= _masterCharas[i];
				item.bSelectable		= item.bSelected;
			}
			for (int i = 0; i < _masterEquipments.Count; ++i) {

				var item				= _masterEquipments[i];
				item.bSelectable		= item.bSelected;
			}
		} else {
			for (int i = 0; i < _masterCharas.Count; ++i) {
				var item				= _masterCharas[i];
				item.bSelectable		= true;
			}
			for (int i = 0; i < _masterEquipments.Count; ++i) {

				var item				= _masterEquipments[i];
				item.bSelectable		= true;
			}
		}
	}

	/// <summary>
	/// モンスターの選択情報の文字更新
	/// </summary>
	private void UpdateSelectableItemsText()
	{
		// The displayed grand total is clamped to Game.Defines.PremiumpointMax; the selection
		// label shows the unclamped selection PP.
		int totalValue		= _valueLocalTotalPP + _valueTotalPP;
		if (totalValue > Game.Defines.PremiumpointMax) {
			totalValue = Game.Defines.PremiumpointMax;
		}
		_labelSelectedItems.text	= string.Format("{0}", _selectedCount);
		_labelLocalTotalPP.text		= _programText.GetText(3u, false, _valueLocalTotalPP);
		_labelGloballTotalPP.text	= _programText.GetText(4u, false, totalValue);
		_labelPremiumPoint.text		= _programText.GetText(4u, false, _valueTotalPP);
	}

	/// <summary>
	/// モンスターの選択情報の確定ボタンの更新
	/// </summary>
	private void UpdateSelectableItemsChangeButton()
	{
		if (_selectedCount == 0) {
			_changeButton.isEnabled = false;
		} else {
			_changeButton.isEnabled = true;
		}
	}

	/// <summary>
	/// シーンデータのアップデート
	/// </summary>
	protected virtual void UpdateSceneDatas(Game.Prefab.PartySetPageBase curPage)
	{
		// 最新状態のデータを再チェック
		_partyFormPalette.Reload();
	}

	/// <summary>
	/// 取得のためのネットワークコルーチン
	/// </summary>
	protected virtual System.Collections.IEnumerator GetNetworkDataCoroutine()
	{
		// Returns at once if another guarded coroutine is running.
		if (_isStartedCoroutine) {
			yield break;
		}
		_isStartedCoroutine = true;

		// 現在のパーティ情報取得
		Game.GameNetworkRequestSet.GetPartyData(GetNetworkDataPartyCallback, Game.GameNetworkManager.ConnectingWindowType.Mask, EndGameNetworkCallback);
		// Waits for GetNetworkDataPartyCallback to set EndNetworkData.
		while(_state != State.EndNetworkData) {
			yield return null;
		}

		// プロフィール情報取得
		_state = State.WaitNetworkData;
		Game.GameNetworkRequestSet.GetProfileData(GetNetworkDataProfileCallback, Game.GameNetworkManager.ConnectingWindowType.Mask, EndGameNetworkCallback);
		while(_state != State.EndNetworkData) {
			yield return null;
		}

		// Update picks up InitializeScene on its next frame.
		_state = State.InitializeScene;
		_isStartedCoroutine = false;
	}

	private void ResponseSalePossessionsCallback(Game.GameNetworkCommand.ResponseUserCharaSale saleResult)
	{
		// Gain is the server's post-sale PP minus the local total: holding 100 and told 160 gives
		// 60 added.
		_valueAddPP				= saleResult._premiumPoint.value - _valueTotalPP;	// 足らない分より多い可能性があるので、売却後の値を確認
		_valueTotalPP			= saleResult._premiumPoint.value;
		PlayData.MenuData.userPropertyInfo.SetPremiumPoint(_valueTotalPP);
	}

	/// <summary>
	/// Fires when the sale call ends, whether or not a response arrived, so the wait loop in
	/// NetworkSellItemsCoroutine always ends.
	/// </summary>
	private void EndSalePossessionsCallback()
	{
		_state = State.EndNetworkData;
	}

	/// <summary>
	/// アイテムを売却するネットワークのコルーチン
	/// </summary>
	private System.Collections.IEnumerator NetworkSellItemsCoroutine()
	{
		// Guarded so a repeated confirm press cannot send a second sale while one is running.
		if (_isStartedCoroutine) {
			yield break;
		}
		_isStartedCoroutine = true;

		// ロック状態を更新
		yield return StartCoroutine(UpdateCharactorCoroutine());
		yield return StartCoroutine(UpdateEquipmentCoroutine());

		// 売却処理
		var data			= new Network.NetworkCommand.RequestUserCharaSale();
		// SellInfo turns empty ID arrays into null, which the removal steps below check for.
		data.MCharaIDs		= _sellInfo.sellCharaIDs;
		data.MEquipmentIDs	= _sellInfo.sellEquipIDs;
		// Reset so the error check below cannot read a value from an earlier sale.
		_valueAddPP			= -1;

		_state = State.WaitNetworkData;
		Game.GameNetworkRequestSet.SalePossessions(ResponseSalePossessionsCallback, data, Game.GameNetworkManager.ConnectingWindowType.Mask, EndSalePossessionsCallback);
		while(_state != State.EndNetworkData) {
			yield return null;
		}

		_state						= State.SellWindow;
		// _valueAddPP stays at -1 when the sale reply never arrives; a negative value
		// skips all local removal so saved data still matches the server.
		if (_valueAddPP < 0) {
			// エラー
		} else {
			//  成功処理
			//  データ削除
			if (data.MCharaIDs != null) {
				// Removes each sold character from the saved data, then saves once.
				for (int i = 0; i < data.MCharaIDs.Length; ++i) {
					var managementID	= data.MCharaIDs[i];
					Backup.BackupData.myCharaInfo.RemoveMyChara(managementID);
				}
				Backup.BackupData.myCharaInfo.Save();
				// If a sold character was the one set to eat or cook, that slot is cleared and the
				// restaurant picks new characters from the cached party and profile data.
				if (_sellInfo.isDeleteChefChara || _sellInfo.isDeleteEatChara) {
					if (_sellInfo.isDeleteEatChara) {
						Backup.BackupData.restaurantInfo.SetEatManagementCharaID(Game.Defines.InvalidID);
					}
					if (_sellInfo.isDeleteChefChara) {
						Backup.BackupData.restaurantInfo.SetCookManagementCharaID(Game.Defines.InvalidID);
					}
					Backup.BackupData.restaurantInfo.AutoSettingCookAndEatChara(_networkPartyList, _networkPartyProfile);
					Backup.BackupData.restaurantInfo.Save();
				}
			}
			if (data.MEquipmentIDs != null) {
				for (int i = 0; i < data.MEquipmentIDs.Length; ++i) {
					var managementID	= data.MEquipmentIDs[i];
					Backup.BackupData.myEquipmentInfo.RemoveMyEquipment(managementID);
				}
				Backup.BackupData.myEquipmentInfo.Save();
			}

			//  画面更新
			_partyFormPalette.RemoveItems(data.MCharaIDs, data.MEquipmentIDs);
			UpdateSelectableItems();
			_partyFormPalette.Reload();

			UpdateSelectableItemsText();
			UpdateSelectableItemsChangeButton();
			
			_windowManager.CloseWindow((int)WindowType.Confirmation);
		}
		_isStartedCoroutine = false;
	}

	/// <summary>
	/// キャラクターの所持情報の更新用ネットワークコルーチン
	/// </summary>
	protected virtual System.Collections.IEnumerator UpdateCharactorCoroutine()
	{
		// A null request means no lock change to send; the backup character data is updated either
		// way.
		var data		= PartyFormScene.Root.GetRequestUserCharaLock(_partyFormPalette);
		if (data != null) {
			_state = State.WaitNetworkData;
			Game.GameNetworkRequestSet.LockPossessionsChara(GetNetworkDataResultCallback, data, Game.GameNetworkManager.ConnectingWindowType.Mask, null);
			while(_state != State.EndNetworkData) {
				yield return null;
			}
		}
		PartyFormScene.Root.UpdateBackupCharaInfo(_partyFormPalette);
	}

	/// <summary>
	/// 装備の所持情報の更新用ネットワークコルーチン
	/// </summary>
	protected virtual System.Collections.IEnumerator UpdateEquipmentCoroutine()
	{
		// Same pattern as UpdateCharactorCoroutine, for equipment locks.
		var data		= PartyFormScene.Root.GetRequestUserEquipmentLock(_partyFormPalette);
		if (data != null) {
			_state = State.WaitNetworkData;
			Game.GameNetworkRequestSet.LockPossessionsEquipment(GetNetworkDataResultCallback, data, Game.GameNetworkManager.ConnectingWindowType.Mask, null);
			while(_state != State.EndNetworkData) {
				yield return null;
			}
		}
		PartyFormScene.Root.UpdateBackupEquipmentInfo(_partyFormPalette);
	}

	/// <summary>
	/// Rootメニューの下部ボタンを押すコルーチン
	/// </summary>
	protected virtual System.Collections.IEnumerator RootMenuDownButtonCoroutine()
	{
		// If another guarded coroutine is running this returns at once, so lock and sort state are
		// not sent or saved on that call.
		if (_isStartedCoroutine) {
			yield break;
		}
		_isStartedCoroutine = true;

		// ロック状態を更新
		yield return StartCoroutine(UpdateCharactorCoroutine());
		yield return StartCoroutine(UpdateEquipmentCoroutine());

		// 並び方の情報を保存
		if (_partyFormPalette.UpdateBackupSortyInfo()) {
			Backup.BackupData.partyInfo.Save();
		}
		_isStartedCoroutine = false;
	}
	
	/// <summary>
	/// 下部ボタン後シーンチェンジする
	/// </summary>
	protected virtual System.Collections.IEnumerator ChangeSceneCoroutine()
	{
		// ロック状態を更新
		yield return StartCoroutine(RootMenuDownButtonCoroutine());

		// Scene移行
		if (_nextSceneName.Length > 0) {
			Evlalin.SceneManager.GetInstance().LoadNewScene(_nextSceneName, true, true);
		}
		// Exit is set even when no scene name was given.
		_state = State.Exit;
	}


	/// <summary>
	/// 所有キャラクターのどちらかのパーティーにも所有してるかどうか
	/// </summary>
	public bool IsInPartyCharaCallback(uint managementID)
	{
		// Reports no character as in a party to the palette; IsInPartyEquipmentCallback does the
		// same for equipment.
		return false;
	}

	/// <summary>
	/// 所有装備のどちらかのパーティーにも所有してるかどうか
	/// </summary>
	public bool IsInPartyEquipmentCallback(uint managementID)
	{
		return false;
	}

	/// <summary>
	/// タブが変更された
	/// </summary>
	protected void OnTabChangeValueCallback(Game.Prefab.PartyFormPaletteListBase curList)
	{
		// Tabs other than the character and equipment lists leave the button as it is.
		if (curList == _partyFormPalette.listChara) {
			// キャラクター用
			_selectEquipmentButton.isEnabled = false;
		} else if (curList == _partyFormPalette.listEquipment) {
			// 装備用
			_selectEquipmentButton.isEnabled = true;
		}
	}

	/// <summary>
	/// 1フレーム前に呼び出される処理
	/// </summary>
	public override void PreDestroy()
	{
		// パレットの終了関数を呼び出す
		_partyFormPalette.PreDestroy();

		// 親の処理を継続
		base.PreDestroy();
	}
	#region 装備選択ウィンドウ
	/// <summary>
	/// 装備を選択するウィンドウの選択処理の再帰
	/// </summary>
	private int SelectEquipmentCore(uint tableID, int continueCountMax, System.Collections.Generic.List<Game.Utility.DropdownListSort.ItemData> list, int curIdx, int continueCount)
	{
		// Walks the run of consecutive entries with the given tableID starting at curIdx and
		// returns the index just past what remains of it. The first continueCountMax entries of
		// the run are removed, later locked, in-party or in-profile entries are removed, and the
		// rest are kept. Example with 5 and seven free entries at index 0: five removals leave
		// curIdx at 0, the sixth and seventh are kept, and 2 is returned.
		if (curIdx >= list.Count) {
			return curIdx;
		}

		var src		= list[curIdx];
		// Removal shifts the list, so the recursive call checks the same curIdx again; only kept
		// entries move curIdx forward.
		if (src.tableID == tableID) {
			if (continueCount < continueCountMax) {
				list.Remove(src);
			} else if (src.bLock || src.bInParty || src.bInProfile) {
				list.Remove(src);
			} else {
				++curIdx;
			}

			curIdx	= SelectEquipmentCore(tableID, continueCountMax, list, curIdx, continueCount + 1);
		}
		return curIdx;
	}

	/// <summary>
	/// 装備を選択するウィンドウで、選択したときのコールバック
	/// </summary>
	public void SelectEquipmentCallback(bool bRritySilver, bool bRarityCopper, bool bPremiumSword, bool bAll)
	{
		// Works on a copy so removals do not touch _masterEquipments itself.
		System.Collections.Generic.List<Game.Utility.DropdownListSort.ItemData> list = new System.Collections.Generic.List<Game.Utility.DropdownListSort.ItemData>(_masterEquipments);

		// With bAll no entries of a kind are held back; otherwise the first five of each run are
		// left unsold.
		int continueCountMax	= bAll ? 0 : 5;

		// Every character and equipment is deselected and made selectable before the new selection
		// is built.
		_selectedCount			= 0;
		_selectedCharaCount		= 0;
		_valueLocalTotalPP		= 0;
		for (int i = 0; i < _masterCharas.Count; ++i) {
			var item = _masterCharas[i];
			item.bSelectable = true;
			item.bSelected = false;
		}
		for (int i = 0; i < _masterEquipments.Count; ++i) {

			var item = _masterEquipments[i];
			item.bSelectable = true;
			item.bSelected = false;
		}

		// リストをテーブル番号順にして登録可能候補リストを作る
		list.Sort(CompareItemData);

		// プレミアムソード、レアリティ、などで絞り込み、テーブル順に絞りきるまで絞る
		for (int i = 0; i < list.Count;) {
			var item = list[i];
			if (bPremiumSword && item.tableID == PremiumSwordID) {
				i	= SelectEquipmentCore(item.tableID, continueCountMax, list, i, 0);
			} else if (bRritySilver && item.rarity == 1) {
				i	= SelectEquipmentCore(item.tableID, continueCountMax, list, i, 0);
			} else if (bRarityCopper && item.rarity == 0) {
				i	= SelectEquipmentCore(item.tableID, continueCountMax, list, i, 0);
			} else {
				list.Remove(item);
			}
		}

		// DEX順に並び直し
		list.Sort(CompareItemDataTechnique);
		
		// リストを制限数に納める
		if (list.Count > SelectableItemMax) {
			// Only the first 99 after that ordering are kept.
			list	= list.GetRange(0, SelectableItemMax);
		}
		
		// 選択したリストにマークする
		for (int i = 0; i < list.Count; ++i) {
			var item			= list[i];
			// Flags are set directly instead of through SwitchSelectable; UpdateSelectableItems
			// below rebuilds the counters and the 99-slot rule.
			item.bSelected		= true;
		}
		UpdateSelectableItems();
		_partyFormPalette.Reload();
		UpdateSelectableItemsText();
		UpdateSelectableItemsChangeButton();
	}

	/// <summary>
	/// ステータス順コンバート
	/// </summary>
	public static int CompareByStatus(Game.Utility.DropdownListSort.ItemData a, Game.Utility.DropdownListSort.ItemData b)
	{
		// Items that are locked, in a party, in the profile or being set sort before items with
		// none of these; two items in the same group compare equal.
		bool bAStatus = a.bLock || a.bInParty || a.bInProfile || a.bNowSetting;
		bool bBStatus = b.bLock || b.bInParty || b.bInProfile || b.bNowSetting;

		if (bAStatus == bBStatus) {
			return 0;
		} else if (bAStatus) {
			return -1;
		}
		return 1;
	}

	/// <summary>
	/// アイテムデータ順
	/// </summary>
	private int CompareItemData(Game.Utility.DropdownListSort.ItemData a, Game.Utility.DropdownListSort.ItemData b)
	{
		// Each comparer is used only when all earlier ones tie, ending at management ID.
		int diff = 0;
		diff = Game.Utility.DropdownListSort.CompareByRarity(a, b);
		diff = (diff != 0) ? diff : Game.Utility.DropdownListSort.CompareByCategory(a, b);
		diff = (diff != 0) ? diff : Game.Utility.DropdownListSort.CompareByTableID(a, b);
		diff = (diff != 0) ? diff : Game.Utility.DropdownListSort.CompareByTechnique(a, b);
		diff = (diff != 0) ? diff : CompareByStatus(a, b);
		diff = (diff != 0) ? diff : Game.Utility.DropdownListSort.CompareByManagementID(a, b);
		return diff;
	}

	/// <summary>
	/// アイテムデータ順
	/// </summary>
	private int CompareItemDataTechnique(Game.Utility.DropdownListSort.ItemData a, Game.Utility.DropdownListSort.ItemData b)
	{
		int diff = 0;
		// The first two comparisons are negated, so technique and then rarity run in reverse order
		// before the remaining tie-breakers.
		diff = -Game.Utility.DropdownListSort.CompareByTechnique(a, b);
		diff = (diff != 0) ? diff : -Game.Utility.DropdownListSort.CompareByRarity(a, b);
		diff = (diff != 0) ? diff : Game.Utility.DropdownListSort.CompareByCategory(a, b);
		diff = (diff != 0) ? diff : Game.Utility.DropdownListSort.CompareByTableID(a, b);
		diff = (diff != 0) ? diff : Game.Utility.DropdownListSort.CompareByManagementID(a, b);
		return diff;
	}
	#endregion	
	#endregion
	
	#region - private type -
	/// <summary>
	/// PartyInfoの押し出し処理
	/// </summary>
	private class PartyInfo
	{
		/// <summary>
		/// Copies the character ID and every equipment slot ID of each party set and member from
		/// the response into a new update request, which the Delete methods then edit.
		/// </summary>
		public PartyInfo(Game.GameNetworkCommand.ResponseUserPartyList nowParty) {
			_partyListUpdate						= new Network.NetworkCommand.RequestUserPartyListUpdate();
			_partyListUpdate.partySetDatas			= new Network.NetworkCommand.RequestUserPartyListUpdatePartySetData[Game.Defines.PartyCharacterSetNum];
			for (int i = 0; i < Game.Defines.PartyCharacterSetNum; ++i) {
				_partyListUpdate.partySetDatas[i]				= new Network.NetworkCommand.RequestUserPartyListUpdatePartySetData();
				_partyListUpdate.partySetDatas[i].partyCharaDatas		= new Network.NetworkCommand.RequestUserPartyListUpdatePartyCharaData[Game.Defines.PartyMyCharaNum];
				for (int j = 0; j < Game.Defines.PartyMyCharaNum; ++j) {
					var data											= new Network.NetworkCommand.RequestUserPartyListUpdatePartyCharaData();

					var nextParty										= nowParty._partySetDatas[i]._partyCharaDatas[j];
					data.MCharaID										= nextParty._MCharaID.value;
					data.MEquipmentIDs									= new uint[Game.Defines.CharacterEquipmentSlotNum];
					for (int k = 0; k < Game.Defines.CharacterEquipmentSlotNum; ++k) {
						data.MEquipmentIDs[k]								= nextParty._MEquipmentIDs[k].value;
					}
					_partyListUpdate.partySetDatas[i].partyCharaDatas[j]	= data;
				}
			}
		}

		// 抽出したリクエストデータ
		public Network.NetworkCommand.RequestUserPartyListUpdate partyListUpdate {
			get {
				return _partyListUpdate;
			}
		}

		/// <summary>
		/// 解雇するキャラクターから所有情報を削除
		/// </summary>
		public void DeleteCharas(uint[] managementIDs)
		{
			// A null array deletes nothing.
			if (managementIDs == null) {
				return;
			}
			for (int i = 0; i < managementIDs.Length; ++i) {
				DeleteChara(managementIDs[i]);
			}
		}

		/// <summary>
		/// 解雇するキャラクターから所有情報を削除
		/// </summary>
		public void DeleteChara(uint managementID)
		{
			for (int pi = 0; pi < Game.Defines.PartyCharacterSetNum; ++pi) {
				for (int ci = 0; ci < Game.Defines.PartyMyCharaNum; ++ci) {
					var data = _partyListUpdate.partySetDatas[pi].partyCharaDatas[ci];
					// Removing a character also clears all of its equipment slots.
					if (data.MCharaID == managementID) {
						data.MCharaID = Game.Defines.InvalidID;
						for (int ei = 0; ei < Game.Defines.CharacterEquipmentSlotNum; ++ei) {
							data.MEquipmentIDs[ei] = Game.Defines.InvalidID;
						}
					}
				}
			}
		}

		/// <summary>
		/// 解雇する装備から所有情報を削除
		/// </summary>
		public void DeleteEquipments(uint[] managementIDs)
		{
			// A null array deletes nothing.
			if (managementIDs == null) {
				return;
			}
			for (int i = 0; i < managementIDs.Length; ++i) {
				DeleteEquipment(managementIDs[i]);
			}
		}

		/// <summary>
		/// 解雇する装備から所有情報を削除
		/// </summary>
		public void DeleteEquipment(uint managementID)
		{
			for (int pi = 0; pi < Game.Defines.PartyCharacterSetNum; ++pi) {
				for (int ci = 0; ci < Game.Defines.PartyMyCharaNum; ++ci) {
					var data = _partyListUpdate.partySetDatas[pi].partyCharaDatas[ci];
					// Empty character entries are skipped, so their equipment slots are left as
					// they are.
					if (data.MCharaID == Game.Defines.InvalidID) {
						continue;
					}
					for (int ei = 0; ei < Game.Defines.CharacterEquipmentSlotNum; ++ei) {
						if (data.MEquipmentIDs[ei] == managementID) {
							data.MEquipmentIDs[ei] = Game.Defines.InvalidID;
						}
					}
				}
			}
		}

		// 変換後データ
		private Network.NetworkCommand.RequestUserPartyListUpdate _partyListUpdate;
	}

	/// <summary>
	/// 売却するアイテムの情報
	/// </summary>
	private class SellInfo
	{
		/// <summary>
		/// All arrays stay null until Setup runs, so the ID properties and GetSellItemNum expect
		/// Setup to have been called first.
		/// </summary>
		public SellInfo() {
			_sellCharas				= null;
			_sellEquips				= null;
			_sellCharaIDs			= null;
			_sellEquipIDs			= null;
			_charaRarityOver		= 0;
			_equipRarityOver		= 0;
			_inParty				= 0;
			_preCalcPP				= 0;
			_isDeleteEatChara		= false;
			_isDeleteChefChara		= false;
		}

		/// <summary>
		/// セットアップ
		/// </summary>
		public void Setup(Palette palette)
		{
			// One list collects the character IDs, is cleared, and is then reused for the
			// equipment IDs.
			var sellingManagementIDs	= new System.Collections.Generic.List<uint>();
			// The restaurant's eating and cooking characters are read so Setup can flag when
			// either is being sold.
			uint eatManagementCharaID	= Backup.BackupData.restaurantInfo.GetEatManagementCharaID();
			uint cookManagementCharaID	= Backup.BackupData.restaurantInfo.GetCookManagementCharaID();

			// 売却キャラクター検索
			_sellCharas				= palette.GetSellCharas();
			for (int i = 0; i < _sellCharas.Length; ++i) {
				var item						= _sellCharas[i];

				sellingManagementIDs.Add(item.managementID);
				
				// PP集計
				_preCalcPP						+= item.premiumPoint;

				// パーティに入っているキャラ情報
				if (item.bInParty) {
					++_inParty;
				}

				// レアリティがレアボーダーを超えるキャラクター情報
				if (item.rarity >= 3) {
					++_charaRarityOver;
				}

				// 食事中のキャラか調べる
				if (item.managementID == eatManagementCharaID) {
					_isDeleteEatChara		= true;
				}

				// 調理中のキャラか調べる
				if (item.managementID == cookManagementCharaID) {
					_isDeleteChefChara		= true;
				}
			}
			_sellCharaIDs				= sellingManagementIDs.ToArray();

			sellingManagementIDs.Clear();

			// 売却装備検索
			_sellEquips				= palette.GetSellEquipments();
			for (int i = 0; i < _sellEquips.Length; ++i) {
				var item						= _sellEquips[i];

				sellingManagementIDs.Add(item.managementID);

				// PP集計
				_preCalcPP						+= item.premiumPoint;

				// パーティに入っている装備情報
				if (item.bInParty) {
					++_inParty;
				}

				// レアリティがレアボーダーを超える装備情報
				if (item.rarity >= 1) {
					++_equipRarityOver;
				}
			}
			_sellEquipIDs			= sellingManagementIDs.ToArray();
		}

		/// <summary>
		/// 売却キャラID一覧
		/// </summary>
		public uint[]	sellCharaIDs {
			get {
				// An empty array is returned as null, and the sale request receives that null.
				return (_sellCharaIDs.Length == 0) ? null : _sellCharaIDs;
			}
		}

		/// <summary>
		/// 売却装備ID一覧
		/// </summary>
		public uint[]	sellEquipIDs {
			get {
				return (_sellEquipIDs.Length == 0) ? null : _sellEquipIDs;
			}
		}

		/// <summary>
		/// 交換PP累計
		/// </summary>
		public int	preCalcPP {
			get {
				return _preCalcPP;
			}
		}

		/// <summary>
		/// パーティに登録されているキャラ数
		/// </summary>
		public int	inParty {
			get {
				return _inParty;
			}
		}

		/// <summary>
		/// レアリティがレアボーダーを超えるキャラクター数
		/// </summary>
		public int charaRarityOver {
			get {
				return _charaRarityOver;
			}
		}

		/// <summary>
		/// レアリティがレアボーダーを超える装備数
		/// </summary>
		public int equipRarityOver {
			get {
				return _equipRarityOver;
			}
		}

		/// <summary>
		/// 食事中のキャラを削除した？
		/// </summary>
		public bool isDeleteEatChara {
			get {
				return _isDeleteEatChara;
			}
		}

		/// <summary>
		/// 調理中のキャラを削除した？
		/// </summary>
		public bool isDeleteChefChara {
			get {
				return _isDeleteChefChara;
			}
		}

		/// <summary>
		/// 売却される総数を返す
		/// </summary>
		/// <returns> 売却される総数 </returns>
		public int GetSellItemNum()
		{
			// Reads the arrays directly, so an empty selection gives 0 instead of going through
			// the null-returning properties.
			return _sellCharaIDs.Length + _sellEquipIDs.Length;
		}

		/// <summary>
		/// 売却確認ウィンドウかどうか
		/// </summary>
		/// <returns> 売却確認ウィンドウならtrue </returns>
		public bool IsRarityConfirmation()
		{
			// Uses the non-short-circuit |, so all three tests are evaluated; the result equals
			// that of ||.
			return (_inParty > 0) | (_charaRarityOver > 0) | (_equipRarityOver > 0);
		}

		// 売却するアイテムの情報
		private Game.Utility.DropdownListSort.ItemData[]	_sellCharas;
		private Game.Utility.DropdownListSort.ItemData[]	_sellEquips;
		private uint[]										_sellCharaIDs;
		private uint[]										_sellEquipIDs;
		private int											_charaRarityOver;
		private int											_equipRarityOver;
		private int											_inParty;
		private int											_preCalcPP;
		private bool										_isDeleteEatChara;
		private bool										_isDeleteChefChara;
	}
	#endregion
}

}
