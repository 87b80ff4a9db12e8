/*
 * Loads monster records from a CSV text asset into a static dictionary keyed by monster ID and
 * answers lookups on them. Initialize must run first, because each getter indexes the dictionary
 * directly and throws for an ID that was not loaded. Each row is parsed with one column cursor,
 * which is passed by ref into ReadParameter, so the order of reads fixes the layout. Level
 * parameters are stored as a level 1 base and a per-level rise, separately for the normal and boss
 * forms, and CalcParameter works them out on request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Game;
using Game.Utility;
using Evlalin;
using Debug = Evlalin.Debug;

namespace Table
{
	/// <summary>
	/// Static lookup of monsters: names, graphics, parameters by level, element resistances, drops,
	/// auto skills and the AI routines, loaded once from a CSV table.
	/// </summary>
	public class MonsterTable
	{
		/// <summary>
		/// Slot counts fix the CSV column layout of a row: 13 header columns, the parameter
		/// columns, 7 element resistances, 3 drop ingredients, 3 rewards, 3 auto skills, then the
		/// AI (reset condition and 5 routines of 4 actions of 2 + 4 columns).
		/// </summary>
		public const int dropIngredientNum = 3;
		public const int rewardInfoNum = 3;
		public const int autoSkillNum = 3;
		public const int routineInfoNum = 5;
		public const int actionInfoNum = 4;
		public const int selectConditionNum = 4;

		/// <summary>
		/// Values at level 1 and their rise per level.
		/// </summary>
		public class ParameterInfo
		{
			public ValueInt _HP;
			public ValueInt _attack;
		}

		public class IngredientInfo
		{
			public ValueUInt _ingredientID;
		}

		public class RewardInfo
		{
			public ValueUInt _rewardID;
		}

		/// <summary>
		/// An AI action holds the monster skill, its select rate and selectConditionNum conditions
		/// converted from integer codes. Every action slot is kept as read, with no filtering by
		/// ID.
		/// </summary>
		public class ActionInfo
		{
			public ValueUInt _monsterSkillID;
			public ValueInt _selectRate;
			public MinoType.InterruptCondition[] _selectConditions;
		}

		public class RoutineInfo
		{
			public ActionInfo[] _actionInfos;
		}

		/// <summary>
		/// _routineInfos always has routineInfoNum routines of actionInfoNum actions each.
		/// _routineNum is read as a separate number, apart from that length.
		/// </summary>
		public class AIInfo
		{
			public MinoType.InterruptCondition _resetCondition;
			public ValueInt _routineNum;
			public RoutineInfo[] _routineInfos;
		}

		/// <summary>
		/// The lists of a loaded monster hold only IDs that are not the invalid ID. The element
		/// resistance array has one entry for each ElementType before Max.
		/// </summary>
		private class MonsterData
		{
			public string						_name;
			public string						_text;
			public ValueUInt					_monsterGraphicID;
			public MinoType.MonsterType			_monsterType;
			public MinoType.MonsterMimicryType	_monsterMimicryType;
			public ValueFloat					_critical;
			public bool							_hideIngredient;
			public string						_monsterSkillName;
			public string						_monsterSkillText;
			public ParameterInfo				_baseParameter;
			public ParameterInfo				_growParameter;
			public ParameterInfo				_bossBaseParameter;
			public ParameterInfo				_bossGrowParameter;
			public ValueFloat[]					_elementResistances;
			public List<IngredientInfo>			_ingredientInfos;
			public List<RewardInfo>				_rewardInfos;
			public List<ValueUInt>				_autoSkillIDs;
			public AIInfo						_aiInfo;
		}

		private static bool _initialize = false;
		private static Dictionary<ValueUInt, MonsterData> _datas = new Dictionary<ValueUInt, MonsterData>();

		/// <summary>
		/// Each getter builds a ValueUInt key from the ID, so a missing ID throws
		/// KeyNotFoundException instead of returning a default.
		/// </summary>
		public static string						GetName( uint monsterID )				{ return _datas[new ValueUInt( monsterID )]._name; }
		public static string						GetText( uint monsterID )				{ return _datas[new ValueUInt( monsterID )]._text; }
		public static uint							GetMonsterGraphicID( uint monsterID )	{ return _datas[new ValueUInt( monsterID )]._monsterGraphicID.value; }
		public static MinoType.MonsterType			GetMonsterType( uint monsterID )		{ return _datas[new ValueUInt( monsterID )]._monsterType; }
		public static MinoType.MonsterMimicryType	GetMonsterMimicryType( uint monsterID )	{ return _datas[new ValueUInt( monsterID )]._monsterMimicryType; }
		public static float							GetCritical( uint monsterID )			{ return _datas[new ValueUInt( monsterID )]._critical.value; }
		public static bool							IsHideIngredient( uint monsterID )		{ return _datas[new ValueUInt( monsterID )]._hideIngredient; }
		public static string						GetMonsterSkillName( uint monsterID )	{ return _datas[new ValueUInt( monsterID )]._monsterSkillName; }
		public static string						GetMonsterSkillText( uint monsterID )	{ return _datas[new ValueUInt( monsterID )]._monsterSkillText; }
		public static AIInfo						GetAIInfo( uint monsterID )				{ return _datas[new ValueUInt( monsterID )]._aiInfo; }

		/// <summary>
		/// The element type is used as an array index, so ElementType.Max, or any value outside 0
		/// to Max - 1, throws IndexOutOfRangeException.
		/// </summary>
		public static float GetElementResistance( uint monsterID, MinoType.ElementType elementType ) { return _datas[new ValueUInt( monsterID )]._elementResistances[(int)elementType].value; }

		public static int GetIngredientInfoNum( uint monsterID ) { return _datas[new ValueUInt( monsterID )]._ingredientInfos.Count; }
		/// <summary>
		/// This indexes the compacted list, so index runs up to GetIngredientInfoNum minus one, not
		/// up to dropIngredientNum.
		/// </summary>
		public static IngredientInfo GetIngredientInfo( uint monsterID, int index ) { return _datas[new ValueUInt( monsterID )]._ingredientInfos[index]; }

		public static int GetRewardInfoNum( uint monsterID ) { return _datas[new ValueUInt( monsterID )]._rewardInfos.Count; }
		public static RewardInfo GetRewardInfo( uint monsterID, int index ) { return _datas[new ValueUInt( monsterID )]._rewardInfos[index]; }

		public static int GetMonsterAutoSkillNum( uint monsterID ) { return _datas[new ValueUInt( monsterID )]._autoSkillIDs.Count; }
		public static uint GetMonsterAutoSkillID( uint monsterID, int index ) { return _datas[new ValueUInt( monsterID )]._autoSkillIDs[index].value; }

		/// <summary>
		/// Copies the compacted ingredient IDs into a new array, so changing the array does not
		/// touch the table. A monster with no drops gives an empty array.
		/// </summary>
		public static uint[] GetDropIngredientIDs( uint monsterID )
		{
			List<IngredientInfo> infos = _datas[new ValueUInt( monsterID )]._ingredientInfos;
			uint[] ids = new uint[infos.Count];
			for( int i = 0; i < infos.Count; i++ )
			{
				ids[i] = infos[i]._ingredientID.value;
			}
			return ids;
		}

		/// <summary>
		/// The parameters at a level: the level 1 value plus the rise for each level above 1.
		/// </summary>
		public static ParameterInfo GetParameterInfo( uint monsterID, int level )
		{
			MonsterData data = _datas[new ValueUInt( monsterID )];
			return CalcParameter( data._baseParameter, data._growParameter, level );
		}

		public static ParameterInfo GetBossParameterInfo( uint monsterID, int level )
		{
			MonsterData data = _datas[new ValueUInt( monsterID )];
			return CalcParameter( data._bossBaseParameter, data._bossGrowParameter, level );
		}

		private static ParameterInfo CalcParameter( ParameterInfo baseParameter, ParameterInfo growParameter, int level )
		{
			ParameterInfo info = new ParameterInfo();
			// For example, base HP 100 and a rise of 15 at level 5 give 100 + 15 * 4 = 160. Level
			// 1 gives the base, and a level of 0 or less subtracts the rise.
			info._HP.value = baseParameter._HP.value + growParameter._HP.value * ( level - 1 );
			info._attack.value = baseParameter._attack.value + growParameter._attack.value * ( level - 1 );
			return info;
		}

		/// <summary>
		/// The buffs of all the monster's auto skills, in slot order.
		/// </summary>
		public static List<CharaSkillTable.UseBuffData> GetBuffInfo( uint monsterID )
		{
			List<CharaSkillTable.UseBuffData> buffList = new List<CharaSkillTable.UseBuffData>();
			// The auto skill list holds only valid IDs, so no invalid ID is passed to
			// MonsterAutoSkillTable.
			for( int i = 0; i < GetMonsterAutoSkillNum( monsterID ); i++ )
			{
				buffList.AddRange( MonsterAutoSkillTable.GetBuffInfo( GetMonsterAutoSkillID( monsterID, i ) ) );
			}
			return buffList;
		}

		/// <summary>
		/// Reads HP and then attack from row at s and leaves s on the column after them. The four
		/// calls in Initialize take 8 columns in all.
		/// </summary>
		private static ParameterInfo ReadParameter( string[] row, ref int s )
		{
			ParameterInfo info = new ParameterInfo();
			info._HP.value		= int.Parse( row[s] );	s++;
			info._attack.value	= int.Parse( row[s] );	s++;
			return info;
		}

		public static void Initialize( bool reload = false )
		{
			// Without reload, a repeated call returns at once; with reload, the dictionary is
			// emptied and rebuilt. A failed asset load returns with _initialize unchanged, so a
			// later call without reload tries again.
			if( reload == true )
			{
				_datas.Clear();
			}
			else if( _initialize == true )
			{
				return;
			}

			Debug.Log( "Table.MonsterTable.Initialize()" );

			string fullpath;
			TextAsset text = Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/MonsterTable", ".csv", out fullpath );
			if( text == null )
			{
				Debug.LogFormat( "<color=red>[Table.MonsterTable] ERROR! Failure Asset Load.</color>" );
				return;
			}

			string[][] list = CSV.ReadCSV( text );

			Debug.LogFormat( "-> ver.{0}", new object[]{ list[0][0] } );

			// Row 0 holds the version and is skipped; each later row is one monster.
			for( int i = 1; i < list.Length; i++ )
			{
				ValueUInt _id = new ValueUInt();
				MonsterData _data = new MonsterData();
				// s is the column cursor. Every read moves it on by one column, so each field is
				// placed only by the order of the reads that follow.
				string[] row = list[i];
				int s = 0;

				_id.value						= UInt32.Parse( row[s] );										s++;
				_data._name						= row[s];														s++;
				_data._text						= row[s];														s++;
				_data._monsterGraphicID.value	= UInt32.Parse( row[s] );										s++;
				_data._monsterType				= MinoType.ConvertMonsterType.Convert( int.Parse( row[s] ) );	s++;
				_data._monsterMimicryType		= MinoType.ConvertMonsterMimicryType.Convert( int.Parse( row[s] ) );	s++;
				// Floats are parsed in invariant culture, so '.' is the decimal point on any
				// locale. The flag below is true only for the text "1".
				_data._critical.value			= float.Parse( row[s], System.Globalization.CultureInfo.InvariantCulture );										s++;
				_data._hideIngredient			= ( row[s] == "1" ) ? true : false;								s++;
				_data._monsterSkillName			= row[s];														s++;
				_data._monsterSkillText			= row[s];														s++;
				// The order matters: base, rise, boss base, then boss rise, with two columns each.
				_data._baseParameter			= ReadParameter( row, ref s );
				_data._growParameter			= ReadParameter( row, ref s );
				_data._bossBaseParameter		= ReadParameter( row, ref s );
				_data._bossGrowParameter		= ReadParameter( row, ref s );

				// There is one resistance for each element type, read in enum order, so adding an
				// ElementType before Max adds a column to every row.
				_data._elementResistances = new ValueFloat[(int)MinoType.ElementType.Max];
				for( int x = 0; x < (int)MinoType.ElementType.Max; x++ )
				{
					_data._elementResistances[x].value = float.Parse( row[s], System.Globalization.CultureInfo.InvariantCulture );
					s++;
				}

				// Slots holding the invalid ID are read and dropped, so the lists are compacted.
				_data._ingredientInfos = new List<IngredientInfo>();
				for( int x = 0; x < dropIngredientNum; x++ )
				{
					IngredientInfo info = new IngredientInfo();
					info._ingredientID.value = UInt32.Parse( row[s] );
					s++;
					if( info._ingredientID.value != Defines.InvalidID )
					{
						_data._ingredientInfos.Add( info );
					}
				}

				_data._rewardInfos = new List<RewardInfo>();
				for( int x = 0; x < rewardInfoNum; x++ )
				{
					RewardInfo info = new RewardInfo();
					info._rewardID.value = UInt32.Parse( row[s] );
					s++;
					if( info._rewardID.value != Defines.InvalidID )
					{
						_data._rewardInfos.Add( info );
					}
				}

				_data._autoSkillIDs = new List<ValueUInt>();
				for( int x = 0; x < autoSkillNum; x++ )
				{
					ValueUInt autoSkillID = new ValueUInt( UInt32.Parse( row[s] ) );
					s++;
					if( autoSkillID.value != Defines.InvalidID )
					{
						_data._autoSkillIDs.Add( autoSkillID );
					}
				}

				// All routine slots are kept; _routineNum says how many of them the AI goes round.
				_data._aiInfo = new AIInfo();
				_data._aiInfo._resetCondition = MinoType.ConvertInterruptCondition.Convert( int.Parse( row[s] ) );	s++;
				// _routineNum is stored as read; the loop below fills all routineInfoNum routines
				// whatever its value.
				_data._aiInfo._routineNum.value = int.Parse( row[s] );	s++;
				_data._aiInfo._routineInfos = new RoutineInfo[routineInfoNum];
				for( int r = 0; r < routineInfoNum; r++ )
				{
					RoutineInfo routineInfo = new RoutineInfo();
					routineInfo._actionInfos = new ActionInfo[actionInfoNum];
					for( int a = 0; a < actionInfoNum; a++ )
					{
						ActionInfo actionInfo = new ActionInfo();
						// Each action takes 2 + selectConditionNum columns: the skill ID, the
						// select rate, then the conditions. With these constants that is 6 columns
						// per action and 24 per routine, so the AI takes 120 columns after its two
						// header columns.
						actionInfo._monsterSkillID.value = UInt32.Parse( row[s] );	s++;
						actionInfo._selectRate.value = int.Parse( row[s] );			s++;
						actionInfo._selectConditions = new MinoType.InterruptCondition[selectConditionNum];
						for( int c = 0; c < selectConditionNum; c++ )
						{
							actionInfo._selectConditions[c] = MinoType.ConvertInterruptCondition.Convert( int.Parse( row[s] ) );
							s++;
						}
						routineInfo._actionInfos[a] = actionInfo;
					}
					_data._aiInfo._routineInfos[r] = routineInfo;
				}

				// Add throws on a duplicate monster ID.
				_datas.Add( _id, _data );
			}

			// This is set only once every row has been parsed. Any parse exception is thrown
			// before it, which leaves the flag false with the earlier rows already in the
			// dictionary.
			_initialize = true;
		}
	}
}
