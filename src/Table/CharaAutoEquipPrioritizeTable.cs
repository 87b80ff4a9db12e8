/*
 * Loads per-character equipment priorities from a CSV asset into a static list, one row per
 * character and equipment pair. Lookups return the rows for one character ordered from highest to
 * lowest priority. Before Initialize runs, lookups return an empty list.
 */
using Evlalin;

namespace Table {
	// キャラ装備自動付け替え優先度情報.
	public class CharaAutoEquipPrioritizeTable {
		// キャラ装備自動付け替え優先度データ.
		public class PrioritizeData {
			public ValueUInt             _equipmentID;
			public ValueInt              _priority;
		}
		// キャラデータ.
		private class CharaAutoEquipPrioritizeData {
			public ValueUInt             _charaID;				// キャラクターの管理番号.
			public PrioritizeData        prioritizeData;
		}

		private static bool                     _initialize;	// 初期化完了しているか.
		private static System.Collections.Generic.List<CharaAutoEquipPrioritizeData>     _datas;			// データ.
		
		static CharaAutoEquipPrioritizeTable() {
			_initialize = false;
			_datas = new System.Collections.Generic.List<CharaAutoEquipPrioritizeData>();
		}

		// データ数.
		public static int GetSize() {
			return _datas.Count;
		}

		// 指定キャラの優先度を取得.
		public static System.Collections.Generic.List<PrioritizeData> GetPrioritizeEquipmentList(uint charaID) {
			System.Collections.Generic.List<int> searchIndexList = new System.Collections.Generic.List<int>();
			System.Collections.Generic.List<PrioritizeData> list = new System.Collections.Generic.List<PrioritizeData>();
			// Scans the whole list, so a character can have any number of rows and an unknown ID
			// gives an empty list.
			for (int i = 0; i < _datas.Count; i++) {
				if (_datas[i]._charaID.value == charaID) {
					searchIndexList.Add(i);
				}
			}

			// 検索した要素を優先度順に並び変えます
			searchIndexList.Sort((a, b) => { return _datas[b].prioritizeData._priority.value - _datas[a].prioritizeData._priority.value; });

			foreach (int index in searchIndexList) {
				// The returned list holds the table's own PrioritizeData objects, so changing them
				// changes the table.
				list.Add(_datas[index].prioritizeData);
			}

			return list;
		}
		
		// 初期化.
		public static void Initialize(bool reload = false) {
			// 再読み込み.
			if (reload) {
				// Reload empties the list first. Without reload, a completed load is skipped, and
				// a failed load leaves _initialize false so the next call retries.
				_datas.Clear();
			}
			else if (_initialize) {
				return;
			}
			Evlalin.Debug.Log("Table.CharaAutoEquipPrioritizeTable.Initialize()");

			// ============================================================================================
			// アセット読み込み.
			UnityEngine.TextAsset textAsset;
			string path;
			textAsset = Game.Utility.Asset.Load<UnityEngine.TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/CharaAutoEquipPrioritizeTable", ".csv", out path);
			if (textAsset == null) {
				Evlalin.Debug.LogFormat("<color=red>[Table.CharaAutoEquipPrioritizeTable] ERROR! Failure Asset Load.</color>");
				return;
			}
			string[][] stringValues = CSV.ReadCSV(textAsset);
			Evlalin.Debug.LogFormat("-> ver.{0}", stringValues[0][0]);

			// ============================================================================================
			// データ解析.
			for (int recordIdx = 1; recordIdx < stringValues.Length; recordIdx++) {
				CharaAutoEquipPrioritizeData data = new CharaAutoEquipPrioritizeData();
				int columnIdx = 0;
				data._charaID.value = uint.Parse(stringValues[recordIdx][columnIdx++]);		// キャラの管理番号.
				data.prioritizeData = new PrioritizeData();
				data.prioritizeData._equipmentID.value = uint.Parse(stringValues[recordIdx][columnIdx++]);		// 装備ID.
				data.prioritizeData._priority.value = int.Parse(stringValues[recordIdx][columnIdx++]);			// 優先度.
				_datas.Add(data);
			}
			_initialize = true;
		}
	}
}
