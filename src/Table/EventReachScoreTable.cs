/*
 * Loads event reach-score records from a binary table asset into a static dictionary and answers
 * lookups by event score ID. Initialize must run before any getter, because every getter reads the
 * shared dictionary it fills. Each record carries a name, a suffix type and a list of point
 * thresholds, each with the reward IDs granted there. GetNextRewardInfo scans those thresholds to
 * find the next goal above a given score.
 */
using System;
using System.Collections.Generic;
using Evlalin;

namespace Table
{
	/// <summary>
	/// イベント到達スコアテーブルクラス
	/// </summary>
	public class EventReachScoreTable : TableBase
	{
		/// <summary>
		/// One point threshold and the reward IDs granted when it is reached; Initialize keeps only
		/// IDs that differ from Game.Defines.InvalidID.
		/// </summary>
		public class RewardInfo
		{
			public ValueInt			_goalPoint;
			public List<ValueUInt>	_rewardIDs;
		}




		//
		// variable.
		//
		public const int rewardInfoNum = 50;
		/// <summary>
		/// These two counts fix the binary layout: every record stores exactly 50 reward slots of
		/// 10 IDs each, whether or not they are used.
		/// </summary>
		public const int rewardNum = 10;

		/// <summary>
		/// Keyed by event score ID; every getter indexes it directly, so an unknown ID throws
		/// KeyNotFoundException.
		/// </summary>
		static Dictionary<ValueUInt, EventReachScoreData>						_datas;


		class EventReachScoreData
		{
			public string										_name;
			public MinoType.SuffixType							_suffixType;
			/// <summary>
			/// Holds only the slots with a positive goal, in file order, so its count can be
			/// anywhere from 0 to 50.
			/// </summary>
			public List<RewardInfo>								_rewardInfos;
		}


		/// <summary>
		/// Constructor.
		/// </summary>
		public EventReachScoreTable()
		{
		}


		/// <summary>
		/// Static Constructor.
		/// </summary>
		static EventReachScoreTable()
		{
			_initialize	= false;
			_datas		= new Dictionary<ValueUInt, EventReachScoreData>();
			
		}


		public static int GetSize()
		{
			return _datas.Count;
		}


		/// <summary>
		/// Copies every key into a fresh array on each call, in the dictionary's enumeration order,
		/// so each call costs O(n); an index at or above GetSize() throws IndexOutOfRangeException.
		/// </summary>
		public static uint GetID( uint recordIndex )
		{
			var		keys	= new ValueUInt[ GetSize() ];
			int		count	= 0;

			foreach( var data in _datas.Keys )
			{
				keys[ count ] = data;
				count++;
			}
			return keys[ recordIndex ].value;
		}

		public static string GetName( uint eventScoreID )
		{
			return _datas[ new ValueUInt( eventScoreID ) ]._name;
		}



		public static MinoType.SuffixType GetSuffixType( uint eventScoreID )
		{
			return _datas[ new ValueUInt( eventScoreID ) ]._suffixType;
		}


		public static int GetRewardNum( uint eventScoreID )
		{
			return _datas[ new ValueUInt( eventScoreID ) ]._rewardInfos.Count;
		}


		public static RewardInfo GetRewardInfo( uint eventScoreID, int reachRewardIndex )
		{
			return _datas[ new ValueUInt( eventScoreID ) ]._rewardInfos[ reachRewardIndex ];
		}


		/// <summary>
		/// Get the next information of the points possessed.
		/// </summary>
		public static RewardInfo GetNextRewardInfo( uint eventScoreID, int point )
		{
			ValueUInt	eventReachScoreID	= new ValueUInt( eventScoreID );
			int			rewardNum			= GetRewardNum( eventScoreID );
			int			nearPoint			= Int32.MaxValue;
			RewardInfo	rewardInfo			= null;

			// Keeps the smallest goal that is strictly above point; for goals 100, 300 and 500
			// with point 300, it returns the 500 entry because 300 is not greater than 300.
			for( int i = 0; i < rewardNum; i++ )
			{
				int		goalPoint	= _datas[ eventReachScoreID ]._rewardInfos[ i ]._goalPoint.value;

				if( goalPoint > point && goalPoint < nearPoint )
				{
					nearPoint	= goalPoint;
					rewardInfo	= _datas[ eventReachScoreID ]._rewardInfos[ i ];
				}
			}

			// Null when the record has no slots or point already meets or exceeds every goal.
			return rewardInfo;
		}


		/// <summary>
		/// 初期化を行う.
		/// </summary>
		/// <param name="reload : True = Clearを行ってから初期化を行う"></param>
		public static void Initialize( bool reload = false )
		{
			if( reload )
			{
				_datas.Clear();
			}
			else
			{
				if( _initialize )
				{
					return;
				}
			}

			float	time	= 0.0f;
			time	= UnityEngine.Time.realtimeSinceStartup;

			var		reader	= Load( "EventReachScoreTable" );
			if( reader == null )
			{
				// _initialize stays false, so a later call retries; after a reload the table is
				// left empty.
				return;
			}

			time	= UnityEngine.Time.realtimeSinceStartup - time;
			Debug.Log( "【1】 : " + time.ToString( "0.00000" ) );
			time	= UnityEngine.Time.realtimeSinceStartup;

			// Stream layout is an Int32 record count, then per record a UInt32 ID, a name read as
			// a fixed width of 32, an Int32 suffix type and the reward slots.
			int		record	= reader.ReadInt32();
			for( int i = 0; i < record; i++ )
			{
				var	eventScoreID	= new ValueUInt();
				var	eventSCoreData	= new EventReachScoreData();

				/* 1 */		//eventScoreID
							eventScoreID.value		= reader.ReadUInt32();
							eventSCoreData._name	= GetStringByBinary( reader, 32 );
							eventSCoreData._suffixType	= MinoType.ConvertSuffixType.Convert( reader.ReadInt32() );
							eventSCoreData._rewardInfos	= new List<RewardInfo>();
				// Every slot is read even when unused, which keeps the reader aligned with the
				// next record.
				for( int j = 0; j < rewardInfoNum; j++ )
				{
					var					rewardInfo	= new RewardInfo();
					
										rewardInfo._goalPoint.value			= reader.ReadInt32();
										rewardInfo._rewardIDs				= new List<ValueUInt>();

					for( int k = 0; k < rewardNum; k++ )
					{
						uint rewardID	= reader.ReadUInt32();
						if( rewardID != Game.Defines.InvalidID )
						{
							rewardInfo._rewardIDs.Add( new ValueUInt( rewardID ) );
						}
					}
					// Slots with a goal of zero or less are dropped only after their fields are
					// read.
					if( rewardInfo._goalPoint.value > 0 )
					{
						eventSCoreData._rewardInfos.Add( rewardInfo );
					}
				}
				
				// Add throws on a duplicate ID and stops loading partway.
				_datas.Add( eventScoreID, eventSCoreData );
			}

			time	= UnityEngine.Time.realtimeSinceStartup - time;
			Debug.Log( "【3】 : " + time.ToString( "0.00000" ) );

			_initialize	= true;
		}
	}
}
