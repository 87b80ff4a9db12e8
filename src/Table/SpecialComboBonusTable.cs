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
	/// The combo bonus added at each step of the combo rank (every 5 ranks up to 60). CSV columns:
	/// ID, then rangeNum values.
	/// </summary>
	public class SpecialComboBonusTable
	{
		public const int rangeNum = 12;

		private static bool _initialize = false;
		private static Dictionary<ValueUInt, ValueInt[]> _datas = new Dictionary<ValueUInt, ValueInt[]>();

		/// <summary>
		/// Throws if the ID is not in the table or the range is not below rangeNum.
		/// </summary>
		public static int GetValue( uint specialComboBonusID, int range ) { return _datas[new ValueUInt( specialComboBonusID )][range].value; }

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

			Debug.Log( "Table.SpecialComboBonusTable.Initialize()" );

			string fullpath;
			TextAsset text = Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/SpecialComboBonusTable", ".csv", out fullpath );
			if( text == null )
			{
				Debug.LogFormat( "<color=red>[Table.SpecialComboBonusTable] ERROR! Failure Asset Load.</color>" );
				return;
			}

			string[][] list = CSV.ReadCSV( text );

			Debug.LogFormat( "-> ver.{0}", new object[]{ list[0][0] } );

			// Row 0 holds the version and is skipped; each later row is one record.
			for( int i = 1; i < list.Length; i++ )
			{
				ValueUInt _id = new ValueUInt( UInt32.Parse( list[i][0] ) );
				ValueInt[] _values = new ValueInt[rangeNum];
				for( int x = 0; x < rangeNum; x++ )
				{
					_values[x].value = int.Parse( list[i][1 + x] );
				}

				// Add throws on a duplicate ID.
				_datas.Add( _id, _values );
			}

			_initialize = true;
		}
	}
}
