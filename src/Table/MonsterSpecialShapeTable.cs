/*
 * Loads a CSV of special-shape records, each an ID and a name, into a static dictionary, and
 * serves lookups by ID or by position among the keys. Initialize must run before the getters.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Utility;

namespace Table
{
	/// <summary>
	/// モンスター異形態テーブル
	/// </summary>
	public class MonsterSpecialShapeTable
	{
		/// <summary>異形態テーブルデータ</summary>
		private class MonsterSpecialShapeData
		{
			/// <summary>名前</summary>
			public string _name;
			
		}
		private static bool _initialize = false;

		/// <summary>
		/// Keyed by the parsed ID; a second row with an equal ID makes Add throw during Initialize.
		/// </summary>
		private static Dictionary<Evlalin.ValueUInt , MonsterSpecialShapeData> _datas = new Dictionary<Evlalin.ValueUInt, MonsterSpecialShapeData>();
		//---------------------------------------
		/// <summary>
		/// データの数
		/// </summary>
		public static int GetSize()
		{
			return _datas.Count;
		}

		public static uint GetID( uint recordIndex )
		{
			// The array is rebuilt on each call, positions follow the dictionary's enumeration
			// order, and a recordIndex at or beyond GetSize() throws.
			Evlalin.ValueUInt[] ids = new Evlalin.ValueUInt[ GetSize() ];
			int index = 0;
			foreach( Evlalin.ValueUInt key in _datas.Keys )
			{
				ids[ index ] = key;
				index++;
			}
			return ids[ recordIndex ].value;
		}

		public static string GetName( uint monsterSpecialShapeID )
		{
			// An ID with no matching key throws KeyNotFoundException.
			return _datas[ new Evlalin.ValueUInt( monsterSpecialShapeID ) ]._name;
		}
		//---------------------------------------
		/// <summary>
		/// 初期化
		/// </summary>
		public static void Initialize( bool reload = false )
		{
			if( reload )
			{
				_datas.Clear();
			}
			else
			{
				// Without reload, repeat calls do nothing once a load has completed.
				if( _initialize == true ) { return; }
			}
			Evlalin.Debug.Log( "Table.MonsterSpecialShapeTable.Initialize()" );

			string fileName;
			TextAsset csv = Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/MonsterSpecialShapeTable", ".csv", out fileName );
			if( csv == null )
			{
				Evlalin.Debug.LogFormat( "<color=red>[Table.MonsterSpecialShapeTable] ERROR! Failure Asset Load.</color>" );
				// The flag stays as it was, and after a reload the dictionary stays empty.
				return;
			}
			string[][] originalData = Evlalin.CSV.ReadCSV( csv );

			// Row 0 carries only the version in its first cell and is skipped by the loop.
			Evlalin.Debug.LogFormat( "-> ver.{0}", originalData[0][0] );
			for( int i = 1 ; i < originalData.Length ; i++ )
			{	//バージョン行を飛ばして(i=0)、1行目から開始
				Evlalin.ValueUInt id; id = new Evlalin.ValueUInt();
				MonsterSpecialShapeData data = new MonsterSpecialShapeData();
				int j = 0;
				//-----
				id.value = uint.Parse( originalData[i][j] );
				++j;
				data._name = originalData[i][j];
				j++;
	            //-----
				_datas.Add( id, data );
			}
			// Reached only when every row has parsed and been added.
			_initialize = true;
		}
	}
}
