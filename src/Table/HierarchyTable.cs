/*
 * Reads hierarchy records from a binary table through TableBase.Load and maps each hierarchy ID to
 * its list of floor IDs, logging how long the load and the parse take. Floor lookups need
 * Initialize to have run first.
 */
using UnityEngine;
using System.IO;
using Evlalin;
using System.Collections.Generic;
using Game;
using Debug = Evlalin.Debug;

namespace Table
{
	public class HierarchyTable : TableBase
	{
		public const int floorIDNum = 20;

		/// <summary>
		/// Sets the load flag false when the class is first used, so the first Initialize call
		/// reads the table.
		/// </summary>
		static HierarchyTable()
		{
			_initialize = false;
		}
		
		public static int GetSize()
		{
			return _datas.Count;
		}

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

		/// <summary>
		/// Counts only the floor IDs kept at load, so floorIndex for GetFloorID runs from 0 to this
		/// count minus one.
		/// </summary>
		public static int GetFloorNum(uint hierarchyID)
		{
			return _datas[new ValueUInt(hierarchyID)]._floorIDs.Count;
		}

		public static uint GetFloorID(uint hierarchyID, int floorIndex)
		{
			return _datas[new ValueUInt(hierarchyID)]._floorIDs[floorIndex].value;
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
			
			float time = Time.realtimeSinceStartup;

			BinaryReader reader = TableBase.Load("HierarchyTable");
			if (reader == null)
			{
				return;
			}

			time = Time.realtimeSinceStartup - time;
			Debug.Log("【1】 : " + time.ToString("0.00000"));
			
			time = Time.realtimeSinceStartup;

			// The stream is an Int32 record count, then for each record a UInt32 hierarchy ID and
			// 20 UInt32 floor IDs, 84 bytes in all. Every slot is read so the reader stays
			// aligned, but slots holding Defines.InvalidID are dropped.
			int count = reader.ReadInt32();
			for (int index = 0; index < count; ++index)
			{
				ValueUInt hierarchyID = new ValueUInt();
				HierarchyData hierarchyData = new HierarchyData();

				hierarchyID.value = reader.ReadUInt32();
				hierarchyData._floorIDs = new List<ValueUInt>();
				for (int floorIndex = 0; floorIndex < floorIDNum; ++floorIndex)
				{
					ValueUInt floorID = new ValueUInt();
					floorID.value = reader.ReadUInt32();

					if (floorID.value != Defines.InvalidID)
					{
						hierarchyData._floorIDs.Add(floorID);
					}
				}
				
				_datas.Add(hierarchyID, hierarchyData);
			}

			time = Time.realtimeSinceStartup - time;
			Debug.Log("【3】 : " + time.ToString("0.00000"));

			_initialize = true;
		}

		private class HierarchyData
		{
			public List<ValueUInt> _floorIDs;
		}

		private static Dictionary<ValueUInt, HierarchyData> _datas = new Dictionary<ValueUInt, HierarchyData>();
	}
}
