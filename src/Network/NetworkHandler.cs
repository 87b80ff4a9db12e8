/*
 * Declares the callback signatures for network commands as nested delegate types inside
 * NetworkHandler, with no fields or methods. Each delegate returns void and takes a
 * NetworkCommand.ResponseResult first. Commands whose reply carries data also take a second
 * parameter of the NetworkCommand response type with the same name. Commands with no data take the
 * result alone. Any code that runs a command and reports back can accept one of these types, so a
 * handler must match that command's exact parameter list.
 */
using LitJson;

namespace Network
{
	/// <summary>
	/// The class only groups the delegate types, so they are referred to as
	/// NetworkHandler.ResponseX. Delegate types are nominal, so two with identical signatures, such
	/// as ResponseSessionCreate and ResponseSessionDelete, cannot be assigned to each other
	/// directly. A method group or a lambda such as (r) =&gt; ... converts to either one. An
	/// existing delegate instance of one type must be wrapped to become the other.
	/// </summary>
	public class NetworkHandler
	{
		#region DELEGATES

		/// <summary>
		/// Shows the two-parameter shape: the ResponseResult comes first and the typed response
		/// second. A handler for this type needs the signature void
		/// M(NetworkCommand.ResponseResult, NetworkCommand.ResponseAssetVersion). Changing either
		/// parameter type or the order breaks every method group and lambda already bound to this
		/// type.
		/// </summary>
		public delegate void ResponseAssetVersion(NetworkCommand.ResponseResult result, NetworkCommand.ResponseAssetVersion response);
		public delegate void ResponseCoinCesalimit(NetworkCommand.ResponseResult result, NetworkCommand.ResponseCoinCesalimit response);
		public delegate void ResponseCoinCreate(NetworkCommand.ResponseResult result, NetworkCommand.ResponseCoinCreate response);
		public delegate void ResponseCoinGet(NetworkCommand.ResponseResult result, NetworkCommand.ResponseCoinGet response);
		public delegate void ResponseCoinSummary(NetworkCommand.ResponseResult result, NetworkCommand.ResponseCoinSummary response);
		/// <summary>
		/// The two coin-update callbacks differ. The Android one takes only the result, while the
		/// iOS one on the next line also takes a ResponseCoinUpdateIos. So one handler method
		/// cannot serve both platforms without an adapter. Adding a response parameter here would
		/// change the signature every Android handler must match.
		/// </summary>
		public delegate void ResponseCoinUpdateAndroid(NetworkCommand.ResponseResult result);
		public delegate void ResponseCoinUpdateIos(NetworkCommand.ResponseResult result, NetworkCommand.ResponseCoinUpdateIos response);
		public delegate void ResponseInfoDetail(NetworkCommand.ResponseResult result, NetworkCommand.ResponseInfoDetail response);
		public delegate void ResponseInfoList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseInfoList response);
		public delegate void ResponseServiceInfo(NetworkCommand.ResponseResult result, NetworkCommand.ResponseServiceInfo response);
		public delegate void ResponseServiceMaintenance(NetworkCommand.ResponseResult result, NetworkCommand.ResponseServiceMaintenance response);
		public delegate void ResponseServiceVersion(NetworkCommand.ResponseResult result, NetworkCommand.ResponseServiceVersion response);
		/// <summary>
		/// The four session delegates from here on take only the ResponseResult, so a handler
		/// learns success or failure but gets no typed payload. Any data these commands need to
		/// expose would require a new parameter, and every bound handler would then have to change.
		/// </summary>
		public delegate void ResponseSessionCreate(NetworkCommand.ResponseResult result);
		public delegate void ResponseSessionDelete(NetworkCommand.ResponseResult result);
		public delegate void ResponseSessionGateway(NetworkCommand.ResponseResult result);
		public delegate void ResponseSessionUpdate(NetworkCommand.ResponseResult result);
		public delegate void ResponseTableGachaList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseTableGachaList response);
		public delegate void ResponseTableLuckyBonus(NetworkCommand.ResponseResult result, NetworkCommand.ResponseTableLuckyBonus response);
		public delegate void ResponseUserAccount(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserAccount response);
		public delegate void ResponseUserAreaList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserAreaList response);
		public delegate void ResponseUserAreaPrologueUpdate(NetworkCommand.ResponseResult result);
		public delegate void ResponseUserBonusLogin(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserBonusLogin response);
		public delegate void ResponseUserCharaBook(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserCharaBook response);
		public delegate void ResponseUserCharaList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserCharaList response);
		/// <summary>
		/// List and ListDetail are separate delegates with separate response types,
		/// ResponseUserCharaList and ResponseUserCharaListDetail. The same split appears for
		/// equipment further down. A handler written for one cannot be passed where the other is
		/// expected, even if the two response classes share members.
		/// </summary>
		public delegate void ResponseUserCharaListDetail(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserCharaListDetail response);
		public delegate void ResponseUserCharaLock(NetworkCommand.ResponseResult result);
		public delegate void ResponseUserCharaSale(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserCharaSale response);
		public delegate void ResponseUserCookwareList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserCookwareList response);
		public delegate void ResponseUserDungeonExit(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserDungeonExit response);
		public delegate void ResponseUserDungeonHierarchy(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserDungeonHierarchy response);
		public delegate void ResponseUserDungeonList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserDungeonList response);
		/// <summary>
		/// The dungeon delegates mix both shapes. Exit, Hierarchy, List and Retry carry a typed
		/// response, while Play and Start carry only the result. Keep this distinction in mind when
		/// moving a handler from one dungeon command to another.
		/// </summary>
		public delegate void ResponseUserDungeonPlay(NetworkCommand.ResponseResult result);
		public delegate void ResponseUserDungeonRetry(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserDungeonRetry response);
		public delegate void ResponseUserDungeonStart(NetworkCommand.ResponseResult result);
		public delegate void ResponseUserEquipmentList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserEquipmentList response);
		public delegate void ResponseUserEquipmentListDetail(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserEquipmentListDetail response);
		public delegate void ResponseUserEquipmentLock(NetworkCommand.ResponseResult result);
		public delegate void ResponseUserEventList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserEventList response);
		public delegate void ResponseUserFollowAdd(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserFollowAdd response);
		public delegate void ResponseUserFollowDelete(NetworkCommand.ResponseResult result);
		public delegate void ResponseUserFollowList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserFollowList response);
		public delegate void ResponseUserFollowLocationRegist(NetworkCommand.ResponseResult result);
		public delegate void ResponseUserFollowLocationSearch(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserFollowLocationSearch response);
		public delegate void ResponseUserFollower(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserFollower response);
		public delegate void ResponseUserFollowerList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserFollowerList response);
		/// <summary>
		/// The two gacha attempt callbacks, GemTry and TicketTry, each take their own response
		/// type. A handler that should treat both the same needs two methods, or a lambda per type
		/// that forwards to shared code.
		/// </summary>
		public delegate void ResponseUserGachaGemTry(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserGachaGemTry response);
		public delegate void ResponseUserGachaList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserGachaList response);
		public delegate void ResponseUserGachaTicketTry(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserGachaTicketTry response);
		public delegate void ResponseUserGoodsExchange(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserGoodsExchange response);
		public delegate void ResponseUserGoodsList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserGoodsList response);
		public delegate void ResponseUserHelperList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserHelperList response);
		public delegate void ResponseUserInfo(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserInfo response);
		public delegate void ResponseUserInfoBridgeRegistUpdate(NetworkCommand.ResponseResult result);
		public delegate void ResponseUserInfoUpdate(NetworkCommand.ResponseResult result);
		public delegate void ResponseUserIngredientHarvestReward(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserIngredientHarvestReward response);
		public delegate void ResponseUserIngredientHarvestUpdate(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserIngredientHarvestUpdate response);
		public delegate void ResponseUserIngredientList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserIngredientList response);
		public delegate void ResponseUserIngredientSale(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserIngredientSale response);
		public delegate void ResponseUserMyshareFoodList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserMyshareFoodList response);
		public delegate void ResponseUserMyshareFoodReward(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserMyshareFoodReward response);
		public delegate void ResponseUserOncedayDungeonUnlock(NetworkCommand.ResponseResult result);
		public delegate void ResponseUserPartyList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPartyList response);
		public delegate void ResponseUserPartyListUpdate(NetworkCommand.ResponseResult result);
		public delegate void ResponseUserPlayer(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPlayer response);
		public delegate void ResponseUserPremiumPointExchange(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPremiumPointExchange response);
		public delegate void ResponseUserPremiumPointList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPremiumPointList response);
		/// <summary>
		/// Each present-box variant from here through List has its own delegate and response type,
		/// one per kind of content. Supporting a new kind means adding both a response type in
		/// NetworkCommand and a matching delegate here with the same name pattern.
		/// </summary>
		public delegate void ResponseUserPresentBoxChara(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPresentBoxChara response);
		public delegate void ResponseUserPresentBoxCookware(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPresentBoxCookware response);
		public delegate void ResponseUserPresentBoxEquipment(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPresentBoxEquipment response);
		public delegate void ResponseUserPresentBoxFoodEat(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPresentBoxFoodEat response);
		public delegate void ResponseUserPresentBoxGem(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPresentBoxGem response);
		public delegate void ResponseUserPresentBoxGold(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPresentBoxGold response);
		public delegate void ResponseUserPresentBoxGoods(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPresentBoxGoods response);
		public delegate void ResponseUserPresentBoxIngredient(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPresentBoxIngredient response);
		public delegate void ResponseUserPresentBoxList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPresentBoxList response);
		public delegate void ResponseUserProfile(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserProfile response);
		public delegate void ResponseUserProfileCharaUpdate(NetworkCommand.ResponseResult result);
		public delegate void ResponseUserProfileSolcheUpdate(NetworkCommand.ResponseResult result);
		/// <summary>
		/// The ranking callbacks keep separate types for event and normal rankings and for their
		/// Result variants, plus a List type. The five response classes are distinct, so each needs
		/// its own handler signature.
		/// </summary>
		public delegate void ResponseUserRankingEvent(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserRankingEvent response);
		public delegate void ResponseUserRankingEventResult(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserRankingEventResult response);
		public delegate void ResponseUserRankingList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserRankingList response);
		public delegate void ResponseUserRankingNormal(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserRankingNormal response);
		public delegate void ResponseUserRankingNormalResult(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserRankingNormalResult response);
		public delegate void ResponseUserRestaurant(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserRestaurant response);
		/// <summary>
		/// Inside the restaurant group, updates that return data (AutoskillUpdate, Update) take a
		/// typed response, while MyshareFoodUpdate and Start take only the result. So "Update" in a
		/// name does not tell which shape a delegate has; check the declaration.
		/// </summary>
		public delegate void ResponseUserRestaurantAutoskillUpdate(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserRestaurantAutoskillUpdate response);
		public delegate void ResponseUserRestaurantFoodEat(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserRestaurantFoodEat response);
		public delegate void ResponseUserRestaurantMyshareFoodUpdate(NetworkCommand.ResponseResult result);
		public delegate void ResponseUserRestaurantPermitfoodEat(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserRestaurantPermitfoodEat response);
		public delegate void ResponseUserRestaurantReward(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserRestaurantReward response);
		public delegate void ResponseUserRestaurantStart(NetworkCommand.ResponseResult result);
		public delegate void ResponseUserRestaurantUpdate(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserRestaurantUpdate response);
		public delegate void ResponseUserShareFoodEat(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserShareFoodEat response);
		public delegate void ResponseUserShareFoodList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserShareFoodList response);
		/// <summary>
		/// The Solche request delegates follow the same split: Cancel and Reward report only the
		/// result, while List also supplies a ResponseUserSolcheRequestList.
		/// </summary>
		public delegate void ResponseUserSolcheRequestCancel(NetworkCommand.ResponseResult result);
		public delegate void ResponseUserSolcheRequestList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserSolcheRequestList response);
		public delegate void ResponseUserSolcheRequestReward(NetworkCommand.ResponseResult result);
		/// <summary>
		/// All user-system delegates here take only the result except Get, which also receives a
		/// ResponseUserSystemGet. Any data returned by Birth, Create, Device, DeviceDelete, Exist
		/// or Login is not part of these callback signatures.
		/// </summary>
		public delegate void ResponseUserSystemBirth(NetworkCommand.ResponseResult result);
		public delegate void ResponseUserSystemCreate(NetworkCommand.ResponseResult result);
		public delegate void ResponseUserSystemDevice(NetworkCommand.ResponseResult result);
		public delegate void ResponseUserSystemDeviceDelete(NetworkCommand.ResponseResult result);
		public delegate void ResponseUserSystemExist(NetworkCommand.ResponseResult result);
		public delegate void ResponseUserSystemGet(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserSystemGet response);
		public delegate void ResponseUserSystemLogin(NetworkCommand.ResponseResult result);
		/// <summary>
		/// ResponseUserTutorial carries a typed response, while the two update callbacks that
		/// follow take only the result. They follow the same read-with-data, write-with-status-only
		/// pattern used by most delegates in this class.
		/// </summary>
		public delegate void ResponseUserTutorial(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserTutorial response);
		public delegate void ResponseUserTutorialEndflagUpdate(NetworkCommand.ResponseResult result);
		public delegate void ResponseUserTutorialProgressUpdate(NetworkCommand.ResponseResult result);

		#endregion
	}
}
