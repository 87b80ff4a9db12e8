/*
 * Loads help entries from a CSV text asset into a static dictionary keyed by help ID and serves
 * each entry's category, title and text. Initialize must run before any getter and parses only
 * once unless reload is true, which clears and refills the dictionary.
 */
using UnityEngine;
using Evlalin;
using System;
using System.Collections.Generic;
using Game;
using Debug = Evlalin.Debug;

namespace Table
{
	public class HelpTable
	{
		public static int GetSize()
		{
			return _datas.Count;
		}

		/// <summary>
		/// Copies every key into a new array on each call and returns the one at recordIndex, so
		/// indices follow the dictionary's enumeration order and an index at or past GetSize()
		/// throws.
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

		public static string GetTitle(uint helpID)
		{
			return _datas[new ValueUInt(helpID)]._title;
		}

		public static string GetText(uint helpID)
		{
			return _datas[new ValueUInt(helpID)]._text;
		}

		public static MinoType.HelpCategory GetNoValue(uint helpID)
		{
			return _datas[new ValueUInt(helpID)]._helpCategory;
		}

		public static void Initialize(bool reload = false)
		{
			// A failed asset load returns before _initialize is set, so a later call retries;
			// after a reload the table then stays empty.
			if (reload)
			{
				_datas.Clear();
			}
			else
			if (_initialize)
			{	
				return;
			}

			Debug.Log("Table.HelpTable.Initialize()");

			TextAsset file;
			{
				string path;
				file = Game.Utility.Asset.Load<TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/HelpTable", ".csv", out path);
				if (file == null)
				{
					Debug.LogFormat("<color=red>[Table.HelpTable] ERROR! Failure Asset Load.</color>");
					return;
				}
			}

			string[][] grid = CSV.ReadCSV(file);
			
			Debug.LogFormat("-> ver.{0}", grid[0][0]);

			// Row 0 holds the version string logged above; each later row is ID, category number,
			// title, text.
			for (int rowIndex = 1; rowIndex < grid.Length; ++rowIndex)
			{
				ValueUInt helpID = new ValueUInt();
				HelpData helpData = new HelpData();

				int colIndex = 0;

				helpID.value = uint.Parse(grid[rowIndex][colIndex]);
				++colIndex;
				helpData._helpCategory = MinoType.ConvertHelpCategory.Convert(int.Parse(grid[rowIndex][colIndex]));
				++colIndex;
				helpData._title = grid[rowIndex][colIndex];
				++colIndex;
				helpData._text = grid[rowIndex][colIndex];
				++colIndex;

				_datas.Add(helpID, helpData);
			}

			_initialize = true;
		}
		
		private class HelpData
		{
			public MinoType.HelpCategory _helpCategory;
			public string _title;
			public string _text;
		}

		private static bool _initialize = false;
		private static Dictionary<ValueUInt, HelpData> _datas = new Dictionary<ValueUInt, HelpData>();
	}
}
