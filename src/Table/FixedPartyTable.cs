/*
 * Parses a CSV table asset into fixed party data: each row maps an ID to up to six characters,
 * each with a level, two equipment entries and auto-skill entries. The class keeps its own static
 * dictionary and _initialize flag. Initialize fills both, and GetFixedPartyData looks entries up
 * afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using Evlalin;
using Game.Utility;
using Debug = Evlalin.Debug;

namespace Table
{
	/// <summary>
	/// 固定パーティTableクラス
	/// </summary>
	public class FixedPartyTable
	{
		public class EquipmentData
		{
			public ValueUInt		_equipmentID;
			public ValueInt			_value;
		}

		public class CharaAutoSkillData
		{
			public ValueUInt		_charaAuotSkillID;
			public ValueInt			_level;
		}

		public class CharaData
		{
			public ValueUInt		_charaID;
			public ValueInt			_level;
			public List<EquipmentData>		_equipmentDatas;
			public List<CharaAutoSkillData>	_charaAutoSkillDatas;
		}

		public class FixedPartyData
		{
			public List<CharaData>		_charaDatas;				// キャラ情報
		}




		/// <summary>
		/// Every row holds exactly this many character blocks, including blocks whose IDs are
		/// invalid.
		/// </summary>
		private const int charaNum	= 6;

		static	Dictionary<ValueUInt, FixedPartyData>	_datas;
		static	bool									_initialize;

		/// <summary>
		/// Constructor.
		/// </summary>
		public FixedPartyTable()
		{
		}


		/// <summary>
		/// Static Constructor.
		/// </summary>
		static	FixedPartyTable()
		{
			_initialize	= false;
			_datas		= new Dictionary<ValueUInt, FixedPartyData>();
		}


		public static int GetSize()
		{
			return _datas.Count;
		}


		/// <summary>
		/// ダンジョンIDに対する固定パーティ情報を取得する
		/// </summary>
		/// <param name="dungeonID">ダンジョンID</param>
		/// <returns>固定パーティ情報</returns>
		public static FixedPartyData GetFixedPartyData( uint dungeonID )
		{
			// Throws KeyNotFoundException when no row has this ID.
			return _datas[ new ValueUInt( dungeonID ) ];
		}


		/// <summary>
		/// 初期化を行う.
		/// </summary>
		public static void Initialize( bool reload = false )
		{
			if( reload )
			{
				_datas.Clear();
			}
			else
			{
				if( _initialize )
				{
					return;
				}
			}
			Debug.Log( "Table.FixedPartyTable.Initialize()" );


			string		bundlePath;
			TextAsset	csv		= Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/FixedPartyTable", ".csv", out bundlePath );
			if( csv == null )
			{
				Debug.LogFormat( "<color=red>[Table.FixedPartyTable] ERROR! Failure Asset Load.</color>" );
				return;
			}
			string[][] wcsv		= CSV.ReadCSV( csv );
			Debug.LogFormat( "-> ver.{0}", wcsv[ 0 ][ 0 ] );



			// A row is the ID followed by six blocks of charaID, level, two equipmentID/value
			// pairs and CharacterAutoSkillSlotNum skillID/level pairs; with 3 slots, for example,
			// each block takes 12 columns and the row takes 73.
			for( int row = 1; row < wcsv.Length; row++ )
			{
				var	id				= new ValueUInt();
				var	fixedParty		= new FixedPartyData();
				int	col				= 0;

				/* 1 */		id.value						= uint.Parse( wcsv[ row ][ col ] );	col++;

				fixedParty._charaDatas				= new List<CharaData>();
				for( int i = 0; i < charaNum; i++ )
				{
					var				chara	= new CharaData();

										chara._charaID.value	= uint.Parse( wcsv[ row ][ col ] );	col++;
										chara._level.value		= int.Parse( wcsv[ row ][ col ] );	col++;
										chara._equipmentDatas	= new List<EquipmentData>();
					// Both equipment pairs are always added, with no check for invalid IDs.
					for( int g = 0; g < 2; g++ )
					{
						var				equipmentData	= new EquipmentData();
											equipmentData._equipmentID.value	= uint.Parse( wcsv[ row ][ col ] );	col++;
											equipmentData._value.value			= int.Parse( wcsv[ row ][ col ] );	col++;

										chara._equipmentDatas.Add( equipmentData );
					}
										chara._charaAutoSkillDatas	= new List<CharaAutoSkillData>();
					for( int g = 0; g < Game.Defines.CharacterAutoSkillSlotNum; g++ )
					{
						var				charaAutoSkillData	= new CharaAutoSkillData();
											charaAutoSkillData._charaAuotSkillID.value	= uint.Parse( wcsv[ row ][ col ] );	col++;
											charaAutoSkillData._level.value				= int.Parse( wcsv[ row ][ col ] );	col++;

						// Skill pairs with an invalid ID are parsed but not kept, so the list can
						// be shorter than the slot count.
						if( charaAutoSkillData._charaAuotSkillID.value != Game.Defines.InvalidID )
						{
										chara._charaAutoSkillDatas.Add( charaAutoSkillData );
						}
					}

					// A character with an invalid ID is dropped, but its columns were already
					// consumed, so the blocks after it stay aligned; _charaDatas can therefore
					// hold fewer than six entries.
					if( chara._charaID.value != Game.Defines.InvalidID )
					{
						fixedParty._charaDatas.Add( chara );
					}
				}

				_datas.Add( id, fixedParty );
			}

			_initialize	= true;
		}
	}
}
