/*
 * Loads skill category names from a CSV table into a dictionary keyed by category ID; Initialize
 * must run before GetName or GetID.
 */
using UnityEngine;
using System.Collections.Generic;
using Evlalin;

namespace Table
{
	public class CharaSkillCategoryTable
	{
		private static bool _initialize = false;
		private static Dictionary<ValueUInt, CharaSkillCategoryData> _datas = new Dictionary<ValueUInt, CharaSkillCategoryData>();

		// Get Table Size
		public static int GetSize()
		{
			return _datas.Count;
		}

		public static uint GetID(uint recordIndex)
		{
			// Copies the keys in the dictionary's enumeration order on every call; a recordIndex
			// at or beyond GetSize() throws IndexOutOfRangeException.
			ValueUInt[] keyAry = new ValueUInt[GetSize()];
			int keyIndex = 0;
			foreach (var key in _datas.Keys)
			{
				keyAry[keyIndex] = key;
				++keyIndex;
			}
			return keyAry[recordIndex].value;
		}


		public static string GetName(uint charaSkillCategoryID)
		{
			// An unknown ID throws KeyNotFoundException from the dictionary indexer.
			return _datas[new ValueUInt(charaSkillCategoryID)]._name;
		}



		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="reload">CSVファイルを再読み込みするか</param>
		public static void Initialize(bool reload = false)
		{
			if (reload) { _datas.Clear(); } else { if(_initialize){ return; } }
			Evlalin.Debug.Log("Table.CharaSkillCategoryTable.Initialize()");

			string error;
			TextAsset textAsset = Game.Utility.Asset.Load<TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/CharaSkillCategoryTable", ".csv", out error);
			if (null == textAsset) { Evlalin.Debug.LogFormat("<color=red>[Table.CharaSkillCategoryTable] ERROR! Failure Asset Load.</color>"); return; }

			string[][] stringTable = CSV.ReadCSV(textAsset);
			Evlalin.Debug.LogFormat("-> ver.{0}", stringTable[0][0]);

			for (int row = 1; row < stringTable.Length; ++row)
			{
				ValueUInt recordKey=new ValueUInt();
				CharaSkillCategoryData recordVal = new CharaSkillCategoryData();
				int column = 0;

				// Column 0 is the ID, parsed as uint; column 1 is the name, stored as-is.
				recordKey.value = uint.Parse(stringTable[row][column]); column++;
				recordVal._name = stringTable[row][column]; column++;
				
				// A repeated ID makes Add throw ArgumentException, which ends the load with
				// _initialize still false.
				_datas.Add(recordKey, recordVal);
			}
			_initialize = true;
		}



		private class CharaSkillCategoryData
		{
			public string _name;
		}
	}
}
