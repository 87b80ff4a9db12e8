/*
 * Loads monument rows from a CSV text asset into a static dictionary keyed by monument ID, and
 * answers per-monument lookups from it. Initialize must run before any getter, and the getters
 * index the dictionary directly, so an unknown ID throws KeyNotFoundException. Each row holds a
 * name, graphic ID, text, place and merit kinds, and up to four auto-skill IDs. GetBuffInfo
 * reaches MonsterAutoSkillTable through those skill IDs.
 */
using UnityEngine;
using System.Collections.Generic;
using MinoType;
using Evlalin;
using Table;
using Game;
using Game.Utility;
using Ionic.Zip;
using LitJson;
using Debug = Evlalin.Debug;

namespace Table
{
	public class MonumentTable : TableBase {

		/// <summary>
		/// Fixed number of auto-skill columns read from every CSV row, whether or not they hold
		/// valid IDs.
		/// </summary>
		public const int monsterAutoSkillNum = 4;

		//------------------------------------------------------------
		private class MonumentData
		{
			public ValueUInt _monumentGraphicID;
			public string _name;
			public string _text;
			public MonumentPlaceType _monumentPlaceType;
			public MonumentMeritType _monumentMeritType;
			/// <summary>
			/// Holds only the skill columns whose ID differs from Defines.InvalidID, so its count
			/// can be below monsterAutoSkillNum.
			/// </summary>
			public List<ValueUInt> _monsterAutoSkillIDs;
		}
		
		//------------------------------------------------------------
		private static Dictionary<ValueUInt,MonumentData> _datas;
		/// <summary>
		/// Starts with an empty table and the loaded flag cleared, so the first Initialize call
		/// does the load.
		/// </summary>
		static MonumentTable()
		{
			_initialize = false;
			
			_datas = new Dictionary<ValueUInt,MonumentData>();
		}
		
		//------------------------------------------------------------
		public static int GetSize()
		{
			return _datas.Count;
		}

		//------------------------------------------------------------
		public static uint GetID(uint recordIndex)
		{
			// Copies the keys into an array in the dictionary's enumeration order, then picks the
			// one at recordIndex; an index at or beyond GetSize() throws IndexOutOfRangeException.
			ValueUInt[] tempKey = new ValueUInt[GetSize()];
			int temp = 0;
			foreach (ValueUInt key in _datas.Keys)
			{
				tempKey[temp] = key;
				++temp;
			}
			
			return tempKey[recordIndex].value;
		}
		
		//------------------------------------------------------------
		public static string GetName(uint monumentID)
		{
			return _datas[new ValueUInt(monumentID)]._name;
		}

		//------------------------------------------------------------
		public static uint GetMonumentGraphicID(uint monumentID)
		{
			return _datas[new ValueUInt(monumentID)]._monumentGraphicID.value;
		}
		
		//------------------------------------------------------------
		public static string GetText(uint monumentID)
		{
			return _datas[new ValueUInt(monumentID)]._text;
		}

		//------------------------------------------------------------
		public static MonumentPlaceType GetMonumentPlaceType(uint monumentID)
		{
			return _datas[new ValueUInt(monumentID)]._monumentPlaceType;
		}

		//------------------------------------------------------------
		public static MonumentMeritType GetMonumentMeritType(uint monumentID)
		{
			return _datas[new ValueUInt(monumentID)]._monumentMeritType;
		}
		
		//------------------------------------------------------------
		public static int GetMonsterAutoSkillNum(uint monumentID)
		{
			return _datas[new ValueUInt(monumentID)]._monsterAutoSkillIDs.Count;
		}
		
		//------------------------------------------------------------
		public static uint GetMonsterAutoSkillID(uint monumentID, int autoSkillIndex)
		{
			// autoSkillIndex must lie from 0 to GetMonsterAutoSkillNum(monumentID) minus 1.
			return _datas[new ValueUInt(monumentID)]._monsterAutoSkillIDs[autoSkillIndex].value;
		}
		
		//------------------------------------------------------------
		public static List<CharaSkillTable.UseBuffData> GetBuffInfo(uint monumentID)
		{
			List<CharaSkillTable.UseBuffData> buffs = new List<CharaSkillTable.UseBuffData>();
			// Walks only the stored valid skills, appending each skill's buffs in order; a
			// monument with no valid skills yields an empty list.
			for(int i = 0 ; i < GetMonsterAutoSkillNum(monumentID) ; i++)
			{
				uint autoSkillID = GetMonsterAutoSkillID(monumentID,i);
				buffs.AddRange(MonsterAutoSkillTable.GetBuffInfo(autoSkillID));
			}
			return buffs;
		}
		
		//------------------------------------------------------------
		public static void Initialize(bool reload = false)
		{
			// With reload the old rows are dropped and the table is rebuilt; without it, any call
			// after a finished load returns at once.
			if(reload)
			{
				_datas.Clear();
			}
			else if(_initialize)
			{
				return;
			}
			
			Debug.Log("Table.MonumentTable.Initialize()");
			
			string assetpath;
			TextAsset textAsset = Asset.Load<TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/MonumentTable", ".csv" , out assetpath);
			// The loaded flag stays false here, so a later call tries the load again.
			if(textAsset == null)
			{
				Debug.LogFormat("<color=red>[Table.MonumentTable] ERROR! Failure Asset Load.</color>");
				return;
			}
			
			string[][] csvData = CSV.ReadCSV(textAsset);
			
			// バージョンログ
			Debug.LogFormat("-> ver.{0}", csvData[0][0]);
			
			// Row 0 holds only the version, so records start at row 1, with columns in fixed
			// order: ID, name, graphic ID, text, place type, merit type, then four skill IDs.
			for(int i = 1;i < csvData.Length;++i)
			{
				ValueUInt keyDataId = new ValueUInt();
				MonumentData data = new MonumentData();
				
				int col = 0;
				
				keyDataId.value = uint.Parse(csvData[i][col]);										++col;
				data._name = csvData[i][col];														++col;
				data._monumentGraphicID.value = uint.Parse(csvData[i][col]);						++col;
				data._text = csvData[i][col];														++col;
				data._monumentPlaceType = ConvertMonumentPlaceType.Convert(int.Parse(csvData[i][col])); 
																									++col;
				data._monumentMeritType = ConvertMonumentMeritType.Convert(int.Parse(csvData[i][col])); 
																									++col;
				
				data._monsterAutoSkillIDs = new List<ValueUInt>();
				for(int loop = 0 ; loop < monsterAutoSkillNum ; loop++)
				{
					ValueUInt monsterAutoSkillID = new ValueUInt();
					monsterAutoSkillID.value = uint.Parse(csvData[i][col]);							++col;
					// If two of the four skill columns are valid, the list holds just those two,
					// in column order, and the skill count is 2.
					if(monsterAutoSkillID.value != Defines.InvalidID)
					{
						data._monsterAutoSkillIDs.Add(monsterAutoSkillID);
					}
				}
				
				// A duplicate ID makes Add throw, leaving earlier rows loaded and the flag unset.
				_datas.Add(keyDataId, data);
			}
			
			_initialize = true;
		}
	}
}
