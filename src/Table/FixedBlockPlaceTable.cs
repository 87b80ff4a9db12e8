/*
 * Loads fixed-block placement names from a CSV table asset into a static dictionary keyed by ID.
 * Initialize must run before GetName or GetID can find anything.
 */
using System.Collections.Generic;
using UnityEngine;
using Evlalin;
using Game.Utility;
using Debug = Evlalin.Debug;

namespace Table
{
	/// <summary>
	/// 固定ブロック配置Tableクラス
	/// </summary>
	public class FixedBlockPlaceTable : TableBase
	{
		class FixedBlockPlaceData
		{
			public string	_name;
		}




		static Dictionary<ValueUInt, FixedBlockPlaceData>	_datas;

		/// <summary>
		/// Constructor.
		/// </summary>
		public FixedBlockPlaceTable()
		{
		}


		/// <summary>
		/// Static Constructor.
		/// </summary>
		static	FixedBlockPlaceTable()
		{
			_initialize	= false;
			_datas		= new Dictionary<ValueUInt, FixedBlockPlaceData>();
		}


		public static int GetSize()
		{
			return _datas.Count;
		}


		/// <summary>
		/// Rebuilds a key array on each call in the dictionary's enumeration order; an index at or
		/// above GetSize() throws.
		/// </summary>
		public static uint GetID( uint recordIndex )
		{
			var	keys	= new ValueUInt[ GetSize() ];
			int	count	= 0;

			foreach( var data in _datas.Keys )
			{
				keys[ count ] = data;
				count++;
			}
			return keys[ recordIndex ].value;
		}


		/// <summary>
		/// 固定ブロック配置IDに対する名称情報を取得.
		/// </summary>
		/// <param name="fixedBlockPlaceID">固定ブロック配置ID</param>
		/// <returns>名称</returns>
		public static string GetName( uint fixedBlockPlaceID )
		{
			return _datas[ new ValueUInt( fixedBlockPlaceID ) ]._name;
		}


		/// <summary>
		/// 初期化を行う.
		/// </summary>
		public static void Initialize( bool reload = false )
		{
			if( reload )
			{
				_datas.Clear();
			}
			else
			{
				if( _initialize )
				{
					return;
				}
			}
			Debug.Log( "Table.FixedBlockPlaceTable.Initialize()" );


			string		bundlePath;
			// On a failed load the method returns with _initialize still false, so the next call
			// tries again.
			TextAsset	csv		= Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/FixedBlockPlaceTable", ".csv", out bundlePath );
			if( csv == null )
			{
				Debug.LogFormat( "<color=red>[Table.FixedBlockPlaceTable] ERROR! Failure Asset Load.</color>" );
				return;
			}
			string[][] wcsv		= CSV.ReadCSV( csv );
			// Row 0 is a header whose first cell is logged as the version; the loop below starts
			// at row 1 and skips it.
			Debug.LogFormat( "-> ver.{0}", wcsv[ 0 ][ 0 ] );



			// Each data row uses column 0 for the ID and column 1 for the name, and ignores any
			// further columns; a non-numeric ID makes uint.Parse throw.
			for( int row = 1; row < wcsv.Length; row++ )
			{
				var	id				= new ValueUInt();
				var	fixedBlockPlace	= new FixedBlockPlaceData();
				int	col				= 0;

				/* 1 */		id.value						= uint.Parse( wcsv[ row ][ col ] );	col++;
				/* 2 */		fixedBlockPlace._name			= wcsv[ row ][ col ];	col++;

				// A repeated ID throws ArgumentException and leaves the table partly filled.
				_datas.Add( id, fixedBlockPlace );
			}

			_initialize	= true;
		}
	}
}
