/*
 * Loads the player's event points, then opens the share-eat result window and closes itself once
 * that window closes. Start requests the event list for every opened event, and the response
 * callback sets a completion flag. Update polls that flag, so the result window opens only after
 * the point data is stored; if there are no opened events, the flag is set at once. SetInfo must
 * run before Update opens the window, because the eat management ID is passed on at that moment.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Evlalin;

namespace Game.Prefab
{
	public class WindowRestaurantShareEatResultManager : Evlalin.Window
	{
		// 状態
		private enum Sequense
		{
			Boot = 0,
			Wait_GetEventPoint,
			Open,
			Wait_Open,

			End,
		}

		// インスペクタプロパティ
		[SerializeField]
		private WindowManager _windowManager = null;

		// クラスプロパティ
		[System.NonSerialized]
		private List<uint> _listEventID = new List<uint>();
		[System.NonSerialized]
		private List<int> _listBeforePoint = new List<int>();
		[System.NonSerialized]
		private GameNetworkCommand.ResponseUserEventList _reserveEventData = null;
		[System.NonSerialized]
		private bool _isAddEventPoint = false;
		[System.NonSerialized]
		private bool _isComplateGetEventData = false;
		[System.NonSerialized]
		private Dictionary<uint, List<PlayData.EventData.AcquiredRewardInfo>> _rewardInfo = new Dictionary<uint, List<PlayData.EventData.AcquiredRewardInfo>>();
		[System.NonSerialized]
		private Sequense _sequense = Sequense.Boot;
		[System.NonSerialized]
		private uint _eatManagementID = Defines.InvalidID;

		// コールバック
		private void ResponseGetEventDataCallback(GameNetworkCommand.ResponseUserEventList eventData)
		{
			// Response entry i is paired with the i-th opened event, so the response must keep the
			// order of the request built in Start. Events whose result window is disabled only get
			// the new point stored; events are queued for display only when the point is positive
			// and above the stored value.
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
				// The before-point is read before SetPoint overwrites it. For example, stored 120
				// and received 150 queues 120, and SetPoint then records 150.
				_listBeforePoint.Add(PlayData.EventData.GetPoint(eventID));

				// SetPoint returns the rewards reached by this gain. They are keyed by event, so a
				// repeated event ID replaces its list instead of adding a second one.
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

			// Update polls this flag in Wait_GetEventPoint.
			_isComplateGetEventData = true;
		}


		// パブリック関数
		public void SetInfo(uint eatManagementID)
		{
			_eatManagementID = eatManagementID;
		}

		private void OpenWindow()
		{
			// Slot 0 of the child manager is the result window. It is handed the eat ID together
			// with the event lists and rewards gathered above.
			WindowRestaurantShareEatResult window = (WindowRestaurantShareEatResult)_windowManager.ShowWindow (0);
			window.SetInfo (_eatManagementID);
			window._reserveEventData = _reserveEventData;
			window._rewardInfo = _rewardInfo;
			window._listEventID = _listEventID;
			window._listBeforePoint = _listBeforePoint;
			window._isAddEventPoint = _isAddEventPoint;
		}

		// オーバーライド
		// 開始処理
		protected override void Start()
		{
			base.Start();

			// ウインドウマネージャの初期化
			this.InitializePileUpManager(_windowManager);

//---------------------------------
			// イベント処理
//---------------------------------
			Evlalin.Debug.Log("SceneState.WaitDataReceive -> SceneState.WaitGetEventPoint");

			Network.NetworkCommand.RequestUserEventList request = new Network.NetworkCommand.RequestUserEventList();
			request.eventID = PlayData.EventData.GetOpenedEventList().ToArray();
			// An empty opened-event list sends no request, so the flag is set directly and the
			// window opens on the next Update.
			if (request.eventID.Length > 0)
			{
				GameNetworkRequestSet.GetEventData(new GameNetworkHandler.ResponseGetEventDataCallback(ResponseGetEventDataCallback), request, GameNetworkManager.ConnectingWindowType.Mask);
			}
			else
			{
				_isComplateGetEventData = true;
			}

			_sequense = Sequense.Wait_GetEventPoint;
		}

		// 更新処理
		protected override void Update()
		{
			base.Update();

			switch(_sequense)
			{
				case Sequense.Boot:
					break;

				case Sequense.Wait_GetEventPoint:
					if (_isComplateGetEventData)
					{
						OpenWindow();

						_sequense = Sequense.Wait_Open;
					}
					break;

				case Sequense.Wait_Open:
					// When the child window has closed, this manager closes with value 0 and then
					// stays idle in End.
					if (_windowManager.IsCloseWindow())
					{
						_manager.CloseWindow(0);
						_sequense = Sequense.End;
					}
					break;

				case Sequense.End:
					break;
			}
		}
	}
}
