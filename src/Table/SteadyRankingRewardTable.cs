/*
 * Loads the group ranking reward CSV into a static list in file order and answers getters by row
 * index instead of by ID. Initialize has to run first; GetSize gives the row count, so valid
 * indexes run from 0 to GetSize() - 1, and index 0 is the first row after the version row. Each
 * row is read with one column cursor that ReadOrderRewardInfo advances by reference, so the order
 * rewards and the lucky reward are taken from consecutive column pairs. A reload clears the list
 * and parses again.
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
	/// Rows of the group ranking rewards, read by row index. CSV columns: ID, ranking type, area
	/// progress, score cap, gold per score, base gold, then orderRewardNum orders and the lucky
	/// order, 2 columns each (gold rate, reward ID).
	/// </summary>
	public class SteadyRankingRewardTable
	{
		/// <summary>
		/// Sets both the size of each row's order array and the column count: the orders take
		/// columns 6 to 15, two per order, and the lucky reward follows at 16 and 17.
		/// </summary>
		public const int orderRewardNum = 5;

		public class OrderRewardInfo
		{
			public ValueFloat	_goldRewardRate;
			public ValueUInt	_rewadID;
		}

		private class SteadyRankingRewardData
		{
			public ValueUInt					_id;
			public MinoType.SteadyRankingType	_steadyRankingType;
			public ValueInt						_areaProgressNo;
			public ValueInt						_reachRewardScoreMax;
			public ValueFloat					_addGoldRewardRate;
			public ValueInt						_baseGoldReward;
			public OrderRewardInfo[]			_orderRewardInfos;
			public OrderRewardInfo				_luckyRewardInfo;
		}

		private static bool _initialize = false;
		/// <summary>
		/// A list rather than a dictionary, so rows keep their file order and a repeated ID does
		/// not throw.
		/// </summary>
		private static List<SteadyRankingRewardData> _datas = new List<SteadyRankingRewardData>();

		public static int GetSize()
		{
			return _datas.Count;
		}

		/// <summary>
		/// Each getter throws if the row index is out of range.
		/// </summary>
		public static MinoType.SteadyRankingType	GetSteadyRankingType( int index )	{ return _datas[index]._steadyRankingType; }
		public static int							GetAreaProgressNo( int index )		{ return _datas[index]._areaProgressNo.value; }
		public static int							GetReachRewardScoreMax( int index )	{ return _datas[index]._reachRewardScoreMax.value; }
		public static float							GetAddGoldRewardRate( int index )	{ return _datas[index]._addGoldRewardRate.value; }
		public static int							GetBaseGoldReward( int index )		{ return _datas[index]._baseGoldReward.value; }
		/// <summary>
		/// order must be below orderRewardNum; the lucky reward is not in this array and has its
		/// own getter.
		/// </summary>
		public static OrderRewardInfo				GetOrderRewardInfo( int index, int order ) { return _datas[index]._orderRewardInfos[order]; }
		public static OrderRewardInfo				GetLuckyRewardInfo( int index )		{ return _datas[index]._luckyRewardInfo; }

		/// <summary>
		/// Reads one gold rate and reward ID pair at the cursor and moves the cursor past both
		/// columns, so the caller can call it again for the next pair.
		/// </summary>
		private static OrderRewardInfo ReadOrderRewardInfo( string[] row, ref int s )
		{
			OrderRewardInfo info = new OrderRewardInfo();
			// InvariantCulture reads '.' as the decimal point whatever the device locale is.
			info._goldRewardRate.value	= float.Parse( row[s], System.Globalization.CultureInfo.InvariantCulture );	s++;
			info._rewadID.value			= UInt32.Parse( row[s] );	s++;
			return info;
		}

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

			Debug.Log( "Table.SteadyRankingRewardTable.Initialize()" );

			string fullpath;
			TextAsset text = Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/SteadyRankingRewardTable", ".csv", out fullpath );
			if( text == null )
			{
				Debug.LogFormat( "<color=red>[Table.SteadyRankingRewardTable] ERROR! Failure Asset Load.</color>" );
				// Returns without setting _initialize, so the next call tries the load again.
				return;
			}

			string[][] list = CSV.ReadCSV( text );

			Debug.LogFormat( "-> ver.{0}", new object[]{ list[0][0] } );

			// Row 0 holds the version and is skipped; each later row is one record.
			for( int i = 1; i < list.Length; i++ )
			{
				SteadyRankingRewardData _data = new SteadyRankingRewardData();
				int s = 0;

				_data._id.value						= UInt32.Parse( list[i][s] );	s++;
				_data._steadyRankingType			= MinoType.ConvertSteadyRankingType.Convert( int.Parse( list[i][s] ) );	s++;
				_data._areaProgressNo.value			= int.Parse( list[i][s] );		s++;
				_data._reachRewardScoreMax.value	= int.Parse( list[i][s] );		s++;
				_data._addGoldRewardRate.value		= float.Parse( list[i][s], System.Globalization.CultureInfo.InvariantCulture );	s++;
				_data._baseGoldReward.value			= int.Parse( list[i][s] );		s++;
				_data._orderRewardInfos = new OrderRewardInfo[orderRewardNum];
				for( int x = 0; x < orderRewardNum; x++ )
				{
					_data._orderRewardInfos[x] = ReadOrderRewardInfo( list[i], ref s );
				}
				// Read right after the last order, from the same cursor, so it takes the pair that
				// follows the orders.
				_data._luckyRewardInfo = ReadOrderRewardInfo( list[i], ref s );

				_datas.Add( _data );
			}

			_initialize = true;
		}
	}
}
