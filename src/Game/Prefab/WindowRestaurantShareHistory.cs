/*
 * Shows up to three shared foods and the players who ate them, and lets the player collect
 * thank-you gold one player at a time or all at once. Each collect sends a reward request. Its
 * callback updates the rows and then refreshes event points. Once points are stored, the gold
 * dialog opens, and Update chains an event result window and, if any rewards were reached, a
 * reward window for each event whose point rose, before returning to Polling. The back key stays
 * disabled from the send until that chain ends. Closing passes the count of still-unreceived
 * rewards to the parent.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Network;
using PlayData;
using Evlalin;

namespace Game.Prefab
{
	public class WindowRestaurantShareHistory : Evlalin.Window
	{
		private enum State
		{
            // ※windowManagerにてPileupIn / PileupOutをセットアップした場合、下記ステートの更新が消える.修正不可のため使用禁止
			WaitOpen = 0,		// 一定時間操作を受け付けない && BGM設定待ち

			Polling,

			WaitClose,
			WaitReceiveReward,		// 報酬受け取り完了待ち

			/// <summary>
			/// These states form the post-collect chain that Update walks: gold dialog, then per
			/// event the result window, an optional reward window, and the step to the next event.
			/// </summary>
			WaitOpeningReceive,			// 報酬受け取り待ち
			WaitOpeningEventPoint,
			WaitOpeningEventReward,
			CheckNextEvent,

			// ※windowManagerにてPileupIn / PileupOutをセットアップした場合、この時点で次のウィンドウが開いてる.修正不可のため使用禁止
			End,

			Max,
		};


		// クラスプロパティ
		[System.NonSerialized]
		private State _sceneState = State.Polling;
		/// <summary>
		/// Row GameObjects are built once in SetInfo: the inspector template first, followed by
		/// clones up to foodTableNumMax.
		/// </summary>
		[System.NonSerialized]
		private ArrayList _tableInfo = null;
		/// <summary>
		/// SetInfo shows no rows when it gets more foods than this.
		/// </summary>
		private const int foodTableNumMax = 3;
		[System.NonSerialized]
		private GameNetworkCommand.ResponseUserMyshareFoodListMyshareFoodData[] _foodDataTable;
		[System.NonSerialized]
		private bool _initialize = false;
		[System.NonSerialized]
		private bool _isComplateShareFoodData = false;
		/// <summary>
		/// This holds the number of players covered by the last reward request. It is passed to the
		/// gold dialog so it can choose its message.
		/// </summary>
		[System.NonSerialized]
		private int _receiveRewardUserNum = 0;
		[System.NonSerialized]
		private ShareHistoryPlayerInfo _reserveReceiveInfo = null;
		[System.NonSerialized]
		private GameNetworkCommand.ResponseUserMyshareFoodReward _reserveShareFoodReward = null;
		[System.NonSerialized]
		private GameNetworkCommand.ResponseUserEventList _reserveEventData = null;
		/// <summary>
		/// Index into _listEventID and _listBeforePoint of the event whose windows are showing now.
		/// </summary>
		[System.NonSerialized]
		private int _referEventDataIndex = 0;
		[System.NonSerialized]
		private bool _isAddEventPoint = false;
		[System.NonSerialized]
		private bool _isComplateGetEventData = false;
		/// <summary>
		/// This is false from the moment a reward request is sent until the window chain ends, so
		/// the back key cannot close the window in the middle of the sequence.
		/// </summary>
		[System.NonSerialized]
		private bool _isEnableBackKey = false;
		[System.NonSerialized]
		private Dictionary<uint, List<PlayData.EventData.AcquiredRewardInfo>> _rewardInfo = new Dictionary<uint, List<PlayData.EventData.AcquiredRewardInfo>>();
		[System.NonSerialized]
		private List<uint> _listEventID = new List<uint>();
		[System.NonSerialized]
		private List<int> _listBeforePoint = new List<int>();
		// インスペクタプロパティ
		[Tooltip("")]
		[Header("●Object Property")]
		[SerializeField]
		private GameObject _objectListOriginal = null;

		[Tooltip("")]
		[SerializeField]
		private UITable _rootTable = null;

		[Tooltip("")]
		[SerializeField]
		private Evlalin.WindowManager _balloonManager = null;
		[Tooltip("")]
		[SerializeField]
		private Evlalin.WindowManager _receiveManager = null;

		[Tooltip("")]
		[SerializeField]
		private UISprite _spriteButtonReceiveAll = null;
		[Tooltip("")]
		[SerializeField]
		private UIButton _buttonButtonReceiveAll = null;
		[Tooltip("")]
		[SerializeField]
		private BoxCollider _colliderButtonReceiveAll = null;

		[Tooltip("")]
		[SerializeField]
		private UILabel _labelNone = null;

		[Tooltip("")]
		[SerializeField]
		public ProgramText _programTextDateTime = null;
		// プロパティ

		// コールバック
		private void ResponseGetEventDataCallback(GameNetworkCommand.ResponseUserEventList eventData)
		{
			// This follows the same filter as the eat-result manager: entries are paired with
			// opened events by position, and only point gains above the stored value are queued.
			_reserveEventData = eventData;

			for (int i = 0; i < _reserveEventData._eventDatas.Length; i++)
			{
				UInt32 eventID = (PlayData.EventData.GetOpenedEventList())[i];

				if (! Table.EventTable.IsPointEvent(eventID))
				{
					continue;
				}

				if (! PlayData.EventData.IsShowEventDungeonResultWindow(eventID))
				{
					PlayData.EventData.SetPoint(eventID, _reserveEventData._eventDatas[i]._point.value, true);
					continue;
				}

				if (_reserveEventData._eventDatas[i]._point.value <= 0)
				{
					continue;
				}

				// 前回よりポイントが減っていたらリザルトを見せない
				if (_reserveEventData._eventDatas[i]._point.value <= PlayData.EventData.GetPoint(eventID))
				{
					continue;
				}

				_isAddEventPoint = true;

				_listEventID.Add(eventID);
				_listBeforePoint.Add(PlayData.EventData.GetPoint(eventID));

				List<PlayData.EventData.AcquiredRewardInfo> tempInfo = PlayData.EventData.SetPoint(eventID, _reserveEventData._eventDatas[i]._point.value, true);

				if (_rewardInfo.ContainsKey(eventID))
				{
					_rewardInfo[eventID] = tempInfo;
				}
				else
				{
					_rewardInfo.Add(eventID, tempInfo);
				}
			}

			// The gold dialog opens only after event points are stored. This sets the state to
			// WaitOpeningReceive, so Update can follow the dialog with the event windows.
			OpenReceive(_reserveShareFoodReward._gold.value, _receiveRewardUserNum);

			MenuData.userPropertyInfo.UpdateGoldFromRewardShareFoodGold(_reserveShareFoodReward);

			_isComplateGetEventData = true;
		}

		private void GetEventData()
		{
//---------------------------------
			// イベント処理
			{
//---------------------------------
				Evlalin.Debug.Log("SceneState.WaitDataReceive -> SceneState.WaitGetEventPoint");

				Network.NetworkCommand.RequestUserEventList request = new Network.NetworkCommand.RequestUserEventList();
				request.eventID = PlayData.EventData.GetOpenedEventList().ToArray();

				// With no opened events there is no request, so the gold dialog and the gold
				// update run here instead of in the callback.
				if (request.eventID.Length > 0)
				{
					GameNetworkRequestSet.GetEventData(new GameNetworkHandler.ResponseGetEventDataCallback(ResponseGetEventDataCallback), request, GameNetworkManager.ConnectingWindowType.Mask);
				}
				else
				{
					OpenReceive(_reserveShareFoodReward._gold.value, _receiveRewardUserNum);

					MenuData.userPropertyInfo.UpdateGoldFromRewardShareFoodGold(_reserveShareFoodReward);
					_isComplateGetEventData = true;
				}
			}
		}

		private void ResponseReceiveAllShareFoodRewardCallback(GameNetworkCommand.ResponseUserMyshareFoodReward shareFoodReward)
		{
			Evlalin.Debug.Log("ResponseReceiveAllShareFoodRewardCallback");

			// 受け取りボタンの有効性をセット
			foreach (UnityEngine.Object obj in _tableInfo)
			{
				GameObject balloonObject = (GameObject)obj;
				ShareHistoryTableInfo shareTableInfo = balloonObject.GetComponent<ShareHistoryTableInfo>();
				// Rows that are hidden with isInitialize false are skipped.
				if (shareTableInfo.isInitialize)
				{
					shareTableInfo.ReceiveAll();
				}
			}

			CheckSetEnableButtonReceiveAll();

			// This must be stored before GetEventData, because both of its paths read the gold
			// from it.
			_reserveShareFoodReward = shareFoodReward;
			GetEventData();
		}

		private void ResponseReceiveSingleShareFoodRewardCallback(GameNetworkCommand.ResponseUserMyshareFoodReward shareFoodReward)
		{
			Evlalin.Debug.Log("ResponseReceiveSingleShareFoodRewardCallback");

			// 受け取りボタンのラベルをセット
			_reserveReceiveInfo.UpdateAcceptanceFlag(false);

			// 受け取りボタンの有効性をセット
			CheckSetEnableButtonReceiveAll();

			_reserveShareFoodReward = shareFoodReward;

			GetEventData();
		}

		// パブリック関数
		public void CheckSetEnableButtonReceiveAll()
		{
			// The button is enabled only if the data holds at least one eater and some row reports
			// unreceived rewards. Otherwise its collider is off, so taps are ignored, and its
			// sprite is dimmed to half brightness.
			bool onFlag = false;

			int receiveNum = 0;
			if (_foodDataTable != null)
			{
				foreach (var shareFoodData in _foodDataTable)
				{
					receiveNum += shareFoodData._eatUserDatas.Length;
				}

				if (receiveNum > 0)
				{
					// 受け取りボタンの有効性をセット
					foreach (UnityEngine.Object obj in _tableInfo)
					{
						GameObject balloonObject = (GameObject)obj;
						ShareHistoryTableInfo shareTableInfo = balloonObject.GetComponent<ShareHistoryTableInfo>();
						if (shareTableInfo.CheckReceiveReward() > 0)
						{
							onFlag = true;
							break;
						}
					}
				}
			}

			_buttonButtonReceiveAll.enabled = onFlag;
			_colliderButtonReceiveAll.enabled = onFlag;
			if (onFlag)
				_spriteButtonReceiveAll.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			else
				_spriteButtonReceiveAll.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
		}

		/// <summary>
		/// This sums CheckReceiveReward over every row. For example, rows reporting 2, 0 and 1 give
		/// 3. The result is 0 when there is no data or no eaters.
		/// </summary>
		public int GetPlayerNumNotReceiveReward()
		{
			// 受け取りボタンの有効性をセット
			int receiveNum = 0;
			int retLength = 0;

			if (_foodDataTable != null)
			{
				foreach (var shareFoodData in _foodDataTable)
				{
					receiveNum += shareFoodData._eatUserDatas.Length;
				}

				if (receiveNum > 0)
				{
					// 受け取りボタンの有効性をセット
					foreach (UnityEngine.Object obj in _tableInfo)
					{
						GameObject balloonObject = (GameObject)obj;
						ShareHistoryTableInfo shareTableInfo = balloonObject.GetComponent<ShareHistoryTableInfo>();
						retLength += shareTableInfo.CheckReceiveReward();
					}
				}
			}

			return retLength;
		}

		#region Balloon

		/// <summary> バルーン操作 </summary>
		public void OpenBalloonAutoSkill(IconBase.ParameterForBalloon param)
		{
			// バルーンウィンドウ起動
			BalloonCharaAutoSkill window = (BalloonCharaAutoSkill)_balloonManager.ShowWindow (0);
			window.SetParameter(param._tableID, 0);
			window.SetPosition(param._worldPosX, param._worldPosY);
		}

		/// <summary> バルーン操作 </summary>
		public void CloseBalloonAutoSkill()
		{
			_balloonManager.CloseWindow(0);
		}
		#endregion Balloon

		public void OpenReceiveAll()
		{
			// Update turns the back key on again when the chain reaches Polling.
			_isEnableBackKey = false;

			// 全部受け取ったかどうかflagの配列
			bool[] receiveAllFlag = new bool[_foodDataTable.Length];
			for (int i = 0; i < receiveAllFlag.Length; i++)
			{
				receiveAllFlag[i] = false;
			}

			List<Network.NetworkCommand.RequestUserMyshareFoodRewardUserData> shareFoodRewardUserData = new List<Network.NetworkCommand.RequestUserMyshareFoodRewardUserData>();

			// カウンターの準備
			Counter.MyShareHonorariumData myShareFoodCounterData = new Counter.MyShareHonorariumData();

			// This counts unreceived eaters per food and is reset after each food. For example,
			// eaters flagged false, true, false add two request entries and one counter entry with
			// _honorariumNum 2. A food with no unreceived eaters adds no counter entry.
			int foodTableNum = 0;
			// リストから受け取り可能なものがないか調査
			for (int i = 0; i < _foodDataTable.Length; i++)
			{
				GameNetworkCommand.ResponseUserMyshareFoodListMyshareFoodData sharefoodData = _foodDataTable[i];
				foreach (GameNetworkCommand.ResponseUserMyshareFoodListEatUserData eatUser in sharefoodData._eatUserDatas)
				{
					if (eatUser._acceptanceFlag == false)
					{
						receiveAllFlag[i] = true;
						Network.NetworkCommand.RequestUserMyshareFoodRewardUserData userData = new Network.NetworkCommand.RequestUserMyshareFoodRewardUserData();
						userData.MShareFoodID = sharefoodData._MShareFoodID.value;
						userData.playerID = eatUser._playerID.value;

						shareFoodRewardUserData.Add(userData);

						foodTableNum++;
					}
				}

				// 受け取れるユーザーがいたら情報をセット
				if (foodTableNum > 0)
				{
					Counter.MyShareHonorariumData.FoodInfo tempFoodInfo = new Counter.MyShareHonorariumData.FoodInfo();
					tempFoodInfo._foodID = sharefoodData._foodID.value;
					tempFoodInfo._honorariumNum = foodTableNum;
					myShareFoodCounterData.foodInfos.Add(tempFoodInfo);
				}

				foodTableNum = 0;
			}

			Network.NetworkCommand.RequestUserMyshareFoodReward request = new Network.NetworkCommand.RequestUserMyshareFoodReward();
			request.userDatas = shareFoodRewardUserData.ToArray();
			// One request entry exists per player, so the gold dialog reports this count.
			_receiveRewardUserNum = shareFoodRewardUserData.Count;

			// カウンターにセット
			PlayData.SolcheRequestData.SetCounterData(myShareFoodCounterData);
			request.solcheRequestDatas = PlayData.SolcheRequestData.GetRequestUserMyshareFoodRewardSolcheRequestData();
			GameNetworkRequestSet.ReceiveShareFoodReward(new GameNetworkHandler.ResponseReceiveShareFoodRewardCallback(ResponseReceiveAllShareFoodRewardCallback), request, GameNetworkManager.ConnectingWindowType.Mask);
		}

		public void OpenPlayerInfo(ShareHistoryPlayerInfo info)
		{
			// プレイヤー情報ウインドウ
			WindowPlayerInfoConnect window = (WindowPlayerInfoConnect)_receiveManager.ShowWindow(1);
			window.SetParameter(WindowPlayerInfoConnect.Mode.NativeInfo, info._userData._playerID.value);
		}

		public void OpenReceiveSingle(ShareHistoryPlayerInfo info)
		{
			_isEnableBackKey = false;

			const int receiveUserNum = 1;
			// The row is kept so that the single-reward callback can update only this player's
			// row.
			_reserveReceiveInfo = info;
			_receiveRewardUserNum = receiveUserNum;
			Network.NetworkCommand.RequestUserMyshareFoodReward request = new Network.NetworkCommand.RequestUserMyshareFoodReward();
			request.userDatas = new Network.NetworkCommand.RequestUserMyshareFoodRewardUserData[1];
			request.userDatas[0] = new Network.NetworkCommand.RequestUserMyshareFoodRewardUserData();
			request.userDatas[0].playerID = info._userData._playerID.value;
			request.userDatas[0].MShareFoodID = info._foodData._MShareFoodID.value;

			// カウンターの準備
			Counter.MyShareHonorariumData myShareFoodCounterData = new Counter.MyShareHonorariumData();
			Counter.MyShareHonorariumData.FoodInfo tempFoodInfo = new Counter.MyShareHonorariumData.FoodInfo();
			tempFoodInfo._foodID = info._foodData._foodID.value;
			tempFoodInfo._honorariumNum = 1;
			myShareFoodCounterData.foodInfos.Add(tempFoodInfo);
			PlayData.SolcheRequestData.SetCounterData(myShareFoodCounterData);
			request.solcheRequestDatas = PlayData.SolcheRequestData.GetRequestUserMyshareFoodRewardSolcheRequestData();
			GameNetworkRequestSet.ReceiveShareFoodReward(new GameNetworkHandler.ResponseReceiveShareFoodRewardCallback(ResponseReceiveSingleShareFoodRewardCallback), request, GameNetworkManager.ConnectingWindowType.Mask);
		}

		public void OpenReceive(int goldNum, int userNum = 1)
		{
			// Slot 0 of the receive manager is the gold dialog.
			WindowRestaurantShareHistoryReceive window = (WindowRestaurantShareHistoryReceive)_receiveManager.ShowWindow (0);
			window.SetInfo(goldNum, userNum);

			_sceneState = State.WaitOpeningReceive;

			Evlalin.SoundManager.PlaySE( "SE_UICOMMON_ENTER_01" );
		}

		public void OpenEventResult()
		{
			WindowEventDungeonResult window = (WindowEventDungeonResult)_receiveManager.ShowWindow(2);
			// Both lists share an index, so the result window gets the event and its point from
			// before the gain.
			window.SetInfo(_listEventID[_referEventDataIndex], _listBeforePoint[_referEventDataIndex]);
		}

		public void OpenEventReward()
		{
			WindowEventDungeonReward window = (WindowEventDungeonReward)_receiveManager.ShowWindow(3);

			uint eventID = _listEventID[_referEventDataIndex];
			// Slot 3 shows the rewards that SetPoint returned for this event in the callback.
			window.SetPointNormaParamater(eventID, _rewardInfo[eventID]);
		}

		// オーバーライド
		// 開始処理
		protected override void Start()
		{
			base.Start();

			// ウインドウマネージャの初期化
			_receiveManager._sceneRoot = this._manager._sceneRoot;
			this.InitializePileUpManager(_receiveManager);

			// ウインドウマネージャの初期化
			_balloonManager._sceneRoot = this._manager._sceneRoot;
			_balloonManager.Initialize();

			_sceneState = State.WaitOpen;
		}

		// 更新処理
		protected override void Update()
		{
			base.Update();

			switch(_sceneState)
			{
				case State.WaitOpen:		// 一定時間操作を受け付けない && BGM設定待ち
					// 一覧表示Tableを有効に
					_rootTable.enabled = true;
					_rootTable.repositionNow = true;	// 強制再配置

					// 開いたら通常待機へ
					if (this.IsOpen())
					{
						_sceneState = State.Polling;
					}
					break;

				case State.Polling:
					break;

				case State.WaitClose:
					if (this.IsClose() && _initialize == false)
					{
						_sceneState = State.Polling;
					}
					break;

				case State.WaitOpeningReceive:
					// This waits for both the gold dialog to close and the event data to arrive.
					// With no point gains the chain ends here.
					if (_receiveManager.IsCloseWindow() && _isComplateGetEventData)
					{
						if(_listEventID.Count > 0)
						{
							_referEventDataIndex = 0;
							OpenEventResult();
							_sceneState = State.WaitOpeningEventPoint;
						}
						else
						{
							_isEnableBackKey = true;
							_sceneState = State.Polling;
						}
					}
					break;

				case State.WaitOpeningEventPoint:
					if(_receiveManager.IsCloseWindow())
					{
						// If no rewards were reached, the reward window is skipped for this event.
						if(_rewardInfo[_listEventID[_referEventDataIndex]].Count > 0)
						{
							OpenEventReward();
							_sceneState = State.WaitOpeningEventReward;
						}
						else
						{
							_sceneState = State.CheckNextEvent;
						}
					}
					break;

				case State.WaitOpeningEventReward:
					if(_receiveManager.IsCloseWindow())
					{
						_sceneState = State.CheckNextEvent;
					}
					break;

				case State.CheckNextEvent:
					// With two queued events, index 0 and then index 1 get their windows, and
					// index 2 equals Count, so the lists are cleared. _rewardInfo is not cleared
					// here; the callback replaces entries by event ID.
					++_referEventDataIndex;
					if(_referEventDataIndex < _listEventID.Count)
					{
						OpenEventResult();
						_sceneState = State.WaitOpeningEventPoint;
					}
					else
					{
						_listEventID.Clear();
						_listBeforePoint.Clear();
						_isEnableBackKey = true;
						_sceneState = State.Polling;
					}
					break;
			}
		}

		public void PushButtonReceiveAllCallback()
		{
			Evlalin.Debug.Log("PushButtonReceiveAllCallback");

			OpenReceiveAll();

			CheckSetEnableButtonReceiveAll();

			Evlalin.SoundManager.PlaySE( "SE_UICOMMON_ENTER_01" );
		}

		public void PushButtonCloseCallback()
		{
			Evlalin.Debug.Log("PushButtonCloseCallback");

			// The number of still-unreceived rewards becomes the close value that goes to the
			// parent manager.
			int playerNum = GetPlayerNumNotReceiveReward();
			Evlalin.Debug.Log("Not Receive Reward Num -> " + playerNum);

			_manager.CloseWindow(playerNum);
			// WaitClose returns to Polling only once the window is closed and _initialize is still
			// false.
			_sceneState = State.WaitClose;
			_initialize = false;
		}

		#region -------------------------------------------------- Window

		// 有効かどうか
		protected override bool IsEnableAndroidBackKeyExtention()
		{
			// The back key works only when both this window and the base class allow it.
			bool isSuccess = _isEnableBackKey && base.IsEnableAndroidBackKeyExtention();
			return isSuccess;
		}

		// Backキー後処理
		protected override void OnAndroidBackKey()		
		{
			PushButtonCloseCallback();
		}

		#endregion Window

		public class DummyMyShareFoodData
		{
			public uint _foodID = 0;
			public System.DateTime _publicationTime = new DateTime();
			public int _quality = 0;

			public DummyEatUserData[] _eatUserDatas = null;
		}

		public class DummyEatUserData
		{
			public System.DateTime _eatTime = new DateTime();
			public uint _playerID = 0;
			public string _playerName = null;
			public bool _realFriendFlag = false;
			public bool _followFlag = false;
			public bool _groupFlag = false;
			public Character _charaData = null;
			public bool acceptanceFlag = false;

			public void Initialize()
			{
				_playerName = new String("".ToCharArray());
			}
		}

		/// <summary>
		/// A null info leaves the rows untouched, but the window is still marked initialized and
		/// the back key is enabled.
		/// </summary>
		public void SetInfo(GameNetworkCommand.ResponseUserMyshareFoodListMyshareFoodData[] info, GameNetworkCommand.ResponseUserFollowList followList)
		{
			if (info != null)
			{
				_foodDataTable = info;

				// The clones are made while the template is active, then hidden. The template is
				// hidden too, since it is row 0, and the code below activates rows as needed.
				if (_tableInfo == null)
				{
					// オブジェクト設定
					_objectListOriginal.SetActive(true);
					_tableInfo = new ArrayList();
					_tableInfo.Add(_objectListOriginal);
					for (int i = 1; i < foodTableNumMax; i++)
					{
						GameObject obj = UnityEngine.GameObject.Instantiate(_objectListOriginal) as GameObject;
						obj.transform.SetParent(_rootTable.transform, false);
						_tableInfo.Add(obj);
						obj.SetActive(false);
					}
					_objectListOriginal.SetActive(false);
				}

				// 状態によってオブジェクトの扱いを変える
				if (_foodDataTable == null || info.Length > foodTableNumMax || info.Length <= 0)
				{
					// 情報無し
					for (int i = 0; i < foodTableNumMax; i++)
					{
						GameObject balloonObject = (GameObject)_tableInfo[i];
						balloonObject.SetActive(false);
					}
					_labelNone.gameObject.SetActive(true);

					CheckSetEnableButtonReceiveAll();
				}
				else
				{
					for (int i = 0; i < foodTableNumMax; i++)
					{
						GameObject balloonObject = (GameObject)_tableInfo[i];
						balloonObject.SetActive(true);
						ShareHistoryTableInfo shareTableInfo = balloonObject.GetComponent<ShareHistoryTableInfo>();

						// 今回の引き数の量よりも多い場合は表示をさせない
						if (i >= info.Length)
						{
							shareTableInfo.gameObject.SetActive(false);
							shareTableInfo.isInitialize = false;
							continue;
						}
						
						shareTableInfo.gameObject.SetActive(true);
						shareTableInfo.SetInfo(info[i], i == 0 ? true : false, followList, _programTextDateTime);
					}
					_labelNone.gameObject.SetActive(false);

					CheckSetEnableButtonReceiveAll();
				}
			}

			_initialize = true;
			_isEnableBackKey = true;
		}
	}
}
