/*
 * Builds and runs the event dungeon select screen. Start requests the player's area list, and
 * Update then steps through a state machine. It waits for that reply, builds one list entry for
 * each opened event whose area appears in the reply, and waits until every banner has loaded and
 * the root menu is ready before starting the fade-in. Tapping an entry stores the chosen area and
 * moves to scene change, which loads either the area prologue scene or the stage select scene.
 */
namespace DungeonEventSelectScene
{
	public class Root : Game.RootMenuSceneRoot
	{
		/// <summary>
		/// Per-entry data that CreateList gathers and hands to each ListHelper.
		/// </summary>
		public class EventInfo
		{
			public Evlalin.ValueUInt _eventID = new Evlalin.ValueUInt();
			public Evlalin.ValueUInt _areaID = new Evlalin.ValueUInt();
			public Evlalin.ValueUInt _bannerID = new Evlalin.ValueUInt();
			public System.DateTime _startDateTime = new System.DateTime();
			public System.DateTime _finishDateTime = new System.DateTime();
			public bool _isPlayPrologue = false;
		}

		private enum SceneState
		{
			Boot = 0,
			Wait_ReceiveData,
			CreateList,
			Wait_FadeIn,
			Polling,
			Wait_SendData,
			SceneChange,

			End,
		}


		[UnityEngine.TooltipAttribute("")]
		[UnityEngine.SerializeField]
		[UnityEngine.HeaderAttribute("●Object Property")]
		private UnityEngine.GameObject _objectOriginalList = null;

		[UnityEngine.TooltipAttribute("")]
		[UnityEngine.SerializeField]
		private UIGrid _componentGrid = null;

		[UnityEngine.TooltipAttribute("")]
		[UnityEngine.SerializeField]
		private Evlalin.WindowManager _windowManager = null;

		[System.NonSerialized]
		private System.Collections.Generic.List<EventInfo> _listEventInfoTable = null;

		[System.NonSerialized]
		private ListHelper[] _componentListHelperTbl = null;

		[System.NonSerialized]
		private SceneState _sceneState = SceneState.Boot;

		[System.NonSerialized]
		private bool _isComplateReceiveData = false;

		[System.NonSerialized]
		private UnityEngine.GameObject _objUiRootMenu = null;

		[System.NonSerialized]
		private RootMenuAddtiveScene.Root _componentRootMenu = null;

		[System.NonSerialized]
		private Game.GameNetworkCommand.ResponseUserAreaList _receiveAreaList = null;

		[System.NonSerialized]
		private bool _isPlayPrologueFromSelect = false;

		/// <summary>
		/// Opens the notice detail window only when no window is already open, so repeated taps are
		/// ignored while one is showing.
		/// </summary>
		public void CommonProcessPushButtonEventInfoCallback(uint eventID, int bridgeInfoID)
		{
			if (_windowManager.IsOpenWindow() == false)
			{

				var window = _windowManager.ShowWindow((int)Game.Prefab.CommonPreloadWindowManager.WindowType.NOTICE_DETAIL) as Game.Prefab.WindowNoticeDetail;
				window.SetInfoParameter(bridgeInfoID, eventID, false);
			}
		}

		public void ResponseGetAreaListCallback(Game.GameNetworkCommand.ResponseUserAreaList areaList)
		{
			// A null reply, a null area array or an empty array is all stored as null, which
			// CreateList treats as having no entries; the done flag is set in every case so the
			// scene still moves on.
			if ((areaList == null) || (areaList._areaDatas == null) || (areaList._areaDatas.Length == 0))
			{
				this._receiveAreaList = null;
			}
			else
			{
				this._receiveAreaList = areaList;
			}
			this._isComplateReceiveData = true;
		}

		/// <summary>
		/// Clears the dungeon ID to InvalidID and refreshes the background for the new area.
		/// Setting Wait_SendData is the only thing that takes Update out of Polling.
		/// </summary>
		public void PushButtonCallbackCore(Evlalin.ValueUInt areaID, bool isPlayPrologue)
		{
			var data = PlayData.MenuData.GetSelectAreaDungeon();
			data.SetAreaID((uint)areaID.value);
			data.SetDungeonID(Game.Defines.InvalidID);
			data.UpdateBackgroundTexture();
			PlayData.MenuData.SetSelectAreaDungeonInfo(data);

			_isPlayPrologueFromSelect = isPlayPrologue;

			_sceneState = SceneState.Wait_SendData;
		}

		/// <summary>
		/// Returns true when no entry table was built; otherwise it returns true only when every
		/// entry's banner has loaded.
		/// </summary>
		private bool IsComplateLoadBannners()
		{
			if (this._componentListHelperTbl == null)
			{
				return true;
			}
			for (int i = 0; i < this._componentListHelperTbl.Length; i++)
			{
				if (!this._componentListHelperTbl[i]._isComplateLoadBanner)
				{
					return false;
				}
			}
			return true;
		}

		private void CreateList()
		{
			// With no area data the template entry is hidden and no entries are built.
			if (this._receiveAreaList == null)
			{
				this._objectOriginalList.SetActive(false);
				return;
			}

			var eventList = PlayData.EventData.GetOpenedEventList();
			var tmpEventListTable = eventList.ToArray();
			this._listEventInfoTable = new System.Collections.Generic.List<EventInfo>();
			for (int n = 0; n < tmpEventListTable.Length; n++)
			{
				if (tmpEventListTable[n] == Game.Defines.InvalidID)
				{
					continue;
				}
				uint area_ID = Table.EventTable.GetAreaID(tmpEventListTable[n]);
				if(Table.EventTable.GetAreaID(tmpEventListTable[n]) == Game.Defines.InvalidID)
				{
					continue;
				}

				bool isExist = true;
				int dataIndex = 0;
				// Looks for the event's area in the reply. isExist stays true when nothing
				// matches, and dataIndex keeps the matching index, which is used later for the
				// prologue flag.
				for (int i = 0; i < this._receiveAreaList._areaDatas.Length; i++)
				{
					if (area_ID == this._receiveAreaList._areaDatas[i]._areaID.value)
					{
						//同じものが存在した
						dataIndex = i;
						isExist = false;
						break;
					}
				}
				if (isExist)
				{
					//開始しているがエリアが開始されていないものは表示しない
					continue;
				}

				var info = new EventInfo();
				info._eventID.value = tmpEventListTable[n];
				info._areaID.value = area_ID;
				// Defaults to InvalidID and is filled from the banner entry related to the event
				// ID.
				uint bannderGraphicID = Game.Defines.InvalidID;
				Table.BannerTable.GetIDByRelationID(info._eventID.value, out bannderGraphicID);
				info._bannerID.value = bannderGraphicID;

				info._startDateTime = Table.EventTable.GetStartTime(tmpEventListTable[n]);
				info._finishDateTime = Table.EventTable.GetEndTime(tmpEventListTable[n]);
				info._isPlayPrologue = this._receiveAreaList._areaDatas[dataIndex]._prologueFlag;	//わざわざフラグに聞きに行く
				this._listEventInfoTable.Add(info);
			}

			if (this._listEventInfoTable.Count == 0)
			{
				this._objectOriginalList.SetActive(false);
			}
			else
			{
				// The template object itself becomes entry 0 and later entries are clones of it,
				// so three events give the template plus two copies.
				this._componentListHelperTbl = new ListHelper[this._listEventInfoTable.Count];
				for (int i = 0; i < this._listEventInfoTable.Count; i++)
				{
					EventInfo info = this._listEventInfoTable[i];

					UnityEngine.GameObject tempObj;
					if (i == 0)
					{
						tempObj = this._objectOriginalList;
					}
					else
					{
						tempObj = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(_objectOriginalList);
					}

					this._componentListHelperTbl[i] = tempObj.GetComponent<ListHelper>();
					this._componentListHelperTbl[i]._eventInfo = this._listEventInfoTable[i];
					this._componentListHelperTbl[i]._rootScript = this;

					tempObj.transform.SetSiblingIndex(i);
					// Clones are instantiated with no parent, so each one is moved under the
					// template's parent; Reposition after the loop then lays out the grid.
					tempObj.transform.SetParent(_objectOriginalList.transform.parent, false);

					bool isNewMark = false;
					// The loop does not break, so when an area appears more than once the new flag
					// from the last match is used.
					for (int n = 0; n < this._receiveAreaList._areaDatas.Length; n++)
					{
						if (_receiveAreaList._areaDatas[n]._areaID.value == info._areaID.value)
						{
							isNewMark = _receiveAreaList._areaDatas[n]._newMark;
						}
					}

					if (isNewMark)
					{
						_componentListHelperTbl[i]._objectNew.SetActive(true);
					}
					else
					{
						_componentListHelperTbl[i]._objectNew.SetActive(false);
					}

					// The tap message is sent to the entry's own object and calls
					// ListHelper.PushButtonCallback by name.
					Evlalin.ReleaseButton tempButton = tempObj.GetComponent<Evlalin.ReleaseButton>();
					tempButton._messageSendObject = tempObj;
					tempButton._methodNameRelease = "PushButtonCallback";

					System.DateTime startTime = _listEventInfoTable[i]._startDateTime;
					System.DateTime finishTime = _listEventInfoTable[i]._finishDateTime;
					// Month and day are padded to two digits, so month 3 and day 5 show as 03 and
					// 05.
					string startText = string.Format("{0}/{1:00}/{2:00}", startTime.Year, startTime.Month, startTime.Day);
					string finishText = string.Format("{0}/{1:00}/{2:00}", finishTime.Year, finishTime.Month, finishTime.Day);
					this._componentListHelperTbl[i]._labelTerm.text = startText + " ～ " + finishText;

					this._componentListHelperTbl[i].LoadBannner();
				}
				this._componentGrid.Reposition();
			}
		}

		protected override void Start()
		{
			base.Start();
			Evlalin.Debug.Assert(_objectOriginalList != null);
			// The reply is handled by ResponseGetAreaListCallback while Update waits in
			// Wait_ReceiveData.
			Game.GameNetworkRequestSet.GetAreaData(ResponseGetAreaListCallback);
			_windowManager.Initialize();
		}

		protected override void Update()
		{
			base.Update();

			switch (this._sceneState)
			{
				case SceneState.Boot:
					this._sceneState = SceneState.Wait_ReceiveData;
					break;
				case SceneState.Wait_ReceiveData:
					{
						if (!this._isComplateReceiveData)
						{
							break;
						}
						this._sceneState = SceneState.CreateList;
						break;
					}
				case SceneState.CreateList:
					this.CreateList();
					this._sceneState = SceneState.Wait_FadeIn;
					break;
				case SceneState.Wait_FadeIn:
					// The root menu object is fetched on one frame and its component is looked up
					// on later frames; both are retried each frame until found.
					if (this._objUiRootMenu == null)
					{
						this._objUiRootMenu = Game.RootMenu.GetInstance().GetRootMenuObject();
					}
					else
					{
						if (_objUiRootMenu != null)
						{
							this._componentRootMenu = _objUiRootMenu.GetComponentInChildren<RootMenuAddtiveScene.Root>();					
						}
					}
					if (_componentRootMenu != null)
					{
						//全てのバナーがダウンロードされていたらフェードインへ
						if (IsComplateLoadBannners() && _componentRootMenu.IsSceneSettingAvailable())
						{
							this._sceneState = SceneState.Polling;
							Evlalin.SceneManager.GetInstance().SetSceneFadeInStart();
						}
						else
						{
							break;
						}
					}
					break;

				// Nothing happens here until an entry tap sets Wait_SendData.
				case SceneState.Polling:
		
					break;
				case SceneState.Wait_SendData:
				{
					this._sceneState = SceneState.SceneChange;
					break;
				}
				case SceneState.SceneChange:
				{
					uint areaId = PlayData.MenuData.GetSelectAreaDungeon().areaID;
					// The prologue scene loads when the selected area has a prologue file and the
					// entry's prologue flag was false; only in that case is the root menu reserved
					// for release.
					if (!_isPlayPrologueFromSelect && Game.Utility.StoryTextUtility.IsExistPrologueFile(areaId))
					{
						var info = new PlayData.MenuData.AreaPrologueInfo();
						info.sceneType = PlayData.MenuData.AreaPrologueInfo.SceneType.AreaFirstVisit;
						PlayData.MenuData.SetAreaPrologueInfo(info);

						Evlalin.SceneManager.GetInstance().SetRootMenuReleaseReserve(true);
						Evlalin.SceneManager.GetInstance().LoadNewScene("DungeonAreaPrologueScene", true);
					}
					else
					{
						Evlalin.SceneManager.GetInstance().LoadNewScene("DungeonStageSelectScene", true);
					}
					this._sceneState = SceneState.End;
					break;
				}
				case SceneState.End:
					break;
			}
		}
	}
}
