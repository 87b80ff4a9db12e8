/*
 * Loads dish records from the binary asset "FoodTable" into a static dictionary keyed by food ID
 * and serves them through static getters. Initialize reads a record count and then each record
 * field by field. It converts enum codes through the MinoType converters and drops empty
 * cook-category and recipe slots. Getters build a ValueUInt from the ID, so an ID that is not in
 * the table throws KeyNotFoundException. The initialization flag used here is the one inherited
 * from TableBase.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;
using System.IO;
using Evlalin;
using Debug = Evlalin.Debug;

namespace Table
{
public class	FoodTable	: TableBase
{
	// ------------------------------------------------
	// データ構造体共通
	// ------------------------------------------------
	public const	int		cutleryNum							= 3;
	public const	int		cookCategoryNum						= 3;
	public const	int		recipeInfoNum						= 3;

	// ------------------------------------------------
	// データ提供クラス
	// ------------------------------------------------
	public class RecipeInfo
	{
		public ValueUInt	_ingredientID;
		public ValueInt		_num;
		public RecipeInfo()
		{
		}
	}
	// ------------------------------------------------
	// データ エントリー
	// ------------------------------------------------
	private class	FoodData
	{
		public string				_name;
		public ValueUInt		 	_dishID;
		public	ValueUInt[]			_cutleryIDs;
		public MinoType.GoodNutrientType	_goodNutrientType;
		public MinoType.FoodCategory		_foodCategory;
		public MinoType.FoodGrade			_foodGrade;
		public	List<MinoType.CookCategory>		_cookCategorys;
		public MinoType.FoodTemperature		_foodTemperature;
		public ValueInt			_EXP;
		public ValueInt			_restaurantEXP;
		public ValueInt			_restaurantRank;
		public ValueUInt		_charaAutoSkillID; 
		public ValueInt			_cellPrice;

		public List<RecipeInfo>	_recipeInfos;

		public bool				_enableShare;
	}
	// ------------------------------------------------
	// メンバ変数
	// ------------------------------------------------
	static	Dictionary<ValueUInt, FoodData>	_datas;


	// ------------------------------------------------
	// メンバ関数
	// ------------------------------------------------
	public FoodTable()
	{
	}
	// ------------------------------------------------
	// 静的メンバ関数
	// ------------------------------------------------
	static FoodTable()
	{
		// FoodTable declares no flag of its own, so this line and the end of Initialize write
		// TableBase._initialize. FloorTable hides that field with its own.
		_initialize							= false;
		_datas								= new Dictionary<ValueUInt, FoodData>();
	}

	public static int GetSize()
	{
		return _datas.Count;
	}
	/// <summary>
	/// Uses the same key-array lookup as the other tables: it indexes into dictionary enumeration
	/// order, with valid indices from 0 to GetSize()-1.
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

	public static string GetName(uint foodID)
	{
		return (_datas[new ValueUInt(foodID)]._name);
	}

	public static uint GetDishID(uint foodID)
	{
		return (_datas[new ValueUInt(foodID)]._dishID.value);
	}
	/// <summary>
	/// Cutlery slots are stored unfiltered, so cutleryIndex 0 to 2 works for any loaded food and
	/// returns whatever ID the file holds for that slot.
	/// </summary>
	public static uint GetCutleryID( uint foodID, int cutleryIndex )
	{
		return (_datas[new ValueUInt(foodID)]._cutleryIDs[cutleryIndex].value);
	}
	public static MinoType.GoodNutrientType GetGoodNutrientType( uint foodID )
	{
		return (_datas[new ValueUInt(foodID)]._goodNutrientType);
	}
	public static MinoType.FoodGrade GetFoodGrade( uint foodID )
	{
		return (_datas[new ValueUInt(foodID)]._foodGrade);
	}
	public static MinoType.FoodCategory GetFoodCategory( uint foodID )
	{
		return (_datas[new ValueUInt(foodID)]._foodCategory);
	}

	/// <summary>
	/// Count of categories that did not convert to None, from 0 to cookCategoryNum.
	/// </summary>
	public static int GetCookCategoryNum( uint foodID )
	{
		return (_datas[new ValueUInt(foodID)]._cookCategorys.Count);
	}
	public static MinoType.CookCategory GetCookCategory( uint foodID, int cookcategoryIndex )
	{
		return (_datas[new ValueUInt(foodID)]._cookCategorys[cookcategoryIndex]);
	}
	public static MinoType.FoodTemperature GetFoodTemperature( uint foodID )
	{
		return (_datas[new ValueUInt(foodID)]._foodTemperature);
	}

	public static int GetExp( uint foodID )
	{
		return (_datas[new ValueUInt(foodID)]._EXP.value);
	}
	public static int GetRestaurantRank( uint foodID )
	{
		return (_datas[new ValueUInt(foodID)]._restaurantRank.value);
	}

	public static uint GetCharaAutoSkill( uint foodID )
	{
		return (_datas[new ValueUInt(foodID)]._charaAutoSkillID.value);
	}

	public static int GetCellPrice( uint foodID )
	{
		return (_datas[new ValueUInt(foodID)]._cellPrice.value);
	}

	/// <summary>
	/// Derived from the category alone: true only when the category is FoodCategory.LimitBreak.
	/// </summary>
	public static bool IsPermitFood( uint foodID )
	{
		return (GetFoodCategory(foodID) == MinoType.FoodCategory.LimitBreak);
	}
	public static bool IsEventFood( uint foodID )
	{
		return (GetFoodCategory(foodID) == MinoType.FoodCategory.Event);
	}

	/// <summary>
	/// Returns 0 to recipeInfoNum entries. Index 0 is the first file slot whose ingredient ID is
	/// not InvalidID.
	/// </summary>
	public static int GetRecipeNum( uint foodID )
	{
		return (_datas[new ValueUInt(foodID)]._recipeInfos.Count);
	}
	public static RecipeInfo GetRecipeInfo( uint foodID, int recipeInfoIndex )
	{
		return (_datas[new ValueUInt(foodID)]._recipeInfos[recipeInfoIndex]);
	}

	/// <summary>
	/// True only when the record's share field held exactly 1; 0, 2 or any other stored value reads
	/// as false.
	/// </summary>
	public static bool IsEnableShare( uint foodID )
	{
		return (_datas[new ValueUInt(foodID)]._enableShare);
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
			if( FoodTable._initialize )
			{
				return;
			}
		}

		float timeRecorder = Time.realtimeSinceStartup;

		// 読み込んで解析
		BinaryReader	binaryReader	= TableBase.Load( "FoodTable" );
		// A null reader returns with the flag unchanged and, after a reload, an empty table.
		if (null == binaryReader)
		{
			return;
		}


		timeRecorder = Time.realtimeSinceStartup - timeRecorder;
		Debug.Log("【1】 : " + timeRecorder.ToString("0.00000"));



		timeRecorder = Time.realtimeSinceStartup;

		// オブジェクト化
		int	size										= binaryReader.ReadInt32();
		for( int i = 0; i < size; ++i )
		{
			ValueUInt key;
			key					= new ValueUInt();
			FoodData	addData	= new FoodData();
			key.value						= binaryReader.ReadUInt32();
			
			// The name follows the ID and is read through TableBase.GetStringByBinary with a
			// length argument of 32. The dish ID read next starts wherever that call leaves the
			// stream.
			addData._name					= TableBase.GetStringByBinary(binaryReader, 32);

			addData._dishID.value						= binaryReader.ReadUInt32();
			addData._cutleryIDs				= new ValueUInt[FoodTable.cutleryNum];
			for( int j = 0; j < FoodTable.cutleryNum; j++ )
			{
				addData._cutleryIDs[j].value				= binaryReader.ReadUInt32();
			}

			// The read order is nutrient type, grade, category, which differs from the field order
			// in FoodData; only the read order must match the file.
			addData._goodNutrientType		= MinoType.ConvertGoodNutrientType.Convert(binaryReader.ReadInt32());
			addData._foodGrade				= MinoType.ConvertFoodGrade.Convert(binaryReader.ReadInt32());
			addData._foodCategory			= MinoType.ConvertFoodCategory.Convert(binaryReader.ReadInt32());
			
			addData._cookCategorys			= new List<MinoType.CookCategory>();
			for( int j = 0; j < FoodTable.cookCategoryNum; j++ )
			{
				// Each code goes through ConvertCookCategory, and slots that convert to None are
				// skipped, so category order follows the file.
				MinoType.CookCategory	cookCategory				= MinoType.ConvertCookCategory.Convert(binaryReader.ReadInt32());
				if( cookCategory != MinoType.CookCategory.None )
				{
					addData._cookCategorys.Add(cookCategory);
				}
			}
			addData._foodTemperature		= MinoType.ConvertFoodTemperature.Convert(binaryReader.ReadInt32());

			addData._EXP.value				= binaryReader.ReadInt32();
			addData._restaurantEXP.value	= binaryReader.ReadInt32();
			addData._restaurantRank.value	= binaryReader.ReadInt32();

			addData._charaAutoSkillID.value			= binaryReader.ReadUInt32();

			addData._cellPrice.value		= binaryReader.ReadInt32();

			
			addData._recipeInfos			= new List<FoodTable.RecipeInfo>();
			for( int j = 0; j < FoodTable.recipeInfoNum; j++ )
			{
				RecipeInfo	recipeInfo	= new RecipeInfo();
				recipeInfo._ingredientID.value			= binaryReader.ReadUInt32();
				recipeInfo._num.value					= binaryReader.ReadInt32();
				if( recipeInfo._ingredientID.value != Game.Defines.InvalidID )
				{
					addData._recipeInfos.Add(recipeInfo);
				}
			}

			// 共有化できるアイテムかの判定
			addData._enableShare			= (binaryReader.ReadInt32() == 1);

			// A repeated food ID makes Dictionary.Add throw ArgumentException, which ends the load
			// before the flag is set.
			_datas.Add(key, addData);
		}

		timeRecorder = Time.realtimeSinceStartup - timeRecorder;
		Debug.Log("【3】 : " + timeRecorder.ToString("0.00000"));

		// Reached only after every record is parsed; an exception or a null reader leaves the flag
		// as it was.
		TableBase._initialize								= true;
	}
}
}
