/*
 * Reads lucky bonus entries from CSV into a dictionary keyed by ID and returns each entry's bonus
 * type, numeric value and text. Initialize must run first; repeated calls do nothing unless reload
 * is true, which clears and reparses.
 */
using UnityEngine;
using Evlalin;
using System;
using System.Collections.Generic;
using Game;
using Debug = Evlalin.Debug;

namespace Table
{
	public class LuckyBonusTable
	{
		public static int GetSize()
		{
			return _datas.Count;
		}

		/// <summary>
		/// recordIndex picks a key by enumeration position; values from 0 to GetSize() - 1 are
		/// valid.
		/// </summary>
		public static uint GetID(uint recordIndex)
		{
			ValueUInt[] keys = new ValueUInt[GetSize()];

			int keyIndex = 0;
			foreach (ValueUInt key in _datas.Keys)
			{
				keys[keyIndex] = key;
				++keyIndex;
			}

			return keys[recordIndex].value;
		}

		public static MinoType.LuckyBonusType GetLuckyBonusType(uint dailyLuckyBonusBonusID)
		{
			return _datas[new ValueUInt(dailyLuckyBonusBonusID)]._luckyBonusType;
		}

		public static float GetValue(uint dailyLuckyBonusBonusID)
		{
			return _datas[new ValueUInt(dailyLuckyBonusBonusID)]._value.value;
		}

		public static string GetText(uint dailyLuckyBonusBonusID)
		{
			return _datas[new ValueUInt(dailyLuckyBonusBonusID)]._text;
		}

		public static void Initialize(bool reload = false)
		{
			// The reload path clears before loading, so a failed reload leaves the table empty.
			if (reload)
			{
				_datas.Clear();
			}
			else
			if (_initialize)
			{	
				return;
			}

			Debug.Log("Table.LuckyBonusTable.Initialize()");

			TextAsset file;
			{
				string path;
				file = Game.Utility.Asset.Load<TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/LuckyBonusTable", ".csv", out path);
				if (file == null)
				{
					Debug.LogFormat("<color=red>[Table.LuckyBonusTable] ERROR! Failure Asset Load.</color>");
					return;
				}
			}

			string[][] grid = CSV.ReadCSV(file);
			
			Debug.LogFormat("-> ver.{0}", grid[0][0]);

			// Cells are read in the order ID, text, type, value, so text comes before type in the
			// file; row 0 only supplies the version.
			for (int rowIndex = 1; rowIndex < grid.Length; ++rowIndex)
			{
				ValueUInt luckBonusID = new ValueUInt();
				LuckyBonusData luckBonusData = new LuckyBonusData();

				int colIndex = 0;

				// uint.Parse rejects negative or non-numeric IDs with an exception, which stops
				// the load before _initialize is set.
				luckBonusID.value = uint.Parse(grid[rowIndex][colIndex]);
				++colIndex;
				luckBonusData._text = grid[rowIndex][colIndex];
				++colIndex;
				// The type is stored as an integer and mapped with MinoType.ConvertLuckyBonusType.
				luckBonusData._luckyBonusType = MinoType.ConvertLuckyBonusType.Convert(int.Parse(grid[rowIndex][colIndex]));
				++colIndex;
				// The invariant culture reads the CSV's '.' decimals the same under every locale.
				luckBonusData._value.value = float.Parse(grid[rowIndex][colIndex], System.Globalization.CultureInfo.InvariantCulture);
				++colIndex;

				// Dictionary.Add throws on a repeated ID.
				_datas.Add(luckBonusID, luckBonusData);
			}

			_initialize = true;
		}
		
		private class LuckyBonusData
		{
			public string _text;
			public MinoType.LuckyBonusType _luckyBonusType;
			public ValueFloat _value;
		}

		private static bool _initialize = false;
		private static Dictionary<ValueUInt, LuckyBonusData> _datas = new Dictionary<ValueUInt, LuckyBonusData>();
	}
}
