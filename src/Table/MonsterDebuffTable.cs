/*
 * Loads monster debuffs from a CSV text asset into a static dictionary keyed by debuff ID and
 * answers lookups from it. Initialize must run before any getter. Every getter indexes the
 * dictionary directly, so an ID that was not loaded throws KeyNotFoundException. Each row is read
 * left to right with one running column index. Empty interrupt and buff part slots are dropped, so
 * the counts returned can be lower than the slot constants.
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
	/// Static lookup of monster debuffs with their names, parameter types, texts, interrupts and buff parts,
	/// loaded once from a CSV table: 4 header columns (ID, name, parameter type, text), three groups of 4 x 6
	/// interrupt columns (invoke, end, count down: source, timing, 4 conditions), then 4 x 21 buff
	/// part columns (part ID, then 10 parameters of value and flag).
	/// </summary>
	public class MonsterDebuffTable
	{
		/// <summary>
		/// These counts fix how many columns each row is read for. Changing one shifts every later
		/// column, so the CSV layout must change with it.
		/// </summary>
		public const int interruptConditionNum = 4;
		public const int invokeInterruptInfoNum = 4;
		public const int endInterruptInfoNum = 4;
		public const int countDecInterruptInfoNum = 4;
		public const int BuffPartsInfoNum = 4;
		public const int buffPartsParameterNum = 10;

		/// <summary>
		/// An interrupt slot holds its source, its timing and interruptConditionNum conditions,
		/// each converted from an integer code by the MinoType converters.
		/// </summary>
		public class InterruptInfo
		{
			public MinoType.InterruptSource _interruptSource;
			public MinoType.InterruptTiming _interruptTiming;
			public MinoType.InterruptCondition[] _interruptConditions;
		}

		/// <summary>
		/// A buff part parameter holds a number parsed in invariant culture and a flag that is true
		/// only for the text "1".
		/// </summary>
		public class BuffPartsParameter
		{
			public ValueFloat	_value;
			public bool			_parameterFlag;
		}

		public class BuffPartsInfo
		{
			public ValueUInt _monsterBuffPartsID;
			public BuffPartsParameter[] _parameters;
		}

		private class BuffData
		{
			public string						_name;
			public MinoType.BuffParameterType	_buffParameterType;
			public string						_text;
			public List<InterruptInfo>			_invokeInterruptInfos;
			public List<InterruptInfo>			_endInterruptInfos;
			public List<InterruptInfo>			_countDecInterruptInfos;
			public List<BuffPartsInfo>			_buffPartsInfos;
		}

		private static bool _initialize = false;
		/// <summary>
		/// The getters build a new ValueUInt from the uint for every lookup, so lookups depend on
		/// two ValueUInt with the same value being equal keys.
		/// </summary>
		private static Dictionary<ValueUInt, BuffData> _datas = new Dictionary<ValueUInt, BuffData>();

		public static string						GetName( uint monsterDebuffID )				{ return _datas[new ValueUInt( monsterDebuffID )]._name; }
		public static MinoType.BuffParameterType	GetBuffParameterType( uint monsterDebuffID )	{ return _datas[new ValueUInt( monsterDebuffID )]._buffParameterType; }
		public static string						GetText( uint monsterDebuffID )				{ return _datas[new ValueUInt( monsterDebuffID )]._text; }

		/// <summary>
		/// The interrupt getters index lists that hold only the slots whose timing is not None.
		/// interruptIndex therefore runs from 0 to the matching count minus one, not up to the slot
		/// constant.
		/// </summary>
		public static int GetInvokeInterruptInfoNum( uint monsterDebuffID ) { return _datas[new ValueUInt( monsterDebuffID )]._invokeInterruptInfos.Count; }
		public static InterruptInfo GetInvokeInterruptInfo( uint monsterDebuffID, int interruptIndex ) { return _datas[new ValueUInt( monsterDebuffID )]._invokeInterruptInfos[interruptIndex]; }

		public static int GetEndInterruptNum( uint monsterDebuffID ) { return _datas[new ValueUInt( monsterDebuffID )]._endInterruptInfos.Count; }
		public static InterruptInfo GetEndInterruptInfo( uint monsterDebuffID, int interruptIndex ) { return _datas[new ValueUInt( monsterDebuffID )]._endInterruptInfos[interruptIndex]; }

		public static int GetCountDecInterruptNum( uint monsterDebuffID ) { return _datas[new ValueUInt( monsterDebuffID )]._countDecInterruptInfos.Count; }
		public static InterruptInfo GetCountDecInterruptInfo( uint monsterDebuffID, int interruptIndex ) { return _datas[new ValueUInt( monsterDebuffID )]._countDecInterruptInfos[interruptIndex]; }

		public static int GetBuffPartsNum( uint monsterDebuffID ) { return _datas[new ValueUInt( monsterDebuffID )]._buffPartsInfos.Count; }
		public static BuffPartsInfo GetBuffPartsInfo( uint monsterDebuffID, int buffPartsIndex ) { return _datas[new ValueUInt( monsterDebuffID )]._buffPartsInfos[ buffPartsIndex ]; }

		/// <summary>
		/// Without reload, a second call returns at once; with reload, the dictionary is cleared
		/// and filled again. If the asset fails to load, the method returns with _initialize
		/// unchanged, so a later call tries again, and after a failed reload the table stays empty.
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

			Debug.Log( "Table.MonsterDebuffTable.Initialize()" );

			string fullpath;
			TextAsset text = Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/MonsterDebuffTable", ".csv", out fullpath );
			if( text == null )
			{
				Debug.LogFormat( "<color=red>[Table.MonsterDebuffTable] ERROR! Failure Asset Load.</color>" );
				return;
			}

			string[][] list = CSV.ReadCSV( text );

			// Row 0 holds only the version shown in this log line and is skipped by the loop
			// below.
			Debug.LogFormat( "-> ver.{0}", new object[]{ list[0][0] } );

			for( int i = 1; i < list.Length; i++ )
			{
				ValueUInt _id = new ValueUInt();
				BuffData _data = new BuffData();
				// s is the column cursor. Every field read moves it on by one, so a field is found
				// only by its place in the order of reads.
				int s = 0;

				_id.value					= UInt32.Parse( list[i][s] );							s++;
				_data._name					= list[i][s];											s++;
				_data._buffParameterType	= MinoType.ConvertBuffParameterType.Convert( int.Parse( list[i][s] ) );	s++;
				_data._text					= list[i][s];											s++;

				_data._invokeInterruptInfos = new List<InterruptInfo>();
				for( int x = 0; x < invokeInterruptInfoNum; x++ )
				{
					InterruptInfo info = new InterruptInfo();
					info._interruptSource = MinoType.ConvertInterruptSource.Convert( int.Parse( list[i][s] ) );
					s++;
					info._interruptTiming = MinoType.ConvertInterruptTiming.Convert( int.Parse( list[i][s] ) );
					s++;
					info._interruptConditions = new MinoType.InterruptCondition[ interruptConditionNum ];
					for( int r = 0; r < interruptConditionNum; r++ )
					{
						info._interruptConditions[r] = MinoType.ConvertInterruptCondition.Convert( int.Parse( list[i][s] ) );
						s++;
					}

					// A slot whose timing is None counts as empty. Its columns are still read so
					// that s stays aligned, but the slot is not kept.
					if( info._interruptTiming != MinoType.InterruptTiming.None )
					{
						_data._invokeInterruptInfos.Add( info );
					}
				}

				_data._endInterruptInfos = new List<InterruptInfo>();
				for( int x = 0; x < endInterruptInfoNum; x++ )
				{
					InterruptInfo info = new InterruptInfo();
					info._interruptSource = MinoType.ConvertInterruptSource.Convert( int.Parse( list[i][s] ) );
					s++;
					info._interruptTiming = MinoType.ConvertInterruptTiming.Convert( int.Parse( list[i][s] ) );
					s++;
					info._interruptConditions = new MinoType.InterruptCondition[ interruptConditionNum ];
					for( int r = 0; r < interruptConditionNum; r++ )
					{
						info._interruptConditions[r] = MinoType.ConvertInterruptCondition.Convert( int.Parse( list[i][s] ) );
						s++;
					}

					if( info._interruptTiming != MinoType.InterruptTiming.None )
					{
						_data._endInterruptInfos.Add( info );
					}
				}

				_data._countDecInterruptInfos = new List<InterruptInfo>();
				for( int x = 0; x < countDecInterruptInfoNum; x++ )
				{
					InterruptInfo info = new InterruptInfo();
					info._interruptSource = MinoType.ConvertInterruptSource.Convert( int.Parse( list[i][s] ) );
					s++;
					info._interruptTiming = MinoType.ConvertInterruptTiming.Convert( int.Parse( list[i][s] ) );
					s++;
					info._interruptConditions = new MinoType.InterruptCondition[ interruptConditionNum ];
					for( int r = 0; r < interruptConditionNum; r++ )
					{
						info._interruptConditions[r] = MinoType.ConvertInterruptCondition.Convert( int.Parse( list[i][s] ) );
						s++;
					}

					if( info._interruptTiming != MinoType.InterruptTiming.None )
					{
						_data._countDecInterruptInfos.Add( info );
					}
				}

				_data._buffPartsInfos = new List<BuffPartsInfo>();
				for( int x = 0; x < BuffPartsInfoNum; x++ )
				{
					BuffPartsInfo info = new BuffPartsInfo();
					info._monsterBuffPartsID.value = UInt32.Parse( list[i][s] );
					s++;
					info._parameters = new BuffPartsParameter[ buffPartsParameterNum ];
					for( int j=0; j<buffPartsParameterNum; j++ )
					{
						info._parameters[j] = new BuffPartsParameter();
						// Invariant culture keeps '.' as the decimal point whatever the device
						// locale is.
						info._parameters[j]._value.value = float.Parse( list[i][s], System.Globalization.CultureInfo.InvariantCulture );
						s++;
						info._parameters[j]._parameterFlag = ( list[i][s] == "1" ) ? true : false;
						s++;
					}

					// A part slot with the invalid ID is dropped only after all of its 21 columns
					// are read.
					if( info._monsterBuffPartsID.value != Game.Defines.InvalidID )
					{
						_data._buffPartsInfos.Add( info );
					}
				}

				// Add throws on a duplicate debuff ID, leaving _initialize false with the earlier
				// rows already in the dictionary.
				_datas.Add( _id, _data );
			}

			_initialize = true;
		}
	}
}
