/*
 * Keeps the player's active request goals in a fixed array of Data entries, one per position up to
 * Game.Defines.SolcheRequestNum. Each entry pairs a request ID and reward ID with a Game.Counter
 * that tracks progress toward the goal count from Table.SolcheRequestTable. Initialize must run
 * first to build the array. Entries are then filled either from the saved backup by LoadBackup or
 * from a server response by SetSolcheRequestList, and either one sets the enable flag. The
 * SetCounterData overloads feed game events into the counters, and the GetRequest...Data methods
 * pack each valid entry's slot, ID and current count into the arrays sent to the server.
 */
namespace PlayData {
	// ソルチェリクエスト目標データ.
	public static class SolcheRequestData {
		/// <summary>
		/// One request position. An entry counts as empty while its request ID is InvalidID, and an
		/// empty entry also reports slot number 0.
		/// </summary>
		private class Data {
			private int              _slotNumber         = 0;			// スロット番号.
			private uint             _solcheRequestID    = Game.Defines.InvalidID;		// ソルチェリクエストID.
			private uint             _solcheRequestRewardID = Game.Defines.InvalidID;		// ソルチェリクエスト報酬ID.
			private Game.Counter     _counter            = null;		// ソルチェリクエストクリア状況.

			/// <summary>
			/// The counter is created before Clear because Clear resets it. Later calls reuse this
			/// counter rather than replacing it.
			/// </summary>
			public Data() {
				_counter = new Game.Counter();
				Clear();
			}

			// 現在のソルチェリクエストIDの取得.
			public uint solcheRequestID {
				get { return _solcheRequestID; }
			}
			// ソルチェリクエスト報酬IDの取得.
			public uint solcheRequestRewardID {
				get { return _solcheRequestRewardID; }
			}
			// ソルチェリクエストスロット番号の取得.
			public int slotNumber {
				get { return _slotNumber; }
			}
			// カウンターの取得.
			public Game.Counter counter {
				get { return _counter; }
				set { _counter = value; }
			}

			// クリア.
			public void Clear() {
				_slotNumber = 0;
				_solcheRequestID = Game.Defines.InvalidID;
				_solcheRequestRewardID = Game.Defines.InvalidID;
				_counter.Clear();
			}

			// ソルチェリクエストIDの設定.
			public void SetSolcheRequestID(int slotNumber, uint solcheRequestID, uint solcheRequestRewardID, long nowCount) {
				// Clearing first means that passing InvalidID leaves the entry fully empty, with
				// slot 0 and a cleared counter, instead of keeping the previous request.
				Clear();
				// Only a real ID sets the slot, reward and counter. The counter takes its counter
				// ID and goal count from the request table and starts from nowCount, so progress
				// recorded earlier carries over.
				if (solcheRequestID != Game.Defines.InvalidID) {
					// 現在のスロット番号を設定.
					_slotNumber = slotNumber;
					// 現在のソルチェリクエストIDを設定.
					_solcheRequestID = solcheRequestID;
					// ソルチェリクエスト報酬IDを設定.
					_solcheRequestRewardID = solcheRequestRewardID;
					// カウンターの初期化.
					_counter.Initialize(
						Table.SolcheRequestTable.GetCounterID(solcheRequestID),
						Table.SolcheRequestTable.GetGoalCount(solcheRequestID),
						nowCount);
				}
			}

			// ソルチェリクエストIDが有効か.
			public bool IsValid() {
				return _solcheRequestID != Game.Defines.InvalidID;
			}
		}
		
		/// <summary>
		/// Stays false until LoadBackup or SetSolcheRequestList has filled the entries; Initialize
		/// resets it.
		/// </summary>
		private static bool         _enable     = false;	// 有効フラグ.
		private static Data[]        _datas      = null;	// ソルチェリクエストデータ.
		/// <summary>
		/// Set by Initialize once the entries exist; nothing in this class sets it back to false.
		/// </summary>
		private static bool         _initialize = false;

		// 初期化.
		public static void Initialize() {
			// Every call builds fresh entries, discarding any previous requests and progress, and
			// marks the data as not yet enabled. The other static methods index _datas and need
			// this to have run.
			Evlalin.Debug.Log("PlayData.SolcheRequestData.Initialize()");
			// ソルチェリクエストデータの初期化.
			_datas = new Data[Game.Defines.SolcheRequestNum];
			// カウンターの初期化.
			for (int i = 0; i < Game.Defines.SolcheRequestNum; i++) {
				_datas[i] = new Data();
			}
			// 初期化完了.
			_initialize = true;
			_enable = false;
		}

		// バックアップデータから直接設定.
		public static void LoadBackup() {
			// Backup slot i maps to entry i, so a restored entry's slot number equals its index.
			// Slots holding InvalidID are skipped and their entries keep what they held, which on
			// freshly initialized entries means empty.
			for (int i = 0; i < Game.Defines.SolcheRequestNum; i++) {
				// 有効なソルチェリクエスト.
				if (Backup.BackupData.solcheRequestInfo.slots[i].solcheRequestID.value != Game.Defines.InvalidID) {
					// 現在のソルチェリクエストIDを設定.
					_datas[i].SetSolcheRequestID(i,
						Backup.BackupData.solcheRequestInfo.slots[i].solcheRequestID.value,
						Backup.BackupData.solcheRequestInfo.slots[i].solcheRequestRewardID.value,
						Backup.BackupData.solcheRequestInfo.slots[i].count.value);
				}
			}
			_enable = true;
		}

		// ソルチェリクエストの数を取得.
		public static int GetSolcheRequestNum() {
			// Counts valid entries wherever they sit, so gaps between valid entries are allowed
			// and the result is not the index of the last one.
			int ret = 0;
			for (int i = 0; i < Game.Defines.SolcheRequestNum; i++) {
				if (_datas[i].IsValid()) {
					ret++;
				}
			}
			return ret;
		}
		// 有効なソルチェリクエストか.
		public static bool IsValid(int solcheRequestIndex) {
			// The index accessors take an array position from 0 to SolcheRequestNum minus one.
			// After SetSolcheRequestList packs server entries in list order, that position can
			// differ from the entry's slot number.
			return _datas[solcheRequestIndex].IsValid();
		}
		// 現在のソルチェリクエストIDの取得.
		public static uint GetSolcheRequestID(int solcheRequestIndex) {
			return _datas[solcheRequestIndex].solcheRequestID;
		}
		// ソルチェリクエスト報酬IDの取得.
		public static uint GetSolcheRequestRewardID(int solcheRequestIndex) {
			return _datas[solcheRequestIndex].solcheRequestRewardID;
		}
		// ソルチェリクエストスロット番号の取得.
		public static int GetSolcheSlotNumber(int solcheRequestIndex) {
			return _datas[solcheRequestIndex].slotNumber;
		}
		// 現在値の取得.
		public static long GetNowCount(int solcheRequestIndex) {
			return _datas[solcheRequestIndex].counter.GetNowCount();
		}
		// 目標値の取得.
		public static long GetGoalCount(int solcheRequestIndex) {
			return _datas[solcheRequestIndex].counter.GetGoalCount();
		}
		// クリアフラグの取得.
		public static bool GetClearFlag(int solcheRequestIndex) {
			// An empty entry's counter has been cleared, so the method returns false here instead
			// of asking that counter.
			if (!IsValid(solcheRequestIndex)) {
				return false;
			}
			return _datas[solcheRequestIndex].counter.IsClear();
		}

		// 破棄.
		public static void Destruction(int solcheRequestIndex) {
			// ソルチェリクエスト情報をバックアップ.
			int slotNumber = _datas[solcheRequestIndex].slotNumber;
			// The slot number is read before Clear because Clear resets it to 0, which would empty
			// the wrong backup slot. The backup count is left as is, and nothing is saved here;
			// SetSolcheRequestList is the one method in this class that calls Save.
			Backup.BackupData.solcheRequestInfo.slots[slotNumber].solcheRequestID.value = Game.Defines.InvalidID;
			Backup.BackupData.solcheRequestInfo.slots[slotNumber].solcheRequestRewardID.value = Game.Defines.InvalidID;
			// データのクリア.
			_datas[solcheRequestIndex].Clear();
		}

		// カウンターの設定.(ダンジョン)
		public static void SetCounterData(Game.DungeonResult dungeonResult, Game.Counter.DungeonEndData data) {
			for (int i = 0; i < Game.Defines.SolcheRequestNum; i++) {
				if (!_datas[i].IsValid()) {
					continue;
				}
				// A cleared or escaped run updates every valid counter. Any other result reaches
				// only counters whose table counter type is DungeonPlay, so counters of other
				// types keep their count.
				if (dungeonResult == Game.DungeonResult.Clear ||
					dungeonResult == Game.DungeonResult.Escape ||
					Table.CounterTable.GetCounterType(_datas[i].counter.CounterID()) == MinoType.CounterType.DungeonPlay) {
					_datas[i].counter.SetData(data, dungeonResult);
				}
			}
		}
		// カウンターの設定.(他プレイヤーのごはん食べ)
		public static void SetCounterData(Game.Counter.FoodEatData data) {
			// Every valid entry receives the data; empty entries are skipped.
			for (int i = 0; i < Game.Defines.SolcheRequestNum; i++) {
				if (!_datas[i].IsValid()) {
					continue;
				}
				_datas[i].counter.SetData(data);
			}
		}
		// カウンターの設定.(シェアフードのごはん食べ)
		public static void SetCounterData(Game.Counter.ShareFoodEatData data) {
			// Same pattern as the other food overload: each valid counter receives the data.
			for (int i = 0; i < Game.Defines.SolcheRequestNum; i++) {
				if (!_datas[i].IsValid()) {
					continue;
				}
				_datas[i].counter.SetData(data);
			}
		}
		// カウンターの設定.(自分がシェアフードに提供してごはん食べた回数を設定)
		public static void SetCounterData(Game.Counter.MyShareHonorariumData data) {
			// Same pattern again: empty entries are skipped and each valid counter gets the data.
			for (int i = 0; i < Game.Defines.SolcheRequestNum; i++) {
				if (!_datas[i].IsValid()) {
					continue;
				}
				_datas[i].counter.SetData(data);
			}
		}
		// 取得したソルチェリクエスト情報を反映.
		public static void SetSolcheRequestList(Game.GameNetworkCommand.ResponseUserSolcheRequestList networkCommandData) {
			// バックアップのクリア.
			for (int i = 0; i < Game.Defines.SolcheRequestNum; i++) {
				// The backup IDs in every slot are reset first, so slots the server no longer
				// lists end up empty. Backup counts are not reset here.
				Backup.BackupData.solcheRequestInfo.slots[i].solcheRequestID.value = Game.Defines.InvalidID;
				Backup.BackupData.solcheRequestInfo.slots[i].solcheRequestRewardID.value = Game.Defines.InvalidID;
			}
			// Entry i takes the server's i-th entry, while its backup goes to the slot number the
			// server sent, which must lie from 0 to SolcheRequestNum minus one. For example,
			// server entries with slots 3 and 1 fill _datas[0] and _datas[1] and backup slots 3
			// and 1. Server entries past SolcheRequestNum are not read.
			for (int i = 0; i < Game.Defines.SolcheRequestNum; i++) {
				// クリア.
				_datas[i].Clear();

				// When the server sends fewer entries, the remaining indices stay cleared. Backup
				// slots not written below keep the InvalidID set above.
				if (i >= networkCommandData._solcheRequestDatas.Length) {
					continue;
				}

				// 現在のソルチェリクエストIDを設定.
				_datas[i].SetSolcheRequestID(
					networkCommandData._solcheRequestDatas[i]._slotNumber.value,
					networkCommandData._solcheRequestDatas[i]._solcheRequestID.value,
					networkCommandData._solcheRequestDatas[i]._rewardID.value,
					networkCommandData._solcheRequestDatas[i]._count.value);

				// ソルチェリクエスト情報をバックアップ.
				int slotNumber = networkCommandData._solcheRequestDatas[i]._slotNumber.value;
				Backup.BackupData.solcheRequestInfo.slots[slotNumber].solcheRequestID.value = networkCommandData._solcheRequestDatas[i]._solcheRequestID.value;
				Backup.BackupData.solcheRequestInfo.slots[slotNumber].solcheRequestRewardID.value = networkCommandData._solcheRequestDatas[i]._rewardID.value;
				// The backup stores the count as an int.
				Backup.BackupData.solcheRequestInfo.slots[slotNumber].count.value = (int)networkCommandData._solcheRequestDatas[i]._count.value;
			}

			// Saving only after every slot is written keeps the saved state in step with the
			// entries just set.
			Backup.BackupData.solcheRequestInfo.Save();
			_enable = true;
		}



		// ダンジョン終了処理で送信する情報の取得.
		public static Network.NetworkCommand.RequestUserDungeonExitSolcheRequestData[] GetRequestUserDungeonExitSolcheRequestData() {
			// ソルチェリクエアデータを取得.
			Network.NetworkCommand.RequestUserDungeonExitSolcheRequestData[] solcheRequestData = null;

			// 有効なソルチェリクエスト数を取得.
			int solcheRequestNum = GetSolcheRequestNum();
			// With no valid entry the method returns null rather than an empty array, so callers
			// must handle null.
			if (solcheRequestNum > 0) {
				int cnt = 0;
				// The array is sized by the valid count, so cnt fills it in index order without
				// gaps while empty entries are skipped.
				solcheRequestData = new Network.NetworkCommand.RequestUserDungeonExitSolcheRequestData[solcheRequestNum];
				// ソルチェリクエスト情報を設定.
				for (int i = 0; i < Game.Defines.SolcheRequestNum; i++) {
					if (!_datas[i].IsValid()) {
						continue;
					}
					solcheRequestData[cnt] = new Network.NetworkCommand.RequestUserDungeonExitSolcheRequestData();
					solcheRequestData[cnt].slotNumber = _datas[i].slotNumber;
					solcheRequestData[cnt].solcheRequestID = _datas[i].solcheRequestID;
					solcheRequestData[cnt].count = _datas[i].counter.GetNowCount();
					cnt++;
				}
			}

			return solcheRequestData;
		}

		// ごはん1人目戻時に送信する情報の取得.
		public static Network.NetworkCommand.RequestUserMyshareFoodRewardSolcheRequestData[] GetRequestUserMyshareFoodRewardSolcheRequestData() {
			// ソルチェリクエアデータを取得.
			Network.NetworkCommand.RequestUserMyshareFoodRewardSolcheRequestData[] solcheRequestData = null;

			// 有効なソルチェリクエスト数を取得.
			int solcheRequestNum = GetSolcheRequestNum();
			// Same layout as the dungeon exit data: null when no entry is valid, otherwise one
			// element per valid entry holding its slot, ID and current count.
			if (solcheRequestNum > 0) {
				int cnt = 0;
				solcheRequestData = new Network.NetworkCommand.RequestUserMyshareFoodRewardSolcheRequestData[solcheRequestNum];
				// ソルチェリクエスト情報を設定.
				for (int i = 0; i < Game.Defines.SolcheRequestNum; i++) {
					if (!_datas[i].IsValid()) {
						continue;
					}
					solcheRequestData[cnt] = new Network.NetworkCommand.RequestUserMyshareFoodRewardSolcheRequestData();
					solcheRequestData[cnt].slotNumber = _datas[i].slotNumber;
					solcheRequestData[cnt].solcheRequestID = _datas[i].solcheRequestID;
					solcheRequestData[cnt].count = _datas[i].counter.GetNowCount();
					cnt++;
				}
			}

			return solcheRequestData;
		}

		// 他プレイヤーのごはん食べた時に送信する情報の取得.
		public static Network.NetworkCommand.RequestUserRestaurantFoodEatSolcheRequestData[] GetRequestUserRestaurantFoodEatSolcheRequestData() {
			// ソルチェリクエアデータを取得.
			Network.NetworkCommand.RequestUserRestaurantFoodEatSolcheRequestData[] solcheRequestData = null;

			// 有効なソルチェリクエスト数を取得.
			int solcheRequestNum = GetSolcheRequestNum();
			// Same layout again: null when empty, otherwise packed valid entries in index order.
			if (solcheRequestNum > 0) {
				int cnt = 0;
				solcheRequestData = new Network.NetworkCommand.RequestUserRestaurantFoodEatSolcheRequestData[solcheRequestNum];
				// ソルチェリクエスト情報を設定.
				for (int i = 0; i < Game.Defines.SolcheRequestNum; i++) {
					if (!_datas[i].IsValid()) {
						continue;
					}
					solcheRequestData[cnt] = new Network.NetworkCommand.RequestUserRestaurantFoodEatSolcheRequestData();
					solcheRequestData[cnt].slotNumber = _datas[i].slotNumber;
					solcheRequestData[cnt].solcheRequestID = _datas[i].solcheRequestID;
					solcheRequestData[cnt].count = _datas[i].counter.GetNowCount();
					cnt++;
				}
			}

			return solcheRequestData;
		}

		// シェアフードのごはん食べた時に送信する情報の取得.
		public static Network.NetworkCommand.RequestUserRestaurantPermitfoodEatSolcheRequestData[] GetRequestUserRestaurantPermitfoodEatSolcheRequestData() {
			// ソルチェリクエアデータを取得.
			Network.NetworkCommand.RequestUserRestaurantPermitfoodEatSolcheRequestData[] solcheRequestData = null;

			// 有効なソルチェリクエスト数を取得.
			int solcheRequestNum = GetSolcheRequestNum();
			// Same layout: null when no entry is valid.
			if (solcheRequestNum > 0) {
				int cnt = 0;
				solcheRequestData = new Network.NetworkCommand.RequestUserRestaurantPermitfoodEatSolcheRequestData[solcheRequestNum];
				// ソルチェリクエスト情報を設定.
				for (int i = 0; i < Game.Defines.SolcheRequestNum; i++) {
					if (!_datas[i].IsValid()) {
						continue;
					}
					solcheRequestData[cnt] = new Network.NetworkCommand.RequestUserRestaurantPermitfoodEatSolcheRequestData();
					solcheRequestData[cnt].slotNumber = _datas[i].slotNumber;
					solcheRequestData[cnt].solcheRequestID = _datas[i].solcheRequestID;
					solcheRequestData[cnt].count = _datas[i].counter.GetNowCount();
					cnt++;
				}
			}

			return solcheRequestData;
		}

		// 自分がシェアフードに提供してごはん食べた時に送信する情報の取得.
		public static Network.NetworkCommand.RequestUserShareFoodEatSolcheRequestData[] GetRequestUserShareFoodEatSolcheRequestData() {
			// ソルチェリクエアデータを取得.
			Network.NetworkCommand.RequestUserShareFoodEatSolcheRequestData[] solcheRequestData = null;

			// 有効なソルチェリクエスト数を取得.
			int solcheRequestNum = GetSolcheRequestNum();
			// Same layout: null when no entry is valid, else one packed element per valid entry.
			if (solcheRequestNum > 0) {
				int cnt = 0;
				solcheRequestData = new Network.NetworkCommand.RequestUserShareFoodEatSolcheRequestData[solcheRequestNum];
				// ソルチェリクエスト情報を設定.
				for (int i = 0; i < Game.Defines.SolcheRequestNum; i++) {
					if (!_datas[i].IsValid()) {
						continue;
					}
					solcheRequestData[cnt] = new Network.NetworkCommand.RequestUserShareFoodEatSolcheRequestData();
					solcheRequestData[cnt].slotNumber = _datas[i].slotNumber;
					solcheRequestData[cnt].solcheRequestID = _datas[i].solcheRequestID;
					solcheRequestData[cnt].count = _datas[i].counter.GetNowCount();
					cnt++;
				}
			}

			return solcheRequestData;
		}
		

		// 初期化が完了しているか.
		public static bool IsInitialize() {
			return _initialize;
		}

		// データが有効になっているか取得.
		public static bool IsEnable() {
			return _enable;
		}
	}
}
