/*
 * Loads a fixed-layout binary table of dungeon records into a static dictionary keyed by dungeon
 * ID and answers per-dungeon lookups from it. Initialize must run first: it reads a record count,
 * then for each record a run of scalar fields followed by fixed-size slot blocks, keeping only the
 * slots whose ID differs from Game.Defines.InvalidID. The getters index that dictionary directly,
 * and each list getter pairs a count method with an index method. GetFloorNum and GetIngredientIDs
 * combine these records with HierarchyTable, FloorTable and MonsterTable to walk a dungeon's
 * hierarchies, floors and monsters.
 */
namespace Table
{
	//======================================================================
	//Name:    DungeonTable
	//Summary: ダンジョンテーブル
	//======================================================================
	public class DungeonTable : TableBase
	{

		/// <summary>
		/// Holds one parsed record. Each list keeps only the valid slots in file order, so a gap
		/// shifts later entries down: mission slots [5, InvalidID, 7] become a list of two entries,
		/// and index 1 returns 7.
		/// </summary>
		private class DungeonData
		{
			public string                                _name;
			public Evlalin.ValueUInt                    _BGAreaID;
			public Evlalin.ValueUInt                    _nextDungeonID;
			public MinoType.DungeonType                  _dungeonType;
			public Evlalin.ValueInt                     _dungeonTypeParameter;
			public Evlalin.ValueInt                     _progressNumber;
			public Evlalin.ValueUInt                    _dungeonParamaterID;
			public Evlalin.ValueInt                     _monsterKillGold;
			public Evlalin.ValueInt                     _gold;
			public Evlalin.ValueInt                     _reaGold;
			public System.Collections.Generic.List<AppearEquipmentInfo>     _appearEquipmentInfos;
			public System.Collections.Generic.List<AppearCookwareInfo>      _appearCookwareInfos;
			public System.Collections.Generic.List<MissionInfo>             _missionInfos;
			public System.Collections.Generic.List<ClearRewardInfo>        _firstClearRewardInfos;
			public System.Collections.Generic.List<ClearRewardInfo>        _clearRewardInfos;
			public System.Collections.Generic.List<Evlalin.ValueUInt>      _hierarchyIDs;
		}

		public class AppearEquipmentInfo
		{
			public Evlalin.ValueUInt                    _equipmentID;
			public Evlalin.ValueInt                     _incidence;
		}

		public class AppearCookwareInfo
		{
			public Evlalin.ValueUInt                    _cookwareID;
			public Evlalin.ValueInt                     _incidence;
		}

		public class MissionInfo
		{
			public Evlalin.ValueUInt                    _missionID;
		}

		public class ClearRewardInfo
		{
			public Evlalin.ValueUInt                    _rewardID;
		}

		//出現する装備情報は10種
		private const int appearEquipmentInfoNum = 10;
		//出現する調理器具は10種
		private const int appearCookwareInfoNum = 10;
		//ミッション情報は3種
		private const int missionInfoNum = 3;
		//初回クリア特典は3種
		private const int firstClearRewardNum = 3;
		//クリア特典は3種
		private const int clearRewardNum = 3;
		//99階層
		private const int hierarchyNum = 99;

		/// <summary>
		/// Every getter reads this and only Initialize fills it. The ValueUInt key wraps the raw
		/// dungeon ID, and each getter builds a new key from its uint argument for the lookup.
		/// </summary>
		static System.Collections.Generic.Dictionary<Evlalin.ValueUInt, DungeonData>   _datas;

		/// <summary>
		/// Runs before the type is first used, so the dictionary exists and GetSize returns 0 even
		/// before Initialize is called.
		/// </summary>
		static DungeonTable()
		{
			_initialize = false;
			_datas = new System.Collections.Generic.Dictionary<Evlalin.ValueUInt, DungeonData>();
		}
		public DungeonTable()
		{

		}

		public static int GetSize()
		{
			return _datas.Count;
		}

		/// <summary>
		/// Copies the keys into a new array in the dictionary's enumeration order and returns the
		/// one at recordIndex, so each call costs time in proportion to the record count. Valid
		/// indexes run from 0 to GetSize() - 1, and any other index throws.
		/// </summary>
		public static uint GetID(uint recordIndex)
		{
			var array = new Evlalin.ValueUInt[GetSize()];
			int count = 0;
			foreach(Evlalin.ValueUInt key in _datas.Keys)
			{
				array[count] = key;
				++count;
			}
			return array[recordIndex].value;
		}

		//--------------------------------------------------
		//取得
		//--------------------------------------------------
		public static string GetName(uint dungeonID)
		{
			// Like every getter below, this throws KeyNotFoundException for an ID that Initialize
			// has not loaded, including any ID while the table is still empty.
			return _datas[new Evlalin.ValueUInt(dungeonID)]._name;
		}
		public static uint GetBGAreaID(uint dungeonID)
		{
			return _datas[new Evlalin.ValueUInt(dungeonID)]._BGAreaID.value;
		}

		public static uint GetNextDungeonID(uint dungeonID)
		{
			return _datas[new Evlalin.ValueUInt(dungeonID)]._nextDungeonID.value;
		}

		public static MinoType.DungeonType GetDungeonType(uint dungeonID)
		{
			return _datas[new Evlalin.ValueUInt(dungeonID)]._dungeonType;
		}

		public static int GetDungeonTypeParameter(uint dungeonID)
		{
			return _datas[new Evlalin.ValueUInt(dungeonID)]._dungeonTypeParameter.value;
		}

		public static int GetProgressNumber(uint dungeonID)
		{
			return _datas[new Evlalin.ValueUInt(dungeonID)]._progressNumber.value;
		}

		public static uint GetDungeonParamaterID(uint dungeonID)
		{
			return _datas[new Evlalin.ValueUInt(dungeonID)]._dungeonParamaterID.value;
		}

		public static int GetMonsterKillGold(uint dungeonID)
		{
			return _datas[new Evlalin.ValueUInt(dungeonID)]._monsterKillGold.value;
		}

		public static int GetGold(uint dungeonID)
		{
			return _datas[new Evlalin.ValueUInt(dungeonID)]._gold.value;
		}

		public static int GetReaGold(uint dungeonID)
		{
			return _datas[new Evlalin.ValueUInt(dungeonID)]._reaGold.value;
		}

		public static int GetAppearEquipmentInfoNum(uint dungeonID)
		{
			return _datas[new Evlalin.ValueUInt(dungeonID)]._appearEquipmentInfos.Count;
		}

		/// <summary>
		/// The index is a position in the compacted list, from 0 to GetAppearEquipmentInfoNum() -
		/// 1, not the slot number in the file. The returned object is the stored instance, so
		/// changes made to it show in later lookups.
		/// </summary>
		public static AppearEquipmentInfo GetAppearEquipmentInfo(uint dungeonID, int appearEquipmentInfoIndex)
		{
			return _datas[new Evlalin.ValueUInt(dungeonID)]._appearEquipmentInfos[appearEquipmentInfoIndex];
		}

		public static int GetAppearCookwareInfoNum(uint dungeonID)
		{
			return _datas[new Evlalin.ValueUInt(dungeonID)]._appearCookwareInfos.Count;
		}

		public static AppearCookwareInfo GetAppearCookwareInfo(uint dungeonID, int appearCookwareInfoIndex)
		{
			return _datas[new Evlalin.ValueUInt(dungeonID)]._appearCookwareInfos[appearCookwareInfoIndex];
		}

		public static int GetMissionNum(uint dungeonID)
		{
			return _datas[new Evlalin.ValueUInt(dungeonID)]._missionInfos.Count;
		}

		public static MissionInfo GetMissionInfo(uint dungeonID, int missionInfoIndex)
		{
			return _datas[new Evlalin.ValueUInt(dungeonID)]._missionInfos[missionInfoIndex];
		}

		public static int GetFirstClearRewardNum(uint dungeonID)
		{
			return _datas[new Evlalin.ValueUInt(dungeonID)]._firstClearRewardInfos.Count;
		}

		public static ClearRewardInfo GetFirstClearRewardInfo(uint dungeonID, int firstClearRewardIndex)
		{
			return _datas[new Evlalin.ValueUInt(dungeonID)]._firstClearRewardInfos[firstClearRewardIndex];
		}

		public static int GetClearRewardNum(uint dungeonID)
		{
			return _datas[new Evlalin.ValueUInt(dungeonID)]._clearRewardInfos.Count;
		}

		public static ClearRewardInfo GetClearRewardInfo(uint dungeonID, int clearRewardIndex)
		{
			return _datas[new Evlalin.ValueUInt(dungeonID)]._clearRewardInfos[clearRewardIndex];
		}

		public static int GetHierarchyNum(uint dungeonID)
		{
			return _datas[new Evlalin.ValueUInt(dungeonID)]._hierarchyIDs.Count;
		}

		/// <summary>
		/// Positions count only the valid hierarchy slots, so they run from 0 to at most 98.
		/// </summary>
		public static uint GetHierarchyID(uint dungeonID, int hierarchyIndex)
		{
			return _datas[new Evlalin.ValueUInt(dungeonID)]._hierarchyIDs[hierarchyIndex].value;
		}

		/// <summary>
		/// Adds up the floor counts that HierarchyTable reports for each of this dungeon's
		/// hierarchies. Two hierarchies with 3 and 5 floors give 8, and a dungeon with no valid
		/// hierarchy slots gives 0.
		/// </summary>
		public static int GetFloorNum(uint dungeonID)
		{
			int hierarchyNum = DungeonTable.GetHierarchyNum(dungeonID);
			int floorNum = 0;
			for(int i=0;i<hierarchyNum;i++)
			{
				var hierarchyID = DungeonTable.GetHierarchyID(dungeonID, i);
				floorNum += Table.HierarchyTable.GetFloorNum(hierarchyID);
			}
			return floorNum;
		}

		//素材IDのリストを返す
		public static uint[] GetIngredientIDs(uint dungeonID)
		{
			// Collects ingredient IDs from every floor of every hierarchy: each floor's listed
			// ingredients, then the drop lists of the monsters in its AppearMonster entries and
			// its AppearReaMonster entries, and the boss's drops when the floor has a boss. All of
			// these are looked up through FloorTable and MonsterTable.
			var list = new System.Collections.Generic.List<uint>();
			int hierarchyNum = DungeonTable.GetHierarchyNum(dungeonID);
			for(int ii=0;ii<hierarchyNum;ii++)
			{
				var hierarchyID = DungeonTable.GetHierarchyID(dungeonID, ii);
				int floorNum = Table.HierarchyTable.GetFloorNum(hierarchyID);
				for(int jj=0;jj<floorNum;jj++)
				{
					var floorID            = Table.HierarchyTable.GetFloorID(hierarchyID, jj);
					int appearIngredientInfoNum  = Table.FloorTable.GetAppearIngredientInfoNum (floorID);
					for(int kk=0;kk<appearIngredientInfoNum;kk++)
					{
						list.Add(Table.FloorTable.GetAppearIngredientInfo(floorID, kk)._ingredientID.value);
					}

					int appearMonsterInfoNum = Table.FloorTable.GetAppearMonsterInfoNum(floorID);
					for(int kk=0;kk<appearMonsterInfoNum;kk++)
					{
						list.AddRange(Table.MonsterTable.GetDropIngredientIDs(Table.FloorTable.GetAppearMonsterInfo(floorID, kk)._monsterID.value));
					}

					int appearReaMonsterInfoNum = Table.FloorTable.GetAppearReaMonsterInfoNum(floorID);
					for(int kk=0;kk<appearReaMonsterInfoNum;kk++)
					{
						list.AddRange(Table.MonsterTable.GetDropIngredientIDs(Table.FloorTable.GetAppearReaMonsterInfo(floorID, kk)._monsterID.value));
					}

					// The boss is read through a single info getter, and only when
					// GetIsAppearBossMonster reports one for the floor.
					if(Table.FloorTable.GetIsAppearBossMonster(floorID))
					{
						list.AddRange(Table.MonsterTable.GetDropIngredientIDs(Table.FloorTable.GetAppearBossMonsterInfo(floorID)._monsterID.value));
					}
				}
			}

			//重複削除して返す
			var	ary	= new System.Collections.ArrayList(list.Count);
			// Keeps the first occurrence of each ID in collection order, so [4, 2, 4, 9, 2] yields
			// [4, 2, 9]. ArrayList.Contains compares the boxed uints by value but scans the whole
			// list on every check, so the cost grows with the square of the ID count.
			foreach(var id in list)
			{
				if(!ary.Contains(id))
				{
					ary.Add(id);
				}
			}
			// Converts the ArrayList to a typed uint[]. A dungeon with no hierarchies, or whose
			// floors list nothing, gives an empty array.
			return	(uint[])ary.ToArray(typeof(uint));
		}
		//--------------------------------------------------
		//初期化
		//--------------------------------------------------
		public static void Initialize(bool reload = false)
		{
			// A reload empties the dictionary before reading, so the file replaces the old records
			// instead of colliding with their IDs in Add. If the load then fails, the table stays
			// empty.
			if(reload)
			{
				DungeonTable._datas.Clear();
			}
			else if(DungeonTable._datas.Count > 0)
			{
				// This table's own records are tested here, since the flag on TableBase can already
				// be true because a different table finished loading first.
				return;
			}

			// The two timed stages are logged as 【1】 for TableBase.Load and 【3】 for parsing the
			// records.
			var begin	= UnityEngine.Time.realtimeSinceStartup;

			// A null reader returns without setting TableBase._initialize. Because the check above
			// looks at the record count, the next call without reload tries to load again, and the
			// same happens after a file that holds zero records.
			System.IO.BinaryReader br = TableBase.Load("DungeonTable");
			if( br == null ) {
				return;
			}

			var end	= UnityEngine.Time.realtimeSinceStartup;
			Evlalin.Debug.Log("【1】 : "+(end-begin).ToString("0.00000"));

			begin	= UnityEngine.Time.realtimeSinceStartup;

			// The file is a record count followed by that many records, each read strictly in the
			// order below. Every slot is read even when it is empty, so that the next field starts
			// at the right position.
			int dataCount = br.ReadInt32();
			for(int i=0;i<dataCount;++i)
			{
				var	id					= new Evlalin.ValueUInt();
				var dungeonData	                = new DungeonData();

				id.value                       = br.ReadUInt32();
				// GetStringByBinary is called with 32 for the name. Every field after it is a
				// 4-byte value, which BinaryReader reads in little-endian order.
				dungeonData._name              = GetStringByBinary(br, 32);
				dungeonData._BGAreaID.value    = br.ReadUInt32();
				dungeonData._nextDungeonID.value = br.ReadUInt32();
				dungeonData._dungeonType       = MinoType.ConvertDungeonType.Convert(br.ReadInt32());
				dungeonData._dungeonTypeParameter.value = br.ReadInt32();
				dungeonData._progressNumber.value    = br.ReadInt32();
				dungeonData._dungeonParamaterID.value = br.ReadUInt32();
				dungeonData._monsterKillGold.value   = br.ReadInt32();
				dungeonData._gold.value              = br.ReadInt32();
				dungeonData._reaGold.value           = br.ReadInt32();

				//--------------------------------------------------
				//装備
				dungeonData._appearEquipmentInfos	= new System.Collections.Generic.List<AppearEquipmentInfo>();
				// Each of the 10 equipment slots is a uint ID followed by an int incidence, 8
				// bytes per slot, and the cookware block below has the same shape.
				for(int j = 0; j < appearEquipmentInfoNum; j++) {
					var equipmentID                 = br.ReadUInt32();
					var incidence                   = br.ReadInt32();
					// Empty slots are dropped here, so GetAppearEquipmentInfoNum ranges from 0 to
					// 10 and the valid entries keep their relative file order.
					if(equipmentID != Game.Defines.InvalidID)
					{
						AppearEquipmentInfo appearEquipmentInfo = new AppearEquipmentInfo();
						appearEquipmentInfo._equipmentID.value  = equipmentID;
						appearEquipmentInfo._incidence.value    = incidence;
						dungeonData._appearEquipmentInfos.Add(appearEquipmentInfo);
					}
				}

				//調理器具
				dungeonData._appearCookwareInfos	= new System.Collections.Generic.List<AppearCookwareInfo>();
				for(int j = 0; j < appearCookwareInfoNum; j++) {
					var cookwareID                  = br.ReadUInt32();
					var incidence                   = br.ReadInt32();
					if(cookwareID != Game.Defines.InvalidID)
					{
						AppearCookwareInfo appearCookwareInfo = new AppearCookwareInfo();
						appearCookwareInfo._cookwareID.value  = cookwareID;
						appearCookwareInfo._incidence.value    = incidence;
						dungeonData._appearCookwareInfos.Add(appearCookwareInfo);
					}
				}

				//ミッション
				dungeonData._missionInfos	        = new System.Collections.Generic.List<MissionInfo>();
				// The mission, first-clear reward and clear reward blocks are 3 uint IDs each and
				// are filtered the same way.
				for(int j = 0; j < missionInfoNum; j++) {
					var missionID                   = br.ReadUInt32();
					if(missionID != Game.Defines.InvalidID)
					{
						MissionInfo missionInfo = new MissionInfo();
						missionInfo._missionID.value  = missionID;
						dungeonData._missionInfos.Add(missionInfo);
					}
				}
				//初回クリア特典
				dungeonData._firstClearRewardInfos	    = new System.Collections.Generic.List<ClearRewardInfo>();
				for(int j = 0; j < firstClearRewardNum; j++) {
					var rewardID                    = br.ReadUInt32();
					if(rewardID != Game.Defines.InvalidID)
					{
						ClearRewardInfo clearRewardInfo = new ClearRewardInfo();
						clearRewardInfo._rewardID.value  = rewardID;
						dungeonData._firstClearRewardInfos.Add(clearRewardInfo);
					}
				}
				//クリア特典
				dungeonData._clearRewardInfos	        = new System.Collections.Generic.List<ClearRewardInfo>();
				for(int j = 0; j < clearRewardNum; j++) {
					var rewardID                    = br.ReadUInt32();
					if(rewardID != Game.Defines.InvalidID)
					{
						ClearRewardInfo clearRewardInfo = new ClearRewardInfo();
						clearRewardInfo._rewardID.value  = rewardID;
						dungeonData._clearRewardInfos.Add(clearRewardInfo);
					}
				}
				//--------------------------------------------------
				//階層
				dungeonData._hierarchyIDs	            = new System.Collections.Generic.List<Evlalin.ValueUInt>();
				// The last block holds 99 hierarchy IDs, and after it the next record begins. A
				// record is therefore 4 + 36 + 80 + 80 + 36 + 396 = 632 bytes plus the name.
				for(int j = 0; j < hierarchyNum; j++) {
					var hierarchyID                   = new Evlalin.ValueUInt(br.ReadUInt32());
					if(hierarchyID.value != Game.Defines.InvalidID)
					{
						dungeonData._hierarchyIDs.Add(hierarchyID);
					}
				}
				//--------------------------------------------------
				//終了
				//--------------------------------------------------
				_datas.Add(id, dungeonData);
			}

			end	= UnityEngine.Time.realtimeSinceStartup;
			Evlalin.Debug.Log("【3】 : "+(end-begin).ToString("0.00000"));

			// This is set only after every record has been added. A duplicate ID in the file makes
			// Dictionary.Add throw, which leaves the records read so far in place and this flag
			// untouched.
			TableBase._initialize = true;
		}

	}
}
