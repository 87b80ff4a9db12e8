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
	/// Static lookup of monster debuffs with their names, parameter types, texts and invoke interrupts,
	/// loaded once from a CSV table: 4 header columns (ID, name, parameter type, text), then 4 interrupt slots of 6
	/// columns (source, timing, 4 conditions).
	/// </summary>
	public class MonsterDebuffTable
	{
		public const int interruptConditionNum = 4;
		public const int invokeInterruptInfoNum = 4;

		public class InterruptInfo
		{
			public MinoType.InterruptSource _interruptSource;
			public MinoType.InterruptTiming _interruptTiming;
			public MinoType.InterruptCondition[] _interruptConditions;
		}

		private class BuffData
		{
			public string						_name;
			public MinoType.BuffParameterType	_buffParameterType;
			public string						_text;
			public List<InterruptInfo>			_invokeInterruptInfos;
		}

		private static bool _initialize = false;
		private static Dictionary<ValueUInt, BuffData> _datas = new Dictionary<ValueUInt, BuffData>();

		/// <summary>
		/// Each getter throws if the ID is not in the table.
		/// </summary>
		public static string						GetName( uint monsterDebuffID )				{ return _datas[new ValueUInt( monsterDebuffID )]._name; }
		public static MinoType.BuffParameterType	GetBuffParameterType( uint monsterDebuffID )	{ return _datas[new ValueUInt( monsterDebuffID )]._buffParameterType; }
		public static string						GetText( uint monsterDebuffID )				{ return _datas[new ValueUInt( monsterDebuffID )]._text; }

		public static int GetInvokeInterruptInfoNum( uint monsterDebuffID ) { return _datas[new ValueUInt( monsterDebuffID )]._invokeInterruptInfos.Count; }
		public static InterruptInfo GetInvokeInterruptInfo( uint monsterDebuffID, int interruptIndex ) { return _datas[new ValueUInt( monsterDebuffID )]._invokeInterruptInfos[interruptIndex]; }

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

			Debug.LogFormat( "-> ver.{0}", new object[]{ list[0][0] } );

			// Row 0 holds the version and is skipped; each later row is one record.
			for( int i = 1; i < list.Length; i++ )
			{
				ValueUInt _id = new ValueUInt();
				BuffData _data = new BuffData();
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

					// All six columns of a slot are consumed even when it is dropped for having no
					// timing, keeping later columns aligned.
					if( info._interruptTiming != MinoType.InterruptTiming.None )
					{
						_data._invokeInterruptInfos.Add( info );
					}
				}

				// Add throws on a duplicate buff ID.
				_datas.Add( _id, _data );
			}

			_initialize = true;
		}
	}
}
