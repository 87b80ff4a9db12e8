/*
 * Loads skill part names and four situation messages per part from a CSV table into a dictionary
 * keyed by part ID. Initialize must run first. GetName and GetSituationMessage then look up by ID,
 * and GetID maps a position in the dictionary's enumeration order to an ID.
 */
using UnityEngine;
using System.Collections.Generic;
using Evlalin;

namespace Table
{
	public class CharaSkillPartsTable
	{
		/// <summary>
		/// Each row must carry this many message columns after the name, at columns 2 through 5.
		/// </summary>
		public const int situationMessageNum = 4;

		private static bool _initialize = false;
		private static Dictionary<ValueUInt, CharaSkillPartsData> _datas = new Dictionary<ValueUInt, CharaSkillPartsData>();
		
		// Get Table Size
		public static int GetSize()
		{
			return _datas.Count;
		}

		public static uint GetID(uint recordIndex)
		{
			// Copies the keys on every call; a recordIndex at or beyond GetSize() throws
			// IndexOutOfRangeException.
			ValueUInt[] keyAry = new ValueUInt[GetSize()];
			int keyIndex = 0;
			foreach (var key in _datas.Keys)
			{
				keyAry[keyIndex] = key;
				++keyIndex;
			}
			return keyAry[recordIndex].value;
		}



		public static string GetName(uint charaSkillPartsID)
		{
			return _datas[new ValueUInt(charaSkillPartsID)]._name;
		}



		public static string GetSituationMessage(uint charaSkillPartsID, int situationMessageIndex)
		{
			// situationMessageIndex must be 0 to 3, and an unknown ID throws KeyNotFoundException.
			return _datas[new ValueUInt(charaSkillPartsID)]._situationMessages[situationMessageIndex];
		}



		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="reload">CSVファイルを再読み込みするか</param>
		public static void Initialize(bool reload = false)
		{
			if (reload) { _datas.Clear(); } else { if(_initialize){ return; } }
			Evlalin.Debug.Log("Table.CharaSkillPartsTable.Initialize()");

			string error;
			TextAsset textAsset = Game.Utility.Asset.Load<TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/CharaSkillPartsTable", ".csv", out error);
			if (null == textAsset) { Evlalin.Debug.LogFormat("<color=red>[Table.CharaSkillPartsTable] ERROR! Failure Asset Load.</color>"); return; }

			string[][] stringTable = CSV.ReadCSV(textAsset);
			Evlalin.Debug.LogFormat("-> ver.{0}", stringTable[0][0]);

			for (int row = 1; row < stringTable.Length; ++row)
			{
				ValueUInt recordKey=new ValueUInt();
				CharaSkillPartsData recordVal = new CharaSkillPartsData();
				int column = 0;

				recordKey.value = uint.Parse(stringTable[row][column]); column++;
				recordVal._name = stringTable[row][column]; column++;
				recordVal._situationMessages = new string[situationMessageNum];
				for (int i = 0; i < situationMessageNum; ++i)
				{
					// A row with fewer than six cells throws IndexOutOfRangeException here, ending
					// the load.
					recordVal._situationMessages[i] = stringTable[row][column]; column++;
				}
				
				// A repeated ID makes Add throw ArgumentException, which leaves _initialize false
				// and keeps the earlier rows.
				_datas.Add(recordKey, recordVal);
			}
			_initialize = true;
		}



		private class CharaSkillPartsData
		{
			public string _name;
			public string[] _situationMessages;
		}
	}
}
