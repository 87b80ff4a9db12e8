/*
 * Loads mission rows from CSV into a dictionary keyed by mission ID, each holding a name, a
 * counter ID, a goal count and a reward ID. Initialize fills the dictionary once, or clears and
 * refills it on reload, and the getters read a single field for a known ID.
 */
using UnityEngine;
using Evlalin;
using System.Collections.Generic;
using Game;
using Debug = Evlalin.Debug;

namespace Table
{
	public class MissionTable
	{
		public const int detailValueNum = 2;

		public static int GetSize()
		{
			return _datas.Count;
		}

		/// <summary>
		/// Positions follow key enumeration, and the whole key set is copied on each call.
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

		public static string GetName(uint missionID)
		{
			return _datas[new ValueUInt(missionID)]._name;
		}

		public static uint GetCounterID(uint missionID)
		{
			return _datas[new ValueUInt(missionID)]._counterID.value;
		}

		/// <summary>
		/// The goal is a long, so counts above the int range are kept.
		/// </summary>
		public static long GetGoalCount(uint missionID)
		{
			return _datas[new ValueUInt(missionID)]._goalCount.value;
		}

		public static uint GetRewardID(uint missionID)
		{
			return _datas[new ValueUInt(missionID)]._rewardID.value;
		}

		public static void Initialize(bool reload = false)
		{
			if (reload)
			{
				_datas.Clear();
			}
			else
			if (_initialize)
			{	
				return;
			}

			Debug.Log("Table.MissionTable.Initialize()");

			TextAsset file;
			{
				string path;
				file = Game.Utility.Asset.Load<TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/MissionTable", ".csv", out path);
				if (file == null)
				{
					Debug.LogFormat("<color=red>[Table.MissionTable] ERROR! Failure Asset Load.</color>");
					return;
				}
			}

			string[][] grid = CSV.ReadCSV(file);
			
			Debug.LogFormat("-> ver.{0}", grid[0][0]);

			// Row cells are ID, name, counter ID, goal count, reward ID; row 0 only supplies the
			// logged version string.
			for (int rowIndex = 1; rowIndex < grid.Length; ++rowIndex)
			{
				ValueUInt missionID = new ValueUInt();
				MissionData missionData = new MissionData();

				int colIndex = 0;

				missionID.value = uint.Parse(grid[rowIndex][colIndex]);
				++colIndex;
				missionData._name = grid[rowIndex][colIndex];
				++colIndex;
				missionData._counterID.value = uint.Parse(grid[rowIndex][colIndex]);
				++colIndex;
				// Parsed without a culture argument, so the current culture's number rules apply.
				missionData._goalCount.value = long.Parse(grid[rowIndex][colIndex]);
				++colIndex;
				missionData._rewardID.value = uint.Parse(grid[rowIndex][colIndex]);
				++colIndex;

				// A repeated mission ID throws here and leaves _initialize false.
				_datas.Add(missionID, missionData);
			}

			_initialize = true;
		}
		
		private class MissionData
		{
			public string _name;
			public ValueUInt _counterID;
			public ValueLong _goalCount;
			public ValueUInt _rewardID;
		}

		private static bool _initialize = false;
		private static Dictionary<ValueUInt, MissionData> _datas = new Dictionary<ValueUInt, MissionData>();
	}
}
