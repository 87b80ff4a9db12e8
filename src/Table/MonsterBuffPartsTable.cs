/*
 * Reads monster buff-part names and situation messages from a CSV asset into a static dictionary
 * keyed by ID. Initialize must run before the getters, which throw KeyNotFoundException for an
 * unknown ID.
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
	public class MonsterBuffPartsTable
	{
		public const int situationMessageNum = 4;

		private class MonsterBuffPartsData
		{
			public string _name;
			public string[] _situationMessages;
		}

		private static bool _initialize = false;
		private static Dictionary<ValueUInt, MonsterBuffPartsData> _datas = new Dictionary<ValueUInt, MonsterBuffPartsData>();

		public static int GetSize()
		{
			return _datas.Count;
		}

		/// <summary>
		/// Returns the key at recordIndex in dictionary enumeration order, copying all keys on
		/// every call. recordIndex must be below GetSize().
		/// </summary>
		public static UInt32 GetID( UInt32 recordIndex )
		{
			ValueUInt[] wkKeySet = new ValueUInt[GetSize()];
			int num = 0;
			foreach( ValueUInt key in _datas.Keys )
			{
				wkKeySet[num] = key;
				num++;
			}

			return wkKeySet[recordIndex].value;
		}

		public static string GetName( uint monsterBuffPartsID ) { return _datas[new ValueUInt( monsterBuffPartsID )]._name; }
		public static string GetSituationMessage( uint monsterBuffPartsID, int situationMessageIndex ) { return _datas[new ValueUInt( monsterBuffPartsID )]._situationMessages[situationMessageIndex]; }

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

			Debug.Log( "Table.MonsterBuffPartsTable.Initialize()" );

			string fullpath;
			// If loading fails the flag stays unset, so a later call tries again.
			TextAsset text = Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/MonsterBuffPartsTable", ".csv", out fullpath );
			if( text == null )
			{
				Debug.LogFormat( "<color=red>[Table.MonsterBuffPartsTable] ERROR! Failure Asset Load.</color>" );
				return;
			}

			string[][] list = CSV.ReadCSV( text );

			// Row 0 holds only the version shown in the log, and records start at row 1.
			Debug.LogFormat( "-> ver.{0}", new object[]{ list[0][0] } );

			for( int i = 1; i < list.Length; i++ )
			{
				ValueUInt _id;
				_id = new ValueUInt();
				MonsterBuffPartsData _data = new MonsterBuffPartsData();

				int s = 0;

				// Each row has six columns: ID, name, then four messages. A non-numeric ID throws
				// FormatException, and a duplicate ID makes Add throw.
				_id.value		= UInt32.Parse( list[i][s] );		s++;
				_data._name		= list[i][s];						s++;

				_data._situationMessages = new string[ MonsterBuffPartsTable.situationMessageNum ];
				for( int x = 0; x < MonsterBuffPartsTable.situationMessageNum; x++ )
				{
					_data._situationMessages[x] = list[i][s];
					s++;
				}

				_datas.Add( _id, _data );
			}

			_initialize = true;
		}
	}
}
