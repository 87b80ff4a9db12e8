/*
 * Loads event counter definitions from a binary table into a static dictionary keyed by counter ID
 * and answers lookups from it. Initialize must run before any getter; each record holds an ID, a
 * name, a score update type and fixed-width counter slots, of which only slots with a positive
 * point are kept.
 */
using Evlalin;
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine;


namespace Table
{
	public class EventCounterTable : TableBase
	{
		/// <summary>
		/// Every record stores exactly this many slots in the file, whether they are used or not.
		/// </summary>
		public const int counterNum = 50;
		public const int counterDataNum = 5;


		public class CounterInfo
		{
			public MinoType.CounterType _counterType;
			public ValueInt[] _datas;
			public ValueInt _point;
		}

		private class EventCounterData
		{
			public string _name; 
			public MinoType.EventScoreUpdateType _eventScoreUpdateType;
			public List<CounterInfo> _counterInfos;
		}


		private static Dictionary<ValueUInt, EventCounterData> _datas; 


		static EventCounterTable()
		{
			_initialize = false;
			_datas = new Dictionary<ValueUInt, EventCounterData>();
		}


		public static int GetSize()
		{
			return _datas.Count;
		}

		/// <summary>
		/// Copies the keys into an array in the dictionary's enumeration order and returns the one
		/// at recordIndex, so only 0 to GetSize()-1 are valid.
		/// </summary>
		public static uint GetID(uint recordIndex)
		{
			ValueUInt[] eventCounterIDs = new ValueUInt[GetSize()];
			int count = 0;
			foreach(var key in _datas.Keys)
			{
				eventCounterIDs[count] = key;
				count++;
			}

			return eventCounterIDs[recordIndex].value;
		}

		public static string GetName(uint eventCounterID)
		{
			return _datas[new ValueUInt(eventCounterID)]._name;
		}

		public static MinoType.EventScoreUpdateType GetEventScoreUpdateType(uint eventCounterID)
		{
			return _datas[new ValueUInt(eventCounterID)]._eventScoreUpdateType;
		}

		public static int GetCounterNum(uint eventCounterID)
		{
			// Counts only kept slots, so it can be below counterNum; GetCounterInfo indexes this
			// compacted list, e.g. if only slots 0 and 3 have positive points the count is 2 and
			// index 1 is slot 3.
			return _datas[new ValueUInt(eventCounterID)]._counterInfos.Count;
		}

		public static CounterInfo GetCounterInfo(uint eventCounterID, int counterIndex)
		{
			return _datas[new ValueUInt(eventCounterID)]._counterInfos[counterIndex];
		}


		public static void Initialize(bool reload = false)
		{
			// reload empties the dictionary and reads again; otherwise a call after a successful
			// load returns at once.
			if(reload)
			{
				_datas.Clear();
			}
			else if(_initialize)
			{
				return;
			}

			float sTime = Time.realtimeSinceStartup;
			BinaryReader reader = Load("EventCounterTable");
			if(reader == null)
			{
				return;
			}
			sTime = Time.realtimeSinceStartup - sTime;
			Evlalin.Debug.Log("【1】 : " + sTime.ToString("0.00000"));


			sTime = Time.realtimeSinceStartup;
			int dataNum = reader.ReadInt32();
			for(int data = 0; data < dataNum; data++)
			{
				ValueUInt eventCounterID = new ValueUInt();
				EventCounterData eventCounterData = new EventCounterData();

				eventCounterID.value = reader.ReadUInt32();

				// Name
				eventCounterData._name = GetStringByBinary(reader, 32);

				// EventScoreUpdateType
				eventCounterData._eventScoreUpdateType = MinoType.ConvertEventScoreUpdateType.Convert(reader.ReadInt32());

				eventCounterData._counterInfos = new List<CounterInfo>();
				for(int counter = 0; counter < counterNum; counter++)
				{
					CounterInfo counterInfo = new CounterInfo();
					counterInfo._counterType = MinoType.ConvertCounterType.Convert(reader.ReadInt32());
					counterInfo._datas = new ValueInt[counterDataNum];
					for(int counterData = 0; counterData < counterDataNum; counterData++)
					{
						counterInfo._datas[counterData].value = reader.ReadInt32();
					}
					counterInfo._point.value = reader.ReadInt32();

					// All seven integers of a slot are read before this check, so skipped slots
					// still advance the reader and the next slot stays aligned.
					if(counterInfo._point.value > 0)
					{
						eventCounterData._counterInfos.Add(counterInfo);
					}
				}

				// A repeated ID makes Add throw, leaving _initialize false with earlier records
				// already stored.
				_datas.Add(eventCounterID, eventCounterData);
			}
			sTime = Time.realtimeSinceStartup - sTime;
			Evlalin.Debug.Log("【3】 : " + sTime.ToString("0.00000"));




			_initialize = true;
		}
	}
}
