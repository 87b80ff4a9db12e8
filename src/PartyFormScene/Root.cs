/*
 * Runs the party formation scene as a state machine driven by Update. Once the root menu and the
 * optional tutorial are ready, it fetches the party list and then the profile from the server,
 * fills the party set pages, and then handles drag-and-drop, buttons, dropdowns and info windows.
 * Every committed edit goes through UpdateSceneDatas, which refreshes the views and raises a dirty
 * flag for the edited page's type. When the root menu's down button is used or another scene is
 * requested, RootMenuDownButtonCoroutine uploads the flagged data, lock changes and the tutorial
 * flag, and saves the local backup. The _state field also serves as the completion signal for
 * network callbacks, and _isStartedCoroutine keeps the fetch and upload coroutines from running at
 * the same time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Evlalin;
using Game;
using Game.Prefab;
using Game.Utility;
using Game.GameNetworkCommand;
using static Game.TutorialRoot;


namespace PartyFormScene
{
	/// <summary>
	/// Scene root for party formation. Subclasses can change the palette tab texts and the in-party
	/// checks through the virtual members, and can override the data loaders and coroutines.
	/// </summary>
	public class Root : Game.RootMenuSceneRoot
	{
		[SerializeField] protected PartySetDrag _partySet;
		[SerializeField] protected PartyFormPalette _partyFormPalette;
		[SerializeField] protected WindowManager _windowManager;
		[SerializeField] protected DropdownListSort _dorpdownChara;
		[SerializeField] private UILabel _labelPremiumPoint;
		[SerializeField] private GameObject _profileEquipmentBalloon;
		[SerializeField] protected Evlalin.ProgramText _programText;
		/// <summary>
		/// Optional. When unassigned, Awake forces the tutorial off and the balloon helper is
		/// updated as if no tutorial were running.
		/// </summary>
		[SerializeField] private Tutorial _tutorial;

		// 一時的：チュートリアル起動
		[Tooltip("一時的：チュートリアル起動")]
		[SerializeField] private bool _isTutorial = false;

		/// <summary>
		/// Sound effect names played through SoundManager for a successful placement, a swap inside
		/// the party, a removal to the palette, and any rejected drop.
		/// </summary>
		[SerializeField] protected string _seSetItem = "SE_TOWN_PATY_CHARA_SET_01";
		[SerializeField] protected string _seSwapItem = "SE_TOWN_PATY_CHARA_SET_01";
		[SerializeField] protected string _seRemoveItem = "SE_TOWN_PATY_CHARA_REMOVE_01";
		[SerializeField] protected string _seSetItemNG = "SE_UICOMMON_CANCEL_01";

		/// <summary>
		/// Drives Update. Network callbacks also set it to EndNetworkData and coroutines poll for
		/// that value, so it serves as both the scene phase and a request-completed signal.
		/// </summary>
		protected Root.State _state;
		protected UICamera _menuCamera;
		/// <summary>
		/// Item data shown in the currently open info window; it is kept from opening until
		/// WindowCloseReactionFunction uses it and sets it back to null.
		/// </summary>
		protected DropdownListSort.ItemData[] _windowTargetItemDatas;
		/// <summary>
		/// Max means no info window has been opened; only CharacterInfo and EquipmentInfo are acted
		/// on when a window closes.
		/// </summary>
		protected Root.WindowType _currentWindowType = Root.WindowType.Max;

		/// <summary>
		/// Set by ConnectCallback on success; the Setup state waits for it before fetching.
		/// </summary>
		protected bool _isConnected;
		/// <summary>
		/// Server responses; when they are null the loaders fall back to empty parties and locally
		/// saved characters.
		/// </summary>
		protected ResponseUserPartyList _networkPartyList;
		protected ResponseUserProfile _networkPartyProfile;
		/// <summary>
		/// Dirty flags, one per page type, raised by SetUpdateNetwork and read by
		/// RootMenuDownButtonCoroutine; the party and profile flags are cleared by their upload
		/// callbacks, which also ends that coroutine's wait loops.
		/// </summary>
		protected bool _isUpdatePartySet;
		protected bool _isUpdateProfile;
		protected bool _isUpdateRestaurantChef;
		protected bool _isUpdateEatChara;
		/// <summary>
		/// Raised when the selected party page, sort info or party name changes, so the party
		/// backup is saved on exit.
		/// </summary>
		protected bool isUpdatePartyPage;
		/// <summary>
		/// Shared guard so GetNetworkDataCoroutine and RootMenuDownButtonCoroutine never run their
		/// bodies at the same time; a second start returns at once.
		/// </summary>
		protected bool _isStartedCoroutine;

		private ProfileEquipmentBalloonAction _profileEquipmentBalloonAction;

		/// <summary>
		/// An empty name means ChangeSceneCoroutine uploads but loads no new scene.
		/// </summary>
		protected string _nextSceneName = string.Empty;

		public Root()
		{
			return;
		}

		//==============================================================================
		//!
		//! キャラ選択パレットのプログラムテキスト番号を取得
		//!
		//! @return	プログラムテキスト番号
		//!
		//==============================================================================
		public virtual uint GetProgramTextIdx4Chara()
		{
			// Index into _programText used by Start for the character tab label; overriding
			// classes can return another index.
			return 0;
		}


		//==============================================================================
		//!
		//! 装備パレットのプログラムテキスト番号を取得
		//!
		//! @return	プログラムテキスト番号
		//!
		//==============================================================================
		public virtual uint GetProgramTextIdx4Equipment()
		{
			// Index into _programText used by Start for the equipment tab label.
			return 1;
		}


		/// <summary>
		/// Decides whether the tutorial runs before Start, because Start hands _isTutorial to the
		/// balloon helper and Update's Setup state waits on tutorial setup.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			if (_tutorial != null)
			{
				// ★一時的：チュートリアル起動
				_isTutorial = false;
				// With the inspector flag reset just above, the next line reduces to the opposite
				// of this value: a user who has not finished the PartyFormAuto tutorial gets
				// _isTutorial true, and one who has gets false.
				bool isTutorial = Backup.BackupData.userInfo.IsTutorialEnd(MinoType.TutorialType.PartyFormAuto);
				_isTutorial = _isTutorial ? _isTutorial : (!isTutorial ? true : false);
				// ★一時的：チュートリアル起動

				_tutorial.SetActive(_isTutorial);
				_tutorial.LoadScene(true);
				// AdvancedTutorialStepReaction is called on each tutorial step; the base version
				// only logs.
				_tutorial.SetCallbackAdvancedStep(AdvancedTutorialStepReaction);
			}
			else
			{
				_isTutorial = false;// 一時的：チュートリアル起動
			};

			return;
		}


		protected override void Start()
		{
			TextureLoader<IconTextureLoader>.SetDelayLoadingMax(15);

			base.Start();
			// The sort dropdown and the tab callback are wired only when a dropdown is assigned;
			// without one, tab changes never reach OnTabChangeValueCallback.
			if(_dorpdownChara != null)
			{
				_dorpdownChara.onSelectItem += OnSelectDropdownChara;
				_partyFormPalette.SetTabChangeCallback(OnTabChangeValueCallback);
			}

            // Created before Update can reach InitializePartySet, which calls SetActive on it;
            // passing the tutorial flag removes the initial delay.
            _profileEquipmentBalloonAction = new ProfileEquipmentBalloonAction(_profileEquipmentBalloon, _isTutorial);

			_partySet.Initialize();
			_partyFormPalette.SetTabTextFormat(
				_programText.GetText(GetProgramTextIdx4Chara()),
				_programText.GetText(GetProgramTextIdx4Equipment()));
			// The palette asks back through these callbacks whether an item is on the current page
			// or in any party; the in-party ones return false here unless overridden.
			_partyFormPalette.SetNowSettingCallback(IsNowSettingCharaCallback,IsNowSettingEquipmentCallback);
			_partyFormPalette.SetInPartyCallback(IsInPartyCharaCallback, IsInPartyEquipmentCallback);
			_partyFormPalette.Initialize();
			_windowManager.Initialize();

			_menuCamera = null;
			_currentWindowType = Root.WindowType.Max;
			// Registers the upload coroutine with the root menu; the SetNetworkData state removes
			// it again when a scene change takes over the upload.
			RootMenu.GetInstance().SetDownButtonCoroutine(RootMenuDownButtonCoroutine);
			// The connection is treated as available here, so _isConnected becomes true and the
			// failure branch of ConnectCallback is not reached from this call.
			ConnectCallback(true);

			// 黄金通貨
			if (_labelPremiumPoint != null)
			{
				_labelPremiumPoint.text = _programText.GetText(2, false, PlayData.MenuData.userPropertyInfo.GetPremiumPoint());
			}

			// Set last, so the state machine starts in Setup on the next Update whatever
			// ConnectCallback did.
			_state = Root.State.Setup;
			return;
		}


		protected override void Update()
		{
			// Retried every frame until the root menu provides its UI camera, which is then handed
			// to the window manager once.
			this.SetMenuCameraForWindowManager();

			base.Update();

			switch(_state)
			{
			case Root.State.Setup:
				// Setup advances only when the root menu allows scene setup, the tutorial (if
				// enabled) reports that its setup is done, and the connection flag is set;
				// otherwise it retries on the next frame.
				if(RootMenu.GetInstance().IsSceneSettingAvailable())
				{
					// ★一時的：チュートリアル起動
					if(_isTutorial && !(_tutorial.Setup()))
					{
						break;
					}
					// ★一時的：チュートリアル起動

					if(_isConnected)
					{
						_state = Root.State.GetNetworkData;
					}
				}
				break;

			case Root.State.GetNetworkData:
				// Set before StartCoroutine because Unity runs the coroutine up to its first yield
				// inside that call; setting it first also keeps the next frame from starting
				// another fetch.
				_state = Root.State.WaitNetworkData;
				StartCoroutine(this.GetNetworkDataCoroutine());
				break;

			case Root.State.InitializeScene:
				// Reached from GetNetworkDataCoroutine after both responses, or from a failed
				// ConnectCallback; it fills the pages and starts the fade-in once before moving to
				// Main.
				this.InitializePartySet();
				SceneManager.GetInstance().SetSceneFadeInStart();
				_state = State.Main;
				break;

			case Root.State.Main:
				break;

			case Root.State.SetNetworkData:
				// Removes the root menu handler set in Start, since ChangeSceneCoroutine runs the
				// same upload coroutine itself before loading.
				RootMenu.GetInstance().ClearDownButtonCoroutine();
				StartCoroutine(this.ChangeSceneCoroutine());
				_state = State.ChangeScene;
				break;

			case Root.State.ChangeScene:
				break;

			case Root.State.Exit:
				break;

			// Network handshake values: the phase stays here until a callback or a coroutine moves
			// it.
			case Root.State.WaitNetworkData:
			case Root.State.EndNetworkData:
				break;
			}

            // Runs in every state; the balloon is held back while the tutorial object reports
            // itself active.
            _profileEquipmentBalloonAction.Update(_tutorial ? _tutorial.GetActive() : false);

            return;
		}


		protected void SetUpdateNetwork(PartySetPageBase curPage)
		{
			// Marks which upload the exit coroutine must perform, based on the type of the page
			// just edited; other page types raise no flag.
			if(curPage.GetPageType() == Game.Prefab.PartySet.PageType.Party)
			{
				_isUpdatePartySet = true;
			}
			else if(curPage.GetPageType() == Game.Prefab.PartySet.PageType.Profile)
			{
				_isUpdateProfile = true;
			}
			else if(curPage.GetPageType() == Game.Prefab.PartySet.PageType.RestaurantChef)
			{
				_isUpdateRestaurantChef = true;
			}
			else if(curPage.GetPageType() == Game.Prefab.PartySet.PageType.EatChara)
			{
				_isUpdateEatChara = true;
			}

			return;
		}


		//!
		//! シーン変更
		//!
		protected void ChangeScene(string sceneName)
		{
			// The switch itself happens in Update, which uploads pending changes before the new
			// scene is loaded.
			_nextSceneName = sceneName;
			_state = Root.State.SetNetworkData;
		}


		protected void SetMenuCameraForWindowManager()
		{
			if(_menuCamera == null)
			{
				_menuCamera = RootMenu.GetInstance().GetUICamera();
				if(_menuCamera != null)
				{
					_windowManager.SetRootMenuCamera(_menuCamera);
				}
			}

			return;
		}


		//==============================================================================
		//! 
		//! パーティ整理のボタンコールバック。
		//! 自動整列を実行する
		//! 
		//==============================================================================
		public void OnClickButtonAutoOrder()
		{
			PartySetPageBase curPage = _partySet.GetCurrentPages();

			// Party pages hold PartyMyCharaNum characters; other page types hold one, so only slot
			// 0 is read for them.
			int charNum = curPage.GetPageType() == Game.Prefab.PartySet.PageType.Party ?  Game.Defines.PartyMyCharaNum : 1;

			Character[] charDatas = new Character[charNum];
			List<DropdownListSort.ItemData> charaItemDatas = new List<DropdownListSort.ItemData>();
			List<DropdownListSort.ItemData> equipmentItemDatas = new List<DropdownListSort.ItemData>();
			for (int i = 0; i < charDatas.Length; i++)
			{
				charDatas[i] = curPage.GetPageChara(i).GetInfo();
			}

			// The palette returns the new arrangement and fills the two lists with the item data
			// it used; their new marks are cleared below.
			charDatas = _partyFormPalette.GetAutoOrder(charDatas, ref charaItemDatas, ref equipmentItemDatas);

			for (int i = 0; i < charaItemDatas.Count; i++)
			{
				PartyFormPaletteUtility.DisableNewMark(PartyFormPaletteDragItem.Type.Chara, charaItemDatas[i]);
			}
			for (int i = 0; i < equipmentItemDatas.Count; i++)
			{
				PartyFormPaletteUtility.DisableNewMark(PartyFormPaletteDragItem.Type.Equipment, equipmentItemDatas[i]);
			}

			// Writing the page and then calling UpdateSceneDatas refreshes the views and flags the
			// page for upload.
			curPage.Set(curPage.pageIdx, charDatas);	
			UpdateSceneDatas(curPage);

			// ★一時的：チュートリアル起動
			if(_isTutorial)
			{
				// The auto-order button is a tutorial step, so the tutorial is advanced after the
				// change.
				_tutorial.AdvanceStep();
			}
			// ★一時的：チュートリアル起動

			return;
		}


		//==============================================================================
		//! 
		//! パーティ整理のボタンコールバック。
		//! 装備を全て破棄する
		//! 
		//==============================================================================
		public void OnClickButtonClearEquipments()
		{
			PartySetPageBase curPage = _partySet.GetCurrentPages();

			int             charNum = curPage.GetPageType() == Game.Prefab.PartySet.PageType.Party ? Game.Defines.PartyMyCharaNum : 1;
			Character[] charDatas = new Character[charNum];
			for (int i = 0; i < charDatas.Length; i++)
			{
				charDatas[i] = curPage.GetPageChara(i).GetInfo();
				// Every equipment slot of every character on the page becomes InvalidID; the
				// characters themselves stay in place.
				for (int j = 0; j < charDatas[i].managementEquipmentIDs.Length; j++)
				{
					charDatas[i].managementEquipmentIDs[j] = Game.Defines.InvalidID;
				}
			}

			curPage.Set(curPage.pageIdx, charDatas);
			UpdateSceneDatas(curPage);

		}

		//==============================================================================
		//! 
		//! 売却モードへ遷移するボタンコールバック
		//! 
		//==============================================================================
		public void OnClickButtonSellMode()
		{
			// Uploads and local saves run first through the SetNetworkData state, and then
			// SellModeScene loads.
			ChangeScene("SellModeScene");


		}

		//==============================================================================
		//! 
		//! 黄金交換モードへ遷移するボタンコールバック
		//! 
		//==============================================================================
		public void OnClickButtonPremiumPointExchange()
		{
			ChangeScene("PremiumPointExchangeScene");
		}

		protected void OnTabChangeValueCallback(PartyFormPaletteListBase curList)
		{
			// On the character tab the last chosen sort is reapplied, so the party set shows the
			// matching stat; any other tab resets the option to None.
			if (curList.dropdown == _dorpdownChara)
			{
				OnSelectDropdownChara( curList.dropdown.GetLastItem());

			}
			else
			{
				_partySet.UpdateOptionParameter(PartySetUtility.OptionParameter.None);

			}
		}

		//==============================================================================
		//! 
		//! ドロップダウンでの選択コールバック
		//! 
		//==============================================================================
		public virtual void OnSelectDropdownChara(DropdownItem item)
		{
			PartyFormPaletteDropdownChara.SortType selector = ((PartyFormPaletteDropdownChara.SortType)item.value);
			// Maps the chosen sort to the stat shown on the party set. For example, Attack shows
			// attack values, while sort types with no stat counterpart leave None.
			PartySetUtility.OptionParameter optionType = PartySetUtility.OptionParameter.None;
			if (selector == PartyFormPaletteDropdownChara.SortType.Hp)
			{
				optionType = PartySetUtility.OptionParameter.Hp;
			}
			else if (selector == PartyFormPaletteDropdownChara.SortType.Attack)
			{
				optionType = PartySetUtility.OptionParameter.Attack;
			}
			else if (selector == PartyFormPaletteDropdownChara.SortType.Defence)
			{
				optionType = PartySetUtility.OptionParameter.Defence;
			}
			else if (selector == PartyFormPaletteDropdownChara.SortType.Technique)
			{
				optionType = PartySetUtility.OptionParameter.Technique;
			}
			else if (selector == PartyFormPaletteDropdownChara.SortType.EquipmentArmor)
			{
				optionType = PartySetUtility.OptionParameter.EquipmentArmor;
				;
			}
			else if (selector == PartyFormPaletteDropdownChara.SortType.EquipmentWeapon)
			{
				optionType = PartySetUtility.OptionParameter.EquipmentWeapon;
				;
			}
			else if (selector == PartyFormPaletteDropdownChara.SortType.LimitBroke)
			{
				optionType = PartySetUtility.OptionParameter.LimitBroke;
				;
			}

			_partySet.UpdateOptionParameter(optionType);
			return;
		}


		//!
		//! チャンジページのコールバック
		//!
		protected void ChangePageCallback(GameObject currentObject, int currentPage)
		{
			// Page 0 is not recorded; other pages store currentPage minus one, which
			// InitializePartySet adds back. Example: moving to page 3 stores 2, and the next visit
			// calls SetPage(3).
			if(currentPage > 0)
			{
				Backup.BackupData.partyInfo.SetLastSelectPartyIndex((currentPage - 1));
				isUpdatePartyPage = true;
			}

			// Reloaded on every page change, since the palette's now-setting callbacks query the
			// current page.
			_partyFormPalette.Reload();

			return;
		}


		protected virtual void InitializePartySet()
		{
			PartySetPageBase[] partySetPages = _partySet.GetPartySetPages();

			// partyNo counts only Party pages, while i is the page position. Example: pages
			// Profile, Party, Party give party 0 to page 1 and party 1 to page 2.
			int partyNo = 0;
			for(int i=0; i<partySetPages.Length; i++)
			{
				PartySetPageBase curPage = partySetPages[i];
				if(curPage.GetPageType() == Game.Prefab.PartySet.PageType.Party)
				{
					curPage.Set(i, this.GetPartySetData(partyNo));
					partyNo++;
				}
				else if(curPage.GetPageType() == Game.Prefab.PartySet.PageType.Profile)
				{
					curPage.Set(i, this.GetProfileData());
				}
				else if(curPage.GetPageType() == Game.Prefab.PartySet.PageType.EatChara)
				{
					curPage.Set(i, this.GetEatCharaData());
				}
				else if(curPage.GetPageType() == Game.Prefab.PartySet.PageType.RestaurantChef)
				{
					curPage.Set(i, this.GetRestaurantChefData());
				}
			}

			// Restores the last selected party page, offset by one to match ChangePageCallback;
			// the page-change callback is added only after this restore.
			_partySet.SetPage(Backup.BackupData.partyInfo.GetLastSelectPartyIndex()+1);
			_partySet.AddChangingPageCallback(ChangePageCallback);

			_partyFormPalette.Reload();
			// Applies the character dropdown's last choice as the stat shown on the party set.
			this.OnTabChangeValueCallback(_partyFormPalette.listChara);

			// ★一時的：チュートリアル起動
			if(_isTutorial)
			{
				// Started only after the pages are filled.
				_tutorial.StartTutorial();
			}
			// ★一時的：チュートリアル起動

			if (_networkPartyProfile != null)
			{
				// The hint balloon is enabled only if the server profile character has no
				// equipment in any used slot; without a server profile it stays inactive.
				Character profileChara = Character.CreateFromProfileChara(_networkPartyProfile);

				bool isActive = this.IsActiveProfileCharaEquipmentBalloon(profileChara);
                _profileEquipmentBalloonAction.SetActive(isActive);
            }
        }

        private bool IsActiveProfileCharaEquipmentBalloon(Character profileChara)
        {
            uint[] equipmetucIDs = profileChara.managementEquipmentIDs;
            // Only the slots that exist for the character's category count are checked. Example:
            // IDs {InvalidID, 42} with one category give num 1 and a result of true; zero slots
            // also give true.
            int num = Mathf.Min(equipmetucIDs.Length, Table.CharaTable.GetEquipmentCategoryNum(profileChara.charaID));

            bool isEquipmentBlank = true;

            for (int i = 0; i < num; i++)
            {
                // Any valid ID makes the result false for good because of the AND.
                isEquipmentBlank &= equipmetucIDs[i] != Defines.InvalidID ? false : true;
            }

            return isEquipmentBlank;
        }


        protected Character[] GetPartySetData(int partyNo)
		{
			Character[] charDatas = new Character[Game.Defines.PartyMyCharaNum];

			// Server data is used when present; without a response, each slot gets an InvalidID
			// character with empty equipment.
			if(_networkPartyList != null)
			{
				for (int j = 0; j < Game.Defines.PartyMyCharaNum; j++)
				{
					charDatas[j] = Character.CreateFromPartyChara(partyNo, j, _networkPartyList);
				}
			}
			else
			{
				uint[] emptyEquipments = CharaEquipments.CreateEmptyEquipmets();

				for (int i = 0; i < Game.Defines.PartyMyCharaNum; i++)
				{
					charDatas[i] = Character.CreateFromManagementChara(Game.Defines.InvalidID, emptyEquipments);
				}
			}

			// Run over the whole array before it is returned, whichever branch filled it.
			Game.Utility.CharaEquipments.ManagementIDChecker(charDatas);

			return charDatas;
		}


		protected Character[] GetProfileData()
		{
			Character[] charDatas = new Character[1];
			if(_networkPartyProfile != null)
			{
				charDatas[0] = Character.CreateFromProfileChara(_networkPartyProfile);
			}
			else
			{
				// Fallback when there is no server profile: the first locally owned character with
				// empty equipment, or an InvalidID character (after a debug assert) if none is
				// owned.
				if(Backup.BackupData.GetMyCharaInfo().GetMyCharaNum() == 0)
				{
					Evlalin.Debug.Assert(false);
					charDatas[0] = Character.CreateFromManagementChara(Game.Defines.InvalidID, CharaEquipments.CreateEmptyEquipmets());
				}
				else
				{
					uint[] managementIDs = Backup.BackupData.GetMyCharaInfo().GetMyCharaManagementIDList();
					charDatas[0] = Character.CreateFromManagementChara(managementIDs[0], CharaEquipments.CreateEmptyEquipmets());
				}
			}

			return charDatas;
		}


		protected virtual Character[] GetRestaurantChefData()
		{
			Character[] charDatas = new Character[1];
			// Restaurant pages are filled only from the local backup, never from the server
			// responses, and their equipment starts empty.
			charDatas[0] = Character.CreateFromManagementChara(Backup.BackupData.restaurantInfo.GetCookManagementCharaID(), CharaEquipments.CreateEmptyEquipmets());
			return charDatas;
		}
		protected virtual Character[] GetEatCharaData()
		{
			Character[] charDatas = new Character[1];
			charDatas[0] = Character.CreateFromManagementChara(Backup.BackupData.restaurantInfo.GetEatManagementCharaID(), CharaEquipments.CreateEmptyEquipmets());
			return charDatas;
		}


		protected void ConnectCallback(bool isSuccess)
		{
			// Success only sets _isConnected; failure jumps straight to InitializeScene, so the
			// pages are built from local data without fetching.
			if(isSuccess)
			{
				_isConnected = true;
			}
			else
			{
				// ネットワークに接続できなかったのでパーティシーンだけ表示
				_state = State.InitializeScene;
			}

			return;
		}


		protected void EndGameNetworkCallback()
		{
			return;
		}


		protected void GetNetworkDataPartyCallback(ResponseUserPartyList partyList)
		{
			// Stores the response and ends the first wait loop in GetNetworkDataCoroutine.
			_networkPartyList = partyList;
			_state = Root.State.EndNetworkData;
			return;
		}


		protected void SetNetworkDataPartyCallback(bool success)
		{
			// Cleared whatever the result, which ends the party wait loop in
			// RootMenuDownButtonCoroutine.
			_isUpdatePartySet = false;

			return;
		}

		protected void GetNetworkDataProfileCallback(ResponseUserProfile partyProfile)
		{
			// Ends the second wait loop in GetNetworkDataCoroutine.
			_networkPartyProfile = partyProfile;
			_state = Root.State.EndNetworkData;
			return;
		}


		protected void SetNetworkDataProfileCallback(bool success)
		{
			// Cleared whatever the result, which ends the profile wait loop in
			// RootMenuDownButtonCoroutine.
			_isUpdateProfile = false;

			return;
		}


		protected void GetNetworkDataResultCallback(bool bSuccess)
		{
			// Used by the lock and tutorial uploads; only success moves the phase to
			// EndNetworkData, which their wait loops poll for.
			if(bSuccess)
			{
				_state = Root.State.EndNetworkData;
			}
			else
			{
			}

			return;
		}


		protected void DragStartCallback(PartyFormPaletteDragItem.DragStartArg arg)
		{
			PartySetPageBase curPage = _partySet.GetCurrentPages();
			// Turns off the page's icon colliders, page scrolling and the dragged item's collider
			// for the length of the drag; DragEndCallback turns all three back on.
			curPage.SetIconBoxColliders(false);
			_partySet.LockScroll(true);
			arg.item.SetBoxCollider(false);

			return;
		}


		protected void DragginCallback(PartyFormPaletteDragItem.DraggingArg arg)
		{
			PartySetPageBase curPage = _partySet.GetCurrentPages();
			int attack = curPage.GetAttack();
			// Virtual values start equal to the current ones, so the preview shows no change
			// unless a hypothetical character is computed below.
			int virtualAttack = attack;
			int defence = curPage.GetDefence();
			int virtualDefence = defence;
			int hp = curPage.GetHP();
			int virtualHp = hp;

			if(arg.container == null)
			{
				// No-op;
			}
			else if(arg.container.type == PartyFormPaletteDropContainer.Type.Unknown)
			{
				// No-op;
			}
			else if(arg.container.type == PartyFormPaletteDropContainer.Type.Palette)
			{
				// Palette to palette changes nothing; a party item held over the palette previews
				// its slot with that item removed.
				if(arg.item.container.type == PartyFormPaletteDropContainer.Type.Palette)
				{
					// No-op
				}
				else
				{
					Character virtualChar = this.DraggingOnPalette(arg);
					if (virtualChar != null)
					{
						// Stats are recomputed for the dragged item's own slot as if it held
						// virtualChar.
						Table.CharaTable.BattleParameter virtualBattleParameter = curPage.GetVirtualBattleParameter(arg.item.charSlot.slotIdx, virtualChar);
						virtualAttack = virtualBattleParameter._attack.value;
						virtualDefence = virtualBattleParameter._deffence.value;
						virtualHp = virtualBattleParameter._maxHP.value;
					}
				}
			}
			else
			{
				// Over a party slot, the preview uses the target slot and the character returned
				// for a drop there.
				Character virtualChar = this.DraggingOnPartySet(arg);
				if (virtualChar != null)
				{
					Table.CharaTable.BattleParameter virtualBattleParameter = curPage.GetVirtualBattleParameter(arg.container.charSlot.slotIdx, virtualChar);
					virtualAttack = virtualBattleParameter._attack.value;
					virtualDefence = virtualBattleParameter._deffence.value;
					virtualHp = virtualBattleParameter._maxHP.value;
				}
			}

			// Each setter gets both the current value and the previewed one.
			_partySet.SetAttack(attack, virtualAttack);
			_partySet.SetDefence(defence, virtualDefence);
			_partySet.SetHP(hp, virtualHp);
			return;
		}


		protected Character DraggingOnPalette(PartyFormPaletteDragItem.DraggingArg arg)
		{
			PartySetPageBase curPage = _partySet.GetCurrentPages();
			// Empty character returned for cases with nothing to remove; a null return instead
			// means the source slot is on another page, and the caller then keeps the current
			// stats.
			Character ret = Character.CreateFromManagementChara(Game.Defines.InvalidID, null);
			if(arg.item.type == PartyFormPaletteDragItem.Type.Unknown)
			{
				return ret;
			}
			else if(arg.container.charSlot != null)
			{
				return ret;
			}
			else if(arg.item.charSlot == null)
			{
				return ret;
			}
			else if(arg.item.charSlot.partySetPage.pageIdx != curPage.pageIdx)
			{
				return null;
			}
			else
			{
				return arg.item.GetRemovedPartyParameter();
			}
		}


		protected Character DraggingOnPartySet(PartyFormPaletteDragItem.DraggingArg arg)
		{
			// Split by source: a palette item has no charSlot and a party item has one; an Unknown
			// item previews its own slot unchanged.
			if(arg.item.type == PartyFormPaletteDragItem.Type.Unknown)
			{
				return arg.item.charSlot.GetInfo();
			}
			else if(arg.item.charSlot == null)
			{
				return DraggingOnPartySetFromPalette(arg);
			}
			else
			{
				return DraggingOnPartySetFromPartySet(arg);
			}
		}


		protected Character DraggingOnPartySetFromPalette(PartyFormPaletteDragItem.DraggingArg arg)
		{
			Evlalin.Debug.Assert(arg.item.paletteItem != null);

			PartySetPageBase curPage = _partySet.GetCurrentPages();
			// When the asserted palette item is missing, the target slot is previewed as it is.
			if(arg.item.paletteItem == null)
			{
				return arg.container.charSlot.GetInfo();
			}
			else if(arg.container.charSlot.partySetPage.pageIdx != curPage.pageIdx)
			{
				arg.container.charSlot.SetBaseSprite(false);
				arg.container.charSlot.SetEquipmentNG(false);
				return null;
			}
			else
			{
				// A palette entry carrying a character is a character drop, previewed as that
				// character in the slot; otherwise the entry is equipment.
				if(arg.item.paletteItem.data.chara != null)
				{
					return arg.item.paletteItem.data.chara;
				}

				DropdownListSort.ItemData itemData = arg.item.paletteItem.data;
				PartySetCharaSlotDrag targetChar = arg.container.charSlot;

				Character changeChar;
				// rightHand is 1 only for an EquipmentR container. TrySetEqipment returns
				// CharacterEquipmentSlotNum on failure, which turns on the NG marker; any other
				// value counts as success.
				int rightHand = (arg.container.type == PartyFormPaletteDropContainer.Type.EquipmentR) ? 1 : 0;
				int ret = targetChar.TrySetEqipment((MinoType.EquipmentCategory)itemData.category, itemData.managementID, rightHand, out changeChar);
				bool bSuccess = (ret == Game.Defines.CharacterEquipmentSlotNum) ? false: true;
				arg.container.charSlot.SetEquipmentNG(!bSuccess);

				return changeChar;
			}
		}


		protected Character DraggingOnPartySetFromPartySet(PartyFormPaletteDragItem.DraggingArg arg)
		{
			PartySetCharaSlotDrag fromSlot = arg.item.charSlot;
			PartySetCharaSlotDrag toSlot = arg.container.charSlot;
			PartySetPageBase curPage = _partySet.GetCurrentPages();
			// All three page indices must match; otherwise the target is reset and null leaves the
			// stats unchanged.
			if((fromSlot.partySetPage.pageIdx != toSlot.partySetPage.pageIdx) || (fromSlot.partySetPage.pageIdx != curPage.pageIdx) || (toSlot.partySetPage.pageIdx != curPage.pageIdx))
			{
				arg.container.charSlot.SetBaseSprite(false);
				arg.container.charSlot.SetEquipmentNG(false);
				return null;
			}
			else
			{
				// A character swap previews the target's current character unchanged; for an
				// equipment move the swap is tried only to set the NG marker.
				if(arg.item.type == PartyFormPaletteDragItem.Type.Chara)
				{
					// No-op
				}
				else
				{
					Character fromChar, toChar;
					// The source hand is 0 only for an EquipmentL container and 1 otherwise; the
					// target hand is 1 only for EquipmentR.
					int fromRightHand = (arg.item.container.type == PartyFormPaletteDropContainer.Type.EquipmentL) ? 0 : 1;
					int toRightHand = (arg.container.type == PartyFormPaletteDropContainer.Type.EquipmentR) ? 1 : 0;
					int ret = toSlot.TrySwapEqipment(fromSlot, fromRightHand, toRightHand, out fromChar, out toChar);
					bool bSuccess = (ret == Game.Defines.CharacterEquipmentSlotNum) ? false: true;
					arg.container.charSlot.SetEquipmentNG(!bSuccess);
				}

				return arg.container.charSlot.GetInfo();
			}
		}


		protected void DragEndCallback(PartyFormPaletteDragItem.DragEndArg arg)
		{
			PartySetPageBase curPage = _partySet.GetCurrentPages();
			// A null or Unknown container rejects the drop with only a sound and no data update;
			// palette and party drops commit and then refresh through UpdateSceneDatas.
			if(arg.container == null)
			{
				SoundManager.PlaySE(_seSetItemNG);
			}
			else if(arg.container.type == PartyFormPaletteDropContainer.Type.Unknown)
			{
				SoundManager.PlaySE(_seSetItemNG);
			}
			else if(arg.container.type == PartyFormPaletteDropContainer.Type.Palette)
			{
				this.DragEndOnPalette(arg);
				this.UpdateSceneDatas(curPage);
			}
			else
			{
				this.DragEndOnPartySet(arg);
				this.UpdateSceneDatas(curPage);
			}
			// Runs after every outcome to undo what DragStartCallback turned off.
			curPage.SetIconBoxColliders(true);
			_partySet.LockScroll(false);
			arg.item.SetBoxCollider(true);

			return;
		}


		protected void DragEndOnPalette(PartyFormPaletteDragItem.DragEndArg arg)
		{
			// Same case order as DraggingOnPalette: Unknown items and containers tied to a slot do
			// nothing, palette-origin items are rejected, and a party item from the current page
			// is removed from its slot.
			if(arg.item.type == PartyFormPaletteDragItem.Type.Unknown)
			{
				// No-op
			}
			else if(arg.container.charSlot != null)
			{
				// No-op
			}
			else if(arg.item.charSlot == null)
			{
				SoundManager.PlaySE(_seSetItemNG);
			}
			else
			{
				PartySetPageBase curPage = _partySet.GetCurrentPages();
				if(arg.item.charSlot.partySetPage.pageIdx != curPage.pageIdx)
				{
					SoundManager.PlaySE(_seSetItemNG);
				}
				else
				{
					int slotIdx = arg.item.charSlot.slotIdx;
					Character chara = arg.item.GetRemovedPartyParameter();
					// The slot gets the character with the dragged item taken off, and then the
					// remove sound plays.
					curPage.SetPageChara(curPage.pageIdx, slotIdx, chara, true, true);
					SoundManager.PlaySE(_seRemoveItem);
				}
			}

			return;
		}


		protected void DragEndOnPartySet(PartyFormPaletteDragItem.DragEndArg arg)
		{
			// Same split as DraggingOnPartySet: no charSlot means the item came from the palette.
			if(arg.item.type == PartyFormPaletteDragItem.Type.Unknown)
			{
				// No-op
			}
			else if(arg.item.charSlot == null)
			{
				this.DragEndOnPartySetFromPalette(arg);
			}
			else
			{
				this.DragEndOnPartySetFromPartySet(arg);
			}

			return;
		}


		protected void DragEndOnPartySetFromPalette(PartyFormPaletteDragItem.DragEndArg arg)
		{
			DropdownListSort.ItemData itemData = arg.item.paletteItem.data;
			PartySetCharaSlotDrag targetChar = arg.container.charSlot;
			PartySetPageBase curPage = _partySet.GetCurrentPages();

			// The new mark is cleared before the page check, so it is cleared even when the drop
			// is then rejected.
			PartyFormPaletteUtility.DisableNewMark(arg.item.type, itemData);



			if(targetChar.partySetPage.pageIdx != curPage.pageIdx)
			{
				SoundManager.PlaySE(_seSetItemNG);
			}
			else if(itemData.chara != null)
			{
				// A character item replaces the slot's character outright; an equipment item goes
				// through TrySetEqipment in the branch below.
				curPage.SetPageChara(curPage.pageIdx, targetChar.slotIdx, itemData.chara);
				curPage.UpdateBattleParameter();
				targetChar.StartCharaChangeEffect();
				SoundManager.PlaySE(_seSetItem);
			}
			else
			{
				Character changeChar;
				int rightHand = (arg.container.type == PartyFormPaletteDropContainer.Type.EquipmentR) ? 1 : 0;
				int ret = targetChar.TrySetEqipment((MinoType.EquipmentCategory)itemData.category, itemData.managementID, rightHand, out changeChar);
				// Here success is ret below CharacterEquipmentSlotNum, and ret also picks which
				// equipment slot plays the change effect.
				if(ret < Game.Defines.CharacterEquipmentSlotNum)
				{
					curPage.SetPageChara(curPage.pageIdx, targetChar.slotIdx, changeChar);
					curPage.UpdateBattleParameter();
					targetChar.StartEquipmentChangeEffect(ret);
					SoundManager.PlaySE(_seSetItem);
				}
				else
				{
					SoundManager.PlaySE(_seSetItemNG);
				}
			}

			return;
		}


		protected void DragEndOnPartySetFromPartySet(PartyFormPaletteDragItem.DragEndArg arg)
		{
			PartySetCharaSlotDrag fromSlot = arg.item.charSlot;
			PartySetCharaSlotDrag toSlot = arg.container.charSlot;
			PartySetPageBase curPage = _partySet.GetCurrentPages();

			// Moves are allowed within one page only: source, target and current page must agree,
			// and each mismatch is rejected with the NG sound.
			if(fromSlot.partySetPage.pageIdx != toSlot.partySetPage.pageIdx)
			{
				SoundManager.PlaySE(_seSetItemNG);
			}
			else if(fromSlot.partySetPage.pageIdx != curPage.pageIdx)
			{
				SoundManager.PlaySE(_seSetItemNG);
			}
			else if(toSlot.partySetPage.pageIdx != curPage.pageIdx)
			{
				SoundManager.PlaySE(_seSetItemNG);
			}
			else
			{
				if(arg.item.type == PartyFormPaletteDragItem.Type.Chara)
				{
					// Both characters are read before either slot is written, so the swap does not
					// copy one character into both slots.
					Character from = fromSlot.gameCharacter;
					Character to = toSlot.gameCharacter;
					curPage.SetPageChara(curPage.pageIdx, fromSlot.slotIdx, to);
					curPage.SetPageChara(curPage.pageIdx, toSlot.slotIdx, from);
					curPage.UpdateBattleParameter();
					fromSlot.StartCharaChangeEffect();
					toSlot.StartCharaChangeEffect();
					SoundManager.PlaySE(_seSwapItem);
				}
				else
				{
					Character fromChar, toChar;
					// Same hand rule as the drag preview. On success both characters are rewritten
					// and each slot plays its effect, the source at its own hand index and the
					// target at the returned slot.
					int fromRightHand = (arg.item.container.type == PartyFormPaletteDropContainer.Type.EquipmentL) ? 0 : 1;
					int toRightHand = (arg.container.type == PartyFormPaletteDropContainer.Type.EquipmentR) ? 1 : 0;
					int ret = toSlot.TrySwapEqipment(fromSlot, fromRightHand, toRightHand, out fromChar, out toChar);
					if(ret < Game.Defines.CharacterEquipmentSlotNum)
					{
						curPage.SetPageChara(curPage.pageIdx, fromSlot.slotIdx, fromChar);
						curPage.SetPageChara(curPage.pageIdx, toSlot.slotIdx, toChar);
						curPage.UpdateBattleParameter();
						fromSlot.StartEquipmentChangeEffect(fromRightHand);
						toSlot.StartEquipmentChangeEffect(ret);
						SoundManager.PlaySE(_seSwapItem);
					}
					else
					{
						SoundManager.PlaySE(_seSetItemNG);
					}
				}
			}

			return;
		}


		public void WindowReactionFunction(int buttonIndex)
		{
			// Button presses are only logged; window results are handled on close.
			Evlalin.Debug.Log("call WindowReactionFunction : buttonIndex" + buttonIndex);

			return;
		}


		public void WindowCloseReactionFunction(int buttonIndex)
		{
			Evlalin.Debug.Log("call WindowCloseReactionFunction : buttonIndex" + buttonIndex);
			// Dispatches on the window type stored when the window was opened; the shared reaction
			// applies lock toggles and new-mark clearing, and a true result reloads the palette.
			if (_currentWindowType == Root.WindowType.CharacterInfo)
			{
				if (PartyFormPaletteUtility.WindowCloseReactionFunctionForCharaInfo
					(buttonIndex, _windowTargetItemDatas, this.WindowCloseReactionForCharaInfoAndEquipmentInfo))
				{
					_partyFormPalette.Reload();
				}

				_windowTargetItemDatas = null;
			}
			else if (_currentWindowType == Root.WindowType.EquipmentInfo)
			{
				if (PartyFormPaletteUtility.WindowCloseReactionFunctionForEquipmentInfo
					(buttonIndex, _windowTargetItemDatas, this.WindowCloseReactionForCharaInfoAndEquipmentInfo))
				{
					_partyFormPalette.Reload();
				}

				_windowTargetItemDatas = null;
			}

			return;
		}


		private bool WindowCloseReactionForCharaInfoAndEquipmentInfo
			(PartyFormPaletteDragItem.Type type, DropdownListSort.ItemData[] itemDatas, bool[] bLockUpdates, bool[] bLookeds)
		{
			bool isUpdateItem = false;
			Evlalin.Debug.Assert(itemDatas.Length == bLockUpdates.Length);
			Evlalin.Debug.Assert(itemDatas.Length == bLookeds.Length);
			// The three arrays are parallel; a length mismatch asserts in debug builds and returns
			// false without changes.
			if(itemDatas.Length != bLockUpdates.Length)
			{
				return false;
			}
			else if(itemDatas.Length != bLookeds.Length)
			{
				return false;
			}

			for(int i=0; i<itemDatas.Length; i++)
			{
				// Null entries are empty party slots and are skipped.
				if(itemDatas[i] == null)
				{
					continue;
				}

				// A set lock flag toggles the item's lock rather than setting it.
				if (bLockUpdates[i])
				{
					itemDatas[i].bLock = !itemDatas[i].bLock;
				}
				if(bLookeds[i])
				{
					// The result becomes true once any DisableNewMark call returns true and then
					// stays true. Example: results false, true, false give true.
					isUpdateItem = PartyFormPaletteUtility.DisableNewMark(type, itemDatas[i]) ? true : isUpdateItem;
				}
			}

			return isUpdateItem;
		}


		protected void OpenWindowCharaInfo(DropdownListSort.ItemData[] itemDatas, int currentSlot, Character[] overwriteCharas)
		{
			// Stored so WindowCloseReactionFunction knows which reaction to run; its int value is
			// also passed as the window ID.
			_currentWindowType = WindowType.CharacterInfo;
			PartyFormPaletteUtility.OpenWindowCharaInfo(_windowManager, (int)_currentWindowType, itemDatas, currentSlot, overwriteCharas);

			return;
		}


		protected void OpenWindowCharaInfoInPartySet(IconBase.ParameterForBalloon param)
		{
			// Page and slot come from user options stored on the clicked icon.
			int pageIdx = IconChara.Options.GetUserOption(param._options, (int)IconChara.Options.UserOption.Page);
			int currentSlot = IconChara.Options.GetUserOption(param._options, (int)IconChara.Options.UserOption.Slot);
			PartySetPageBase[] pages = _partySet.GetPartySetPages();
			PartySetPageBase curPage = pages[pageIdx];
			int num = curPage.GetPageCharaNum();
			Character[] charas = new Character[num];

			_windowTargetItemDatas = new DropdownListSort.ItemData[num];
			// One entry per slot: empty slots get null in both arrays, and the others get the
			// first palette item matching the character, plus the character itself as an override.
			for (int i = 0; i < num; i++)
			{
				Character chara = curPage.GetPageChara(i).gameCharacter;
				if (chara.managementCharaID == Game.Defines.InvalidID)
				{
					_windowTargetItemDatas[i] = null;
					charas[i] = null;
				}
				else
				{
					DropdownListSort.ItemData[] items =
						PartyFormPaletteUtility.GetItemDataByPaletteList(chara.managementCharaID, _partyFormPalette.listChara, true);
					_windowTargetItemDatas[i] = items[0];
					charas[i] = chara;
				}
			}
			this.OpenWindowCharaInfo(_windowTargetItemDatas, currentSlot, charas);

			return;
		}


		protected void OpenWindowCharaInfoInPalette(IconBase.ParameterForBalloon param)
		{
			int nowPage = IconChara.Options.GetUserOption(param._options, (int)IconChara.Options.UserOption.NowinPage);
			int currentSlot = IconChara.Options.GetUserOption(param._options, (int)IconChara.Options.UserOption.CurrentSlot);
			// Looks up the clicked item among the palette's current page items; palette windows
			// get no override characters.
			DropdownListSort.ItemData[] itemDatas = _partyFormPalette.listChara.GetPageItemDatas(nowPage);

			_windowTargetItemDatas = PartyFormPaletteUtility.GetItemDataByPaletteList
				(param._managementID, itemDatas, false);
			this.OpenWindowCharaInfo(_windowTargetItemDatas, currentSlot, null);

			return;
		}

		protected void OpenWindowEquipmentInfo(DropdownListSort.ItemData[] itemDatas, int currentSlot)
		{
			_currentWindowType = WindowType.EquipmentInfo;
			PartyFormPaletteUtility.OpenWindowEquipmentInfo(_windowManager, (int)_currentWindowType, itemDatas, currentSlot);

			return;
		}


		protected void OpenWindowEquipmentInfoInPartySet(IconBase.ParameterForBalloon param)
		{
			_windowTargetItemDatas = PartyFormPaletteUtility.GetItemDataByPaletteList
				(param._managementID, _partyFormPalette.listEquipment, true);
			// The window opens only if the equipment was found in the palette list.
			if (_windowTargetItemDatas != null)
			{
				this.OpenWindowEquipmentInfo(_windowTargetItemDatas, 0);
			}

			return;
		}


		protected void OpenWindowEquipmentInfoInPalette(IconBase.ParameterForBalloon param)
		{
			int nowPage = IconEquipment.Options.GetUserOption(param._options, (int)IconEquipment.Options.UserOption.NowinPage);
			int currentSlot = IconEquipment.Options.GetUserOption(param._options, (int)IconEquipment.Options.UserOption.CurrentSlot);
			DropdownListSort.ItemData[] itemDatas = _partyFormPalette.listEquipment.GetPageItemDatas(nowPage);
			_windowTargetItemDatas = PartyFormPaletteUtility.GetItemDataByPaletteList
				(param._managementID, itemDatas, false);
			if (_windowTargetItemDatas != null)
			{
				this.OpenWindowEquipmentInfo(_windowTargetItemDatas, currentSlot);
			}

			return;
		}


		protected virtual void UpdateSceneDatas(PartySetPageBase curPage)
		{
			// Shared tail of every committed edit: refreshes the current page and the palette,
			// then raises the upload flag for the page's type.
			_partySet.UpdateForceCurrentPage();
			_partyFormPalette.Reload();
			this.SetUpdateNetwork(curPage);

			return;
		}


		protected virtual IEnumerator GetNetworkDataCoroutine()
		{
			// Returns at once if another guarded coroutine is running.
			if(_isStartedCoroutine == true)
			{
				yield break;
			}
			_isStartedCoroutine = true;

			// Two requests in sequence, the party list and then the profile; each callback sets
			// EndNetworkData, which ends the matching wait loop.
			Game.GameNetworkRequestSet.GetPartyData(
				this.GetNetworkDataPartyCallback,
                Game.GameNetworkManager.ConnectingWindowType.Mask,
				this.EndGameNetworkCallback);

			while(_state != Root.State.EndNetworkData)
			{
				yield return null;
			}

			// Reset before the second request, so the EndNetworkData left by the party callback
			// does not end the profile wait at once.
			_state = State.WaitNetworkData;
			Game.GameNetworkRequestSet.GetProfileData(
				this.GetNetworkDataProfileCallback,
                Game.GameNetworkManager.ConnectingWindowType.Mask,
				this.EndGameNetworkCallback);

			while(_state != Root.State.EndNetworkData)
			{
				yield return null;
			}

			// Hands control back to Update, which builds the pages on the next frame.
			_state = Root.State.InitializeScene;
			_isStartedCoroutine = false;

			yield break;
		}


		public static void UpdateBackupCharaInfo(PartyFormPalette palette)
		{
			// Writes each changed character from the palette into the local backup, and saves only
			// if there was at least one.
			Backup.BackupData.MyCharaInfo.MyChara[] updataDatas = palette.GetUpdateBackupMyCharas(true, true);
			if(updataDatas.Length > 0)
			{
				for(int i=0; i<updataDatas.Length; i++)
				{
					Backup.BackupData.myCharaInfo.SetMyChara(updataDatas[i].managementCharaID.value, updataDatas[i]);
				}
				Backup.BackupData.myCharaInfo.Save();
			}

			return;
		}


		public static Network.NetworkCommand.RequestUserCharaLock GetRequestUserCharaLock(PartyFormPalette palette)
		{
			// Builds one lock entry per changed character, or returns null when nothing changed;
			// it asks the palette with a different first argument than UpdateBackupCharaInfo.
			Backup.BackupData.MyCharaInfo.MyChara[] updataDatas = palette.GetUpdateBackupMyCharas(false, true);
			if(updataDatas.Length > 0)
			{
				Network.NetworkCommand.RequestUserCharaLock data = new Network.NetworkCommand.RequestUserCharaLock();
				data.MCharaDatas = new Network.NetworkCommand.RequestUserCharaLockMCharaData[updataDatas.Length];
				for(int i=0; i<updataDatas.Length; i++)
				{
					data.MCharaDatas[i] = new Network.NetworkCommand.RequestUserCharaLockMCharaData();
					data.MCharaDatas[i].MCharaID = updataDatas[i].managementCharaID.value;
					data.MCharaDatas[i].lockFlag = updataDatas[i].lockFlag;
				}
				return data;
			}

			return null;
		}


		public static Network.NetworkCommand.RequestUserEquipmentLock GetRequestUserEquipmentLock(PartyFormPalette palette)
		{
			// Equipment counterpart of GetRequestUserCharaLock, with the same null-when-empty
			// rule.
			Backup.BackupData.MyEquipmentInfo.MyEquipment[] updataDatas = palette.GetUpdateBackupMyEquipments(false, true);
			if(updataDatas.Length > 0)
			{
				Network.NetworkCommand.RequestUserEquipmentLock data = new Network.NetworkCommand.RequestUserEquipmentLock();
				data.MEquipmentDatas = new Network.NetworkCommand.RequestUserEquipmentLockMEquipmentData[updataDatas.Length];
				for(int i=0; i<updataDatas.Length; i++)
				{
					data.MEquipmentDatas[i] = new Network.NetworkCommand.RequestUserEquipmentLockMEquipmentData();
					data.MEquipmentDatas[i].MEquipmentID = updataDatas[i].managementEquipmentID.value;
					data.MEquipmentDatas[i].lockFlag = updataDatas[i].lockFlag;
				}
				return data;
			}

			return null;
		}


		public static void UpdateBackupEquipmentInfo(PartyFormPalette palette)
		{
			// Equipment counterpart of UpdateBackupCharaInfo.
			Backup.BackupData.MyEquipmentInfo.MyEquipment[] updataDatas = palette.GetUpdateBackupMyEquipments(true, true);
			if(updataDatas.Length > 0)
			{
				for(int i=0; i<updataDatas.Length; i++)
				{
					Backup.BackupData.myEquipmentInfo.SetMyEquipment(updataDatas[i].managementEquipmentID.value, updataDatas[i]);
				}
				Backup.BackupData.myEquipmentInfo.Save();
			}

			return;
		}


		protected virtual IEnumerator UpdateCharactorCoroutine()
		{
			Network.NetworkCommand.RequestUserCharaLock data = GetRequestUserCharaLock(_partyFormPalette);
			// Lock changes are sent only when there are any; the local backup is updated
			// afterwards in both cases.
			if(data != null)
			{
				_state = Root.State.WaitNetworkData;
				Game.GameNetworkRequestSet.LockPossessionsChara(this.GetNetworkDataResultCallback, data);

				while(_state != Root.State.EndNetworkData)
				{
					yield return null;
				}
			}

			UpdateBackupCharaInfo(_partyFormPalette);

			yield break;
		}


		protected virtual IEnumerator UpdateEquipmentCoroutine()
		{
			Network.NetworkCommand.RequestUserEquipmentLock data = GetRequestUserEquipmentLock(_partyFormPalette);
			// Same flow as UpdateCharactorCoroutine, for equipment locks.
			if(data != null)
			{
				_state = Root.State.WaitNetworkData;
				Game.GameNetworkRequestSet.LockPossessionsEquipment(this.GetNetworkDataResultCallback, data);

				while(_state != Root.State.EndNetworkData)
				{
					yield return null;
				}
			}

			UpdateBackupEquipmentInfo(_partyFormPalette);

			yield break;
		}


		protected virtual IEnumerator RootMenuDownButtonCoroutine()
		{
			if(_isStartedCoroutine == true)
			{
				yield break;
			}
			_isStartedCoroutine = true;

			// Each flagged upload runs one at a time; the party and profile waits end when their
			// callbacks clear the flag.
			if(_isUpdatePartySet)
			{
				Network.NetworkCommand.RequestUserPartyListUpdate uploadData = _partySet.GetNetworkDataParty();
				_state = Root.State.WaitNetworkData;
				Game.GameNetworkRequestSet.SetPartyData(
					this.SetNetworkDataPartyCallback,
					uploadData,
					Game.GameNetworkManager.ConnectingWindowType.Mask,
					this.EndGameNetworkCallback);

				while(_isUpdatePartySet)
				{
					yield return null;
				}
			}
			if(_isUpdateProfile)
			{
				Network.NetworkCommand.RequestUserProfileCharaUpdate uploadData = _partySet.GetNetworkDataProfile();
				_state = Root.State.WaitNetworkData;
				Game.GameNetworkRequestSet.SetProfileData(
					this.SetNetworkDataProfileCallback,
					uploadData,
					Game.GameNetworkManager.ConnectingWindowType.Mask,
					this.EndGameNetworkCallback);

				while(_isUpdateProfile)
				{
					yield return null;
				}
			}

			// Lock updates run to completion in order, characters before equipment.
			yield return StartCoroutine(this.UpdateCharactorCoroutine());
			yield return StartCoroutine(this.UpdateEquipmentCoroutine());

			// Restaurant pages are saved only locally, from slot 0 of the matching page.
			if(_isUpdateRestaurantChef)
			{
				Character chara = this.FindPageByType(Game.Prefab.PartySet.PageType.RestaurantChef).GetPageChara(0).GetInfo();
				Backup.BackupData.restaurantInfo.SetCookManagementCharaID(chara.managementCharaID);
				Backup.BackupData.restaurantInfo.Save();
			}

			if(_isUpdateEatChara)
			{
				Character chara = this.FindPageByType(Game.Prefab.PartySet.PageType.EatChara).GetPageChara(0).GetInfo();
				Backup.BackupData.restaurantInfo.SetEatManagementCharaID(chara.managementCharaID);
				Backup.BackupData.restaurantInfo.Save();
			}

			// The name check runs only if the sort info reported no change, though either one sets
			// the flag.
			if(_partyFormPalette.UpdateBackupSortyInfo())
			{
				isUpdatePartyPage = true;
			}
			else if(_partySet.IsChangedName())
			{
				isUpdatePartyPage = true;
			}

			// The party backup is saved once here, covering page, sort and name changes.
			if(isUpdatePartyPage)
			{
				Backup.BackupData.partyInfo.Save();
			}

			// ★一時的：チュートリアル起動
			if(_isTutorial)
			{
				// Marks the PartyFormAuto tutorial as ended locally, uploads the whole tutorial
				// bit flag and waits for success, then saves and removes the UnFormedParty local
				// notification.
				Network.NetworkCommand.RequestUserTutorialEndflagUpdate tutorialUpload = new Network.NetworkCommand.RequestUserTutorialEndflagUpdate();
				Backup.BackupData.userInfo.SetTutorialEnd(MinoType.TutorialType.PartyFormAuto, true);
				tutorialUpload.tutorialEndFlag = Backup.BackupData.userInfo.GetTutorialEndBitFlag();
				_state = Root.State.WaitNetworkData;
				Game.GameNetworkRequestSet.UpdateTutorialEndflag(
					this.GetNetworkDataResultCallback, tutorialUpload, Game.GameNetworkManager.ConnectingWindowType.Mask, this.EndGameNetworkCallback);

				while(_state != Root.State.EndNetworkData)
				{
					yield return null;
				}

				Backup.BackupData.userInfo.Save();
				Game.Utility.Plugin.RemoveLocalNotification(MinoType.LocalNotificationType.UnFormedParty);
			}
			// ★一時的：チュートリアル起動

			_isStartedCoroutine = false;

			yield break;
		}


		private PartySetPageBase FindPageByType(Game.Prefab.PartySet.PageType type)
		{
			PartySetPageBase[] pages = _partySet.GetPartySetPages();
			for(int i=0; i<pages.Length; i++)
			{
				if(pages[i].GetPageType() == type)
				{
					return pages[i];
				}
			}
			// Falls back to the current page when no page has the requested type.
			return _partySet.GetCurrentPages();
		}


		protected virtual IEnumerator ChangeSceneCoroutine()
		{
			// Waits for the full upload before loading; if another guarded coroutine is running,
			// this call returns at once and the load follows without uploading.
			yield return StartCoroutine(this.RootMenuDownButtonCoroutine());
			if (_nextSceneName.Length > 0)
			{
				// Change Scene
				SceneManager.GetInstance().LoadNewScene(_nextSceneName, true, true);
			}
			// Exit does nothing in Update, so the scene stays idle until it is replaced.
			_state = Root.State.Exit;
			yield break;
		}


		public virtual bool IsNowSettingCharaCallback(uint managementID)
		{
			// The now-setting checks look at the current party page and are used by the palette
			// through the callbacks set in Start.
			return _partySet.IsInCurrentPartyChara(managementID);
		}


		public virtual bool IsNowSettingEquipmentCallback(uint managementID)
		{
			return _partySet.IsInCurrentPartyEquipment(managementID);
		}


		public virtual bool IsInPartyCharaCallback(uint managementID)
		{
			// The base scene treats no item as placed in another party.
			return false;
		}


		public virtual bool IsInPartyEquipmentCallback(uint managementID)
		{
			return false;
		}


		protected virtual void AdvancedTutorialStepReaction(int mode, int step)
		{
			// Called by the tutorial on each step; here it only logs.
			Evlalin.Debug.Log("Step=" + step);
			return;
		}


		public override void PreDestroy()
		{
			// Child components are torn down before the base class.
			_partySet.PreDestroy();
			_partyFormPalette.PreDestroy();
			base.PreDestroy();
			return;
		}

        /// <summary>
        /// Plays the hint balloon's tween once after a delay and then hides the balloon. Update
        /// moves it through Wait, Playing, Finish and End, and it does nothing until
        /// SetActive(true).
        /// </summary>
        class ProfileEquipmentBalloonAction
        {
            enum State
            {
                Wait,
                Playing,
                Finish,
                End,
            }

            /// <summary>
            /// Delay before the tween starts; it is set to zero during a tutorial or when no
            /// balloon object exists.
            /// </summary>
            private const float waitSeconds = 1.5f;

            private bool _bActive = false;
            private State _state = State.End;
            private GameObject _rootGameObject;
            private Evlalin.BundleTween _tween;
            private float _waitTime;

            public ProfileEquipmentBalloonAction(GameObject rootGameObject, bool bTutorial)
            {
                _state = State.Wait;
                _rootGameObject = rootGameObject;
                // The tween is built and stopped only when a balloon object exists.
                if (_rootGameObject)
                {
                    _tween = new Evlalin.BundleTween(_rootGameObject);
                    _tween.Stop(0f);
                    _waitTime = waitSeconds;
                }
                else
                {
                    _tween = null;
                    _waitTime = 0f;
                }

                // A tutorial start removes the delay, so the balloon plays as soon as updates
                // resume.
                if (bTutorial)
                {
                    _waitTime = 0f;
                }
            }

            public void SetActive(bool bActive)
            {
                // Without a balloon object the helper stays inactive, so Update never reaches the
                // null tween.
                if (_rootGameObject == null)
                {
                    bActive = false;
                }

                _bActive = bActive;
            }

            public void Update(bool bTutorialing)
            {
                if (!_bActive)
                {
                    return;
                }

                // While a tutorial runs, the timer is zeroed and nothing advances; after it ends,
                // the tween starts on the next update.
                if (bTutorialing)
                {
                    _waitTime = 0f;
                    return;
                }

                switch (_state)
                {
                    case State.Wait:
                        // Example: with 1.5 s and 0.5 s frames the timer reads 1.0, 0.5, 0.0 and
                        // then -0.5, so the tween starts on the fourth update, since the test is
                        // strictly below zero.
                        _waitTime -= Time.deltaTime;
                        if (_waitTime < 0f)
                        {
                            _tween.Play();
                            _state = State.Playing;
                        }
                        break;

                    case State.Playing:
                        if (!_tween.IsPlaying())
                        {
                            _state = State.Finish;
                        }
                        break;

                    case State.Finish:
                        // Hides the balloon once and stays in End, where later updates do nothing.
                        _rootGameObject.SetActive(false);
                        _state = State.End;
                        break;

                    case State.End:
                    default:
                        break;
                }
            }
        }

		/// <summary>
		/// Setup through Exit are the scene phases Update walks through; WaitNetworkData and
		/// EndNetworkData are the handshake values set around network requests.
		/// </summary>
		protected enum State
		{
			Setup = 0,

			GetNetworkData,
			InitializeScene,
			Main,
			SetNetworkData,
			ChangeScene,
			Exit,

			WaitNetworkData,
			EndNetworkData,
		};

		/// <summary>
		/// The values double as window IDs for the window manager, and Max marks that no window has
		/// been opened.
		/// </summary>
		protected enum WindowType : int
		{
			CharacterInfo = 0,
			EquipmentInfo,

			Max,
		}
	}
}
