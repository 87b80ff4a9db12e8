/*
 * Loads character auto-skill records from a binary table into a static dictionary keyed by skill
 * ID, then answers lookups by that ID. Initialize must run first. It reads a record count, then
 * for each record a name, a confirm flag, a text, four invoke and four end interrupt slots and
 * four buff parts, keeping only the slots that are in use. Every getter indexes straight into that
 * dictionary. GetText(id, level) turns bracket placeholders in the stored text into format slots
 * and fills them from the buff-part parameters for one level.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

using Evlalin;

namespace Table 
{
	public class CharaAutoSkillTable : TableBase
	{
		/// <summary>
		/// Each buff parameter holds one value per level, so the level argument to GetText must be
		/// 0 through 9.
		/// </summary>
		public const int maxLevel = 10;
		/// <summary>
		/// These counts fix the binary layout: every record stores all slots whether used or not,
		/// so changing any count shifts every later read.
		/// </summary>
		public const int interruptConditionNum = 4;
		public const int invokeInterruptInfoNum = 4;
		public const int endInterrupInfotNum = 4;
		public const int buffPartsInfoNum = 4;
		public const int buffParameterNum = 10;

		/// <summary>
		/// Shared by all getters; only Initialize(true) empties it.
		/// </summary>
		private static Dictionary<ValueUInt, CharaAutoSkillData> _datas = new Dictionary<ValueUInt, CharaAutoSkillData>();

		static CharaAutoSkillTable()
		{
			// _initialize is not declared here; setting it false means the first Initialize call
			// performs a load.
			_initialize = false;
		}

		// Get Table Size
		public static int GetSize()
		{
			return _datas.Count;
		}

		public static uint GetID(uint recordIndex)
		{
			// Copies the keys in the dictionary's enumeration order on every call, so each call
			// walks the whole table; a recordIndex at or beyond GetSize() throws
			// IndexOutOfRangeException.
			ValueUInt[] keyAry = new ValueUInt[GetSize()];
			int keyIndex = 0;
			foreach (var key in _datas.Keys)
			{
				keyAry[keyIndex] = key;
				++keyIndex;
			}
			return keyAry[recordIndex].value;
		}



		public static string GetName(uint charaAutoSkillID)
		{
			// An unknown ID throws KeyNotFoundException from the dictionary indexer, as in every
			// getter that follows.
			return _datas[new ValueUInt(charaAutoSkillID)]._name;
		}



		public static string GetText(uint charaAutoSkillID)
		{
			return _datas[new ValueUInt(charaAutoSkillID)]._text;
		}



		public static bool GetOverwriteConfirmFlag(uint charaAutoSkillID)
		{
			return _datas[new ValueUInt(charaAutoSkillID)]._overwriteConfirmFlag;
		}



		/// <summary>
		/// Builds ten format arguments per kept buff part, so parameter q of kept part p lands at
		/// index p*10+q; with two kept parts the indices run 0 to 19.
		/// </summary>
		public static string GetText(uint charaAutoSkillID, int level)
		{
			var argList = new List<object>();
			var buffPartsNum = GetBuffPartsNum(charaAutoSkillID);
			for (var i = 0; i < buffPartsNum; ++i)
			{
				var buffPartsInfo = GetBuffPartsInfo(charaAutoSkillID, i);
				for (var j = 0; j < buffParameterNum; ++j)
				{
					argList.Add(buffPartsInfo._parameters[j][level].value);
				}
			}
			// Placeholders count positions in the kept-parts list, since parts with an invalid ID
			// were dropped at load; a placeholder beyond the built arguments makes string.Format
			// throw FormatException.
			var text = GetFormatText(_datas[new ValueUInt(charaAutoSkillID)]._text);
			return string.Format(text, argList.ToArray());
		}



		private static string GetFormatText(string text)
		{
			for (var partsIndex = 0; partsIndex < buffPartsInfoNum; ++partsIndex)
			{
				for (var parameterIndex = 0; parameterIndex < buffParameterNum; ++parameterIndex)
				{
					// Bracket numbers are 1-based: partsIndex 1, parameterIndex 2 turns "[2-3]"
					// into "{12}"; "[1-1]" cannot match inside "[1-10]" because the closing
					// bracket must follow directly.
					var before = "[" + (partsIndex + 1) + "-" + (parameterIndex + 1) + "]";
					var after = "{" + (partsIndex * buffParameterNum + parameterIndex) + "}";
					text = text.Replace(before, after);
				}
			}
			return text;
		}



		public static int GetInvokeInterruptNum(uint charaAutoSkillID)
		{
			return _datas[new ValueUInt(charaAutoSkillID)]._invokeInterruptInfos.Count;
		}



		public static InterruptInfo GetInvokeInterruptInfo(uint charaAutoSkillID, int interruptIndex)
		{
			// interruptIndex counts only slots whose timing was not None at load, so it runs from
			// 0 to GetInvokeInterruptNum()-1.
			return _datas[new ValueUInt(charaAutoSkillID)]._invokeInterruptInfos[interruptIndex];
		}


		
		public static int GetEndInterruptNum(uint charaAutoSkillID)
		{
			return _datas[new ValueUInt(charaAutoSkillID)]._endInterruptInfos.Count;
		}



		public static InterruptInfo GetEndInterruptInfo(uint charaAutoSkillID, int interruptIndex)
		{
			return _datas[new ValueUInt(charaAutoSkillID)]._endInterruptInfos[interruptIndex];
		}



		public static int GetBuffPartsNum(uint charaAutoSkillID)
		{
			return _datas[new ValueUInt(charaAutoSkillID)]._buffPartsInfos.Count;
		}



		public static BuffPartsInfo GetBuffPartsInfo(uint charaAutoSkillID, int partsIndex)
		{
			// partsIndex counts only parts kept at load, from 0 to GetBuffPartsNum()-1.
			return _datas[new ValueUInt(charaAutoSkillID)]._buffPartsInfos[partsIndex];
		}


		public static void Initialize(bool reload = false)
		{
			// Without reload, an earlier completed load returns at once; with reload the
			// dictionary is cleared first, so it stays empty if the load below fails.
			if (reload) { _datas.Clear(); } else { if(_initialize){ return; } }

			float timeStamp = Time.realtimeSinceStartup;

			BinaryReader binaryReader = Load("CharaAutoSkillTable");
			// A missing table returns without setting _initialize, so a later call tries again.
			if (null == binaryReader) { return; }

			timeStamp = Time.realtimeSinceStartup - timeStamp;
			Evlalin.Debug.Log("【1】 : " + timeStamp.ToString("0.00000"));
			timeStamp = Time.realtimeSinceStartup;

			// Fields are read strictly in order, and every record has the same size because unused
			// slots are still read before being dropped.
			int dataNum = binaryReader.ReadInt32();
			for (int dataIndex = 0; dataIndex < dataNum; ++dataIndex)
			{
				ValueUInt recordKey;
				recordKey = new ValueUInt();
				CharaAutoSkillData recordVal = new CharaAutoSkillData();
				recordKey.value = binaryReader.ReadUInt32();
				recordVal._name = GetStringByBinary(binaryReader, 32);
				// Only the value 1 sets the flag; any other integer reads as false.
				recordVal._overwriteConfirmFlag = (binaryReader.ReadInt32() == 1);
				recordVal._text = GetStringByBinary(binaryReader, 128);

				recordVal._invokeInterruptInfos = new List<InterruptInfo>();
				for (int interruptIndex = 0; interruptIndex < invokeInterruptInfoNum; ++interruptIndex)
				{
					var interruptInfo = new InterruptInfo();
					interruptInfo._interruptSource = MinoType.ConvertInterruptSource.Convert(binaryReader.ReadInt32());
					interruptInfo._interruptTiming = MinoType.ConvertInterruptTiming.Convert(binaryReader.ReadInt32());
					interruptInfo._interruptConditions = new MinoType.InterruptCondition[interruptConditionNum];
					for (int interruptConditionIndex = 0; interruptConditionIndex < interruptConditionNum; ++interruptConditionIndex)
					{
						interruptInfo._interruptConditions[interruptConditionIndex] = MinoType.ConvertInterruptCondition.Convert(binaryReader.ReadInt32());
					}
					// A slot whose timing is None is discarded only after its six integers are
					// read, which keeps the reader aligned with the next slot.
					if (MinoType.InterruptTiming.None != interruptInfo._interruptTiming)
					{
						recordVal._invokeInterruptInfos.Add(interruptInfo);
					}
				}

				recordVal._endInterruptInfos = new List<InterruptInfo>();
				for (int interruptIndex = 0; interruptIndex < endInterrupInfotNum; ++interruptIndex)
				{
					var interruptInfo = new InterruptInfo();
					interruptInfo._interruptSource = MinoType.ConvertInterruptSource.Convert(binaryReader.ReadInt32());
					interruptInfo._interruptTiming = MinoType.ConvertInterruptTiming.Convert(binaryReader.ReadInt32());
					interruptInfo._interruptConditions = new MinoType.InterruptCondition[interruptConditionNum];
					for (int interruptConditionIndex = 0; interruptConditionIndex < interruptConditionNum; ++interruptConditionIndex)
					{
						interruptInfo._interruptConditions[interruptConditionIndex] = MinoType.ConvertInterruptCondition.Convert(binaryReader.ReadInt32());
					}
					if (MinoType.InterruptTiming.None != interruptInfo._interruptTiming)
					{
						recordVal._endInterruptInfos.Add(interruptInfo);
					}
				}

				recordVal._buffPartsInfos = new List<BuffPartsInfo>();
				for (int partsIndex = 0; partsIndex < buffPartsInfoNum; ++partsIndex)
				{
					var buffPartsInfo = new BuffPartsInfo();
					buffPartsInfo._partyBuffPartsID.value = binaryReader.ReadUInt32();
					// Each part stores 100 floats after its ID, ten levels for each of ten
					// parameters, parameter by parameter.
					buffPartsInfo._parameters = new ValueFloat[buffParameterNum][];
					for (int paramIndex = 0; paramIndex < buffParameterNum; ++paramIndex)
					{
						buffPartsInfo._parameters[paramIndex] = new ValueFloat[maxLevel];
						for (int levelIndex = 0; levelIndex < maxLevel; ++levelIndex)
						{
							buffPartsInfo._parameters[paramIndex][levelIndex].value = binaryReader.ReadSingle();
						}
					}
					// Parts with Game.Defines.InvalidID are dropped, so later parts move down in
					// the list.
					if (Game.Defines.InvalidID != buffPartsInfo._partyBuffPartsID.value)
					{
						recordVal._buffPartsInfos.Add(buffPartsInfo);
					}
				}

				// A repeated key makes Add throw ArgumentException, which ends the load with
				// _initialize still false and the earlier records kept.
				_datas.Add(recordKey, recordVal);

			}
			timeStamp = Time.realtimeSinceStartup - timeStamp;
			Evlalin.Debug.Log("【3】 : " + timeStamp.ToString("0.00000"));

			_initialize = true;
		}



		/// <summary>
		/// One interrupt slot: its source, its timing and four conditions, each converted from a
		/// raw integer at load.
		/// </summary>
		public class InterruptInfo
		{
			public MinoType.InterruptSource _interruptSource;
			public MinoType.InterruptTiming _interruptTiming;
			public MinoType.InterruptCondition[] _interruptConditions;
		}



		public class BuffPartsInfo
		{
			public Evlalin.ValueUInt _partyBuffPartsID;

			// [index][level]
			public Evlalin.ValueFloat[][] _parameters;
		}



		private class CharaAutoSkillData
		{
			public string _name;
			public bool _overwriteConfirmFlag;
			public string _text;
			public List<InterruptInfo> _invokeInterruptInfos;
			public List<InterruptInfo> _endInterruptInfos;
			public List<BuffPartsInfo> _buffPartsInfos;
		}
	}
}
