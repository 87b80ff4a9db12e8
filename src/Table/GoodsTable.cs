/*
 * Loads goods names and possession caps from a CSV asset into a static dictionary keyed by goods
 * ID; the static getters read it after Initialize runs.
 */
using UnityEngine;
using System.Collections.Generic;
using Evlalin;
using Debug = Evlalin.Debug;

namespace Table
{
public class	GoodsTable
{
	// ------------------------------------------------
	// データ エントリー
	// ------------------------------------------------
	private class	GoodsData
	{
		public string		_name;
		public ValueInt		_possessionNumMax;
	}
	// ------------------------------------------------
	// メンバ変数
	// ------------------------------------------------
	static	bool	_initialize;
	/// <summary>
	/// Filled only by Initialize. A reload clears it first, while a plain repeat call leaves it
	/// untouched.
	/// </summary>
	static	Dictionary<ValueUInt, GoodsData>	_datas;


	// ------------------------------------------------
	// 静的メンバ関数
	// ------------------------------------------------
	static GoodsTable()
	{
		_initialize							= false;
		_datas								= new Dictionary<ValueUInt, GoodsData>();
	}

	public static int GetSize()
	{
		return _datas.Count;
	}
	/// <summary>
	/// Example: with 5 goods, recordIndex 0 to 4 map to keys in enumeration order and 5 throws
	/// IndexOutOfRangeException.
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

	public static string GetName(uint goodsID)
	{
		return (_datas[new ValueUInt(goodsID)]._name);
	}

	public static int GetPossessionNumMax(uint goodsID)
	{
		return (_datas[new ValueUInt(goodsID)]._possessionNumMax.value);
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
			if( GoodsTable._initialize )
			{
				return;
			}
		}

		Debug.Log("Table.GoodsTable.Initialize()");

		string						assetName;
		TextAsset	textAsset	= Game.Utility.Asset.Load<TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/GoodsTable", ".csv", out assetName);
		if( textAsset == null )
		{
			// NOTE: CSVファイル読み込み失敗
			Debug.LogFormat("<color=red>[Table.GoodsTable] ERROR! Failure Asset Load.</color>");
			return;
		}
		string[][] data = CSV.ReadCSV(textAsset);
		Debug.LogFormat("-> ver.{0}", data[0][0]);

		for (int j = 1; j < data.Length; j++)
		{
			ValueUInt	key					= new ValueUInt();
			GoodsData	element;

			int		k						= 0;

			// Each row needs at least three cells: ID, name and cap. The cap goes through
			// int.Parse, so a negative value loads as it is.
			key.value				= uint.Parse( data[j][k] );	k++;

			// 項目を用意
			element					= new GoodsData();
			
			element._name				= data[j][k];	k++;
			element._possessionNumMax.value		= int.Parse( data[j][k] );	k++;

			// 確定.
			_datas.Add(key, element);
		}

		// Set only after every row has loaded; a missing asset or a parse exception leaves the
		// table retryable without reload.
		GoodsTable._initialize	= true;
	}
}
}
