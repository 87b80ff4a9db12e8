/*
 * Loads the area table from a CSV asset into a static dictionary keyed by area ID and answers
 * lookups by that ID. Initialize parses each row after the header into a name, background area,
 * next area, area type, master reward and up to 99 dungeon IDs. The getters index the dictionary
 * directly and throw for an ID that was never loaded.
 */
using Evlalin;

namespace Table {
	// area情報.
	public class AreaTable {
		// 定数宣言.
		private const int dungeonNum       = 99;	// ダンジョン数.

		private class AreaData {
			public string                _name;
			public ValueUInt             _BGAreaID;
			public ValueUInt             _nextAreaID;
			public MinoType.AreaType     _areaType;
			public ValueUInt             _areaMasterRewardID;
			public System.Collections.Generic.List<ValueUInt> _dungeonIDs;
		}

		private static bool                                     _initialize;	// 初期化完了しているか.
		private static System.Collections.Generic.Dictionary<ValueUInt, AreaData>    _datas;			// データ.
		
		static AreaTable() {
			_initialize = false;
			_datas = new System.Collections.Generic.Dictionary<ValueUInt, AreaData>();
		}

		// データ数.
		public static int GetSize() {
			return _datas.Count;
		}

		// IDの取得.
		public static uint GetID(uint recordIndex) {
			// Copies the keys into an array in the dictionary's enumeration order and returns the
			// one at recordIndex. This costs linear time on every call, and an index of GetSize()
			// or more throws.
			ValueUInt[] values = new ValueUInt[GetSize()];
			int cnt = 0;
			foreach (ValueUInt valueUint in _datas.Keys) {
				values[cnt] = valueUint;
				cnt++;
			}
			return values[recordIndex].value;
		}

		// 名前の取得.
		public static string GetName(uint areaID) {
			return _datas[new ValueUInt(areaID)]._name;
		}

		// エリアタイプを取得.
		public static MinoType.AreaType GetAreaType(uint areaID) {
			return _datas[new ValueUInt(areaID)]._areaType;
		}

		// 背景エリアIDの取得.
		public static uint GetBGAreaID(uint areaID) {
			return _datas[new ValueUInt(areaID)]._BGAreaID.value;
		}

		// 次のエリアIDの取得.
		public static uint GetNextAreaID(uint areaID) {
			return _datas[new ValueUInt(areaID)]._nextAreaID.value;
		}

		// ダンジョン数を取得.
		public static int GetDungeonNum(uint areaID) {
			// Counts only the dungeon IDs kept after parsing, since InvalidID columns are dropped.
			return _datas[new ValueUInt(areaID)]._dungeonIDs.Count;
		}

		// ダンジョンIDの取得.
		public static uint GetDungeonID(uint areaID, int dungeonIndex) {
			return _datas[new ValueUInt(areaID)]._dungeonIDs[dungeonIndex].value;
		}

		// エリア支配者報酬IDの取得.
		public static uint GetMasterRewardID(uint areaID) {
			return _datas[new ValueUInt(areaID)]._areaMasterRewardID.value;
		}

		// 初期化.
		public static void Initialize(bool reload = false) {
			// 再読み込み.
			if (reload) {
				// Reload empties the dictionary before reading, so if the asset then fails to
				// load, the table stays empty. Without reload, a finished load is not repeated.
				_datas.Clear();
			}
			else if (_initialize) {
				return;
			}
			Evlalin.Debug.Log("Table.AreaTable.Initialize()");

			// ============================================================================================
			// アセット読み込み.
			UnityEngine.TextAsset textAsset;
			string path;
			textAsset = Game.Utility.Asset.Load<UnityEngine.TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/AreaTable", ".csv", out path);
			if (textAsset == null) {
				Evlalin.Debug.LogFormat("<color=red>[Table.AreaTable] ERROR! Failure Asset Load.</color>");
				// _initialize stays false on failure, so a later Initialize call tries again.
				return;
			}
			string[][] stringValues = CSV.ReadCSV(textAsset);
			// Row 0 is a header whose first cell is logged as the version; data starts at row 1.
			Evlalin.Debug.LogFormat("-> ver.{0}", stringValues[0][0]);


			// ============================================================================================
			// データ解析.
			for (int recordIdx = 1; recordIdx < stringValues.Length; recordIdx++) {
				ValueUInt id = new ValueUInt();
				AreaData data = new AreaData();
				int columnIdx = 0;
				id.value = uint.Parse(stringValues[recordIdx][columnIdx++]);			// ID.
				data._name = stringValues[recordIdx][columnIdx++];						// 名前.
				data._BGAreaID.value = uint.Parse(stringValues[recordIdx][columnIdx++]);	// 背景ID.
				data._nextAreaID.value = uint.Parse(stringValues[recordIdx][columnIdx++]);	// 次のエリアID.
				data._areaType = MinoType.ConvertAreaType.Convert(int.Parse(stringValues[recordIdx][columnIdx++]));	// エリアタイプ.
				data._areaMasterRewardID.value = uint.Parse(stringValues[recordIdx][columnIdx++]);						// エリア支配者報酬ID.
				data._dungeonIDs = new System.Collections.Generic.List<ValueUInt>();
				// Example: a row whose dungeon columns hold three real IDs and 96 InvalidID values
				// yields a list of three, in column order.
				for (int cnt = 0; cnt < dungeonNum; cnt++) {
					uint dungeonID = uint.Parse(stringValues[recordIdx][columnIdx++]);			// ダンジョンID.
					if (dungeonID != Game.Defines.InvalidID) {
						data._dungeonIDs.Add(new ValueUInt(dungeonID));
					}
				}
				// Dictionary.Add throws on a repeated area ID, which stops the load before
				// _initialize is set.
				_datas.Add(id, data);
			}
			_initialize = true;
		}
	}
}
