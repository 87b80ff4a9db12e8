/*
 * Holds character IDs with the time each becomes available, loaded from a CSV table into a list.
 * It answers which characters are open at a given time. Initialize must run before the index-based
 * getters. GetOpenList walks every row through IsOpen and collects the IDs in row order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Evlalin;

namespace Table
{
	/// <summary>
	/// キャラ図鑑テーブル
	/// </summary>
	public class CharaDictionaryTable
	{
		private static bool _initialize = false;
		private static List<CharaDictionaryData> _datas = new List<CharaDictionaryData>();

		public static int GetSize()
		{
			return _datas.Count;
		}

		public static uint GetCharaID(int index)
		{
			return _datas[index]._charaID.value;
		}

		public static DateTime GetOpenTime(int index) {
			return _datas [index]._openTime;
		}

		/// <summary>
		/// 開放しているキャラ一覧を取得
		/// </summary>
		/// <returns></returns>
		public static List<uint> GetOpenList(DateTime nowTime) {
			List<uint> list = new List<uint> ();
			for (int i = 0; i < _datas.Count; i++) {
				if (IsOpen (i, nowTime))
					list.Add (GetCharaID (i));
						
			}
			return list;
		}

		public static bool IsOpen(int index,DateTime nowTime) {
			DateTime openTime = GetOpenTime (index);
			// Strictly earlier: a character whose open time equals nowTime is not yet open.
			if (openTime < nowTime)
				return	true;

			return false;

		}


		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="reload">CSVファイルを再読み込みするか</param>
		public static void Initialize(bool reload = false)
		{
			// With reload the list is cleared first, so a failed asset load leaves it empty.
			if (reload) { _datas.Clear(); } else { if (_initialize) { return; } }
			Evlalin.Debug.Log("Table.CharaDictionaryTable.Initialize()");
			string error;
			TextAsset textAsset = Game.Utility.Asset.Load<TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/CharaDictionaryTable", ".csv", out error);
			if (null == textAsset) { Evlalin.Debug.LogFormat("<color=red>[Table.CharaDictionaryTable] ERROR! Failure Asset Load.</color>"); return; }
			string[][] stringTable = CSV.ReadCSV(textAsset);
			Evlalin.Debug.LogFormat("-> ver.{0}", stringTable[0][0]);
			for (int row = 1; row < stringTable.Length; ++row)//一行目はフォーマットのバージョン情報
			{
				CharaDictionaryData recordVal = new CharaDictionaryData();
				int column = 0;

				// Column 0 is the character ID and column 1 is the open time; uint.Parse throws on
				// a non-numeric ID and stops the load.
				recordVal._charaID.value = uint.Parse(stringTable[row][column]); column++;
				// DateTime.Parse uses the invariant culture; a malformed value throws and stops
				// loading mid-table.
				recordVal._openTime = DateTime.Parse(stringTable[row][column], System.Globalization.CultureInfo.InvariantCulture); column++;


				// Rows keep file order, and the index arguments to the getters are positions in
				// this list; duplicate IDs stay as separate rows.
				_datas.Add(recordVal);
			}
			_initialize = true;
		}
			

		private class CharaDictionaryData
		{
			public ValueUInt _charaID;
			public DateTime _openTime;
		}
	}
}
