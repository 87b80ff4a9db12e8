/*
 * Loads a CSV table of prize records into a static dictionary keyed by ID, where each record holds
 * a reward ID and a point threshold, and answers lookups by ID or by position. Initialize must
 * succeed before the getters are used, because they read the dictionary directly. If the asset
 * load fails, the table stays empty and uninitialized, so a later call tries again.
 */
using UnityEngine;
using Evlalin;
using System.Collections.Generic;
using Game;
using Debug = Evlalin.Debug;

namespace Table
{
	public class PremiumPointStandingPrizeTable
	{
		private class SteadyRankingRewardData
		{
			public ValueUInt _rewardID;
			public ValueInt _needPoint;
		}

		private static bool							_initialize = false;
		private static Dictionary<ValueUInt, SteadyRankingRewardData>	_datas = new Dictionary<ValueUInt, SteadyRankingRewardData>();

		public static int GetSize()
		{
			return _datas.Count;
		}

		/// <summary>
		/// Copies every key into a fresh array on each call and then indexes it, so the position
		/// follows the dictionary's enumeration order and each call costs O(n). An index at or past
		/// GetSize() throws IndexOutOfRangeException.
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

		/// <summary>
		/// Builds a new ValueUInt from the raw ID for the lookup, so a match depends on ValueUInt's
		/// own equality. A key that is not found throws KeyNotFoundException.
		/// </summary>
		public static uint GetRewardID( uint premiumPointStandingPrizeID )
		{
			return _datas[new ValueUInt( premiumPointStandingPrizeID )]._rewardID.value;
		}

		public static int GetNeedPoint( uint premiumPointStandingPrizeID )
		{
			return _datas[new ValueUInt( premiumPointStandingPrizeID )]._needPoint.value;
		}

		/// <summary>
		/// With reload, the old rows are cleared before parsing. Without it, a second call returns
		/// early once a load has succeeded.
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

			Debug.Log( "Table.PremiumPointStandingPrizeTable.Initialize()" );

			string	loadPath;
			TextAsset asset = Game.Utility.Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/PremiumPointStandingPrizeTable", ".csv", out loadPath );
			if( asset == null )
			{
				Debug.LogFormat( "<color=red>[{0}] ERROR! Failure Asset Load.</color>", "Table.PremiumPointStandingPrizeTable" );
				return;
			}

			string[][] lines = CSV.ReadCSV( asset );

			// Row 0 holds only the version, in its first cell. Data rows start at row 1 with the
			// columns ID, reward ID and needed points.
			Debug.LogFormat( "-> ver.{0}", lines[0][0] );

			for( int i = 1 ; i < lines.Length ; i++ )
			{
				ValueUInt id = new ValueUInt();
				SteadyRankingRewardData data = new SteadyRankingRewardData();

				int col = 0;

				id.value			= uint.Parse( lines[i][col] );	col++;
				data._rewardID.value		= uint.Parse( lines[i][col] );	col++;
				data._needPoint.value		= int.Parse( lines[i][col] );	col++;

				// Add throws on a duplicate ID, which stops the load partway and leaves
				// _initialize unset.
				_datas.Add( id, data );
			}
			_initialize = true;
		}
	}
}
