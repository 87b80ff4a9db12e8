/*
 * Loads experience requirements per growth type and level from a CSV table into a list. Both
 * public queries go through FindData, a linear scan that returns the first matching row. Each
 * query returns 0 when no row matches.
 */
using UnityEngine;
using System.Collections.Generic;
using Evlalin;

namespace Table
{
	/// <summary>
	/// キャラ成長タイプExpテーブル
	/// </summary>
	public class CharaGrowthTypeExpTable
	{
		private static bool _initialize = false;
		private static List<CharaGrowthTypeExpData> _datas = new List<CharaGrowthTypeExpData>();

		// Get Table Size
		public static int GetSize()
		{
			return _datas.Count;
		}



		/// <summary>
		/// キャラ成長タイプ、現在のLV指定で
		/// 次のLVまでに必要な経験値を取得する
		/// </summary>
		public static int GetNextLevelEXP(MinoType.CharaGrowthType charaGrowthType, int level)
		{
			// A missing type and level pair returns 0, which callers cannot tell apart from a row
			// whose difference is 0.
			var data = FindData(charaGrowthType, level);
			if(data != null){
				return data._differenceEXP.value;
			}
			return 0;
		}



		/// <summary>
		/// キャラ成長タイプ、指定のLVに到達するまでに必要な経験値を取得する
		/// </summary>
		public static int GetTotalEXP(MinoType.CharaGrowthType charaGrowthType, int level)
		{
			// Given a row (type, 5, 400, 120), level 5 gives 400 here and 120 from
			// GetNextLevelEXP.
			var data = FindData(charaGrowthType, level);
			if(data != null){
				return data._totalEXP.value;
			}
			return 0;
		}



		private static CharaGrowthTypeExpData FindData(MinoType.CharaGrowthType charaGrowthType, int level)
		{
			// Scans every row on each call; if two rows share a type and level, the earlier one in
			// the file wins.
			foreach(var data in _datas)
			{
				if(data._charaGrowthType == charaGrowthType &&
				   data._level.value == level)
				{
					return data;
				}
			}
			return null;
		}



		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="reload">CSVファイルを再読み込みするか</param>
		public static void Initialize(bool reload = false)
		{
			// With reload the list is cleared first, so a failed asset load leaves it empty.
			if (reload) { _datas.Clear(); } else { if(_initialize){ return; } }
			Evlalin.Debug.Log("Table.CharaGrowthTypeExpTable.Initialize()");
			string error;
			TextAsset textAsset = Game.Utility.Asset.Load<TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/CharaGrowthTypeExpTable", ".csv", out error);
			if (null == textAsset) { Evlalin.Debug.LogFormat("<color=red>[Table.CharaGrowthTypeExpTable] ERROR! Failure Asset Load.</color>"); return; }
			string[][] stringTable = CSV.ReadCSV(textAsset);
			Evlalin.Debug.LogFormat("-> ver.{0}", stringTable[0][0]);
			for (int row = 1; row < stringTable.Length; ++row)//一行目はフォーマットのバージョン情報
			{
				CharaGrowthTypeExpData recordVal = new CharaGrowthTypeExpData();
				int column = 0;

				//①キャラ成長タイプID
				recordVal._charaGrowthType = MinoType.ConvertCharaGrowthType.Convert(int.Parse(stringTable[row][column])); column++;
				//②レベル
				recordVal._level.value = int.Parse(stringTable[row][column]); column++;
				//③累計経験値
				recordVal._totalEXP.value = int.Parse(stringTable[row][column]); column++;
				//④差分経験値
				recordVal._differenceEXP.value = int.Parse(stringTable[row][column]); column++;

				// Rows are appended as read; a parse failure in any column throws and leaves the
				// rows read so far in the list, with _initialize still false.
				_datas.Add(recordVal);
			}
			_initialize = true;
		}



		private class CharaGrowthTypeExpData
		{
			public MinoType.CharaGrowthType _charaGrowthType;
			public ValueInt _level;
			public ValueInt _totalEXP;
			public ValueInt _differenceEXP;
		}
	}
}
