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
	/// Tips shown while connecting and in the menu. CSV columns: ID, number, title, text.
	/// </summary>
	public class TipsTable
	{
		private class TipsData
		{
			public ValueInt	_noValue;
			public string	_title;
			public string	_text;
		}

		private static bool _initialize = false;
		private static Dictionary<ValueUInt, TipsData> _datas = new Dictionary<ValueUInt, TipsData>();
		private static List<ValueUInt> _IDs = new List<ValueUInt>();

		public static int GetSize()
		{
			return _datas.Count;
		}

		/// <summary>
		/// IDs in file order.
		/// </summary>
		public static uint GetID( uint recordIndex )
		{
			return _IDs[(int)recordIndex].value;
		}

		/// <summary>
		/// Each getter throws if the ID is not in the table.
		/// </summary>
		public static int		GetNoValue( uint tipsID )	{ return _datas[new ValueUInt( tipsID )]._noValue.value; }
		public static string	GetTitle( uint tipsID )		{ return _datas[new ValueUInt( tipsID )]._title; }
		public static string	GetText( uint tipsID )		{ return _datas[new ValueUInt( tipsID )]._text; }

		public static void Initialize( bool reload = false )
		{
			if( reload == true )
			{
				_datas.Clear();
				_IDs.Clear();
			}
			else if( _initialize == true )
			{
				return;
			}

			Debug.Log( "Table.TipsTable.Initialize()" );

			string fullpath;
			TextAsset text = Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/TipsTable", ".csv", out fullpath );
			if( text == null )
			{
				Debug.LogFormat( "<color=red>[Table.TipsTable] ERROR! Failure Asset Load.</color>" );
				return;
			}

			Load( CSV.ReadCSV( text ) );
		}

		/// <summary>
		/// Reads the rows of the table's CSV; row 0 holds the version.
		/// </summary>
		internal static void Load( string[][] list )
		{
			Debug.LogFormat( "-> ver.{0}", new object[]{ list[0][0] } );

			// Row 0 holds the version and is skipped; each later row is one record.
			for( int i = 1; i < list.Length; i++ )
			{
				ValueUInt _id = new ValueUInt();
				TipsData _data = new TipsData();
				int s = 0;

				_id.value				= UInt32.Parse( list[i][s] );	s++;
				_data._noValue.value	= int.Parse( list[i][s] );		s++;
				_data._title			= list[i][s];					s++;
				_data._text				= list[i][s];					s++;

				// Add throws on a duplicate ID before the ID list grows, keeping both aligned.
				_datas.Add( _id, _data );
				_IDs.Add( _id );
			}

			_initialize = true;
		}
	}
}
