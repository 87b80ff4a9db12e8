/*
 * Loads per-floor spawn settings from the binary table asset "FloorTable" into a static dictionary
 * keyed by floor ID and answers lookups through static getters. Initialize must run before any
 * getter. It reads a record count and then fixed-size records, dropping empty spawn slots so each
 * list holds only entries with a valid ID. Every getter builds a ValueUInt from the ID and indexes
 * the dictionary, so an ID that is not in the table throws KeyNotFoundException. The class keeps
 * its own initialization flag, apart from the one in TableBase.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using Evlalin;
using Debug = Evlalin.Debug;

namespace Table
{
public class	FloorTable	: TableBase
{
	// ------------------------------------------------
	// データ構造体共通
	// ------------------------------------------------
	public const	int		appearMonsterInfoNum				= 10;
	public const	int		appearReaMonsterInfoNum				=  4;
	/// <summary>
	/// Refers to a constant declared below, which C# allows for constants, so item and ingredient
	/// records both read 4 slots.
	/// </summary>
	public const	int		appearItemInfoNum					= appearIngredientInfoNum;
	private const	int		appearIngredientInfoNum				=  4;

	// ------------------------------------------------
	// データ提供クラス
	// ------------------------------------------------
	public class AppearMonsterInfo
	{
		/// <summary>
		/// Read in the order monster ID, level, incidence; a slot whose ID equals InvalidID never
		/// reaches the floor's list.
		/// </summary>
		public ValueUInt	_monsterID;
		public ValueInt		_level;
		public ValueInt		_incidence;

		public AppearMonsterInfo()
		{
		}
	}
	/// <summary>
	/// Same three-value layout as AppearMonsterInfo, filled from the appearReaMonsterInfoNum slots
	/// that follow the regular monster slots.
	/// </summary>
	public class AppearReaMonsterInfo
	{
		public ValueUInt	_monsterID;
		public ValueInt		_level;
		public ValueInt		_incidence;

		public AppearReaMonsterInfo()
		{
		}
	}
	/// <summary>
	/// Exactly one per record and never filtered, so an InvalidID here is stored as read and
	/// GetIsAppearBossMonster reports the boss as absent.
	/// </summary>
	public class AppearBossMonsterInfo
	{
		public ValueUInt	_monsterID;
		public ValueInt		_level;
		public ValueInt		_incidence;

		public AppearBossMonsterInfo()
		{
		}
	}

	/// <summary>
	/// Read as item ID then incidence; empty slots are dropped like monster slots.
	/// </summary>
	public class AppearItemInfo
	{
		public ValueUInt	_itemID;
		public ValueInt		_incidence;
		public AppearItemInfo()
		{
		}
	}

	public class AppearIngredientInfo
	{
		public ValueUInt	_ingredientID;
		public ValueInt		_incidence;

		public AppearIngredientInfo()
		{
		}
	}

	// ------------------------------------------------
	// データ エントリー
	// ------------------------------------------------
	private class	FloorData
	{
		public ValueUInt		_fixedBlockPlaceID; 
		public ValueInt			_stairNum;
		public ValueInt			_returnCircleNum;

		public ValueInt			_appearMonsterMin;
		public ValueInt			_appearMonsterMax;
		/// <summary>
		/// These lists are compacted: they hold only valid slots in file order, so a list index is
		/// not a slot index.
		/// </summary>
		public List<AppearMonsterInfo>			_appearMonsterInfos;
		public List<AppearReaMonsterInfo>		_appearReaMonsterInfos;
		public AppearBossMonsterInfo			_appearBossMonsterInfo;
		public ValueInt							_appearItemMin;
		public ValueInt							_appearItemMax;
		public List<AppearItemInfo>				_appearItemInfos;
		public ValueInt							_appearIngredientMin;
		public ValueInt							_appearIngredientMax;
		public List<AppearIngredientInfo>		_appearIngredientInfos;
		public ValueInt							_appearGoldMin;
		public ValueInt							_appearGoldMax;
	}
	// ------------------------------------------------
	// メンバ変数
	// ------------------------------------------------
	static	Dictionary<ValueUInt, FloorData>	_datas;
	/// <summary>
	/// The new modifier hides TableBase._initialize, so this flag tracks FloorTable alone.
	/// </summary>
	private static new bool						_initialize;


	// ------------------------------------------------
	// メンバ関数
	// ------------------------------------------------
	public FloorTable()
	{
	}
	// ------------------------------------------------
	// 静的メンバ関数
	// ------------------------------------------------
	static FloorTable()
	{
		_initialize							= false;
		_datas								= new Dictionary<ValueUInt, FloorData>();
	}

	public static int GetSize()
	{
		return _datas.Count;
	}
	/// <summary>
	/// Copies every key into an array in dictionary enumeration order and returns the one at
	/// recordIndex, so valid indices run from 0 to GetSize()-1. Each call allocates and walks all
	/// keys, so visiting every index costs quadratic time. Example: with 3 floors, recordIndex 3
	/// throws IndexOutOfRangeException.
	/// </summary>
	public static uint GetID(uint recordIndex)
	{
		ValueUInt[] ids = new ValueUInt[GetSize()];

		int idx = 0;
		foreach( ValueUInt key in _datas.Keys )
		{
			ids[idx] = key;
			idx += 1;
		}

		return (ids[recordIndex].value);
	}

	public static uint GetFixedBlockPlaceID(uint floorID)
	{
		return (_datas[new ValueUInt(floorID)]._fixedBlockPlaceID.value);
	}
	public static int GetStairNum( uint floorID )
	{
		return (_datas[new ValueUInt(floorID)]._stairNum.value);
	}
	public static int GetReturnCircleNum( uint floorID )
	{
		return (_datas[new ValueUInt(floorID)]._returnCircleNum.value);
	}

	public static int GetAppearMonsterMin( uint floorID )
	{
		return (_datas[new ValueUInt(floorID)]._appearMonsterMin.value);

	}
	public static int GetAppearMonsterMax( uint floorID )
	{
		return (_datas[new ValueUInt(floorID)]._appearMonsterMax.value);

	}
	/// <summary>
	/// Count after filtering, from 0 to appearMonsterInfoNum. Example: if slots 0 and 2 are valid
	/// and slot 1 holds InvalidID, this returns 2, and index 1 yields the slot-2 entry.
	/// </summary>
	public static int GetAppearMonsterInfoNum( uint floorID )
	{
		return (_datas[new ValueUInt(floorID)]._appearMonsterInfos.Count);
	}
	/// <summary>
	/// Returns the stored object itself, so changes made by a caller alter the table until the next
	/// reload.
	/// </summary>
	public static AppearMonsterInfo GetAppearMonsterInfo( uint floorID, int appearMonsterInfoIndex )
	{
		return (_datas[new ValueUInt(floorID)]._appearMonsterInfos[appearMonsterInfoIndex]);
	}

	public static int GetAppearReaMonsterInfoNum( uint floorID )
	{
		return (_datas[new ValueUInt(floorID)]._appearReaMonsterInfos.Count);
	}
	public static AppearReaMonsterInfo GetAppearReaMonsterInfo( uint floorID, int appearReaMonsterIndex )
	{
		return (_datas[new ValueUInt(floorID)]._appearReaMonsterInfos[appearReaMonsterIndex]);
	}

	/// <summary>
	/// This is the only check of the boss slot against InvalidID. GetAppearBossMonsterInfo returns
	/// the entry either way, so call this first.
	/// </summary>
	public static bool GetIsAppearBossMonster( uint floorID )
	{
		return (_datas[new ValueUInt(floorID)]._appearBossMonsterInfo._monsterID.value != Game.Defines.InvalidID);
	}
	public static AppearBossMonsterInfo GetAppearBossMonsterInfo( uint floorID )
	{
		return (_datas[new ValueUInt(floorID)]._appearBossMonsterInfo);
	}

	public static int GetAppearItemMin( uint floorID )
	{
		return (_datas[new ValueUInt(floorID)]._appearItemMin.value);
	}
	public static int GetAppearItemMax( uint floorID )
	{
		return (_datas[new ValueUInt(floorID)]._appearItemMax.value);
	}
	public static int GetAppearItemNum( uint floorID )
	{
		return (_datas[new ValueUInt(floorID)]._appearItemInfos.Count);
	}
	public static AppearItemInfo GetAppearItemInfo( uint floorID, int appearItemInfoIndex )
	{
		return (_datas[new ValueUInt(floorID)]._appearItemInfos[appearItemInfoIndex]);
	}

	public static int GetAppearIngredientMin( uint floorID )
	{
		return (_datas[new ValueUInt(floorID)]._appearIngredientMin.value);
	}
	public static int GetAppearIngredientMax( uint floorID )
	{
		return (_datas[new ValueUInt(floorID)]._appearIngredientMax.value);
	}
	public static int GetAppearIngredientInfoNum( uint floorID )
	{
		return (_datas[new ValueUInt(floorID)]._appearIngredientInfos.Count);
	}
	public static AppearIngredientInfo GetAppearIngredientInfo( uint floorID, int appearIngredientInfoIndex )
	{
		return (_datas[new ValueUInt(floorID)]._appearIngredientInfos[appearIngredientInfoIndex]);
	}

	public static int GetAppearGoldMin( uint floorID )
	{
		return (_datas[new ValueUInt(floorID)]._appearGoldMin.value);
	}
	public static int GetAppearGoldMax( uint floorID )
	{
		return (_datas[new ValueUInt(floorID)]._appearGoldMax.value);
	}

	/// <summary>
	/// Without reload, a second call returns at once. With reload, the dictionary is emptied first
	/// and then refilled. The flag is set only after all records are read, so a missing asset or a
	/// read that throws leaves it false. After an exception, records added before it stay in the
	/// dictionary.
	/// </summary>
	public static void Initialize( bool reload = false )
	{
		// すでに初期化されていたら何もしない.
		if( reload )
		{
			// リロード.
			_datas.Clear();
		}
		else
		{
			if( FloorTable._initialize )
			{
				return;
			}
		}

		// Times the asset load and the parse separately; the two spans are logged in seconds as
		// 【1】 and 【3】.
		float timeRecorder = Time.realtimeSinceStartup;

		// 読み込んで解析
		BinaryReader	binaryReader	= TableBase.Load( "FloorTable" );
		// A null reader ends Initialize with the flag unchanged; after a reload the table then
		// stays empty.
		if (null == binaryReader)
		{
			return;
		}

		timeRecorder = Time.realtimeSinceStartup - timeRecorder;
		Debug.Log("【1】 : " + timeRecorder.ToString("0.00000"));


		timeRecorder = Time.realtimeSinceStartup;

		// オブジェクト化
		int size = binaryReader.ReadInt32();

		// Each record is read field by field in a fixed order: ID, fixed block place, stair and
		// return circle counts, monster min/max, 10 monster slots of 3 values, 4 rare slots of 3,
		// one boss of 3, item min/max, 4 item slots of 2, ingredient min/max, 4 ingredient slots of
		// 2, gold min/max. For example one record is 4 + 20 + 120 + 48 + 12 + 8 + 32 + 8 + 32 + 8 =
		// 292 bytes.
		for( int i = 0; i < size; ++i )
		{
			ValueUInt key;
			key					= new ValueUInt();
			FloorData	addData	= new FloorData();
			// BinaryReader reads little-endian values. If the data after the count is shorter than
			// size records of 292 bytes, the reader throws EndOfStreamException partway through.
			key.value						= binaryReader.ReadUInt32();
			// Fields must be read strictly in file order; swapping any two reads shifts every
			// later value.
			addData._fixedBlockPlaceID.value	= binaryReader.ReadUInt32();
			addData._stairNum.value				= binaryReader.ReadInt32();
			addData._returnCircleNum.value		= binaryReader.ReadInt32();
			addData._appearMonsterMin.value		= binaryReader.ReadInt32();
			addData._appearMonsterMax.value		= binaryReader.ReadInt32();

			//	モンスター出現情報一覧
			addData._appearMonsterInfos	= new List<AppearMonsterInfo>();
			// All appearMonsterInfoNum slots are read even when they are empty, which keeps the
			// reader aligned with the fixed record size; only the Add is conditional.
			for (int l = 0; l < appearMonsterInfoNum; l++)
			{

				AppearMonsterInfo appearMonsterInfo	= new AppearMonsterInfo();

				appearMonsterInfo._monsterID.value			= binaryReader.ReadUInt32();
				appearMonsterInfo._level.value				= binaryReader.ReadInt32();
				appearMonsterInfo._incidence.value			= binaryReader.ReadInt32();

				if( appearMonsterInfo._monsterID.value != Game.Defines.InvalidID )
				{
					addData._appearMonsterInfos.Add(appearMonsterInfo);
				}
			}

			//	エネミー出現情報一覧
			addData._appearReaMonsterInfos	= new List<AppearReaMonsterInfo>();
			for (int l = 0; l < appearReaMonsterInfoNum; l++)
			{
				AppearReaMonsterInfo	appearReaMonsterInfo	= new AppearReaMonsterInfo();
				appearReaMonsterInfo._monsterID.value			= binaryReader.ReadUInt32();
				appearReaMonsterInfo._level.value				= binaryReader.ReadInt32();
				appearReaMonsterInfo._incidence.value			= binaryReader.ReadInt32();

				if( appearReaMonsterInfo._monsterID.value != Game.Defines.InvalidID )
				{
					addData._appearReaMonsterInfos.Add(appearReaMonsterInfo);
				}
			}
			//	ボスモンスター出現情報
			addData._appearBossMonsterInfo		= new AppearBossMonsterInfo();
			// Read unconditionally, unlike the slot loops, so the boss entry exists for every
			// loaded floor.
			addData._appearBossMonsterInfo._monsterID.value			= binaryReader.ReadUInt32();
			addData._appearBossMonsterInfo._level.value				= binaryReader.ReadInt32();
			addData._appearBossMonsterInfo._incidence.value			= binaryReader.ReadInt32();

			//	アイテム出現情報一覧
			addData._appearItemMin.value		= binaryReader.ReadInt32();
			addData._appearItemMax.value		= binaryReader.ReadInt32();
			addData._appearItemInfos	= new List<AppearItemInfo>();
			// appearItemInfoNum equals appearIngredientInfoNum, so this loop reads 4 slots of two
			// values each.
			for (int l = 0; l < appearItemInfoNum; l++)
			{
				AppearItemInfo	appearItemInfo		= new AppearItemInfo();
				appearItemInfo._itemID.value		= binaryReader.ReadUInt32();
				appearItemInfo._incidence.value		= binaryReader.ReadInt32();

				if( appearItemInfo._itemID.value != Game.Defines.InvalidID )
				{
					addData._appearItemInfos.Add(appearItemInfo);
				}
			}

			//	材料出現情報一覧
			addData._appearIngredientMin.value	= binaryReader.ReadInt32();
			addData._appearIngredientMax.value	= binaryReader.ReadInt32();
			addData._appearIngredientInfos	= new List<AppearIngredientInfo>();
			for (int l = 0; l < appearIngredientInfoNum; l++)
			{
				AppearIngredientInfo	appearIngredientInfo	= new AppearIngredientInfo();
				appearIngredientInfo._ingredientID.value		= binaryReader.ReadUInt32();
				appearIngredientInfo._incidence.value			= binaryReader.ReadInt32();

				if( appearIngredientInfo._ingredientID.value != Game.Defines.InvalidID )
				{
					addData._appearIngredientInfos.Add(appearIngredientInfo);
				}
			}
			// Gold min and max close the record; the next loop pass starts reading the next
			// record's ID.
			addData._appearGoldMin.value		= binaryReader.ReadInt32();
			addData._appearGoldMax.value		= binaryReader.ReadInt32();
			// Dictionary.Add throws ArgumentException if two records share an ID, which stops the
			// load before the flag is set.
			_datas.Add(key, addData);
		}

		timeRecorder = Time.realtimeSinceStartup - timeRecorder;
		Debug.Log("【3】 : " + timeRecorder.ToString("0.00000"));

		// Sets the flag of this class, which other TableBase tables do not share.
		FloorTable._initialize								= true;
	}
}
}
