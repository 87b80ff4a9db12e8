/*
 * Loads exchange goods from a CSV asset into a static dictionary keyed by goods ID. Each row gives
 * a name, two text strings, a reward ID and a price. Initialize must run before the getters, and
 * an ID that is not in the table makes them throw KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;
using Evlalin;
using Debug = Evlalin.Debug;

namespace Table
{
public class	GemExchangeGoodsTable
{
	// ------------------------------------------------
	// データ エントリー
	// ------------------------------------------------
	private class	GemExchangeGoodsData
	{
		public string		_name;
		public string		_text1;
		public string		_text2;
		public ValueUInt	_rewardID;
		public ValueInt		_price;
	}
	// ------------------------------------------------
	// メンバ変数
	// ------------------------------------------------
	static	bool	_initialize;
	/// <summary>
	/// Keyed by the first CSV column; a repeated ID makes Initialize throw ArgumentException on
	/// Add.
	/// </summary>
	static	Dictionary<ValueUInt, GemExchangeGoodsData>	_datas;


	// ------------------------------------------------
	// 静的メンバ関数
	// ------------------------------------------------
	static GemExchangeGoodsTable()
	{
		_initialize							= false;
		_datas								= new Dictionary<ValueUInt, GemExchangeGoodsData>();
	}

	public static int GetSize()
	{
		return _datas.Count;
	}
	/// <summary>
	/// Valid indices run over dictionary enumeration order from 0 to GetSize()-1; each call copies
	/// every key into a new array.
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

	public static string GetText1(uint gemExchangeGoodsID)
	{
		return (_datas[new ValueUInt(gemExchangeGoodsID)]._text1);
	}
	public static string GetText2(uint gemExchangeGoodsID)
	{
		return (_datas[new ValueUInt(gemExchangeGoodsID)]._text2);
	}

	public static uint GetRewardID(uint gemExchangeGoodsID)
	{
		return (_datas[new ValueUInt(gemExchangeGoodsID)]._rewardID.value);
	}

	public static int GetPrice(uint gemExchangeGoodsID)
	{
		return (_datas[new ValueUInt(gemExchangeGoodsID)]._price.value);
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
			if( GemExchangeGoodsTable._initialize )
			{
				return;
			}
		}

		Debug.Log("Table.GemExchangeGoodsTable.Initialize()");

		string						assetName;
		TextAsset	textAsset	= Game.Utility.Asset.Load<TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/GemExchangeGoodsTable", ".csv", out assetName);
		if( textAsset == null )
		{
			// NOTE: CSVファイル読み込み失敗
			Debug.LogFormat("<color=red>[Table.GemExchangeGoodsTable] ERROR! Failure Asset Load.</color>");
			return;
		}
		string[][] data = CSV.ReadCSV(textAsset);
		// Row 0 only supplies the version logged here; its other cells are ignored.
		Debug.LogFormat("-> ver.{0}", data[0][0]);

		for (int j = 1; j < data.Length; j++)
		{
			ValueUInt	key					= new ValueUInt();
			GemExchangeGoodsData	element;

			int		k						= 0;

			// Each row has a fixed six-column layout: ID, name, text1, text2, reward ID, price.
			// Text cells are stored without parsing, while the numeric cells throw FormatException
			// if they are not numbers.
			key.value				= uint.Parse( data[j][k] );	k++;

			// 項目を用意
			element					= new GemExchangeGoodsData();
			
			element._name				= data[j][k];	k++;
			element._text1				= data[j][k];	k++;
			element._text2				= data[j][k];	k++;
			element._rewardID.value		= uint.Parse( data[j][k] );	k++;
			element._price.value		= int.Parse( data[j][k] );	k++;

			// 確定.
			_datas.Add(key, element);
		}

		// Set only when every row has parsed; a failed asset load or a parse exception leaves it
		// false.
		GemExchangeGoodsTable._initialize	= true;
	}
}
}
