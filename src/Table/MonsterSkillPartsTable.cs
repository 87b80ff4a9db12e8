/*
 * Loads a CSV of skill-part records keyed by ID, each with a name and four situation messages,
 * into a static dictionary, and serves lookups by ID or by position among the keys. Initialize
 * must run first, and a lookup by an ID with no matching key throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Utility;

namespace Table
{
	/// <summary>
	/// モンスター技パーツテーブル
	/// </summary>
	public class MonsterSkillPartsTable
	{
		/// <summary>状況コメント数</summary>
		public const int situationMessageNum = 4;

		/// <summary>技パーツテーブルデータ</summary>
		private class MonsterSkillPartsData
		{
			/// <summary>名前</summary>
			public string _name;
			/// <summary>状況コメント</summary>
			public string[] _situationMessages;
		}
		private static bool _initialize = false;

		private static Dictionary<Evlalin.ValueUInt , MonsterSkillPartsData> _datas = new Dictionary<Evlalin.ValueUInt, MonsterSkillPartsData>();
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
			// Collects every key into a new array on each call, so looping over all indices costs
			// time quadratic in the table size.
			Evlalin.ValueUInt[] ids = new Evlalin.ValueUInt[ GetSize() ];
			int index = 0;
			foreach( Evlalin.ValueUInt key in _datas.Keys )
			{
				ids[ index ] = key;
				index++;
			}
			// Position follows the dictionary's key enumeration order, not necessarily the file
			// order; a recordIndex at or beyond GetSize() throws.
			return ids[ recordIndex ].value;
		}

		public static string GetName( uint monsterSkillPartsID )
		{
			return _datas[ new Evlalin.ValueUInt( monsterSkillPartsID ) ]._name;
		}

		public static string GetSituationMessage( uint monsterSkillPartsID, int situationMessageIndex )
		{
			// situationMessageIndex must lie in 0..3.
			return _datas[ new Evlalin.ValueUInt( monsterSkillPartsID ) ]._situationMessages[ situationMessageIndex ];
		}
		//---------------------------------------
		/// <summary>
		/// 初期化
		/// </summary>
		public static void Initialize( bool reload = false )
		{
			if( reload )
			{
				// Clearing first lets the reloaded rows be added without duplicate-key errors.
				_datas.Clear();
			}
			else
			{
				if( _initialize == true ) { return; }
			}
			Evlalin.Debug.Log( "Table.MonsterSkillPartsTable.Initialize()" );

			string fileName;
			TextAsset csv = Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/MonsterSkillPartsTable", ".csv", out fileName );
			if( csv == null )
			{
				Evlalin.Debug.LogFormat( "<color=red>[Table.MonsterSkillPartsTable] ERROR! Failure Asset Load.</color>" );
				// Returns with the flag unchanged, and after a reload the table is left empty.
				return;
			}
			string[][] originalData = Evlalin.CSV.ReadCSV( csv );

			Evlalin.Debug.LogFormat( "-> ver.{0}", originalData[0][0] );
			for( int i = 1 ; i < originalData.Length ; i++ )
			{	//バージョン行を飛ばして(i=0)、1行目から開始
				Evlalin.ValueUInt id; id = new Evlalin.ValueUInt();
				MonsterSkillPartsData data = new MonsterSkillPartsData();
				int j = 0;
				//-----
				id.value = uint.Parse( originalData[i][j] );
				++j;
				data._name = originalData[i][j];
				j++;
				data._situationMessages = new string[ situationMessageNum ];
				for( int s = 0; s < situationMessageNum ; s++ )
				{
					data._situationMessages[s] = originalData[i][j];
					++j;
				}
	            //-----
				_datas.Add( id, data );
			}
			_initialize = true;
		}
	}
}
