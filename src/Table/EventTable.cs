/*
 * Loads event definitions from a CSV asset into a static dictionary keyed by event ID and answers
 * queries about them: field lookups, whether an event is open or accepting cooking at a given
 * time, and how it is scored. Initialize must run first; the first row is only logged as a version
 * and each later row becomes one record. GetOpenedEventList and GetCanCookEventList share
 * GetEventList, which filters every record with a time test passed as a DecisionFunction and
 * orders the hits by banner priority. IsOverwriteCountCompeEvent also reads EventCounterTable when
 * the event has a valid competition score ID, so that table must be loaded too.
 */
using Evlalin;
using System.Collections.Generic;
using System;
using Game;


namespace Table
{
	public class EventTable
	{
		/// <summary>
		/// Each CSV row carries exactly this many object target columns after the banner priority
		/// column, for 62 columns in all.
		/// </summary>
		public const int objectTargetVariantIDNum = 50;

		private class EventData
		{
			public string _name;
			public MinoType.EventType _eventType;
			public ValueUInt _areaID;
			public ValueUInt _eventCounterID;
			public ValueUInt _eventReachScoreID;
			public ValueUInt _eventCompetitionScoreID;
			public DateTime _startTime;
			public DateTime _endTime;
			public DateTime _cookStartTime;
			public DateTime _cookEndTime;
			public ValueInt _bannerViewPriority;
			public List<ValueUInt> _objectTargetVariantIDs;
		}


		private static bool _initialize;
		private static Dictionary<ValueUInt, EventData> _datas;
		private delegate bool DecisionFunction(uint eventID, DateTime nowTime);


		static EventTable()
		{
			_initialize = false;
			_datas = new Dictionary<ValueUInt, EventData>();
		}


		public static int GetSize()
		{
			return _datas.Count;
		}

		/// <summary>
		/// Returns the key at recordIndex in the dictionary's enumeration order by copying all keys
		/// into an array; indices outside 0 to GetSize()-1 throw.
		/// </summary>
		public static uint GetID(uint recordIndex)
		{
			ValueUInt[] eventIDs = new ValueUInt[GetSize()];
			int count = 0;
			foreach(var key in _datas.Keys)
			{
				eventIDs[count] = key;
				count++;
			}

			return eventIDs[recordIndex].value;
		}

		public static List<uint> GetOpenedEventList(DateTime nowTime)
		{
			return GetEventList(nowTime, IsOpenEvent);
		}

		public static List<uint> GetCanCookEventList(DateTime nowTime)
		{
			return GetEventList(nowTime, IsCanCookEvent);
		}

		private static List<uint> GetEventList(DateTime nowTime, DecisionFunction func)
		{
			List<uint> eventIDs = new List<uint>();
			for(uint eventIndex = 0; eventIndex < _datas.Count; eventIndex++)
			{
				uint eventID = GetID(eventIndex);
				if(true == func(eventID, nowTime))
				{
					eventIDs.Add(eventID);
				}
			}

			// BannerViewPriority順でソートする
			eventIDs.Sort((a, b) =>
			{
				int aPriority = GetBannerViewPriority(a);
				int bPriority = GetBannerViewPriority(b);

				// Sorts by descending priority: with a=1 and b=5 the result is 4, placing b first.
				// List.Sort is not stable, so events with equal priority have no fixed order.
				return bPriority - aPriority;
			}
			);


			return eventIDs;
		}

		public static bool IsOpenEvent(uint eventID, DateTime nowTime)
		{
			DateTime startTime = GetStartTime(eventID);
			DateTime endTime = GetEndTime(eventID);
			// Both bounds are exclusive, so an event is not open at exactly its start or end time.
			if(startTime < nowTime && endTime > nowTime)
			{
				return true;
			}
			return false;
		}

		public static bool IsCanCookEvent(uint eventID, DateTime nowTime)
		{
			DateTime cookStartTime = GetCookStartTime(eventID);
			DateTime cookEndTime = GetCookEndTime(eventID);

			// A default cook start means the event has no cooking window; a default cook end with
			// a real start also yields false, since default(DateTime) is DateTime.MinValue and no
			// nowTime is earlier.
			if((default(DateTime) != cookStartTime) &&
				(cookStartTime < nowTime) &&
				(cookEndTime > nowTime))
			{
				return true;
			}
			return false;
		}

		public static bool IsPointEvent(uint eventID)
		{
			// The event ID is checked first, so an invalid ID returns false without a dictionary
			// lookup; a valid ID that is not loaded makes the getters throw.
			if(ConvertID.IsValid(eventID))
			{
				if(ConvertID.IsValid(GetEventReachScoreID(eventID)))
				{
					return true;
				}
				if(ConvertID.IsValid(GetEventCompetitionScoreID(eventID)))
				{
					return true;
				}
			}
			return false;
		}

		public static bool IsOverwriteCountCompeEvent(uint eventID)
		{
			if(false == ConvertID.IsValid(eventID))                         { return false; }
			if(false == ConvertID.IsValid(GetEventCompetitionScoreID(eventID))) { return false; }

			// The counter ID taken from this event must exist in EventCounterTable, or that lookup
			// throws.
			var counterID = GetEventCounterID(eventID);
			MinoType.EventScoreUpdateType eventCounterID = EventCounterTable.GetEventScoreUpdateType(counterID);
			return (
				(eventCounterID == MinoType.EventScoreUpdateType.OverWrite) ||
				(eventCounterID == MinoType.EventScoreUpdateType.TotalOverWrite)
			);
		}
		public static bool IsDungeonEvent(uint eventID)
		{
			return GetEventType(eventID) == MinoType.EventType.Dungeon;
		}
		public static bool IsRestaurantEvent(uint eventID)
		{
			return GetEventType(eventID) == MinoType.EventType.Restaurant;
		}


		/// <summary>
		/// Like every getter below, the dictionary indexer throws KeyNotFoundException for an ID
		/// that was not loaded.
		/// </summary>
		public static string GetName(uint eventID)
		{
			return _datas[new ValueUInt(eventID)]._name;
		}

		public static MinoType.EventType GetEventType(uint eventID)
		{
			return _datas[new ValueUInt(eventID)]._eventType;
		}

		public static uint GetAreaID(uint eventID)
		{
			return _datas[new ValueUInt(eventID)]._areaID.value;
		}

		public static uint GetEventCounterID(uint eventID)
		{
			return _datas[new ValueUInt(eventID)]._eventCounterID.value;
		}

		public static uint GetEventReachScoreID(uint eventID)
		{
			return _datas[new ValueUInt(eventID)]._eventReachScoreID.value;
		}

		public static uint GetEventCompetitionScoreID(uint eventID)
		{
			return _datas[new ValueUInt(eventID)]._eventCompetitionScoreID.value;
		}

		public static DateTime GetStartTime(uint eventID)
		{
			return _datas[new ValueUInt(eventID)]._startTime;
		}

		public static DateTime GetEndTime(uint eventID)
		{
			return _datas[new ValueUInt(eventID)]._endTime;
		}

		public static DateTime GetCookStartTime(uint eventID)
		{
			return _datas[new ValueUInt(eventID)]._cookStartTime;
		}

		public static DateTime GetCookEndTime(uint eventID)
		{
			return _datas[new ValueUInt(eventID)]._cookEndTime;
		}

		public static int GetBannerViewPriority(uint eventID)
		{
			return _datas[new ValueUInt(eventID)]._bannerViewPriority.value;
		}

		public static int GetObjectTargetIDNum(uint eventID)
		{
			return _datas[new ValueUInt(eventID)]._objectTargetVariantIDs.Count;
		}

		public static uint GetObjectTargetID(uint eventID, int objectTargetIndex)
		{
			return _datas[new ValueUInt(eventID)]._objectTargetVariantIDs[objectTargetIndex].value;
		}


		public static void Initialize(bool reload = false)
		{
			if(reload)
			{
				_datas.Clear();
			}
			else if(_initialize)
			{
				return;
			}
			Debug.Log("Table.EventTable.Initialize()");

			string path = "Assets/Resources/_Crypt/Table";
			string name = "_Crypt/Table/" + "EventTable";

			string assetName;
			UnityEngine.TextAsset data = Game.Utility.Asset.Load<UnityEngine.TextAsset>(path, name, ".csv", out assetName);
			if(data == null)
			{
				Evlalin.Debug.LogFormat("<color=red>[Table.EventTable] ERROR! Failure Asset Load.</color>");
				return;
			}

			string[][] datas = CSV.ReadCSV(data);
			// Row 0 holds only the version in its first cell; data rows start at index 1.
			Evlalin.Debug.LogFormat("-> ver.{0}", datas[0][0]);

			for(int datasIndex = 1; datasIndex < datas.Length; datasIndex++)
			{
				ValueUInt eventID = new ValueUInt();
				EventData eventData = new EventData();
				int idx = 0;

				// idx moves one column per field, so the parse order below must match the CSV
				// column order; a malformed number throws FormatException and a short row throws
				// IndexOutOfRangeException, each leaving _initialize false.
				eventID.value = uint.Parse(datas[datasIndex][idx]); idx++;
				eventData._name = datas[datasIndex][idx]; idx++;

				eventData._eventType = MinoType.ConvertEventType.Convert(int.Parse(datas[datasIndex][idx])); idx++;

				eventData._areaID.value = uint.Parse(datas[datasIndex][idx]); idx++;
				eventData._eventCounterID.value = uint.Parse(datas[datasIndex][idx]); idx++;
				eventData._eventReachScoreID.value = uint.Parse(datas[datasIndex][idx]); idx++;
				eventData._eventCompetitionScoreID.value = uint.Parse(datas[datasIndex][idx]); idx++;

				// 日時
				eventData._startTime = DateTime.Parse(datas[datasIndex][idx], System.Globalization.CultureInfo.InvariantCulture); idx++;
				// Times are parsed in the invariant culture and kept without time zone conversion,
				// so nowTime must be on the same clock as the table.
				eventData._endTime = DateTime.Parse(datas[datasIndex][idx], System.Globalization.CultureInfo.InvariantCulture); idx++;
				// The literal cell "0" means no cook time and stores default(DateTime), which
				// IsCanCookEvent treats as having no cooking window.
				if(datas[datasIndex][idx] != "0") {
					eventData._cookStartTime = DateTime.Parse(datas[datasIndex][idx], System.Globalization.CultureInfo.InvariantCulture); idx++;
				} else {
					eventData._cookStartTime = default(DateTime); idx++;
				}
				if(datas[datasIndex][idx] != "0") {
					eventData._cookEndTime = DateTime.Parse(datas[datasIndex][idx], System.Globalization.CultureInfo.InvariantCulture); idx++;
				} else {
					eventData._cookEndTime = default(DateTime); idx++;
				}

				// BannerViewPriority
				eventData._bannerViewPriority.value = int.Parse(datas[datasIndex][idx]); idx++;

				// オブジェクトの指定
				eventData._objectTargetVariantIDs = new List<ValueUInt>();
				for(int objectTargetIndex = 0; objectTargetIndex < objectTargetVariantIDNum; objectTargetIndex++)
				{
					uint objectTargetID = uint.Parse(datas[datasIndex][idx]); idx++;
					// Columns holding Defines.InvalidID are dropped, so GetObjectTargetIDNum
					// counts only real targets and GetObjectTargetID indexes this compacted list.
					if(objectTargetID != Defines.InvalidID)
					{
						eventData._objectTargetVariantIDs.Add(new ValueUInt(objectTargetID));
					}
				}


				// A repeated event ID makes Add throw, stopping the load with earlier rows already
				// stored.
				_datas.Add(eventID, eventData);
			}



			_initialize = true;
		}
	}
}
