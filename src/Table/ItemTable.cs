/*
 * Loads item rows from CSV, each with a name, a template text and up to four skill parts of ten
 * numeric parameters, and turns them into display text and buff lists. GetText rewrites
 * "[part-parameter]" markers in the template into String.Format slots via GetFormatText and fills
 * them from the parts' parameters. GetBuffInfo reads the flat parameter list from
 * GetParameterValues to build CharaSkillTable.UseBuffData entries. Initialize must fill the table
 * first.
 */
using UnityEngine;
using Evlalin;
using System;
using System.Collections.Generic;
using Game;
using Debug = Evlalin.Debug;

namespace Table
{
	public class ItemTable
	{
		/// <summary>
		/// Together these fix the parameter list at 4 × 10 = 40 entries, indexed part × 10 +
		/// parameter.
		/// </summary>
		public const int skillPartsInfoNum = 4;
		public const int skillPartsParameterNum = 10;

		public static int GetSize()
		{
			return _datas.Count;
		}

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

		public static string GetName(uint itemID)
		{
			return _datas[new ValueUInt(itemID)]._name;
		}

		public static string GetText(uint itemID)
		{
			// Always passes 40 arguments so every slot GetFormatText can produce has a value, and
			// parts past the stored count contribute ten zeros each. For example, an item with one
			// stored part fills slots 0 to 9 from it and slots 10 to 39 with 0.
			List<object> paramters = new List<object>();
			int skillNum = GetSkillPartsNum(itemID);
			for (int skillPartsIndex = 0; skillPartsIndex < skillPartsInfoNum; ++skillPartsIndex)
			{
				if (skillPartsIndex < skillNum)
				{
					SkillPartsInfo info = ItemTable.GetSkillPartsInfo(itemID, skillPartsIndex);
					
					for (int parameterIndex = 0; parameterIndex < skillPartsParameterNum; ++parameterIndex)
					{
						paramters.Add(info._parameters[parameterIndex].value);
					}
				}
				else
				{
					for (int parameterIndex = 0; parameterIndex < skillPartsParameterNum; ++parameterIndex)
					{
						paramters.Add(0);
					}
				}
			}
			return String.Format(GetFormatText(_datas[new ValueUInt(itemID)]._text), paramters.ToArray());
		}
		
		//テキストにパラメーター用文字を置き換える
		public static string GetFormatText(string text)
		{
			// Marker numbers are 1-based and slots 0-based: "[2-3]" becomes "{12}" since
			// (2-1)×10+(3-1)=12. The closing bracket keeps "[1-1]" from matching inside "[1-10]".
			// Any other literal { or } in the text reaches String.Format in GetText and must be
			// doubled.
			for (int skillIndex = 0; skillIndex < ItemTable.skillPartsInfoNum; ++skillIndex)
			{
				for (int parameterIndex = 0; parameterIndex < ItemTable.skillPartsParameterNum; ++parameterIndex)
				{
					string sourceText = "[" + (skillIndex + 1) + "-" + (parameterIndex + 1) + "]";
					string replaceText = "{" + (skillIndex * ItemTable.skillPartsParameterNum + parameterIndex) +"}";

					text = text.Replace(sourceText, replaceText);
				}
			}
			return text;
		}

		public static List<object> GetParameterValues(uint itemID)
		{
			List<object> paramters = new List<object>();
			int skillNum = GetSkillPartsNum(itemID);
			for (int skillIndex = 0; skillIndex < skillPartsInfoNum; ++skillIndex)
			{
				// A fresh array starts as zeros, so missing parts yield ten 0f values; every entry
				// is boxed from a float, which lets GetBuffInfo unbox with (float).
				float[] paramList = new float[skillPartsParameterNum];

				if (skillIndex < skillNum)
				{
					SkillPartsInfo info = ItemTable.GetSkillPartsInfo(itemID, skillIndex);
					
					for (int parameterIndex = 0; parameterIndex < skillPartsParameterNum; ++parameterIndex)
					{
						paramList[parameterIndex] = info._parameters[parameterIndex].value;
					}
				}
				for (int parameterIndex = 0; parameterIndex < skillPartsParameterNum; ++parameterIndex)
				{
					paramters.Add(paramList[parameterIndex]);
				}
			}
			return paramters;
		}

		/// <summary>
		/// Part 400065 reads buff ID and value pairs from slots 2/3 and 4/5 of its own block.
		/// Other parts use their own first
		/// parameter as the value for every buff they yield.
		/// </summary>
		public static List<CharaSkillTable.UseBuffData> GetBuffInfo(uint itemID)
		{
			List<object> paramters = ItemTable.GetParameterValues(itemID);

			List<CharaSkillTable.UseBuffData> buffList = new List<CharaSkillTable.UseBuffData>();
			int skillNum = GetSkillPartsNum(itemID);
			for (int skillIndex = 0; skillIndex < skillNum; ++skillIndex)
			{
				SkillPartsInfo info = ItemTable.GetSkillPartsInfo(itemID, skillIndex);
				if (info._charaSkillPartsID.value != Defines.InvalidID)
				{
					if (info._charaSkillPartsID.value == 400065)
					{
						// Parameters for the part at skillIndex start at skillIndex × 10; for the
						// third part, offset 20, the buff IDs sit at 22 and 24.
						int offset = skillIndex * skillPartsParameterNum;
						// Buff IDs are stored as floats, so (uint)(float) truncates, for example
						// 7.0 to 7, and a zero ID slot adds no buff.
						if ((uint)(float)paramters[offset + 2] != 0)
						{
							CharaSkillTable.UseBuffData buffData = new CharaSkillTable.UseBuffData();
							buffData._buffID = (uint)(float)paramters[offset + 2];
							buffData._parameterValues = (float)paramters[offset + 3];
							buffList.Add(buffData);
						}
						if ((uint)(float)paramters[offset + 4] != 0)
						{
							CharaSkillTable.UseBuffData buffData = new CharaSkillTable.UseBuffData();
							buffData._buffID = (uint)(float)paramters[offset + 4];
							buffData._parameterValues = (float)paramters[offset + 5];
							buffList.Add(buffData);
						}
					}
					else
					{
						// Buff IDs for any other part ID come from CharaSkillPartsGenerator, and
						// when it returns null the part adds no buffs.
						var useDatas = DungeonPlayScene.CharaSkillPartsGenerator.GetSkillUseBuffData(info._charaSkillPartsID.value);
						if (useDatas != null)
						{
							for (int dataIndex = 0; dataIndex < useDatas.Length; ++dataIndex)
							{
								CharaSkillTable.UseBuffData buffData = new CharaSkillTable.UseBuffData();
								buffData._buffID = useDatas[dataIndex];
								buffData._parameterValues = (float)paramters[skillIndex * skillPartsParameterNum + 0];
								buffList.Add(buffData);
							}
						}
					}
				}
			}
			return buffList;
		}

		public static int GetSkillPartsNum(uint itemID)
		{
			// Counts only parts kept at load, so stored part indices are compacted: if a row's
			// first part is invalid and its second valid, the second becomes index 0 and its
			// values fill the "[1-n]" markers.
			return _datas[new ValueUInt(itemID)]._skillPartsInfos.Count;
		}

		public static SkillPartsInfo GetSkillPartsInfo(uint itemID, int skillPartsIndex)
		{
			return _datas[new ValueUInt(itemID)]._skillPartsInfos[skillPartsIndex];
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

			Debug.Log("Table.ItemTable.Initialize()");

			TextAsset file;
			{
				string path;
				file = Game.Utility.Asset.Load<TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/ItemTable", ".csv", out path);
				if (file == null)
				{
					Debug.LogFormat("<color=red>[Table.ItemTable] ERROR! Failure Asset Load.</color>");
					return;
				}
			}

			string[][] grid = CSV.ReadCSV(file);
			
			Debug.LogFormat("-> ver.{0}", grid[0][0]);

			// Each row has 3 + 4 × (1 + 10) = 47 cells: ID, name, text, then four blocks of a part
			// ID followed by ten parameters.
			for (int rowIndex = 1; rowIndex < grid.Length; ++rowIndex)
			{
				ValueUInt itemID = new ValueUInt();
				ItemData itemData = new ItemData();

				int colIndex = 0;

				itemID.value = uint.Parse(grid[rowIndex][colIndex]);
				++colIndex;
				itemData._name = grid[rowIndex][colIndex];
				++colIndex;
				itemData._text = grid[rowIndex][colIndex];
				++colIndex;

				itemData._skillPartsInfos = new List<SkillPartsInfo>();
				for (int skillPartsIndex = 0; skillPartsIndex < skillPartsInfoNum; ++skillPartsIndex)
				{
					SkillPartsInfo info = new SkillPartsInfo();

					info._charaSkillPartsID.value = uint.Parse(grid[rowIndex][colIndex]);
					++colIndex;
					info._parameters = new ValueFloat[skillPartsParameterNum];
					for (int parameterIndex = 0; parameterIndex < skillPartsParameterNum; ++parameterIndex)
					{
						info._parameters[parameterIndex] = new ValueFloat();
						// float.Parse uses the invariant culture, so the CSV uses '.' as the
						// decimal separator.
						info._parameters[parameterIndex].value = float.Parse(grid[rowIndex][colIndex], System.Globalization.CultureInfo.InvariantCulture);
						++colIndex;
					}

					// All eleven cells of a block are consumed before this check, so the column
					// index stays aligned even when a part is dropped.
					if (info._charaSkillPartsID.value != Defines.InvalidID)
					{
						itemData._skillPartsInfos.Add(info);
					}
				}

				_datas.Add(itemID, itemData);
			}

			_initialize = true;
		}

		public class SkillPartsInfo
		{
			public ValueUInt _charaSkillPartsID;
			public ValueFloat[] _parameters;
		}

		private class ItemData
		{
			public string _name;
			public string _text;
			public List<SkillPartsInfo> _skillPartsInfos;
		}

		private static bool _initialize = false;
		private static Dictionary<ValueUInt, ItemData> _datas = new Dictionary<ValueUInt, ItemData>();
	}
}
