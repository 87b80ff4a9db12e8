/*
 * Remembers one pending request value for each of many network request types, so that each value
 * can be stored, read back, checked for presence and cleared on its own. The nested generic holder
 * does all the work. Each public field of the outer class is one holder instance, typed to one
 * request class from Network.NetworkCommand and created along with the outer object, so no slot
 * starts out as a null field. The holders share no state, so setting or clearing one slot leaves
 * all the others as they were. No call order is required: a Get before any Set, or after Clear,
 * simply returns default(T).
 */
namespace Game
{
	/// <summary>
	/// Plain container with no methods of its own. It holds 59 public holder fields, and callers
	/// reach each slot directly by field name. The fields are public and not readonly, so assigning
	/// a new holder to a field replaces the old one and drops any value it held.
	/// </summary>
	public class GameNetworkReconnectData
	{
		/// <summary>
		/// Single-value slot with no constraint on T. It holds at most one value at a time, and the
		/// most recent Set replaces whatever was there before.
		/// </summary>
		public class ReconnectData<T>
		{
			/// <summary>
			/// Starts as default(T) because the constructor assigns nothing: null for reference
			/// types, zero or empty for value types.
			/// </summary>
			private T _reconnectData;

			/// <summary>
			/// Parameterless constructor with an empty body. The outer class's field initializers
			/// need this constructor to create each slot.
			/// </summary>
			public ReconnectData()
			{
			}

			/// <summary>
			/// Overwrites any earlier value without checking it. Passing null for a reference type
			/// T is allowed, and it leaves the slot in the same state as Clear, so Exist then
			/// returns false. When T is a reference type, the slot keeps the caller's own instance
			/// rather than a copy, so later changes to that object show through Get.
			/// </summary>
			public void Set(T connectData)
			{
				this._reconnectData = connectData;
			}

			/// <summary>
			/// Returns the current value without removing it, so repeated calls give the same value
			/// until the next Set or Clear. On a slot that was never set, or was cleared, it
			/// returns default(T). For reference types that is null, so callers check Exist first
			/// if they need a real request.
			/// </summary>
			public T Get()
			{
				return this._reconnectData;
			}

			/// <summary>
			/// Puts the slot back to its initial default(T) state, which for reference types makes
			/// Exist return false. Clearing a slot that is already empty changes nothing.
			/// </summary>
			public void Clear()
			{
				this._reconnectData = default(T);
			}

			/// <summary>
			/// The cast to object lets T, which has no constraint, be compared with null. For a
			/// reference type T this is an ordinary null test. For a Nullable&lt;T&gt; whose value
			/// is empty, boxing gives null, so the result is false. For a non-nullable value type
			/// T, boxing always produces an object, so the result is true even right after Clear.
			/// For example, with T as int, Clear stores 0, which boxes to a non-null object, and
			/// Exist returns true.
			/// </summary>
			public bool Exist()
			{
				return (object)this._reconnectData != null;
			}
		}

		/// <summary>
		/// Every field below follows one pattern: the field name is the request type name with a
		/// leading underscore and a lowercase first letter. This field, for example, is a slot for
		/// Network.NetworkCommand.RequestUserPartyListUpdate. To add a slot for another request
		/// type, declare one more field in the same form.
		/// </summary>
		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserPartyListUpdate> _requestUserPartyListUpdate = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserPartyListUpdate>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserProfileCharaUpdate> _requestUserProfileCharaUpdate = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserProfileCharaUpdate>();

		/// <summary>
		/// Dungeon start and dungeon hierarchy requests use separate slots. Storing a start request
		/// does not clear a hierarchy request left from earlier; each slot must be cleared by
		/// itself.
		/// </summary>
		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserDungeonStart> _requestUserDungeonStart = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserDungeonStart>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserDungeonHierarchy> _requestUserDungeonHierarchy = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserDungeonHierarchy>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserSystemBirth> _requestUserSystemBirth = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserSystemBirth>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserSystemDevice> _requestUserSystemDevice = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserSystemDevice>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserInfoUpdate> _requestUserInfoUpdate = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserInfoUpdate>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserProfileSolcheUpdate> _requestUserProfileSolcheUpdate = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserProfileSolcheUpdate>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserDungeonList> _requestUserDungeonList = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserDungeonList>();

		/// <summary>
		/// The follow add and follow delete requests have independent slots, so both can hold a
		/// value at the same time. Nothing in this class lets one replace the other.
		/// </summary>
		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserFollowAdd> _requestUserFollowAdd = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserFollowAdd>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserFollowDelete> _requestUserFollowDelete = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserFollowDelete>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserPlayer> _requestUserPlayer = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserPlayer>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserCharaSale> _requestUserCharaSale = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserCharaSale>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserCharaLock> _requestUserCharaLock = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserCharaLock>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserEquipmentLock> _requestUserEquipmentLock = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserEquipmentLock>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserFollowerList> _requestUserFollowerList = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserFollowerList>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserIngredientHarvestReward> _requestUserIngredientHarvestReward = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserIngredientHarvestReward>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserTutorialProgressUpdate> _requestUserTutorialProgressUpdate = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserTutorialProgressUpdate>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserMyshareFoodReward> _requestUserMyshareFoodReward = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserMyshareFoodReward>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserAreaPrologueUpdate> _requestUserAreaPrologueUpdate = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserAreaPrologueUpdate>();

		/// <summary>
		/// The gem and ticket gacha tries are kept in two distinct slots. A stored gem try and a
		/// stored ticket try can therefore both exist at once, and Exist on one says nothing about
		/// the other.
		/// </summary>
		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserGachaGemTry> _requestUserGachaGemTry = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserGachaGemTry>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserGachaTicketTry> _requestUserGachaTicketTry = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserGachaTicketTry>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserIngredientSale> _requestUserIngredientSale = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserIngredientSale>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserRestaurantAutoskillUpdate> _requestUserRestaurantAutoskillUpdate = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserRestaurantAutoskillUpdate>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserRestaurantPermitfoodEat> _requestUserRestaurantPermitfoodEat = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserRestaurantPermitfoodEat>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserMyshareFoodList> _requestUserMyshareFoodList = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserMyshareFoodList>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserRestaurantFoodEat> _requestUserRestaurantFoodEat = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserRestaurantFoodEat>();

		/// <summary>
		/// The dungeon exit slot is separate from the dungeon start, hierarchy, list and play
		/// slots, so checking or clearing it affects only exit requests.
		/// </summary>
		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserDungeonExit> _requestUserDungeonExit = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserDungeonExit>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserHelperList> _requestUserHelperList = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserHelperList>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserShareFoodEat> _requestUserShareFoodEat = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserShareFoodEat>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestInfoList> _requestInfoList = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestInfoList>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestInfoDetail> _requestInfoDetail = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestInfoDetail>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserFollowLocationRegist> _requestUserFollowLocationRegist = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserFollowLocationRegist>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserFollowLocationSearch> _requestUserFollowLocationSearch = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserFollowLocationSearch>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserCharaListDetail> _requestUserCharaListDetail = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserCharaListDetail>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserEquipmentListDetail> _requestUserEquipmentListDetail = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserEquipmentListDetail>();

		/// <summary>
		/// These are the first of eight present-box slots, running from Gold through FoodEat, one
		/// per request type. They are independent of each other, so storing a Gold request leaves
		/// the Gem, Goods and other present-box slots as they were.
		/// </summary>
		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserPresentBoxGold> _requestUserPresentBoxGold = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserPresentBoxGold>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserPresentBoxGem> _requestUserPresentBoxGem = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserPresentBoxGem>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserPresentBoxGoods> _requestUserPresentBoxGoods = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserPresentBoxGoods>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserPresentBoxChara> _requestUserPresentBoxChara = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserPresentBoxChara>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserPresentBoxEquipment> _requestUserPresentBoxEquipment = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserPresentBoxEquipment>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserPresentBoxIngredient> _requestUserPresentBoxIngredient = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserPresentBoxIngredient>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserPresentBoxCookware> _requestUserPresentBoxCookware = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserPresentBoxCookware>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserPresentBoxFoodEat> _requestUserPresentBoxFoodEat = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserPresentBoxFoodEat>();

		/// <summary>
		/// One slot for coin creation, followed by two slots named for iOS and Android updates.
		/// Nothing here links them, so both platform update slots can hold values at the same time.
		/// </summary>
		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestCoinCreate> _requestCoinCreate = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestCoinCreate>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestCoinUpdateIos> _requestCoinUpdateIos = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestCoinUpdateIos>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestCoinUpdateAndroid> _requestCoinUpdateAndroid = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestCoinUpdateAndroid>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserPremiumPointExchange> _requestUserPremiumPointExchange = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserPremiumPointExchange>();

		/// <summary>
		/// The system get slot is distinct from the system birth and system device slots declared
		/// earlier. Each keeps only its own request type.
		/// </summary>
		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserSystemGet> _requestUserSystemGet = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserSystemGet>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserTutorialEndflagUpdate> _requestUserTutorialEndflagUpdate = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserTutorialEndflagUpdate>();

		/// <summary>
		/// Reward and cancel requests of the same family still get separate slots, so a stored
		/// reward request is not cleared by storing a cancel request.
		/// </summary>
		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserSolcheRequestReward> _requestUserSolcheRequestReward = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserSolcheRequestReward>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserSolcheRequestCancel> _requestUserSolcheRequestCancel = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserSolcheRequestCancel>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserGoodsExchange> _requestUserGoodsExchange = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserGoodsExchange>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserDungeonPlay> _requestUserDungeonPlay = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserDungeonPlay>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserRankingNormal> _requestUserRankingNormal = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserRankingNormal>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserEventList> _requestUserEventList = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserEventList>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserRankingEvent> _requestUserRankingEvent = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserRankingEvent>();

		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestServiceInfo> _requestServiceInfo = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestServiceInfo>();

		/// <summary>
		/// This is the last of the 59 slots. Like every other slot, it is created by its
		/// initializer when the outer object is constructed, and it starts out holding default(T).
		/// </summary>
		public GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserOncedayDungeonUnlock> _requestUserOncedayDungeonUnlock = new GameNetworkReconnectData.ReconnectData<Network.NetworkCommand.RequestUserOncedayDungeonUnlock>();
	}
}
