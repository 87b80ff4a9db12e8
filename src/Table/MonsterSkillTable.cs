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
	/// Static lookup of monster skills and their skill parts, loaded once from a CSV table: ID, name,
	/// then skillPartsNum parts of 1 + 10 columns (part ID, parameters).
	/// </summary>
	public class MonsterSkillTable
	{
		public const int skillPartsNum = 4;
		public const int skillPartsParameterNum = 10;

		public class SkillPartsInfo
		{
			public ValueUInt _monsterSkillPartsID;
			public ValueFloat[] _parameters;
		}

		private class MonsterSkillData
		{
			public string				_name;
			public SkillPartsInfo[]		_skillPartsInfos;
		}

		private static bool _initialize = false;
		private static Dictionary<ValueUInt, MonsterSkillData> _datas = new Dictionary<ValueUInt, MonsterSkillData>();

		/// <summary>
		/// Every part slot is kept, empty ones holding the invalid ID, so callers skip those.
		/// </summary>
		public static int GetSkillPartsNum( uint monsterSkillID ) { return _datas[new ValueUInt( monsterSkillID )]._skillPartsInfos.Length; }
		public static SkillPartsInfo GetSkillPartsInfo( uint monsterSkillID, int skillPartsIndex ) { return _datas[new ValueUInt( monsterSkillID )]._skillPartsInfos[skillPartsIndex]; }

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

			Debug.Log( "Table.MonsterSkillTable.Initialize()" );

			string fullpath;
			TextAsset text = Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/MonsterSkillTable", ".csv", out fullpath );
			if( text == null )
			{
				Debug.LogFormat( "<color=red>[Table.MonsterSkillTable] ERROR! Failure Asset Load.</color>" );
				return;
			}

			string[][] list = CSV.ReadCSV( text );

			Debug.LogFormat( "-> ver.{0}", new object[]{ list[0][0] } );

			// Row 0 holds the version and is skipped; each later row is one record.
			for( int i = 1; i < list.Length; i++ )
			{
				ValueUInt _id = new ValueUInt();
				MonsterSkillData _data = new MonsterSkillData();
				int s = 0;

				_id.value		= UInt32.Parse( list[i][s] );	s++;
				_data._name		= list[i][s];					s++;
				_data._skillPartsInfos = new SkillPartsInfo[skillPartsNum];
				for( int x = 0; x < skillPartsNum; x++ )
				{
					SkillPartsInfo info = new SkillPartsInfo();
					info._monsterSkillPartsID.value = UInt32.Parse( list[i][s] );
					s++;
					info._parameters = new ValueFloat[skillPartsParameterNum];
					for( int j = 0; j < skillPartsParameterNum; j++ )
					{
						info._parameters[j].value = float.Parse( list[i][s], System.Globalization.CultureInfo.InvariantCulture );
						s++;
					}
					_data._skillPartsInfos[x] = info;
				}

				// Add throws on a duplicate skill ID.
				_datas.Add( _id, _data );
			}

			_initialize = true;
		}
	}
}
