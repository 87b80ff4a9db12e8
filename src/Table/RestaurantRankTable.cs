/*
 * Maps each restaurant rank, an int read from the first CSV column, to its background part IDs and
 * five integer settings, all parsed by Initialize into a static dictionary. Getters look the rank
 * up directly, so each one needs Initialize to have succeeded and throws KeyNotFoundException for
 * a rank missing from the table. A row must hold one rank column, then restaurantBGPartsNum part
 * columns, then five value columns, in that order.
 */
using UnityEngine;
using Evlalin;
using System.Collections.Generic;
using Game;	// for Defines InvalidID
using Debug = Evlalin.Debug;

namespace Table
{
	public class RestaurantRankTable
	{
		private class RestaurantRankData
		{
			public List<ValueUInt> _restaurantBGPartsIDs;
			public ValueInt _followNum;		// フォロワ数
			public ValueInt _earnGoldMax;		// 獲得最大の持ち金
			public ValueInt _baseEarnEarning;	// うまれてはじめての“獲得”  客1人ごと
			public ValueInt _nextRankNeedEXP;	// 到達したら次ランクに上がる
			public ValueInt _canCookFoodRank;	// そのランクの時に料理人が作れるお店ランク
		}

		/// <summary>
		/// Sets how many part-ID columns each row is read for. Changing it shifts every column that
		/// follows.
		/// </summary>
		public const int restaurantBGPartsNum = 2;

		private static bool							_initialize = false;
		private static Dictionary<int, RestaurantRankData>	_datas = new Dictionary<int, RestaurantRankData>();

		public static int GetSize()
		{
			return _datas.Count;
		}

		/// <summary>
		/// Takes a record position, not a rank. The array is rebuilt on each call in the
		/// dictionary's enumeration order.
		/// </summary>
		public static int GetRank( uint recordIndex )
		{
			int[] valInts = new int[ GetSize() ];
			int i = 0;
			foreach( int key in _datas.Keys )
			{
				valInts[i] = key;
				i++;
			}

			return valInts[recordIndex];

		}

		/// <summary>
		/// Counts only the part IDs kept after invalid ones were dropped, so the result ranges from
		/// 0 to restaurantBGPartsNum.
		/// </summary>
		public static int GetRestaurantBGIDNum( int restaurantRank )
		{
			return _datas[restaurantRank]._restaurantBGPartsIDs.Count;
		}

		/// <summary>
		/// The index points into the filtered list. If a row's part columns are Defines.InvalidID
		/// and then 7, the list is [7]: index 0 returns 7 and index 1 throws.
		/// </summary>
		public static uint GetRestaurantBGID( int restaurantRank, int restaurantBGPartsIDIndex )
		{
			return _datas[restaurantRank]._restaurantBGPartsIDs[restaurantBGPartsIDIndex].value;
		}

		public static int GetFollowNum( int restaurantRank )
		{
			return _datas[restaurantRank]._followNum.value;
		}

		public static int GetEarnGoldMax( int restaurantRank )
		{
			return _datas[restaurantRank]._earnGoldMax.value;
		}

		public static int GetBaseEarnEarning( int restaurantRank )
		{
			return _datas[restaurantRank]._baseEarnEarning.value;
		}

		public static int GetNextRankNeedEXP( int restaurantRank )
		{
			return _datas[restaurantRank]._nextRankNeedEXP.value;
		}

		public static int	GetCanCookFoodRank( int restaurantRank )
		{
			return _datas[restaurantRank]._canCookFoodRank.value;
		}

		/// <summary>
		/// Follows the same guard as the other tables: reload clears first, and otherwise a second
		/// call after a success does nothing.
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

			Debug.Log( "Table.RestaurantRankTable.Initialize()" );

			string	loadPath;
			TextAsset asset = Game.Utility.Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/RestaurantRankTable", ".csv", out loadPath );
			if( asset == null )
			{
				Debug.LogFormat( "<color=red>[{0}] ERROR! Failure Asset Load.</color>", "Table.RestaurantRankTable" );
				return;
			}

			string[][] lines = CSV.ReadCSV( asset );

			Debug.LogFormat( "-> ver.{0}", lines[0][0] );

			for( int i = 1 ; i < lines.Length ; i++ )
			{
				int id;
				RestaurantRankData data = new RestaurantRankData();

				int col = 0;

				id				= int.Parse( lines[i][col] );	col++;
				data._restaurantBGPartsIDs	= new List<ValueUInt>();
				for( int j = 0 ; j < restaurantBGPartsNum ; j++ )
				{
					ValueUInt val = new ValueUInt();
					val.value = uint.Parse( lines[i][col] );
					col++;

					// The column has already been consumed before this check, so skipping an
					// invalid ID keeps the later columns aligned.
					if( val.value == Defines.InvalidID )
					{
						continue;
					}

					data._restaurantBGPartsIDs.Add( val );
				}
				data._followNum.value		= int.Parse( lines[i][col] );	col++;
				data._earnGoldMax.value		= int.Parse( lines[i][col] );	col++;
				data._baseEarnEarning.value	= int.Parse( lines[i][col] );	col++;
				data._nextRankNeedEXP.value	= int.Parse( lines[i][col] );	col++;
				data._canCookFoodRank.value	= int.Parse( lines[i][col] );	col++;

				// A rank that appears twice makes Add throw, which leaves the earlier rows loaded
				// and _initialize false.
				_datas.Add( id, data );
			}
			_initialize = true;
		}
	}
}
