/*
 * Holds the state of one dungeon run in static fields: area, dungeon and hierarchy IDs, the
 * current floor, server hierarchy data, result and first-clear flags, gold breakdown, per-mission
 * progress and event points. Initialize must run once first, because it creates the message
 * logger, the mission slot array and the event list that later calls use without null checks.
 * SetupDungeonStart then resets the per-run values, and SetDungeonID loads the dungeon's missions
 * from the dungeon and mission tables. At the end of a run, SetCounterData works out each
 * mission's clear flags from the run's counter data, and GetRequestUserDungeonExitMissionData
 * turns them into the exit request.
 */
using System.Collections.Generic;
using Evlalin;
using Game;
using Game.GameNetworkCommand;
using Network;
using RequestUserDungeonExitMissionData = Network.NetworkCommand.RequestUserDungeonExitMissionData;

namespace PlayData
{
	/// <summary>
	/// ダンジョンデータ
	/// </summary>
	public static class DungeonData
	{
		private static uint						_areaID;						//! エリアID
		private static uint						_dungeonID;						//! ダンジョンID
		private static uint						_hierarchyID;					//! 階層ID
		/// <summary>
		/// Absolute floor number; SetupDungeonStart sets it to 1.
		/// </summary>
		private static int						_currentFloor;					//! 現在処理中の階層
		/// <summary>
		/// Absolute floor that the first entry of _hierarchyData._floorDatas stands for;
		/// GetFloorData subtracts it to get an array index.
		/// </summary>
		private static int						_hierarchyStartFloor;			//! 開始の階層
		private static Evlalin.TextLogger		_situationMessageLogger;		//! 状況メッセージのロガー
		private static ResponseUserDungeonHierarchy	_hierarchyData;				//! 階層データ
		private static bool						_areaEpilogueFlag;				//! エピローグ系画面を表示するか
		private static bool						_firstClearFlag;				//! 初回クリアフラグ
		private static bool						_firstMasterClearFlag;			//! エリア初のマスタークリアフラグ
		/// <summary>
		/// Starts as Clear, but SetupDungeonStart sets it to GameOver for every new run.
		/// </summary>
		private static DungeonResult			_dungeonResult = DungeonResult.Clear;	//! ダンジョンの結果
		private static int						_gold;							//! 獲得したゴールド
		private static int						_soulConvertGold;				//! ソウル変換ゴールド
		private static int						_killMonsterNumConvertGold;		//! 撃破モンスター数変換ゴールド
		/// <summary>
		/// Fixed to Defines.DungeonMissionNum slots by Initialize; only the first
		/// GetMissionNum(_dungeonID) slots describe the current dungeon.
		/// </summary>
		private static MissionData[]			_missionDatas;					//! ダンジョンミッションデータ
		private static List<EventData>			_eventDatas;					//! イベントポイントデータ
		private static bool						_initialize;					//! 初期化済みか


		#region ミッションデータ
		/// <summary>
		/// Progress of one mission slot; clear is kept until SetMissionID resets it, and
		/// sendClearFlag is the value actually reported to the server.
		/// </summary>
		private class MissionData
		{
			private uint	_missionID;			//! ミッションID
			private bool	_clear;				//! このダンジョンプレイでクリアしたか
			private bool	_firstClear;		//! 初クリアしたか
			/// <summary>
			/// Can differ from _clear: SetCounterData forces it to false when the run did not end
			/// in Clear or the slot is outside the dungeon's mission count.
			/// </summary>
			private bool	_sendClearFlag;		//! サーバーに送信するクリアフラグ
			private Counter	_counter;			//! カウンター

			/// <summary>
			/// コンストラクタ
			/// </summary>
			public MissionData()
			{
				// The counter is created once and reused; SetMissionID re-initializes it for each
				// new mission.
				_counter = new Counter();
				Clear();
			}

			public uint missionID
			{
				get { return _missionID; }
			}
			public bool clear
			{
				get { return _clear; }
				set { _clear = value; }
			}
			public bool firstClear
			{
				get { return _firstClear; }
				set { _firstClear = value; }
			}
			public bool sendClearFlag
			{
				get { return _sendClearFlag; }
				set { _sendClearFlag = value; }
			}
			public Counter counter
			{
				get { return _counter; }
				set { _counter = value; }
			}

			/// <summary>
			/// クリア
			/// </summary>
			public void Clear()
			{
				_missionID = Defines.InvalidID;
				_clear = false;
				_firstClear = false;
				_sendClearFlag = false;
			}

			/// <summary>
			/// ミッションIDを設定
			/// </summary>
			public void SetMissionID(uint missionID)
			{
				// Resets the flags first so that clear results from a previously loaded mission do
				// not carry over to the new ID.
				Clear();

				_missionID = missionID;
				// The counter takes its counter ID and goal count from the mission table and
				// starts from a count of 0.
				_counter.Initialize(Table.MissionTable.GetCounterID(_missionID),
									Table.MissionTable.GetGoalCount(_missionID),
									0);
			}
		}
		#endregion

		#region イベントデータ
		/// <summary>
		/// One event's point result from a dungeon exit, built by SetEventData from the server
		/// response.
		/// </summary>
		public class EventData
		{
			private uint	_eventID;		//! イベントID
			private int 	_getPoint;		//! 今回獲得したイベントポイント
			private int		_totalPoint;	//! 現在のpt
	
			public EventData(uint eventID, int getPoint, int totalPoint)
			{
				Clear();
				_eventID	= eventID;
				_getPoint	= getPoint;
				_totalPoint	= totalPoint;
			}

			public uint eventID
			{
				get { return _eventID; }
			}
			public int getPoint
			{
				get { return _getPoint; }
				set { _getPoint = value; }
			}
			public int totalPoint
			{
				get { return _totalPoint; }
				set { _totalPoint = value; }
			}

			/// <summary>
			/// クリア
			/// </summary>
			public void Clear()
			{
				_eventID = Defines.InvalidID;
				_getPoint = 0;
				_totalPoint = 0;
			}
		}
		#endregion

		#region Static関数
		/// <summary>
		/// 初期化
		/// </summary>
		public static void Initialize()
		{
			Evlalin.Debug.Log("PlayData.DungeonData.Initialize()");

			// The logger is created with capacity SituationMessageMax; SetupDungeonStart only
			// clears it, so it must already exist.
			_situationMessageLogger = new TextLogger(Game.Defines.SituationMessageMax);

			// Every slot is filled with an object here so that SetDungeonID and SetCounterData can
			// index any slot directly.
			_missionDatas = new MissionData[Defines.DungeonMissionNum];
			for( int i = 0; i < Defines.DungeonMissionNum; ++i )
			{
				_missionDatas[i] = new MissionData();
			}

			_eventDatas = new List<EventData>();

			// Set only here; callers can check IsInitialize to avoid building the arrays a second
			// time.
			_initialize = true;
		}

		/// <summary>
		/// ダンジョンの結果を保存
		/// </summary>
		public static void SetDungeonResult(DungeonResult value)
		{
			_dungeonResult = value;
		}

		/// <summary>
		/// ダンジョンの結果を返す
		/// </summary>
		public static DungeonResult GetDungeonResult()
		{
			return _dungeonResult;
		}

		/// <summary>
		/// エリアIDを設定
		/// </summary>
		public static void SetAreaID(uint value)
		{
			_areaID = value;
		}

		/// <summary>
		/// エリアIDを返す
		/// </summary>
		public static uint GetAreaID()
		{
			return _areaID;
		}

		/// <summary>
		/// ダンジョンIDを設定
		/// </summary>
		public static void SetDungeonID(uint value)
		{
			_dungeonID = value;

			// ミッションデータを作る
			int missionNum = Table.DungeonTable.GetMissionNum(_dungeonID);
			// Only the first missionNum slots are re-set; later slots keep their old contents, and
			// SetCounterData forces their send flag to false. missionNum must not exceed
			// DungeonMissionNum.
			for( int i = 0; i < missionNum; ++i )
			{
				// ダンジョンテーブルから取ってくる
				Table.DungeonTable.MissionInfo missionParam = Table.DungeonTable.GetMissionInfo(_dungeonID, i);

				// ミッションテーブルから持ってくる
				_missionDatas[i].SetMissionID(missionParam._missionID.value);
			}
		}

		/// <summary>
		/// ダンジョンIDを返す
		/// </summary>
		public static uint GetDungeonID()
		{
			return _dungeonID;
		}

		/// <summary>
		/// 階層IDを設定
		/// </summary>
		public static void SetHierarchyID(uint value)
		{
			_hierarchyID = value;
		}

		/// <summary>
		/// 階層IDを返す
		/// </summary>
		public static uint GetHierarchyID()
		{
			return _hierarchyID;
		}

		/// <summary>
		/// 現在の階層を設定
		/// </summary>
		public static void SetCurrentFloor(int value)
		{
			_currentFloor = value;
		}

		/// <summary>
		/// 現在の階層を返す
		/// </summary>
		public static int GetCurrentFloor()
		{
			return _currentFloor;
		}

		/// <summary>
		/// ハイアラーキ内の開始の階層をセットする
		/// </summary>
		public static void SetHierarchyStartFloor(int floor)
		{
			_hierarchyStartFloor = floor;
		}

		/// <summary>
		/// ハイアラーキ内の開始の階層を返す
		/// </summary>
		public static int GetHierarchyStartFloor()
		{
			return _hierarchyStartFloor;
		}

		/// <summary>
		/// 状況ロガーを返す
		/// </summary>
		public static Evlalin.TextLogger GetSituationMessageLogger()
		{
			return _situationMessageLogger;
		}

		/// <summary>
		/// 階層データを返す
		/// </summary>
		public static ResponseUserDungeonHierarchy GetHierarchyData()
		{
			return _hierarchyData;
		}

		/// <summary>
		/// 階層データを保存
		/// </summary>
		public static void SetHierarchyData(ResponseUserDungeonHierarchy hierarchyData)
		{
			_hierarchyData = hierarchyData;
		}

		/// <summary>
		/// 特定の階のデータを返す
		/// </summary>
		public static ResponseUserDungeonHierarchyFloorData GetFloorData(int floor)
		{
			// Null until SetHierarchyData has been called.
			if( _hierarchyData == null )
			{
				return null;
			}

			// ハイアラーキの開始の階から数えて何番目のデータか調べる
			return _hierarchyData._floorDatas[floor - _hierarchyStartFloor];
		}

		/// <summary>
		/// エピローグ系演出フラグを保存します。
		/// </summary>
		public static void SetAreaEpilogueFlag( bool value )
		{
			_areaEpilogueFlag = value;
		}

		/// <summary>
		/// エピローグ系演出フラグを返します。
		/// </summary>
		public static bool GetAreaEpilogueFlag()
		{
			return _areaEpilogueFlag;
		}

		/// <summary>
		/// 初クリアフラグを保存します。
		/// </summary>
		public static void SetFirstClearFlag( bool value )
		{
			_firstClearFlag = value;
		}

		/// <summary>
		/// 初クリアフラグを返します。
		/// </summary>
		public static bool GetFirstClearFlag()
		{
			return _firstClearFlag;
		}

		/// <summary>
		/// エリア初のマスタークリアフラグを保存します。
		/// </summary>
		public static void SetFirstMasterClearFlag( bool value )
		{
			_firstMasterClearFlag = value;
		}

		/// <summary>
		/// エリア初のマスタークリアフラグを返します。
		/// </summary>
		public static bool GetFirstMasterClearFlag()
		{
			return _firstMasterClearFlag;
		}

		/// <summary>
		/// 獲得したゴールドを保存します。
		/// もともとサーバーから返ってきたゴールドに、ゴールド変換を加えて保存します。
		/// </summary>
		public static void SetGold( int value )
		{
			_gold = value;
		}

		/// <summary>
		/// 獲得したゴールドを返します。
		/// </summary>
		public static int GetGold()
		{
			return _gold;
		}

		/// <summary>
		/// ソウル変換されたゴールドを保存します。
		/// </summary>
		public static void SetSoulConvertGold( int value )
		{
			_soulConvertGold = value;
		}

		/// <summary>
		/// ソウル変換されたゴールドを返します。
		/// </summary>
		public static int GetSoulConvertGold()
		{
			return _soulConvertGold;
		}

		/// <summary>
		/// 撃破モンスター数変換で加算されたゴールドを保存します。
		/// </summary>
		public static void SetKillMonsterNumConvertGold( int value )
		{
			_killMonsterNumConvertGold = value;
		}

		/// <summary>
		/// 撃破モンスター数変換で加算されたゴールドを返します。
		/// </summary>
		public static int GetKillMonsterNumConvertGold()
		{
			return _killMonsterNumConvertGold;
		}

		/// <summary>
		/// 指定ミッションのクリアフラグを保存する
		/// </summary>
		public static void SetMissionClearFlag(uint missionIndex, bool value)
		{
			// missionIndex must be below the slot count (DungeonMissionNum).
			Evlalin.Debug.Assert(missionIndex < _missionDatas.Length);
			_missionDatas[missionIndex].clear = value;
		}

		/// <summary>
		/// 指定ミッションのクリアフラグを返す
		/// </summary>
		public static bool GetMissionClearFlag(uint missionIndex)
		{
			Evlalin.Debug.Assert(missionIndex < _missionDatas.Length);
			return _missionDatas[missionIndex].clear;
		}

		/// <summary>
		/// 指定ミッションが初めてのクリアかを返す
		/// </summary>
		public static bool GetMissionFirstClearFlag(uint missionIndex)
		{
			Evlalin.Debug.Assert(missionIndex < _missionDatas.Length);
			return _missionDatas[missionIndex].firstClear;
		}

		/// <summary>
		/// カウンターデータをセットする
		/// </summary>
		public static void SetCounterData(DungeonResult dungeonResult, Counter.DungeonEndData data)
		{
			int missionNum = Table.DungeonTable.GetMissionNum(_dungeonID);
			// Walks every slot, not just the dungeon's missions, so that unused slots also get a
			// defined send flag.
			for( int i = 0; i < Defines.DungeonMissionNum; ++i )
			{
				// Counters are only evaluated when the run is cleared; on any other result every
				// send flag becomes false, while clear and firstClear keep their earlier values.
				if( (dungeonResult == DungeonResult.Clear) && (i < missionNum) )
				{
					// リセットしてセット
					_missionDatas[i].counter.ResetNowCount();
					_missionDatas[i].counter.SetData(data, dungeonResult);

					// クリアしているかを調べる
					bool alreadyClear = _missionDatas[i].clear;
					// A mission that is already clear stays clear even if this run's counter falls
					// short of the goal.
					if( alreadyClear == false )
					{
						_missionDatas[i].clear = _missionDatas[i].counter.IsClear();
					}

					// 初クリアか
					_missionDatas[i].firstClear = (alreadyClear == false) && (_missionDatas[i].clear == true);

					// サーバーに届けるクリアフラグも保存
					_missionDatas[i].sendClearFlag = _missionDatas[i].clear;
				}
				else
				{
					// その他はクリアしていない
					_missionDatas[i].sendClearFlag = false;
				}
			}
		}

		/// <summary>
		/// リクエストのDungeonExitMissionデータを返す
		/// </summary>
		public static RequestUserDungeonExitMissionData[] GetRequestUserDungeonExitMissionData()
		{
			// The request always holds DungeonMissionNum entries, one per slot and in slot order.
			RequestUserDungeonExitMissionData[] datas = new RequestUserDungeonExitMissionData[Defines.DungeonMissionNum];

			for( int i = 0; i < Defines.DungeonMissionNum; ++i )
			{
				RequestUserDungeonExitMissionData data = new RequestUserDungeonExitMissionData();
				datas[i] = data;

				// Guards against a mission array that is shorter than DungeonMissionNum; missing
				// entries are sent as not cleared.
				if( i < _missionDatas.Length )
				{
					datas[i].clearFlag = _missionDatas[i].sendClearFlag;
				}
				else
				{
					datas[i].clearFlag = false;
				}
			}

			return datas;
		}

		/// <summary>
		/// イベントデータを保存
		/// </summary>
		public static void SetEventData(ResponseUserDungeonExitEventData[] eventDatas)
		{
			//! イベントデータをクリアする
			_eventDatas.Clear();

			// eventDatas must not be null; each entry is copied into a new EventData, replacing
			// the list that was there before.
			foreach( ResponseUserDungeonExitEventData data in eventDatas )
			{
				_eventDatas.Add( new EventData( data._eventID.value, data._getPoint.value, data._totalPoint.value ) );
			}

			// バナー表示順でソート
			_eventDatas.Sort(delegate(EventData a, EventData b)
				{
					// b minus a sorts by descending banner priority, e.g. priorities 3 and 7 put
					// the priority-7 event first; List.Sort is not stable, so events with equal
					// priority may swap places.
					return Table.EventTable.GetBannerViewPriority(b.eventID) - Table.EventTable.GetBannerViewPriority(a.eventID);
				}
			);
		}

		/// <summary>
		/// イベントデータを返す
		/// </summary>
		public static List<EventData> GetEventData()
		{
			// Returns the stored list itself, so any change a caller makes alters this state.
			return _eventDatas;
		}

		/// <summary>
		/// 初期化済みか
		/// </summary>
		public static bool IsInitialize()
		{
			return _initialize;
		}

		/// <summary>
		/// DungeonStart時にセットアップするデータ
		/// </summary>
		public static void SetupDungeonStart()
		{
			// GameOver is the default so that a run which ends without SetDungeonResult counts as
			// a failure. Area ID, dungeon ID, hierarchy data, mission slots and events are not
			// reset here.
			_dungeonResult = DungeonResult.GameOver;
			_currentFloor = 1;
			_hierarchyStartFloor = 1;
			_hierarchyID = Defines.InvalidID;
			_situationMessageLogger.Clear();
			_areaEpilogueFlag = false;
			_firstClearFlag = false;
			_firstMasterClearFlag = false;
			_gold = 0;
			_soulConvertGold = 0;
			_killMonsterNumConvertGold = 0;
		}
		#endregion
	}
}
