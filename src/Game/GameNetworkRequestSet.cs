/*
 * Static entry points that start every server call through the GameNetworkManager singleton and
 * route the answer back to the caller. Each call first goes through Entry, which takes over or
 * closes the previous connecting window and stores the end callback. It then parks the caller's
 * result callback in a slot of _gameNetworkHandler and records the request in _reconnectData when
 * there is one. Next it issues the NetworkManager request bound to the matching Response method of
 * the manager, passes what that returns to CheckRequestSuccess and registers the API with
 * EntryRequest. Several getters first ask GameNetworkCacheData; on a hit, CacheResponse skips the
 * network and replays the cached value one frame later, with the same status changes as a real
 * answer. All of this state lives on one manager, so each new call overwrites the window type, end
 * callback and slots left by the one before.
 */
using System;
using System.Collections;

using Evlalin;
using Network;

namespace Game
{
	/// <summary>
	/// 通信リクエストのセット.
	/// コールバックをGameNetworkHandlerに登録し、接続中ウィンドウの種類を決めて通信を開始する.
	/// 応答はGameNetworkManagerのResponse処理からコールバックに渡る.
	/// キャッシュがあるGet系は通信せずに、次のフレームでキャッシュを渡す.
	/// </summary>
	public static class GameNetworkRequestSet
	{
		/// <summary>
		/// 通信開始の準備. 接続中ウィンドウの種類と終了コールバックを登録する.
		/// </summary>
		private static GameNetworkManager Entry(GameNetworkManager.ConnectingWindowType connectingWindowType, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback)
		{
			// Every request in this class goes to this one scene-wide manager instance, so the
			// window type, end callback, status and handler slots written later are shared by all
			// callers and hold only the latest values.
			GameNetworkManager instance = SingletonMonoBehaviour<GameNetworkManager>.Instance;

			// A request sent before the one answered has closed its connecting window (from its callback or the
			// next frame) takes that window over; one of another type closes it, as the one answered would have.
			bool answered = instance._status == GameNetworkManager.GameNetworkStatus.ResponseSuccess || instance._status == GameNetworkManager.GameNetworkStatus.NextConnectingWait;
			// Worked cases. A Plane request has been answered (status ResponseSuccess) and a Mask
			// request now enters: the Plane window is closed here. If the new request is also
			// Plane, nothing is closed and the open window serves the new call. If the earlier
			// call is still ConnectingWait, nothing is closed whatever the types, and the two
			// assignments below just replace its type and end callback.
			if(answered && instance._connectingWindowType != connectingWindowType && instance._connectingWindowType != GameNetworkManager.ConnectingWindowType.None)
			{
				// Plane maps to the Tips display and every other stored type to Mask. None cannot
				// reach this line because the condition rules it out. The type read here is the
				// earlier request's, since it is only replaced on the next line.
				SceneManager.GetInstance().GetLoadingClass().CloseConnecting(instance._connectingWindowType == GameNetworkManager.ConnectingWindowType.Plane ? LoadingAdditiveScene.DispType.Tips : LoadingAdditiveScene.DispType.Mask);
			}
			// Written before the caller fills any slot, so the next Entry call sees this request's
			// window type when it decides whether to close a window.
			instance._connectingWindowType = connectingWindowType;
			// Assigned unconditionally, so a caller that passes no end callback clears the one
			// registered by the previous request rather than keeping it.
			instance._endGameNetworkCallback = endGameNetworkCallback;

			// Returned so each request method can go on writing its handler slot and reconnect
			// data on the same instance without fetching the singleton again.
			return instance;
		}

		/// <summary>
		/// キャッシュの応答. 通信の応答と同じ流れにする:
		/// 次のフレームで応答済みにしてコールバックし、終了コールバックはGameNetworkManagerのEndで呼ばれる.
		/// </summary>
		private static void CacheResponse(Action response, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback)
		{
			// Entry is given None, so no connecting window is shown for a cached answer, and the
			// connectingWindowType the caller passed is not used on this path. If an answered
			// earlier request left a Mask window open, Entry closes it here with DispType.Mask.
			// Because the stored type becomes None, a request started later from the cached
			// callback finds no window to close.
			GameNetworkManager instance = Entry(GameNetworkManager.ConnectingWindowType.None, endGameNetworkCallback);
			// Marks the manager as waiting, as a real request would be, so a request that enters
			// Entry during this frame does not treat this call as answered.
			instance._status = GameNetworkManager.GameNetworkStatus.ConnectingWait;
			// The coroutine is started on the manager rather than on the caller, so the replay is
			// tied to the manager's lifetime and runs even when the caller is not a MonoBehaviour.
			instance.StartCoroutine(CacheResponseCoroutine(instance, response));
		}

		/// <summary>
		/// Replays a cached answer in two steps: it waits one frame, then sets ResponseSuccess
		/// before invoking the response. Inside the callback the status therefore already reads as
		/// answered, which is the state Entry checks when a follow-up request is started from
		/// there.
		/// </summary>
		private static IEnumerator CacheResponseCoroutine(GameNetworkManager instance, Action response)
		{
			// Yielding null defers to the next frame, so the cached callback never runs inside the
			// caller's own call; code the caller runs after GetAreaData or a similar getter
			// returns still runs before the data arrives.
			yield return null;

			// Set before response() so that a new request issued from within the callback takes
			// Entry's answered branch; with the window type None stored by CacheResponse, that
			// branch closes nothing.
			instance._status = GameNetworkManager.GameNetworkStatus.ResponseSuccess;
			// response is the lambda built by the getter; it holds both the caller's callback and
			// the value read from the cache when the getter was called.
			response();
		}

		/// <summary>
		/// Like every request method here, it defaults to a Mask connecting window and no end
		/// callback. The caller's callback goes into _responseIsSuccessCallback, a single slot that
		/// many update methods below also write, so the slot holds only the callback of the latest
		/// such request.
		/// </summary>
		public static void CancelSolcheRequest(GameNetworkHandler.ResponseIsSuccessCallback callback, Network.NetworkCommand.RequestUserSolcheRequestCancel request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			// Entry must run before the slot and the request are written, because it reads the
			// window type left by the previous request to decide whether to close that window.
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			// The slot is filled before the request is issued, so it already holds this callback
			// whenever the manager's ResponseUserSolcheRequestCancel passes the result on.
			instance._gameNetworkHandler._responseIsSuccessCallback = callback;
			// The request is put in _reconnectData before sending, so that field holds the request
			// now in flight. Methods that take no request argument write nothing there.
			instance._reconnectData._requestUserSolcheRequestCancel.Set(request);
			// The NetworkManager call gets the request and a handler bound to the manager's own
			// response method; its return value is passed straight to CheckRequestSuccess.
			instance.CheckRequestSuccess(NetworkManager.RequestUserSolcheRequestCancel(request, new NetworkHandler.ResponseUserSolcheRequestCancel(instance.ResponseUserSolcheRequestCancel)));
			// EntryRequest comes last, with the NetworkAPI member named like the request issued on
			// the line above; every method in this class keeps that pairing.
			instance.EntryRequest(NetworkAPI.UserSolcheRequestCancel);
		}

		/// <summary>
		/// Removes a follow through UserFollowDelete. It also writes the shared success slot, so
		/// starting another success-only request, such as DungeonStart, before this one is answered
		/// replaces the callback stored here.
		/// </summary>
		public static void CancellFollow(GameNetworkHandler.ResponseIsSuccessCallback callback, Network.NetworkCommand.RequestUserFollowDelete request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseIsSuccessCallback = callback;
			// The delete request has its own field, _requestUserFollowDelete. RegisterFollow
			// stores into _requestUserFollowAdd, so the two do not overwrite each other's saved
			// request.
			instance._reconnectData._requestUserFollowDelete.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserFollowDelete(request, new NetworkHandler.ResponseUserFollowDelete(instance.ResponseUserFollowDelete)));
			instance.EntryRequest(NetworkAPI.UserFollowDelete);
		}

		/// <summary>
		/// Unlike the success-only methods, this one has a dedicated slot,
		/// _responseCookingNormalFoodCallback, so only another CookingNormalFood call can replace
		/// its callback. The API is UserRestaurantFoodEat.
		/// </summary>
		public static void CookingNormalFood(GameNetworkHandler.ResponseCookingNormalFoodCallback callback, Network.NetworkCommand.RequestUserRestaurantFoodEat request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseCookingNormalFoodCallback = callback;
			instance._reconnectData._requestUserRestaurantFoodEat.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserRestaurantFoodEat(request, new NetworkHandler.ResponseUserRestaurantFoodEat(instance.ResponseUserRestaurantFoodEat)));
			instance.EntryRequest(NetworkAPI.UserRestaurantFoodEat);
		}

		/// <summary>
		/// Mirrors CookingNormalFood with the permit-food request, slot and
		/// UserRestaurantPermitfoodEat API. The two methods use different slots and reconnect
		/// fields, so one of each can be pending without either losing its callback.
		/// </summary>
		public static void CookingPermitFood(GameNetworkHandler.ResponseCookingPermitFoodCallback callback, Network.NetworkCommand.RequestUserRestaurantPermitfoodEat request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseCookingPermitFoodCallback = callback;
			instance._reconnectData._requestUserRestaurantPermitfoodEat.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserRestaurantPermitfoodEat(request, new NetworkHandler.ResponseUserRestaurantPermitfoodEat(instance.ResponseUserRestaurantPermitfoodEat)));
			instance.EntryRequest(NetworkAPI.UserRestaurantPermitfoodEat);
		}

		/// <summary>
		/// Sends CoinCreate with the caller's RequestCoinCreate, kept in _requestCoinCreate.
		/// UpdateGemPurchaseAndroid uses its own request field, _requestCoinUpdateAndroid, and
		/// answers through the shared success slot instead of a typed one.
		/// </summary>
		public static void CreateGemPurchase(GameNetworkHandler.ResponseCreateGemPurchaseCallback callback, Network.NetworkCommand.RequestCoinCreate request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseCreateGemPurchaseCallback = callback;
			instance._reconnectData._requestCoinCreate.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestCoinCreate(request, new NetworkHandler.ResponseCoinCreate(instance.ResponseCoinCreate)));
			instance.EntryRequest(NetworkAPI.CoinCreate);
		}

		/// <summary>
		/// Starts a dungeon through UserDungeonStart and answers through the shared success slot.
		/// ExitDungeon, by contrast, has its own typed slot, so a pending exit callback is not
		/// replaced by this call.
		/// </summary>
		public static void DungeonStart(GameNetworkHandler.ResponseIsSuccessCallback callback, Network.NetworkCommand.RequestUserDungeonStart request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseIsSuccessCallback = callback;
			instance._reconnectData._requestUserDungeonStart.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserDungeonStart(request, new NetworkHandler.ResponseUserDungeonStart(instance.ResponseUserDungeonStart)));
			instance.EntryRequest(NetworkAPI.UserDungeonStart);
		}

		/// <summary>
		/// Sends UserShareFoodEat with its own slot and reconnect field. No cache is consulted, so
		/// the call always reaches the server, unlike GetOtherShareFoodList, which may answer from
		/// cache.
		/// </summary>
		public static void EatShareFood(GameNetworkHandler.ResponseEatShareFoodCallback callback, Network.NetworkCommand.RequestUserShareFoodEat request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseEatShareFoodCallback = callback;
			instance._reconnectData._requestUserShareFoodEat.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserShareFoodEat(request, new NetworkHandler.ResponseUserShareFoodEat(instance.ResponseUserShareFoodEat)));
			instance.EntryRequest(NetworkAPI.UserShareFoodEat);
		}

		/// <summary>
		/// Sends UserAreaPrologueUpdate and reports through the shared success slot. The call
		/// always goes to the server; only GetAreaData consults a cache.
		/// </summary>
		public static void EndAreaPrologue(GameNetworkHandler.ResponseIsSuccessCallback callback, Network.NetworkCommand.RequestUserAreaPrologueUpdate request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseIsSuccessCallback = callback;
			instance._reconnectData._requestUserAreaPrologueUpdate.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserAreaPrologueUpdate(request, new NetworkHandler.ResponseUserAreaPrologueUpdate(instance.ResponseUserAreaPrologueUpdate)));
			instance.EntryRequest(NetworkAPI.UserAreaPrologueUpdate);
		}

		/// <summary>
		/// Registers a location through UserFollowLocationRegist and reports through the shared
		/// success slot. SearchGPS uses its own typed slot and reconnect field, so the two do not
		/// displace each other's stored request.
		/// </summary>
		public static void EntryGPS(GameNetworkHandler.ResponseIsSuccessCallback callback, Network.NetworkCommand.RequestUserFollowLocationRegist request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseIsSuccessCallback = callback;
			instance._reconnectData._requestUserFollowLocationRegist.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserFollowLocationRegist(request, new NetworkHandler.ResponseUserFollowLocationRegist(instance.ResponseUserFollowLocationRegist)));
			instance.EntryRequest(NetworkAPI.UserFollowLocationRegist);
		}

		/// <summary>
		/// Takes no request object, so nothing is written to _reconnectData and
		/// RequestUserSystemCreate gets only the handler. It writes _responseLoginCallback, the
		/// same slot Login uses, so whichever of the two was called last owns that slot.
		/// </summary>
		public static void EntryUser(GameNetworkHandler.ResponseLoginCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseLoginCallback = callback;
			// UserSystemCreate is answered by the manager's ResponseUserSystemCreate, while
			// Login's SessionCreate goes through ResponseSessionCreate; both lead to the same
			// login slot.
			instance.CheckRequestSuccess(NetworkManager.RequestUserSystemCreate(new NetworkHandler.ResponseUserSystemCreate(instance.ResponseUserSystemCreate)));
			instance.EntryRequest(NetworkAPI.UserSystemCreate);
		}

		/// <summary>
		/// Sends UserPremiumPointExchange with its own typed slot and reconnect field. The exchange
		/// always goes to the server; only the list getter GetPremiumPointPrizeList consults a
		/// cache.
		/// </summary>
		public static void ExchangePremiumPointPrize(GameNetworkHandler.ResponseExchangePremiumPointPrizeCallback callback, Network.NetworkCommand.RequestUserPremiumPointExchange request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseExchangePremiumPointPrizeCallback = callback;
			instance._reconnectData._requestUserPremiumPointExchange.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserPremiumPointExchange(request, new NetworkHandler.ResponseUserPremiumPointExchange(instance.ResponseUserPremiumPointExchange)));
			instance.EntryRequest(NetworkAPI.UserPremiumPointExchange);
		}

		/// <summary>
		/// Sends UserGoodsExchange with its own slot and reconnect field. GetGoodsList has no cache
		/// either, so both goods calls reach the server every time they are made.
		/// </summary>
		public static void ExchangeShopGoods(GameNetworkHandler.ResponseExchangeShopGoodsCallback callback, Network.NetworkCommand.RequestUserGoodsExchange request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseExchangeShopGoodsCallback = callback;
			instance._reconnectData._requestUserGoodsExchange.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserGoodsExchange(request, new NetworkHandler.ResponseUserGoodsExchange(instance.ResponseUserGoodsExchange)));
			instance.EntryRequest(NetworkAPI.UserGoodsExchange);
		}

		/// <summary>
		/// Sends UserDungeonExit and answers through _responseExitDungeonCallback. DungeonStart
		/// reports through the shared success slot instead, so the two can be pending together
		/// without replacing each other's callback.
		/// </summary>
		public static void ExitDungeon(GameNetworkHandler.ResponseExitDungeonCallback callback, Network.NetworkCommand.RequestUserDungeonExit request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseExitDungeonCallback = callback;
			instance._reconnectData._requestUserDungeonExit.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserDungeonExit(request, new NetworkHandler.ResponseUserDungeonExit(instance.ResponseUserDungeonExit)));
			instance.EntryRequest(NetworkAPI.UserDungeonExit);
		}

		/// <summary>
		/// A getter with no cache check and no request argument: every call shows the chosen window
		/// and goes to UserAccount, and nothing is stored for reconnection.
		/// </summary>
		public static void GetAccountData(GameNetworkHandler.ResponseGetAccountDataCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetAccountDataCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserAccount(new NetworkHandler.ResponseUserAccount(instance.ResponseUserAccount)));
			instance.EntryRequest(NetworkAPI.UserAccount);
		}

		/// <summary>
		/// The cache here is a single entry that ignores all arguments. With _getAreaDataCache
		/// empty, the call goes to UserAreaList under a Mask window. Once Exist() is true, the
		/// callback gets the cached list one frame later with no window, whatever
		/// connectingWindowType was passed.
		/// </summary>
		public static void GetAreaData(GameNetworkHandler.ResponseGetAreaListCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			if(GameNetworkCacheData._getAreaDataCache.Exist())
			{
				// Get() is read now and captured by the lambda, so the callback receives this
				// value even if the cache entry changes during the one-frame wait.
				var cacheData = GameNetworkCacheData._getAreaDataCache.Get();
				// The end callback is still handed on, so a cached answer reaches the same end
				// handling as a network answer. The handler slot on the manager is not written on
				// this path.
				CacheResponse(() => callback(cacheData), endGameNetworkCallback);
				// Returning here skips the network path entirely, so no request is registered with
				// EntryRequest and no handler slot is touched.
				return;
			}

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetAreaListCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserAreaList(new NetworkHandler.ResponseUserAreaList(instance.ResponseUserAreaList)));
			instance.EntryRequest(NetworkAPI.UserAreaList);
		}

		/// <summary>
		/// Plain getter for AssetVersion: no cache, no request object, its own slot, and each call
		/// reaches the server.
		/// </summary>
		public static void GetAssetVersion(GameNetworkHandler.ResponseGetAssetVersionCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetAssetVersionCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestAssetVersion(new NetworkHandler.ResponseAssetVersion(instance.ResponseAssetVersion)));
			instance.EntryRequest(NetworkAPI.AssetVersion);
		}

		/// <summary>
		/// Plain getter for CoinCesalimit with its own slot; like GetGemSummary, it never consults
		/// GameNetworkCacheData, so each call is a round trip.
		/// </summary>
		public static void GetCesaLimit(GameNetworkHandler.ResponseGetCesaLimitCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetCesaLimitCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestCoinCesalimit(new NetworkHandler.ResponseCoinCesalimit(instance.ResponseCoinCesalimit)));
			instance.EntryRequest(NetworkAPI.CoinCesalimit);
		}

		/// <summary>
		/// Takes a RequestUserCharaListDetail but has no cache, so each call stores the request in
		/// _requestUserCharaListDetail and goes to UserCharaListDetail.
		/// </summary>
		public static void GetCharaDetail(GameNetworkHandler.ResponseGetCharaDetailCallback callback, Network.NetworkCommand.RequestUserCharaListDetail request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetCharaDetailCallback = callback;
			instance._reconnectData._requestUserCharaListDetail.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserCharaListDetail(request, new NetworkHandler.ResponseUserCharaListDetail(instance.ResponseUserCharaListDetail)));
			instance.EntryRequest(NetworkAPI.UserCharaListDetail);
		}

		/// <summary>
		/// Plain getter for UserCharaList. GetCharaDetail uses a separate slot, so list and detail
		/// requests can be pending together.
		/// </summary>
		public static void GetCharaList(GameNetworkHandler.ResponseGetCharaListCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetCharaListCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserCharaList(new NetworkHandler.ResponseUserCharaList(instance.ResponseUserCharaList)));
			instance.EntryRequest(NetworkAPI.UserCharaList);
		}

		/// <summary>
		/// The result arrives through _responseGetCharaRecordCallback, while the request and API
		/// used are UserCharaBook.
		/// </summary>
		public static void GetCharaRecord(GameNetworkHandler.ResponseGetCharaRecordCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetCharaRecordCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserCharaBook(new NetworkHandler.ResponseUserCharaBook(instance.ResponseUserCharaBook)));
			instance.EntryRequest(NetworkAPI.UserCharaBook);
		}

		/// <summary>
		/// Plain getter for UserCookwareList. ReceivePresentCookware uses its own slot, so it does
		/// not replace this callback.
		/// </summary>
		public static void GetCookwareList(GameNetworkHandler.ResponseGetCookwareListCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetCookwareListCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserCookwareList(new NetworkHandler.ResponseUserCookwareList(instance.ResponseUserCookwareList)));
			instance.EntryRequest(NetworkAPI.UserCookwareList);
		}

		/// <summary>
		/// The cache is looked up with the request, so different requests can have different
		/// entries. On a miss, the request goes into _requestUserPlayer, the same field
		/// GetMyUserData writes, and EntryRequest receives 0 as its second argument where
		/// GetMyUserData passes 1 for the same API.
		/// </summary>
		public static void GetDesignationUserData(GameNetworkHandler.ResponseGetPlayerDataCallback callback, Network.NetworkCommand.RequestUserPlayer request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			// GetDesignationUserDataCache receives the request, so the entry returned depends on
			// its contents; whether that entry holds data is decided by its Exist(), not here.
			GameNetworkCacheData.CacheData<GameNetworkCommand.ResponseUserPlayer> cache = GameNetworkCacheData.GetDesignationUserDataCache(request);
			if(cache.Exist())
			{
				var cacheData = cache.Get();
				CacheResponse(() => callback(cacheData), endGameNetworkCallback);
				return;
			}

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			// _responseGetPlayerDataCallback is shared with GetMyUserData, so starting one of the
			// two while the other is pending replaces the earlier callback.
			instance._gameNetworkHandler._responseGetPlayerDataCallback = callback;
			instance._reconnectData._requestUserPlayer.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserPlayer(request, new NetworkHandler.ResponseUserPlayer(instance.ResponseUserPlayer)));
			instance.EntryRequest(NetworkAPI.UserPlayer, 0);
		}

		/// <summary>
		/// The cache is keyed by the RequestUserDungeonList. On a hit, the method returns before
		/// _requestUserDungeonList is written, so the reconnect field keeps whatever an earlier
		/// network call stored.
		/// </summary>
		public static void GetDungeonData(GameNetworkHandler.ResponseGetDungeonListCallback callback, Network.NetworkCommand.RequestUserDungeonList request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			// Example: two calls with requests that the cache tells apart get separate entries, so
			// a hit for one does not serve the other.
			GameNetworkCacheData.CacheData<GameNetworkCommand.ResponseUserDungeonList> cache = GameNetworkCacheData.GetDungeonDataCache(request);
			if(cache.Exist())
			{
				var cacheData = cache.Get();
				CacheResponse(() => callback(cacheData), endGameNetworkCallback);
				return;
			}

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetDungeonListCallback = callback;
			instance._reconnectData._requestUserDungeonList.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserDungeonList(request, new NetworkHandler.ResponseUserDungeonList(instance.ResponseUserDungeonList)));
			instance.EntryRequest(NetworkAPI.UserDungeonList);
		}

		/// <summary>
		/// Takes a RequestUserEquipmentListDetail with no cache check, so each call stores the
		/// request and reaches UserEquipmentListDetail.
		/// </summary>
		public static void GetEquipmentDetail(GameNetworkHandler.ResponseGetEquipmentDetailCallback callback, Network.NetworkCommand.RequestUserEquipmentListDetail request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetEquipmentDetailCallback = callback;
			instance._reconnectData._requestUserEquipmentListDetail.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserEquipmentListDetail(request, new NetworkHandler.ResponseUserEquipmentListDetail(instance.ResponseUserEquipmentListDetail)));
			instance.EntryRequest(NetworkAPI.UserEquipmentListDetail);
		}

		/// <summary>
		/// Plain getter for UserEquipmentList. Its slot is separate from the detail slot, so
		/// GetEquipmentDetail does not replace it.
		/// </summary>
		public static void GetEquipmentList(GameNetworkHandler.ResponseGetEquipmentListCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetEquipmentListCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserEquipmentList(new NetworkHandler.ResponseUserEquipmentList(instance.ResponseUserEquipmentList)));
			instance.EntryRequest(NetworkAPI.UserEquipmentList);
		}

		/// <summary>
		/// Needs a RequestUserEventList and has no cache, unlike GetEventRanking and
		/// GetEventRankingResult, so every event list call goes to UserEventList.
		/// </summary>
		public static void GetEventData(GameNetworkHandler.ResponseGetEventDataCallback callback, Network.NetworkCommand.RequestUserEventList request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetEventDataCallback = callback;
			instance._reconnectData._requestUserEventList.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserEventList(request, new NetworkHandler.ResponseUserEventList(instance.ResponseUserEventList)));
			instance.EntryRequest(NetworkAPI.UserEventList);
		}

		/// <summary>
		/// Keyed by the RequestUserRankingEvent, like GetNormalRanking. The entry comes from
		/// GetEventRankingCache, not from the unkeyed result cache used by GetEventRankingResult.
		/// </summary>
		public static void GetEventRanking(GameNetworkHandler.ResponseGetEventRankingCallback callback, Network.NetworkCommand.RequestUserRankingEvent request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkCacheData.CacheData<GameNetworkCommand.ResponseUserRankingEvent> cache = GameNetworkCacheData.GetEventRankingCache(request);
			if(cache.Exist())
			{
				var cacheData = cache.Get();
				CacheResponse(() => callback(cacheData), endGameNetworkCallback);
				return;
			}

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetEventRankingCallback = callback;
			// Reached only on a miss, so _requestUserRankingEvent holds the last request that
			// actually went to the server.
			instance._reconnectData._requestUserRankingEvent.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserRankingEvent(request, new NetworkHandler.ResponseUserRankingEvent(instance.ResponseUserRankingEvent)));
			instance.EntryRequest(NetworkAPI.UserRankingEvent);
		}

		/// <summary>
		/// Uses the single unkeyed _getEventRankingResultCache. Once it exists, every call is
		/// answered from it one frame later with no window shown.
		/// </summary>
		public static void GetEventRankingResult(GameNetworkHandler.ResponseGetEventRankingResultCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			if(GameNetworkCacheData._getEventRankingResultCache.Exist())
			{
				var cacheData = GameNetworkCacheData._getEventRankingResultCache.Get();
				CacheResponse(() => callback(cacheData), endGameNetworkCallback);
				return;
			}

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetEventRankingResultCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserRankingEventResult(new NetworkHandler.ResponseUserRankingEventResult(instance.ResponseUserRankingEventResult)));
			instance.EntryRequest(NetworkAPI.UserRankingEventResult);
		}

		/// <summary>
		/// Single unkeyed cache for the follow list. RegisterFollow and CancellFollow always go to
		/// the server; this getter is the one that may skip it.
		/// </summary>
		public static void GetFollowList(GameNetworkHandler.ResponseGetFollowListCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			if(GameNetworkCacheData._getFollowListCache.Exist())
			{
				var cacheData = GameNetworkCacheData._getFollowListCache.Get();
				CacheResponse(() => callback(cacheData), endGameNetworkCallback);
				return;
			}

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetFollowListCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserFollowList(new NetworkHandler.ResponseUserFollowList(instance.ResponseUserFollowList)));
			instance.EntryRequest(NetworkAPI.UserFollowList);
		}

		/// <summary>
		/// The cache check does not take the request, so once _getFollowerListCache exists, it
		/// answers regardless of the request passed. The request reaches only the network path and
		/// _requestUserFollowerList.
		/// </summary>
		public static void GetFollowerList(GameNetworkHandler.ResponseGetFollowerListCallback callback, Network.NetworkCommand.RequestUserFollowerList request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			if(GameNetworkCacheData._getFollowerListCache.Exist())
			{
				var cacheData = GameNetworkCacheData._getFollowerListCache.Get();
				CacheResponse(() => callback(cacheData), endGameNetworkCallback);
				return;
			}

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetFollowerListCallback = callback;
			// Written only on a miss; on a cache hit the method has already returned, and the
			// field keeps its previous request.
			instance._reconnectData._requestUserFollowerList.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserFollowerList(request, new NetworkHandler.ResponseUserFollowerList(instance.ResponseUserFollowerList)));
			instance.EntryRequest(NetworkAPI.UserFollowerList);
		}

		/// <summary>
		/// The callback slot is _responseGetFollowerNumCallback, while the API is UserFollower. Its
		/// cache, _getFollowerNumCache, is separate from _getFollowerListCache, so either can hit
		/// while the other misses.
		/// </summary>
		public static void GetFollowerNum(GameNetworkHandler.ResponseGetFollowerNumCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			if(GameNetworkCacheData._getFollowerNumCache.Exist())
			{
				var cacheData = GameNetworkCacheData._getFollowerNumCache.Get();
				CacheResponse(() => callback(cacheData), endGameNetworkCallback);
				return;
			}

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetFollowerNumCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserFollower(new NetworkHandler.ResponseUserFollower(instance.ResponseUserFollower)));
			instance.EntryRequest(NetworkAPI.UserFollower);
		}

		/// <summary>
		/// Single unkeyed cache for the gacha list. TryGachaGem and TryGachaTicket always reach the
		/// server, each with its own slot.
		/// </summary>
		public static void GetGachaList(GameNetworkHandler.ResponseGetGachaListCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			if(GameNetworkCacheData._getGachaListCache.Exist())
			{
				var cacheData = GameNetworkCacheData._getGachaListCache.Get();
				CacheResponse(() => callback(cacheData), endGameNetworkCallback);
				return;
			}

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetGachaListCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserGachaList(new NetworkHandler.ResponseUserGachaList(instance.ResponseUserGachaList)));
			instance.EntryRequest(NetworkAPI.UserGachaList);
		}

		/// <summary>
		/// Plain getter for CoinSummary with no cache, so each call shows the chosen window and
		/// reaches the server.
		/// </summary>
		public static void GetGemSummary(GameNetworkHandler.ResponseGetGemSummaryCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetGemSummaryCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestCoinSummary(new NetworkHandler.ResponseCoinSummary(instance.ResponseCoinSummary)));
			instance.EntryRequest(NetworkAPI.CoinSummary);
		}

		/// <summary>
		/// Plain getter for UserGoodsList, without a cache check, so each call reaches the server.
		/// </summary>
		public static void GetGoodsList(GameNetworkHandler.ResponseGetGoodsListCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetGoodsListCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserGoodsList(new NetworkHandler.ResponseUserGoodsList(instance.ResponseUserGoodsList)));
			instance.EntryRequest(NetworkAPI.UserGoodsList);
		}

		/// <summary>
		/// Cached; on a miss it calls UserIngredientHarvestUpdate, while ReceiveHarvestIngredient
		/// calls UserIngredientHarvestReward with a caller-supplied request.
		/// </summary>
		public static void GetHarvestIngredientList(GameNetworkHandler.ResponseGetHarvestIngredientListCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			if(GameNetworkCacheData._getHarvestIngredientListCache.Exist())
			{
				var cacheData = GameNetworkCacheData._getHarvestIngredientListCache.Get();
				CacheResponse(() => callback(cacheData), endGameNetworkCallback);
				return;
			}

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetHarvestIngredientListCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserIngredientHarvestUpdate(new NetworkHandler.ResponseUserIngredientHarvestUpdate(instance.ResponseUserIngredientHarvestUpdate)));
			instance.EntryRequest(NetworkAPI.UserIngredientHarvestUpdate);
		}

		/// <summary>
		/// Takes a RequestUserHelperList with no cache, storing it in _requestUserHelperList before
		/// each call to UserHelperList.
		/// </summary>
		public static void GetHelperData(GameNetworkHandler.ResponseGetHelperDataCallback callback, Network.NetworkCommand.RequestUserHelperList request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetHelperDataCallback = callback;
			instance._reconnectData._requestUserHelperList.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserHelperList(request, new NetworkHandler.ResponseUserHelperList(instance.ResponseUserHelperList)));
			instance.EntryRequest(NetworkAPI.UserHelperList);
		}

		/// <summary>
		/// Takes a RequestUserDungeonHierarchy with no cache; the request is kept in
		/// _requestUserDungeonHierarchy, apart from the dungeon list's field.
		/// </summary>
		public static void GetHierarchyData(GameNetworkHandler.ResponseGetHierarchyDataCallback callback, Network.NetworkCommand.RequestUserDungeonHierarchy request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetHierarchyDataCallback = callback;
			instance._reconnectData._requestUserDungeonHierarchy.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserDungeonHierarchy(request, new NetworkHandler.ResponseUserDungeonHierarchy(instance.ResponseUserDungeonHierarchy)));
			instance.EntryRequest(NetworkAPI.UserDungeonHierarchy);
		}

		/// <summary>
		/// Keyed by the RequestInfoDetail. A hit replays the entry for that request; a miss stores
		/// it in _requestInfoDetail and goes to InfoDetail.
		/// </summary>
		public static void GetInfoDetail(GameNetworkHandler.ResponseGetInfoDetailCallback callback, Network.NetworkCommand.RequestInfoDetail request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkCacheData.CacheData<GameNetworkCommand.ResponseInfoDetail> cache = GameNetworkCacheData.GetInfoDetailCache(request);
			if(cache.Exist())
			{
				var cacheData = cache.Get();
				CacheResponse(() => callback(cacheData), endGameNetworkCallback);
				return;
			}

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetInfoDetailCallback = callback;
			instance._reconnectData._requestInfoDetail.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestInfoDetail(request, new NetworkHandler.ResponseInfoDetail(instance.ResponseInfoDetail)));
			instance.EntryRequest(NetworkAPI.InfoDetail);
		}

		/// <summary>
		/// Keyed by the RequestInfoList, through GetInfoListCache, which is separate from the
		/// detail cache, so list and detail entries hit or miss independently.
		/// </summary>
		public static void GetInfoList(GameNetworkHandler.ResponseGetInfoListCallback callback, Network.NetworkCommand.RequestInfoList request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkCacheData.CacheData<GameNetworkCommand.ResponseInfoList> cache = GameNetworkCacheData.GetInfoListCache(request);
			if(cache.Exist())
			{
				var cacheData = cache.Get();
				CacheResponse(() => callback(cacheData), endGameNetworkCallback);
				return;
			}

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetInfoListCallback = callback;
			instance._reconnectData._requestInfoList.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestInfoList(request, new NetworkHandler.ResponseInfoList(instance.ResponseInfoList)));
			instance.EntryRequest(NetworkAPI.InfoList);
		}

		/// <summary>
		/// Plain getter for UserIngredientList. Unlike the harvest list, it has no cache, so each
		/// call reaches the server.
		/// </summary>
		public static void GetIngredientList(GameNetworkHandler.ResponseGetIngredientListCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetIngredientListCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserIngredientList(new NetworkHandler.ResponseUserIngredientList(instance.ResponseUserIngredientList)));
			instance.EntryRequest(NetworkAPI.UserIngredientList);
		}

		/// <summary>
		/// The call used to issue the request is NetworkManager.ResponseTableLuckyBonus; it is used
		/// like the Request calls elsewhere: it is given a handler, and its return value goes to
		/// CheckRequestSuccess.
		/// </summary>
		public static void GetLuckyBonusData(GameNetworkHandler.ResponseGetLuckyBonusDataCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetLuckyBonusDataCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.ResponseTableLuckyBonus(new NetworkHandler.ResponseTableLuckyBonus(instance.ResponseTableLuckyBonus)));
			instance.EntryRequest(NetworkAPI.TableLuckyBonus);
		}

		/// <summary>
		/// Plain getter for ServiceMaintenance with no request object and no cache, so nothing is
		/// stored for reconnection.
		/// </summary>
		public static void GetMaintenanceInfo(GameNetworkHandler.ResponseGetMaintenanceInfoCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetMaintenanceInfoCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestServiceMaintenance(new NetworkHandler.ResponseServiceMaintenance(instance.ResponseServiceMaintenance)));
			instance.EntryRequest(NetworkAPI.ServiceMaintenance);
		}

		/// <summary>
		/// Reads the player ID from the backup data rather than taking a request. The cache,
		/// _getMyUserDataCache, is unkeyed, so a hit answers without using the request built here.
		/// </summary>
		public static void GetMyUserData(GameNetworkHandler.ResponseGetPlayerDataCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			// The request is built before the cache check, so Backup.BackupData.userInfo.playerID
			// is read on every call, including those answered from cache.
			Network.NetworkCommand.RequestUserPlayer request = new Network.NetworkCommand.RequestUserPlayer();
			request.playerID = Backup.BackupData.userInfo.playerID.value;

			if(GameNetworkCacheData._getMyUserDataCache.Exist())
			{
				var cacheData = GameNetworkCacheData._getMyUserDataCache.Get();
				CacheResponse(() => callback(cacheData), endGameNetworkCallback);
				return;
			}

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetPlayerDataCallback = callback;
			// Shares _requestUserPlayer with GetDesignationUserData, so that field holds whichever
			// of the two last went to the network.
			instance._reconnectData._requestUserPlayer.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserPlayer(request, new NetworkHandler.ResponseUserPlayer(instance.ResponseUserPlayer)));
			// Passes 1 as the second argument for the same UserPlayer API for which
			// GetDesignationUserData passes 0.
			instance.EntryRequest(NetworkAPI.UserPlayer, 1);
		}

		/// <summary>
		/// The request is fixed: number 0 and eatUserGetFlag true. The caller cannot vary it, and
		/// the unkeyed cache answers any call once it exists.
		/// </summary>
		public static void GetMyshareFoodData(GameNetworkHandler.ResponseGetMyshareFoodDataCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			Network.NetworkCommand.RequestUserMyshareFoodList request = new Network.NetworkCommand.RequestUserMyshareFoodList();
			request.number = 0;
			request.eatUserGetFlag = true;

			if(GameNetworkCacheData._getMyshareFoodDataCache.Exist())
			{
				var cacheData = GameNetworkCacheData._getMyshareFoodDataCache.Get();
				CacheResponse(() => callback(cacheData), endGameNetworkCallback);
				return;
			}

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetMyshareFoodDataCallback = callback;
			instance._reconnectData._requestUserMyshareFoodList.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserMyshareFoodList(request, new NetworkHandler.ResponseUserMyshareFoodList(instance.ResponseUserMyshareFoodList)));
			// Passes 0 as EntryRequest's second argument, as GetDesignationUserData does.
			instance.EntryRequest(NetworkAPI.UserMyshareFoodList, 0);
		}

		/// <summary>
		/// Keyed by the RequestUserRankingNormal through GetNormalRankingCache. On a miss, the
		/// request is stored in _requestUserRankingNormal and sent to UserRankingNormal.
		/// </summary>
		public static void GetNormalRanking(GameNetworkHandler.ResponseGetNormalRankingCallback callback, Network.NetworkCommand.RequestUserRankingNormal request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkCacheData.CacheData<GameNetworkCommand.ResponseUserRankingNormal> cache = GameNetworkCacheData.GetNormalRankingCache(request);
			if(cache.Exist())
			{
				var cacheData = cache.Get();
				CacheResponse(() => callback(cacheData), endGameNetworkCallback);
				return;
			}

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetNormalRankingCallback = callback;
			instance._reconnectData._requestUserRankingNormal.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserRankingNormal(request, new NetworkHandler.ResponseUserRankingNormal(instance.ResponseUserRankingNormal)));
			instance.EntryRequest(NetworkAPI.UserRankingNormal);
		}

		/// <summary>
		/// Uses the unkeyed _getNormalRankingResultCache; a miss goes to UserRankingNormalResult
		/// with no request object.
		/// </summary>
		public static void GetNormalRankingResult(GameNetworkHandler.ResponseGetNormalRankingResultCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			if(GameNetworkCacheData._getNormalRankingResultCache.Exist())
			{
				var cacheData = GameNetworkCacheData._getNormalRankingResultCache.Get();
				CacheResponse(() => callback(cacheData), endGameNetworkCallback);
				return;
			}

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetNormalRankingResultCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserRankingNormalResult(new NetworkHandler.ResponseUserRankingNormalResult(instance.ResponseUserRankingNormalResult)));
			instance.EntryRequest(NetworkAPI.UserRankingNormalResult);
		}

		/// <summary>
		/// Cached in _getOtherShareFoodListCache. On a miss, the API is UserShareFoodList, which is
		/// distinct from the UserMyshareFoodList call used by GetMyshareFoodData.
		/// </summary>
		public static void GetOtherShareFoodList(GameNetworkHandler.ResponseGetOtherShareFoodListCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			if(GameNetworkCacheData._getOtherShareFoodListCache.Exist())
			{
				var cacheData = GameNetworkCacheData._getOtherShareFoodListCache.Get();
				CacheResponse(() => callback(cacheData), endGameNetworkCallback);
				return;
			}

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetOtherShareFoodListCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserShareFoodList(new NetworkHandler.ResponseUserShareFoodList(instance.ResponseUserShareFoodList)));
			instance.EntryRequest(NetworkAPI.UserShareFoodList);
		}

		/// <summary>
		/// Unkeyed cache for the party list. SetPartyData writes through UserPartyListUpdate and
		/// answers through the shared success slot.
		/// </summary>
		public static void GetPartyData(GameNetworkHandler.ResponseGetPartyDataCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			if(GameNetworkCacheData._getPartyDataCache.Exist())
			{
				var cacheData = GameNetworkCacheData._getPartyDataCache.Get();
				CacheResponse(() => callback(cacheData), endGameNetworkCallback);
				return;
			}

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetPartyDataCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserPartyList(new NetworkHandler.ResponseUserPartyList(instance.ResponseUserPartyList)));
			instance.EntryRequest(NetworkAPI.UserPartyList);
		}

		/// <summary>
		/// Unkeyed cache for the premium point list; a miss goes to UserPremiumPointList with no
		/// request object.
		/// </summary>
		public static void GetPremiumPointPrizeList(GameNetworkHandler.ResponseGetPremiumPointPrizeListCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			if(GameNetworkCacheData._getPremiumPointPrizeListCache.Exist())
			{
				var cacheData = GameNetworkCacheData._getPremiumPointPrizeListCache.Get();
				CacheResponse(() => callback(cacheData), endGameNetworkCallback);
				return;
			}

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetPremiumPointPrizeListCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserPremiumPointList(new NetworkHandler.ResponseUserPremiumPointList(instance.ResponseUserPremiumPointList)));
			instance.EntryRequest(NetworkAPI.UserPremiumPointList);
		}

		/// <summary>
		/// Cached present box list from UserPresentBoxList. The eight ReceivePresent methods each
		/// take one item kind and always reach the server.
		/// </summary>
		public static void GetPresentData(GameNetworkHandler.ResponseGetPresentDataCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			if(GameNetworkCacheData._getPresentDataCache.Exist())
			{
				var cacheData = GameNetworkCacheData._getPresentDataCache.Get();
				CacheResponse(() => callback(cacheData), endGameNetworkCallback);
				return;
			}

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetPresentDataCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserPresentBoxList(new NetworkHandler.ResponseUserPresentBoxList(instance.ResponseUserPresentBoxList)));
			instance.EntryRequest(NetworkAPI.UserPresentBoxList);
		}

		/// <summary>
		/// Unkeyed cache for the profile; a miss goes to UserProfile. SetProfileData and
		/// SetSolcheType send updates through the shared success slot.
		/// </summary>
		public static void GetProfileData(GameNetworkHandler.ResponseGetProfileDataCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			if(GameNetworkCacheData._getProfileDataCache.Exist())
			{
				var cacheData = GameNetworkCacheData._getProfileDataCache.Get();
				CacheResponse(() => callback(cacheData), endGameNetworkCallback);
				return;
			}

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetProfileDataCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserProfile(new NetworkHandler.ResponseUserProfile(instance.ResponseUserProfile)));
			instance.EntryRequest(NetworkAPI.UserProfile);
		}

		/// <summary>
		/// Caches UserRankingList in _getRankingDataCache, which is separate from the normal and
		/// event ranking caches, so each can hit on its own.
		/// </summary>
		public static void GetRankingData(GameNetworkHandler.ResponseGetRankingDataCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			if(GameNetworkCacheData._getRankingDataCache.Exist())
			{
				var cacheData = GameNetworkCacheData._getRankingDataCache.Get();
				CacheResponse(() => callback(cacheData), endGameNetworkCallback);
				return;
			}

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetRankingDataCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserRankingList(new NetworkHandler.ResponseUserRankingList(instance.ResponseUserRankingList)));
			instance.EntryRequest(NetworkAPI.UserRankingList);
		}

		/// <summary>
		/// One of two GetRestaurantData overloads. This one takes a
		/// ResponseGetRestaurantEarningsCallback, checks _getRestaurantDataCache and, on a miss,
		/// calls UserRestaurantUpdate. Callers select it through the callback's delegate type.
		/// </summary>
		public static void GetRestaurantData(GameNetworkHandler.ResponseGetRestaurantEarningsCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			if(GameNetworkCacheData._getRestaurantDataCache.Exist())
			{
				var cacheData = GameNetworkCacheData._getRestaurantDataCache.Get();
				CacheResponse(() => callback(cacheData), endGameNetworkCallback);
				return;
			}

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetRestaurantEarningsCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserRestaurantUpdate(new NetworkHandler.ResponseUserRestaurantUpdate(instance.ResponseUserRestaurantUpdate)));
			instance.EntryRequest(NetworkAPI.UserRestaurantUpdate);
		}

		/// <summary>
		/// The other overload takes a ResponseGetRestaurantDataCallback, never checks a cache and
		/// calls UserRestaurant, so the same method name reaches two different APIs depending on
		/// the callback type.
		/// </summary>
		public static void GetRestaurantData(GameNetworkHandler.ResponseGetRestaurantDataCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetRestaurantDataCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserRestaurant(new NetworkHandler.ResponseUserRestaurant(instance.ResponseUserRestaurant)));
			instance.EntryRequest(NetworkAPI.UserRestaurant);
		}

		/// <summary>
		/// Builds its own request, setting the field clientVesion from Setting.GetClientVersion(),
		/// and keeps it in _requestServiceInfo; there is no cache, so each call reaches
		/// ServiceInfo.
		/// </summary>
		public static void GetServiceInfo(GameNetworkHandler.ResponseGetServiceInfoCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			Network.NetworkCommand.RequestServiceInfo request = new Network.NetworkCommand.RequestServiceInfo();
			// Filled on every call, so the request always carries the version Setting reports at
			// the moment of the call.
			request.clientVesion = Setting.GetClientVersion();

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetServiceInfoCallback = callback;
			instance._reconnectData._requestServiceInfo.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestServiceInfo(request, new NetworkHandler.ResponseServiceInfo(instance.ResponseServiceInfo)));
			instance.EntryRequest(NetworkAPI.ServiceInfo);
		}

		/// <summary>
		/// Plain getter for ServiceVersion with no request object and no cache.
		/// </summary>
		public static void GetServiceVersion(GameNetworkHandler.ResponseGetServiceVersionCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetServiceVersionCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestServiceVersion(new NetworkHandler.ResponseServiceVersion(instance.ResponseServiceVersion)));
			instance.EntryRequest(NetworkAPI.ServiceVersion);
		}

		/// <summary>
		/// Unkeyed cache for the list returned by UserSolcheRequestList. ReceiveSolcheRequest and
		/// CancelSolcheRequest act on single entries and always go to the server.
		/// </summary>
		public static void GetSolcheRequestData(GameNetworkHandler.ResponseGetSolcheRequestDataCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			if(GameNetworkCacheData._getSolcheRequestDataCache.Exist())
			{
				var cacheData = GameNetworkCacheData._getSolcheRequestDataCache.Get();
				CacheResponse(() => callback(cacheData), endGameNetworkCallback);
				return;
			}

			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetSolcheRequestDataCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserSolcheRequestList(new NetworkHandler.ResponseUserSolcheRequestList(instance.ResponseUserSolcheRequestList)));
			instance.EntryRequest(NetworkAPI.UserSolcheRequestList);
		}

		/// <summary>
		/// Plain getter for UserTutorial. SetTutorialProgress and UpdateTutorialEndflag send the
		/// updates through the shared success slot.
		/// </summary>
		public static void GetTutorialData(GameNetworkHandler.ResponseGetTutorialDataCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetTutorialDataCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserTutorial(new NetworkHandler.ResponseUserTutorial(instance.ResponseUserTutorial)));
			instance.EntryRequest(NetworkAPI.UserTutorial);
		}

		/// <summary>
		/// Takes a caller-built RequestUserSystemGet, stores it in _requestUserSystemGet and goes
		/// to UserSystemGet; no cache is consulted.
		/// </summary>
		public static void GetUserData(GameNetworkHandler.ResponseGetUserDataCallback callback, Network.NetworkCommand.RequestUserSystemGet request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetUserDataCallback = callback;
			instance._reconnectData._requestUserSystemGet.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserSystemGet(request, new NetworkHandler.ResponseUserSystemGet(instance.ResponseUserSystemGet)));
			instance.EntryRequest(NetworkAPI.UserSystemGet);
		}

		/// <summary>
		/// Plain getter for UserInfo. SetUserName updates through UserInfoUpdate with its own
		/// reconnect field.
		/// </summary>
		public static void GetUserInfo(GameNetworkHandler.ResponseGetUserInfoCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseGetUserInfoCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserInfo(new NetworkHandler.ResponseUserInfo(instance.ResponseUserInfo)));
			instance.EntryRequest(NetworkAPI.UserInfo);
		}

		/// <summary>
		/// Sends UserCharaLock through the shared success slot. Its request field,
		/// _requestUserCharaLock, is separate from the equipment lock's field.
		/// </summary>
		public static void LockPossessionsChara(GameNetworkHandler.ResponseIsSuccessCallback callback, Network.NetworkCommand.RequestUserCharaLock request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseIsSuccessCallback = callback;
			instance._reconnectData._requestUserCharaLock.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserCharaLock(request, new NetworkHandler.ResponseUserCharaLock(instance.ResponseUserCharaLock)));
			instance.EntryRequest(NetworkAPI.UserCharaLock);
		}

		/// <summary>
		/// Equipment counterpart of LockPossessionsChara. It uses its own request field but the
		/// same success slot, so the two share one callback position.
		/// </summary>
		public static void LockPossessionsEquipment(GameNetworkHandler.ResponseIsSuccessCallback callback, Network.NetworkCommand.RequestUserEquipmentLock request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseIsSuccessCallback = callback;
			instance._reconnectData._requestUserEquipmentLock.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserEquipmentLock(request, new NetworkHandler.ResponseUserEquipmentLock(instance.ResponseUserEquipmentLock)));
			instance.EntryRequest(NetworkAPI.UserEquipmentLock);
		}

		/// <summary>
		/// Opens a session through SessionCreate with no request object. It writes
		/// _responseLoginCallback, the slot EntryUser also uses.
		/// </summary>
		public static void Login(GameNetworkHandler.ResponseLoginCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseLoginCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestSessionCreate(new NetworkHandler.ResponseSessionCreate(instance.ResponseSessionCreate)));
			instance.EntryRequest(NetworkAPI.SessionCreate);
		}

		/// <summary>
		/// Sends UserInfoBridgeRegistUpdate with no request object, so nothing is stored for
		/// reconnection; the answer goes through the shared success slot.
		/// </summary>
		public static void ReceiveBridgeEntryReward(GameNetworkHandler.ResponseIsSuccessCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseIsSuccessCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserInfoBridgeRegistUpdate(new NetworkHandler.ResponseUserInfoBridgeRegistUpdate(instance.ResponseUserInfoBridgeRegistUpdate)));
			instance.EntryRequest(NetworkAPI.UserInfoBridgeRegistUpdate);
		}

		/// <summary>
		/// Takes a RequestUserIngredientHarvestReward and uses its own slot, distinct from the slot
		/// GetHarvestIngredientList fills.
		/// </summary>
		public static void ReceiveHarvestIngredient(GameNetworkHandler.ResponseReceiveHarvestIngredientCallback callback, Network.NetworkCommand.RequestUserIngredientHarvestReward request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseReceiveHarvestIngredientCallback = callback;
			instance._reconnectData._requestUserIngredientHarvestReward.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserIngredientHarvestReward(request, new NetworkHandler.ResponseUserIngredientHarvestReward(instance.ResponseUserIngredientHarvestReward)));
			instance.EntryRequest(NetworkAPI.UserIngredientHarvestReward);
		}

		/// <summary>
		/// Sends UserBonusLogin with no request object and its own slot, so other requests do not
		/// replace its callback.
		/// </summary>
		public static void ReceiveLoginBonus(GameNetworkHandler.ResponseReceiveLoginBonusCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseReceiveLoginBonusCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserBonusLogin(new NetworkHandler.ResponseUserBonusLogin(instance.ResponseUserBonusLogin)));
			instance.EntryRequest(NetworkAPI.UserBonusLogin);
		}

		/// <summary>
		/// First of eight ReceivePresent methods (Chara, Cookware, Equipment, FoodEat, Gem, Gold,
		/// Goods, Ingredient). Each has its own slot and reconnect field, so receiving different
		/// kinds back to back does not overwrite another kind's callback.
		/// </summary>
		public static void ReceivePresentChara(GameNetworkHandler.ResponseReceivePresentCharaCallback callback, Network.NetworkCommand.RequestUserPresentBoxChara request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseReceivePresentCharaCallback = callback;
			instance._reconnectData._requestUserPresentBoxChara.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserPresentBoxChara(request, new NetworkHandler.ResponseUserPresentBoxChara(instance.ResponseUserPresentBoxChara)));
			instance.EntryRequest(NetworkAPI.UserPresentBoxChara);
		}

		/// <summary>
		/// Same shape for cookware, using _requestUserPresentBoxCookware and
		/// UserPresentBoxCookware.
		/// </summary>
		public static void ReceivePresentCookware(GameNetworkHandler.ResponseReceivePresentCookwareCallback callback, Network.NetworkCommand.RequestUserPresentBoxCookware request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseReceivePresentCookwareCallback = callback;
			instance._reconnectData._requestUserPresentBoxCookware.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserPresentBoxCookware(request, new NetworkHandler.ResponseUserPresentBoxCookware(instance.ResponseUserPresentBoxCookware)));
			instance.EntryRequest(NetworkAPI.UserPresentBoxCookware);
		}

		/// <summary>
		/// Same shape for equipment, using _requestUserPresentBoxEquipment and
		/// UserPresentBoxEquipment.
		/// </summary>
		public static void ReceivePresentEquipment(GameNetworkHandler.ResponseReceivePresentEquipmentCallback callback, Network.NetworkCommand.RequestUserPresentBoxEquipment request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseReceivePresentEquipmentCallback = callback;
			instance._reconnectData._requestUserPresentBoxEquipment.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserPresentBoxEquipment(request, new NetworkHandler.ResponseUserPresentBoxEquipment(instance.ResponseUserPresentBoxEquipment)));
			instance.EntryRequest(NetworkAPI.UserPresentBoxEquipment);
		}

		/// <summary>
		/// Same shape for the FoodEat kind, using _requestUserPresentBoxFoodEat and
		/// UserPresentBoxFoodEat.
		/// </summary>
		public static void ReceivePresentFoodEat(GameNetworkHandler.ResponseReceivePresentFoodEatCallback callback, Network.NetworkCommand.RequestUserPresentBoxFoodEat request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseReceivePresentFoodEatCallback = callback;
			instance._reconnectData._requestUserPresentBoxFoodEat.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserPresentBoxFoodEat(request, new NetworkHandler.ResponseUserPresentBoxFoodEat(instance.ResponseUserPresentBoxFoodEat)));
			instance.EntryRequest(NetworkAPI.UserPresentBoxFoodEat);
		}

		/// <summary>
		/// Same shape for gems, using _requestUserPresentBoxGem and UserPresentBoxGem.
		/// </summary>
		public static void ReceivePresentGem(GameNetworkHandler.ResponseReceivePresentGemCallback callback, Network.NetworkCommand.RequestUserPresentBoxGem request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseReceivePresentGemCallback = callback;
			instance._reconnectData._requestUserPresentBoxGem.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserPresentBoxGem(request, new NetworkHandler.ResponseUserPresentBoxGem(instance.ResponseUserPresentBoxGem)));
			instance.EntryRequest(NetworkAPI.UserPresentBoxGem);
		}

		/// <summary>
		/// Same shape for gold, using _requestUserPresentBoxGold and UserPresentBoxGold.
		/// </summary>
		public static void ReceivePresentGold(GameNetworkHandler.ResponseReceivePresentGoldCallback callback, Network.NetworkCommand.RequestUserPresentBoxGold request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseReceivePresentGoldCallback = callback;
			instance._reconnectData._requestUserPresentBoxGold.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserPresentBoxGold(request, new NetworkHandler.ResponseUserPresentBoxGold(instance.ResponseUserPresentBoxGold)));
			instance.EntryRequest(NetworkAPI.UserPresentBoxGold);
		}

		/// <summary>
		/// Same shape for goods, using _requestUserPresentBoxGoods and UserPresentBoxGoods.
		/// </summary>
		public static void ReceivePresentGoods(GameNetworkHandler.ResponseReceivePresentGoodsCallback callback, Network.NetworkCommand.RequestUserPresentBoxGoods request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseReceivePresentGoodsCallback = callback;
			instance._reconnectData._requestUserPresentBoxGoods.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserPresentBoxGoods(request, new NetworkHandler.ResponseUserPresentBoxGoods(instance.ResponseUserPresentBoxGoods)));
			instance.EntryRequest(NetworkAPI.UserPresentBoxGoods);
		}

		/// <summary>
		/// Last of the present methods, for ingredients, using _requestUserPresentBoxIngredient and
		/// UserPresentBoxIngredient.
		/// </summary>
		public static void ReceivePresentIngredient(GameNetworkHandler.ResponseReceivePresentIngredientCallback callback, Network.NetworkCommand.RequestUserPresentBoxIngredient request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseReceivePresentIngredientCallback = callback;
			instance._reconnectData._requestUserPresentBoxIngredient.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserPresentBoxIngredient(request, new NetworkHandler.ResponseUserPresentBoxIngredient(instance.ResponseUserPresentBoxIngredient)));
			instance.EntryRequest(NetworkAPI.UserPresentBoxIngredient);
		}

		/// <summary>
		/// Sends UserRestaurantReward with no request object and its own slot; it always goes to
		/// the server, while the earnings overload of GetRestaurantData may use its cache.
		/// </summary>
		public static void ReceiveRestaurantEarnings(GameNetworkHandler.ResponseReceiveRestaurantEarningsCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseReceiveRestaurantEarningsCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserRestaurantReward(new NetworkHandler.ResponseUserRestaurantReward(instance.ResponseUserRestaurantReward)));
			instance.EntryRequest(NetworkAPI.UserRestaurantReward);
		}

		/// <summary>
		/// Takes a RequestUserMyshareFoodReward with its own slot. It is a separate API from
		/// UpdateShareFood, which needs no request and reports through the success slot.
		/// </summary>
		public static void ReceiveShareFoodReward(GameNetworkHandler.ResponseReceiveShareFoodRewardCallback callback, Network.NetworkCommand.RequestUserMyshareFoodReward request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseReceiveShareFoodRewardCallback = callback;
			instance._reconnectData._requestUserMyshareFoodReward.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserMyshareFoodReward(request, new NetworkHandler.ResponseUserMyshareFoodReward(instance.ResponseUserMyshareFoodReward)));
			instance.EntryRequest(NetworkAPI.UserMyshareFoodReward);
		}

		/// <summary>
		/// Sends UserSolcheRequestReward through the shared success slot, as CancelSolcheRequest
		/// does, so of the two, only the later call keeps its callback.
		/// </summary>
		public static void ReceiveSolcheRequest(GameNetworkHandler.ResponseIsSuccessCallback callback, Network.NetworkCommand.RequestUserSolcheRequestReward request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseIsSuccessCallback = callback;
			instance._reconnectData._requestUserSolcheRequestReward.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserSolcheRequestReward(request, new NetworkHandler.ResponseUserSolcheRequestReward(instance.ResponseUserSolcheRequestReward)));
			instance.EntryRequest(NetworkAPI.UserSolcheRequestReward);
		}

		/// <summary>
		/// Adds a follow through UserFollowAdd with a typed slot, while the delete counterpart
		/// CancellFollow reports through the shared success slot.
		/// </summary>
		public static void RegisterFollow(GameNetworkHandler.ResponseRegisterFollowCallback callback, Network.NetworkCommand.RequestUserFollowAdd request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseRegisterFollowCallback = callback;
			instance._reconnectData._requestUserFollowAdd.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserFollowAdd(request, new NetworkHandler.ResponseUserFollowAdd(instance.ResponseUserFollowAdd)));
			instance.EntryRequest(NetworkAPI.UserFollowAdd);
		}

		/// <summary>
		/// Sends UserDungeonRetry with no request object, so _reconnectData is not written; its
		/// callback has its own slot.
		/// </summary>
		public static void RetryDungeon(GameNetworkHandler.ResponseRetryDungeonCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseRetryDungeonCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserDungeonRetry(new NetworkHandler.ResponseUserDungeonRetry(instance.ResponseUserDungeonRetry)));
			instance.EntryRequest(NetworkAPI.UserDungeonRetry);
		}

		/// <summary>
		/// Sends UserIngredientSale with the caller's request and a dedicated slot, separate from
		/// the chara sale slot.
		/// </summary>
		public static void SaleIngredient(GameNetworkHandler.ResponseSaleIngredientCallback callback, Network.NetworkCommand.RequestUserIngredientSale request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseSaleIngredientCallback = callback;
			instance._reconnectData._requestUserIngredientSale.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserIngredientSale(request, new NetworkHandler.ResponseUserIngredientSale(instance.ResponseUserIngredientSale)));
			instance.EntryRequest(NetworkAPI.UserIngredientSale);
		}

		/// <summary>
		/// Sends UserCharaSale. The callback slot is _responseSalePossessionsCallback, and the
		/// request is kept in _requestUserCharaSale.
		/// </summary>
		public static void SalePossessions(GameNetworkHandler.ResponseSalePossessionsCallback callback, Network.NetworkCommand.RequestUserCharaSale request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseSalePossessionsCallback = callback;
			instance._reconnectData._requestUserCharaSale.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserCharaSale(request, new NetworkHandler.ResponseUserCharaSale(instance.ResponseUserCharaSale)));
			instance.EntryRequest(NetworkAPI.UserCharaSale);
		}

		/// <summary>
		/// Sends UserFollowLocationSearch with a typed slot; the registering counterpart EntryGPS
		/// reports through the success slot.
		/// </summary>
		public static void SearchGPS(GameNetworkHandler.ResponseSearchGPSCallback callback, Network.NetworkCommand.RequestUserFollowLocationSearch request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseSearchGPSCallback = callback;
			instance._reconnectData._requestUserFollowLocationSearch.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserFollowLocationSearch(request, new NetworkHandler.ResponseUserFollowLocationSearch(instance.ResponseUserFollowLocationSearch)));
			instance.EntryRequest(NetworkAPI.UserFollowLocationSearch);
		}

		/// <summary>
		/// Sends UserDungeonPlay through the shared success slot, with the request kept in
		/// _requestUserDungeonPlay.
		/// </summary>
		public static void SendDungeonPlayLog(GameNetworkHandler.ResponseIsSuccessCallback callback, Network.NetworkCommand.RequestUserDungeonPlay request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseIsSuccessCallback = callback;
			instance._reconnectData._requestUserDungeonPlay.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserDungeonPlay(request, new NetworkHandler.ResponseUserDungeonPlay(instance.ResponseUserDungeonPlay)));
			instance.EntryRequest(NetworkAPI.UserDungeonPlay);
		}

		/// <summary>
		/// Writes the party list through UserPartyListUpdate. The call always reaches the server;
		/// GetPartyData is the party call that may answer from cache.
		/// </summary>
		public static void SetPartyData(GameNetworkHandler.ResponseIsSuccessCallback callback, Network.NetworkCommand.RequestUserPartyListUpdate request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseIsSuccessCallback = callback;
			instance._reconnectData._requestUserPartyListUpdate.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserPartyListUpdate(request, new NetworkHandler.ResponseUserPartyListUpdate(instance.ResponseUserPartyListUpdate)));
			instance.EntryRequest(NetworkAPI.UserPartyListUpdate);
		}

		/// <summary>
		/// Sends UserProfileCharaUpdate through the shared success slot; the request is kept in
		/// _requestUserProfileCharaUpdate.
		/// </summary>
		public static void SetProfileData(GameNetworkHandler.ResponseIsSuccessCallback callback, Network.NetworkCommand.RequestUserProfileCharaUpdate request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseIsSuccessCallback = callback;
			instance._reconnectData._requestUserProfileCharaUpdate.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserProfileCharaUpdate(request, new NetworkHandler.ResponseUserProfileCharaUpdate(instance.ResponseUserProfileCharaUpdate)));
			instance.EntryRequest(NetworkAPI.UserProfileCharaUpdate);
		}

		/// <summary>
		/// Sends UserProfileSolcheUpdate, also through the success slot; its reconnect field is
		/// separate from SetProfileData's.
		/// </summary>
		public static void SetSolcheType(GameNetworkHandler.ResponseIsSuccessCallback callback, Network.NetworkCommand.RequestUserProfileSolcheUpdate request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseIsSuccessCallback = callback;
			instance._reconnectData._requestUserProfileSolcheUpdate.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserProfileSolcheUpdate(request, new NetworkHandler.ResponseUserProfileSolcheUpdate(instance.ResponseUserProfileSolcheUpdate)));
			instance.EntryRequest(NetworkAPI.UserProfileSolcheUpdate);
		}

		/// <summary>
		/// Sends UserTutorialProgressUpdate through the success slot; UpdateTutorialEndflag uses a
		/// different request and API.
		/// </summary>
		public static void SetTutorialProgress(GameNetworkHandler.ResponseIsSuccessCallback callback, Network.NetworkCommand.RequestUserTutorialProgressUpdate request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseIsSuccessCallback = callback;
			instance._reconnectData._requestUserTutorialProgressUpdate.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserTutorialProgressUpdate(request, new NetworkHandler.ResponseUserTutorialProgressUpdate(instance.ResponseUserTutorialProgressUpdate)));
			instance.EntryRequest(NetworkAPI.UserTutorialProgressUpdate);
		}

		/// <summary>
		/// Sends UserSystemBirth with the caller's request, kept in _requestUserSystemBirth.
		/// </summary>
		public static void SetUserBirth(GameNetworkHandler.ResponseIsSuccessCallback callback, Network.NetworkCommand.RequestUserSystemBirth request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseIsSuccessCallback = callback;
			instance._reconnectData._requestUserSystemBirth.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserSystemBirth(request, new NetworkHandler.ResponseUserSystemBirth(instance.ResponseUserSystemBirth)));
			instance.EntryRequest(NetworkAPI.UserSystemBirth);
		}

		/// <summary>
		/// Sends UserSystemDevice with the caller's request, kept in _requestUserSystemDevice.
		/// </summary>
		public static void SetUserDevice(GameNetworkHandler.ResponseIsSuccessCallback callback, Network.NetworkCommand.RequestUserSystemDevice request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseIsSuccessCallback = callback;
			instance._reconnectData._requestUserSystemDevice.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserSystemDevice(request, new NetworkHandler.ResponseUserSystemDevice(instance.ResponseUserSystemDevice)));
			instance.EntryRequest(NetworkAPI.UserSystemDevice);
		}

		/// <summary>
		/// Sends the caller's RequestUserInfoUpdate to UserInfoUpdate through the shared success
		/// slot.
		/// </summary>
		public static void SetUserName(GameNetworkHandler.ResponseIsSuccessCallback callback, Network.NetworkCommand.RequestUserInfoUpdate request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseIsSuccessCallback = callback;
			instance._reconnectData._requestUserInfoUpdate.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserInfoUpdate(request, new NetworkHandler.ResponseUserInfoUpdate(instance.ResponseUserInfoUpdate)));
			instance.EntryRequest(NetworkAPI.UserInfoUpdate);
		}

		/// <summary>
		/// Sends UserRestaurantStart with no request object, so nothing is stored for reconnection;
		/// it answers through the success slot.
		/// </summary>
		public static void StartRestaurant(GameNetworkHandler.ResponseIsSuccessCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseIsSuccessCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserRestaurantStart(new NetworkHandler.ResponseUserRestaurantStart(instance.ResponseUserRestaurantStart)));
			instance.EntryRequest(NetworkAPI.UserRestaurantStart);
		}

		/// <summary>
		/// Sends UserGachaGemTry with its own slot and reconnect field, separate from the ticket
		/// variant.
		/// </summary>
		public static void TryGachaGem(GameNetworkHandler.ResponseTryGachaGemCallback callback, Network.NetworkCommand.RequestUserGachaGemTry request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseTryGachaGemCallback = callback;
			instance._reconnectData._requestUserGachaGemTry.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserGachaGemTry(request, new NetworkHandler.ResponseUserGachaGemTry(instance.ResponseUserGachaGemTry)));
			instance.EntryRequest(NetworkAPI.UserGachaGemTry);
		}

		/// <summary>
		/// Ticket counterpart of TryGachaGem; each has its own slot, so the two never replace each
		/// other's callback.
		/// </summary>
		public static void TryGachaTicket(GameNetworkHandler.ResponseTryGachaTicketCallback callback, Network.NetworkCommand.RequestUserGachaTicketTry request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseTryGachaTicketCallback = callback;
			instance._reconnectData._requestUserGachaTicketTry.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserGachaTicketTry(request, new NetworkHandler.ResponseUserGachaTicketTry(instance.ResponseUserGachaTicketTry)));
			instance.EntryRequest(NetworkAPI.UserGachaTicketTry);
		}

		/// <summary>
		/// Sends UserOncedayDungeonUnlock through the shared success slot, with the request kept in
		/// _requestUserOncedayDungeonUnlock.
		/// </summary>
		public static void UnlockOnceDayDungeon(GameNetworkHandler.ResponseIsSuccessCallback callback, Network.NetworkCommand.RequestUserOncedayDungeonUnlock request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseIsSuccessCallback = callback;
			instance._reconnectData._requestUserOncedayDungeonUnlock.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserOncedayDungeonUnlock(request, new NetworkHandler.ResponseUserOncedayDungeonUnlock(instance.ResponseUserOncedayDungeonUnlock)));
			instance.EntryRequest(NetworkAPI.UserOncedayDungeonUnlock);
		}

		/// <summary>
		/// Sends UserRestaurantAutoskillUpdate and answers through its own typed slot rather than
		/// the success slot.
		/// </summary>
		public static void UpdateCharaAutoskill(GameNetworkHandler.ResponseUpdateCharaAutoskillCallback callback, Network.NetworkCommand.RequestUserRestaurantAutoskillUpdate request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseUpdateCharaAutoskillCallback = callback;
			instance._reconnectData._requestUserRestaurantAutoskillUpdate.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserRestaurantAutoskillUpdate(request, new NetworkHandler.ResponseUserRestaurantAutoskillUpdate(instance.ResponseUserRestaurantAutoskillUpdate)));
			instance.EntryRequest(NetworkAPI.UserRestaurantAutoskillUpdate);
		}

		/// <summary>
		/// Sends CoinUpdateAndroid through the shared success slot; the request is kept in
		/// _requestCoinUpdateAndroid, apart from CreateGemPurchase's field.
		/// </summary>
		public static void UpdateGemPurchaseAndroid(GameNetworkHandler.ResponseIsSuccessCallback callback, Network.NetworkCommand.RequestCoinUpdateAndroid request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseIsSuccessCallback = callback;
			instance._reconnectData._requestCoinUpdateAndroid.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestCoinUpdateAndroid(request, new NetworkHandler.ResponseCoinUpdateAndroid(instance.ResponseCoinUpdateAndroid)));
			instance.EntryRequest(NetworkAPI.CoinUpdateAndroid);
		}

		/// <summary>
		/// Sends UserRestaurantMyshareFoodUpdate with no request object, so _reconnectData is not
		/// written; it answers through the success slot.
		/// </summary>
		public static void UpdateShareFood(GameNetworkHandler.ResponseIsSuccessCallback callback, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseIsSuccessCallback = callback;
			instance.CheckRequestSuccess(NetworkManager.RequestUserRestaurantMyshareFoodUpdate(new NetworkHandler.ResponseUserRestaurantMyshareFoodUpdate(instance.ResponseUserRestaurantMyshareFoodUpdate)));
			instance.EntryRequest(NetworkAPI.UserRestaurantMyshareFoodUpdate);
		}

		/// <summary>
		/// Last of the update calls: sends UserTutorialEndflagUpdate through the shared success
		/// slot, with the request kept in _requestUserTutorialEndflagUpdate.
		/// </summary>
		public static void UpdateTutorialEndflag(GameNetworkHandler.ResponseIsSuccessCallback callback, Network.NetworkCommand.RequestUserTutorialEndflagUpdate request, GameNetworkManager.ConnectingWindowType connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask, GameNetworkManager.EndGameNetworkCallback endGameNetworkCallback = null)
		{
			GameNetworkManager instance = Entry(connectingWindowType, endGameNetworkCallback);
			instance._gameNetworkHandler._responseIsSuccessCallback = callback;
			instance._reconnectData._requestUserTutorialEndflagUpdate.Set(request);
			instance.CheckRequestSuccess(NetworkManager.RequestUserTutorialEndflagUpdate(request, new NetworkHandler.ResponseUserTutorialEndflagUpdate(instance.ResponseUserTutorialEndflagUpdate)));
			instance.EntryRequest(NetworkAPI.UserTutorialEndflagUpdate);
		}
	}
}
