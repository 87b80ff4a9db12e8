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
	/// Data shared by every version of one character. CSV columns: ID, name, voice actor name.
	/// </summary>
	public class UniqueCharaTable
	{
		private class UniqueCharaData
		{
			public string _name;
			public string _voiceActorName;
		}

		private static bool _initialize = false;
		private static Dictionary<ValueUInt, UniqueCharaData> _datas = new Dictionary<ValueUInt, UniqueCharaData>();

		/// <summary>
		/// Throws if the ID is not in the table.
		/// </summary>
		public static string GetVoiceActorName( uint uniqueCharaID ) { return _datas[new ValueUInt( uniqueCharaID )]._voiceActorName; }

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

			Debug.Log( "Table.UniqueCharaTable.Initialize()" );

			string fullpath;
			TextAsset text = Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/UniqueCharaTable", ".csv", out fullpath );
			if( text == null )
			{
				Debug.LogFormat( "<color=red>[Table.UniqueCharaTable] ERROR! Failure Asset Load.</color>" );
				return;
			}

			string[][] list = CSV.ReadCSV( text );

			Debug.LogFormat( "-> ver.{0}", new object[]{ list[0][0] } );

			// Row 0 holds the version and is skipped; each later row is one record.
			for( int i = 1; i < list.Length; i++ )
			{
				ValueUInt _id = new ValueUInt();
				UniqueCharaData _data = new UniqueCharaData();
				int s = 0;

				_id.value				= UInt32.Parse( list[i][s] );	s++;
				_data._name				= list[i][s];					s++;
				_data._voiceActorName	= list[i][s];					s++;

				// Add throws on a duplicate ID.
				_datas.Add( _id, _data );
			}

			_initialize = true;
		}
	}
}
