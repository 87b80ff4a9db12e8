/*
 * Loads monster auto-skill records from a binary table into a static dictionary keyed by ID and
 * serves them through static lookups. Initialize must run first, because each getter indexes the
 * dictionary directly and throws KeyNotFoundException for an unknown ID. Every record stores a
 * fixed number of interrupt and buff-part slots, but only slots in use are kept, so the lists can
 * be shorter than the constants. GetParameterValues turns the kept buff parts' parameters into one
 * fixed-size flat list. GetBuffInfo pairs each part's first parameter with the buff IDs the parts
 * generator supplies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Game;
using Evlalin;
using Debug = Evlalin.Debug;

namespace Table
{
	public class MonsterAutoSkillTable : TableBase
	{
		/// <summary>
		/// These counts fix how many fields Initialize reads per record, so the binary data must
		/// use the same counts or every later record is misread.
		/// </summary>
		public const int interruptConditionNum = 4;
		public const int invokeInterruptInfoNum = 4;
		public const int endInterruptInfoNum = 4;
		public const int buffPartsInfoNum = 4;
		public const int buffPartsParameterNum = 10;


		public class InterruptInfo
		{
			public MinoType.InterruptSource _interruptSource;
			public MinoType.InterruptTiming _interruptTiming;
			public MinoType.InterruptCondition[] _interruptConditions;
		}

		public class BuffPartsInfo
		{
			public ValueUInt _monsterBuffPartsID;
			public ValueFloat[] _parameters;
		}

		private class MonsterAutoSkillData
		{
			public string _name;
			public List<InterruptInfo> _invokeInterruptInfos;
			public List<InterruptInfo> _endInterruptInfos;
			public List<BuffPartsInfo> _buffPartsInfos;
		}

		/// <summary>
		/// Every getter reads this dictionary; Initialize is the only code that fills it, and it is
		/// cleared only on reload.
		/// </summary>
		private static Dictionary<ValueUInt, MonsterAutoSkillData> _datas = new Dictionary<ValueUInt, MonsterAutoSkillData>();

		static MonsterAutoSkillTable()
		{
			// Clears the load flag when the type is first used, so the first Initialize call loads
			// the table.
			_initialize = false;
		}

		public static int GetSize()
		{
			return _datas.Count;
		}

		/// <summary>
		/// Copies the keys in the dictionary's enumeration order and indexes into that copy. A new
		/// array of all keys is built on every call, and recordIndex must be below GetSize() or an
		/// IndexOutOfRangeException is thrown.
		/// </summary>
		public static uint GetID( uint recordIndex )
		{
			ValueUInt[] wkKeySet = new ValueUInt[GetSize()];
			int num = 0;
			foreach( ValueUInt key in _datas.Keys )
			{
				wkKeySet[num] = key;
				num++;
			}

			return wkKeySet[recordIndex].value;
		}

		public static string GetName( uint monsterAutoSkillID ) { return _datas[new ValueUInt( monsterAutoSkillID )]._name; }

		public static int GetInvokeInterruptNum( uint monsterAutoSkillID ) { return _datas[new ValueUInt( monsterAutoSkillID )]._invokeInterruptInfos.Count; }
		public static InterruptInfo GetInvokeInterruptInfo( uint monsterAutoSkillID, int interruptIndex ) { return _datas[new ValueUInt( monsterAutoSkillID )]._invokeInterruptInfos[interruptIndex]; }

		public static int GetEndInterruptNum( uint monsterAutoSkillID ) { return _datas[new ValueUInt( monsterAutoSkillID )]._endInterruptInfos.Count; }
		public static InterruptInfo GetEndInterruptInfo( uint monsterAutoSkillID, int interruptIndex ) { return _datas[new ValueUInt( monsterAutoSkillID )]._endInterruptInfos[interruptIndex]; }

		public static int GetBuffPartsNum( uint monsterAutoSkillID ) { return _datas[new ValueUInt( monsterAutoSkillID )]._buffPartsInfos.Count; }
		public static BuffPartsInfo GetBuffPartsInfo( uint monsterAutoSkillID, int buffPartsIndex ) { return _datas[new ValueUInt( monsterAutoSkillID )]._buffPartsInfos[buffPartsIndex]; }

		/// <summary>
		/// Returns one UseBuffData for each buff ID the generator yields for each kept part, and
		/// every one of them carries that part's first parameter. Part i reads flattened index
		/// i*10, so the second kept part (i = 1) uses entry 10. Here i counts kept parts only,
		/// which matches how GetParameterValues fills its slots.
		/// </summary>
		public static List<CharaSkillTable.UseBuffData> GetBuffInfo( uint monsterSkillID )
		{
			List<object> parameterValues = GetParameterValues( monsterSkillID );
			List<CharaSkillTable.UseBuffData> buffList = new List<CharaSkillTable.UseBuffData>();
			for( int i=0; i<GetBuffPartsNum( monsterSkillID ); i++ )
			{
				BuffPartsInfo buffPartsInfo = GetBuffPartsInfo( monsterSkillID, i );
				if( buffPartsInfo._monsterBuffPartsID.value != Defines.InvalidID )
				{
					uint[] addBuffIDs = DungeonPlayScene.MonsterBuffPartsGenerator.GetBuffUseBuffData( buffPartsInfo._monsterBuffPartsID.value );
					// A null result from the generator skips this part without adding anything.
					if( addBuffIDs != null )
					{
						for( int j=0; j<addBuffIDs.Length; j++ )
						{
							CharaSkillTable.UseBuffData useBuffData = new CharaSkillTable.UseBuffData();
							useBuffData._buffID = addBuffIDs[j];
							// The list holds boxed floats, so this cast unboxes them.
							useBuffData._parameterValues = (float)parameterValues[i*buffPartsParameterNum];
							buffList.Add( useBuffData );
						}
					}
				}
			}

			return buffList;
		}

		/// <summary>
		/// Always returns 4 × 10 = 40 boxed floats. Kept parts fill their slots in order and any
		/// remaining slots stay zero; with two kept parts, entries 0–19 hold their parameters and
		/// 20–39 are 0.
		/// </summary>
		public static List<object> GetParameterValues( uint monsterBuffID )
		{
			List<object> parameterValues = new List<object>();
			int buffPartsNum = GetBuffPartsNum( monsterBuffID );
			for( int partsIndex=0; partsIndex<invokeInterruptInfoNum; partsIndex++ )
			{
				float[] paramArray = new float[buffPartsParameterNum];
				if( partsIndex < buffPartsNum )
				{
					MonsterAutoSkillTable.BuffPartsInfo buffPartsInfo = MonsterAutoSkillTable.GetBuffPartsInfo( monsterBuffID, partsIndex );
					for( int j=0; j<MonsterAutoSkillTable.buffPartsParameterNum; j++ )
					{
						paramArray[j] = (float)buffPartsInfo._parameters[j].value;
					}
				}

				for( int j=0; j<MonsterAutoSkillTable.buffPartsParameterNum; j++ )
				{
					parameterValues.Add( paramArray[j] );
				}
			}

			return parameterValues;
		}

		/// <summary>
		/// Without reload, a second call returns at once; with reload, the old records are cleared
		/// first. If the asset fails to load, the flag stays unset so a later call tries again, and
		/// after a reload the table is left empty.
		/// </summary>
		public static void Initialize( bool reload = false )
		{
			if( reload == true )
			{
				_datas.Clear();
			}
			else if( _initialize == true )
			{
				return;
			}

			// Load time and parse time are measured and logged separately.
			float time = Time.realtimeSinceStartup;
			BinaryReader reader = Load( "MonsterAutoSKillTable" );
			if( reader == null )
			{
				return;
			}
			time = Time.realtimeSinceStartup - time;
			Debug.Log( "【1】 : " + time.ToString("0.00000") );

			time = Time.realtimeSinceStartup;

			// The stream starts with a record count, followed by that many records of fixed
			// layout.
			int _dataNum = reader.ReadInt32();

			for( int trIndex=0; trIndex < _dataNum; trIndex++ )
			{
				ValueUInt _id;
				_id = new ValueUInt();
				MonsterAutoSkillData _data = new MonsterAutoSkillData();

				_id.value		= reader.ReadUInt32();
				_data._name		= GetStringByBinary( reader, 32 );

				_data._invokeInterruptInfos = new List<InterruptInfo>();
				// Each interrupt slot is six Int32 values: source, timing and four conditions.
				// Slots whose timing is None are still read, which keeps the reader aligned, but
				// they are not stored.
				for( int i=0; i<invokeInterruptInfoNum; i++ )
				{
					InterruptInfo info = new InterruptInfo();
					info._interruptSource = MinoType.ConvertInterruptSource.Convert( reader.ReadInt32() );
					info._interruptTiming = MinoType.ConvertInterruptTiming.Convert( reader.ReadInt32() );
					info._interruptConditions = new MinoType.InterruptCondition[ interruptConditionNum ];
					for( int j=0; j<interruptConditionNum; j++ )
					{
						info._interruptConditions[j] = MinoType.ConvertInterruptCondition.Convert( reader.ReadInt32() );
					}

					if( info._interruptTiming != MinoType.InterruptTiming.None )
					{
						_data._invokeInterruptInfos.Add( info );
					}
				}

				_data._endInterruptInfos = new List<InterruptInfo>();
				for( int i=0; i<endInterruptInfoNum; i++ )
				{
					InterruptInfo info = new InterruptInfo();
					info._interruptSource = MinoType.ConvertInterruptSource.Convert( reader.ReadInt32() );
					info._interruptTiming = MinoType.ConvertInterruptTiming.Convert( reader.ReadInt32() );
					info._interruptConditions = new MinoType.InterruptCondition[ interruptConditionNum ];
					for( int j=0; j<interruptConditionNum; j++ )
					{
						info._interruptConditions[j] = MinoType.ConvertInterruptCondition.Convert( reader.ReadInt32() );
					}

					if( info._interruptTiming != MinoType.InterruptTiming.None )
					{
						_data._endInterruptInfos.Add( info );
					}
				}

				_data._buffPartsInfos = new List<BuffPartsInfo>();
				// Each buff-part slot is a UInt32 ID and ten singles, and slots with the invalid
				// ID are read and then dropped.
				for( int i=0; i<buffPartsInfoNum; i++ )
				{
					BuffPartsInfo info = new BuffPartsInfo();
					info._monsterBuffPartsID.value = reader.ReadUInt32();
					info._parameters = new ValueFloat[ buffPartsParameterNum ];
					for( int j=0; j<buffPartsParameterNum; j++ )
					{
						info._parameters[j] = new ValueFloat();
						info._parameters[j].value = reader.ReadSingle();
					}
					
					if( info._monsterBuffPartsID.value != Game.Defines.InvalidID )
					{
						_data._buffPartsInfos.Add( info );
					}
				}

				// A duplicate ID makes Add throw ArgumentException. The earlier records stay
				// loaded and the table is not marked initialized.
				_datas.Add( _id, _data );
			}

			time = Time.realtimeSinceStartup - time;
			Debug.Log( "【3】 : " + time.ToString("0.00000") );

			_initialize = true;
		}
	}
}
