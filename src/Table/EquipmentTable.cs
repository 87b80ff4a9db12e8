/*
 * Loads equipment records from a CSV asset into a static dictionary keyed by equipment ID, using a
 * load flag of its own rather than one from TableBase. Row 0 carries the version in its first
 * cell, and each later row is one record of 13 columns in fixed order. GetText turns the stored
 * description into a format string by replacing [force-part-parameter] markers with numbered
 * placeholders. It then fills those placeholders with the buff-part parameters of the equipment
 * forces read from EquipmentForceTable.
 */
using TextAsset = UnityEngine.TextAsset;

namespace Table
{
	public class EquipmentTable
	{

		private class EquipmentData
		{
			public string                          _name;
			public MinoType.EquipmentRarity        _equipmentRarity;
			public MinoType.EquipmentCategory      _equipmentCategory;
			public MinoType.EquipmentType          _equipmentType;
			public Evlalin.ValueInt               _buyPrice;
			public string                          _text;
			public Evlalin.ValueInt               _baseValue;
			public Evlalin.ValueInt               _maxValue;
			public System.Collections.Generic.List<Evlalin.ValueUInt>     _equipmentForceIDs;
		}

		//--------------------------------------------------
		//定数
		public const int  equipmentForceNum      = 4;

		//--------------------------------------------------

		private static bool                                               _initialize;
		private static System.Collections.Generic.Dictionary<Evlalin.ValueUInt, EquipmentData>    _datas          = new System.Collections.Generic.Dictionary<Evlalin.ValueUInt, EquipmentData>();

		//--------------------------------------------------
		//Public
		//--------------------------------------------------
		public static void Initialize(bool reload = false)
		{
			if(reload)
			{
				_datas.Clear();
			}
			else if(_initialize)
			{
				return;
			}

			Evlalin.Debug.Log("Table.EquipmentTable.Initialize()");

			string path;
			TextAsset	asset	    = Game.Utility.Asset.Load<TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/EquipmentTable", ".csv", out path);
			// If the asset load returns null, this logs an error and returns with _initialize
			// still false, so the next call tries to load again.
			if(asset==null)
			{
				Evlalin.Debug.LogFormat("<color=red>[Table.EquipmentTable] ERROR! Failure Asset Load.</color>");
				return;
			}

			string[][] table	= Evlalin.CSV.ReadCSV(asset);

			Evlalin.Debug.LogFormat("-> ver.{0}",table[0][0]);

			// The loop starts at 1 to skip the version row. A malformed number cell makes
			// int.Parse or uint.Parse throw, a row with fewer than 13 cells throws on indexing,
			// and a repeated ID makes Add throw. In each case the earlier rows stay loaded and
			// _initialize stays false.
			for(int i=1;i<table.Length;++i)
			{
				var	id					= new Evlalin.ValueUInt();
				var equipmentData	   = new EquipmentData();
				int column            = 0;
				{
					id.value                      = uint.Parse(table[i][column++]);
					equipmentData._name              = table[i][column++];
					equipmentData._equipmentRarity      = MinoType.ConvertEquipmentRarity.Convert(int.Parse(table[i][column++]));
					equipmentData._equipmentCategory    = MinoType.ConvertEquipmentCategory.Convert(int.Parse(table[i][column++]));
					equipmentData._equipmentType        = MinoType.ConvertEquipmentType.Convert(int.Parse(table[i][column++]));
					equipmentData._buyPrice.value        = int.Parse(table[i][column++]);
					equipmentData._text               = table[i][column++];
					equipmentData._baseValue.value       = int.Parse(table[i][column++]);
					equipmentData._maxValue.value        = int.Parse(table[i][column++]);

					equipmentData._equipmentForceIDs	= new System.Collections.Generic.List<Evlalin.ValueUInt>();
					// The last 4 columns are equipment force IDs. InvalidID entries are skipped,
					// so GetEquipmentForceNum ranges from 0 to 4.
					for(int j = 0; j < equipmentForceNum; j++) {
						Evlalin.ValueUInt equipmentForceID = new Evlalin.ValueUInt();
						equipmentForceID.value = uint.Parse(table[i][column++]);
						if(equipmentForceID.value != Game.Defines.InvalidID)
						{
							equipmentData._equipmentForceIDs.Add(equipmentForceID);
						}
					}
				}
				_datas.Add(id, equipmentData);
			}

			_initialize    = true;
		}

		public static int GetSize()
		{
			return _datas.Count;
		}

		/// <summary>
		/// Returns the key at recordIndex in dictionary enumeration order, rebuilding the key array
		/// on each call.
		/// </summary>
		public static uint GetID(uint recordIndex)
		{
			var array = new Evlalin.ValueUInt[GetSize()];
			int count = 0;
			foreach(Evlalin.ValueUInt key in _datas.Keys)
			{
				array[count] = key;
				++count;
			}
			return array[recordIndex].value;
		}

		//--------------------------------------------------
		//情報取得
		//--------------------------------------------------
		public static string GetName(uint equipmentID)
		{
			return _datas[new Evlalin.ValueUInt(equipmentID)]._name;
		}

		public static MinoType.EquipmentRarity GetEquipmentRarity(uint equipmentID)
		{
			return _datas[new Evlalin.ValueUInt(equipmentID)]._equipmentRarity;
		}

		public static MinoType.EquipmentCategory GetEquipmentCategory(uint equipmentID)
		{
			return _datas[new Evlalin.ValueUInt(equipmentID)]._equipmentCategory;
		}

		public static MinoType.EquipmentType GetEquipmentType(uint equipmentID)
		{
			return _datas[new Evlalin.ValueUInt(equipmentID)]._equipmentType;
		}

		public static int GetBuyPrice(uint equipmentID)
		{
			return _datas[new Evlalin.ValueUInt(equipmentID)]._buyPrice.value;
		}

		//---
		//説明
		//---
		public static string GetText(uint equipmentID)
		{
			// The array has 160 slots, one per [i-j-k] marker. Entries for absent forces or buff
			// parts stay null, and string.Format renders those as empty text.
			object[] args  = new object[EquipmentTable.equipmentForceNum * EquipmentForceTable.buffPartsInfoNum * EquipmentForceTable.partyBuffPartsParameterNum];
			int equipmentForceNum = Table.EquipmentTable.GetEquipmentForceNum(equipmentID);
			// With no forces, the stored text is returned as it is, markers included.
			if(equipmentForceNum > 0)
			{
				//--------------------
				//装備の力
				for(int ii=0;ii<EquipmentTable.equipmentForceNum;ii++)
				{
					if(ii < equipmentForceNum)
					{
						var equipForceID = Table.EquipmentTable.GetEquipmentForceID(equipmentID, ii);

						int buffPartsNum = Table.EquipmentForceTable.GetBuffPartsNum(equipForceID);
						for(int jj=0;jj<buffPartsNum;jj++)
						{
							Table.EquipmentForceTable.BuffPartsInfo info = Table.EquipmentForceTable.GetBuffPartsInfo(equipForceID,jj);
							//パラメータは10
							for(int kk=0;kk<10;kk++)
							{
								// This matches the numbering in GetFormatText because
								// equipmentForceNum and buffPartsInfoNum are both 4. For example,
								// ii=1, jj=2, kk=4 gives 40 + 20 + 4 = 64, which is the
								// placeholder {64} that replaced [2-3-5]. Note that ii and jj
								// count only the valid, compacted forces and buff parts.
								int index = ii*EquipmentTable.equipmentForceNum*10+jj*10+kk;
								args[index] = info._parameters[kk]._value.value;
							}
						}
					}
				}

				var text   = GetFormatText(_datas[new Evlalin.ValueUInt(equipmentID)]._text);
				return string.Format(text, args);
			}

			return _datas[new Evlalin.ValueUInt(equipmentID)]._text;
		}

		/// <summary>
		/// Rewrites each marker [i-j-k], with i, j and k counted from 1, into {index}, where index
		/// = (i-1)*40 + (j-1)*10 + (k-1). So [1-1-1] becomes {0} and [4-4-10] becomes {159}, and
		/// markers outside these ranges are left as they are.
		/// </summary>
		private static string GetFormatText(string text)
		{
			int index = 0;
			for(int i = 0; i < EquipmentTable.equipmentForceNum; i++)
			{
				for(int j = 0; j < EquipmentForceTable.buffPartsInfoNum; j++)
				{
					for(int k = 0; k < EquipmentForceTable.partyBuffPartsParameterNum; k++)
					{
						var before = "["+(i+1)+"-"+(j+1)+"-"+(k+1)+"]";
						var after  = "{"+index+"}";
						text       = text.Replace(before, after);
						index++;
					}
				}
			}

			return text;
		}

		public static int GetBaseValue(uint equipmentID)
		{
			return _datas[new Evlalin.ValueUInt(equipmentID)]._baseValue.value;
		}

		public static int GetMaxValue(uint equipmentID)
		{
			return _datas[new Evlalin.ValueUInt(equipmentID)]._maxValue.value;
		}

		public static int GetEquipmentForceNum(uint equipmentID)
		{
			return _datas[new Evlalin.ValueUInt(equipmentID)]._equipmentForceIDs.Count;
		}

		public static uint GetEquipmentForceID(uint equipmentID, int equipmentForceIndex)
		{
			return _datas[new Evlalin.ValueUInt(equipmentID)]._equipmentForceIDs[equipmentForceIndex].value;
		}

	}
}
