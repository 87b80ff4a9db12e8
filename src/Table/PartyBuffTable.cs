/*
 * Loads the party buff CSV into a static dictionary keyed by buff ID and answers every lookup from
 * it. Initialize must run before any getter, and each getter indexes the dictionary directly, so
 * an ID that was never loaded throws KeyNotFoundException. Each row is read left to right with one
 * column cursor, so every field's position depends on the sizes of the groups before it. Interrupt
 * slots without a timing and buff parts with the invalid ID are dropped while loading, so the Num
 * getters count only the filled slots.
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
	/// Static lookup of party buffs with their names, parameter types, texts, interrupts and buff parts,
	/// loaded once from a CSV table: 5 header columns (ID, name, parameter type, overlap, text), three groups of 4 x 6
	/// interrupt columns (invoke, end, count down: source, timing, 4 conditions), then 4 x 21 buff
	/// part columns (part ID, then 10 parameters of value and flag).
	/// </summary>
	public class PartyBuffTable
	{
		/// <summary>
		/// These counts also decide how far the row cursor moves, so changing one shifts all later
		/// columns: with these values the invoke group starts at column 5, end at 29, count down at
		/// 53 and buff parts at 77, for 161 columns per row.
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

		public class BuffPartsParameter
		{
			public ValueFloat	_value;
			public bool			_parameterFlag;
		}

		public class BuffPartsInfo
		{
			public ValueUInt _partyBuffPartsID;
			public BuffPartsParameter[] _parameters;
		}

		private class BuffData
		{
			public string						_name;
			public MinoType.BuffParameterType	_buffParameterType;
			public bool							_overlap;
			public string						_text;
			public List<InterruptInfo>			_invokeInterruptInfos;
			public List<InterruptInfo>			_endInterruptInfos;
			public List<InterruptInfo>			_countDecInterruptInfos;
			public List<BuffPartsInfo>			_buffPartsInfos;
		}

		private static bool _initialize = false;
		/// <summary>
		/// Emptied by a reload and refilled row by row; it stays empty if the asset fails to load.
		/// </summary>
		private static Dictionary<ValueUInt, BuffData> _datas = new Dictionary<ValueUInt, BuffData>();

		public static string						GetName( uint partyBuffID )				{ return _datas[new ValueUInt( partyBuffID )]._name; }
		public static MinoType.BuffParameterType	GetBuffParameterType( uint partyBuffID )	{ return _datas[new ValueUInt( partyBuffID )]._buffParameterType; }
		public static string						GetText( uint partyBuffID )				{ return _datas[new ValueUInt( partyBuffID )]._text; }
		public static bool						IsOverlap( uint partyBuffID )				{ return _datas[new ValueUInt( partyBuffID )]._overlap; }

		public static int GetInvokeInterruptNum( uint partyBuffID ) { return _datas[new ValueUInt( partyBuffID )]._invokeInterruptInfos.Count; }
		/// <summary>
		/// interruptIndex counts only the stored slots: if a row fills slots 0 and 2 and leaves 1
		/// and 3 at timing None, the count is 2 and index 1 returns the row's slot 2.
		/// </summary>
		public static InterruptInfo GetInvokeInterruptInfo( uint partyBuffID, int interruptIndex ) { return _datas[new ValueUInt( partyBuffID )]._invokeInterruptInfos[interruptIndex]; }

		public static int GetEndInterruptNum( uint partyBuffID ) { return _datas[new ValueUInt( partyBuffID )]._endInterruptInfos.Count; }
		public static InterruptInfo GetEndInterruptInfo( uint partyBuffID, int interruptIndex ) { return _datas[new ValueUInt( partyBuffID )]._endInterruptInfos[interruptIndex]; }

		public static int GetCountDecInterruptNum( uint partyBuffID ) { return _datas[new ValueUInt( partyBuffID )]._countDecInterruptInfos.Count; }
		public static InterruptInfo GetCountDecInterruptInfo( uint partyBuffID, int interruptIndex ) { return _datas[new ValueUInt( partyBuffID )]._countDecInterruptInfos[interruptIndex]; }

		public static int GetBuffPartsNum( uint partyBuffID ) { return _datas[new ValueUInt( partyBuffID )]._buffPartsInfos.Count; }
		/// <summary>
		/// buffPartsIndex also counts only the stored parts, so it can differ from the part's
		/// position in the row.
		/// </summary>
		public static BuffPartsInfo GetBuffPartsInfo( uint partyBuffID, int buffPartsIndex ) { return _datas[new ValueUInt( partyBuffID )]._buffPartsInfos[ buffPartsIndex ]; }

		public static void Initialize( bool reload = false )
		{
			// A reload clears the old records and skips the initialized check; without it, a
			// second call returns at once.
			if( reload == true )
			{
				_datas.Clear();
			}
			else if( _initialize == true )
			{
				return;
			}

			Debug.Log( "Table.PartyBuffTable.Initialize()" );

			string fullpath;
			TextAsset text = Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/PartyBuffTable", ".csv", out fullpath );
			if( text == null )
			{
				Debug.LogFormat( "<color=red>[Table.PartyBuffTable] ERROR! Failure Asset Load.</color>" );
				// _initialize is left as it was, so a failed first load is tried again by the next
				// call, while a failed reload leaves the table cleared.
				return;
			}

			string[][] list = CSV.ReadCSV( text );

			// Row 0 is read only for this version log; records start at row 1.
			Debug.LogFormat( "-> ver.{0}", new object[]{ list[0][0] } );

			for( int i = 1; i < list.Length; i++ )
			{
				ValueUInt _id = new ValueUInt();
				BuffData _data = new BuffData();
				// s is this row's column cursor; every read moves it one column right, and the
				// loops below carry it on without resetting.
				int s = 0;

				_id.value					= UInt32.Parse( list[i][s] );							s++;
				_data._name					= list[i][s];											s++;
				_data._buffParameterType	= MinoType.ConvertBuffParameterType.Convert( int.Parse( list[i][s] ) );	s++;
				// Only the exact text "1" counts as true.
				_data._overlap				= ( list[i][s] == "1" ) ? true : false;					s++;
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

					// A slot with timing None has still been parsed, so the cursor is already past
					// its six columns; it is only left out of the list.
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
					// This part's ID is followed by ten value and flag pairs, so parameter j sits
					// at the ID's column plus 1 + 2j.
					info._partyBuffPartsID.value = UInt32.Parse( list[i][s] );
					s++;
					info._parameters = new BuffPartsParameter[ buffPartsParameterNum ];
					for( int j=0; j<buffPartsParameterNum; j++ )
					{
						info._parameters[j] = new BuffPartsParameter();
						// InvariantCulture makes '.' the decimal separator on any device locale,
						// so "1.5" always parses as 1.5.
						info._parameters[j]._value.value = float.Parse( list[i][s], System.Globalization.CultureInfo.InvariantCulture );
						s++;
						info._parameters[j]._parameterFlag = ( list[i][s] == "1" ) ? true : false;
						s++;
					}

					if( info._partyBuffPartsID.value != Game.Defines.InvalidID )
					{
						_data._buffPartsInfos.Add( info );
					}
				}

				// Add throws on a repeated buff ID, which ends the load before _initialize is set.
				_datas.Add( _id, _data );
			}

			_initialize = true;
		}
	}
}
