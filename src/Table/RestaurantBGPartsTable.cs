/*
 * Holds the names of restaurant background parts, read from a CSV of ID and name into a static
 * dictionary that Initialize fills once. GetID walks the records by position, and GetName resolves
 * an ID to its name string. Both need a successful Initialize first.
 */
using UnityEngine;
using Evlalin;
using System.Collections.Generic;
using Game;
using Debug = Evlalin.Debug;

namespace Table
{
	public class RestaurantBGPartsTable
	{
		private class RestaurantBGData
		{
			public string					_name;
		}

		private static bool							_initialize = false;
		private static Dictionary<ValueUInt, RestaurantBGData>	_datas = new Dictionary<ValueUInt, RestaurantBGData>();

		public static int GetSize()
		{
			return _datas.Count;
		}

		/// <summary>
		/// Rebuilds the key array on every call. Position i follows the dictionary's enumeration
		/// order, and an index past the count throws.
		/// </summary>
		public static uint GetID( uint recordIndex )
		{
			ValueUInt[] valUInts = new ValueUInt[ GetSize() ];
			int i = 0;
			foreach( ValueUInt key in _datas.Keys )
			{
				valUInts[i] = key;
				i++;
			}

			return valUInts[recordIndex].value;
		}

		public static string GetName( uint restaurantBGID )
		{
			return _datas[new ValueUInt( restaurantBGID )]._name;
		}

		/// <summary>
		/// A reload that then fails at the asset load leaves the table cleared and empty, because
		/// the clear happens before the load.
		/// </summary>
		public static void	Initialize( bool reload = false )
		{
			if( reload )
			{
				_datas.Clear();
			}
			else
			{
				if( _initialize == true )
				{
					return;
				}
			}

			Debug.Log( "Table.RestaurantBGPartsTable.Initialize()" );

			string	loadPath;
			TextAsset asset = Game.Utility.Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/RestaurantBGPartsTable", ".csv", out loadPath );
			if( asset == null )
			{
				Debug.LogFormat( "<color=red>[{0}] ERROR! Failure Asset Load.</color>", "Table.RestaurantBGPartsTable" );
				return;
			}

			string[][] lines = CSV.ReadCSV( asset );

			Debug.LogFormat( "-> ver.{0}", lines[0][0] );

			for( int i = 1 ; i < lines.Length ; i++ )
			{
				ValueUInt id = new ValueUInt();
				RestaurantBGData data = new RestaurantBGData();

				int col = 0;

				id.value			= uint.Parse( lines[i][col] );	col++;
				// The name is kept as the raw cell text with no parsing, and any further columns
				// in the row are ignored.
				data._name			= lines[i][col];		col++;

				_datas.Add( id, data );
			}
			_initialize = true;
		}
	}
}
