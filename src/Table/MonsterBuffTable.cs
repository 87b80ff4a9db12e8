/*
 * Parses monster buff definitions from a CSV asset into a static dictionary keyed by ID and
 * exposes them through static getters. Initialize must run first, since the getters index the
 * dictionary and lists directly and throw on an unknown ID or an out-of-range index. Each row
 * holds fixed slots for three groups of interrupts and for buff parts. Slots with no timing or an
 * invalid part ID are parsed but not kept, so the returned counts can be below the constants.
 * Columns are read strictly in order through one running cursor.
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
	public class MonsterBuffTable
	{
		/// <summary>
		/// These counts set the column layout: 7 header columns, 3 × 4 × 6 = 72 interrupt columns
		/// and 4 × 21 = 84 buff-part columns, 163 per row in all.
		/// </summary>
		public const int interruptConditionNum = 4;
		public const int invokeInterruptInfoNum = 4;
		public const int endInterruptInfoNum = 4;
		public const int countDecInterruptInfoNum = 4;
		public const int BuffPartsInfoNum = 4;
		public const int buffPartsParameterNum = 10;

		public class InterruptInfo
		{
			public MinoType.InterruptSource _interruptSource;
			public MinoType.InterruptTiming _interruptTiming;
			public MinoType.InterruptCondition[] _interruptConditions;
		}

		/// <summary>
		/// _parameterFlag is true only when its column holds exactly "1".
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

		private class MonsterBuffData
		{
			public string						_name;
			public MinoType.BuffType			_buffType;
			public MinoType.BuffCategory		_buffCategory;
			public MinoType.BuffParameterType	_buffParameterType;
			public bool							_overlap;
			public string						_text;
			public List<InterruptInfo>			_invokeInterruptInfos;
			public List<InterruptInfo>			_endInterruptInfos;
			public List<InterruptInfo>			_countDecInterruptInfos;
			public List<BuffPartsInfo>			_buffPartsInfos;
		}

		private static bool _initialize = false;
		private static Dictionary<ValueUInt, MonsterBuffData> _datas = new Dictionary<ValueUInt, MonsterBuffData>();

		public static int GetSize()
		{
			return _datas.Count;
		}

		/// <summary>
		/// recordIndex must be below GetSize(), and the keys are copied in dictionary enumeration
		/// order on every call.
		/// </summary>
		public static UInt32 GetID( UInt32 recordIndex )
		{
			ValueUInt[] wkKeySet = new ValueUInt[GetSize()];
			int num = 0;
			foreach( ValueUInt key in _datas.Keys )
			{
				wkKeySet[num] = key;
				num++;
			}

			return wkKeySet[recordIndex].value;
		}

		public static string						GetName( uint monsterBuffID )				{ return _datas[new ValueUInt( monsterBuffID )]._name; }
		public static MinoType.BuffType				GetBuffType( uint monsterBuffID )			{ return _datas[new ValueUInt( monsterBuffID )]._buffType; }
		public static MinoType.BuffCategory			GetBuffCategory( uint monsterBuffID )		{ return _datas[new ValueUInt( monsterBuffID )]._buffCategory; }
		public static MinoType.BuffParameterType	GetBuffParameterType( uint monsterBuffID )	{ return _datas[new ValueUInt( monsterBuffID )]._buffParameterType; }
		public static bool							IsOverlap( uint monsterBuffID )				{ return _datas[new ValueUInt( monsterBuffID )]._overlap; }
		public static string						GetText( uint monsterBuffID )				{ return _datas[new ValueUInt( monsterBuffID )]._text; }

		public static int GetInvokeInterruptNum( uint monsterBuffID ) { return _datas[new ValueUInt( monsterBuffID )]._invokeInterruptInfos.Count; }
		public static InterruptInfo GetInvokeInterruptInfo( uint monsterBuffID, int interruptIndex ) { return _datas[new ValueUInt( monsterBuffID )]._invokeInterruptInfos[interruptIndex]; }
		
		public static int GetEndInterruptNum( uint monsterBuffID ) { return _datas[new ValueUInt( monsterBuffID )]._endInterruptInfos.Count; }
		public static InterruptInfo GetEndInterruptInfo( uint monsterBuffID, int interruptIndex ) { return _datas[new ValueUInt( monsterBuffID )]._endInterruptInfos[interruptIndex]; }
		
		public static int GetCountDecInterruptNum( uint monsterBuffID ) { return _datas[new ValueUInt( monsterBuffID )]._countDecInterruptInfos.Count; }
		public static InterruptInfo GetCountDecInterruptInfo( uint monsterBuffID, int interruptIndex ) { return _datas[new ValueUInt( monsterBuffID )]._countDecInterruptInfos[interruptIndex]; }

		public static int GetBuffPartsNum( uint monsterBuffID ) { return _datas[new ValueUInt( monsterBuffID )]._buffPartsInfos.Count; }
		public static BuffPartsInfo GetBuffPartsInfo( uint monsterBuffID, int buffPartsIndex ) { return _datas[new ValueUInt( monsterBuffID )]._buffPartsInfos[ buffPartsIndex ]; }

		/// <summary>
		/// Without reload, a repeat call returns at once; with reload, existing records are cleared
		/// before parsing. A failed asset load leaves the flag unset, and after a reload it also
		/// leaves the table empty.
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

			Debug.Log( "Table.MonsterBuffTable.Initialize()" );

			string fullpath;
			TextAsset text = Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/MonsterBuffTable", ".csv", out fullpath );
			if( text == null )
			{
				Debug.LogFormat( "<color=red>[Table.MonsterBuffTable] ERROR! Failure Asset Load.</color>" );
				return;
			}

			string[][] list = CSV.ReadCSV( text );

			// Row 0 carries only the version logged here, and data rows start at row 1.
			Debug.LogFormat( "-> ver.{0}", new object[]{ list[0][0] } );

			for( int i = 1; i < list.Length; i++ )
			{
				ValueUInt _id;
				_id = new ValueUInt();
				MonsterBuffData _data = new MonsterBuffData();

				// s is the column cursor and every read advances it, so adding or removing a
				// column shifts all later fields.
				int s = 0;

				_id.value					= UInt32.Parse( list[i][s] );							s++;
				_data._name					= list[i][s];											s++;
				_data._buffType				= MinoType.ConvertBuffType.Convert( int.Parse( list[i][s] ) );		s++;
				_data._buffCategory			= MinoType.ConvertBuffCategory.Convert( int.Parse( list[i][s] ) );	s++;
				_data._buffParameterType	= MinoType.ConvertBuffParameterType.Convert( int.Parse( list[i][s] ) );	s++;
				// Any text other than "1", including "true" or an empty cell, becomes false.
				_data._overlap				= ( list[i][s] == "1" ) ? true : false;					s++;
				_data._text					= list[i][s];											s++;

				_data._invokeInterruptInfos = new List<InterruptInfo>();
				// Each interrupt slot spans six columns: source, timing, then four conditions,
				// each parsed as an int and converted.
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

					// A None timing marks an empty slot. Its columns were already read, so the
					// cursor stays aligned.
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
				// Each buff-part slot is one ID column followed by ten value/flag column pairs, 21
				// columns in all.
				for( int x = 0; x < BuffPartsInfoNum; x++ )
				{
					BuffPartsInfo info = new BuffPartsInfo();
					info._monsterBuffPartsID.value = UInt32.Parse( list[i][s] );
					s++;
					info._parameters = new BuffPartsParameter[ buffPartsParameterNum ];
					for( int j=0; j<buffPartsParameterNum; j++ )
					{
						info._parameters[j] = new BuffPartsParameter();
						// InvariantCulture makes "0.5" parse the same way on devices whose locale
						// uses a comma as the decimal separator.
						info._parameters[j]._value.value = float.Parse( list[i][s], System.Globalization.CultureInfo.InvariantCulture );
						s++;
						info._parameters[j]._parameterFlag = ( list[i][s] == "1" ) ? true : false;
						s++;
					}

					// Unused slots carry the invalid ID and are dropped after their columns are
					// read.
					if( info._monsterBuffPartsID.value != Game.Defines.InvalidID )
					{
						_data._buffPartsInfos.Add( info );
					}
				}

				// A duplicate ID throws ArgumentException here, which leaves earlier rows loaded
				// and the flag unset. A malformed cell makes int.Parse or float.Parse throw
				// FormatException, with the same result.
				_datas.Add( _id, _data );
			}

			_initialize = true;
		}
	}
}
