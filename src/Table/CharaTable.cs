/*
 * Loads character records from a binary table into a static dictionary keyed by character ID, plus
 * a list of IDs in file order, and exposes one getter per field. Initialize must run first,
 * because every getter indexes the dictionary and throws KeyNotFoundException for an unknown ID.
 * GetID walks the ID list by load position, and IsLimitBrokeChara pairs it with GetSize to scan
 * every record. Both collections are filled and cleared together, so their counts match after a
 * full load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Evlalin;
using Game;
using MinoType;

namespace Table
{
	public class CharaTable : TableBase
	{
		/// <summary>
		/// Holds the three battle stats; one instance stores the initial values and another the
		/// maximum values.
		/// </summary>
		public class BattleParameter
		{
			public ValueInt	_maxHP		= new ValueInt();
			public ValueInt	_attack		= new ValueInt();
			public ValueInt	_deffence	= new ValueInt();
		}

		/// <summary>
		/// Cooking data per character; both arrays hold six entries after Initialize.
		/// </summary>
		public class CookParameter
		{
			public GoodNutrientType _goodNutrientType;
			public ValueInt			_originality;
			public ValueInt[]		_deftnesss;
			public ValueInt[]		_maxDeftnesss;
		}

		//============================================================
		// 定数
		//============================================================
		public const int	equipmentCategoryNum	= 2;

		//============================================================
		// static public メソッド
		//============================================================
		public static int GetSize()
		{
			return _datas.Count;
		}

		/// <summary>
		/// Indexes _IDs, which keeps file order, rather than the dictionary; recordIndex must be
		/// below GetSize().
		/// </summary>
		public static uint GetID( uint recordIndex )
		{
			return _IDs[(int)recordIndex].value;
		}

		public static uint GetUniqueCharaID( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._uniqueCharaID.value;
		}

		public static uint GetCharaGraphicID( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._charaGraphicID.value;
		}

		public static string GetName( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._name;
		}

		/// <summary>
		/// Returns the same string as GetName; no separate field is loaded for it.
		/// </summary>
		public static string GetKana( uint charaID )
		{
			return GetName( charaID );
		}

		public static string GetNickName( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._nickname;
		}

		public static CharaRarity GetCharaRarity( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._charaRarity;
		}

		public static int GetInitialLevel( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._initialLevel.value;
		}

		public static int GetMaxLevel( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._maxLevel.value;
		}

		public static CharaGrowthType GetCharaGrowthType( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._charaGrowthType;
		}

		public static int GetEquipmentCategoryNum( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._equipmentCategorys.Count;
		}

		public static EquipmentCategory GetEquipmentCategory( uint charaID, int equipmentIndex )
		{
			return _datas[new ValueUInt(charaID)]._equipmentCategorys[equipmentIndex];
		}

		public static string GetText( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._text;
		}

		public static string GetSex( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._sex;
		}

		public static string GetAge( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._age;
		}

		public static string GetBirthDay( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._birthday;
		}

		public static string GetBloodType( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._bloodType;
		}

		public static uint GetCharaCategoryID( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._charaCategoryID.value;
		}

		public static int GetAutoSkillSlotNum( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._autoSkillSlotNum.value;
		}

		public static int GetBuyPrice( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._buyPrice.value;
		}

		/// <summary>
		/// Returns the stored instance itself, so changes made by a caller affect every later
		/// lookup of this character.
		/// </summary>
		public static BattleParameter GetFirstBattleParameter( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._initialBattleParameter;
		}

		public static BattleParameter GetMaxBattleParameter( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._maxBattleParameter;
		}

		public static uint GetCharaSkillID( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._charaSkillID.value;
		}

		public static uint GetLimitBleakNextCharaID( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._limitBleakNextCharaID.value;
		}

		public static uint GetLimitBleakFoodID( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._limitBleakFoodID.value;
		}

		/// <summary>
		/// Also returns the stored instance, including its arrays, so callers share it with the
		/// table.
		/// </summary>
		public static CookParameter GetCookParameter( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._cookParameter;
		}

		/// <summary>
		/// A word field holding the text "0" marks the word as disabled; any other value counts as
		/// enabled.
		/// </summary>
		public static bool IsEnableWordGacha( uint charaID )
		{
			return GetWordGacha( charaID ) != "0";
		}

		public static bool IsEnableWordSkill( uint charaID )
		{
			return GetWordSkill( charaID ) != "0";
		}

		public static bool IsEnableWordCook( uint charaID )
		{
			return GetWordCook( charaID ) != "0";
		}

		public static string GetWordGacha( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._wordGacha;
		}

		/// <summary>
		/// Decides whether a voice exists by comparing the voice chara ID with Defines.InvalidID.
		/// </summary>
		public static bool IsExistVoiceGacha( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._voiceGachaCharaID.value != Defines.InvalidID;
		}

		public static uint GetVoiceGachaCharaID( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._voiceGachaCharaID.value;
		}

		public static string GetWordSkill( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._wordSkill;
		}

		public static bool IsExistVoiceSkill( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._voiceSkillCharaID.value != Defines.InvalidID;
		}

		public static uint GetVoiceSkillCharaID( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._voiceSkillCharaID.value;
		}

		public static string GetWordCook( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._wordCook;
		}

		public static bool IsExistVoiceCook( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._voiceCookCharaID.value != Defines.InvalidID;
		}

		public static uint GetVoiceCookCharaID( uint charaID )
		{
			return _datas[new ValueUInt(charaID)]._voiceCookCharaID.value;
		}

		/// <summary>
		/// 進化先に指定されているかどうか
		/// </summary>
		/// <param name="charaID">Chara I.</param>
		public static bool IsLimitBrokeChara( uint charaID )
		{
			for( int i=0; i<GetSize (); ++i )
			{
				if( GetLimitBleakNextCharaID( _IDs[i].value ) == charaID )
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Reads the CharaTable asset once unless reload is true, which first clears both the
		/// dictionary and the ID list. A null reader returns early without marking the table
		/// initialized, so a later call retries. Fields are read strictly in the file's order, so
		/// changing the layout means changing every later read.
		/// </summary>
		public static void Initialize( bool reload = false )
		{
			if( reload == true )
			{
				_datas.Clear();
				_IDs.Clear();
			}
			else if( _initialize == true )
			{
				return;
			}

			Debug.Log("Table.CharaTable.Initialize()");

			float			time		= UnityEngine.Time.realtimeSinceStartup;
			BinaryReader	binaryReader= Load( "CharaTable" );
			if( binaryReader == null ) return;
			time	= UnityEngine.Time.realtimeSinceStartup - time;
			Debug.Log("【1】 : " + time.ToString("0.00000") );

			time	= UnityEngine.Time.realtimeSinceStartup;

			int	recordNum	= binaryReader.ReadInt32();
			for( int i=0; i<recordNum; ++i )
			{
				ValueUInt	key		= new ValueUInt();
				CharaData	charaData	= new CharaData();

				// Layout: key, name (size 32), unique ID, graphic ID, nickname (size 32), rarity,
				// initial and max level, growth type, then two equipment category ints.
				key.value							= binaryReader.ReadUInt32();
				charaData._name						= GetStringByBinary( binaryReader, 32 );
				charaData._uniqueCharaID.value		= binaryReader.ReadUInt32();
				charaData._charaGraphicID.value		= binaryReader.ReadUInt32();
				charaData._nickname					= GetStringByBinary( binaryReader, 32 );
				charaData._charaRarity				= ConvertCharaRarity.Convert( binaryReader.ReadInt32() );
				charaData._initialLevel.value		= binaryReader.ReadInt32();
				charaData._maxLevel.value			= binaryReader.ReadInt32();
				charaData._charaGrowthType			= ConvertCharaGrowthType.Convert( binaryReader.ReadInt32() );
				charaData._equipmentCategorys		= new List<EquipmentCategory>();
				for( int j=0; j<equipmentCategoryNum; ++j )
				{
					// Both slots are always read to keep the reader aligned, even when a category
					// converts to None and is dropped.
					EquipmentCategory	equipmentCategory	= ConvertEquipmentCategory.Convert( binaryReader.ReadInt32() );
					if( equipmentCategory != EquipmentCategory.None )
					{
						charaData._equipmentCategorys.Add( equipmentCategory );
					}
				}
				// Then text (size 256), four profile strings of size 16, category ID, auto skill
				// slot count and buy price.
				charaData._text						= GetStringByBinary( binaryReader, 256 );
				charaData._sex						= GetStringByBinary( binaryReader, 16 );
				charaData._age						= GetStringByBinary( binaryReader, 16 );
				charaData._birthday					= GetStringByBinary( binaryReader, 16 );
				charaData._bloodType				= GetStringByBinary( binaryReader, 16 );
				charaData._charaCategoryID.value	= binaryReader.ReadUInt32();
				charaData._autoSkillSlotNum.value	= binaryReader.ReadInt32();
				charaData._buyPrice.value			= binaryReader.ReadInt32();

				// Initial and max battle parameters follow, each as maxHP, attack and defence in
				// that order.
				charaData._initialBattleParameter	= new BattleParameter();
				charaData._initialBattleParameter._maxHP.value
													= binaryReader.ReadInt32();
				charaData._initialBattleParameter._attack.value
													= binaryReader.ReadInt32();
				charaData._initialBattleParameter._deffence.value
													= binaryReader.ReadInt32();

				charaData._maxBattleParameter		= new BattleParameter();
				charaData._maxBattleParameter._maxHP.value
													= binaryReader.ReadInt32();
				charaData._maxBattleParameter._attack.value
													= binaryReader.ReadInt32();
				charaData._maxBattleParameter._deffence.value
													= binaryReader.ReadInt32();

				// Then skill ID, next chara ID and food ID, followed by the cooking block.
				charaData._charaSkillID.value		= binaryReader.ReadUInt32();
				charaData._limitBleakNextCharaID.value
													= binaryReader.ReadUInt32();
				charaData._limitBleakFoodID.value	= binaryReader.ReadUInt32();
				charaData._cookParameter			= new CookParameter();
				charaData._cookParameter._goodNutrientType
													= ConvertGoodNutrientType.Convert( binaryReader.ReadInt32() );
				charaData._cookParameter._originality.value
													= binaryReader.ReadInt32();
				// Six deftness values followed by six max values; the count is fixed here rather
				// than by a constant.
				charaData._cookParameter._deftnesss	= new ValueInt[6];
				for( int j=0; j<6; ++j )
				{
					charaData._cookParameter._deftnesss[j].value
													= binaryReader.ReadInt32();
				}
				charaData._cookParameter._maxDeftnesss
													= new ValueInt[6];
				for( int j=0; j<6; ++j )
				{
					charaData._cookParameter._maxDeftnesss[j].value
													= binaryReader.ReadInt32();
				}
				// Each of the three word strings (size 64) is followed by its voice chara ID.
				charaData._wordGacha				= GetStringByBinary( binaryReader, 64 );
				charaData._voiceGachaCharaID.value	= binaryReader.ReadUInt32();
				charaData._wordSkill				= GetStringByBinary( binaryReader, 64 );
				charaData._voiceSkillCharaID.value	= binaryReader.ReadUInt32();
				charaData._wordCook					= GetStringByBinary( binaryReader, 64 );
				charaData._voiceCookCharaID.value	= binaryReader.ReadUInt32();

				// Dictionary.Add throws on a duplicate ID before _IDs.Add runs, ending the load
				// with _initialize still false.
				_datas.Add( key, charaData );
				// Added right after the dictionary entry, so index i of _IDs always names a record
				// present in _datas.
				_IDs.Add( key );
			}

			time	= UnityEngine.Time.realtimeSinceStartup - time;
			Debug.Log("【3】 : " + time.ToString("0.00000") );

			_initialize	= true;
		}

	//============================================================
	// 静的メソッド
	//============================================================
		static CharaTable()
		{
			_initialize	= false;
			_datas		= new Dictionary<ValueUInt, CharaData>();
			_IDs		= new List<ValueUInt>();
		}

	//============================================================
	// 静的メンバ
	//============================================================
		private static Dictionary<ValueUInt, CharaData>	_datas;
		/// <summary>
		/// Keys in load order; GetID and IsLimitBrokeChara use this list instead of the
		/// dictionary's key order.
		/// </summary>
		private static List<ValueUInt>					_IDs;

		/// <summary>
		/// Per-character record built by Initialize; each field has a matching public getter.
		/// </summary>
		private class CharaData
		{
			public ValueUInt			_uniqueCharaID;
			public ValueUInt			_charaGraphicID;
			public string				_name;
			public string				_nickname;
			public CharaRarity			_charaRarity;
			public ValueInt				_initialLevel;
			public ValueInt				_maxLevel;
			public CharaGrowthType		_charaGrowthType;
			public List<EquipmentCategory>	_equipmentCategorys;
			public string				_text;
			public string				_sex;
			public string				_age;
			public string				_birthday;
			public string				_bloodType;
			public ValueUInt			_charaCategoryID;
			public ValueInt				_autoSkillSlotNum;
			public ValueInt				_buyPrice;
			public BattleParameter		_initialBattleParameter;
			public BattleParameter		_maxBattleParameter;
			public ValueUInt			_charaSkillID;
			public ValueUInt			_limitBleakNextCharaID;
			public ValueUInt			_limitBleakFoodID;
			public CookParameter		_cookParameter;
			public string				_wordGacha;
			public ValueUInt			_voiceGachaCharaID;
			public string				_wordSkill;
			public ValueUInt			_voiceSkillCharaID;
			public string				_wordCook;
			public ValueUInt			_voiceCookCharaID;
		}
	}
}
