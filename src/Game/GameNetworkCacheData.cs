/*
 * Keeps game-side copies of server responses in static fields, so repeated reads can skip the
 * network. Single-result responses each have one CacheData. Responses that depend on request
 * fields are kept in dictionaries, keyed by one request field or by a string built from several.
 * GetXCache creates an empty entry on first lookup, CreateXCache stores a response through it, and
 * Set stamps the entry with GameNetworkManager.GetNowTime. Each Clear...RelationCache method drops
 * the entries that its update touches, so the next read fetches them again. All of this state is
 * static and shared by every caller.
 */
using System;
using System.Collections.Generic;

namespace Game
{
	/// <summary>
	/// 通信結果のキャッシュ.
	/// Get系APIの応答を保持し、GameNetworkRequestSetは保持中の応答を通信せずに返す.
	/// 更新系APIの成功時に、関係するキャッシュを削除する.
	/// </summary>
	public static class GameNetworkCacheData
	{
		/// <summary>
		/// 1件分のキャッシュ. Setした時刻(サーバー基準)を持つ.
		/// </summary>
		public class CacheData<T> where T : class
		{
			/// <summary>
			/// Null marks an empty entry, which is why T is limited to reference types.
			/// </summary>
			private T _cacheData;
			/// <summary>
			/// The server-based time of the last Set. Edit and Clear leave it alone, so after Clear
			/// it still holds the old stamp.
			/// </summary>
			private DateTime _cacheTime;

			public CacheData()
			{
			}

			/// <summary>
			/// Also stamps the time, so storing a response again renews its age even when the data
			/// is the same.
			/// </summary>
			public void Set(T cacheData)
			{
				this._cacheData = cacheData;
				this._cacheTime = GameNetworkManager.GetNowTime();
			}

			/// <summary>
			/// 中身だけを差し替える. 時刻はSetした時のまま.
			/// </summary>
			public void Edit(T cacheData)
			{
				this._cacheData = cacheData;
			}

			/// <summary>
			/// Returns null when nothing was stored or after Clear.
			/// </summary>
			public T Get()
			{
				return this._cacheData;
			}

			public DateTime GetTime()
			{
				return this._cacheTime;
			}

			public void Clear()
			{
				// Drops only the data. The CacheData object stays in its field or dictionary and
				// can be Set again.
				this._cacheData = null;
			}

			public bool Exist()
			{
				// Depends on the data alone, so an entry given Set(null) also reads as empty.
				return this._cacheData != null;
			}
		}

		/// <summary>
		/// One entry per single-result API. CacheClear empties these objects in place instead of
		/// replacing them.
		/// </summary>
		public static CacheData<GameNetworkCommand.ResponseUserPartyList> _getPartyDataCache = new CacheData<GameNetworkCommand.ResponseUserPartyList>();
		public static CacheData<GameNetworkCommand.ResponseUserAreaList> _getAreaDataCache = new CacheData<GameNetworkCommand.ResponseUserAreaList>();
		public static CacheData<GameNetworkCommand.ResponseUserProfile> _getProfileDataCache = new CacheData<GameNetworkCommand.ResponseUserProfile>();
		public static CacheData<GameNetworkCommand.ResponseUserHelperList> _getHelperDataCache = new CacheData<GameNetworkCommand.ResponseUserHelperList>();
		public static CacheData<GameNetworkCommand.ResponseUserPlayer> _getMyUserDataCache = new CacheData<GameNetworkCommand.ResponseUserPlayer>();
		public static CacheData<GameNetworkCommand.ResponseUserFollowList> _getFollowListCache = new CacheData<GameNetworkCommand.ResponseUserFollowList>();
		public static CacheData<GameNetworkCommand.ResponseUserFollowerList> _getFollowerListCache = new CacheData<GameNetworkCommand.ResponseUserFollowerList>();
		public static CacheData<GameNetworkCommand.ResponseUserFollower> _getFollowerNumCache = new CacheData<GameNetworkCommand.ResponseUserFollower>();
		public static CacheData<GameNetworkCommand.ResponseUserRestaurantUpdate> _getRestaurantDataCache = new CacheData<GameNetworkCommand.ResponseUserRestaurantUpdate>();
		public static CacheData<GameNetworkCommand.ResponseUserIngredientHarvestUpdate> _getHarvestIngredientListCache = new CacheData<GameNetworkCommand.ResponseUserIngredientHarvestUpdate>();
		public static CacheData<GameNetworkCommand.ResponseUserShareFoodList> _getOtherShareFoodListCache = new CacheData<GameNetworkCommand.ResponseUserShareFoodList>();
		public static CacheData<GameNetworkCommand.ResponseUserMyshareFoodList> _getMyshareFoodDataCache = new CacheData<GameNetworkCommand.ResponseUserMyshareFoodList>();
		/// <summary>
		/// The same response type as the field above but a separate entry. Every shown clear method
		/// empties the two together.
		/// </summary>
		public static CacheData<GameNetworkCommand.ResponseUserMyshareFoodList> _getMyshareFoodDataPortionCache = new CacheData<GameNetworkCommand.ResponseUserMyshareFoodList>();
		public static CacheData<GameNetworkCommand.ResponseUserGachaList> _getGachaListCache = new CacheData<GameNetworkCommand.ResponseUserGachaList>();
		public static CacheData<GameNetworkCommand.ResponseUserPresentBoxList> _getPresentDataCache = new CacheData<GameNetworkCommand.ResponseUserPresentBoxList>();
		public static CacheData<GameNetworkCommand.ResponseUserPremiumPointList> _getPremiumPointPrizeListCache = new CacheData<GameNetworkCommand.ResponseUserPremiumPointList>();
		public static CacheData<GameNetworkCommand.ResponseUserSolcheRequestList> _getSolcheRequestDataCache = new CacheData<GameNetworkCommand.ResponseUserSolcheRequestList>();
		public static CacheData<GameNetworkCommand.ResponseUserRankingList> _getRankingDataCache = new CacheData<GameNetworkCommand.ResponseUserRankingList>();
		public static CacheData<GameNetworkCommand.ResponseUserRankingNormalResult> _getNormalRankingResultCache = new CacheData<GameNetworkCommand.ResponseUserRankingNormalResult>();
		public static CacheData<GameNetworkCommand.ResponseUserRankingEventResult> _getEventRankingResultCache = new CacheData<GameNetworkCommand.ResponseUserRankingEventResult>();

		// リクエスト内容ごとのキャッシュ
		public static Dictionary<uint, CacheData<GameNetworkCommand.ResponseUserDungeonList>> _getDungeonDataCache = new Dictionary<uint, CacheData<GameNetworkCommand.ResponseUserDungeonList>>();
		/// <summary>
		/// Keyed by the requested player ID, so each other player's data is kept on its own.
		/// </summary>
		public static Dictionary<ulong, CacheData<GameNetworkCommand.ResponseUserPlayer>> _getDesignationUserDataCache = new Dictionary<ulong, CacheData<GameNetworkCommand.ResponseUserPlayer>>();
		/// <summary>
		/// Keyed by the string from GetInfoListKey, so each window of the list is a separate entry.
		/// </summary>
		public static Dictionary<string, CacheData<GameNetworkCommand.ResponseInfoList>> _getInfoListCache = new Dictionary<string, CacheData<GameNetworkCommand.ResponseInfoList>>();
		/// <summary>
		/// Keyed by the info ID, one detail per notice.
		/// </summary>
		public static Dictionary<int, CacheData<GameNetworkCommand.ResponseInfoDetail>> _getInfoDetailCache = new Dictionary<int, CacheData<GameNetworkCommand.ResponseInfoDetail>>();
		public static Dictionary<uint, CacheData<GameNetworkCommand.ResponseUserRankingNormal>> _getNormalRankingCache = new Dictionary<uint, CacheData<GameNetworkCommand.ResponseUserRankingNormal>>();
		/// <summary>
		/// Keyed by the string from GetEventRankingKey, one entry per event and rank range.
		/// </summary>
		public static Dictionary<string, CacheData<GameNetworkCommand.ResponseUserRankingEvent>> _getEventRankingCache = new Dictionary<string, CacheData<GameNetworkCommand.ResponseUserRankingEvent>>();

		/// <summary>
		/// Looks up the key and inserts a new empty CacheData when the key is absent. The object
		/// returned is the one held in the dictionary, so a later Set on it is seen by every later
		/// lookup. A lookup alone therefore adds an entry whose Exist is false.
		/// </summary>
		private static CacheData<T> GetCache<K, T>(Dictionary<K, CacheData<T>> caches, K key) where T : class
		{
			if(!caches.ContainsKey(key))
			{
				caches[key] = new CacheData<T>();
			}
			return caches[key];
		}

		public static string GetInfoListKey(Network.NetworkCommand.RequestInfoList request)
		{
			// startIndex 0 and count 20 give "0_20". Only a request for the exact same window maps
			// to the same entry; an overlapping window gets its own.
			return request.startIndex.ToString() + "_" + request.count.ToString();
		}

		public static string GetEventRankingKey(Network.NetworkCommand.RequestUserRankingEvent request)
		{
			// Event 3 with ranks 1 to 100 gives "3_1_100", so another rank range of the same event
			// is a separate entry.
			return request.eventID.ToString() + "_" + request.minRankIndex.ToString() + "_" + request.maxRankIndex.ToString();
		}

		public static CacheData<GameNetworkCommand.ResponseUserDungeonList> GetDungeonDataCache(Network.NetworkCommand.RequestUserDungeonList request)
		{
			// One entry per area ID.
			return GetCache(_getDungeonDataCache, request.areaID);
		}

		public static CacheData<GameNetworkCommand.ResponseUserPlayer> GetDesignationUserDataCache(Network.NetworkCommand.RequestUserPlayer request)
		{
			return GetCache(_getDesignationUserDataCache, request.playerID);
		}

		public static CacheData<GameNetworkCommand.ResponseInfoList> GetInfoListCache(Network.NetworkCommand.RequestInfoList request)
		{
			return GetCache(_getInfoListCache, GetInfoListKey(request));
		}

		public static CacheData<GameNetworkCommand.ResponseInfoDetail> GetInfoDetailCache(Network.NetworkCommand.RequestInfoDetail request)
		{
			return GetCache(_getInfoDetailCache, request.infoId);
		}

		public static CacheData<GameNetworkCommand.ResponseUserRankingNormal> GetNormalRankingCache(Network.NetworkCommand.RequestUserRankingNormal request)
		{
			// One entry per MGroupID value.
			return GetCache(_getNormalRankingCache, request.MGroupID);
		}

		public static CacheData<GameNetworkCommand.ResponseUserRankingEvent> GetEventRankingCache(Network.NetworkCommand.RequestUserRankingEvent request)
		{
			return GetCache(_getEventRankingCache, GetEventRankingKey(request));
		}

		public static void CreateGetDungeonDataCache(Network.NetworkCommand.RequestUserDungeonList request, GameNetworkCommand.ResponseUserDungeonList response)
		{
			// Goes through the get-or-create lookup, so the first store for a key also creates its
			// entry. Set then stamps the time.
			GetDungeonDataCache(request).Set(response);
		}

		public static void CreateGetDesignationUserDataCache(Network.NetworkCommand.RequestUserPlayer request, GameNetworkCommand.ResponseUserPlayer response)
		{
			GetDesignationUserDataCache(request).Set(response);
		}

		public static void CreateGetInfoListCache(Network.NetworkCommand.RequestInfoList request, GameNetworkCommand.ResponseInfoList response)
		{
			GetInfoListCache(request).Set(response);
		}

		public static void CreateGetInfoDetailCache(Network.NetworkCommand.RequestInfoDetail request, GameNetworkCommand.ResponseInfoDetail response)
		{
			GetInfoDetailCache(request).Set(response);
		}

		public static void CreateGetNormalRankingCache(Network.NetworkCommand.RequestUserRankingNormal request, GameNetworkCommand.ResponseUserRankingNormal response)
		{
			GetNormalRankingCache(request).Set(response);
		}

		public static void CreateGetEventRankingCache(Network.NetworkCommand.RequestUserRankingEvent request, GameNetworkCommand.ResponseUserRankingEvent response)
		{
			GetEventRankingCache(request).Set(response);
		}

		/// <summary>
		/// グループランキングを取得した時刻. 取得していなければ現在時刻.
		/// </summary>
		public static DateTime GetCacheTimeUserRankingNormal(Network.NetworkCommand.RequestUserRankingNormal request)
		{
			// The lookup creates an empty entry when none exists. An entry that exists but was
			// cleared also falls through to the current time.
			CacheData<GameNetworkCommand.ResponseUserRankingNormal> cache = GetNormalRankingCache(request);
			if(cache.Exist())
			{
				return cache.GetTime();
			}
			// With no stored response, it falls back to the current server-based time.
			return GameNetworkManager.GetNowTime();
		}

		// 全キャッシュ削除
		public static void CacheClear()
		{
			// Single entries are emptied in place and keep their old time stamps.
			_getPartyDataCache.Clear();
			_getAreaDataCache.Clear();
			_getProfileDataCache.Clear();
			_getHelperDataCache.Clear();
			_getMyUserDataCache.Clear();
			_getFollowListCache.Clear();
			_getFollowerListCache.Clear();
			_getFollowerNumCache.Clear();
			_getRestaurantDataCache.Clear();
			_getHarvestIngredientListCache.Clear();
			_getOtherShareFoodListCache.Clear();
			_getMyshareFoodDataCache.Clear();
			_getMyshareFoodDataPortionCache.Clear();
			_getGachaListCache.Clear();
			_getPresentDataCache.Clear();
			_getPremiumPointPrizeListCache.Clear();
			_getSolcheRequestDataCache.Clear();
			_getRankingDataCache.Clear();
			_getNormalRankingResultCache.Clear();
			_getEventRankingResultCache.Clear();
			// The dictionaries lose all their entries, time stamps included. The get-or-create
			// lookups fill them again on the next read.
			_getDungeonDataCache.Clear();
			_getDesignationUserDataCache.Clear();
			_getInfoListCache.Clear();
			_getInfoDetailCache.Clear();
			_getNormalRankingCache.Clear();
			_getEventRankingCache.Clear();
		}

		// パーティ変更
		public static void ClearSetPartyDataRelationCache()
		{
			// Drops the party list and the own player data together.
			_getPartyDataCache.Clear();
			_getMyUserDataCache.Clear();
		}

		// プロフィール変更
		public static void ClearSetProfileDataRelationCache()
		{
			_getProfileDataCache.Clear();
			_getMyUserDataCache.Clear();
		}

		// 所持品売却
		public static void ClearSalePossessionsRelationCache()
		{
			// Selling drops the party list, the profile and the own player data.
			_getPartyDataCache.Clear();
			_getProfileDataCache.Clear();
			_getMyUserDataCache.Clear();
		}

		// フォロー登録
		public static void ClearRegisterFollowRelationCache()
		{
			// Drops the follow list, the follower list, the follower count, the helper list and
			// every cached other-player entry.
			_getFollowListCache.Clear();
			_getFollowerListCache.Clear();
			_getFollowerNumCache.Clear();
			_getHelperDataCache.Clear();
			_getDesignationUserDataCache.Clear();
		}

		// フォロー解除
		public static void ClearCancellFollowRelationCache()
		{
			// Cancelling a follow drops the same entries as registering one.
			ClearRegisterFollowRelationCache();
		}

		// 売上受け取り
		public static void ClearReceiveRestaurantEarningsRelationCache()
		{
			// Only the restaurant data is dropped.
			_getRestaurantDataCache.Clear();
		}

		// 収穫食材受け取り
		public static void ClearReceiveHarvestIngredientRelationCache()
		{
			// Only the harvest list is dropped.
			_getHarvestIngredientListCache.Clear();
		}

		// 分け合い報酬受け取り
		public static void ClearReceiveShareFoodRewardRelationCache()
		{
			// Drops both own shared-food entries.
			_getMyshareFoodDataCache.Clear();
			_getMyshareFoodDataPortionCache.Clear();
		}

		// エリアのプロローグ終了
		public static void ClearEndAreaPrologueRelationCache()
		{
			// Only the area list is dropped, so the prologue flags are read fresh.
			_getAreaDataCache.Clear();
		}

		// ガチャ
		public static void ClearTryGachaGemRelationCache()
		{
			// Both gacha methods drop only the gacha list.
			_getGachaListCache.Clear();
		}

		public static void ClearTryGachaTicketRelationCache()
		{
			_getGachaListCache.Clear();
		}

		// 料理を食べる
		public static void ClearCookingPermitFoodRelationCache()
		{
			// Drops both own shared-food entries and the own player data.
			_getMyshareFoodDataCache.Clear();
			_getMyshareFoodDataPortionCache.Clear();
			_getMyUserDataCache.Clear();
		}

		public static void ClearCookingNormalFoodRelationCache()
		{
			// Normal cooking drops the same entries as the permit version.
			ClearCookingPermitFoodRelationCache();
		}

		// ダンジョン終了
		public static void ClearExitDungeonRelationCache()
		{
			// Besides the single entries, the dungeon and ranking dictionaries are emptied for
			// every key, not only for the area just played.
			_getAreaDataCache.Clear();
			_getDungeonDataCache.Clear();
			_getProfileDataCache.Clear();
			_getMyUserDataCache.Clear();
			_getRankingDataCache.Clear();
			_getNormalRankingCache.Clear();
			_getEventRankingCache.Clear();
		}

		// 分け合い料理を食べる（一覧はシーン側でEditする）
		public static void ClearEatShareFoodRelationCache()
		{
			_getMyUserDataCache.Clear();
		}

		// 分け合い料理の公開
		public static void ClearUpdateShareFoodRelationCache()
		{
			_getMyshareFoodDataCache.Clear();
			_getMyshareFoodDataPortionCache.Clear();
		}

		// お知らせ一覧を取り直したら詳細も取り直す
		public static void ClearGetInfoListRelationCache()
		{
			// Empties the whole detail dictionary, every info ID at once.
			_getInfoDetailCache.Clear();
		}

		// プレゼント受け取り
		public static void ClearReceivePresentGoldRelationCache()
		{
			// Each present-receive method drops only the present list, whatever kind of present
			// was taken.
			_getPresentDataCache.Clear();
		}

		public static void ClearReceivePresentGemRelationCache()
		{
			_getPresentDataCache.Clear();
		}

		public static void ClearReceivePresentGoodsRelationCache()
		{
			_getPresentDataCache.Clear();
		}

		public static void ClearReceivePresentCharaRelationCache()
		{
			_getPresentDataCache.Clear();
		}

		public static void ClearReceivePresentEquipmentRelationCache()
		{
			_getPresentDataCache.Clear();
		}

		public static void ClearReceivePresentIngredientRelationCache()
		{
			_getPresentDataCache.Clear();
		}

		public static void ClearReceivePresentCookwareRelationCache()
		{
			_getPresentDataCache.Clear();
		}

		public static void ClearReceivePresentFoodEatRelationCache()
		{
			_getPresentDataCache.Clear();
		}

		// プレミアムポイント交換
		public static void ClearExchangePremiumPointPrizeRelationCache()
		{
			// Exchanging drops the present list as well as the prize list.
			_getPremiumPointPrizeListCache.Clear();
			_getPresentDataCache.Clear();
		}

		// ソルシェのお願い
		public static void ClearReciveSolcheRequestRelationCache()
		{
			// Receiving drops the request list and the present list.
			_getSolcheRequestDataCache.Clear();
			_getPresentDataCache.Clear();
		}

		public static void ClearCancelSolcheRequestRelationCache()
		{
			// Cancelling drops only the request list; the present list stays cached.
			_getSolcheRequestDataCache.Clear();
		}
	}
}
