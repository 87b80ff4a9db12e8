/*
 * Loads a CSV of monster IDs paired with display-start times into a static list once, then answers
 * index-based queries and reports which monsters are already visible at a given moment. Initialize
 * must run before any getter, because the getters index the list directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Game.Utility;

namespace Table
{
	/// <summary>
	/// モンスター図鑑テーブル
	/// </summary>
	public class MonsterDictionaryTable
	{
		/// <summary>モンスター図鑑テーブルデータ</summary>
		private class MonsterDictionaryData
		{
			/// <summary>モンスターID</summary>
			public Evlalin.ValueUInt _monsterID;

			/// <summary>表示開始時間</summary>
			public DateTime _openTime;
		}
		private static bool _initialize = false;

		/// <summary>
		/// Rows stay in file order, one entry per data row, and duplicate IDs are kept as separate
		/// entries.
		/// </summary>
		private static List<MonsterDictionaryData> _datas = new List<MonsterDictionaryData>();
		//---------------------------------------
		/// <summary>
		/// データの数
		/// </summary>
		public static int GetSize()
		{
			return _datas.Count;
		}

		public static uint GetMonsterID( int index )
		{
			// Throws ArgumentOutOfRangeException when index is outside 0..GetSize()-1.
			return _datas[index]._monsterID.value;
		}

		public static DateTime GetOpenTime( int index )
		{
			return _datas[index]._openTime;
		}
	
		public static List<uint> GetOpenList( DateTime nowTime )
		{
			// A new list is built on each call, in file order, holding only the IDs whose start
			// time is strictly before nowTime.
			List<uint> result = new List<uint>();
			for( int i = 0; i < _datas.Count; i++ )
			{
				if( IsOpen( i, nowTime ) )
				{
					result.Add( GetMonsterID( i ) );
				}
			}
			return result;
		}

		/// <summary>
		/// 該当indexの表示開始時間が指定した日時より前か
		/// </summary>
		/// <returns><c>true</c> if the open time of the specified index is earlier than nowTime.</returns>
		/// <param name="index">Index.</param>
		/// <param name="nowTime">Now time.</param>
		public static bool IsOpen( int index , DateTime nowTime)
		{
			var openTime = GetOpenTime(index);
		    // The comparison is strict, so a start time equal to nowTime is not yet open: 12:00
		    // checked at 12:00 gives false, and at 12:01 gives true.
		    if(openTime < nowTime)
		    {
		    	return true;
		    }

		    return false;
		}

		//---------------------------------------
		/// <summary>
		/// 初期化
		/// </summary>
		public static void Initialize( bool reload = false )
		{
			// A reload empties the list before reading so rows are not appended twice; without
			// reload, a second call returns early.
			if( reload )
			{
				_datas.Clear();
			}
			else
			{
				if( _initialize == true ) { return; }
			}
			Evlalin.Debug.Log( "Table.MonsterDictionaryTable.Initialize()" );

			string fileName;
			TextAsset csv = Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/MonsterDictionaryTable", ".csv", out fileName );
			if( csv == null )
			{
				Evlalin.Debug.LogFormat( "<color=red>[Table.MonsterDictionaryTable] ERROR! Failure Asset Load.</color>" );
				// Returns with the flag unchanged, and after a reload the list is left empty.
				return;
			}
			string[][] originalData = Evlalin.CSV.ReadCSV( csv );

			// Row 0 holds only the version string in its first cell; it is logged and not stored.
			Evlalin.Debug.LogFormat( "-> ver.{0}", originalData[0][0] );
			for( int i = 1; i < originalData.Length; i++ )
			{	//バージョン行を飛ばして(i=0)、1行目から開始
				MonsterDictionaryData data = new MonsterDictionaryData();
				int j = 0;
				//-----
				data._monsterID.value = uint.Parse( originalData[i][j] );
				++j;
				// Parsed in the invariant culture, so the date format in the file must match it or
				// this throws.
				data._openTime = DateTime.Parse( originalData[i][j], System.Globalization.CultureInfo.InvariantCulture );
				++j;
	            //-----
				_datas.Add( data );
			}
			// Set only after every row has parsed; if a parse throws, rows added before it remain
			// in the list.
			_initialize = true;
		}
	}
}
