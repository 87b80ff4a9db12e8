/*
 * Queues main-scene server requests and sends them one at a time, caching each response for the
 * scene to read through the getter methods. Request appends a type, and the owner's per-frame
 * Update call sends the front of the queue once no response is awaited. SendRequest raises
 * _waitResponse; every branch either ends in a callback that calls EndConnect or calls EndConnect
 * itself when the request is skipped, which is what lets the next queued type go out. Login bonus,
 * lucky bonus, profile and group ranking are skipped once the main scene's once-per-day flag is
 * set, and maintenance info is fetched at most once per calendar day.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MinoType;
using Network;

using Evlalin;

namespace MainScene
{
	public class Network
	{
		// お知らせ取得数(一回のリクエストで取得できる数)
		private const int NotisDownloadNum = 50;

		// -------------------- リクエスト定数
		// MainScene:Network.csの通信リクエスト開始
		public enum RequestType {
			PartyList,		
			NotisList,		
			LoginBonus,		// ログインボーナス
			SolcheWish,		// ソルシェ願
			PresentBox,		// プレゼントボックス
			TutorialEnd,	// チュートリアル終了
			DailyLuckyBonus,	// デイリーラッキーボーナス
			Profile,		// プロファイル
			AreaList,		// エリア一覧
			GroupRanking,	// グループ別ランキング
			MaintenanceInfo,// メンテナンス情報
			Max,
		}
		// MainScene:Network.csの通信リクエスト終了
		// --------------------

		private List<RequestType> _reserveRequestTypes;	// リクエスト予約配列

		private Game.GameNetworkCommand.ResponseUserPartyList _networkResponsePartyList = null;
		private Game.GameNetworkCommand.ResponseInfoList _networkResopnseInfoList = null;
		private Game.GameNetworkCommand.ResponseUserBonusLogin _networkResponseLoginBonusList = null;
		private Game.GameNetworkCommand.ResponseUserSolcheRequestList _networkResponseSolcheRequestList = null;
		private Game.GameNetworkCommand.ResponseUserPresentBoxList _networkResponsePresentList = null;
		private Game.GameNetworkCommand.ResponseTableLuckyBonus _networkResponseLuckyBonus = null;
		private Game.GameNetworkCommand.ResponseUserAreaList _networkResponseAreaList = null;

		private bool _waitResponse = false;
		/// <summary>
		/// Max serves as the value before any request has been sent, so it matches no real type in
		/// IsConnectEnd.
		/// </summary>
		private RequestType _currentRequestType = RequestType.Max;

		// Get Infoでどれくらいの回数お知らせを取得したかをカウント
		private int _notisRequestCount = 0;
		/// <summary>
		/// Total notice count reported by the last notice response; compared against pages fetched
		/// in IsExistRemainInfo.
		/// </summary>
		private int _infoTotalNum = 0;

		// グループランキング取得用
		private uint _MGroupID = 0;

		public Network()
		{
			_reserveRequestTypes = new List<RequestType>();
		}

		public void Update()
		{
			// 更新する要素がなければ -> 何もしない
			if(_reserveRequestTypes.Count == 0){
				return;
			}

			// 通信を待っている -> 何もしない
			if(_waitResponse == true){
				return;
			}

			// The front entry is sent before it is removed; skipped requests clear the wait flag
			// immediately, so the next type goes out on the following Update.
			_currentRequestType = _reserveRequestTypes[0];
			SendRequest(_currentRequestType);
			_reserveRequestTypes.RemoveAt(0);
		}

		public void Request(RequestType requestType)
		{
			// No duplicate check: queuing the same type twice sends it twice.
			_reserveRequestTypes.Add(requestType);
		}

		public bool IsConnectEnd()
		{
			// True only when nothing is queued and no response is outstanding.
			return _reserveRequestTypes.Count == 0 && _waitResponse == false;
		}

		// 限定のリクエストが終了しているか
		public bool IsConnectEnd(RequestType requestType)
		{
			// A type counts as finished only when it is neither queued nor the request currently
			// awaiting a reply.
			foreach(RequestType type in _reserveRequestTypes){
				if(requestType == type){
					return false;
				}
			}

			if(_currentRequestType == requestType && _waitResponse){
				return false;
			}

			return true;
		}

		// -------------------- 取得関数

		public Game.Character[] GetPartyList(int partyIndex)
		{
			// マイキャラクター取得
			Game.Character[] charaList = new Game.Character[Game.Defines.PartyMyCharaNum];

			// マイキャラクター編成設定
			if(_networkResponsePartyList != null){
				// Each of the PartyMyCharaNum slots is built from the cached response for the
				// given party index.
				for(int i = 0; i < Game.Defines.PartyMyCharaNum; i++){
					charaList[i] = Game.Character.CreateFromPartyChara(partyIndex, i, _networkResponsePartyList);
				}
			}
			// パーティー情報がない場合は空の編成
			else{
				// Without a cached response every slot gets an empty character with InvalidID and
				// an empty equipment set.
				uint[] charaEquipments = Game.Utility.CharaEquipments.CreateEmptyEquipmets();

				for(int i = 0; i < Game.Defines.PartyMyCharaNum; i++){				
					charaList[i] = Game.Character.CreateFromManagementChara(Game.Defines.InvalidID, charaEquipments);
				}
			}

			// 装備情報を管理IDにして保存する処理
			Game.Utility.CharaEquipments.ManagementIDChecker(charaList);

			return charaList;
		}

		public Game.GameNetworkCommand.ResponseInfoList GetInfoList()
		{
			return _networkResopnseInfoList;
		}

		public bool IsExistRemainInfo()
		{
			// True before the first page is fetched; afterwards it compares pages times 50 with
			// the reported total. With 120 notices, two pages cover 100 and more remain, while
			// three cover 150 and nothing does.
			bool isRemainInfo = (_notisRequestCount == 0 || (_notisRequestCount * NotisDownloadNum < _infoTotalNum));

			return isRemainInfo;
		}

		// ログインボーナスのリストを取得
		public Game.GameNetworkCommand.ResponseUserBonusLogin GetLoginBonusList()
		{
			return _networkResponseLoginBonusList;
		}

		// ソルシェ願を取得
		public Game.GameNetworkCommand.ResponseUserSolcheRequestList GetSolcheWishList()
		{
			return _networkResponseSolcheRequestList;
		}

		// プレゼントボックスリストを取得
		public Game.GameNetworkCommand.ResponseUserPresentBoxList GetPresentBoxList()
		{
			return _networkResponsePresentList;
		}

		// ラッキーボーナスを取得
		public Game.GameNetworkCommand.ResponseTableLuckyBonus GetLuckyBonus()
		{
			return _networkResponseLuckyBonus;
		}

		// エリア一覧を取得
		public Game.GameNetworkCommand.ResponseUserAreaList GetAreaList()
		{
			return _networkResponseAreaList;
		}

		// -------------------- 

		// MainScene:Networkのリクエスト
		private void SendRequest(RequestType requestType)
		{
			// Set before the switch, so every case must reach EndConnect directly or through its
			// callback; otherwise Update never sends the next queued type.
			_waitResponse = true;

			switch(requestType){
				// パーティー一覧
				case RequestType.PartyList:
				{
					// パーティーリスト取得
					Game.GameNetworkRequestSet.GetPartyData(GetPartyListCallBack, Game.GameNetworkManager.ConnectingWindowType.Plane);
				}
				break;

				// お知らせ一覧
				case RequestType.NotisList:
				{
					if(IsExistRemainInfo() == true){
						// お知らせ一覧取得
						global::Network.NetworkCommand.RequestInfoList request = new global::Network.NetworkCommand.RequestInfoList();
						request.count = NotisDownloadNum;
						// Pages are 50 long, so the third request asks for 50 notices starting at
						// index 100.
						request.startIndex = _notisRequestCount * NotisDownloadNum;
						
						Game.GameNetworkRequestSet.GetInfoList(GetInfoListCallBack, request);
					}
					else{
						EndConnect();
					}
				}
				break;

				// ログインボーナス
				case RequestType.LoginBonus:
				{
					// The once-per-day flag from the main info gates this and three other request
					// types; when set, the request is skipped.
					if(PlayData.MenuData.GetMainInfo().isReceivedMainSceneTodaysOnceOnly == false){
						
						Game.GameNetworkRequestSet.ReceiveLoginBonus(GetLoginBonusCallback);
					}
					else{
						EndConnect();
					}
				}
				break;

				// チュートリアル終了フラグ更新
				case RequestType.TutorialEnd:
				{
					// The tutorial flag is set locally before the server call, and the callback
					// saves the backup whatever the success value.
					Backup.BackupData.userInfo.SetTutorialEnd(TutorialType.MainFirstFinish, true);

					global::Network.NetworkCommand.RequestUserTutorialEndflagUpdate request = new global::Network.NetworkCommand.RequestUserTutorialEndflagUpdate();
					request.tutorialEndFlag = Backup.BackupData.userInfo.GetTutorialEndBitFlag();
					
					Game.GameNetworkRequestSet.UpdateTutorialEndflag(UpdateTutorialEndflagCallBack, request);
				}
				break;

				// ソルシェ願
				case RequestType.SolcheWish:
				{
					Game.GameNetworkRequestSet.GetSolcheRequestData(ResponseGetSolcheRequestDataCallback);
				}
				break;

				// プレゼントボックス
				case RequestType.PresentBox:
				{
					Game.GameNetworkRequestSet.GetPresentData(ResponseGetPresentDataCallback);
				}
				break;

				// ラッキーボーナス
				case RequestType.DailyLuckyBonus:
				{
					if(PlayData.MenuData.GetMainInfo().isReceivedMainSceneTodaysOnceOnly == false)
					{
						Game.GameNetworkRequestSet.GetLuckyBonusData(ResponseGetLuckyBonusDataCallback);
					}
					else{
						EndConnect();
					}
				}
				break;

				// プロファイル
				case RequestType.Profile:
				{
					// ロビーに戻ってきた直後の通信では取得しない
					if(PlayData.MenuData.GetMainInfo().isReceivedMainSceneTodaysOnceOnly == false)
					{
						Game.GameNetworkRequestSet.GetProfileData(ResponseGetProfileDataCallback);
					}
					else{
						EndConnect();
					}
				}
				break;

				// エリア一覧
				case RequestType.AreaList:
				{
					// エリアが開催されているかチェックしておく
					PlayData.EventData.GetOpenedEventList();
					// エリア一覧取得
					Game.GameNetworkRequestSet.GetAreaData(ResponseGetAreaListCallback);
				}
				break;

				// グループランキング取得
				case RequestType.GroupRanking:
				{
					// ロビーに戻ってきた直後の通信では取得しない
					if(PlayData.MenuData.GetMainInfo().isReceivedMainSceneTodaysOnceOnly == false)
					{
						Game.GameNetworkRequestSet.GetRankingData(ResponseGetRankingDataCallback);
					}
					else{
						EndConnect();
					}
				}
				break;

				// メンテナンス情報
				case RequestType.MaintenanceInfo:
				{
					// 取得してきた日時を見る
					System.DateTime getCacheDateTime = Backup.BackupData.userInfo.nextMaintenanceInfoGetTime.Date;
					
					System.DateTime nowDate = Game.GameNetworkManager.GetNowTime().Date;
					
					// 日付が変わっていたら取ってくる
					if (getCacheDateTime.CompareTo(nowDate) < 0)
					{
						Game.GameNetworkRequestSet.GetMaintenanceInfo(ResponseGetMaintenanceInfoCallback);
					}
					else
					{
						EndConnect();
					}
				}
				break;

				default:
				{
					// Max or any unhandled value ends here, logging and releasing the wait so the
					// queue keeps moving.
					Evlalin.Debug.LogFormat("<color=yellow>MainScene:Network:SendRequest() # This RequestType is Not Supported. [{0}] #</color>", requestType);
					EndConnect();
				}
				break;
			}
		}

		// 通信終了
		private void EndConnect()
		{
			_waitResponse = false;
		}

		// -------------------- 通信コールバック

		// パーティー一覧取得コールバック
		private void GetPartyListCallBack(Game.GameNetworkCommand.ResponseUserPartyList response)
		{
			EndConnect();

			// A null response leaves any earlier party list cached, which GetPartyList then keeps
			// using.
			if(response == null){
				return;
			}

			_networkResponsePartyList = response;
		}

		// お知らせリスト取得
		private void GetInfoListCallBack(Game.GameNetworkCommand.ResponseInfoList result)
		{
			EndConnect();

			_networkResopnseInfoList = result;
			// The total arrives as a string; the incremented count moves the next page's start
			// index forward by 50.
			_infoTotalNum = int.Parse(result._totalResults);
			_notisRequestCount++;
		}

		// ログインボーナスを取得
		private void GetLoginBonusCallback(Game.GameNetworkCommand.ResponseUserBonusLogin loginBonus)
		{
			EndConnect();

			_networkResponseLoginBonusList = loginBonus;
		}

		// チュートリアル終了をサーバーに送信
		private void UpdateTutorialEndflagCallBack(bool success)
		{
			EndConnect();

			Backup.BackupData.userInfo.Save();
		}

		// ソルシェ願を取得
		private void ResponseGetSolcheRequestDataCallback(Game.GameNetworkCommand.ResponseUserSolcheRequestList solcheRequestData)
		{
			EndConnect();
		
			_networkResponseSolcheRequestList = solcheRequestData;
		}

		// プレゼントボックスを取得
		private void ResponseGetPresentDataCallback(Game.GameNetworkCommand.ResponseUserPresentBoxList presentList)
		{
			EndConnect();
			_networkResponsePresentList = presentList;
		}

		// ラッキーボーナスを取得
		private void ResponseGetLuckyBonusDataCallback(Game.GameNetworkCommand.ResponseTableLuckyBonus luckyBonus)
		{
			EndConnect();

			// ラッキーボーナス情報を取得
			PlayData.MenuData.MainInfo mainInfo = PlayData.MenuData.GetMainInfo();
			// The lucky bonus ID is stored in both the in-memory main info and the backup,
			// together with the last connection time, then saved.
			mainInfo.luckyBonus = (uint)luckyBonus._luckyBonusID.value;

			// ラッキーボーナスは一回のみ再生
			PlayData.MenuData.SetMainInfo(mainInfo);

			// 次に取得する時間を更新
			Backup.BackupData.userInfo.SetLuckyBounsGetTime(Evlalin.SingletonMonoBehaviour<Game.GameNetworkManager>.Instance.GetLastConnectingTime());
			// ラッキーボーナスIDを更新
			Backup.BackupData.userInfo.SetTodayLuckyBounsID((uint)luckyBonus._luckyBonusID.value);

			// 保存しておく
			Backup.BackupData.userInfo.Save();
		}

		// エリア一覧を取得
		public void ResponseGetAreaListCallback(Game.GameNetworkCommand.ResponseUserAreaList areaList)
		{
			EndConnect();

			_networkResponseAreaList = areaList;
		}

		// ランキングを取得
		public void ResponseGetRankingDataCallback(Game.GameNetworkCommand.ResponseUserRankingList groupRankingData)
		{
			bool isGropreRankingSwitching;	// グループ切り替えがあったかどうか

			// ランク情報を取得
			PlayData.MenuData.RankingInfo rankingInfo = PlayData.MenuData.GetRankingInfo();

			// 今居るグループがバックアップに乗っていないか前と違っているか
			isGropreRankingSwitching = Backup.BackupData.rankingInfo.IsGroupSwitching(groupRankingData._normalRankingData._MGroupID.value);

			// 討伐ランキングの対象ダンジョンを受け取る
			rankingInfo.SetGroupRankingTargetDungeonID(groupRankingData._normalRankingData._targetDungeonID.value);
			PlayData.MenuData.SetRankingInfo(rankingInfo);

			// ランキングのデータを、リクエストして取ってくる必要があるか
			if (isGropreRankingSwitching)
			{
				global::Network.NetworkCommand.RequestUserRankingNormal request = new global::Network.NetworkCommand.RequestUserRankingNormal();
				request.MGroupID = groupRankingData._normalRankingData._MGroupID.value;
				// The group ID is kept in a field because the normal-ranking callback needs it to
				// store the result.
				_MGroupID = request.MGroupID;

				Game.GameNetworkRequestSet.GetNormalRanking(ResponseGetNormalRankingCallback, request);
			}
			else
			{
				// ランキングバッジを更新
				EndConnect();
				// Without a group change no second request is made, so the wait ends here and the
				// ranking badge is refreshed immediately.
				Game.RootMenu.GetInstance().SetupRankingBadge();
			}
		}

		// メンテナンス情報を取得
		public void ResponseGetMaintenanceInfoCallback(Game.GameNetworkCommand.ResponseServiceMaintenance maintenanceInfo)
		{
			EndConnect();

			// 取得時間を設定
			Backup.BackupData.userInfo.nextMaintenanceInfoGetTime = Game.GameNetworkManager.GetNowTime();

			// メンテナンス情報を受け取る
			Backup.BackupData.userInfo.nextMaintenanceType = maintenanceInfo._type;
			Backup.BackupData.userInfo.nextMaintenanceBeginTime = maintenanceInfo._beginDateTime;
			Backup.BackupData.userInfo.nextMaintenanceEndTime = maintenanceInfo._endDateTime;

			// メンテナンス情報は常に保存しておく
			Backup.BackupData.userInfo.Save();
		}

		// グループ別ランキングを取得
		public void ResponseGetNormalRankingCallback(Game.GameNetworkCommand.ResponseUserRankingNormal normalRanking)
		{
			EndConnect();

			// The backup is saved only when SetNowGroupRanking reports that it stored the value;
			// the badge is refreshed either way.
			bool isSetRankingValue = Backup.BackupData.rankingInfo.SetNowGroupRanking(_MGroupID, normalRanking);
			if (isSetRankingValue)
			{
				// ここでセーブ
				Backup.BackupData.rankingInfo.Save();
			}

			// ランキングバッジを更新
			Game.RootMenu.GetInstance().SetupRankingBadge();
		}

		private void ResponseGetProfileDataCallback(Game.GameNetworkCommand.ResponseUserProfile profile)
		{
			EndConnect();
			// 有料ガチャ情報を更新
			PlayData.MenuData.GachaInfo gachaInfo = PlayData.MenuData.GetGachaInfo();
			gachaInfo.SetIsPaidLimitedGachaTodayPlay(profile._paidLimitedTodayPlayFlag);
			// 有料限定ガチャが1回でも引かれていたら非表示に
			gachaInfo.SetPaidGachaBadge(gachaInfo.GetIsPaidLimitedGachaTodayPlay() ? false : true);
			PlayData.MenuData.SetGachaInfo(gachaInfo);
			Game.RootMenu.GetInstance().SetupGachaBadge();
		}

		// お知らせカウントのリセット
		public void ResetNoticeCount()
		{
			// Resets paging so the next notice request starts at index 0; the old total is ignored
			// while the count is zero.
			_notisRequestCount = 0;
		}
	}
}
