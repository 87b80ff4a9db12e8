/*
 * Holds food dictionary entries, each a food ID and the time its entry opens, loaded from a CSV
 * asset into a static list in row order. Initialize must run first. GetOpenList and IsOpen then
 * compare each open time with a time the caller supplies.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Evlalin;
using Debug = Evlalin.Debug;

namespace Table
{
public class	FoodDictionaryTable
{
	// ------------------------------------------------
	// データ エントリー
	// ------------------------------------------------
	private class	FoodDictionaryData
	{
		public ValueUInt	_foodID;
		public DateTime		_openTime;
	}

	// ------------------------------------------------
	// メンバ変数
	// ------------------------------------------------
	static	bool	_initialize;

	/// <summary>
	/// A list index equals the CSV row number minus one, since row 0 carries only the version cell.
	/// </summary>
	static	List<FoodDictionaryData>	_datas;

	// ------------------------------------------------
	// 静的メンバ関数
	// ------------------------------------------------
	static FoodDictionaryTable()
	{
		_initialize							= false;
		_datas								= new List<FoodDictionaryData>();
	}

	public static int GetSize()
	{
		return _datas.Count;
	}
	public static uint GetFoodID( int index )
	{
		return (_datas[index]._foodID.value);
	}
	public static DateTime GetOpenTime( int index )
	{
		return (_datas[index]._openTime);
	}

	/// <summary>
	/// 公開済みの料理IDのリストを取得.
	/// </summary>
	public static List<uint> GetOpenList( DateTime nowTime )
	{
		// The result follows list order and contains a food ID twice if the CSV repeats it.
		List<uint>	openList	= new List<uint>();
		for( int i = 0; i < _datas.Count; i++ )
		{
			// 公開済みかを確認する.
			if( FoodDictionaryTable.IsOpen(i, nowTime) )
			{
				openList.Add( FoodDictionaryTable.GetFoodID(i) );
			}
		}
		return	openList;
	}

	/// <summary>
	/// 料理図鑑が開放済みかを判定.
	/// </summary>
	public static bool IsOpen( int index, DateTime nowTime )
	{
		DateTime openTime	= GetOpenTime(index);
		// The test is strictly earlier, so an entry whose open time equals nowTime is still
		// closed. DateTime comparison uses ticks only, so nowTime and the CSV times must share the
		// same time base.
		if( openTime < nowTime )
		{
			return	true;
		}
		return	false;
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
			if( FoodDictionaryTable._initialize )
			{
				return;
			}
		}

		Debug.Log("Table.FoodDictionaryTable.Initialize()");

		string						assetName;
		TextAsset	textAsset	= Game.Utility.Asset.Load<TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/FoodDictionaryTable", ".csv", out assetName);
		if( textAsset == null )
		{
			// NOTE: CSVファイル読み込み失敗
			Debug.LogFormat("<color=red>[Table.FoodDictionaryTable] ERROR! Failure Asset Load.</color>");
			return;
		}
		string[][] data = CSV.ReadCSV(textAsset);
		Debug.LogFormat("-> ver.{0}", data[0][0]);

		for (int j = 1; j < data.Length; j++)
		{
			FoodDictionaryData	element							= new FoodDictionaryData();
			int	k																	= 0;
			// Each row holds a food ID, then an open time. A cell that fails to parse throws,
			// leaving the flag false with earlier rows already added.
			element._foodID.value				= uint.Parse( data[j][k] );	k++;
			element._openTime					= DateTime.Parse( data[j][k], System.Globalization.CultureInfo.InvariantCulture );	k++;

			// 確定.
			_datas.Add(element);
		}

		FoodDictionaryTable._initialize	= true;
	}
}
}
