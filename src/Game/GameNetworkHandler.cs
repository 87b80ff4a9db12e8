/*
 * Declares a holder of callback slots for server responses. For each response kind it defines a
 * void delegate type that takes that response's payload, plus a public field of that type set to
 * null. No method here registers or fires anything. Code holding a GameNetworkHandler instance
 * stores handlers in the fields, and whatever code has the response invokes the matching field.
 * Because the fields are instance members, everyone sharing one instance shares every slot, and a
 * slot reaches a handler only if it is non-null at the moment it is invoked.
 */
namespace Game {

/// <summary>
/// ネットワークハンドラ.
/// </summary>
public class GameNetworkHandler
{
    /// <summary>
    /// Unlike every other delegate here, the parameter is a plain bool rather than a payload
    /// object, so a handler learns only whether the exchange succeeded and gets no detail about it.
    /// </summary>
    public delegate void ResponseIsSuccessCallback( bool success );
    /// <summary>
    /// Starts as null. Invoking a delegate field while it is null throws NullReferenceException, so
    /// code that fires this or any sibling slot needs a null check first, for example ?.Invoke.
    /// </summary>
    public ResponseIsSuccessCallback _responseIsSuccessCallback = null;
    /// <summary>
    /// Each delegate type pairs with the field declared right after it. The type fixes the payload,
    /// so assigning a method whose parameter is an unrelated response class fails to compile rather
    /// than failing when the response arrives.
    /// </summary>
    public delegate void ResponseGetServiceVersionCallback( GameNetworkCommand.ResponseServiceVersion serviceVersion );
    public ResponseGetServiceVersionCallback _responseGetServiceVersionCallback = null;
    /// <summary>
    /// This is the only parameter taken from GameNetworkManager rather than GameNetworkCommand, so
    /// a change to LoginStatus affects this signature and every handler method assigned to the
    /// field below.
    /// </summary>
    public delegate void ResponseLoginCallback( GameNetworkManager.LoginStatus status );
    /// <summary>
    /// These are public fields rather than events, so outside code can both invoke them and
    /// overwrite them. Assigning with = discards all earlier handlers, while += appends one and
    /// keeps the others.
    /// </summary>
    public ResponseLoginCallback _responseLoginCallback = null;
    public delegate void ResponseGetAssetVersionCallback( GameNetworkCommand.ResponseAssetVersion assetVersion );
    public ResponseGetAssetVersionCallback _responseGetAssetVersionCallback = null;
    public delegate void ResponseGetPartyDataCallback( GameNetworkCommand.ResponseUserPartyList partyData );
    public ResponseGetPartyDataCallback _responseGetPartyDataCallback = null;
    /// <summary>
    /// This shares its parameter type, ResponseUserBonusLogin, with
    /// ResponseReceiveLoginBonusCallback further down, yet the two delegate types are distinct. One
    /// method can be assigned to both fields, but a delegate instance of one type cannot be stored
    /// in the other field without wrapping it in a new delegate.
    /// </summary>
    public delegate void ResponseGetLoginBounsCallback( GameNetworkCommand.ResponseUserBonusLogin loginBouns );
    public ResponseGetLoginBounsCallback _responseGetLoginBounsCallback = null;
    public delegate void ResponseGetAreaListCallback( GameNetworkCommand.ResponseUserAreaList areaList );
    public ResponseGetAreaListCallback _responseGetAreaListCallback = null;
    public delegate void ResponseGetDungeonListCallback( GameNetworkCommand.ResponseUserDungeonList dungeonList );
    public ResponseGetDungeonListCallback _responseGetDungeonListCallback = null;
    public delegate void ResponseGetProfileDataCallback( GameNetworkCommand.ResponseUserProfile profileData );
    public ResponseGetProfileDataCallback _responseGetProfileDataCallback = null;
    public delegate void ResponseGetHelperDataCallback( GameNetworkCommand.ResponseUserHelperList helperData );
    public ResponseGetHelperDataCallback _responseGetHelperDataCallback = null;
    public delegate void ResponseGetPlayerDataCallback( GameNetworkCommand.ResponseUserPlayer playerData );
    public ResponseGetPlayerDataCallback _responseGetPlayerDataCallback = null;
    public delegate void ResponseSalePossessionsCallback( GameNetworkCommand.ResponseUserCharaSale saleResult );
    /// <summary>
    /// Like every delegate in this class, this one returns void, so a handler cannot hand a value
    /// back to whoever invokes the field. Any reaction to the sale result has to happen inside the
    /// handler or through state it updates.
    /// </summary>
    public ResponseSalePossessionsCallback _responseSalePossessionsCallback = null;
    public delegate void ResponseGetFollowListCallback( GameNetworkCommand.ResponseUserFollowList followList );
    public ResponseGetFollowListCallback _responseGetFollowListCallback = null;
    public delegate void ResponseGetFollowerListCallback( GameNetworkCommand.ResponseUserFollowerList followerList );
    public ResponseGetFollowerListCallback _responseGetFollowerListCallback = null;
    public delegate void ResponseGetHierarchyDataCallback( GameNetworkCommand.ResponseUserDungeonHierarchy hierarchyData );
    public ResponseGetHierarchyDataCallback _responseGetHierarchyDataCallback = null;
    public delegate void ResponseGetRestaurantEarningsCallback( GameNetworkCommand.ResponseUserRestaurantUpdate resutaurantData );
    public ResponseGetRestaurantEarningsCallback _responseGetRestaurantEarningsCallback = null;
    public delegate void ResponseGetHarvestIngredientListCallback( GameNetworkCommand.ResponseUserIngredientHarvestUpdate ingredientList );
    public ResponseGetHarvestIngredientListCallback _responseGetHarvestIngredientListCallback = null;
    /// <summary>
    /// The payload class here, ResponseUserMyshareFoodList, differs from ResponseUserShareFoodList
    /// used by ResponseGetOtherShareFoodListCallback. A method with a single parameter type
    /// therefore cannot be assigned to both slots unless one class derives from the other.
    /// </summary>
    public delegate void ResponseGetMyshareFoodDataCallback( GameNetworkCommand.ResponseUserMyshareFoodList shareFoodList );
    public ResponseGetMyshareFoodDataCallback _responseGetMyshareFoodDataCallback = null;
    public delegate void ResponseReceiveRestaurantEarningsCallback( GameNetworkCommand.ResponseUserRestaurantReward earningsData );
    public ResponseReceiveRestaurantEarningsCallback _responseReceiveRestaurantEarningsCallback = null;
    public delegate void ResponseGetOtherShareFoodListCallback( GameNetworkCommand.ResponseUserShareFoodList shareFoodList );
    public ResponseGetOtherShareFoodListCallback _responseGetOtherShareFoodListCallback = null;
    public delegate void ResponseReceiveHarvestIngredientCallback( GameNetworkCommand.ResponseUserIngredientHarvestReward harvestReward );
    public ResponseReceiveHarvestIngredientCallback _responseReceiveHarvestIngredientCallback = null;
    public delegate void ResponseReceiveShareFoodRewardCallback( GameNetworkCommand.ResponseUserMyshareFoodReward shareFoodReward );
    public ResponseReceiveShareFoodRewardCallback _responseReceiveShareFoodRewardCallback = null;
    public delegate void ResponseGetGachaListCallback( GameNetworkCommand.ResponseUserGachaList gachaList );
    public ResponseGetGachaListCallback _responseGetGachaListCallback = null;
    /// <summary>
    /// Gem and ticket attempts report through separate slots with separate payload classes. Code
    /// that handles both must assign a handler to each field, because setting only one leaves the
    /// other null.
    /// </summary>
    public delegate void ResponseTryGachaGemCallback( GameNetworkCommand.ResponseUserGachaGemTry gachaResult );
    public ResponseTryGachaGemCallback _responseTryGachaGemCallback = null;
    public delegate void ResponseTryGachaTicketCallback( GameNetworkCommand.ResponseUserGachaTicketTry gachaResult );
    public ResponseTryGachaTicketCallback _responseTryGachaTicketCallback = null;
    public delegate void ResponseSaleIngredientCallback( GameNetworkCommand.ResponseUserIngredientSale saleResult );
    public ResponseSaleIngredientCallback _responseSaleIngredientCallback = null;
    public delegate void ResponseCookingPermitFoodCallback( GameNetworkCommand.ResponseUserRestaurantPermitfoodEat eatResult );
    public ResponseCookingPermitFoodCallback _responseCookingPermitFoodCallback = null;
    public delegate void ResponseCookingNormalFoodCallback( GameNetworkCommand.ResponseUserRestaurantFoodEat eatResult );
    public ResponseCookingNormalFoodCallback _responseCookingNormalFoodCallback = null;
    /// <summary>
    /// Dungeon exit and retry use separate slots with different payload classes,
    /// ResponseUserDungeonExit and ResponseUserDungeonRetry, so a handler attached here is not
    /// reached when the retry slot is invoked.
    /// </summary>
    public delegate void ResponseExitDungeonCallback( GameNetworkCommand.ResponseUserDungeonExit dungeonResult );
    public ResponseExitDungeonCallback _responseExitDungeonCallback = null;
    public delegate void ResponseGetUserInfoCallback( GameNetworkCommand.ResponseUserInfo userInfo );
    public ResponseGetUserInfoCallback _responseGetUserInfoCallback = null;
    public delegate void ResponseUpdateCharaAutoskillCallback( GameNetworkCommand.ResponseUserRestaurantAutoskillUpdate autoSkillUpdate );
    public ResponseUpdateCharaAutoskillCallback _responseUpdateCharaAutoskillCallback = null;
    public delegate void ResponseRegisterFollowCallback( GameNetworkCommand.ResponseUserFollowAdd followAdd );
    public ResponseRegisterFollowCallback _responseRegisterFollowCallback = null;
    public delegate void ResponseGetAccountDataCallback( GameNetworkCommand.ResponseUserAccount userAccount );
    public ResponseGetAccountDataCallback _responseGetAccountDataCallback = null;
    public delegate void ResponseEatShareFoodCallback( GameNetworkCommand.ResponseUserShareFoodEat eatResult );
    public ResponseEatShareFoodCallback _responseEatShareFoodCallback = null;
    public delegate void ResponseGetLuckyBonusDataCallback( GameNetworkCommand.ResponseTableLuckyBonus luckyBonus );
    public ResponseGetLuckyBonusDataCallback _responseGetLuckyBonusDataCallback = null;
    public delegate void ResponseGetInfoListCallback( GameNetworkCommand.ResponseInfoList infoList );
    public ResponseGetInfoListCallback _responseGetInfoListCallback = null;
    public delegate void ResponseGetInfoDetailCallback( GameNetworkCommand.ResponseInfoDetail infoDetail );
    public ResponseGetInfoDetailCallback _responseGetInfoDetailCallback = null;
    public delegate void ResponseRetryDungeonCallback( GameNetworkCommand.ResponseUserDungeonRetry retryDungeon );
    public ResponseRetryDungeonCallback _responseRetryDungeonCallback = null;
    /// <summary>
    /// If several handlers are attached with +=, invocation runs them in the order they were added.
    /// An exception from one of them stops the rest from running for that invocation and propagates
    /// to the invoker.
    /// </summary>
    public delegate void ResponseReceiveLoginBonusCallback( GameNetworkCommand.ResponseUserBonusLogin loginBonus );
    /// <summary>
    /// This slot and _responseGetLoginBounsCallback are independent. Clearing or replacing one does
    /// not touch the other, even when the same method was assigned to both.
    /// </summary>
    public ResponseReceiveLoginBonusCallback _responseReceiveLoginBonusCallback = null;
    public delegate void ResponseGetPremiumPointPrizeListCallback( GameNetworkCommand.ResponseUserPremiumPointList premiumPointList );
    public ResponseGetPremiumPointPrizeListCallback _responseGetPremiumPointPrizeListCallback = null;
    public delegate void ResponseExchangePremiumPointPrizeCallback( GameNetworkCommand.ResponseUserPremiumPointExchange premiumPointPrize );
    public ResponseExchangePremiumPointPrizeCallback _responseExchangePremiumPointPrizeCallback = null;
    public delegate void ResponseGetRankingDataCallback( GameNetworkCommand.ResponseUserRankingList rankingData );
    public ResponseGetRankingDataCallback _responseGetRankingDataCallback = null;
    public delegate void ResponseGetNormalRankingCallback( GameNetworkCommand.ResponseUserRankingNormal normalRanking );
    public ResponseGetNormalRankingCallback _responseGetNormalRankingCallback = null;
    public delegate void ResponseGetNormalRankingResultCallback( GameNetworkCommand.ResponseUserRankingNormalResult normalRankingResult );
    public ResponseGetNormalRankingResultCallback _responseGetNormalRankingResultCallback = null;
    public delegate void ResponseSearchGPSCallback(GameNetworkCommand.ResponseUserFollowLocationSearch searchResult);
    /// <summary>
    /// Removing a handler with -= matches on both target and method. Writing a lambda out again and
    /// removing it does not detach the one added earlier, so keep the added delegate in a variable
    /// if it must be removed later.
    /// </summary>
    public ResponseSearchGPSCallback _responseSearchGPSCallback = null;
    public delegate void ResponseGetCharaListCallback( GameNetworkCommand.ResponseUserCharaList charaList );
    public ResponseGetCharaListCallback _responseGetCharaListCallback = null;
    public delegate void ResponseGetCharaDetailCallback( GameNetworkCommand.ResponseUserCharaListDetail charaDetail );
    public ResponseGetCharaDetailCallback _responseGetCharaDetailCallback = null;
    public delegate void ResponseGetEquipmentListCallback( GameNetworkCommand.ResponseUserEquipmentList equipmentList );
    public ResponseGetEquipmentListCallback _responseGetEquipmentListCallback = null;
    public delegate void ResponseGetEquipmentDetailCallback( GameNetworkCommand.ResponseUserEquipmentListDetail equipmentDetail );
    public ResponseGetEquipmentDetailCallback _responseGetEquipmentDetailCallback = null;
    public delegate void ResponseGetIngredientListCallback( GameNetworkCommand.ResponseUserIngredientList ingredientList );
    public ResponseGetIngredientListCallback _responseGetIngredientListCallback = null;
    public delegate void ResponseGetCookwareListCallback( GameNetworkCommand.ResponseUserCookwareList cookwareList );
    public ResponseGetCookwareListCallback _responseGetCookwareListCallback = null;
    public delegate void ResponseGetGoodsListCallback( GameNetworkCommand.ResponseUserGoodsList goodsList );
    public ResponseGetGoodsListCallback _responseGetGoodsListCallback = null;
    public delegate void ResponseGetRestaurantDataCallback( GameNetworkCommand.ResponseUserRestaurant restaurantData );
    public ResponseGetRestaurantDataCallback _responseGetRestaurantDataCallback = null;
    public delegate void ResponseGetPresentDataCallback( GameNetworkCommand.ResponseUserPresentBoxList presentData );
    public ResponseGetPresentDataCallback _responseGetPresentDataCallback = null;
    /// <summary>
    /// The present-box receive slots from here down to ResponseReceivePresentFoodEatCallback take
    /// eight different payload classes, so there are eight separate fields to set. A handler
    /// assigned to one of them is never reached through the others.
    /// </summary>
    public delegate void ResponseReceivePresentCharaCallback( GameNetworkCommand.ResponseUserPresentBoxChara present );
    public ResponseReceivePresentCharaCallback _responseReceivePresentCharaCallback = null;
    public delegate void ResponseReceivePresentEquipmentCallback( GameNetworkCommand.ResponseUserPresentBoxEquipment present );
    public ResponseReceivePresentEquipmentCallback _responseReceivePresentEquipmentCallback = null;
    public delegate void ResponseReceivePresentIngredientCallback( GameNetworkCommand.ResponseUserPresentBoxIngredient present);
    public ResponseReceivePresentIngredientCallback _responseReceivePresentIngredientCallback = null;
    public delegate void ResponseReceivePresentCookwareCallback( GameNetworkCommand.ResponseUserPresentBoxCookware present);
    public ResponseReceivePresentCookwareCallback _responseReceivePresentCookwareCallback = null;
    public delegate void ResponseReceivePresentGoodsCallback( GameNetworkCommand.ResponseUserPresentBoxGoods present);
    public ResponseReceivePresentGoodsCallback _responseReceivePresentGoodsCallback = null;
    public delegate void ResponseReceivePresentGoldCallback( GameNetworkCommand.ResponseUserPresentBoxGold present);
    public ResponseReceivePresentGoldCallback _responseReceivePresentGoldCallback = null;
    public delegate void ResponseReceivePresentGemCallback( GameNetworkCommand.ResponseUserPresentBoxGem present);
    public ResponseReceivePresentGemCallback _responseReceivePresentGemCallback = null;
    public delegate void ResponseReceivePresentFoodEatCallback( GameNetworkCommand.ResponseUserPresentBoxFoodEat present );
    public ResponseReceivePresentFoodEatCallback _responseReceivePresentFoodEatCallback = null;
    public delegate void ResponseGetGemDataCallback( GameNetworkCommand.ResponseCoinGet gemData );
    /// <summary>
    /// Another thread may write these public fields. Reading the field into a local before the null
    /// check and the call keeps it from becoming null between the two.
    /// </summary>
    public ResponseGetGemDataCallback _responseGetGemDataCallback = null;
    public delegate void ResponseGetGemSummaryCallback( GameNetworkCommand.ResponseCoinSummary gemSummary );
    public ResponseGetGemSummaryCallback _responseGetGemSummaryCallback = null;
    public delegate void ResponseGetCesaLimitCallback( GameNetworkCommand.ResponseCoinCesalimit limit );
    public ResponseGetCesaLimitCallback _responseGetCesaLimitCallback = null;
    public delegate void ResponseCreateGemPurchaseCallback( GameNetworkCommand.ResponseCoinCreate createData );
    public ResponseCreateGemPurchaseCallback _responseCreateGemPurchaseCallback = null;
    public delegate void ResponseUpdateGemPurchaseIosCallback( GameNetworkCommand.ResponseCoinUpdateIos updateResult );
    public ResponseUpdateGemPurchaseIosCallback _responseUpdateGemPurchaseIosCallback = null;
    public delegate void ResponseGetTutorialDataCallback( GameNetworkCommand.ResponseUserTutorial tutorialData );
    public ResponseGetTutorialDataCallback _responseGetTutorialDataCallback = null;
    public delegate void ResponseGetUserDataCallback( GameNetworkCommand.ResponseUserSystemGet userData );
    public ResponseGetUserDataCallback _responseGetUserDataCallback = null;
    /// <summary>
    /// Payload class names such as ResponseUserSolcheRequestList are the link between each slot and
    /// its response type. To find every slot a payload can feed, search for the class name rather
    /// than the delegate name.
    /// </summary>
    public delegate void ResponseGetSolcheRequestDataCallback( GameNetworkCommand.ResponseUserSolcheRequestList solcheRequestData );
    public ResponseGetSolcheRequestDataCallback _responseGetSolcheRequestDataCallback = null;
    public delegate void ResponseExchangeShopGoodsCallback( GameNetworkCommand.ResponseUserGoodsExchange goodsData);
    public ResponseExchangeShopGoodsCallback _responseExchangeShopGoodsCallback = null;
    public delegate void ResponseGetFollowerNumCallback( GameNetworkCommand.ResponseUserFollower followerNum );
    public ResponseGetFollowerNumCallback _responseGetFollowerNumCallback = null;
    public delegate void ResponseGetEventRankingCallback( GameNetworkCommand.ResponseUserRankingEvent eventRanking );
    public ResponseGetEventRankingCallback _responseGetEventRankingCallback = null;
    public delegate void ResponseGetEventRankingResultCallback( GameNetworkCommand.ResponseUserRankingEventResult eventRankingResult );
    public ResponseGetEventRankingResultCallback _responseGetEventRankingResultCallback = null;
    public delegate void ResponseGetEventDataCallback( GameNetworkCommand.ResponseUserEventList eventData );
    public ResponseGetEventDataCallback _responseGetEventDataCallback = null;
    public delegate void ResponseGetServiceInfoCallback( GameNetworkCommand.ResponseServiceInfo serviceInfo );
    public ResponseGetServiceInfoCallback _responseGetServiceInfoCallback = null;
    public delegate void ResponseGetMaintenanceInfoCallback( GameNetworkCommand.ResponseServiceMaintenance serviceMaintenance );
    public ResponseGetMaintenanceInfoCallback _responseGetMaintenanceInfoCallback = null;
    public delegate void ResponseGetCharaRecordCallback( GameNetworkCommand.ResponseUserCharaBook charaRecord );
    /// <summary>
    /// This is the last slot. A new response kind needs another delegate and field pair in the same
    /// shape, and the new field starts null until some caller assigns it, so code that fires it
    /// needs the same null check as the others.
    /// </summary>
    public ResponseGetCharaRecordCallback _responseGetCharaRecordCallback = null;
}

}
