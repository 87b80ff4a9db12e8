/*
 * Parses login bonus campaigns from CSV into a dictionary keyed by ID, holding display settings,
 * flags, a priority, start and end dates and up to fifteen reward IDs. Initialize runs the parse
 * once, or clears and reparses on reload, and each getter then reads one field of the record for
 * the given ID.
 */
using UnityEngine;
using Evlalin;
using System;
using System.Collections.Generic;
using Game;
using Debug = Evlalin.Debug;

namespace Table
{
	public class LoginBonusTable
	{
		/// <summary>
		/// Every row carries exactly this many reward ID cells.
		/// </summary>
		private const int rewardNum = 15;
		public static int GetSize()
		{
			return _datas.Count;
		}

		/// <summary>
		/// Indices follow the dictionary's key enumeration, and a new key array is built on every
		/// call.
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

		public static string GetName(uint loginBonusID)
		{
			return _datas[new ValueUInt(loginBonusID)]._name;
		}

		public static bool IsKidsSupport(uint loginBonusID)
		{
			return _datas[new ValueUInt(loginBonusID)]._kidsSupportFlag;
		}

		public static int GetDayNum(uint loginBonusID)
		{
			return _datas[new ValueUInt(loginBonusID)]._dayNum.value;
		}

		public static MinoType.LoginBonusMountType GetLoginBonusMountType(uint loginBonusID)
		{
			return _datas[new ValueUInt(loginBonusID)]._loginBonusMountType;
		}

		public static MinoType.LoginBonusHaloType GetLoginBonusHaloType(uint loginBonusID)
		{
			return _datas[new ValueUInt(loginBonusID)]._loginBonusHaloType;
		}

		public static string GetText(uint loginBonusID)
		{
			return _datas[new ValueUInt(loginBonusID)]._text;
		}

		public static string GetSolcheMessage(uint loginBonusID)
		{
			return _datas[new ValueUInt(loginBonusID)]._solcheMessage;
		}

		public static bool IsLoop(uint loginBonusID)
		{
			return _datas[new ValueUInt(loginBonusID)]._loop;
		}

		/// <summary>
		/// The priority is the raw CSV integer; this class does not sort by it.
		/// </summary>
		public static int GetShowPriority(uint loginBonusID)
		{
			return _datas[new ValueUInt(loginBonusID)]._showPriority.value;
		}

		public static DateTime GetStartDate(uint loginBonusID)
		{
			return _datas[new ValueUInt(loginBonusID)]._startDate;
		}
				
		public static DateTime GetEndDate(uint loginBonusID)
		{
			return _datas[new ValueUInt(loginBonusID)]._endDate;
		}
		
		/// <summary>
		/// rewardIndex runs over the rewards kept at load, which can be fewer than 15; an index
		/// past them throws ArgumentOutOfRangeException.
		/// </summary>
		public static uint GetRewardIDs(uint loginBonusID, int rewardIndex)
		{
			return _datas[new ValueUInt(loginBonusID)]._rewardIDs[rewardIndex].value;
		}

		/// <summary>
		/// Only a completed parse sets _initialize; if the asset is missing the method returns
		/// early and a later call without reload retries the load.
		/// </summary>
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

			Debug.Log("Table.LoginBonusTable.Initialize()");

			TextAsset file;
			{
				string path;
				file = Game.Utility.Asset.Load<TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/LoginBonusTable", ".csv", out path);
				if (file == null)
				{
					Debug.LogFormat("<color=red>[Table.LoginBonusTable] ERROR! Failure Asset Load.</color>");
					return;
				}
			}

			string[][] grid = CSV.ReadCSV(file);
			
			Debug.LogFormat("-> ver.{0}", grid[0][0]);

			// Each row has 12 fixed cells followed by 15 reward IDs, 27 cells in all.
			for (int rowIndex = 1; rowIndex < grid.Length; ++rowIndex)
			{
				ValueUInt loginBonusID = new ValueUInt();
				LoginBonusData loginBonusData = new LoginBonusData();

				int colIndex = 0;

				loginBonusID.value = uint.Parse(grid[rowIndex][colIndex]);
				++colIndex;
				loginBonusData._name = grid[rowIndex][colIndex];
				++colIndex;
				// Only the exact string "1" sets the flag; "0", "true", an empty cell or anything
				// else reads as false.
				loginBonusData._kidsSupportFlag = (grid[rowIndex][colIndex] == "1");
				++colIndex;
				loginBonusData._dayNum.value = int.Parse(grid[rowIndex][colIndex]);
				++colIndex;
				loginBonusData._loginBonusMountType = MinoType.ConvertLoginBonusMountType.Convert(int.Parse(grid[rowIndex][colIndex]));
				++colIndex;
				loginBonusData._loginBonusHaloType = MinoType.ConvertLoginBonusHaloType.Convert(int.Parse(grid[rowIndex][colIndex]));
				++colIndex;
				loginBonusData._text = grid[rowIndex][colIndex];
				++colIndex;
				loginBonusData._solcheMessage = grid[rowIndex][colIndex];
				++colIndex;
				// Same "1"-only rule as the kids support flag.
				loginBonusData._loop = (grid[rowIndex][colIndex] == "1");
				++colIndex;
				loginBonusData._showPriority.value = int.Parse(grid[rowIndex][colIndex]);
				++colIndex;
				// DateTime.Parse uses the invariant culture and gives an unspecified kind, so
				// comparisons depend on the device's time handling.
				loginBonusData._startDate = DateTime.Parse(grid[rowIndex][colIndex], System.Globalization.CultureInfo.InvariantCulture);
				++colIndex;
				loginBonusData._endDate = DateTime.Parse(grid[rowIndex][colIndex], System.Globalization.CultureInfo.InvariantCulture);
				++colIndex;

				loginBonusData._rewardIDs = new List<ValueUInt>();
				// Reward cells holding Defines.InvalidID are skipped but still advance the column,
				// so kept rewards are compacted: with valid IDs only in reward cells 1 and 3,
				// GetRewardIDs(id, 1) returns the value from cell 3.
				for (int rewardIndex = 0; rewardIndex < rewardNum; ++rewardIndex)
				{
					ValueUInt rewardID = new ValueUInt();
					rewardID.value = uint.Parse(grid[rowIndex][colIndex]);

					if (rewardID.value != Defines.InvalidID)
					{
						loginBonusData._rewardIDs.Add(rewardID);
					}

					++colIndex;
				}

				// A repeated login bonus ID throws here, leaving earlier rows in place and
				// _initialize false.
				_datas.Add(loginBonusID, loginBonusData);
			}

			_initialize = true;
		}

		private class LoginBonusData
		{

			public string _name;
			public bool _kidsSupportFlag;
			public ValueInt _dayNum;
			public MinoType.LoginBonusMountType _loginBonusMountType;
			public MinoType.LoginBonusHaloType _loginBonusHaloType;
			public string _text;
			public string _solcheMessage;
			public bool _loop;
			public ValueInt _showPriority;
			public DateTime _startDate;
			public DateTime _endDate;
			public List<ValueUInt> _rewardIDs;
		}

		private static bool _initialize = false;
		private static Dictionary<ValueUInt, LoginBonusData> _datas = new Dictionary<ValueUInt, LoginBonusData>();
	}
}
