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
	/// The reward of each Solche request reward ID. CSV columns: ID, reward ID.
	/// </summary>
	public class SolcheRequestRewardTable
	{
		private static bool _initialize = false;
		private static Dictionary<ValueUInt, ValueUInt> _datas = new Dictionary<ValueUInt, ValueUInt>();

		/// <summary>
		/// Throws if the ID is not in the table.
		/// </summary>
		public static uint GetRewardID( uint solcheRequestRewardID ) { return _datas[new ValueUInt( solcheRequestRewardID )].value; }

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

			Debug.Log( "Table.SolcheRequestRewardTable.Initialize()" );

			string fullpath;
			TextAsset text = Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/SolcheRequestRewardTable", ".csv", out fullpath );
			if( text == null )
			{
				Debug.LogFormat( "<color=red>[Table.SolcheRequestRewardTable] ERROR! Failure Asset Load.</color>" );
				return;
			}

			string[][] list = CSV.ReadCSV( text );

			Debug.LogFormat( "-> ver.{0}", new object[]{ list[0][0] } );

			// Row 0 holds the version and is skipped; each later row is one record.
			for( int i = 1; i < list.Length; i++ )
			{
				ValueUInt _id = new ValueUInt( UInt32.Parse( list[i][0] ) );
				ValueUInt _rewardID = new ValueUInt( UInt32.Parse( list[i][1] ) );

				// Add throws on a duplicate ID.
				_datas.Add( _id, _rewardID );
			}

			_initialize = true;
		}
	}
}
