/*
 * Loads a binary table of equipment force records into a static dictionary keyed by ID and serves
 * per-record lookups of a name, two lists of interrupt info and a list of buff parts. Initialize
 * reads each record's fixed blocks in order. Interrupt slots are all kept, while buff-part slots
 * whose ID equals Game.Defines.InvalidID are dropped after their parameters have been read.
 * EquipmentTable also uses the public slot constants to size and number the placeholders in
 * equipment text.
 */
namespace Table
{
	//======================================================================
	//Name:    EquipmentForceTable
	//Summary: 装備の力テーブル
	//======================================================================
	public class EquipmentForceTable : TableBase
	{

		/// <summary>
		/// Both interrupt lists always hold 4 entries once loaded, since no interrupt slot is
		/// filtered. The buff-parts list holds 0 to 4 entries.
		/// </summary>
		private class EquipmentForceData
		{
			public string                    _name;
			public System.Collections.Generic.List<InterruptInfo>       _invokeInterruptInfos;
			public System.Collections.Generic.List<InterruptInfo>       _endInterruptInfos;
			public System.Collections.Generic.List<BuffPartsInfo>       _buffPartsInfos;
		}

		public class InterruptInfo
		{
			public MinoType.InterruptSource                       _interruptSource;
			public MinoType.InterruptTiming                       _interruptTiming;
			public MinoType.InterruptCondition[]                 _interruptConditions;
		}

		/// <summary>
		/// _parameters always has 10 non-null entries, one per float read from the file, and
		/// EquipmentTable.GetText reads them by index 0 to 9.
		/// </summary>
		public class BuffPartsInfo
		{
			public Evlalin.ValueUInt      _partyBuffPartsID;
			public BuffPartsParameter[]   _parameters;
		}

		public class BuffPartsParameter
		{
			public Evlalin.ValueFloat    _value;
		}

		//--------------------------------------------------
		//定数
		public const int  interruptConditionNum = 4;    //割り込み条件は4種
		public const int  invokeInterruptInfoNum = 4;   //発動する割り込み情報は4種
		public const int  endInterruptInfoNum = 4;      //終了する割り込み情報は4種
		public const int  buffPartsInfoNum = 4;         //バフパーツ情報は4種

		/// <summary>
		/// With 4 forces per equipment and 4 buff parts per force, this gives EquipmentTable 4 × 4
		/// × 10 = 160 format arguments per text.
		/// </summary>
		public const int  partyBuffPartsParameterNum = 10;//パーティバフパーツパラメータは10種

		//--------------------------------------------------

		static System.Collections.Generic.Dictionary<Evlalin.ValueUInt, EquipmentForceData> _datas;

		static EquipmentForceTable()
		{
			_initialize = false;
			_datas = new System.Collections.Generic.Dictionary<Evlalin.ValueUInt, EquipmentForceData>();
		}
		public EquipmentForceTable()
		{

		}

		public static int GetSize()
		{
			return _datas.Count;
		}

		/// <summary>
		/// This works like the other tables' GetID: it costs O(n) per call and throws for
		/// recordIndex outside 0 to GetSize() - 1.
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
		public static string GetName(uint equipForceID)
		{
			// All getters throw KeyNotFoundException for an ID that is not loaded, and the index
			// getters throw for positions at or past the list's Count.
			return _datas[new Evlalin.ValueUInt(equipForceID)]._name;
		}

		//---------------------
		//割り込み情報
		//---

		public static int GetInvokeInterruptNum(uint equipForceID)
		{
			return _datas[new Evlalin.ValueUInt(equipForceID)]._invokeInterruptInfos.Count;
		}

		public static InterruptInfo GetInvokeInterruptInfo(uint equipForceID, int interruptIndex)
		{
			return _datas[new Evlalin.ValueUInt(equipForceID)]._invokeInterruptInfos[interruptIndex];
		}

		public static int GetEndInterruptNum(uint equipForceID)
		{
			return _datas[new Evlalin.ValueUInt(equipForceID)]._endInterruptInfos.Count;
		}

		public static InterruptInfo GetEndInterruptInfo(uint equipForceID, int interruptIndex)
		{
			return _datas[new Evlalin.ValueUInt(equipForceID)]._endInterruptInfos[interruptIndex];
		}

		public static int GetBuffPartsNum(uint equipForceID)
		{
			return _datas[new Evlalin.ValueUInt(equipForceID)]._buffPartsInfos.Count;
		}

		public static BuffPartsInfo GetBuffPartsInfo(uint equipForceID, int buffPartsIndex)
		{
			return _datas[new Evlalin.ValueUInt(equipForceID)]._buffPartsInfos[buffPartsIndex];
		}


		//--------------------------------------------------
		//初期化
		//--------------------------------------------------
		public static void Initialize(bool reload = false)
		{
			// A reload clears the old records first, so re-adding the same IDs does not throw.
			// Otherwise the call returns once _initialize is true.
			if(reload)
			{
				_datas.Clear();
			}
			else if(_initialize)
			{
				return;
			}

			var begin	= UnityEngine.Time.realtimeSinceStartup;

			System.IO.BinaryReader br = TableBase.Load("EquipmentForceTable");
			if( br == null ) {
				return;
			}

			var end	= UnityEngine.Time.realtimeSinceStartup;
			Evlalin.Debug.Log("【1】 : "+(end-begin).ToString("0.00000"));

			begin	= UnityEngine.Time.realtimeSinceStartup;

			// Each record is a uint ID, the name, 4 invoke interrupts and 4 end interrupts of 6
			// ints each, then 4 buff parts of a uint ID and 10 floats. That makes 4 + 96 + 96 +
			// 176 = 372 bytes besides the name.
			int dataCount = br.ReadInt32();
			for(int i=0;i<dataCount;++i)
			{
				var	id					= new Evlalin.ValueUInt();
				var equipForceData	   = new EquipmentForceData();

				id.value          = br.ReadUInt32();
				equipForceData._name  = GetStringByBinary(br, 32);

				//---------------------
				//割り込み情報
				//---

				equipForceData._invokeInterruptInfos	= new System.Collections.Generic.List<InterruptInfo>();
				for(int j = 0; j < invokeInterruptInfoNum; j++) {
					InterruptInfo interruptInfo = new InterruptInfo();
					interruptInfo._interruptSource     = MinoType.ConvertInterruptSource.Convert(br.ReadInt32());
					interruptInfo._interruptTiming     = MinoType.ConvertInterruptTiming.Convert(br.ReadInt32());
					// Each interrupt is a source int, a timing int and then 4 condition ints, each
					// mapped to its MinoType enum by a converter.
					interruptInfo._interruptConditions = new MinoType.InterruptCondition[interruptConditionNum];
					for(int k = 0; k < interruptConditionNum; k++)
					{
						interruptInfo._interruptConditions[k] = MinoType.ConvertInterruptCondition.Convert(br.ReadInt32());
					}
					equipForceData._invokeInterruptInfos.Add(interruptInfo);
				}

				equipForceData._endInterruptInfos	= new System.Collections.Generic.List<InterruptInfo>();
				for(int j = 0; j < endInterruptInfoNum; j++) {
					InterruptInfo interruptInfo = new InterruptInfo();
					interruptInfo._interruptSource     = MinoType.ConvertInterruptSource.Convert(br.ReadInt32());
					interruptInfo._interruptTiming     = MinoType.ConvertInterruptTiming.Convert(br.ReadInt32());
					interruptInfo._interruptConditions = new MinoType.InterruptCondition[endInterruptInfoNum];
					for(int k = 0; k < interruptConditionNum; k++)
					{
						interruptInfo._interruptConditions[k] = MinoType.ConvertInterruptCondition.Convert(br.ReadInt32());
					}
					equipForceData._endInterruptInfos.Add(interruptInfo);
				}

				equipForceData._buffPartsInfos	= new System.Collections.Generic.List<BuffPartsInfo>();
				for(int j = 0; j < buffPartsInfoNum; j++) {
					BuffPartsInfo buffPartsInfo = new BuffPartsInfo();
					// The ID is read first but checked only after the 10 floats, so a dropped buff
					// part still consumes its 44 bytes and the next slot stays aligned.
					buffPartsInfo._partyBuffPartsID.value = br.ReadUInt32();
					buffPartsInfo._parameters = new BuffPartsParameter[partyBuffPartsParameterNum];
					for(int k = 0; k < partyBuffPartsParameterNum; k++)
					{
						buffPartsInfo._parameters[k] = new BuffPartsParameter();
						buffPartsInfo._parameters[k]._value = new Evlalin.ValueFloat();
						buffPartsInfo._parameters[k]._value.value = br.ReadSingle();
					}
					if(buffPartsInfo._partyBuffPartsID.value != Game.Defines.InvalidID)
					{
						equipForceData._buffPartsInfos.Add(buffPartsInfo);
					}
				}

				//--------------------------------------------------
				//終了
				//--------------------------------------------------
				_datas.Add(id, equipForceData);
			}

			end	= UnityEngine.Time.realtimeSinceStartup;
			Evlalin.Debug.Log("【3】 : "+(end-begin).ToString("0.00000"));

			// This is set only after every record is in the dictionary. A null reader, or an
			// exception from a duplicate ID, leaves it unchanged.
			_initialize = true;
		}

	}
}
