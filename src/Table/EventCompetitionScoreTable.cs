/*
 * Loads a binary table of event competition score records, each holding a name and a suffix type,
 * into a static dictionary keyed by ID, and answers lookups from it. Its load flag is a separate
 * static that hides the TableBase member of the same name.
 */
namespace Table
{
	//======================================================================
	//Name:    EventCompetitionScoreTable
	//Summary: イベントスコアテーブル
	//======================================================================
	public class EventCompetitionScoreTable : TableBase
	{

		private class EventCompetitionScoreData
		{
			public string                _name;
			public MinoType.SuffixType   _suffixType;
		}

		static System.Collections.Generic.Dictionary<Evlalin.ValueUInt, EventCompetitionScoreData>   _datas;

		// Load state of this table only.
		new static bool _initialize;

		/// <summary>
		/// Sets the hiding flag and creates the empty dictionary before first use, so getters see
		/// an empty table until Initialize runs.
		/// </summary>
		static EventCompetitionScoreTable()
		{
			_initialize = false;
			_datas = new System.Collections.Generic.Dictionary<Evlalin.ValueUInt, EventCompetitionScoreData>();
		}
		public EventCompetitionScoreTable()
		{

		}

		public static int GetSize()
		{
			return _datas.Count;
		}

		/// <summary>
		/// Builds the key array on every call and throws for recordIndex outside 0 to GetSize() -
		/// 1.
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
		//取得
		//--------------------------------------------------
		public static string GetName(uint eventScoreID)
		{
			// Both getters throw KeyNotFoundException for an ID that is not loaded.
			return _datas[new Evlalin.ValueUInt(eventScoreID)]._name;
		}

		public static MinoType.SuffixType GetSuffixType(uint eventScoreID)
		{
			return _datas[new Evlalin.ValueUInt(eventScoreID)]._suffixType;
		}
		//--------------------------------------------------
		//初期化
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

			var begin	= UnityEngine.Time.realtimeSinceStartup;

			System.IO.BinaryReader br = TableBase.Load("EventCompetitionScoreTable");
			if( br == null ) {
				return;
			}

			var end	= UnityEngine.Time.realtimeSinceStartup;
			Evlalin.Debug.Log("【1】 : "+(end-begin).ToString("0.00000"));

			begin	= UnityEngine.Time.realtimeSinceStartup;

			// Each record is a uint ID, the name read with 32, and an int converted to
			// MinoType.SuffixType. A repeated ID makes Add throw and leaves the flag unset.
			int dataCount = br.ReadInt32();
			for(int i=0;i<dataCount;++i)
			{
				var	id					  = new Evlalin.ValueUInt();
				var eventScoreData		  = new EventCompetitionScoreData();

				id.value              = br.ReadUInt32();
				eventScoreData._name     = GetStringByBinary(br, 32);
				eventScoreData._suffixType  = MinoType.ConvertSuffixType.Convert(br.ReadInt32());

				//--------------------------------------------------
				//終了
				//--------------------------------------------------
				_datas.Add(id, eventScoreData);
			}

			end	= UnityEngine.Time.realtimeSinceStartup;
			Evlalin.Debug.Log("【3】 : "+(end-begin).ToString("0.00000"));

			// Sets this table's own flag, so only this table skips loading unless called with reload.
			_initialize = true;
		}

	}
}
