/*
 * Loads timed sale entries from a CSV asset into a static dictionary keyed by ID. Each entry holds
 * a name, a start and end time, and a price list. After its fixed columns, each row supplies
 * priceInfoNum pairs of goods ID and price; pairs whose ID is InvalidID are dropped. Initialize
 * must run before the getters, which throw KeyNotFoundException for IDs not in the table.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Evlalin;
using Debug = Evlalin.Debug;

namespace Table
{
public class	GemExchangeGoodsSaleTable
{
	// ------------------------------------------------
	// データ構造体共通
	// ------------------------------------------------
	private	const	int		priceInfoNum						= 99;

	// ------------------------------------------------
	// データ提供クラス
	// ------------------------------------------------
	public class PriceInfo
	{
		/// <summary>
		/// One price pair as read from the row, with the goods ID before the price.
		/// </summary>
		public ValueUInt	_gemExchangeGoodsID;
		public ValueInt		_price;
		public PriceInfo()
		{
		}
	}
	// ------------------------------------------------
	// データ エントリー
	// ------------------------------------------------
	private class	GemExchangeGoodsSaleData
	{
		public string			_name;
		/// <summary>
		/// Stored as parsed; deciding whether a sale is running is left to callers through
		/// GetStartTime and GetEndTime.
		/// </summary>
		public DateTime			_startTime;
		public DateTime			_endTime;
		public	List<PriceInfo>	_priceInfos;
	}
	// ------------------------------------------------
	// メンバ変数
	// ------------------------------------------------
	static	bool	_initialize;
	static	Dictionary<ValueUInt, GemExchangeGoodsSaleData>	_datas;


	// ------------------------------------------------
	// 静的メンバ関数
	// ------------------------------------------------
	static GemExchangeGoodsSaleTable()
	{
		_initialize							= false;
		_datas								= new Dictionary<ValueUInt, GemExchangeGoodsSaleData>();
	}

	public static int GetSize()
	{
		return _datas.Count;
	}
	/// <summary>
	/// Indexes into dictionary enumeration order, with valid indices from 0 to GetSize()-1; each
	/// call copies every key.
	/// </summary>
	public static uint GetID(uint recordIndex)
	{
		ValueUInt[] ids = new ValueUInt[GetSize()];

		int idx = 0;
		foreach( ValueUInt key in _datas.Keys )
		{
			ids[idx] = key;
			idx += 1;
		}

		return (ids[recordIndex].value);
	}

	public static string GetName(uint gemExchangeGoodsID)
	{
		return (_datas[new ValueUInt(gemExchangeGoodsID)]._name);
	}

	/// <summary>
	/// 販売開始日時を取得.
	/// </summary>
	public static DateTime GetStartTime(uint gemExchangeGoodsID)
	{
		return (_datas[new ValueUInt(gemExchangeGoodsID)]._startTime);
	}
	/// <summary>
	/// 販売終了日時を取得.
	/// </summary>
	public static DateTime GetEndTime(uint gemExchangeGoodsID)
	{
		return (_datas[new ValueUInt(gemExchangeGoodsID)]._endTime);
	}

	/// <summary>
	/// Returns 0 to 99 entries, in column order with empty pairs removed.
	/// </summary>
	public static int GetPriceInfoNum( uint gemExchangeGoodsID )
	{
		return (_datas[new ValueUInt(gemExchangeGoodsID)]._priceInfos.Count);
	}
	public static PriceInfo GetPriceInfo( uint gemExchangeGoodsID, int priceInfoIndex )
	{
		return (_datas[new ValueUInt(gemExchangeGoodsID)]._priceInfos[priceInfoIndex]);
	}

	public static void Initialize( bool reload = false )
	{
		// すでに初期化されていたら何もしない.
		if( reload )
		{
			// リロード.
			_datas.Clear();
		}
		else
		{
			if( GemExchangeGoodsSaleTable._initialize )
			{
				return;
			}
		}

		Debug.Log("Table.GemExchangeGoodsSaleTable.Initialize()");

		string						assetName;
		TextAsset	textAsset	= Game.Utility.Asset.Load<TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/GemExchangeGoodsSaleTable", ".csv", out assetName);
		if( textAsset == null )
		{
			// NOTE: CSVファイル読み込み失敗
			Debug.LogFormat("<color=red>[Table.GemExchangeGoodsSaleTable] ERROR! Failure Asset Load.</color>");
			return;
		}
		string[][] data = CSV.ReadCSV(textAsset);
		// Row 0 is used only for this version log, so data rows start at index 1.
		Debug.LogFormat("-> ver.{0}", data[0][0]);

		for (int j = 1; j < data.Length; j++)
		{
			ValueUInt	key					= new ValueUInt();
			GemExchangeGoodsSaleData	element;

			int		k						= 0;

			// Row layout is ID, name, start, end, then 99 pairs, so a full row has 4 + 198 = 202
			// cells. A shorter row throws IndexOutOfRangeException once k passes its end.
			key.value				= uint.Parse( data[j][k] );	k++;

			// 項目を用意
			element					= new GemExchangeGoodsSaleData();
			
			element._name			= data[j][k];	k++;

			// Dates use DateTime.Parse in the invariant culture; a bad cell throws and aborts the
			// load.
			element._startTime		= DateTime.Parse( data[j][k], System.Globalization.CultureInfo.InvariantCulture );	k++;
			element._endTime		= DateTime.Parse( data[j][k], System.Globalization.CultureInfo.InvariantCulture );	k++;

			element._priceInfos		= new List<PriceInfo>();
			for( int l = 0; l < priceInfoNum; l++ )
			{
				PriceInfo	priceInfo	= new PriceInfo();

				// Both cells are parsed before the ID check, so even an empty pair needs numeric
				// cells; a blank cell makes uint.Parse throw FormatException.
				priceInfo._gemExchangeGoodsID.value	= uint.Parse( data[j][k] );	k++;
				priceInfo._price.value	= int.Parse( data[j][k] );	k++;

				if( priceInfo._gemExchangeGoodsID.value != Game.Defines.InvalidID )
				{
					element._priceInfos.Add(priceInfo);
				}
			}

			// 確定.
			_datas.Add(key, element);
		}

		// Set only after all rows parse; any exception leaves it false and keeps the rows added
		// before it.
		GemExchangeGoodsSaleTable._initialize	= true;
	}
}
}
