using UnityEngine;
using System.Collections.Generic;
using Evlalin;
using Game;
using Debug = Evlalin.Debug;

namespace Table {
	public class PartyBuffPartsTable {
		/// <summary>
		/// Every data row holds an ID column, a name column and then this many situation-message
		/// columns, so row index 2 to 5 are the messages.
		/// </summary>
		public const int situationMessageNum = 4;
		private static bool _initialize = false;
		private static Dictionary<ValueUInt, PartyBuffPartsData> _datas = new Dictionary<ValueUInt, PartyBuffPartsData>();
		private class PartyBuffPartsData {
			public string _name;
			public string[] _situationMessages;
		}
		public static int GetSize() {
			return _datas.Count;
		}
		/// <summary>
		/// Copies the keys into an array in the dictionary's enumeration order and returns the one
		/// at recordIndex; it rebuilds the array on every call, and an index at or above GetSize()
		/// throws.
		/// </summary>
		public static uint GetID( uint recordIndex ) {
			ValueUInt[] keyTable = new ValueUInt[GetSize()];
			int index = 0;
			foreach( ValueUInt key in _datas.Keys ) {
				keyTable[index] = key;
				index++;
			}
			return keyTable[recordIndex].value;
		}
		public static string GetName( uint partyBuffPartsID ) {
			return _datas[new ValueUInt( partyBuffPartsID )]._name;
		}
		public static string GetSituationMessage( uint partyBuffPartsID, int situationMessageIndex ) {
			return _datas[new ValueUInt( partyBuffPartsID )]._situationMessages[situationMessageIndex];
		}
		public static void Initialize(bool reload=false) {
			// With reload the old records are dropped first, so a failed asset load below leaves
			// the table empty.
			if ( reload ) {
				_datas.Clear();
			} else {
				if ( _initialize ) {
					return;
				}
			}

			Debug.Log( "Table.PartyBuffPartsTable.Initialize()" );

			string fname;
			TextAsset data = Game.Utility.Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/PartyBuffPartsTable", ".csv", out fname );
			if ( data == null ) {
				Debug.LogFormat( "<color=red>[Table.PartyBuffPartsTable] ERROR! Failure Asset Load.</color>" );
				return;
			}
			
			string[][] loadData = CSV.ReadCSV( data );
			// Row 0 only carries a version in its first cell, so records are read from row 1.
			Debug.LogFormat( "-> ver.{0}", loadData[0][0] );

			for ( int r = 1; r < loadData.Length; r++ ) {
				ValueUInt _id = new ValueUInt();
				PartyBuffPartsData buffParts = new PartyBuffPartsData();
				int index = 0;
					_id.value = uint.Parse( loadData[r][index] ); index++;
					buffParts._name = loadData[r][index]; index++;
					buffParts._situationMessages = new string[PartyBuffPartsTable.situationMessageNum];
					for ( int find = 0; find < PartyBuffPartsTable.situationMessageNum; find++ ) {
						buffParts._situationMessages[find] = loadData[r][index]; index++;
					}
				
				// A repeated ID makes Add throw, which stops loading before _initialize is set.
				_datas.Add( _id, buffParts );
			}

			_initialize = true;
		}
	}
}
