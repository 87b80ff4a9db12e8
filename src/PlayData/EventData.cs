/*
 * Keeps static, process-wide event state: point totals per event ID, the last opened-event list,
 * and the dungeon end data stored for the exit request. Initialize must run first, because
 * GetPoint, SetPoint and GetOpenedEventList read the collections it creates. Event rules come from
 * EventTable and EventReachScoreTable, queried with the time from GameNetworkManager. SetPoint
 * records a point and reports rewards whose goal the new value newly reaches.
 * GetRequestUserDungeonExitEventCounterData turns the data stored by SetCounterData into a request
 * with a count for each distinct ID.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Table;
using Game;
using MinoType;
using Network;

namespace PlayData{
	// イベント情報を管理するstaticクラス
	public static class EventData{
		// 現在開催中で、解放されているイベント
		static private List<uint> _openedEventList;
		
		// スコア
		static private Dictionary<uint, int>	_points;
		
		// 簡易カウンタ用DungeonEndDataのコピー
		static Counter.DungeonEndData _dungeonEndData;
		
		/// <summary>
		/// Set by Initialize and never cleared here.
		/// </summary>
		static private bool _initialize = false;
		
		
		// 初期化
		static public void Initialize(){
			Evlalin.Debug.Log("PlayData.EventData.Initialize()");
			
			// Calling again discards every stored point and the cached opened list.
			_points = new Dictionary<uint, int>();
			_openedEventList = new List<uint>();
			
			_initialize = true;
		}
		
		
		// イベント調理できるリストを取得
		static public List<uint> GetCanCookEventList(){
			List<uint> eventList = EventTable.GetCanCookEventList(GameNetworkManager.GetNowTime());
			return eventList;
		}
		
		
		// 解放しているイベントリストを取得
		
		static public List<uint> GetOpenedEventList()
		{
			// The table is queried with the current time on every call, so the result can change
			// as events open or close.
			List<uint> tmpEventList = EventTable.GetOpenedEventList(GameNetworkManager.GetNowTime());
			bool isUpdate = false;
			
			// Changed means a different length or a different ID at any position, so the same IDs
			// in a new order also count as a change.
			if(_openedEventList.Count != tmpEventList.Count){
				isUpdate = true;
			}
			else if( tmpEventList.Count == _openedEventList.Count ){
				for(int i=0; i<tmpEventList.Count; i++){
					if(i < _openedEventList.Count && _openedEventList[i] != tmpEventList[i]){
						isUpdate = true;
						break;
					}
				}
			}
			
			if(isUpdate == true){
				// Drops cached area data fetched while a different set of events was open.
				GameNetworkCacheData._getAreaDataCache.Clear();
			}
			
			// Returns the very list it stores, so a caller that edits it also changes the baseline
			// for the next comparison.
			_openedEventList = tmpEventList;
			return _openedEventList;
		}
		
		
		// イベントの食材リストを取得
		static public List<uint> GetEventFoodList(uint eventID){
			List<uint> foodList = new List<uint>();
			
			int listNum = EventTable.GetObjectTargetIDNum(eventID);
			for(int i=0; i<listNum; i++){
				uint tmpFoodID = EventTable.GetObjectTargetID(eventID, i);
				
				// Target IDs of other types are skipped.
				if(ConvertID.GetIDType(tmpFoodID) == MinoType.IDType.FoodID){
					foodList.Add(tmpFoodID);
				}
			}
			
			return foodList;
		}
		
		
		// 値をセット
		static public List<AcquiredRewardInfo> SetPoint(uint eventID, int point, bool getAcquiredReward = true){
			List<AcquiredRewardInfo> acquiredRewardList = new List<AcquiredRewardInfo>();
			
			// A negative point is ignored: the stored value is unchanged and no rewards are
			// returned.
			if (point < 0) {
				return acquiredRewardList;
			}
			
			// Read before the overwrite so the old total (0 when none) marks which rewards were
			// already reached.
			int savingPoint = GetPoint(eventID);
			
			if(IsContainPoint(eventID)){
				_points[eventID] = point;
			}else{
				_points.Add(eventID, point);
			}
			
			// 獲得したイベント報酬があれば、リストにして返す
			if(getAcquiredReward == true && EventTable.GetEventReachScoreID(eventID) != Game.Defines.InvalidID){
				uint reachScoreID = EventTable.GetEventReachScoreID(eventID);
				int num = EventReachScoreTable.GetRewardNum(reachScoreID);
				
				int i=0;
				// Relies on rewards being ordered by ascending goal. Goals 100/300/500 with a
				// saved 200 stop this loop at i=1.
				for(; i<num; i++){
					EventReachScoreTable.RewardInfo rewardInfo = EventReachScoreTable.GetRewardInfo(reachScoreID, i);
					// 保存してあったpointを超えていない場所まで飛ばす
					if(rewardInfo._goalPoint.value > savingPoint){
						break;
					}
				}
				
				
				// Continuing that example with a new point of 450, only the 300 reward is added,
				// since 500 is above 450. A point at or below the saved one adds nothing.
				for(; i<num; i++){
					EventReachScoreTable.RewardInfo rewardInfo = EventReachScoreTable.GetRewardInfo(reachScoreID, i);
					
					if(rewardInfo._goalPoint.value <= GetPoint(eventID)){
						// 報酬受け取っているので、ポップアップの管理に渡す
						AcquiredRewardInfo acquiredRewardInfo = new AcquiredRewardInfo(rewardInfo);
						acquiredRewardList.Add(acquiredRewardInfo);
					}
				}
			}
			
			return acquiredRewardList;
		}
		
		
		// 値をゲット
		static public int GetPoint(uint eventID){
			if(IsContainPoint(eventID)){
				return _points[eventID];
			}
			
			return 0;
		}
		
		
		// ランキング値をゲット
		static public int GetPointRankingTopOnly(uint eventID){
			// -1 separates an event with no stored point from one whose point is 0.
			if(IsContainPoint(eventID)){
				return _points[eventID];
			}
			
			return -1;
		}
		
		
		
		// リザルト画面の表示に関するチェック
		static public bool IsShowEventDungeonResultWindow(uint eventID){
			uint reachScoreID = EventTable.GetEventReachScoreID(eventID);
			uint competitionScoreID = EventTable.GetEventCompetitionScoreID(eventID);
			
			// ランキング計測中は毎回表示
			if(competitionScoreID != Game.Defines.InvalidID){
				return true;
			}
			else if(reachScoreID != Game.Defines.InvalidID){
				if(IsReachScoreRewardAllAcquired(eventID)){
					return false;
				}else{
					return true;
				}
			}
			else{	// 報酬も獲得ランキングもない
				return false;
			}
		}
		
		
		// 報酬獲得済みかどうか
		static public bool IsReachScoreRewardAcquired(uint eventID, int rewardIndex){
			if( eventID == Game.Defines.InvalidID ){
				return false;
			}
			
			uint reachScoreID = EventTable.GetEventReachScoreID(eventID);
			if(reachScoreID == Game.Defines.InvalidID){
				return false;
			}
			
			int num = EventReachScoreTable.GetRewardNum(reachScoreID);
			if(rewardIndex >= num){
				return false;
			}
			
			EventReachScoreTable.RewardInfo rewardInfo = EventReachScoreTable.GetRewardInfo(reachScoreID, rewardIndex);
			// Acquired is derived from the current point, not recorded, so a lower value set later
			// reads as unacquired again.
			return ( rewardInfo._goalPoint.value <= GetPoint(eventID) );
		}
		
		
		// すべての報酬を獲得したかどうか
		static public bool IsReachScoreRewardAllAcquired(uint eventID){
			uint reachScoreID = EventTable.GetEventReachScoreID(eventID);
			if(reachScoreID == Game.Defines.InvalidID){
				// An event without reach-score rewards counts as complete.
				return true;
			}
			
			// Checks only the last index, which is enough when goals ascend: with goals
			// 100/300/500, a point of 500 or more is required.
			return IsReachScoreRewardAcquired(eventID, EventReachScoreTable.GetRewardNum(reachScoreID)-1);
		}
		
		
		// イベントポイントを持っているかどうか
		static public bool IsContainPoint(uint eventID){
			return _points.ContainsKey(eventID);
		}
		
		
		// ダンジョン終了時のデータをコピー
		static public void SetCounterData(DungeonResult dungeonResult, Counter.DungeonEndData data){
			// Keeps the end data for the next exit request; dungeonResult is not stored.
			_dungeonEndData = data;
		}
		
		
		// ダンジョン終了時に送る参加者情報を取得
		static public Network.NetworkCommand.RequestUserDungeonExitEventCounterData GetRequestUserDungeonExitEventCounterData(){
			
			Network.NetworkCommand.RequestUserDungeonExitEventCounterData data = new Network.NetworkCommand.RequestUserDungeonExitEventCounterData();
			
			// Each ID list is collapsed into distinct IDs with counts; [5,5,9] becomes two
			// entries, 5×2 and 9×1. An empty list leaves its array field unassigned.
			if(_dungeonEndData.killMonsterIDs.Count > 0){
				Dictionary<uint, int> idDictionary = ListToDictionary(_dungeonEndData.killMonsterIDs);
				data.killMonsters = new Network.NetworkCommand.RequestUserDungeonExitKillMonster[idDictionary.Count];
				
				int count=0;
				// The array order follows the dictionary's enumeration order, not the order of
				// first occurrence.
				foreach( uint key in idDictionary.Keys ){
					data.killMonsters[count] = new Network.NetworkCommand.RequestUserDungeonExitKillMonster();
					data.killMonsters[count].monsterID = key;
					data.killMonsters[count].killMonsterCount = idDictionary[key];
					count++;
				}
			}
			
			if(_dungeonEndData.useSkillIDs.Count > 0){
				Dictionary<uint, int> idDictionary = ListToDictionary(_dungeonEndData.useSkillIDs);
				data.useSkills = new Network.NetworkCommand.RequestUserDungeonExitUseSkill[idDictionary.Count];
				
				int count=0;
				foreach( uint key in idDictionary.Keys ){
					data.useSkills[count] = new Network.NetworkCommand.RequestUserDungeonExitUseSkill();
					data.useSkills[count].skillID = key;
					data.useSkills[count].useSkillCount = idDictionary[key];
					count++;
				}
			}
			
			if(_dungeonEndData.useItemIDs.Count > 0){
				Dictionary<uint, int> idDictionary = ListToDictionary(_dungeonEndData.useItemIDs);
				data.useItems = new Network.NetworkCommand.RequestUserDungeonExitUseItem[idDictionary.Count];
				
				int count=0;
				foreach( uint key in idDictionary.Keys ){
					data.useItems[count] = new Network.NetworkCommand.RequestUserDungeonExitUseItem();
					data.useItems[count].itemID = key;
					data.useItems[count].useItemCount = idDictionary[key];
					count++;
				}
			}
			
			EquipmentCategory[] equipmentCategory = Counter.GetPartyEquipmentCategory( _dungeonEndData );
			if( equipmentCategory.Length > 0  ){
				// -1 marks a party with no equipment category.
				data.partyEquipmentCategory = (int)equipmentCategory[0];	// ブキカテゴリは先頭のキャラだけカウントする
			}else{
				data.partyEquipmentCategory = -1;
			}
			
			data.oneAttackKillMonsterCount = _dungeonEndData.oneAttackKillMonsterCount;					// 一撃で倒した敵の数
			data.killFloorAllMonsterCount	= _dungeonEndData.killFloorAllMonsterCount;						// フロア内の敵を全て倒してフロアを進んだ回数
			data.panelOpenCount				= _dungeonEndData.panelOpenCount;								// 祠を開いた回数
			data.getFloorCompeteBonusCount	= _dungeonEndData.getFloorCompeteBonusCount;					// フロア攻略報酬を獲得した回数
			data.getTacticalBonusCount		= _dungeonEndData.getTacticalBonusCount;						// テクニカルボーナスを獲得した回数
			data.downStairNobodyFloorCount	= _dungeonEndData.downStairNobodyFloorCount;					// 道が閉じた状態で先へ進んだ回数
			data.attackDamage				= (int)_dungeonEndData.attackDamage;							// 攻撃で与えたダメージ量
			data.totalDamage				= (int)_dungeonEndData.totalDamage;								// 総ダメージ量（攻撃・自傷・即死・スキル等でのダメージ合計）
			data.getSoulNum					= _dungeonEndData.getSoulNum;									// 獲得ソウル数
			data.partyCharaNum				= Counter.GetPartyCharaNum( _dungeonEndData );					// パーティキャラ数
			data.partyCharaRarityMax		= (int)Counter.GetPartyMaxCharaRarity( _dungeonEndData );		// パーティキャラの中で最大レアリティ
			data.retryNum					= _dungeonEndData.useResurrectionNostrumCount;					// 使用した復活の薬の数
			
			return data;
		}
		
		// 初期化されているかどうか
		static public bool IsInitialize(){
			return _initialize;
		}
		
		static public Dictionary<uint, int> ListToDictionary(List<uint> list){
			
			Dictionary<uint, int> idDictionary = new Dictionary<uint, int>();
			int i;
			// Counts occurrences: the first sighting adds 1, and each repeat increments it.
			for(i=0; i<list.Count; i++){
				
				if(idDictionary.ContainsKey(list[i]) == true){
					idDictionary[list[i]]++;
				}else{
					idDictionary.Add(list[i], 1);
				}
			}
			
			return idDictionary;
		}
		
		
		// 入手イベント報酬情報
		public class AcquiredRewardInfo{
			private int _point;
			private List<uint> _rewardIDs;
			
			public AcquiredRewardInfo(EventReachScoreTable.RewardInfo rewardInfo){
				_point = rewardInfo._goalPoint.value;
				_rewardIDs = new List<uint>();
				
				for(int i=0; i<rewardInfo._rewardIDs.Count; i++){
					_rewardIDs.Add(rewardInfo._rewardIDs[i].value);
				}
			}
			
			
			public int point{
				set{_point = value;}
				get{return _point;}
			}
			
			public List<uint> rewardIDs{
				set{_rewardIDs = value;}
				get{return _rewardIDs;}
			}
		}
	}
}
