/*
 * Defines the message shapes a client exchanges with a server. A NetworkCommand container holds
 * string constants, a small result-status enum, and many nested [Serializable] classes made only
 * of public fields, mostly paired as RequestX and ResponseX. Request objects are filled by callers
 * and serialized; response objects are filled from server data, so renaming or retyping a field
 * changes what is read or written. Only RequestResult, ResponseResult, RequestSessionGateway and
 * RequestSessionUpdate contain logic, and only ResponseResult reads from an HttpConnection. Nested
 * classes refer to one another through arrays and single fields, forming trees such as party sets
 * that hold characters that hold equipment IDs.
 */
using System;
using Network;
namespace Network
{
	/// <summary>
	/// NetworkCommand has no instance members of its own. It acts as a container, so every nested
	/// type is named NetworkCommand.Name, as the fields below do even inside sibling classes.
	/// </summary>
	public class NetworkCommand
	{
		/// <summary>
		/// Each of the seven constants, L0001 through L0007, holds its own name as its value.
		/// Because they are const, their values are compiled into any code that reads them, so a
		/// change needs that code rebuilt.
		/// </summary>
		public const string L0001 = "L0001";

		public const string L0002 = "L0002";

		public const string L0003 = "L0003";

		public const string L0004 = "L0004";

		public const string L0005 = "L0005";

		public const string L0006 = "L0006";

		public const string L0007 = "L0007";

		/// <summary>
		/// Holds one string errorCode. It has no constructor, so a new instance leaves errorCode
		/// null until it is set or deserialized.
		/// </summary>
		[Serializable]
		public class ServerError
		{
			public string errorCode;
		}

		/// <summary>
		/// None is 0, the enum's default, so an unset RequestError field reads as None.
		/// RequestResult treats None as the only value that means success.
		/// </summary>
		public enum RequestError
		{
			None,
			Error,
			ArgumentMismatch
		}

		/// <summary>
		/// Keeps success and errorCode consistent through three constructors. After construction
		/// both are plain public fields, so later writes are not checked against each other.
		/// </summary>
		[Serializable]
		public class RequestResult
		{
			/// <summary>
			/// This is the only constructor that leaves success false while errorCode is None.
			/// </summary>
			public RequestResult()
			{
				this.success = false;
				this.errorCode = NetworkCommand.RequestError.None;
			}

			/// <summary>
			/// For example, new RequestResult(true) gives success true and None, and new
			/// RequestResult(false) gives success false and Error. This constructor never produces
			/// ArgumentMismatch.
			/// </summary>
			public RequestResult(bool success)
			{
				this.success = success;
				this.errorCode = ((!success) ? NetworkCommand.RequestError.Error : NetworkCommand.RequestError.None);
			}

			public RequestResult(NetworkCommand.RequestError errorCode)
			{
				// Success is derived from the code: ArgumentMismatch or Error gives success false,
				// and None gives true.
				this.success = (errorCode == NetworkCommand.RequestError.None);
				this.errorCode = errorCode;
			}

			public bool success;

			public NetworkCommand.RequestError errorCode;
		}

		/// <summary>
		/// Carries the HTTP status and a header time alongside success and errorCode strings. The
		/// status stays as text and is converted only when getStatusCode is called.
		/// </summary>
		[Serializable]
		public class ResponseResult
		{
			/// <summary>
			/// Empty strings, not null, make getStatusCode return 0 without reaching int.Parse.
			/// dateTime becomes default(DateTime), the minimum DateTime value.
			/// </summary>
			public ResponseResult()
			{
				this.success = false;
				this.statusCode = string.Empty;
				this.errorCode = string.Empty;
				this.dateTime = default(DateTime);
			}

			/// <summary>
			/// Reads the status string and header time from http once, at construction. success
			/// stays false and errorCode stays empty whatever the status is, even 200, so setting
			/// them is left to the caller.
			/// </summary>
			public ResponseResult(HttpConnection http)
			{
				this.success = false;
				this.statusCode = http.GetStatusCode();
				this.errorCode = string.Empty;
				this.dateTime = http.GetHeaderDateTime();
			}

			/// <summary>
			/// Only the exact empty string maps to 0; anything else goes to int.Parse. "404"
			/// becomes 404, text like "abc" throws FormatException, and null throws
			/// ArgumentNullException because null is not equal to string.Empty. Digits beyond int
			/// range throw OverflowException.
			/// </summary>
			public int getStatusCode()
			{
				if (this.statusCode == string.Empty)
				{
					return 0;
				}
				return int.Parse(this.statusCode);
			}

			public bool success;

			public string statusCode;

			public string errorCode;

			public DateTime dateTime;
		}

		/// <summary>
		/// The service and asset messages from here through ResponseAssetVersion carry only
		/// strings, except the int type in ResponseServiceMaintenance.
		/// </summary>
		[Serializable]
		public class RequestServiceInfo
		{
			public string clientVesion;
		}

		[Serializable]
		public class ResponseServiceInfo
		{
			public string hostAppServer;

			public string hostWebServer;
		}

		[Serializable]
		public class ResponseServiceVersion
		{
			public string serviceVersion;
		}

		/// <summary>
		/// type is a plain int, and no enum in this file interprets it. The begin and end times
		/// arrive as unparsed strings.
		/// </summary>
		[Serializable]
		public class ResponseServiceMaintenance
		{
			public int type;

			public string beginDateTime;

			public string endDateTime;
		}

		[Serializable]
		public class ResponseAssetVersion
		{
			public string assetVersion;
		}

		/// <summary>
		/// Returns a nativeToken string of the same name as the one RequestSessionGateway's
		/// two-argument constructor takes.
		/// </summary>
		[Serializable]
		public class ResponseSessionCreate
		{
			public string nativeToken;
		}

		/// <summary>
		/// Both constructors call Clear first. Unless a field is changed afterwards, deviceType is
		/// 2 and the strings are empty or exactly what the caller passed.
		/// </summary>
		[Serializable]
		public class RequestSessionGateway
		{
			public RequestSessionGateway()
			{
				this.Clear();
			}

			/// <summary>
			/// Clear has to run before the assignments. Run after them, it would overwrite the
			/// given token and UUID with empty strings. Null arguments are stored as null.
			/// </summary>
			public RequestSessionGateway(string nativeToken, string UUID)
			{
				this.Clear();
				this.nativeToken = nativeToken;
				this.UUID = UUID;
			}

			/// <summary>
			/// Private and called only from the constructors. It resets all three fields together.
			/// </summary>
			private void Clear()
			{
				this.deviceType = 2;
				this.nativeToken = string.Empty;
				this.UUID = string.Empty;
			}

			public int deviceType;

			public string nativeToken;

			public string UUID;
		}

		/// <summary>
		/// nativeSessionId has the same name and type as the only field RequestSessionUpdate sends.
		/// </summary>
		[Serializable]
		public class ResponseSessionGateway
		{
			public string nativeSessionId;

			public string ssKey;
		}

		[Serializable]
		public class RequestSessionUpdate
		{
			/// <summary>
			/// If the argument is left out, the field holds an empty string rather than null.
			/// </summary>
			public RequestSessionUpdate(string nativeSessionId = "")
			{
				this.nativeSessionId = nativeSessionId;
			}

			public string nativeSessionId;
		}

		/// <summary>
		/// count and startIndex are ints. ResponseInfoList returns int fields with the same name,
		/// startIndex, plus itemsPerPage.
		/// </summary>
		[Serializable]
		public class RequestInfoList
		{
			public int count;

			public int startIndex;
		}

		/// <summary>
		/// Has the same fields as ResponseInfoDetail except infoBody, so a list entry has no body
		/// text. RequestInfoDetail takes the same int infoId.
		/// </summary>
		[Serializable]
		public class ResponseInfoListEntry
		{
			public int infoId;

			public int gameId;

			public string gameName;

			public string gameShortName;

			public string gameSmallIconUrl;

			public int infoCategoryId;

			public string infoCategoryName;

			public string infoTitle;

			/// <summary>
			/// startAt, endAt and createAt are strings. Nothing here parses them, so their format
			/// is whatever is received.
			/// </summary>
			public string startAt;

			public string endAt;

			public string createAt;
		}

		[Serializable]
		public class ResponseInfoList
		{
			public NetworkCommand.ResponseInfoListEntry[] entry;

			public int startIndex;

			public int itemsPerPage;

			/// <summary>
			/// totalResults is a string here but an int in ResponseCoinCesalimit, so code that
			/// handles both must convert this one.
			/// </summary>
			public string totalResults;
		}

		[Serializable]
		public class RequestInfoDetail
		{
			public int infoId;
		}

		[Serializable]
		public class ResponseInfoDetail
		{
			public int infoId;

			public int gameId;

			public string gameName;

			public string gameShortName;

			public string gameSmallIconUrl;

			public int infoCategoryId;

			public string infoCategoryName;

			public string infoTitle;

			public string infoBody;

			public string startAt;

			public string endAt;

			public string createAt;
		}

		/// <summary>
		/// Coin amounts are long, as in ResponseCoinSummary, so balances above int.MaxValue
		/// (2147483647) still fit.
		/// </summary>
		[Serializable]
		public class ResponseCoinGet
		{
			public long hasCoins;

			public string unitOfCoin;
		}

		/// <summary>
		/// Three separate longs. No field here is computed from the others, so any relation between
		/// hasCoins and the paid and free amounts is not enforced on the client.
		/// </summary>
		[Serializable]
		public class ResponseCoinSummary
		{
			public long hasCoins;

			public long hasPaidCoins;

			public long hasFreeCoins;
		}

		/// <summary>
		/// Each entry pairs an int limit with an int age. The ResponseCoinCesalimit wrapper adds
		/// startIndex, itemsPerPage and totalResults around the entry array.
		/// </summary>
		[Serializable]
		public class ResponseCoinCesalimitEntry
		{
			public int limit;

			public int age;
		}

		[Serializable]
		public class ResponseCoinCesalimit
		{
			public NetworkCommand.ResponseCoinCesalimitEntry[] entry;

			public int startIndex;

			public int itemsPerPage;

			public int totalResults;
		}

		/// <summary>
		/// chargeProductID is uint, while ResponseCoinCreate returns an int bridgeTransId.
		/// </summary>
		[Serializable]
		public class RequestCoinCreate
		{
			public uint chargeProductID;
		}

		[Serializable]
		public class ResponseCoinCreate
		{
			public int bridgeTransId;
		}

		/// <summary>
		/// Has a bridgeTransId of the same name and int type as ResponseCoinCreate's, plus two
		/// receipt strings. RequestCoinUpdateAndroid has the same id field with purchaseData and
		/// dataSignature instead.
		/// </summary>
		[Serializable]
		public class RequestCoinUpdateIos
		{
			public int bridgeTransId;

			public string receiptData;

			public string receiptTransactionId;
		}

		/// <summary>
		/// receiptStatus and commitStatus are raw ints, and no enum in this file maps them.
		/// </summary>
		[Serializable]
		public class ResponseCoinUpdateIos
		{
			public int receiptStatus;

			public string reciptProductId;

			public int commitStatus;
		}

		[Serializable]
		public class RequestCoinUpdateAndroid
		{
			public int bridgeTransId;

			public string purchaseData;

			public string dataSignature;
		}

		/// <summary>
		/// Four independent bool flags, all false on a new instance, so the caller sets each one
		/// wanted.
		/// </summary>
		[Serializable]
		public class RequestUserSystemGet
		{
			public bool getDeviceDataFlag;

			public bool getMoneyDataFlag;

			public bool getAgeDataFlag;

			public bool getUserIDFlag;
		}

		/// <summary>
		/// userID is uint here, while playerID fields elsewhere, such as in ResponseUserInfo, are
		/// ulong. They are separate fields of different widths.
		/// </summary>
		[Serializable]
		public class ResponseUserSystemGet
		{
			public string birthYearMonth;

			public int cesaLimitAge;

			public long chargeMoneyThisMonth;

			public string iosDeviceToken;

			public string androidRegistrationId;

			public uint userID;

			public string nativeTagName;
		}

		[Serializable]
		public class RequestUserSystemBirth
		{
			public string birthYearMonth;
		}

		[Serializable]
		public class RequestUserSystemDevice
		{
			public string deviceToken;
		}

		/// <summary>
		/// The first fourteen fields match ResponseUserGachaListGachaData field for field. The user
		/// variant adds stopper, daily-limited and bonus-point fields, and the two are separate
		/// types.
		/// </summary>
		[Serializable]
		public class ResponseTableGachaListGachaData
		{
			public uint gachaID;

			public string gachaName;

			public int gachaType;

			public string endTime;

			public uint goodsID;

			public uint[] bannerCharaIDs;

			public int displayPriority;

			/// <summary>
			/// Prices come as normal and sale pairs for single, multi and paid-limited plays.
			/// Nothing here chooses between them, and discountEndTime is an unparsed string.
			/// </summary>
			public int singleNormalPrice;

			public int multiNormalPrice;

			public int paidLimitedNormalPrice;

			public int singleSalePrice;

			public int multiSalePrice;

			public int paidLimitedSalePrice;

			public string discountEndTime;
		}

		[Serializable]
		public class ResponseTableGachaList
		{
			public NetworkCommand.ResponseTableGachaListGachaData[] gachaDatas;
		}

		[Serializable]
		public class ResponseTableLuckyBonus
		{
			public int luckyBonusID;
		}

		/// <summary>
		/// playerID and informationID are ulong. Storing them in an int or uint drops any value
		/// above 4294967295.
		/// </summary>
		[Serializable]
		public class ResponseUserInfo
		{
			public ulong playerID;

			public string playerName;

			public ulong informationID;
		}

		[Serializable]
		public class RequestUserInfoUpdate
		{
			public string playerName;
		}

		/// <summary>
		/// gold and premiumPoint are int, and lastUseTime is a string rather than a DateTime.
		/// </summary>
		[Serializable]
		public class ResponseUserAccount
		{
			public int gold;

			public int premiumPoint;

			public string lastUseTime;
		}

		/// <summary>
		/// ResponseUserPartyList nests three levels: party sets hold character entries, and each
		/// entry holds a uint array of equipment IDs.
		/// </summary>
		[Serializable]
		public class ResponseUserPartyListPartyCharaData
		{
			public uint MCharaID;

			public uint[] MEquipmentIDs;
		}

		[Serializable]
		public class ResponseUserPartyListPartySetData
		{
			public NetworkCommand.ResponseUserPartyListPartyCharaData[] partyCharaDatas;
		}

		[Serializable]
		public class ResponseUserPartyList
		{
			public NetworkCommand.ResponseUserPartyListPartySetData[] partySetDatas;
		}

		/// <summary>
		/// The update request mirrors the response tree with separate but identically shaped
		/// classes, so response data must be copied field by field before it can be sent back.
		/// </summary>
		[Serializable]
		public class RequestUserPartyListUpdatePartyCharaData
		{
			public uint MCharaID;

			public uint[] MEquipmentIDs;
		}

		[Serializable]
		public class RequestUserPartyListUpdatePartySetData
		{
			public NetworkCommand.RequestUserPartyListUpdatePartyCharaData[] partyCharaDatas;
		}

		[Serializable]
		public class RequestUserPartyListUpdate
		{
			public NetworkCommand.RequestUserPartyListUpdatePartySetData[] partySetDatas;
		}

		/// <summary>
		/// equipmentIDs here and MEquipmentIDs in RequestUserProfileCharaUpdate are both uint
		/// arrays but have different field names, so their serialized names differ.
		/// </summary>
		[Serializable]
		public class ResponseUserProfile
		{
			public int solcheType;

			public bool solcheTutorialChangedFlag;

			public bool solcheFirstChangedFlag;

			public uint MCharaID;

			public uint[] equipmentIDs;

			public int challengeDungeonReachingFloor;

			public int challengeDungeon2ReachingFloor;

			public bool paidLimitedTodayPlayFlag;

			public bool onceDayDungeonPlayFlag;
		}

		[Serializable]
		public class RequestUserProfileCharaUpdate
		{
			public uint MCharaID;

			public uint[] MEquipmentIDs;
		}

		[Serializable]
		public class RequestUserProfileSolcheUpdate
		{
			public int solcheType;
		}

		/// <summary>
		/// Sends a ulong playerID with realFriendFlag. ResponseUserFollowAdd returns a reward goods
		/// ID, a count and three bools.
		/// </summary>
		[Serializable]
		public class RequestUserFollowAdd
		{
			public ulong playerID;

			public bool realFriendFlag;
		}

		[Serializable]
		public class ResponseUserFollowAdd
		{
			public uint rewardGoodsID;

			public int rewardNum;

			public bool registered;

			public bool rewardLimitReaching;

			public bool rewardLimitMax;
		}

		[Serializable]
		public class RequestUserFollowDelete
		{
			public ulong playerID;
		}

		/// <summary>
		/// Matches ResponseUserFollowerListUserData except that this follow-list entry adds
		/// realFriendFlag. Dates here are unparsed strings.
		/// </summary>
		[Serializable]
		public class ResponseUserFollowListUserData
		{
			public ulong playerID;

			public string playerName;

			public bool realFriendFlag;

			public int solcheType;

			public string registDate;

			public string lastLoginTime;

			public uint charaID;

			public int charaLevel;
		}

		[Serializable]
		public class ResponseUserFollowList
		{
			public NetworkCommand.ResponseUserFollowListUserData[] userDatas;
		}

		/// <summary>
		/// latitude and longitude are float, which keeps about seven significant digits, so
		/// 123.456789 survives only as about 123.4568. The search request has the same two fields
		/// in a separate type.
		/// </summary>
		[Serializable]
		public class RequestUserFollowLocationRegist
		{
			public float latitude;

			public float longitude;
		}

		[Serializable]
		public class RequestUserFollowLocationSearch
		{
			public float latitude;

			public float longitude;
		}

		/// <summary>
		/// Uses name and level where the other user entries use playerName and charaLevel, so code
		/// that reads those entries by field name cannot read this one unchanged.
		/// </summary>
		[Serializable]
		public class ResponseUserFollowLocationSearchUserData
		{
			public ulong playerID;

			public string name;

			public int solcheType;

			public uint charaID;

			public int level;
		}

		[Serializable]
		public class ResponseUserFollowLocationSearch
		{
			public NetworkCommand.ResponseUserFollowLocationSearchUserData[] userDatas;
		}

		[Serializable]
		public class ResponseUserFollower
		{
			public int followerNum;
		}

		/// <summary>
		/// Pages with count and startIndex like RequestInfoList, but ResponseUserFollowerList
		/// returns only the array, with no paging fields.
		/// </summary>
		[Serializable]
		public class RequestUserFollowerList
		{
			public int count;

			public int startIndex;
		}

		[Serializable]
		public class ResponseUserFollowerListUserData
		{
			public ulong playerID;

			public string playerName;

			public int solcheType;

			public string registDate;

			public string lastLoginTime;

			public uint charaID;

			public int charaLevel;
		}

		[Serializable]
		public class ResponseUserFollowerList
		{
			public NetworkCommand.ResponseUserFollowerListUserData[] userDatas;
		}

		[Serializable]
		public class RequestUserHelperList
		{
			public bool tutorialFlag;
		}

		[Serializable]
		public class ResponseUserHelperListEquipmentData
		{
			public uint equipmentID;

			public int correctionValue;
		}

		[Serializable]
		public class ResponseUserHelperListAutoSkillData
		{
			public uint autoSkillID;

			public int level;
		}

		/// <summary>
		/// Gives each helper's character state, with equipment and auto-skill arrays.
		/// ResponseUserPlayerCharaData has the same character fields but lacks helperPlayerID,
		/// name, NPCFlag, groupFlag, restaurantRank, lastLoginTime and solcheType.
		/// </summary>
		[Serializable]
		public class ResponseUserHelperListHelperData
		{
			public ulong helperPlayerID;

			public string name;

			public uint charaID;

			public int level;

			public NetworkCommand.ResponseUserHelperListEquipmentData[] equipmentDatas;

			public NetworkCommand.ResponseUserHelperListAutoSkillData[] autoSkillDatas;

			public int meat;

			public int fish;

			public int vegetable;

			public int[] cookParameters;

			public int cookingCount;

			public bool NPCFlag;

			public bool groupFlag;

			/// <summary>
			/// restaurantRank is uint here and in ResponseUserPlayer, but int in
			/// ResponseUserRestaurant and ResponseUserRestaurantFoodEat.
			/// </summary>
			public uint restaurantRank;

			public string lastLoginTime;

			public int solcheType;
		}

		[Serializable]
		public class ResponseUserHelperList
		{
			public NetworkCommand.ResponseUserHelperListHelperData[] helperDatas;
		}

		/// <summary>
		/// Each area entry carries five independent bools. RequestUserAreaPrologueUpdate sends an
		/// areaID with a prologueFlag.
		/// </summary>
		[Serializable]
		public class ResponseUserAreaListAreaData
		{
			public uint areaID;

			public bool newMark;

			public bool clearFlag;

			public bool masterFlag;

			public bool prologueFlag;

			public bool epilogueFlag;
		}

		[Serializable]
		public class ResponseUserAreaList
		{
			public NetworkCommand.ResponseUserAreaListAreaData[] areaDatas;
		}

		[Serializable]
		public class RequestUserAreaPrologueUpdate
		{
			public uint areaID;

			public bool prologueFlag;
		}

		[Serializable]
		public class RequestUserDungeonList
		{
			public uint areaID;
		}

		/// <summary>
		/// Mission entries hold only clearFlag and no ID, so only their position in missionDatas
		/// tells them apart. The same holds for the exit request and exit response mission arrays.
		/// </summary>
		[Serializable]
		public class ResponseUserDungeonListMissionData
		{
			public bool clearFlag;
		}

		[Serializable]
		public class ResponseUserDungeonListDungeonData
		{
			public uint dungeonID;

			public bool newMark;

			public bool clearFlag;

			public NetworkCommand.ResponseUserDungeonListMissionData[] missionDatas;
		}

		[Serializable]
		public class ResponseUserDungeonList
		{
			public NetworkCommand.ResponseUserDungeonListDungeonData[] dungeonDatas;
		}

		/// <summary>
		/// Wraps a single ulong. RequestUserDungeonStart holds it as one object, not an array.
		/// </summary>
		[Serializable]
		public class RequestUserDungeonStartHelperData
		{
			public ulong helperPlayerID;
		}

		/// <summary>
		/// selectPartySetNumber is an int, and useGoodsIDs is a uint array of goods to use.
		/// </summary>
		[Serializable]
		public class RequestUserDungeonStart
		{
			public uint areaID;

			public uint dungeonID;

			public int selectPartySetNumber;

			public NetworkCommand.RequestUserDungeonStartHelperData selectHelperData;

			public uint[] useGoodsIDs;
		}

		[Serializable]
		public class RequestUserDungeonExitCookwareData
		{
			public uint cookwareID;

			public int num;
		}

		[Serializable]
		public class RequestUserDungeonExitEquipmentData
		{
			public uint equipmentID;

			public int value;
		}

		/// <summary>
		/// Ingredient counts are split into normal and special, a split used throughout for
		/// ingredients.
		/// </summary>
		[Serializable]
		public class RequestUserDungeonExitIngredientData
		{
			public uint ingredientID;

			public int normalNum;

			public int specialNum;
		}

		[Serializable]
		public class RequestUserDungeonExitRewardData
		{
			public int killMonsterNum;

			public int gold;

			public NetworkCommand.RequestUserDungeonExitIngredientData[] ingredientDatas;

			public NetworkCommand.RequestUserDungeonExitEquipmentData[] equipmentDatas;

			public NetworkCommand.RequestUserDungeonExitCookwareData[] cookwareDatas;
		}

		[Serializable]
		public class RequestUserDungeonExitMissionData
		{
			public bool clearFlag;
		}

		/// <summary>
		/// This three-field shape (int slotNumber, uint solcheRequestID, long count) recurs as
		/// separate classes in the dungeon exit, restaurant food eat, permit food eat, my-share
		/// reward and share food eat requests. ResponseUserSolcheRequestList entries add a
		/// rewardID.
		/// </summary>
		[Serializable]
		public class RequestUserDungeonExitSolcheRequestData
		{
			public int slotNumber;

			public uint solcheRequestID;

			public long count;
		}

		[Serializable]
		public class RequestUserDungeonExitUseItem
		{
			public uint itemID;

			public int useItemCount;
		}

		[Serializable]
		public class RequestUserDungeonExitUseSkill
		{
			public uint skillID;

			public int useSkillCount;
		}

		[Serializable]
		public class RequestUserDungeonExitKillMonster
		{
			public uint monsterID;

			public int killMonsterCount;
		}

		/// <summary>
		/// Three arrays of id-and-count pairs plus int tallies. Totals such as totalDamage must
		/// stay within int.MaxValue (2147483647).
		/// </summary>
		[Serializable]
		public class RequestUserDungeonExitEventCounterData
		{
			public NetworkCommand.RequestUserDungeonExitKillMonster[] killMonsters;

			public NetworkCommand.RequestUserDungeonExitUseSkill[] useSkills;

			public NetworkCommand.RequestUserDungeonExitUseItem[] useItems;

			public int oneAttackKillMonsterCount;

			public int killFloorAllMonsterCount;

			public int panelOpenCount;

			public int getFloorCompeteBonusCount;

			public int getTacticalBonusCount;

			public int downStairNobodyFloorCount;

			public int attackDamage;

			public int totalDamage;

			public int getSoulNum;

			public int partyCharaNum;

			public int partyEquipmentCategory;

			public int partyCharaRarityMax;

			public int retryNum;
		}

		/// <summary>
		/// dungeonClear and dungeonReturn are independent bools. rewardData and eventCounterData
		/// are single nested objects, and the mission and solche data are arrays.
		/// </summary>
		[Serializable]
		public class RequestUserDungeonExit
		{
			public bool dungeonClear;

			public bool dungeonReturn;

			public int floorNum;

			public NetworkCommand.RequestUserDungeonExitRewardData rewardData;

			public NetworkCommand.RequestUserDungeonExitMissionData[] missionDatas;

			public NetworkCommand.RequestUserDungeonExitSolcheRequestData[] solcheRequestDatas;

			public NetworkCommand.RequestUserDungeonExitEventCounterData eventCounterData;
		}

		[Serializable]
		public class ResponseUserDungeonExitMissionData
		{
			public bool clearFlag;
		}

		[Serializable]
		public class ResponseUserDungeonExitIngredientData
		{
			public uint ingredientID;

			public int normalNum;

			public int specialNum;
		}

		/// <summary>
		/// Adds MEquipmentID to the fields of the request's equipment entry, which carries only
		/// equipmentID and value.
		/// </summary>
		[Serializable]
		public class ResponseUserDungeonExitEquipmentData
		{
			public uint equipmentID;

			public uint MEquipmentID;

			public int value;
		}

		[Serializable]
		public class ResponseUserDungeonExitCookwareData
		{
			public uint cookwareID;

			public int num;
		}

		[Serializable]
		public class ResponseUserDungeonExitEventData
		{
			public uint eventID;

			public int getPoint;

			public int totalPoint;
		}

		/// <summary>
		/// gold and killMonsterNumConvertGold are separate ints, and no field here sums them.
		/// lastUseTimeEscapeRing is a string.
		/// </summary>
		[Serializable]
		public class ResponseUserDungeonExit
		{
			public bool areaEpilogueFlag;

			public bool firstClearFlag;

			public bool firstAreaMasterFlag;

			public int gold;

			public int killMonsterNumConvertGold;

			public string lastUseTimeEscapeRing;

			public NetworkCommand.ResponseUserDungeonExitMissionData[] missionDatas;

			public NetworkCommand.ResponseUserDungeonExitIngredientData[] ingredientDatas;

			public NetworkCommand.ResponseUserDungeonExitEquipmentData[] equipmentDatas;

			public NetworkCommand.ResponseUserDungeonExitCookwareData[] cookwareDatas;

			public NetworkCommand.ResponseUserDungeonExitEventData[] eventDatas;
		}

		/// <summary>
		/// Two ints, revivalDragNum and retryNum. The same retryNum name appears in the exit event
		/// counter and in the play floor data.
		/// </summary>
		[Serializable]
		public class ResponseUserDungeonRetry
		{
			public int revivalDragNum;

			public int retryNum;
		}

		/// <summary>
		/// Identifies a hierarchy by three uint IDs. The response is a floorDatas array.
		/// </summary>
		[Serializable]
		public class RequestUserDungeonHierarchy
		{
			public uint areaID;

			public uint dungeonID;

			public uint hierarchyID;
		}

		[Serializable]
		public class ResponseUserDungeonHierarchyMonster
		{
			public uint monsterID;

			public int level;

			public uint dropIngredientID;

			public bool specialIngredientFlag;

			public uint dropRewardID;
		}

		[Serializable]
		public class ResponseUserDungeonHierarchyItem
		{
			public uint itemID;
		}

		[Serializable]
		public class ResponseUserDungeonHierarchyIngredient
		{
			public uint ingredientID;

			public bool specialIngredientFlag;
		}

		[Serializable]
		public class ResponseUserDungeonHierarchyCookware
		{
			public uint cookwareID;
		}

		[Serializable]
		public class ResponseUserDungeonHierarchyGold
		{
			public int price;
		}

		[Serializable]
		public class ResponseUserDungeonHierarchyEquipment
		{
			public uint equipmentID;

			public int correctionValue;
		}

		[Serializable]
		public class ResponseUserDungeonHierarchyFloorMoveObject
		{
			public int floorMoveObjectType;
		}

		/// <summary>
		/// bossMonster reuses the monster type as a single object, so a boss has the same fields as
		/// the entries in monsters. Every other floor content is an array.
		/// </summary>
		[Serializable]
		public class ResponseUserDungeonHierarchyFloorData
		{
			public uint floorID;

			public int floorType;

			public uint fixedBlockPlaceID;

			public NetworkCommand.ResponseUserDungeonHierarchyMonster[] monsters;

			public NetworkCommand.ResponseUserDungeonHierarchyMonster bossMonster;

			public NetworkCommand.ResponseUserDungeonHierarchyItem[] items;

			public NetworkCommand.ResponseUserDungeonHierarchyIngredient[] ingredients;

			public NetworkCommand.ResponseUserDungeonHierarchyCookware[] cookwares;

			public NetworkCommand.ResponseUserDungeonHierarchyGold[] golds;

			public NetworkCommand.ResponseUserDungeonHierarchyEquipment[] equipments;

			public NetworkCommand.ResponseUserDungeonHierarchyFloorMoveObject[] floorMoveObjects;
		}

		[Serializable]
		public class ResponseUserDungeonHierarchy
		{
			public NetworkCommand.ResponseUserDungeonHierarchyFloorData[] floorDatas;
		}

		/// <summary>
		/// stayTime is a long, while the other floor values are ints or bools.
		/// </summary>
		[Serializable]
		public class RequestUserDungeonPlayFloor
		{
			public int floorNum;

			public long stayTime;

			public bool tacticalBonus;

			public bool floorComplate;

			public int retryNum;
		}

		[Serializable]
		public class RequestUserDungeonPlayChara
		{
			public uint MCharaID;

			public uint charaID;

			public int powerUpNum;

			public int useSkillNum;
		}

		[Serializable]
		public class RequestUserDungeonPlayMonster
		{
			public uint monsterID;

			public int killNum;
		}

		[Serializable]
		public class RequestUserDungeonPlayEquipment
		{
			public uint equipmentID;

			public int getNum;
		}

		[Serializable]
		public class RequestUserDungeonPlayCookware
		{
			public uint cookwareID;

			public int getNum;
		}

		[Serializable]
		public class RequestUserDungeonPlayIngredient
		{
			public uint ingredientID;

			public int getNormalNum;

			public int getSpecialNum;
		}

		[Serializable]
		public class RequestUserDungeonPlayItem
		{
			public uint itemID;

			public int useNum;
		}

		[Serializable]
		public class RequestUserDungeonPlayGold
		{
			public int getGold;
		}

		[Serializable]
		public class RequestUserDungeonPlaySoul
		{
			public int getSoul;
		}

		/// <summary>
		/// Reports play per dungeon and hierarchy in parallel arrays by kind. gold and soul are
		/// single objects, each wrapping one int.
		/// </summary>
		[Serializable]
		public class RequestUserDungeonPlay
		{
			public uint dungeonID;

			public uint hierarchyID;

			public NetworkCommand.RequestUserDungeonPlayFloor[] floors;

			public NetworkCommand.RequestUserDungeonPlayChara[] charas;

			public NetworkCommand.RequestUserDungeonPlayMonster[] monsters;

			public NetworkCommand.RequestUserDungeonPlayEquipment[] equipments;

			public NetworkCommand.RequestUserDungeonPlayIngredient[] ingredients;

			public NetworkCommand.RequestUserDungeonPlayCookware[] cookwares;

			public NetworkCommand.RequestUserDungeonPlayItem[] items;

			public NetworkCommand.RequestUserDungeonPlayGold gold;

			public NetworkCommand.RequestUserDungeonPlaySoul soul;
		}

		/// <summary>
		/// rank and EXP are ints. The reward response adds a float magnification next to an int
		/// gold.
		/// </summary>
		[Serializable]
		public class ResponseUserRestaurant
		{
			public int rank;

			public int EXP;
		}

		[Serializable]
		public class ResponseUserRestaurantUpdate
		{
			public int earningsGold;
		}

		[Serializable]
		public class ResponseUserRestaurantReward
		{
			public float magnification;

			public int gold;
		}

		[Serializable]
		public class RequestUserRestaurantFoodEatIngredientData
		{
			public uint ingredientID;

			public int useSpecialIngredientNum;
		}

		[Serializable]
		public class RequestUserRestaurantFoodEatSolcheRequestData
		{
			public int slotNumber;

			public uint solcheRequestID;

			public long count;
		}

		/// <summary>
		/// Names the cooking and eating characters by MCharaID, gives a cookware ID and a spice ID
		/// each with its own count, and lists ingredients by the special-ingredient count used.
		/// </summary>
		[Serializable]
		public class RequestUserRestaurantFoodEat
		{
			public uint foodID;

			public int cookingNum;

			public uint cookMCharaID;

			public uint eatMCharaID;

			public uint useCookwareID;

			public int useCookwareNum;

			public uint useTasteSpiceID;

			public int useTasteSpiceNum;

			public NetworkCommand.RequestUserRestaurantFoodEatIngredientData[] ingredientDatas;

			public NetworkCommand.RequestUserRestaurantFoodEatSolcheRequestData[] solcheRequestDatas;
		}

		/// <summary>
		/// specialIngredientBonus is an int array, while every other bonus here is a single int.
		/// </summary>
		[Serializable]
		public class ResponseUserRestaurantFoodEatFoodData
		{
			public bool shareFlag;

			public int chefBonus;

			public int quality;

			public int[] specialIngredientBonus;

			public int spiceBonus;

			public int cookwareBonus;

			public int originalityBonus;
		}

		[Serializable]
		public class ResponseUserRestaurantFoodEatCookCharaData
		{
			public int cookNum;

			public int[] cookParameters;
		}

		[Serializable]
		public class ResponseUserRestaurantFoodEatAutoSkillData
		{
			public uint getAutoSkillID;

			public int getAutoSkillSlotNumber;

			public int getAutoSkillLevel;
		}

		/// <summary>
		/// Holds an autoSkillDatas array. The share-food and present-box eat results instead carry
		/// one auto skill as three flat getAutoSkill fields.
		/// </summary>
		[Serializable]
		public class ResponseUserRestaurantFoodEatEatCharaData
		{
			public int level;

			public int meat;

			public int fish;

			public int vegetable;

			public NetworkCommand.ResponseUserRestaurantFoodEatAutoSkillData[] autoSkillDatas;
		}

		[Serializable]
		public class ResponseUserRestaurantFoodEat
		{
			public int nutrient;

			public NetworkCommand.ResponseUserRestaurantFoodEatFoodData[] foodDatas;

			public NetworkCommand.ResponseUserRestaurantFoodEatCookCharaData cookCharaData;

			public NetworkCommand.ResponseUserRestaurantFoodEatEatCharaData eatCharaData;

			public int restaurantEXP;

			public int restaurantRank;
		}

		[Serializable]
		public class RequestUserRestaurantPermitfoodEatSolcheRequestData
		{
			public int slotNumber;

			public uint solcheRequestID;

			public long count;
		}

		/// <summary>
		/// Sends a food ID, the eating character and solche data.
		/// ResponseUserRestaurantPermitfoodEat returns one uint releaseCharaID.
		/// </summary>
		[Serializable]
		public class RequestUserRestaurantPermitfoodEat
		{
			public uint foodID;

			public uint eatMCharaID;

			public NetworkCommand.RequestUserRestaurantPermitfoodEatSolcheRequestData[] solcheRequestDatas;
		}

		[Serializable]
		public class ResponseUserRestaurantPermitfoodEat
		{
			public uint releaseCharaID;
		}

		/// <summary>
		/// setAutoSkillSlot is uint, while the response's autoSkillSlotNumber is int.
		/// </summary>
		[Serializable]
		public class RequestUserRestaurantAutoskillUpdate
		{
			public uint setAutoSkillSlot;
		}

		[Serializable]
		public class ResponseUserRestaurantAutoskillUpdate
		{
			public int autoSkillSlotNumber;

			public uint autoSkillID;
		}

		[Serializable]
		public class RequestUserMyshareFoodList
		{
			public int number;

			public bool eatUserGetFlag;
		}

		[Serializable]
		public class ResponseUserMyshareFoodListCharaData
		{
			public uint charaID;
		}

		/// <summary>
		/// charaData is a single nested object holding only charaID.
		/// </summary>
		[Serializable]
		public class ResponseUserMyshareFoodListEatUserData
		{
			public string eatTime;

			public ulong playerID;

			public string playerName;

			public bool groupFlag;

			public NetworkCommand.ResponseUserMyshareFoodListCharaData charaData;

			public bool acceptanceFlag;
		}

		/// <summary>
		/// The publish time is named publicationTime here and publicTime in
		/// ResponseUserShareFoodListShareFoodData. Both are strings.
		/// </summary>
		[Serializable]
		public class ResponseUserMyshareFoodListMyshareFoodData
		{
			public uint MShareFoodID;

			public uint foodID;

			public string publicationTime;

			public int quality;

			public int eatNum;

			public NetworkCommand.ResponseUserMyshareFoodListEatUserData[] eatUserDatas;
		}

		[Serializable]
		public class ResponseUserMyshareFoodList
		{
			public NetworkCommand.ResponseUserMyshareFoodListMyshareFoodData[] myShareFoodDatas;
		}

		/// <summary>
		/// Pairs a uint MShareFoodID with a ulong playerID. The reward request sends an array of
		/// such pairs.
		/// </summary>
		[Serializable]
		public class RequestUserMyshareFoodRewardUserData
		{
			public uint MShareFoodID;

			public ulong playerID;
		}

		[Serializable]
		public class RequestUserMyshareFoodRewardSolcheRequestData
		{
			public int slotNumber;

			public uint solcheRequestID;

			public long count;
		}

		[Serializable]
		public class RequestUserMyshareFoodReward
		{
			public NetworkCommand.RequestUserMyshareFoodRewardUserData[] userDatas;

			public NetworkCommand.RequestUserMyshareFoodRewardSolcheRequestData[] solcheRequestDatas;
		}

		[Serializable]
		public class ResponseUserMyshareFoodReward
		{
			public int gold;
		}

		[Serializable]
		public class ResponseUserShareFoodListShareFoodData
		{
			public ulong playerID;

			public string playerName;

			public bool groupFlag;

			public uint MShareFoodID;

			public uint foodID;

			public int eatNum;

			public int quality;

			public string publicTime;
		}

		/// <summary>
		/// currentTime is a string returned next to the list, with no parsing here.
		/// </summary>
		[Serializable]
		public class ResponseUserShareFoodList
		{
			public NetworkCommand.ResponseUserShareFoodListShareFoodData[] shareFoodDatas;

			public string currentTime;
		}

		[Serializable]
		public class RequestUserShareFoodEatSolcheRequestData
		{
			public int slotNumber;

			public uint solcheRequestID;

			public long count;
		}

		[Serializable]
		public class RequestUserShareFoodEat
		{
			public ulong playerID;

			public uint eatMCharaID;

			public uint MShareFoodID;

			public NetworkCommand.RequestUserShareFoodEatSolcheRequestData[] solcheRequestDatas;
		}

		[Serializable]
		public class ResponseUserShareFoodEatEatCharaData
		{
			public int level;

			public int meat;

			public int fish;

			public int vegetable;

			public uint getAutoSkillID;

			public int getAutoSkillSlotNumber;

			public int getAutoSkillLevel;
		}

		[Serializable]
		public class ResponseUserShareFoodEat
		{
			public int price;

			public NetworkCommand.ResponseUserShareFoodEatEatCharaData eatCharaData;
		}

		/// <summary>
		/// Each harvest entry carries its slotNumber and a string harvestTime. The wrapper adds
		/// nextHarvestTime as a string.
		/// </summary>
		[Serializable]
		public class ResponseUserIngredientHarvestUpdateHarvestIngredientData
		{
			public int slotNumber;

			public string harvestTime;

			public uint ingredientID;

			public int quantity;
		}

		[Serializable]
		public class ResponseUserIngredientHarvestUpdate
		{
			public NetworkCommand.ResponseUserIngredientHarvestUpdateHarvestIngredientData[] ingredientDatas;

			public string nextHarvestTime;
		}

		/// <summary>
		/// Sends slot numbers as an int array. The reward response entries carry no slot number,
		/// only ingredientID and quantity.
		/// </summary>
		[Serializable]
		public class RequestUserIngredientHarvestReward
		{
			public int[] slotNumbers;
		}

		[Serializable]
		public class ResponseUserIngredientHarvestRewardHarvestData
		{
			public uint ingredientID;

			public int quantity;
		}

		[Serializable]
		public class ResponseUserIngredientHarvestReward
		{
			public NetworkCommand.ResponseUserIngredientHarvestRewardHarvestData[] harvestDatas;
		}

		[Serializable]
		public class RequestUserPlayer
		{
			public ulong playerID;
		}

		[Serializable]
		public class ResponseUserPlayerEquipmentData
		{
			public uint equipmentID;

			public int correctionValue;
		}

		[Serializable]
		public class ResponseUserPlayerAutoSkillData
		{
			public uint autoSkillID;

			public int level;
		}

		[Serializable]
		public class ResponseUserPlayerCharaData
		{
			public uint charaID;

			public int level;

			public NetworkCommand.ResponseUserPlayerEquipmentData[] equipmentDatas;

			public NetworkCommand.ResponseUserPlayerAutoSkillData[] autoSkillDatas;

			public int meat;

			public int fish;

			public int vegetable;

			public int[] cookParameters;

			public int cookingCount;
		}

		/// <summary>
		/// profileCharaData is a single object and partyCharaDatas an array, both of the same
		/// ResponseUserPlayerCharaData type.
		/// </summary>
		[Serializable]
		public class ResponseUserPlayer
		{
			public ulong playerID;

			public string playerName;

			public int solcheType;

			public bool realFriendFlag;

			public bool followFlag;

			public bool followerFlag;

			public bool groupFlag;

			public NetworkCommand.ResponseUserPlayerCharaData profileCharaData;

			public NetworkCommand.ResponseUserPlayerCharaData[] partyCharaDatas;

			public string lastLoginTime;

			public uint restaurantRank;

			public int challengeDungeonReachingFloor;

			public int challengeDungeon2ReachingFloor;

			public uint progressAreaID;

			public int followerNum;
		}

		/// <summary>
		/// Returns only uint MCharaIDs. The detail request sends a uint array of the same name, and
		/// detail entries carry both charaID and MCharaID.
		/// </summary>
		[Serializable]
		public class ResponseUserCharaList
		{
			public uint[] MCharaIDs;
		}

		[Serializable]
		public class RequestUserCharaListDetail
		{
			public uint[] MCharaIDs;
		}

		[Serializable]
		public class ResponseUserCharaListDetailAutoSkillData
		{
			public uint autoSkillID;

			public int level;
		}

		[Serializable]
		public class ResponseUserCharaListDetailCharaData
		{
			public uint charaID;

			public uint MCharaID;

			public int level;

			public int rarity;

			public bool lockFlag;

			public int meat;

			public int fish;

			public int vegetable;

			public NetworkCommand.ResponseUserCharaListDetailAutoSkillData[] autoSkillDatas;

			public int cookingCount;

			public int[] cookParameters;
		}

		[Serializable]
		public class ResponseUserCharaListDetail
		{
			public NetworkCommand.ResponseUserCharaListDetailCharaData[] charaDatas;
		}

		/// <summary>
		/// Each entry carries its own lockFlag, so one request can lock some characters and unlock
		/// others.
		/// </summary>
		[Serializable]
		public class RequestUserCharaLockMCharaData
		{
			public uint MCharaID;

			public bool lockFlag;
		}

		[Serializable]
		public class RequestUserCharaLock
		{
			public NetworkCommand.RequestUserCharaLockMCharaData[] MCharaDatas;
		}

		/// <summary>
		/// Sends character and equipment ID arrays together. The response returns only an int
		/// premiumPoint.
		/// </summary>
		[Serializable]
		public class RequestUserCharaSale
		{
			public uint[] MCharaIDs;

			public uint[] MEquipmentIDs;
		}

		[Serializable]
		public class ResponseUserCharaSale
		{
			public int premiumPoint;
		}

		[Serializable]
		public class ResponseUserCharaBook
		{
			public uint[] charaIDs;
		}

		/// <summary>
		/// Mirrors the character list: IDs first, then details for the requested IDs, and per-entry
		/// lock flags in RequestUserEquipmentLock.
		/// </summary>
		[Serializable]
		public class ResponseUserEquipmentList
		{
			public uint[] MEquipmentIDs;
		}

		[Serializable]
		public class RequestUserEquipmentListDetail
		{
			public uint[] MEquipmentIDs;
		}

		[Serializable]
		public class ResponseUserEquipmentListDetailEquipmentData
		{
			public uint equipmentID;

			public uint MEquipmentID;

			public int correctionValue;

			public bool lockFlag;
		}

		[Serializable]
		public class ResponseUserEquipmentListDetail
		{
			public NetworkCommand.ResponseUserEquipmentListDetailEquipmentData[] equipmentDatas;
		}

		[Serializable]
		public class RequestUserEquipmentLockMEquipmentData
		{
			public uint MEquipmentID;

			public bool lockFlag;
		}

		[Serializable]
		public class RequestUserEquipmentLock
		{
			public NetworkCommand.RequestUserEquipmentLockMEquipmentData[] MEquipmentDatas;
		}

		[Serializable]
		public class ResponseUserIngredientListIngredientData
		{
			public uint ingredientID;

			public int normalCount;

			public int specialCount;
		}

		[Serializable]
		public class ResponseUserIngredientList
		{
			public NetworkCommand.ResponseUserIngredientListIngredientData[] ingredientDatas;
		}

		/// <summary>
		/// specialFlag picks normal or special stock for the one ingredientID, and saleNum is an
		/// int count.
		/// </summary>
		[Serializable]
		public class RequestUserIngredientSale
		{
			public uint ingredientID;

			public bool specialFlag;

			public int saleNum;
		}

		[Serializable]
		public class ResponseUserIngredientSale
		{
			public int gold;
		}

		[Serializable]
		public class ResponseUserCookwareListCookwareData
		{
			public uint cookwareID;

			public int count;
		}

		[Serializable]
		public class ResponseUserCookwareList
		{
			public NetworkCommand.ResponseUserCookwareListCookwareData[] cookwareDatas;
		}

		[Serializable]
		public class ResponseUserGoodsListGoodsData
		{
			public uint goodsID;

			public int count;
		}

		[Serializable]
		public class ResponseUserGoodsList
		{
			public NetworkCommand.ResponseUserGoodsListGoodsData[] goodsDatas;
		}

		/// <summary>
		/// Sends a uint goods ID with an int price. The response returns a goodsID and a count.
		/// </summary>
		[Serializable]
		public class RequestUserGoodsExchange
		{
			public uint gemExchangeGoodsID;

			public int price;
		}

		[Serializable]
		public class ResponseUserGoodsExchange
		{
			public uint goodsID;

			public int count;
		}

		/// <summary>
		/// tutorialProgress is an int and tutorialEndFlag a ulong. Each update request sends just
		/// one of them.
		/// </summary>
		[Serializable]
		public class ResponseUserTutorial
		{
			public int tutorialProgress;

			public ulong tutorialEndFlag;
		}

		[Serializable]
		public class RequestUserTutorialProgressUpdate
		{
			public int tutorialProgress;
		}

		[Serializable]
		public class RequestUserTutorialEndflagUpdate
		{
			public ulong tutorialEndFlag;
		}

		[Serializable]
		public class ResponseUserGachaListGachaData
		{
			public uint gachaID;

			public string gachaName;

			public int gachaType;

			public string endTime;

			public uint goodsID;

			public uint[] bannerCharaIDs;

			public int displayPriority;

			public int singleNormalPrice;

			public int multiNormalPrice;

			public int paidLimitedNormalPrice;

			public int singleSalePrice;

			public int multiSalePrice;

			public int paidLimitedSalePrice;

			public string discountEndTime;

			public int stopperValue;

			public int stopperCount;

			public int dailyLimitedPrice;

			public bool dailyLimitedTodayPlayFlag;

			public string dailyLimitedBeginTime;

			public string dailyLimitedEndTime;

			public int singleBonusPremiumPoint;

			public int multiBonusPremiumPoint;
		}

		[Serializable]
		public class ResponseUserGachaList
		{
			public NetworkCommand.ResponseUserGachaListGachaData[] gachaDatas;
		}

		/// <summary>
		/// multiFlag, paidLimitedFlag and dailyLimitedFlag are independent bools sent with the
		/// price, and nothing here checks them against each other.
		/// </summary>
		[Serializable]
		public class RequestUserGachaGemTry
		{
			public uint gachaID;

			public bool multiFlag;

			public int price;

			public bool paidLimitedFlag;

			public bool dailyLimitedFlag;
		}

		[Serializable]
		public class ResponseUserGachaGemTryAutoSkillData
		{
			public uint autoSkillID;

			public int level;
		}

		/// <summary>
		/// Has the same fields as ResponseUserGachaTicketTryCharaData in a separate type.
		/// ResponseUserPresentBoxChara lacks lockFlag and cookingCount, and
		/// ResponseUserCharaListDetailCharaData adds cookParameters.
		/// </summary>
		[Serializable]
		public class ResponseUserGachaGemTryCharaData
		{
			public uint charaID;

			public uint MCharaID;

			public int level;

			public int rarity;

			public bool lockFlag;

			public int meat;

			public int fish;

			public int vegetable;

			public NetworkCommand.ResponseUserGachaGemTryAutoSkillData[] autoSkillDatas;

			public int cookingCount;
		}

		/// <summary>
		/// gem is long here but int in ResponseUserPresentBoxGem. The ticket variant returns
		/// goodsID and goodsNum instead.
		/// </summary>
		[Serializable]
		public class ResponseUserGachaGemTry
		{
			public long gem;

			public int stopperCount;

			public int premiumPoint;

			public NetworkCommand.ResponseUserGachaGemTryCharaData[] charaDatas;
		}

		[Serializable]
		public class RequestUserGachaTicketTry
		{
			public uint gachaID;

			public int playNum;
		}

		[Serializable]
		public class ResponseUserGachaTicketTryAutoSkillData
		{
			public uint autoSkillID;

			public int level;
		}

		[Serializable]
		public class ResponseUserGachaTicketTryCharaData
		{
			public uint charaID;

			public uint MCharaID;

			public int level;

			public int rarity;

			public bool lockFlag;

			public int meat;

			public int fish;

			public int vegetable;

			public NetworkCommand.ResponseUserGachaTicketTryAutoSkillData[] autoSkillDatas;

			public int cookingCount;
		}

		[Serializable]
		public class ResponseUserGachaTicketTry
		{
			public uint goodsID;

			public int goodsNum;

			public int stopperCount;

			public NetworkCommand.ResponseUserGachaTicketTryCharaData[] charaDatas;
		}

		/// <summary>
		/// stateValues is an int array and presentCategory a plain int. The string presentTime is
		/// not parsed here.
		/// </summary>
		[Serializable]
		public class ResponseUserPresentBoxListPresentData
		{
			public uint MPresentID;

			public uint presentID;

			public int count;

			public int[] stateValues;

			public int presentCategory;

			public string presentMessage;

			public string presentTime;
		}

		[Serializable]
		public class ResponseUserPresentBoxList
		{
			public NetworkCommand.ResponseUserPresentBoxListPresentData[] presentDatas;
		}

		[Serializable]
		public class RequestUserPresentBoxGold
		{
			public uint MPresentID;
		}

		[Serializable]
		public class ResponseUserPresentBoxGold
		{
			public int gold;
		}

		/// <summary>
		/// Unlike the other present-box requests, which each take one MPresentID, this one takes a
		/// uint array.
		/// </summary>
		[Serializable]
		public class RequestUserPresentBoxGem
		{
			public uint[] MPresentIDs;
		}

		[Serializable]
		public class ResponseUserPresentBoxGem
		{
			public int gem;
		}

		[Serializable]
		public class RequestUserPresentBoxGoods
		{
			public uint MPresentID;
		}

		[Serializable]
		public class ResponseUserPresentBoxGoods
		{
			public uint goodsID;

			public int count;
		}

		[Serializable]
		public class RequestUserPresentBoxChara
		{
			public uint MPresentID;
		}

		[Serializable]
		public class ResponseUserPresentBoxCharaAutoSkillData
		{
			public uint autoSkillID;

			public int level;
		}

		[Serializable]
		public class ResponseUserPresentBoxChara
		{
			public uint charaID;

			public uint MCharaID;

			public int level;

			public int rarity;

			public int meat;

			public int fish;

			public int vegetable;

			public NetworkCommand.ResponseUserPresentBoxCharaAutoSkillData[] autoSkillDatas;
		}

		[Serializable]
		public class RequestUserPresentBoxEquipment
		{
			public uint MPresentID;
		}

		[Serializable]
		public class ResponseUserPresentBoxEquipment
		{
			public uint equipmentID;

			public uint MEquipmentID;

			public int correctionValue;
		}

		[Serializable]
		public class RequestUserPresentBoxIngredient
		{
			public uint MPresentID;
		}

		[Serializable]
		public class ResponseUserPresentBoxIngredient
		{
			public uint ingredientID;

			public int normalCount;

			public int specialCount;
		}

		[Serializable]
		public class RequestUserPresentBoxCookware
		{
			public uint MPresentID;
		}

		[Serializable]
		public class ResponseUserPresentBoxCookware
		{
			public uint cookwareID;

			public int count;
		}

		[Serializable]
		public class RequestUserPresentBoxFoodEat
		{
			public uint MPresentID;

			public uint eatMCharaID;
		}

		[Serializable]
		public class ResponseUserPresentBoxFoodEatEatCharaData
		{
			public int level;

			public int meat;

			public int fish;

			public int vegetable;

			public uint getAutoSkillID;

			public int getAutoSkillSlotNumber;

			public int getAutoSkillLevel;
		}

		[Serializable]
		public class ResponseUserPresentBoxFoodEat
		{
			public uint presentID;

			public NetworkCommand.ResponseUserPresentBoxFoodEatEatCharaData eatCharaData;
		}

		/// <summary>
		/// Each prize carries an exchange count and point cost as ints and a weeklyFlag.
		/// </summary>
		[Serializable]
		public class ResponseUserPremiumPointListPrizeData
		{
			public uint premiumPointPrizeID;

			public uint rewardID;

			public int exchangeNum;

			public int exchangePoint;

			public bool weeklyFlag;
		}

		[Serializable]
		public class ResponseUserPremiumPointList
		{
			public NetworkCommand.ResponseUserPremiumPointListPrizeData[] prizeDatas;
		}

		[Serializable]
		public class RequestUserPremiumPointExchange
		{
			public uint premiumPointPrizeID;
		}

		[Serializable]
		public class ResponseUserPremiumPointExchange
		{
			public uint premiumPointPrizeID;

			public int premiumPoint;
		}

		/// <summary>
		/// Each login bonus pairs a uint loginBonusID with an int totalLoginDay.
		/// </summary>
		[Serializable]
		public class ResponseUserBonusLoginLoginBonusData
		{
			public uint loginBonusID;

			public int totalLoginDay;
		}

		[Serializable]
		public class ResponseUserBonusLogin
		{
			public NetworkCommand.ResponseUserBonusLoginLoginBonusData[] loginBonusDatas;
		}

		[Serializable]
		public class ResponseUserSolcheRequestListSolcheRequestData
		{
			public int slotNumber;

			public uint solcheRequestID;

			public uint rewardID;

			public long count;
		}

		[Serializable]
		public class ResponseUserSolcheRequestList
		{
			public NetworkCommand.ResponseUserSolcheRequestListSolcheRequestData[] solcheRequestDatas;
		}

		/// <summary>
		/// The reward and cancel requests both carry only an int slotNumber but are separate types.
		/// </summary>
		[Serializable]
		public class RequestUserSolcheRequestReward
		{
			public int slotNumber;
		}

		[Serializable]
		public class RequestUserSolcheRequestCancel
		{
			public int slotNumber;
		}

		/// <summary>
		/// eventID is a uint array. Response entries hold only point and no eventID.
		/// </summary>
		[Serializable]
		public class RequestUserEventList
		{
			public uint[] eventID;
		}

		[Serializable]
		public class ResponseUserEventListEventData
		{
			public int point;
		}

		[Serializable]
		public class ResponseUserEventList
		{
			public NetworkCommand.ResponseUserEventListEventData[] eventDatas;
		}

		[Serializable]
		public class ResponseUserRankingListNormalRankingData
		{
			public uint MGroupID;

			public uint targetDungeonID;
		}

		[Serializable]
		public class ResponseUserRankingListEventRankingData
		{
			public uint eventID;

			public int entryNum;

			public int rank;

			public int rankIndex;

			public int point;
		}

		/// <summary>
		/// Holds one normal and one event ranking object, not arrays.
		/// </summary>
		[Serializable]
		public class ResponseUserRankingList
		{
			public NetworkCommand.ResponseUserRankingListNormalRankingData normalRankingData;

			public NetworkCommand.ResponseUserRankingListEventRankingData eventRankingData;
		}

		[Serializable]
		public class RequestUserRankingNormal
		{
			public uint MGroupID;
		}

		[Serializable]
		public class ResponseUserRankingNormalCharaData
		{
			public uint charaID;

			public int level;
		}

		/// <summary>
		/// The three values in myData also appear in each player entry, with the same names and int
		/// types.
		/// </summary>
		[Serializable]
		public class ResponseUserRankingNormalMyData
		{
			public int shareFoodPopularity;

			public int challengeDungeonClearFloor;

			public int getIngredientNum;
		}

		[Serializable]
		public class ResponseUserRankingNormalPlayerData
		{
			public ulong playerID;

			public string playerName;

			public int solcheType;

			public bool groupFlag;

			public NetworkCommand.ResponseUserRankingNormalCharaData charaData;

			public int shareFoodPopularity;

			public int challengeDungeonClearFloor;

			public int getIngredientNum;
		}

		[Serializable]
		public class ResponseUserRankingNormal
		{
			public int areaRate;

			public NetworkCommand.ResponseUserRankingNormalMyData myData;

			public NetworkCommand.ResponseUserRankingNormalPlayerData[] playerDatas;

			public string beginDateTime;

			public string endDateTime;
		}

		/// <summary>
		/// minRankIndex and maxRankIndex bound the requested ranking entries. Both are ints and are
		/// not checked against each other here.
		/// </summary>
		[Serializable]
		public class RequestUserRankingEvent
		{
			public uint eventID;

			public int minRankIndex;

			public int maxRankIndex;
		}

		[Serializable]
		public class ResponseUserRankingEventCharaData
		{
			public uint charaID;

			public int level;
		}

		[Serializable]
		public class ResponseUserRankingEventPlayerData
		{
			public ulong playerID;

			public string playerName;

			public int solcheType;

			public NetworkCommand.ResponseUserRankingEventCharaData charaData;

			public int point;

			public int rank;
		}

		[Serializable]
		public class ResponseUserRankingEvent
		{
			public NetworkCommand.ResponseUserRankingEventPlayerData[] playerDatas;

			public string updateDateTime;
		}

		/// <summary>
		/// Result records: the normal result pairs an MGroupID with luckyOrder, and the event
		/// result repeats the fields of the event ranking data.
		/// </summary>
		[Serializable]
		public class ResponseUserRankingNormalResult
		{
			public uint MGroupID;

			public int luckyOrder;
		}

		[Serializable]
		public class ResponseUserRankingEventResult
		{
			public uint eventID;

			public int entryNum;

			public int rank;

			public int rankIndex;

			public int point;
		}

		/// <summary>
		/// Two ints, weekType and keyCount, with no enum or range defined here.
		/// </summary>
		[Serializable]
		public class RequestUserOncedayDungeonUnlock
		{
			public int weekType;

			public int keyCount;
		}
	}
}
