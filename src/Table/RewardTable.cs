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
	/// Static lookup of rewards: what a reward gives (the target ID), how many, and its parameters
	/// (e.g. the quality of an equipment or the experience of a food). CSV columns: ID, name,
	/// target ID, number, then parameterNum parameters.
	/// </summary>
	public class RewardTable
	{
		public const int parameterNum = 3;

		private class RewardData
		{
			public string		_name;
			public ValueUInt	_targetID;
			public ValueInt		_num;
			public ValueInt[]	_parameters;
		}

		private static bool _initialize = false;
		private static Dictionary<ValueUInt, RewardData> _datas = new Dictionary<ValueUInt, RewardData>();

		/// <summary>
		/// Each getter throws if the ID is not in the table.
		/// </summary>
		public static string	GetName( uint rewardID )		{ return _datas[new ValueUInt( rewardID )]._name; }
		public static uint		GetTargetID( uint rewardID )	{ return _datas[new ValueUInt( rewardID )]._targetID.value; }
		public static int		GetNum( uint rewardID )			{ return _datas[new ValueUInt( rewardID )]._num.value; }
		public static int		GetParameter( uint rewardID, int parameterIndex ) { return _datas[new ValueUInt( rewardID )]._parameters[parameterIndex].value; }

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

			Debug.Log( "Table.RewardTable.Initialize()" );

			string fullpath;
			TextAsset text = Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/RewardTable", ".csv", out fullpath );
			if( text == null )
			{
				Debug.LogFormat( "<color=red>[Table.RewardTable] ERROR! Failure Asset Load.</color>" );
				return;
			}

			string[][] list = CSV.ReadCSV( text );

			Debug.LogFormat( "-> ver.{0}", new object[]{ list[0][0] } );

			// Row 0 holds the version and is skipped; each later row is one record.
			for( int i = 1; i < list.Length; i++ )
			{
				ValueUInt _id = new ValueUInt();
				RewardData _data = new RewardData();
				int s = 0;

				_id.value				= UInt32.Parse( list[i][s] );	s++;
				_data._name				= list[i][s];					s++;
				_data._targetID.value	= UInt32.Parse( list[i][s] );	s++;
				_data._num.value		= int.Parse( list[i][s] );		s++;
				_data._parameters		= new ValueInt[parameterNum];
				for( int x = 0; x < parameterNum; x++ )
				{
					_data._parameters[x].value = int.Parse( list[i][s] );
					s++;
				}

				// Add throws on a duplicate reward ID.
				_datas.Add( _id, _data );
			}

			_initialize = true;
		}
	}
}
