/*
 * Loads charge product rows from a CSV text asset into a static dictionary keyed by product ID,
 * then serves each row's fields through static lookups. Initialize must run before any getter.
 * Otherwise the dictionary is empty and the indexer throws for any ID. A repeat call returns early
 * unless reload is requested.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Table
{
	public class ChargeProductTable
	{
		/// <summary>
		/// Holds one CSV row's fields after the ID column, in the file's column order.
		/// </summary>
		class ChargeProductData
		{
			public MinoType.DeviceType _deviceType;
			public string _productID;
			public Evlalin.ValueInt _price;
			public Evlalin.ValueInt _gemNum;
			public Evlalin.ValueInt _freeGemNum;
			public string _gemText;
			public string _freeGemText;
		}

		private static bool _initialize = false;
		private static Dictionary<Evlalin.ValueUInt, ChargeProductData> _datas = new Dictionary<Evlalin.ValueUInt, ChargeProductData>();
		// 初期化.
		public static void Initialize( bool reload = false )
		{
			// Reload empties the table first, so re-adding the same IDs does not throw on
			// duplicate keys.
			if( reload ) {
				_datas.Clear();
			} else if( _initialize ) {
				return;
			}

			Evlalin.Debug.Log( "Table.ChargeProductTable.Initialize()" );
			// Load.
			TextAsset textAsset;
			string path;
			textAsset = Game.Utility.Asset.Load<TextAsset>( "Assets/Resources/_Crypt/Table", "_Crypt/Table/ChargeProductTable", ".csv", out path );
			// Returns without setting _initialize, so a later call tries the load again.
			if( textAsset == null ) {
				Evlalin.Debug.LogFormat( "<color=red>[Table.ChargeProductTable] ERROR! Failure Asset Load.</color>" );
				return;
			}
			string[][] data = Evlalin.CSV.ReadCSV( textAsset );
			// Row 0 carries only the version cell, which is why the loop starts at row 1.
			Evlalin.Debug.LogFormat( "-> ver.{0}", data[0][0] );
			// データを作成.
			for( int row = 1; row < data.Length; row++ ) {
				Evlalin.ValueUInt id = new Evlalin.ValueUInt();
				ChargeProductData chargeProductData = new ChargeProductData();
				// The column index advances once per field in this order: id, device type, product
				// ID, price, gem count, free gem count, gem text, free gem text. A non-numeric
				// cell makes Parse throw.
				int column = 0;
				id.value = uint.Parse( data[row][column++] );
				chargeProductData._deviceType = MinoType.ConvertDeviceType.Convert( int.Parse( data[row][column++] ) );
				chargeProductData._productID = data[row][column++];
				chargeProductData._price.value = int.Parse( data[row][column++] );
				chargeProductData._gemNum.value = int.Parse( data[row][column++] );
				chargeProductData._freeGemNum.value = int.Parse( data[row][column++] );
				chargeProductData._gemText = data[row][column++];
				chargeProductData._freeGemText = data[row][column++];

				// An ID repeated in the file makes Add throw, leaving earlier rows loaded and
				// _initialize false.
				_datas.Add( id, chargeProductData );
			}

			_initialize = true;
		}
		// サイズ.
		public static int	GetSize()						{ return _datas.Count; }
		// ID.
		public static uint	GetID( uint recordIndex )		{ Evlalin.ValueUInt[] tmp = new Evlalin.ValueUInt[GetSize()];
			// Copies the keys in dictionary enumeration order and returns the one at recordIndex.
			// With three entries, only indexes 0 to 2 are valid, and 3 throws.
			int i = 0;
			foreach( Evlalin.ValueUInt key in _datas.Keys ) {
				tmp[i] = key;
				i++;
			}
			return tmp[recordIndex].value;
		}
		//! デバイスタイプ.
		public static MinoType.DeviceType	GetDeviceType( uint chargeProductID )	{ return _datas[new Evlalin.ValueUInt( chargeProductID )]._deviceType; }
		//! プロダクトID.
		public static string	GetProductID( uint chargeProductID )	{ return _datas[new Evlalin.ValueUInt( chargeProductID )]._productID; }
		//! 値段.
		public static int	GetPrice( uint chargeProductID )	{ return _datas[new Evlalin.ValueUInt( chargeProductID )]._price.value; }
		//! 課金ジェム数.
		public static int	GetGemNum( uint chargeProductID )	{ return _datas[new Evlalin.ValueUInt( chargeProductID )]._gemNum.value; }
		//! 無償ジェム数.
		public static int	GetFreeGemNum( uint chargeProductID )	{ return _datas[new Evlalin.ValueUInt( chargeProductID )]._freeGemNum.value; }
		//! 課金ジェムテキスト.
		public static string	GetGemText( uint chargeProductID )	{ return _datas[new Evlalin.ValueUInt( chargeProductID )]._gemText; }
		//! 無料ジェムテキスト.
		public static string	GetFreeGemText( uint chargeProductID )	{ return _datas[new Evlalin.ValueUInt( chargeProductID )]._freeGemText; }
	}
}
