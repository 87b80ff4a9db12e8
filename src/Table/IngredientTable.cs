/*
 * Parses the ingredient CSV into a dictionary keyed by ingredient ID and answers name, text,
 * rarity, grade, buy price and nutrient type for an ID. Initialize fills the table once, or clears
 * and refills it on reload; each getter indexes the dictionary directly, so an ID absent from the
 * CSV throws KeyNotFoundException.
 */
using UnityEngine;
using Evlalin;
using System;
using System.Collections.Generic;
using Game;
using Debug = Evlalin.Debug;

namespace Table
{
	public class IngredientTable
	{
		public static int GetSize()
		{
			return _datas.Count;
		}

		/// <summary>
		/// Rebuilds the key array on each call, so looping over all records with GetID costs time
		/// proportional to the table size on every call.
		/// </summary>
		public static uint GetID(uint recordIndex)
		{
			ValueUInt[] keys = new ValueUInt[GetSize()];

			int keyIndex = 0;
			foreach (ValueUInt key in _datas.Keys)
			{
				keys[keyIndex] = key;
				++keyIndex;
			}

			return keys[recordIndex].value;
		}

		public static string GetName(uint ingredientID)
		{
			return _datas[new ValueUInt(ingredientID)]._name;
		}

		public static string GetText(uint ingredientID)
		{
			return _datas[new ValueUInt(ingredientID)]._text;
		}

		public static MinoType.IngredientRarity GetIngredientRarity(uint ingredientID)
		{
			return _datas[new ValueUInt(ingredientID)]._ingredientRarity;
		}

		public static MinoType.IngredientGrade GetIngredientGrade(uint ingredientID)
		{
			return _datas[new ValueUInt(ingredientID)]._ingredientGrade;
		}

		public static int GetBuyPrice(uint ingredientID)
		{
			return _datas[new ValueUInt(ingredientID)]._buyPrice.value;
		}
		
		public static MinoType.GoodNutrientType GetGoodNutrientType(uint ingredientID)
		{
			return _datas[new ValueUInt(ingredientID)]._goodNutrientType;
		}

		public static void Initialize(bool reload = false)
		{
			if (reload)
			{
				_datas.Clear();
			}
			else
			if (_initialize)
			{	
				return;
			}

			Debug.Log("Table.IngredientTable.Initialize()");

			TextAsset file;
			{
				string path;
				file = Game.Utility.Asset.Load<TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/IngredientTable", ".csv", out path);
				if (file == null)
				{
					Debug.LogFormat("<color=red>[Table.IngredientTable] ERROR! Failure Asset Load.</color>");
					return;
				}
			}

			// Row 0 is not data; only its first cell is read, as a version string.
			string[][] grid = CSV.ReadCSV(file);
			
			Debug.LogFormat("-> ver.{0}", grid[0][0]);

			// Each row holds seven cells: ID, name, text, rarity, grade, buy price, nutrient type.
			// A shorter row throws IndexOutOfRangeException and a non-numeric cell throws from
			// Parse.
			for (int rowIndex = 1; rowIndex < grid.Length; ++rowIndex)
			{
				ValueUInt ingredientID = new ValueUInt();
				IngredientData ingredientData = new IngredientData();

				int colIndex = 0;

				ingredientID.value = uint.Parse(grid[rowIndex][colIndex]);
				++colIndex;
				ingredientData._name = grid[rowIndex][colIndex];
				++colIndex;
				ingredientData._text = grid[rowIndex][colIndex];
				++colIndex;
				// Rarity, grade and nutrient type are stored as integers in the CSV and mapped to
				// enum values through the MinoType converters.
				ingredientData._ingredientRarity = MinoType.ConvertIngredientRarity.Convert(int.Parse(grid[rowIndex][colIndex]));
				++colIndex;
				ingredientData._ingredientGrade = MinoType.ConvertIngredientGrade.Convert(int.Parse(grid[rowIndex][colIndex]));
				++colIndex;
				ingredientData._buyPrice.value = int.Parse(grid[rowIndex][colIndex]);
				++colIndex;
				ingredientData._goodNutrientType = MinoType.ConvertGoodNutrientType.Convert(int.Parse(grid[rowIndex][colIndex]));
				++colIndex;

				// A repeated ID makes Dictionary.Add throw, leaving the rows already added in the
				// table and _initialize unset.
				_datas.Add(ingredientID, ingredientData);
			}

			_initialize = true;
		}
		
		private class IngredientData
		{
			public string _name;
			public string _text;
			public MinoType.IngredientRarity _ingredientRarity;
			public MinoType.IngredientGrade _ingredientGrade;
			public ValueInt _buyPrice;
			public MinoType.GoodNutrientType _goodNutrientType;
		}

		private static bool _initialize = false;
		private static Dictionary<ValueUInt, IngredientData> _datas = new Dictionary<ValueUInt, IngredientData>();
	}
}
