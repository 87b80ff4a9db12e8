/*
 * Loads Solche request records from a CSV into a static dictionary keyed by request ID and returns
 * their fields through getters. Initialize must run before any getter; an ID that was not loaded
 * makes the indexer throw KeyNotFoundException. A failed asset load leaves _initialize unchanged,
 * so the next call tries again.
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
	/// Solche's requests: the counter a request counts on, its goal, type and texts. CSV columns:
	/// ID, request type, counter ID, goal count, category name, text.
	/// </summary>
	public class SolcheRequestTable
	{
		/// <summary>
		/// One request row; the fields are filled in the same order as the columns.
		/// </summary>
		private class SolcheRequestData
		{
			public MinoType.SolcheRequestType	_solcheRequestType;
			public ValueUInt					_counterID;
			public ValueLong					_goalCount;
			public string						_categoryName;
			public string						_text;
		}

		private static bool _initialize = false;
		private static Dictionary<ValueUInt, SolcheRequestData> _datas = new Dictionary<ValueUInt, SolcheRequestData>();

		public static MinoType.SolcheRequestType	GetSolcheRequestType( uint solcheRequestID )	{ return _datas[new ValueUInt( solcheRequestID )]._solcheRequestType; }
		public static uint							GetCounterID( uint solcheRequestID )			{ return _datas[new ValueUInt( solcheRequestID )]._counterID.value; }
		/// <summary>
		/// Returns the whole long, so goals above int.MaxValue (2147483647) are kept intact.
		/// </summary>
		public static long							GetGoalCount( uint solcheRequestID )			{ return _datas[new ValueUInt( solcheRequestID )]._goalCount.value; }
		public static string						GetCategoryName( uint solcheRequestID )			{ return _datas[new ValueUInt( solcheRequestID )]._categoryName; }
		public static string						GetText( uint solcheRequestID )					{ return _datas[new ValueUInt( solcheRequestID )]._text; }

		public static void Initialize( bool reload = false )
		{
			// A reload clears the records even if the asset then fails to load, which leaves the
			// table empty.
			if( reload == true )
			{
				_datas.Clear();
			}
			else if( _initialize == true )
			{
				return;
			}

			Debug.Log( "Table.SolcheRequestTable.Initialize()" );

			string fullpath;
			TextAsset text = Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/SolcheRequestTable", ".csv", out fullpath );
			if( text == null )
			{
				Debug.LogFormat( "<color=red>[Table.SolcheRequestTable] ERROR! Failure Asset Load.</color>" );
				return;
			}

			string[][] list = CSV.ReadCSV( text );

			Debug.LogFormat( "-> ver.{0}", new object[]{ list[0][0] } );

			// Row 0 holds the version and is skipped; each later row is one record.
			for( int i = 1; i < list.Length; i++ )
			{
				ValueUInt _id = new ValueUInt();
				SolcheRequestData _data = new SolcheRequestData();
				int s = 0;

				_id.value					= UInt32.Parse( list[i][s] );	s++;
				// The integer column is converted to the request type enum before it is stored.
				_data._solcheRequestType	= MinoType.ConvertSolcheRequestType.Convert( int.Parse( list[i][s] ) );	s++;
				_data._counterID.value		= UInt32.Parse( list[i][s] );	s++;
				// Parsed as a long so large goals fit.
				_data._goalCount.value		= long.Parse( list[i][s] );		s++;
				_data._categoryName			= list[i][s];					s++;
				_data._text					= list[i][s];					s++;

				// Add throws on a duplicate ID.
				_datas.Add( _id, _data );
			}

			_initialize = true;
		}
	}
}
