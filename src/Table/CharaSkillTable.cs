/*
 * Loads character skill records from a binary table into a static dictionary keyed by skill ID. It
 * then turns a skill's parameter values into formatted description text and buff lists. Initialize
 * must run before any getter, since every lookup indexes _datas and an unknown ID throws
 * KeyNotFoundException. Each skill has up to four parts of ten float parameters.
 * GetParameterValues flattens them into a 40-slot list that GetFormatText, the GetText methods and
 * GetBuffInfo all index as part times ten plus parameter. The GetText methods differ only in which
 * level, max level or soul boost count feeds the first, before and after value lists used for
 * coloring.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Evlalin;
using Game;
using MinoType;
using DungeonPlayScene;

namespace Table
{
	public class CharaSkillTable : TableBase
	{
		/// <summary>
		/// Number of part slots stored per record in the binary file; the flattened parameter list
		/// always has this many groups, even when a skill has fewer valid parts.
		/// </summary>
		public const int skillPartsInfoNum = 4;
		/// <summary>
		/// Parameters per part; with four parts this gives 40 slots, and part i, parameter j sits
		/// at slot i * 10 + j.
		/// </summary>
		public const int skillPartsParameterNum = 10;

		public const int chargeDenominatorMin = 1;

		/// <summary>
		/// Three values per parameter, read in this order from the table; _boostMax is also
		/// compared against the displayed value to pick the max color in GetFormatText.
		/// </summary>
		public class SkillPartsParameter
		{
			public ValueFloat _initial;
			public ValueFloat _levelMax;
			public ValueFloat _boostMax;
		}

		public class SkillPartsInfo
		{
			public ValueUInt _charaSkillPartsID;
			public SkillPartsParameter[] _skillPartsParameters;
		}

		/// <summary>
		/// One loaded record. _skillPartsInfos holds only parts whose ID is not Defines.InvalidID,
		/// in file order, so it may have fewer than four entries and later parts move down to fill
		/// gaps.
		/// </summary>
		private class CharaSkillData
		{
			public string _name;
			public ValueUInt _charaSkillCategoryID;
			public SkillGrowthType _skillGrowthType;
			public ValueInt _initialChargeDenominator;
			public ValueInt _levelupMinChargeDenominator;
			public ValueInt _powerupMinChargeDenominator;
			public string _text;
			public List<SkillPartsInfo> _skillPartsInfos;
		}

		/// <summary>
		/// One buff produced by GetBuffInfo: the buff ID and the single float parameter that goes
		/// with it.
		/// </summary>
		public class UseBuffData
		{
			public uint _buffID;
			public float _parameterValues;
		}


		/// <summary>
		/// Color code strings plus three indexes into _colorCodes: the default color for plain
		/// text, the color for changed parameters and the color for parameters that reached their
		/// boost maximum.
		/// </summary>
		public class TextColorData
		{
			public string[] _colorCodes;
			public int	_defaultColorCodeIndex;
			public int	_parameterColorCodeIndex;
			public int	_maxParameterColorCodeIndex;

			public TextColorData( string[] colorCodes, int defaultColorCodeIndex = 0, int parameterColorCodeIndex = 0, int maxParameterColorCodeIndex = 0 )
			{
				_colorCodes				= colorCodes;
				_defaultColorCodeIndex	= defaultColorCodeIndex;
				_parameterColorCodeIndex	= parameterColorCodeIndex;
				_maxParameterColorCodeIndex	= maxParameterColorCodeIndex;
			}
		}


		//============================================================
		// static public メソッド
		//============================================================
		public static int GetSize()
		{
			return _datas.Count;
		}

		/// <summary>
		/// Copies every key into an array in the dictionary's enumeration order and returns the one
		/// at recordIndex, so each call costs time linear in the table size; an index at or past
		/// GetSize() throws.
		/// </summary>
		public static uint GetID( uint recordIndex )
		{
			ValueUInt[] keys	= new ValueUInt[GetSize()];
			int			index	= 0;

			foreach( ValueUInt key in _datas.Keys )
			{
				keys[index]	= key;
				++index;
			}

			return keys[recordIndex].value;
		}

		public static string GetName( uint charaSkillID )
		{
			return _datas[new ValueUInt(charaSkillID)]._name;
		}

		public static uint GetCharaSkillCategoryID( uint charaSkillID )
		{
			return _datas[new ValueUInt(charaSkillID)]._charaSkillCategoryID.value;
		}

		public static SkillGrowthType GetSkillGrowthType( uint charaSkillID )
		{
			return _datas[new ValueUInt(charaSkillID)]._skillGrowthType;
		}

		public static int GetInitialChargeDenominator( uint charaSkillID )
		{
			return _datas[new ValueUInt(charaSkillID)]._initialChargeDenominator.value;
		}

		public static int GetLevelupMinChargeDenominator( uint charaSkillID )
		{
			return _datas[new ValueUInt(charaSkillID)]._levelupMinChargeDenominator.value;
		}

		public static int GetPowerupMinChargeDenominator( uint charaSkillID )
		{
			return _datas[new ValueUInt(charaSkillID)]._powerupMinChargeDenominator.value;
		}




		/// <summary>
		/// Passes the after list as both before and after, so no parameter gets the changed color;
		/// a value still gets the max color when boosting moved it away from its unboosted value
		/// and onto its _boostMax.
		/// </summary>
		public static string GetText( uint charaSkillID,
										int level, int maxLevel,
										int soulBoostNum,
										TextColorData textColorData = null, bool removeNLCode = false )
		{
			List<object>	firstValues		= GetParameterValues( charaSkillID, level, maxLevel, 0 );
			List<object>	afterValues		= GetParameterValues( charaSkillID, level, maxLevel, soulBoostNum );
			string			format			= GetFormatText( charaSkillID, afterValues, afterValues, firstValues, textColorData, removeNLCode );

			return string.Format( format, afterValues.ToArray() );
		}

		/// <summary>
		/// Colors a value as changed when it differs between the two soul boost counts, and as max
		/// when it differs from the unboosted value and equals _boostMax; the text always shows the
		/// after values.
		/// </summary>
		public static string GetTextSoulBoost( uint charaSkillID,
												int level, int maxLevel,
												int soulBoostNumAfter, int soulBoostNumBefore,
												TextColorData textColorData = null, bool removeNLCode = false )
		{
			List<object>	firstValues		= GetParameterValues( charaSkillID, level, maxLevel, 0 );
			List<object>	beforeValues	= GetParameterValues( charaSkillID, level, maxLevel, soulBoostNumBefore );
			List<object>	afterValues		= GetParameterValues( charaSkillID, level, maxLevel, soulBoostNumAfter );
			string 			format			= GetFormatText( charaSkillID, beforeValues, afterValues, firstValues, textColorData, removeNLCode );
			
			return string.Format( format, afterValues.ToArray() );
		}

		/// <summary>
		/// Compares the two levels at the same soul boost count; the before level serves both as
		/// the baseline for the max check and as the before list.
		/// </summary>
		public static string GetTextLevelup( uint charaSkillID,
											int levelAfter, int levelBefore,
											int maxLevel, int soulBoostNum,
											TextColorData textColorData = null, bool removeNLCode = false )
		{
			List<object>	firstValues		= GetParameterValues( charaSkillID, levelBefore, maxLevel, soulBoostNum );
			List<object>	afterValues		= GetParameterValues( charaSkillID, levelAfter, maxLevel, soulBoostNum );
			string 			format			= GetFormatText( charaSkillID, firstValues, afterValues, firstValues, textColorData, removeNLCode );
			
			return string.Format( format, afterValues.ToArray() );
		}

		/// <summary>
		/// Like GetTextLevelup, but the level stays fixed and the max level changes, so only values
		/// that depend on max level change color.
		/// </summary>
		public static string GetTextRelease( uint charaSkillID,
												int level,
												int maxLevelAfter, int maxLevelBefore,
												int soulBoostNum,
												TextColorData textColorData = null, bool removeNLCode = false )
		{
			List<object>	firstValues		= GetParameterValues( charaSkillID, level, maxLevelBefore, soulBoostNum );
			List<object>	afterValues		= GetParameterValues( charaSkillID, level, maxLevelAfter, soulBoostNum );
			string 			format			= GetFormatText( charaSkillID, firstValues, afterValues, firstValues, textColorData, removeNLCode );
			
			return string.Format( format, afterValues.ToArray() );
		}

		/// <summary>
		/// Builds a flat list of exactly 40 boxed floats. Each of the four slots holds the
		/// generator's values for a present part, or ten zeros when the slot is past the part count
		/// or the generator returns null. For example, a skill with one part yields its ten values
		/// followed by 30 zeros. The generator must return at least ten values for a present part,
		/// since indexes 0 to 9 are read.
		/// </summary>
		public static List<object> GetParameterValues( uint charaSkillID,
														int level, int maxLevel,
														int soulBoostNum )
		{
			List<object>	list		= new List<object>();
			int				partsNum	= GetSkillPartsNum( charaSkillID );

			for( int i=0; i<skillPartsInfoNum; ++i )
			{
				float[]	floats = null;
				
				if( i < partsNum )
				{
					SkillPartsInfo	info= GetSkillPartsInfo( charaSkillID, i );

					floats	= CharaSkillPartsGenerator.GetParameters( info._charaSkillPartsID.value, info._skillPartsParameters, level, maxLevel, soulBoostNum );
				}

				if( floats == null )
				{
					floats	= new float[skillPartsParameterNum];
				}

				for( int j=0; j<skillPartsParameterNum; ++j )
				{
					list.Add( floats[j] );
				}
			}

			return list;
		}

		/// <summary>
		/// スキルが使用を終了した時に使用するバフの情報を取得
		/// </summary>
		/// <param name="charaSkillID">Chara skill I.</param>
		/// <param name="level">Level.</param>
		/// <param name="maxLevel">Max level.</param>
		/// <param name="soulBoostNum">Soul boost number.</param>
		public static List<UseBuffData> GetBuffInfo( uint charaSkillID,
														int level, 
														int maxLevel,
														int soulBoostNum )
		{
			// The full 40-slot list is built once and then read by fixed index below.
			List<object>		parameterValues		= GetParameterValues( charaSkillID, level, maxLevel, soulBoostNum );
			List<UseBuffData>	buffInfos			= new List<UseBuffData>();
			int					skillPartsNum 		= GetSkillPartsNum(charaSkillID);

			//スキルパーツ分まわす
			for( int i=0; i<skillPartsNum; ++i )
			{
				SkillPartsInfo	skillPartsInfo	= GetSkillPartsInfo ( charaSkillID, i ) ;

				//スキルパーツが入っていたら
				if( skillPartsInfo._charaSkillPartsID.value != Defines.InvalidID )
				{
					//解錠(無敵もついている
					if( skillPartsInfo._charaSkillPartsID.value == 400065u )
					{
						//解錠なら
						if( (uint)((float)parameterValues[2]) != 0 )
						{
							// For this part ID, the buff ID and its parameter come from slots 2
							// and 3 of the flat list, and a second pair comes from slots 4 and 5;
							// a pair is skipped when its buff ID truncates to zero.
							UseBuffData	useBuffData	= new UseBuffData();
							useBuffData._buffID			= (uint)((float)parameterValues[2]);	//バフID
							useBuffData._parameterValues= (float)parameterValues[3];			//パラメータ
							buffInfos.Add( useBuffData );
						}

						//無敵なら
						if( (uint)((float)parameterValues[4]) != 0 )
						{
							UseBuffData	useBuffData	= new UseBuffData();
							useBuffData._buffID			= (uint)((float)parameterValues[4]);	//バフID
							useBuffData._parameterValues= (float)parameterValues[5];			//パラメータ
							buffInfos.Add( useBuffData );
						}
					}
					else
					{
						//パーツからバフ情報リストを取得
						uint[]			buffIDList	= CharaSkillPartsGenerator.GetSkillUseBuffData( skillPartsInfo._charaSkillPartsID.value );

						//バフリスト回す
						if( buffIDList != null )
						{
							// Every buff ID the generator lists for this part gets the same
							// parameter, the part's first value at slot i * 10; for example, the
							// third part (i = 2) reads slot 20.
							for( int k=0; k<buffIDList.Length; ++k )
							{
								UseBuffData	useBuffData	= new UseBuffData();
								useBuffData._buffID			= buffIDList[k];
								useBuffData._parameterValues= (float)parameterValues[i * skillPartsParameterNum];
								buffInfos.Add( useBuffData );
							}
						}
					}
				}
			}

			return buffInfos;
		}

		/// <summary>
		/// Builds the string.Format pattern from the skill's stored text. Placeholders written as
		/// [part-parameter], counted from one, become {index} into the flat list, so [2-3] becomes
		/// {12}. With color data, the whole text starts with the default color. Each replaced
		/// placeholder is wrapped in its chosen color and followed by the default color again.
		/// Markers for parts the skill lacks are still replaced and format to 0.
		/// </summary>
		private static string GetFormatText( uint charaSkillID,
												List<object> beforeValues, List<object> afterValues,
												List<object> firstValues,
												TextColorData textColorData = null, bool removeNLCode = false )
		{
			string format		= _datas[new ValueUInt(charaSkillID)]._text;

			// 文章全体のデフォルトカラーコードを挿入
			if( textColorData != null )
			{
				format	= textColorData._colorCodes[textColorData._defaultColorCodeIndex] + format;
			}

			// 改行コードが必要ないかどうか
			if( removeNLCode == true )
			{
				format	= format.Replace( "\n", string.Empty );
			}

			for( int i=0; i<skillPartsInfoNum; ++i )
			{
				SkillPartsInfo	skillPartsInfo	= null;
				if( i < GetSkillPartsNum(charaSkillID) )
				{
					skillPartsInfo	= GetSkillPartsInfo( charaSkillID, i );
				}

				for( int j=0; j<skillPartsParameterNum; ++j )
				{
					string	key			= "[" + (i + 1) + "-" + (j + 1) + "]";
					string	value		= "{" + (i * skillPartsParameterNum + j) + "}";
					object	firstValue	= firstValues[i * skillPartsParameterNum + j];
					object	beforeValue	= beforeValues[i * skillPartsParameterNum + j];
					object	afterValue	= afterValues[i * skillPartsParameterNum + j];
					// Stays a boxed int 0 when the slot has no part; a boxed int never Equals the
					// boxed float afterValue, so the max color cannot be chosen for such slots.
					object	maxValue	= 0;

					if( skillPartsInfo != null )
					{
						maxValue	= skillPartsInfo._skillPartsParameters[j]._boostMax.value;
					}

					if( textColorData != null )
					{
						// 最大値になったかどうかを調べる
						if( firstValue.Equals( afterValue) == false && maxValue.Equals( afterValue ) == true )
						{
							// The max check comes before the change check, so a value that moved
							// from its baseline and now equals _boostMax gets the max color even
							// when before and after are the same.
							format	= format.Replace( key, textColorData._colorCodes[textColorData._maxParameterColorCodeIndex] + value + textColorData._colorCodes[textColorData._defaultColorCodeIndex] );
						}
						// 変化がなかったかどうかを調べる
						else if( beforeValue.Equals( afterValue ) == true )
						{
							// Unchanged values are wrapped in the default color on both sides.
							format	= format.Replace( key, textColorData._colorCodes[textColorData._defaultColorCodeIndex] + value + textColorData._colorCodes[textColorData._defaultColorCodeIndex] );
						}
						else
						{
							format	= format.Replace( key, textColorData._colorCodes[textColorData._parameterColorCodeIndex] + value + textColorData._colorCodes[textColorData._defaultColorCodeIndex] );
						}
					}
					// 色指定なし
					else
					{
						// Without color data, the placeholder is replaced by the bare index.
						format	= format.Replace( key, value );
					}
				}
			}

			return format;
		}

		/// <summary>
		/// Counts only the valid parts kept by Initialize, from zero to four.
		/// </summary>
		public static int GetSkillPartsNum( uint charaSkillID )
		{
			return _datas[new ValueUInt(charaSkillID)]._skillPartsInfos.Count;
		}

		public static SkillPartsInfo GetSkillPartsInfo( uint charaSkillID, int partsIndex )
		{
			return _datas[new ValueUInt(charaSkillID)]._skillPartsInfos[partsIndex];
		}

		/// <summary>
		/// Reads the CharaSkillTable asset once; later calls return at once unless reload is true,
		/// which clears loaded records first. If Load returns null, the method returns before
		/// setting _initialize, so the next call tries again. Each record is read field by field in
		/// a fixed order, so any change to the file layout must be mirrored here.
		/// </summary>
		public static void Initialize( bool reload = false )
		{
			if( reload == true )
			{
				_datas.Clear();
			}
			else if( _initialize == true )
			{
				return;
			}

			float		time		= UnityEngine.Time.realtimeSinceStartup;
			BinaryReader	binaryReader= Load( "CharaSkillTable" );
			if( binaryReader == null ) return;
			time	= UnityEngine.Time.realtimeSinceStartup - time;
			Debug.Log("【1】 : " + time.ToString("0.00000") );

			time	= UnityEngine.Time.realtimeSinceStartup;

			int	recordNum	= binaryReader.ReadInt32();
			for( int i=0; i<recordNum; ++i )
			{
				ValueUInt			key				= new ValueUInt();
				CharaSkillData		charaSkillData	= new CharaSkillData();

				// Record layout: key, name (size 32), category ID, growth type, three charge
				// denominators, text (size 256), then four parts.
				key.value						= binaryReader.ReadUInt32();
				charaSkillData._name			= GetStringByBinary( binaryReader, 32 );
				charaSkillData._charaSkillCategoryID.value
												= binaryReader.ReadUInt32();
				charaSkillData._skillGrowthType	= ConvertSkillGrowthType.Convert( binaryReader.ReadInt32() );
				charaSkillData._initialChargeDenominator.value
												= binaryReader.ReadInt32();
				charaSkillData._levelupMinChargeDenominator.value
												= binaryReader.ReadInt32();
				charaSkillData._powerupMinChargeDenominator.value
												= binaryReader.ReadInt32();
				charaSkillData._text			= GetStringByBinary( binaryReader, 256 );
				charaSkillData._skillPartsInfos	= new List<SkillPartsInfo>();
				// All four part slots are read even when unused, which keeps the reader aligned
				// with the next record. Each part is an ID followed by ten triples of initial,
				// level max and boost max.
				for( int j=0; j<skillPartsInfoNum; ++j )
				{
					SkillPartsInfo	skillPartsInfo	= new SkillPartsInfo();

					skillPartsInfo._charaSkillPartsID.value
													= binaryReader.ReadUInt32();
					skillPartsInfo._skillPartsParameters
													= new SkillPartsParameter[skillPartsParameterNum];
					for( int k=0; k<skillPartsParameterNum; ++k )
					{
						skillPartsInfo._skillPartsParameters[k]			= new SkillPartsParameter();
						skillPartsInfo._skillPartsParameters[k]._initial.value
																		= binaryReader.ReadSingle();
						skillPartsInfo._skillPartsParameters[k]._levelMax.value
																		= binaryReader.ReadSingle();
						skillPartsInfo._skillPartsParameters[k]._boostMax.value
																		= binaryReader.ReadSingle();
					}

					// Parts with an invalid ID are skipped, which shifts later valid parts to
					// lower indexes, so [2-x] in the text refers to the second kept part.
					if( skillPartsInfo._charaSkillPartsID.value != Defines.InvalidID )
					{
						charaSkillData._skillPartsInfos.Add( skillPartsInfo );
					}
				}

				// Dictionary.Add throws on a duplicate key, which stops loading midway with
				// _initialize still false.
				_datas.Add( key, charaSkillData );
			}

			time	= UnityEngine.Time.realtimeSinceStartup - time;
			Debug.Log("【3】 : " + time.ToString("0.00000") );

			_initialize	= true;
		}

	//============================================================
	// 静的メソッド
	//============================================================
		static CharaSkillTable()
		{
			_initialize	= false;
			_datas		= new Dictionary<ValueUInt, CharaSkillData>();
		}

	//============================================================
	// 静的メンバ
	//============================================================
		private static Dictionary<ValueUInt, CharaSkillData> _datas;
	}
}
