/*
 * Connects a finished dungeon run to the server. CreateRequestUserData reads the run's progress,
 * rewards and counters from BackupData.dungeonProcessInfo and DungeonPlayScene into an exit
 * request. SaveResponseData applies the server's reply to the menu data and to the BackupData
 * sections, then saves those sections. Both methods are static and share state only through these
 * global data holders.
 */
using System.Collections.Generic;
using Evlalin;
using Table;
using Backup;
using PlayData;

namespace Game.Utility
{
	public class DungeonExit 
	{
		public DungeonExit()
		{
		}
	
		/// <summary>
		/// ダンジョンExitリクエストクラスを生成
		/// </summary>
		/// <returns>ダンジョンExitリクエストクラス</returns>
		/// <param name="dungeonResult">ダンジョンの結果</param>
		public static Network.NetworkCommand.RequestUserDungeonExit CreateRequestUserData( DungeonResult dungeonResult )
		{
			Network.NetworkCommand.RequestUserDungeonExit request = new Network.NetworkCommand.RequestUserDungeonExit();
			var rewardInfo = BackupData.dungeonProcessInfo.rewardInfo;

			// Only Clear counts as cleared and only Escape as returned; any other result sends
			// both as false.
			request.dungeonClear	= dungeonResult == DungeonResult.Clear;
			request.dungeonReturn	= dungeonResult == DungeonResult.Escape;
			// floorNum starts from the count for the current floor id.
			request.floorNum		= DungeonPlayScene.DungeonCore.SerchFloorCount(BackupData.dungeonProcessInfo.floorInfo.floorID.value);
			// 帰還or全滅or剥ぎ取りで帰ったときはフロア進行をセーブしない
			if(dungeonResult == DungeonResult.Escape || dungeonResult == DungeonResult.GameOver ||  dungeonResult == DungeonResult.GiveUp)
			{
				request.floorNum--;
			}
		
			// rewardData is always created, but it is filled only for Clear or Escape; GameOver
			// and GiveUp send it with its default values.
			request.rewardData = new Network.NetworkCommand.RequestUserDungeonExitRewardData();

			if( dungeonResult == DungeonResult.Clear || dungeonResult == DungeonResult.Escape )
			{
				request.rewardData.killMonsterNum	= rewardInfo.GetRewardTotalKilledMonsterCount();	// 想定獲得撃滅数
				request.rewardData.gold				= rewardInfo.GetRewardTotalGoldCount();				// 想定獲得ゴールド					

				// 素材
				BackupData.IngredientInfo[] IngredientInfos = rewardInfo.GetRewardIngredientsList();
				// Merges the reward list into one record per ingredient id, keeping normal and
				// high-quality counts apart. Example: two normal stacks of 3 and one high-quality
				// stack of 2 for the same id give normalNum 6 and specialNum 2.
				Dictionary<uint, Network.NetworkCommand.RequestUserDungeonExitIngredientData>	IngredientDatas = new Dictionary<uint, Network.NetworkCommand.RequestUserDungeonExitIngredientData>();
				foreach( var IngredientInfo in IngredientInfos )
				{
					// Invalid ids mark empty slots and are skipped.
					if( IngredientInfo.ingredientID.value != Defines.InvalidID )
					{
						Network.NetworkCommand.RequestUserDungeonExitIngredientData IngredientData;
						if( IngredientDatas.TryGetValue( IngredientInfo.ingredientID.value , out IngredientData ) )
						{
							if(!IngredientInfo.highQualityFlag)
							{
								IngredientData.normalNum += IngredientInfo.number.value;
							}
							else
							{
								IngredientData.specialNum += IngredientInfo.number.value;
							}
							// The record is written back so the change holds even if the data type
							// is a struct and TryGetValue returned a copy.
							IngredientDatas[IngredientInfo.ingredientID.value] = IngredientData;
						}
						else
						{
							IngredientData = new Network.NetworkCommand.RequestUserDungeonExitIngredientData();
							IngredientData.ingredientID = IngredientInfo.ingredientID.value;
							if(!IngredientInfo.highQualityFlag)
							{
								IngredientData.normalNum += IngredientInfo.number.value;
							}
							else
							{
								IngredientData.specialNum += IngredientInfo.number.value;
							}
							IngredientDatas.Add( IngredientInfo.ingredientID.value, IngredientData );
						}
					}
					
				}
				// The array follows the dictionary's enumeration order, not the order of the
				// reward list.
				request.rewardData.ingredientDatas = new Network.NetworkCommand.RequestUserDungeonExitIngredientData[IngredientDatas.Values.Count];
				IngredientDatas.Values.CopyTo(request.rewardData.ingredientDatas,0);

				//装備品
				request.rewardData.equipmentDatas = new Network.NetworkCommand.RequestUserDungeonExitEquipmentData[ rewardInfo.GetRewardEquipmentsTotalNum() ];
				// Only entries with a valid id fill the array, which is sized by the reward total;
				// that total must be at least the number of valid entries, or the index runs past
				// the end.
				int equipmentIdx = 0;
				BackupData.EquipmentInfo[] EquipmentInfos = rewardInfo.GetRewardEquipmentsList();
				foreach( var EquipmentInfo in EquipmentInfos )
				{
					if( EquipmentInfo.equipmentID.value != Defines.InvalidID )
					{
						request.rewardData.equipmentDatas[ equipmentIdx ] = new Network.NetworkCommand.RequestUserDungeonExitEquipmentData();
						request.rewardData.equipmentDatas[ equipmentIdx ].equipmentID			= EquipmentInfo.equipmentID.value;
						request.rewardData.equipmentDatas[ equipmentIdx ].value					= EquipmentInfo.qualityValue.value;
						equipmentIdx++;
					}
				}

				//調理器具
				request.rewardData.cookwareDatas = new Network.NetworkCommand.RequestUserDungeonExitCookwareData[ rewardInfo.GetRewardCookwareTotalNum() ];
				// Follows the same pattern as equipment, with the array sized by the cookware
				// reward total.
				int cookwareIdx = 0;
				BackupData.DungeonProcessInfo.RewardInfo.CookwareInfo[] CookwareInfos = rewardInfo.GetRewardCookwaresList();
				foreach( var CookwareInfo in CookwareInfos )
				{
					if( CookwareInfo.cookwareID.value != Defines.InvalidID )
					{
						request.rewardData.cookwareDatas[ cookwareIdx ] = new Network.NetworkCommand.RequestUserDungeonExitCookwareData();
						request.rewardData.cookwareDatas[ cookwareIdx ].cookwareID			= CookwareInfo.cookwareID.value;
						request.rewardData.cookwareDatas[ cookwareIdx ].num					= CookwareInfo.number.value;
						cookwareIdx++;
					}
				}
			}

			//クリア（踏破）扱いにする条件が様々なのでクラス化
			Counter.DungeonEndData	counter = DungeonPlayScene.DungeonCounter.GetCountData();
			// Each data holder must receive the counter data before its request data is read
			// below.
			DungeonData.SetCounterData( dungeonResult, counter );
			SolcheRequestData.SetCounterData( dungeonResult, counter );
			EventData.SetCounterData( dungeonResult, counter );
			
			request.missionDatas	 = DungeonData.GetRequestUserDungeonExitMissionData();
			request.solcheRequestDatas = SolcheRequestData.GetRequestUserDungeonExitSolcheRequestData();
			request.eventCounterData = EventData.GetRequestUserDungeonExitEventCounterData();
			return request;
		}
		
		/// <summary>
		/// ダンジョンExitリクエスト結果の保存をする
		/// </summary>
		/// <param name="dungeonResult">ダンジョンExitレスポンス</param>
		public static void SaveResponseData( GameNetworkCommand.ResponseUserDungeonExit dungeonResult )
		{
			// The process info of the run that just ended supplies the dungeon id and the reached
			// floor used below.
			BackupData.DungeonProcessInfo	data = BackupData.dungeonProcessInfo;

			// おはなし用フラグ
			DungeonData.SetAreaEpilogueFlag( dungeonResult._areaEpilogueFlag );
			DungeonData.SetFirstClearFlag( dungeonResult._firstClearFlag );
			DungeonData.SetFirstMasterClearFlag( dungeonResult._firstAreaMasterFlag );
			DungeonData.SetGold( dungeonResult._gold.value );
			DungeonData.SetKillMonsterNumConvertGold( dungeonResult._killMonsterNumConvertGold.value );
			DungeonData.SetEventData( dungeonResult._eventDatas );
			// The event result window counts up to the stored point, so the run's totals are stored here.
			foreach( var eventData in dungeonResult._eventDatas )
			{
				EventData.SetPoint( eventData._eventID.value, eventData._totalPoint.value, false );
			}

			// MainInfo is fetched, changed and set back, so the new escape ring time is stored
			// only through SetMainInfo.
			MenuData.MainInfo	mainInfo	= MenuData.GetMainInfo();
			mainInfo.escapeRingLastUseTime	= dungeonResult._lastUseTimeEscapeRing;
			MenuData.SetMainInfo( mainInfo );

			// Once-a-day dungeons are marked as played in the selected area info, which is also
			// fetched, changed and set back.
			if( Table.DungeonTable.GetDungeonType( data.floorInfo.GetDungeonID() ) == MinoType.DungeonType.OnceDay )
			{
				MenuData.SelectAreaDungeonInfo	info = MenuData.GetSelectAreaDungeon();
				info.SetOncedayDungeonPlay( true );
				MenuData.SetSelectAreaDungeonInfo( info );
			}

			// The gold from the reply is added to the user's current gold.
			MenuData.userPropertyInfo.SetGold( MenuData.userPropertyInfo.GetGold() + dungeonResult._gold.value );
			// Marks the opening animation of this dungeon as finished.
			BackupData.dungeonInfo.SetIsFinishedOpenAnime( data.floorInfo.GetDungeonID(), true );

			// The reached floor becomes the ranking challenge score only when this dungeon is the
			// group ranking target and the player has a group entry.
			if( data.floorInfo.GetDungeonID() == MenuData.GetRankingInfo().GetGroupRankingTargetDungeonID()
				&& BackupData.GetRankingInfo().IsGroupEntry() )
			{
				BackupData.rankingInfo.nowScoreChallengeDungeon.value	= data.counterInfo.maxReachFloorNo.value;
			}
	
			// Each reward list in the reply may be null, which skips it; entries with an invalid
			// id are skipped as well.
			if( dungeonResult._ingredientDatas != null )
			{
				foreach( var ingredient in dungeonResult._ingredientDatas )
				{
					if( ingredient._ingredientID.value != Defines.InvalidID )
					{
						// Normal and high-quality counts are applied separately, and only when
						// they are above zero.
						if( ingredient._normalNum.value > 0 )
							BackupData.myIngredientInfo.SetMyIngredientNumNormal( ingredient._ingredientID.value, ingredient._normalNum.value );
						if( ingredient._specialNum.value > 0 )
							BackupData.myIngredientInfo.SetMyIngredientNumHQ( ingredient._ingredientID.value, ingredient._specialNum.value );
					}
				}
			}
			if( dungeonResult._equipmentDatas != null )
			{
				foreach( var equipment in dungeonResult._equipmentDatas )
				{
					if( equipment._equipmentID.value != Defines.InvalidID )
					{
						// Each item becomes a fresh record holding the table id, management id and
						// quality from the reply, stored under its management id.
						BackupData.MyEquipmentInfo.MyEquipment item = new BackupData.MyEquipmentInfo.MyEquipment();
						item.Initialize();
						item.equipmentID.value = equipment._equipmentID.value;
						item.managementEquipmentID.value = equipment._MEquipmentID.value;
						item.qualityValue.value = equipment._value.value;
						BackupData.myEquipmentInfo.AddMyEquipment(equipment._MEquipmentID.value, item);
					}
				}
			}
			if( dungeonResult._cookwareDatas != null )
			{
				foreach( var cookware in dungeonResult._cookwareDatas )
				{
					if( cookware._cookwareID.value != Defines.InvalidID )
					{
						BackupData.myCookwareInfo.SetMyCookwareNum( cookware._cookwareID.value, cookware._num.value );
					}
				}
			}

			// Saving comes last, after every change above has been made to the in-memory data.
			BackupData.dungeonProcessInfo.Save();
			BackupData.dungeonInfo.Save();
			BackupData.myEquipmentInfo.Save();
			BackupData.myIngredientInfo.Save();
			BackupData.myCookwareInfo.Save();
			BackupData.recordInfo.Save();
			BackupData.rankingInfo.Save();
		}
	}
}	// namespace Game
