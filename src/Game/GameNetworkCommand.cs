using System;
using Evlalin;

// 通信レスポンスのゲーム側データ（Network.NetworkCommandの各レスポンスから作る）
namespace Game.GameNetworkCommand
{
	public class ResponseAssetVersion
	{
		public string _assetVersion;

		public ResponseAssetVersion(Network.NetworkCommand.ResponseAssetVersion response)
		{
			_assetVersion = response.assetVersion;
		}
	}

	public class ResponseCoinCesalimit
	{
		public ResponseCoinCesalimitEntry[] _entry;

		public ResponseCoinCesalimit(Network.NetworkCommand.ResponseCoinCesalimit response)
		{
			_entry = new ResponseCoinCesalimitEntry[response.entry.Length];
			for(int i = 0; i < _entry.Length; i++) { _entry[i] = new ResponseCoinCesalimitEntry(response.entry[i]); }
		}
	}

	public class ResponseCoinCesalimitEntry
	{
		public ValueInt _limit;
		public ValueInt _age;

		public ResponseCoinCesalimitEntry(Network.NetworkCommand.ResponseCoinCesalimitEntry response)
		{
			_limit = new ValueInt(response.limit);
			_age = new ValueInt(response.age);
		}
	}

	public class ResponseCoinCreate
	{
		public ValueInt _bridgeTransId;

		public ResponseCoinCreate(Network.NetworkCommand.ResponseCoinCreate response)
		{
			_bridgeTransId = new ValueInt(response.bridgeTransId);
		}
	}

	public class ResponseCoinGet
	{
		public ResponseCoinGet(Network.NetworkCommand.ResponseCoinGet response)
		{
		}
	}

	public class ResponseCoinSummary
	{
		public ValueLong _hasCoins;
		public ValueLong _hasPaidCoins;
		public ValueLong _hasFreeCoins;

		public ResponseCoinSummary()
		{
		}

		public ResponseCoinSummary(Network.NetworkCommand.ResponseCoinSummary response)
		{
			_hasCoins = new ValueLong(response.hasCoins);
			_hasPaidCoins = new ValueLong(response.hasPaidCoins);
			_hasFreeCoins = new ValueLong(response.hasFreeCoins);
		}
	}

	public class ResponseCoinUpdateIos
	{
		public ResponseCoinUpdateIos(Network.NetworkCommand.ResponseCoinUpdateIos response)
		{
		}
	}

	public class ResponseInfoDetail
	{
		public ValueInt _infoId;
		public ValueInt _infoCategoryId;
		public string _infoTitle;
		public string _infoBody;
		public string _startAt;

		public ResponseInfoDetail(Network.NetworkCommand.ResponseInfoDetail response)
		{
			_infoId = new ValueInt(response.infoId);
			_infoCategoryId = new ValueInt(response.infoCategoryId);
			_infoTitle = response.infoTitle;
			_infoBody = response.infoBody;
			_startAt = response.startAt;
		}
	}

	public class ResponseInfoList
	{
		public ResponseInfoListEntry[] _entry;
		public string _totalResults;

		public ResponseInfoList(Network.NetworkCommand.ResponseInfoList response)
		{
			_entry = new ResponseInfoListEntry[response.entry.Length];
			for(int i = 0; i < _entry.Length; i++) { _entry[i] = new ResponseInfoListEntry(response.entry[i]); }
			_totalResults = response.totalResults;
		}
	}

	public class ResponseInfoListEntry
	{
		public ValueInt _infoId;
		public ValueInt _infoCategoryId;
		public string _infoTitle;
		public string _startAt;

		public ResponseInfoListEntry(Network.NetworkCommand.ResponseInfoListEntry response)
		{
			_infoId = new ValueInt(response.infoId);
			_infoCategoryId = new ValueInt(response.infoCategoryId);
			_infoTitle = response.infoTitle;
			_startAt = response.startAt;
		}
	}

	public class ResponseServiceInfo
	{
		public string _hostAppServer;
		public string _hostWebServer;

		public ResponseServiceInfo(Network.NetworkCommand.ResponseServiceInfo response)
		{
			_hostAppServer = response.hostAppServer;
			_hostWebServer = response.hostWebServer;
		}
	}

	public class ResponseServiceMaintenance
	{
		public ValueInt _type;
		public DateTime _beginDateTime;
		public DateTime _endDateTime;

		public ResponseServiceMaintenance(Network.NetworkCommand.ResponseServiceMaintenance response)
		{
			_type = new ValueInt(response.type);
			_beginDateTime = string.IsNullOrEmpty(response.beginDateTime) ? new DateTime() : DateTime.Parse(response.beginDateTime);
			_endDateTime = string.IsNullOrEmpty(response.endDateTime) ? new DateTime() : DateTime.Parse(response.endDateTime);
		}
	}

	public class ResponseServiceVersion
	{
		public string _serviceVersion;

		public ResponseServiceVersion(Network.NetworkCommand.ResponseServiceVersion response)
		{
			_serviceVersion = response.serviceVersion;
		}
	}

	public class ResponseTableLuckyBonus
	{
		public ValueInt _luckyBonusID;

		public ResponseTableLuckyBonus(Network.NetworkCommand.ResponseTableLuckyBonus response)
		{
			_luckyBonusID = new ValueInt(response.luckyBonusID);
		}
	}

	public class ResponseUserAccount
	{
		public ValueInt _gold;
		public ValueInt _premiumPoint;
		public DateTime _lastUseTime;

		public ResponseUserAccount(Network.NetworkCommand.ResponseUserAccount response)
		{
			_gold = new ValueInt(response.gold);
			_premiumPoint = new ValueInt(response.premiumPoint);
			_lastUseTime = string.IsNullOrEmpty(response.lastUseTime) ? new DateTime() : DateTime.Parse(response.lastUseTime);
		}
	}

	public class ResponseUserAreaList
	{
		public ResponseUserAreaListAreaData[] _areaDatas;

		public ResponseUserAreaList(Network.NetworkCommand.ResponseUserAreaList response)
		{
			_areaDatas = new ResponseUserAreaListAreaData[response.areaDatas.Length];
			for(int i = 0; i < _areaDatas.Length; i++) { _areaDatas[i] = new ResponseUserAreaListAreaData(response.areaDatas[i]); }
		}
	}

	public class ResponseUserAreaListAreaData
	{
		public ValueUInt _areaID;
		public bool _newMark;
		public bool _clearFlag;
		public bool _masterFlag;
		public bool _prologueFlag;

		public ResponseUserAreaListAreaData(Network.NetworkCommand.ResponseUserAreaListAreaData response)
		{
			_areaID = new ValueUInt(response.areaID);
			_newMark = response.newMark;
			_clearFlag = response.clearFlag;
			_masterFlag = response.masterFlag;
			_prologueFlag = response.prologueFlag;
		}
	}

	public class ResponseUserBonusLogin
	{
		public ResponseUserBonusLoginLoginBonusData[] _loginBonusDatas;

		public ResponseUserBonusLogin(Network.NetworkCommand.ResponseUserBonusLogin response)
		{
			_loginBonusDatas = new ResponseUserBonusLoginLoginBonusData[response.loginBonusDatas.Length];
			for(int i = 0; i < _loginBonusDatas.Length; i++) { _loginBonusDatas[i] = new ResponseUserBonusLoginLoginBonusData(response.loginBonusDatas[i]); }
		}
	}

	public class ResponseUserBonusLoginLoginBonusData
	{
		public ValueUInt _loginBonusID;
		public ValueInt _totalLoginDay;

		public ResponseUserBonusLoginLoginBonusData(Network.NetworkCommand.ResponseUserBonusLoginLoginBonusData response)
		{
			_loginBonusID = new ValueUInt(response.loginBonusID);
			_totalLoginDay = new ValueInt(response.totalLoginDay);
		}
	}

	public class ResponseUserCharaBook
	{
		public ValueUInt[] _charaIDs;

		public ResponseUserCharaBook(Network.NetworkCommand.ResponseUserCharaBook response)
		{
			_charaIDs = new ValueUInt[response.charaIDs.Length];
			for(int i = 0; i < _charaIDs.Length; i++) { _charaIDs[i] = new ValueUInt(response.charaIDs[i]); }
		}
	}

	public class ResponseUserCharaList
	{
		public ValueUInt[] _MCharaIDs;

		public ResponseUserCharaList(Network.NetworkCommand.ResponseUserCharaList response)
		{
			_MCharaIDs = new ValueUInt[response.MCharaIDs.Length];
			for(int i = 0; i < _MCharaIDs.Length; i++) { _MCharaIDs[i] = new ValueUInt(response.MCharaIDs[i]); }
		}
	}

	public class ResponseUserCharaListDetail
	{
		public ResponseUserCharaListDetailCharaData[] _charaDatas;

		public ResponseUserCharaListDetail(Network.NetworkCommand.ResponseUserCharaListDetail response)
		{
			_charaDatas = new ResponseUserCharaListDetailCharaData[response.charaDatas.Length];
			for(int i = 0; i < _charaDatas.Length; i++) { _charaDatas[i] = new ResponseUserCharaListDetailCharaData(response.charaDatas[i]); }
		}
	}

	public class ResponseUserCharaListDetailAutoSkillData
	{
		public ValueUInt _autoSkillID;
		public ValueInt _level;

		public ResponseUserCharaListDetailAutoSkillData()
		{
		}

		public ResponseUserCharaListDetailAutoSkillData(Network.NetworkCommand.ResponseUserCharaListDetailAutoSkillData response)
		{
			_autoSkillID = new ValueUInt(response.autoSkillID);
			_level = new ValueInt(response.level);
		}
	}

	public class ResponseUserCharaListDetailCharaData
	{
		public ValueUInt _charaID;
		public ValueUInt _MCharaID;
		public ValueInt _level;
		public ValueInt _rarity;
		public bool _lockFlag;
		public ValueInt _meat;
		public ValueInt _fish;
		public ValueInt _vegetable;
		public ResponseUserCharaListDetailAutoSkillData[] _autoSkillDatas;
		public ValueInt _cookingCount;
		public ValueInt[] _cookParameters;

		public ResponseUserCharaListDetailCharaData()
		{
		}

		public ResponseUserCharaListDetailCharaData(Network.NetworkCommand.ResponseUserCharaListDetailCharaData response)
		{
			_charaID = new ValueUInt(response.charaID);
			_MCharaID = new ValueUInt(response.MCharaID);
			_level = new ValueInt(response.level);
			_rarity = new ValueInt(response.rarity);
			_lockFlag = response.lockFlag;
			_meat = new ValueInt(response.meat);
			_fish = new ValueInt(response.fish);
			_vegetable = new ValueInt(response.vegetable);
			_autoSkillDatas = new ResponseUserCharaListDetailAutoSkillData[response.autoSkillDatas.Length];
			for(int i = 0; i < _autoSkillDatas.Length; i++) { _autoSkillDatas[i] = new ResponseUserCharaListDetailAutoSkillData(response.autoSkillDatas[i]); }
			_cookingCount = new ValueInt(response.cookingCount);
			_cookParameters = new ValueInt[response.cookParameters.Length];
			for(int i = 0; i < _cookParameters.Length; i++) { _cookParameters[i] = new ValueInt(response.cookParameters[i]); }
		}
	}

	public class ResponseUserCharaSale
	{
		public ValueInt _premiumPoint;

		public ResponseUserCharaSale(Network.NetworkCommand.ResponseUserCharaSale response)
		{
			_premiumPoint = new ValueInt(response.premiumPoint);
		}
	}

	public class ResponseUserCookwareList
	{
		public ResponseUserCookwareList(Network.NetworkCommand.ResponseUserCookwareList response)
		{
		}
	}

	public class ResponseUserDungeonExit
	{
		public bool _areaEpilogueFlag;
		public bool _firstClearFlag;
		public bool _firstAreaMasterFlag;
		public ValueInt _gold;
		public ValueInt _killMonsterNumConvertGold;
		public string _lastUseTimeEscapeRing;
		public ResponseUserDungeonExitIngredientData[] _ingredientDatas;
		public ResponseUserDungeonExitEquipmentData[] _equipmentDatas;
		public ResponseUserDungeonExitCookwareData[] _cookwareDatas;
		public ResponseUserDungeonExitEventData[] _eventDatas;

		public ResponseUserDungeonExit(Network.NetworkCommand.ResponseUserDungeonExit response)
		{
			_areaEpilogueFlag = response.areaEpilogueFlag;
			_firstClearFlag = response.firstClearFlag;
			_firstAreaMasterFlag = response.firstAreaMasterFlag;
			_gold = new ValueInt(response.gold);
			_killMonsterNumConvertGold = new ValueInt(response.killMonsterNumConvertGold);
			_lastUseTimeEscapeRing = response.lastUseTimeEscapeRing;
			_ingredientDatas = new ResponseUserDungeonExitIngredientData[response.ingredientDatas.Length];
			for(int i = 0; i < _ingredientDatas.Length; i++) { _ingredientDatas[i] = new ResponseUserDungeonExitIngredientData(response.ingredientDatas[i]); }
			_equipmentDatas = new ResponseUserDungeonExitEquipmentData[response.equipmentDatas.Length];
			for(int i = 0; i < _equipmentDatas.Length; i++) { _equipmentDatas[i] = new ResponseUserDungeonExitEquipmentData(response.equipmentDatas[i]); }
			_cookwareDatas = new ResponseUserDungeonExitCookwareData[response.cookwareDatas.Length];
			for(int i = 0; i < _cookwareDatas.Length; i++) { _cookwareDatas[i] = new ResponseUserDungeonExitCookwareData(response.cookwareDatas[i]); }
			_eventDatas = new ResponseUserDungeonExitEventData[response.eventDatas.Length];
			for(int i = 0; i < _eventDatas.Length; i++) { _eventDatas[i] = new ResponseUserDungeonExitEventData(response.eventDatas[i]); }
		}
	}

	public class ResponseUserDungeonExitCookwareData
	{
		public ValueUInt _cookwareID;
		public ValueInt _num;

		public ResponseUserDungeonExitCookwareData(Network.NetworkCommand.ResponseUserDungeonExitCookwareData response)
		{
			_cookwareID = new ValueUInt(response.cookwareID);
			_num = new ValueInt(response.num);
		}
	}

	public class ResponseUserDungeonExitEquipmentData
	{
		public ValueUInt _equipmentID;
		public ValueUInt _MEquipmentID;
		public ValueInt _value;

		public ResponseUserDungeonExitEquipmentData(Network.NetworkCommand.ResponseUserDungeonExitEquipmentData response)
		{
			_equipmentID = new ValueUInt(response.equipmentID);
			_MEquipmentID = new ValueUInt(response.MEquipmentID);
			_value = new ValueInt(response.value);
		}
	}

	public class ResponseUserDungeonExitEventData
	{
		public ValueUInt _eventID;
		public ValueInt _getPoint;
		public ValueInt _totalPoint;

		public ResponseUserDungeonExitEventData(Network.NetworkCommand.ResponseUserDungeonExitEventData response)
		{
			_eventID = new ValueUInt(response.eventID);
			_getPoint = new ValueInt(response.getPoint);
			_totalPoint = new ValueInt(response.totalPoint);
		}
	}

	public class ResponseUserDungeonExitIngredientData
	{
		public ValueUInt _ingredientID;
		public ValueInt _normalNum;
		public ValueInt _specialNum;

		public ResponseUserDungeonExitIngredientData(Network.NetworkCommand.ResponseUserDungeonExitIngredientData response)
		{
			_ingredientID = new ValueUInt(response.ingredientID);
			_normalNum = new ValueInt(response.normalNum);
			_specialNum = new ValueInt(response.specialNum);
		}
	}

	public class ResponseUserDungeonHierarchy
	{
		public ResponseUserDungeonHierarchyFloorData[] _floorDatas;

		public ResponseUserDungeonHierarchy(Network.NetworkCommand.ResponseUserDungeonHierarchy response)
		{
			_floorDatas = new ResponseUserDungeonHierarchyFloorData[response.floorDatas.Length];
			for(int i = 0; i < _floorDatas.Length; i++) { _floorDatas[i] = new ResponseUserDungeonHierarchyFloorData(response.floorDatas[i]); }
		}
	}

	public class ResponseUserDungeonHierarchyCookware
	{
		public ValueUInt _cookwareID;

		public ResponseUserDungeonHierarchyCookware(Network.NetworkCommand.ResponseUserDungeonHierarchyCookware response)
		{
			_cookwareID = new ValueUInt(response.cookwareID);
		}
	}

	public class ResponseUserDungeonHierarchyEquipment
	{
		public ValueUInt _equipmentID;
		public ValueInt _correctionValue;

		public ResponseUserDungeonHierarchyEquipment(Network.NetworkCommand.ResponseUserDungeonHierarchyEquipment response)
		{
			_equipmentID = new ValueUInt(response.equipmentID);
			_correctionValue = new ValueInt(response.correctionValue);
		}
	}

	public class ResponseUserDungeonHierarchyFloorData
	{
		public ValueUInt _floorID;
		public ValueInt _floorType;
		public ValueUInt _fixedBlockPlaceID;
		public ResponseUserDungeonHierarchyMonster[] _monsters;
		public ResponseUserDungeonHierarchyMonster _bossMonster;
		public ResponseUserDungeonHierarchyItem[] _items;
		public ResponseUserDungeonHierarchyIngredient[] _ingredients;
		public ResponseUserDungeonHierarchyCookware[] _cookwares;
		public ResponseUserDungeonHierarchyGold[] _golds;
		public ResponseUserDungeonHierarchyEquipment[] _equipments;
		public ResponseUserDungeonHierarchyFloorMoveObject[] _floorMoveObjects;

		public ResponseUserDungeonHierarchyFloorData(Network.NetworkCommand.ResponseUserDungeonHierarchyFloorData response)
		{
			_floorID = new ValueUInt(response.floorID);
			_floorType = new ValueInt(response.floorType);
			_fixedBlockPlaceID = new ValueUInt(response.fixedBlockPlaceID);
			_monsters = new ResponseUserDungeonHierarchyMonster[response.monsters.Length];
			for(int i = 0; i < _monsters.Length; i++) { _monsters[i] = new ResponseUserDungeonHierarchyMonster(response.monsters[i]); }
			_bossMonster = new ResponseUserDungeonHierarchyMonster(response.bossMonster);
			_items = new ResponseUserDungeonHierarchyItem[response.items.Length];
			for(int i = 0; i < _items.Length; i++) { _items[i] = new ResponseUserDungeonHierarchyItem(response.items[i]); }
			_ingredients = new ResponseUserDungeonHierarchyIngredient[response.ingredients.Length];
			for(int i = 0; i < _ingredients.Length; i++) { _ingredients[i] = new ResponseUserDungeonHierarchyIngredient(response.ingredients[i]); }
			_cookwares = new ResponseUserDungeonHierarchyCookware[response.cookwares.Length];
			for(int i = 0; i < _cookwares.Length; i++) { _cookwares[i] = new ResponseUserDungeonHierarchyCookware(response.cookwares[i]); }
			_golds = new ResponseUserDungeonHierarchyGold[response.golds.Length];
			for(int i = 0; i < _golds.Length; i++) { _golds[i] = new ResponseUserDungeonHierarchyGold(response.golds[i]); }
			_equipments = new ResponseUserDungeonHierarchyEquipment[response.equipments.Length];
			for(int i = 0; i < _equipments.Length; i++) { _equipments[i] = new ResponseUserDungeonHierarchyEquipment(response.equipments[i]); }
			_floorMoveObjects = new ResponseUserDungeonHierarchyFloorMoveObject[response.floorMoveObjects.Length];
			for(int i = 0; i < _floorMoveObjects.Length; i++) { _floorMoveObjects[i] = new ResponseUserDungeonHierarchyFloorMoveObject(response.floorMoveObjects[i]); }
		}
	}

	public class ResponseUserDungeonHierarchyFloorMoveObject
	{
		public ValueInt _floorMoveObjectType;

		public ResponseUserDungeonHierarchyFloorMoveObject(Network.NetworkCommand.ResponseUserDungeonHierarchyFloorMoveObject response)
		{
			_floorMoveObjectType = new ValueInt(response.floorMoveObjectType);
		}
	}

	public class ResponseUserDungeonHierarchyGold
	{
		public ValueInt _price;

		public ResponseUserDungeonHierarchyGold(Network.NetworkCommand.ResponseUserDungeonHierarchyGold response)
		{
			_price = new ValueInt(response.price);
		}
	}

	public class ResponseUserDungeonHierarchyIngredient
	{
		public ValueUInt _ingredientID;
		public bool _specialIngredientFlag;

		public ResponseUserDungeonHierarchyIngredient(Network.NetworkCommand.ResponseUserDungeonHierarchyIngredient response)
		{
			_ingredientID = new ValueUInt(response.ingredientID);
			_specialIngredientFlag = response.specialIngredientFlag;
		}
	}

	public class ResponseUserDungeonHierarchyItem
	{
		public ValueUInt _itemID;

		public ResponseUserDungeonHierarchyItem(Network.NetworkCommand.ResponseUserDungeonHierarchyItem response)
		{
			_itemID = new ValueUInt(response.itemID);
		}
	}

	public class ResponseUserDungeonHierarchyMonster
	{
		public ValueUInt _monsterID;
		public ValueInt _level;
		public ValueUInt _dropIngredientID;
		public bool _specialIngredientFlag;
		public ValueUInt _dropRewardID;

		public ResponseUserDungeonHierarchyMonster(Network.NetworkCommand.ResponseUserDungeonHierarchyMonster response)
		{
			_monsterID = new ValueUInt(response.monsterID);
			_level = new ValueInt(response.level);
			_dropIngredientID = new ValueUInt(response.dropIngredientID);
			_specialIngredientFlag = response.specialIngredientFlag;
			_dropRewardID = new ValueUInt(response.dropRewardID);
		}
	}

	public class ResponseUserDungeonList
	{
		public ResponseUserDungeonListDungeonData[] _dungeonDatas;

		public ResponseUserDungeonList(Network.NetworkCommand.ResponseUserDungeonList response)
		{
			_dungeonDatas = new ResponseUserDungeonListDungeonData[response.dungeonDatas.Length];
			for(int i = 0; i < _dungeonDatas.Length; i++) { _dungeonDatas[i] = new ResponseUserDungeonListDungeonData(response.dungeonDatas[i]); }
		}
	}

	public class ResponseUserDungeonListDungeonData
	{
		public ValueUInt _dungeonID;
		public bool _newMark;
		public bool _clearFlag;
		public ResponseUserDungeonListMissionData[] _missionDatas;

		public ResponseUserDungeonListDungeonData(Network.NetworkCommand.ResponseUserDungeonListDungeonData response)
		{
			_dungeonID = new ValueUInt(response.dungeonID);
			_newMark = response.newMark;
			_clearFlag = response.clearFlag;
			_missionDatas = new ResponseUserDungeonListMissionData[response.missionDatas.Length];
			for(int i = 0; i < _missionDatas.Length; i++) { _missionDatas[i] = new ResponseUserDungeonListMissionData(response.missionDatas[i]); }
		}
	}

	public class ResponseUserDungeonListMissionData
	{
		public bool _clearFlag;

		public ResponseUserDungeonListMissionData(Network.NetworkCommand.ResponseUserDungeonListMissionData response)
		{
			_clearFlag = response.clearFlag;
		}
	}

	public class ResponseUserDungeonRetry
	{
		public ValueInt _retryNum;

		public ResponseUserDungeonRetry(Network.NetworkCommand.ResponseUserDungeonRetry response)
		{
			_retryNum = new ValueInt(response.retryNum);
		}
	}

	public class ResponseUserEquipmentList
	{
		public ValueUInt[] _MEquipmentIDs;

		public ResponseUserEquipmentList(Network.NetworkCommand.ResponseUserEquipmentList response)
		{
			_MEquipmentIDs = new ValueUInt[response.MEquipmentIDs.Length];
			for(int i = 0; i < _MEquipmentIDs.Length; i++) { _MEquipmentIDs[i] = new ValueUInt(response.MEquipmentIDs[i]); }
		}
	}

	public class ResponseUserEquipmentListDetail
	{
		public ResponseUserEquipmentListDetailEquipmentData[] _equipmentDatas;

		public ResponseUserEquipmentListDetail(Network.NetworkCommand.ResponseUserEquipmentListDetail response)
		{
			_equipmentDatas = new ResponseUserEquipmentListDetailEquipmentData[response.equipmentDatas.Length];
			for(int i = 0; i < _equipmentDatas.Length; i++) { _equipmentDatas[i] = new ResponseUserEquipmentListDetailEquipmentData(response.equipmentDatas[i]); }
		}
	}

	public class ResponseUserEquipmentListDetailEquipmentData
	{
		public ValueUInt _equipmentID;
		public ValueUInt _MEquipmentID;
		public ValueInt _correctionValue;
		public bool _lockFlag;

		public ResponseUserEquipmentListDetailEquipmentData(Network.NetworkCommand.ResponseUserEquipmentListDetailEquipmentData response)
		{
			_equipmentID = new ValueUInt(response.equipmentID);
			_MEquipmentID = new ValueUInt(response.MEquipmentID);
			_correctionValue = new ValueInt(response.correctionValue);
			_lockFlag = response.lockFlag;
		}
	}

	public class ResponseUserEventList
	{
		public ResponseUserEventListEventData[] _eventDatas;

		public ResponseUserEventList()
		{
		}

		public ResponseUserEventList(Network.NetworkCommand.ResponseUserEventList response)
		{
			_eventDatas = new ResponseUserEventListEventData[response.eventDatas.Length];
			for(int i = 0; i < _eventDatas.Length; i++) { _eventDatas[i] = new ResponseUserEventListEventData(response.eventDatas[i]); }
		}
	}

	public class ResponseUserEventListEventData
	{
		public ValueInt _point;

		public ResponseUserEventListEventData()
		{
		}

		public ResponseUserEventListEventData(Network.NetworkCommand.ResponseUserEventListEventData response)
		{
			_point = new ValueInt(response.point);
		}
	}

	public class ResponseUserFollowAdd
	{
		public ValueUInt _rewardGoodsID;
		public ValueInt _rewardNum;
		public bool _registered;
		public bool _rewardLimitReaching;
		public bool _rewardLimitMax;

		public ResponseUserFollowAdd(Network.NetworkCommand.ResponseUserFollowAdd response)
		{
			_rewardGoodsID = new ValueUInt(response.rewardGoodsID);
			_rewardNum = new ValueInt(response.rewardNum);
			_registered = response.registered;
			_rewardLimitReaching = response.rewardLimitReaching;
			_rewardLimitMax = response.rewardLimitMax;
		}
	}

	public class ResponseUserFollowList
	{
		public ResponseUserFollowListUserData[] _userDatas;

		public ResponseUserFollowList(Network.NetworkCommand.ResponseUserFollowList response)
		{
			_userDatas = new ResponseUserFollowListUserData[response.userDatas.Length];
			for(int i = 0; i < _userDatas.Length; i++) { _userDatas[i] = new ResponseUserFollowListUserData(response.userDatas[i]); }
		}
	}

	public class ResponseUserFollowListUserData
	{
		public ValueULong _playerID;
		public string _playerName;
		public bool _realFriendFlag;
		public ValueInt _solcheType;
		public DateTime _registDate;
		public DateTime _lastLoginTime;
		public ValueUInt _charaID;
		public ValueInt _charaLevel;

		public ResponseUserFollowListUserData(Network.NetworkCommand.ResponseUserFollowListUserData response)
		{
			_playerID = new ValueULong(response.playerID);
			_playerName = response.playerName;
			_realFriendFlag = response.realFriendFlag;
			_solcheType = new ValueInt(response.solcheType);
			_registDate = string.IsNullOrEmpty(response.registDate) ? new DateTime() : DateTime.Parse(response.registDate);
			_lastLoginTime = string.IsNullOrEmpty(response.lastLoginTime) ? new DateTime() : DateTime.Parse(response.lastLoginTime);
			_charaID = new ValueUInt(response.charaID);
			_charaLevel = new ValueInt(response.charaLevel);
		}
	}

	public class ResponseUserFollowLocationSearch
	{
		public ResponseUserFollowLocationSearchUserData[] _userDatas;

		public ResponseUserFollowLocationSearch(Network.NetworkCommand.ResponseUserFollowLocationSearch response)
		{
			_userDatas = new ResponseUserFollowLocationSearchUserData[response.userDatas.Length];
			for(int i = 0; i < _userDatas.Length; i++) { _userDatas[i] = new ResponseUserFollowLocationSearchUserData(response.userDatas[i]); }
		}
	}

	public class ResponseUserFollowLocationSearchUserData
	{
		public ValueULong _playerID;
		public string _name;
		public ValueInt _solcheType;
		public ValueUInt _charaID;
		public ValueInt _level;

		public ResponseUserFollowLocationSearchUserData(Network.NetworkCommand.ResponseUserFollowLocationSearchUserData response)
		{
			_playerID = new ValueULong(response.playerID);
			_name = response.name;
			_solcheType = new ValueInt(response.solcheType);
			_charaID = new ValueUInt(response.charaID);
			_level = new ValueInt(response.level);
		}
	}

	public class ResponseUserFollower
	{
		public ValueInt _followerNum;

		public ResponseUserFollower(Network.NetworkCommand.ResponseUserFollower response)
		{
			_followerNum = new ValueInt(response.followerNum);
		}
	}

	public class ResponseUserFollowerList
	{
		public ResponseUserFollowerListUserData[] _userDatas;

		public ResponseUserFollowerList(Network.NetworkCommand.ResponseUserFollowerList response)
		{
			_userDatas = new ResponseUserFollowerListUserData[response.userDatas.Length];
			for(int i = 0; i < _userDatas.Length; i++) { _userDatas[i] = new ResponseUserFollowerListUserData(response.userDatas[i]); }
		}
	}

	public class ResponseUserFollowerListUserData
	{
		public ValueULong _playerID;
		public string _playerName;
		public ValueInt _solcheType;
		public DateTime _registDate;
		public DateTime _lastLoginTime;
		public ValueUInt _charaID;
		public ValueInt _charaLevel;

		public ResponseUserFollowerListUserData(Network.NetworkCommand.ResponseUserFollowerListUserData response)
		{
			_playerID = new ValueULong(response.playerID);
			_playerName = response.playerName;
			_solcheType = new ValueInt(response.solcheType);
			_registDate = string.IsNullOrEmpty(response.registDate) ? new DateTime() : DateTime.Parse(response.registDate);
			_lastLoginTime = string.IsNullOrEmpty(response.lastLoginTime) ? new DateTime() : DateTime.Parse(response.lastLoginTime);
			_charaID = new ValueUInt(response.charaID);
			_charaLevel = new ValueInt(response.charaLevel);
		}
	}

	public class ResponseUserGachaGemTry
	{
		public ValueInt _stopperCount;
		public ValueInt _premiumPoint;
		public ResponseUserGachaGemTryCharaData[] _charaDatas;

		public ResponseUserGachaGemTry(Network.NetworkCommand.ResponseUserGachaGemTry response)
		{
			_stopperCount = new ValueInt(response.stopperCount);
			_premiumPoint = new ValueInt(response.premiumPoint);
			_charaDatas = new ResponseUserGachaGemTryCharaData[response.charaDatas.Length];
			for(int i = 0; i < _charaDatas.Length; i++) { _charaDatas[i] = new ResponseUserGachaGemTryCharaData(response.charaDatas[i]); }
		}
	}

	public class ResponseUserGachaGemTryCharaData
	{
		public ValueUInt _charaID;
		public ValueUInt _MCharaID;

		public ResponseUserGachaGemTryCharaData(Network.NetworkCommand.ResponseUserGachaGemTryCharaData response)
		{
			_charaID = new ValueUInt(response.charaID);
			_MCharaID = new ValueUInt(response.MCharaID);
		}
	}

	public class ResponseUserGachaList
	{
		public ResponseUserGachaListGachaData[] _gachaDatas;

		public ResponseUserGachaList(Network.NetworkCommand.ResponseUserGachaList response)
		{
			_gachaDatas = new ResponseUserGachaListGachaData[response.gachaDatas.Length];
			for(int i = 0; i < _gachaDatas.Length; i++) { _gachaDatas[i] = new ResponseUserGachaListGachaData(response.gachaDatas[i]); }
		}
	}

	public class ResponseUserGachaListGachaData
	{
		public ValueUInt _gachaID;
		public ValueInt _gachaType;
		public DateTime _endTime;
		public ValueUInt _goodsID;
		public ValueUInt[] _bannerCharaIDs;
		public ValueInt _displayPriority;
		public ValueInt _singleNormalPrice;
		public ValueInt _multiNormalPrice;
		public ValueInt _paidLimitedNormalPrice;
		public ValueInt _singleSalePrice;
		public ValueInt _multiSalePrice;
		public ValueInt _paidLimitedSalePrice;
		public DateTime _discountEndTime;
		public ValueInt _stopperValue;
		public ValueInt _stopperCount;
		public ValueInt _dailyLimitedPrice;
		public bool _dailyLimitedTodayPlayFlag;
		public DateTime _dailyLimitedBeginTime;
		public DateTime _dailyLimitedEndTime;
		public ValueInt _singleBonusPremiumPoint;
		public ValueInt _multiBonusPremiumPoint;

		public ResponseUserGachaListGachaData(Network.NetworkCommand.ResponseUserGachaListGachaData response)
		{
			_gachaID = new ValueUInt(response.gachaID);
			_gachaType = new ValueInt(response.gachaType);
			_endTime = string.IsNullOrEmpty(response.endTime) ? new DateTime() : DateTime.Parse(response.endTime);
			_goodsID = new ValueUInt(response.goodsID);
			_bannerCharaIDs = new ValueUInt[response.bannerCharaIDs.Length];
			for(int i = 0; i < _bannerCharaIDs.Length; i++) { _bannerCharaIDs[i] = new ValueUInt(response.bannerCharaIDs[i]); }
			_displayPriority = new ValueInt(response.displayPriority);
			_singleNormalPrice = new ValueInt(response.singleNormalPrice);
			_multiNormalPrice = new ValueInt(response.multiNormalPrice);
			_paidLimitedNormalPrice = new ValueInt(response.paidLimitedNormalPrice);
			_singleSalePrice = new ValueInt(response.singleSalePrice);
			_multiSalePrice = new ValueInt(response.multiSalePrice);
			_paidLimitedSalePrice = new ValueInt(response.paidLimitedSalePrice);
			_discountEndTime = string.IsNullOrEmpty(response.discountEndTime) ? new DateTime() : DateTime.Parse(response.discountEndTime);
			_stopperValue = new ValueInt(response.stopperValue);
			_stopperCount = new ValueInt(response.stopperCount);
			_dailyLimitedPrice = new ValueInt(response.dailyLimitedPrice);
			_dailyLimitedTodayPlayFlag = response.dailyLimitedTodayPlayFlag;
			_dailyLimitedBeginTime = string.IsNullOrEmpty(response.dailyLimitedBeginTime) ? new DateTime() : DateTime.Parse(response.dailyLimitedBeginTime);
			_dailyLimitedEndTime = string.IsNullOrEmpty(response.dailyLimitedEndTime) ? new DateTime() : DateTime.Parse(response.dailyLimitedEndTime);
			_singleBonusPremiumPoint = new ValueInt(response.singleBonusPremiumPoint);
			_multiBonusPremiumPoint = new ValueInt(response.multiBonusPremiumPoint);
		}
	}

	public class ResponseUserGachaTicketTry
	{
		public ValueInt _stopperCount;
		public ResponseUserGachaTicketTryCharaData[] _charaDatas;

		public ResponseUserGachaTicketTry(Network.NetworkCommand.ResponseUserGachaTicketTry response)
		{
			_stopperCount = new ValueInt(response.stopperCount);
			_charaDatas = new ResponseUserGachaTicketTryCharaData[response.charaDatas.Length];
			for(int i = 0; i < _charaDatas.Length; i++) { _charaDatas[i] = new ResponseUserGachaTicketTryCharaData(response.charaDatas[i]); }
		}
	}

	public class ResponseUserGachaTicketTryCharaData
	{
		public ValueUInt _charaID;
		public ValueUInt _MCharaID;

		public ResponseUserGachaTicketTryCharaData(Network.NetworkCommand.ResponseUserGachaTicketTryCharaData response)
		{
			_charaID = new ValueUInt(response.charaID);
			_MCharaID = new ValueUInt(response.MCharaID);
		}
	}

	public class ResponseUserGoodsExchange
	{
		public ValueUInt _goodsID;
		public ValueInt _count;

		public ResponseUserGoodsExchange(Network.NetworkCommand.ResponseUserGoodsExchange response)
		{
			_goodsID = new ValueUInt(response.goodsID);
			_count = new ValueInt(response.count);
		}
	}

	public class ResponseUserGoodsList
	{
		public ResponseUserGoodsListGoodsData[] _goodsDatas;

		public ResponseUserGoodsList(Network.NetworkCommand.ResponseUserGoodsList response)
		{
			_goodsDatas = new ResponseUserGoodsListGoodsData[response.goodsDatas.Length];
			for(int i = 0; i < _goodsDatas.Length; i++) { _goodsDatas[i] = new ResponseUserGoodsListGoodsData(response.goodsDatas[i]); }
		}
	}

	public class ResponseUserGoodsListGoodsData
	{
		public ValueUInt _goodsID;
		public ValueInt _count;

		public ResponseUserGoodsListGoodsData(Network.NetworkCommand.ResponseUserGoodsListGoodsData response)
		{
			_goodsID = new ValueUInt(response.goodsID);
			_count = new ValueInt(response.count);
		}
	}

	public class ResponseUserHelperList
	{
		public ResponseUserHelperListHelperData[] _helperDatas;

		public ResponseUserHelperList(Network.NetworkCommand.ResponseUserHelperList response)
		{
			_helperDatas = new ResponseUserHelperListHelperData[response.helperDatas.Length];
			for(int i = 0; i < _helperDatas.Length; i++) { _helperDatas[i] = new ResponseUserHelperListHelperData(response.helperDatas[i]); }
		}
	}

	public class ResponseUserHelperListAutoSkillData
	{
		public ValueUInt _autoSkillID;
		public ValueInt _level;

		public ResponseUserHelperListAutoSkillData(Network.NetworkCommand.ResponseUserHelperListAutoSkillData response)
		{
			_autoSkillID = new ValueUInt(response.autoSkillID);
			_level = new ValueInt(response.level);
		}
	}

	public class ResponseUserHelperListEquipmentData
	{
		public ValueUInt _equipmentID;
		public ValueInt _correctionValue;

		public ResponseUserHelperListEquipmentData(Network.NetworkCommand.ResponseUserHelperListEquipmentData response)
		{
			_equipmentID = new ValueUInt(response.equipmentID);
			_correctionValue = new ValueInt(response.correctionValue);
		}
	}

	public class ResponseUserHelperListHelperData
	{
		public ValueULong _helperPlayerID;
		public string _name;
		public ValueUInt _charaID;
		public ValueInt _level;
		public ResponseUserHelperListEquipmentData[] _equipmentDatas;
		public ResponseUserHelperListAutoSkillData[] _autoSkillDatas;
		public ValueInt _meat;
		public ValueInt _fish;
		public ValueInt _vegetable;
		public ValueInt[] _cookParameters;
		public ValueInt _cookingCount;
		public bool _NPCFlag;
		public bool _groupFlag;
		public ValueUInt _restaurantRank;
		public DateTime _lastLoginTime;
		public ValueInt _solcheType;

		public ResponseUserHelperListHelperData(Network.NetworkCommand.ResponseUserHelperListHelperData response)
		{
			_helperPlayerID = new ValueULong(response.helperPlayerID);
			_name = response.name;
			_charaID = new ValueUInt(response.charaID);
			_level = new ValueInt(response.level);
			_equipmentDatas = new ResponseUserHelperListEquipmentData[response.equipmentDatas.Length];
			for(int i = 0; i < _equipmentDatas.Length; i++) { _equipmentDatas[i] = new ResponseUserHelperListEquipmentData(response.equipmentDatas[i]); }
			_autoSkillDatas = new ResponseUserHelperListAutoSkillData[response.autoSkillDatas.Length];
			for(int i = 0; i < _autoSkillDatas.Length; i++) { _autoSkillDatas[i] = new ResponseUserHelperListAutoSkillData(response.autoSkillDatas[i]); }
			_meat = new ValueInt(response.meat);
			_fish = new ValueInt(response.fish);
			_vegetable = new ValueInt(response.vegetable);
			_cookParameters = new ValueInt[response.cookParameters.Length];
			for(int i = 0; i < _cookParameters.Length; i++) { _cookParameters[i] = new ValueInt(response.cookParameters[i]); }
			_cookingCount = new ValueInt(response.cookingCount);
			_NPCFlag = response.NPCFlag;
			_groupFlag = response.groupFlag;
			_restaurantRank = new ValueUInt(response.restaurantRank);
			_lastLoginTime = string.IsNullOrEmpty(response.lastLoginTime) ? new DateTime() : DateTime.Parse(response.lastLoginTime);
			_solcheType = new ValueInt(response.solcheType);
		}
	}

	public class ResponseUserInfo
	{
		public ValueULong _playerID;
		public string _playerName;
		public ValueULong _informationID;

		public ResponseUserInfo(Network.NetworkCommand.ResponseUserInfo response)
		{
			_playerID = new ValueULong(response.playerID);
			_playerName = response.playerName;
			_informationID = new ValueULong(response.informationID);
		}
	}

	public class ResponseUserIngredientHarvestReward
	{
		public ResponseUserIngredientHarvestRewardHarvestData[] _harvestDatas;

		public ResponseUserIngredientHarvestReward(Network.NetworkCommand.ResponseUserIngredientHarvestReward response)
		{
			_harvestDatas = new ResponseUserIngredientHarvestRewardHarvestData[response.harvestDatas.Length];
			for(int i = 0; i < _harvestDatas.Length; i++) { _harvestDatas[i] = new ResponseUserIngredientHarvestRewardHarvestData(response.harvestDatas[i]); }
		}
	}

	public class ResponseUserIngredientHarvestRewardHarvestData
	{
		public ValueUInt _ingredientID;
		public ValueInt _quantity;

		public ResponseUserIngredientHarvestRewardHarvestData(Network.NetworkCommand.ResponseUserIngredientHarvestRewardHarvestData response)
		{
			_ingredientID = new ValueUInt(response.ingredientID);
			_quantity = new ValueInt(response.quantity);
		}
	}

	public class ResponseUserIngredientHarvestUpdate
	{
		public ResponseUserIngredientHarvestUpdateHarvestIngredientData[] _ingredientDatas;
		public DateTime _nextHarvestTime;

		public ResponseUserIngredientHarvestUpdate(Network.NetworkCommand.ResponseUserIngredientHarvestUpdate response)
		{
			_ingredientDatas = new ResponseUserIngredientHarvestUpdateHarvestIngredientData[response.ingredientDatas.Length];
			for(int i = 0; i < _ingredientDatas.Length; i++) { _ingredientDatas[i] = new ResponseUserIngredientHarvestUpdateHarvestIngredientData(response.ingredientDatas[i]); }
			_nextHarvestTime = string.IsNullOrEmpty(response.nextHarvestTime) ? new DateTime() : DateTime.Parse(response.nextHarvestTime);
		}
	}

	public class ResponseUserIngredientHarvestUpdateHarvestIngredientData
	{
		public ValueInt _slotNumber;
		public ValueUInt _ingredientID;
		public ValueInt _quantity;

		public ResponseUserIngredientHarvestUpdateHarvestIngredientData()
		{
		}

		public ResponseUserIngredientHarvestUpdateHarvestIngredientData(Network.NetworkCommand.ResponseUserIngredientHarvestUpdateHarvestIngredientData response)
		{
			_slotNumber = new ValueInt(response.slotNumber);
			_ingredientID = new ValueUInt(response.ingredientID);
			_quantity = new ValueInt(response.quantity);
		}
	}

	public class ResponseUserIngredientList
	{
		public ResponseUserIngredientList(Network.NetworkCommand.ResponseUserIngredientList response)
		{
		}
	}

	public class ResponseUserIngredientSale
	{
		public ValueInt _gold;

		public ResponseUserIngredientSale(Network.NetworkCommand.ResponseUserIngredientSale response)
		{
			_gold = new ValueInt(response.gold);
		}
	}

	public class ResponseUserMyshareFoodList
	{
		public ResponseUserMyshareFoodListMyshareFoodData[] _myShareFoodDatas;

		public ResponseUserMyshareFoodList(Network.NetworkCommand.ResponseUserMyshareFoodList response)
		{
			_myShareFoodDatas = new ResponseUserMyshareFoodListMyshareFoodData[response.myShareFoodDatas.Length];
			for(int i = 0; i < _myShareFoodDatas.Length; i++) { _myShareFoodDatas[i] = new ResponseUserMyshareFoodListMyshareFoodData(response.myShareFoodDatas[i]); }
		}
	}

	public class ResponseUserMyshareFoodListCharaData
	{
		public ValueUInt _charaID;

		public ResponseUserMyshareFoodListCharaData(Network.NetworkCommand.ResponseUserMyshareFoodListCharaData response)
		{
			_charaID = new ValueUInt(response.charaID);
		}
	}

	public class ResponseUserMyshareFoodListEatUserData
	{
		public DateTime _eatTime;
		public ValueULong _playerID;
		public string _playerName;
		public bool _groupFlag;
		public ResponseUserMyshareFoodListCharaData _charaData;
		public bool _acceptanceFlag;

		public ResponseUserMyshareFoodListEatUserData(Network.NetworkCommand.ResponseUserMyshareFoodListEatUserData response)
		{
			_eatTime = string.IsNullOrEmpty(response.eatTime) ? new DateTime() : DateTime.Parse(response.eatTime);
			_playerID = new ValueULong(response.playerID);
			_playerName = response.playerName;
			_groupFlag = response.groupFlag;
			_charaData = new ResponseUserMyshareFoodListCharaData(response.charaData);
			_acceptanceFlag = response.acceptanceFlag;
		}
	}

	public class ResponseUserMyshareFoodListMyshareFoodData
	{
		public ValueUInt _MShareFoodID;
		public ValueUInt _foodID;
		public DateTime _publicationTime;
		public ValueInt _quality;
		public ValueInt _eatNum;
		public ResponseUserMyshareFoodListEatUserData[] _eatUserDatas;

		public ResponseUserMyshareFoodListMyshareFoodData(Network.NetworkCommand.ResponseUserMyshareFoodListMyshareFoodData response)
		{
			_MShareFoodID = new ValueUInt(response.MShareFoodID);
			_foodID = new ValueUInt(response.foodID);
			_publicationTime = string.IsNullOrEmpty(response.publicationTime) ? new DateTime() : DateTime.Parse(response.publicationTime);
			_quality = new ValueInt(response.quality);
			_eatNum = new ValueInt(response.eatNum);
			_eatUserDatas = new ResponseUserMyshareFoodListEatUserData[response.eatUserDatas.Length];
			for(int i = 0; i < _eatUserDatas.Length; i++) { _eatUserDatas[i] = new ResponseUserMyshareFoodListEatUserData(response.eatUserDatas[i]); }
		}
	}

	public class ResponseUserMyshareFoodReward
	{
		public ValueInt _gold;

		public ResponseUserMyshareFoodReward(Network.NetworkCommand.ResponseUserMyshareFoodReward response)
		{
			_gold = new ValueInt(response.gold);
		}
	}

	public class ResponseUserPartyList
	{
		public ResponseUserPartyListPartySetData[] _partySetDatas;

		public ResponseUserPartyList(Network.NetworkCommand.ResponseUserPartyList response)
		{
			_partySetDatas = new ResponseUserPartyListPartySetData[response.partySetDatas.Length];
			for(int i = 0; i < _partySetDatas.Length; i++) { _partySetDatas[i] = new ResponseUserPartyListPartySetData(response.partySetDatas[i]); }
		}
	}

	public class ResponseUserPartyListPartyCharaData
	{
		public ValueUInt _MCharaID;
		public ValueUInt[] _MEquipmentIDs;

		public ResponseUserPartyListPartyCharaData(Network.NetworkCommand.ResponseUserPartyListPartyCharaData response)
		{
			_MCharaID = new ValueUInt(response.MCharaID);
			_MEquipmentIDs = new ValueUInt[response.MEquipmentIDs.Length];
			for(int i = 0; i < _MEquipmentIDs.Length; i++) { _MEquipmentIDs[i] = new ValueUInt(response.MEquipmentIDs[i]); }
		}
	}

	public class ResponseUserPartyListPartySetData
	{
		public ResponseUserPartyListPartyCharaData[] _partyCharaDatas;

		public ResponseUserPartyListPartySetData(Network.NetworkCommand.ResponseUserPartyListPartySetData response)
		{
			_partyCharaDatas = new ResponseUserPartyListPartyCharaData[response.partyCharaDatas.Length];
			for(int i = 0; i < _partyCharaDatas.Length; i++) { _partyCharaDatas[i] = new ResponseUserPartyListPartyCharaData(response.partyCharaDatas[i]); }
		}
	}

	public class ResponseUserPlayer
	{
		public ValueULong _playerID;
		public string _playerName;
		public ValueInt _solcheType;
		public bool _realFriendFlag;
		public bool _followFlag;
		public bool _followerFlag;
		public bool _groupFlag;
		public ResponseUserPlayerCharaData _profileCharaData;
		public ResponseUserPlayerCharaData[] _partyCharaDatas;
		public DateTime _lastLoginTime;
		public ValueUInt _restaurantRank;
		public ValueInt _challengeDungeonReachingFloor;
		public ValueInt _challengeDungeon2ReachingFloor;
		public ValueUInt _progressAreaID;
		public ValueInt _followerNum;

		public ResponseUserPlayer(Network.NetworkCommand.ResponseUserPlayer response)
		{
			_playerID = new ValueULong(response.playerID);
			_playerName = response.playerName;
			_solcheType = new ValueInt(response.solcheType);
			_realFriendFlag = response.realFriendFlag;
			_followFlag = response.followFlag;
			_followerFlag = response.followerFlag;
			_groupFlag = response.groupFlag;
			_profileCharaData = new ResponseUserPlayerCharaData(response.profileCharaData);
			_partyCharaDatas = new ResponseUserPlayerCharaData[response.partyCharaDatas.Length];
			for(int i = 0; i < _partyCharaDatas.Length; i++) { _partyCharaDatas[i] = new ResponseUserPlayerCharaData(response.partyCharaDatas[i]); }
			_lastLoginTime = string.IsNullOrEmpty(response.lastLoginTime) ? new DateTime() : DateTime.Parse(response.lastLoginTime);
			_restaurantRank = new ValueUInt(response.restaurantRank);
			_challengeDungeonReachingFloor = new ValueInt(response.challengeDungeonReachingFloor);
			_challengeDungeon2ReachingFloor = new ValueInt(response.challengeDungeon2ReachingFloor);
			_progressAreaID = new ValueUInt(response.progressAreaID);
			_followerNum = new ValueInt(response.followerNum);
		}
	}

	public class ResponseUserPlayerAutoSkillData
	{
		public ValueUInt _autoSkillID;
		public ValueInt _level;

		public ResponseUserPlayerAutoSkillData(Network.NetworkCommand.ResponseUserPlayerAutoSkillData response)
		{
			_autoSkillID = new ValueUInt(response.autoSkillID);
			_level = new ValueInt(response.level);
		}
	}

	public class ResponseUserPlayerCharaData
	{
		public ValueInt _level;
		public ResponseUserPlayerEquipmentData[] _equipmentDatas;
		public ResponseUserPlayerAutoSkillData[] _autoSkillDatas;

		public ResponseUserPlayerCharaData(Network.NetworkCommand.ResponseUserPlayerCharaData response)
		{
			_level = new ValueInt(response.level);
			_equipmentDatas = new ResponseUserPlayerEquipmentData[response.equipmentDatas.Length];
			for(int i = 0; i < _equipmentDatas.Length; i++) { _equipmentDatas[i] = new ResponseUserPlayerEquipmentData(response.equipmentDatas[i]); }
			_autoSkillDatas = new ResponseUserPlayerAutoSkillData[response.autoSkillDatas.Length];
			for(int i = 0; i < _autoSkillDatas.Length; i++) { _autoSkillDatas[i] = new ResponseUserPlayerAutoSkillData(response.autoSkillDatas[i]); }
		}
	}

	public class ResponseUserPlayerEquipmentData
	{
		public ValueUInt _equipmentID;
		public ValueInt _correctionValue;

		public ResponseUserPlayerEquipmentData(Network.NetworkCommand.ResponseUserPlayerEquipmentData response)
		{
			_equipmentID = new ValueUInt(response.equipmentID);
			_correctionValue = new ValueInt(response.correctionValue);
		}
	}

	public class ResponseUserPremiumPointExchange
	{
		public ValueInt _premiumPoint;

		public ResponseUserPremiumPointExchange(Network.NetworkCommand.ResponseUserPremiumPointExchange response)
		{
			_premiumPoint = new ValueInt(response.premiumPoint);
		}
	}

	public class ResponseUserPremiumPointList
	{
		public ResponseUserPremiumPointListPrizeData[] _prizeDatas;

		public ResponseUserPremiumPointList(Network.NetworkCommand.ResponseUserPremiumPointList response)
		{
			_prizeDatas = new ResponseUserPremiumPointListPrizeData[response.prizeDatas.Length];
			for(int i = 0; i < _prizeDatas.Length; i++) { _prizeDatas[i] = new ResponseUserPremiumPointListPrizeData(response.prizeDatas[i]); }
		}
	}

	public class ResponseUserPremiumPointListPrizeData
	{
		public ValueUInt _premiumPointPrizeID;
		public ValueUInt _rewardID;
		public ValueInt _exchangeNum;
		public ValueInt _exchangePoint;
		public bool _weeklyFlag;

		public ResponseUserPremiumPointListPrizeData(Network.NetworkCommand.ResponseUserPremiumPointListPrizeData response)
		{
			_premiumPointPrizeID = new ValueUInt(response.premiumPointPrizeID);
			_rewardID = new ValueUInt(response.rewardID);
			_exchangeNum = new ValueInt(response.exchangeNum);
			_exchangePoint = new ValueInt(response.exchangePoint);
			_weeklyFlag = response.weeklyFlag;
		}
	}

	public class ResponseUserPresentBoxChara
	{
		public ValueUInt _MCharaID;

		public ResponseUserPresentBoxChara(Network.NetworkCommand.ResponseUserPresentBoxChara response)
		{
			_MCharaID = new ValueUInt(response.MCharaID);
		}
	}

	public class ResponseUserPresentBoxCookware
	{
		public ValueUInt _cookwareID;
		public ValueInt _count;

		public ResponseUserPresentBoxCookware(Network.NetworkCommand.ResponseUserPresentBoxCookware response)
		{
			_cookwareID = new ValueUInt(response.cookwareID);
			_count = new ValueInt(response.count);
		}
	}

	public class ResponseUserPresentBoxEquipment
	{
		public ValueUInt _MEquipmentID;

		public ResponseUserPresentBoxEquipment(Network.NetworkCommand.ResponseUserPresentBoxEquipment response)
		{
			_MEquipmentID = new ValueUInt(response.MEquipmentID);
		}
	}

	public class ResponseUserPresentBoxFoodEat
	{
		public ValueUInt _presentID;
		public ResponseUserPresentBoxFoodEatEatCharaData _eatCharaData;

		public ResponseUserPresentBoxFoodEat(Network.NetworkCommand.ResponseUserPresentBoxFoodEat response)
		{
			_presentID = new ValueUInt(response.presentID);
			_eatCharaData = new ResponseUserPresentBoxFoodEatEatCharaData(response.eatCharaData);
		}
	}

	public class ResponseUserPresentBoxFoodEatEatCharaData
	{
		public ValueInt _level;
		public ValueInt _meat;
		public ValueInt _fish;
		public ValueInt _vegetable;
		public ValueUInt _getAutoSkillID;
		public ValueInt _getAutoSkillSlotNumber;
		public ValueInt _getAutoSkillLevel;

		public ResponseUserPresentBoxFoodEatEatCharaData(Network.NetworkCommand.ResponseUserPresentBoxFoodEatEatCharaData response)
		{
			_level = new ValueInt(response.level);
			_meat = new ValueInt(response.meat);
			_fish = new ValueInt(response.fish);
			_vegetable = new ValueInt(response.vegetable);
			_getAutoSkillID = new ValueUInt(response.getAutoSkillID);
			_getAutoSkillSlotNumber = new ValueInt(response.getAutoSkillSlotNumber);
			_getAutoSkillLevel = new ValueInt(response.getAutoSkillLevel);
		}
	}

	public class ResponseUserPresentBoxGem
	{
		public ValueInt _gem;

		public ResponseUserPresentBoxGem(Network.NetworkCommand.ResponseUserPresentBoxGem response)
		{
			_gem = new ValueInt(response.gem);
		}
	}

	public class ResponseUserPresentBoxGold
	{
		public ValueInt _gold;

		public ResponseUserPresentBoxGold(Network.NetworkCommand.ResponseUserPresentBoxGold response)
		{
			_gold = new ValueInt(response.gold);
		}
	}

	public class ResponseUserPresentBoxGoods
	{
		public ValueUInt _goodsID;
		public ValueInt _count;

		public ResponseUserPresentBoxGoods(Network.NetworkCommand.ResponseUserPresentBoxGoods response)
		{
			_goodsID = new ValueUInt(response.goodsID);
			_count = new ValueInt(response.count);
		}
	}

	public class ResponseUserPresentBoxIngredient
	{
		public ValueUInt _ingredientID;
		public ValueInt _normalCount;
		public ValueInt _specialCount;

		public ResponseUserPresentBoxIngredient(Network.NetworkCommand.ResponseUserPresentBoxIngredient response)
		{
			_ingredientID = new ValueUInt(response.ingredientID);
			_normalCount = new ValueInt(response.normalCount);
			_specialCount = new ValueInt(response.specialCount);
		}
	}

	public class ResponseUserPresentBoxList
	{
		public ResponseUserPresentBoxListPresentData[] _presentDatas;

		public ResponseUserPresentBoxList()
		{
		}

		public ResponseUserPresentBoxList(Network.NetworkCommand.ResponseUserPresentBoxList response)
		{
			_presentDatas = new ResponseUserPresentBoxListPresentData[response.presentDatas.Length];
			for(int i = 0; i < _presentDatas.Length; i++) { _presentDatas[i] = new ResponseUserPresentBoxListPresentData(response.presentDatas[i]); }
		}
	}

	public class ResponseUserPresentBoxListPresentData
	{
		public ValueUInt _MPresentID;
		public ValueUInt _presentID;
		public ValueInt _count;
		public ValueInt[] _stateValues;
		public ValueInt _presentCategory;
		public string _presentMessage;
		public DateTime _presentTime;

		public ResponseUserPresentBoxListPresentData(Network.NetworkCommand.ResponseUserPresentBoxListPresentData response)
		{
			_MPresentID = new ValueUInt(response.MPresentID);
			_presentID = new ValueUInt(response.presentID);
			_count = new ValueInt(response.count);
			_stateValues = new ValueInt[response.stateValues.Length];
			for(int i = 0; i < _stateValues.Length; i++) { _stateValues[i] = new ValueInt(response.stateValues[i]); }
			_presentCategory = new ValueInt(response.presentCategory);
			_presentMessage = response.presentMessage;
			_presentTime = string.IsNullOrEmpty(response.presentTime) ? new DateTime() : DateTime.Parse(response.presentTime);
		}
	}

	public class ResponseUserProfile
	{
		public ValueInt _solcheType;
		public bool _solcheTutorialChangedFlag;
		public bool _solcheFirstChangedFlag;
		public ValueUInt _MCharaID;
		public ValueUInt[] _equipmentIDs;
		public ValueInt _challengeDungeonReachingFloor;
		public ValueInt _challengeDungeon2ReachingFloor;
		public bool _paidLimitedTodayPlayFlag;
		public bool _onceDayDungeonPlayFlag;

		public ResponseUserProfile(Network.NetworkCommand.ResponseUserProfile response)
		{
			_solcheType = new ValueInt(response.solcheType);
			_solcheTutorialChangedFlag = response.solcheTutorialChangedFlag;
			_solcheFirstChangedFlag = response.solcheFirstChangedFlag;
			_MCharaID = new ValueUInt(response.MCharaID);
			_equipmentIDs = new ValueUInt[response.equipmentIDs.Length];
			for(int i = 0; i < _equipmentIDs.Length; i++) { _equipmentIDs[i] = new ValueUInt(response.equipmentIDs[i]); }
			_challengeDungeonReachingFloor = new ValueInt(response.challengeDungeonReachingFloor);
			_challengeDungeon2ReachingFloor = new ValueInt(response.challengeDungeon2ReachingFloor);
			_paidLimitedTodayPlayFlag = response.paidLimitedTodayPlayFlag;
			_onceDayDungeonPlayFlag = response.onceDayDungeonPlayFlag;
		}
	}

	public class ResponseUserRankingEvent
	{
		public ResponseUserRankingEventPlayerData[] _playerDatas;
		public DateTime _updateDateTime;

		public ResponseUserRankingEvent(Network.NetworkCommand.ResponseUserRankingEvent response)
		{
			_playerDatas = new ResponseUserRankingEventPlayerData[response.playerDatas.Length];
			for(int i = 0; i < _playerDatas.Length; i++) { _playerDatas[i] = new ResponseUserRankingEventPlayerData(response.playerDatas[i]); }
			_updateDateTime = string.IsNullOrEmpty(response.updateDateTime) ? new DateTime() : DateTime.Parse(response.updateDateTime);
		}
	}

	public class ResponseUserRankingEventCharaData
	{
		public ValueUInt _charaID;
		public ValueInt _level;

		public ResponseUserRankingEventCharaData(Network.NetworkCommand.ResponseUserRankingEventCharaData response)
		{
			_charaID = new ValueUInt(response.charaID);
			_level = new ValueInt(response.level);
		}
	}

	public class ResponseUserRankingEventPlayerData
	{
		public ValueULong _playerID;
		public string _playerName;
		public ValueInt _solcheType;
		public ResponseUserRankingEventCharaData _charaData;
		public ValueInt _point;
		public ValueInt _rank;

		public ResponseUserRankingEventPlayerData(Network.NetworkCommand.ResponseUserRankingEventPlayerData response)
		{
			_playerID = new ValueULong(response.playerID);
			_playerName = response.playerName;
			_solcheType = new ValueInt(response.solcheType);
			_charaData = new ResponseUserRankingEventCharaData(response.charaData);
			_point = new ValueInt(response.point);
			_rank = new ValueInt(response.rank);
		}
	}

	public class ResponseUserRankingEventResult
	{
		public ValueUInt _eventID;
		public ValueInt _entryNum;
		public ValueInt _rank;
		public ValueInt _rankIndex;
		public ValueInt _point;

		public ResponseUserRankingEventResult(Network.NetworkCommand.ResponseUserRankingEventResult response)
		{
			_eventID = new ValueUInt(response.eventID);
			_entryNum = new ValueInt(response.entryNum);
			_rank = new ValueInt(response.rank);
			_rankIndex = new ValueInt(response.rankIndex);
			_point = new ValueInt(response.point);
		}
	}

	public class ResponseUserRankingList
	{
		public ResponseUserRankingListNormalRankingData _normalRankingData;
		public ResponseUserRankingListEventRankingData _eventRankingData;

		public ResponseUserRankingList(Network.NetworkCommand.ResponseUserRankingList response)
		{
			_normalRankingData = new ResponseUserRankingListNormalRankingData(response.normalRankingData);
			_eventRankingData = new ResponseUserRankingListEventRankingData(response.eventRankingData);
		}
	}

	public class ResponseUserRankingListEventRankingData
	{
		public ValueUInt _eventID;
		public ValueInt _entryNum;
		public ValueInt _rank;
		public ValueInt _rankIndex;
		public ValueInt _point;

		public ResponseUserRankingListEventRankingData(Network.NetworkCommand.ResponseUserRankingListEventRankingData response)
		{
			_eventID = new ValueUInt(response.eventID);
			_entryNum = new ValueInt(response.entryNum);
			_rank = new ValueInt(response.rank);
			_rankIndex = new ValueInt(response.rankIndex);
			_point = new ValueInt(response.point);
		}
	}

	public class ResponseUserRankingListNormalRankingData
	{
		public ValueUInt _MGroupID;
		public ValueUInt _targetDungeonID;

		public ResponseUserRankingListNormalRankingData(Network.NetworkCommand.ResponseUserRankingListNormalRankingData response)
		{
			_MGroupID = new ValueUInt(response.MGroupID);
			_targetDungeonID = new ValueUInt(response.targetDungeonID);
		}
	}

	public class ResponseUserRankingNormal
	{
		public ValueInt _areaRate;
		public ResponseUserRankingNormalMyData _myData;
		public ResponseUserRankingNormalPlayerData[] _playerDatas;
		public DateTime _beginDateTime;
		public DateTime _endDateTime;

		public ResponseUserRankingNormal(Network.NetworkCommand.ResponseUserRankingNormal response)
		{
			_areaRate = new ValueInt(response.areaRate);
			_myData = new ResponseUserRankingNormalMyData(response.myData);
			_playerDatas = new ResponseUserRankingNormalPlayerData[response.playerDatas.Length];
			for(int i = 0; i < _playerDatas.Length; i++) { _playerDatas[i] = new ResponseUserRankingNormalPlayerData(response.playerDatas[i]); }
			_beginDateTime = string.IsNullOrEmpty(response.beginDateTime) ? new DateTime() : DateTime.Parse(response.beginDateTime);
			_endDateTime = string.IsNullOrEmpty(response.endDateTime) ? new DateTime() : DateTime.Parse(response.endDateTime);
		}
	}

	public class ResponseUserRankingNormalCharaData
	{
		public ValueUInt _charaID;
		public ValueInt _level;

		public ResponseUserRankingNormalCharaData(Network.NetworkCommand.ResponseUserRankingNormalCharaData response)
		{
			_charaID = new ValueUInt(response.charaID);
			_level = new ValueInt(response.level);
		}
	}

	public class ResponseUserRankingNormalMyData
	{
		public ValueInt _shareFoodPopularity;
		public ValueInt _challengeDungeonClearFloor;
		public ValueInt _getIngredientNum;

		public ResponseUserRankingNormalMyData(Network.NetworkCommand.ResponseUserRankingNormalMyData response)
		{
			_shareFoodPopularity = new ValueInt(response.shareFoodPopularity);
			_challengeDungeonClearFloor = new ValueInt(response.challengeDungeonClearFloor);
			_getIngredientNum = new ValueInt(response.getIngredientNum);
		}
	}

	public class ResponseUserRankingNormalPlayerData
	{
		public ValueULong _playerID;
		public string _playerName;
		public ValueInt _solcheType;
		public bool _groupFlag;
		public ResponseUserRankingNormalCharaData _charaData;
		public ValueInt _shareFoodPopularity;
		public ValueInt _challengeDungeonClearFloor;
		public ValueInt _getIngredientNum;

		public ResponseUserRankingNormalPlayerData(Network.NetworkCommand.ResponseUserRankingNormalPlayerData response)
		{
			_playerID = new ValueULong(response.playerID);
			_playerName = response.playerName;
			_solcheType = new ValueInt(response.solcheType);
			_groupFlag = response.groupFlag;
			_charaData = new ResponseUserRankingNormalCharaData(response.charaData);
			_shareFoodPopularity = new ValueInt(response.shareFoodPopularity);
			_challengeDungeonClearFloor = new ValueInt(response.challengeDungeonClearFloor);
			_getIngredientNum = new ValueInt(response.getIngredientNum);
		}
	}

	public class ResponseUserRankingNormalResult
	{
		public ValueUInt _MGroupID;
		public ValueInt _luckyOrder;

		public ResponseUserRankingNormalResult(Network.NetworkCommand.ResponseUserRankingNormalResult response)
		{
			_MGroupID = new ValueUInt(response.MGroupID);
			_luckyOrder = new ValueInt(response.luckyOrder);
		}
	}

	public class ResponseUserRestaurant
	{
		public ValueInt _rank;
		public ValueInt _EXP;

		public ResponseUserRestaurant(Network.NetworkCommand.ResponseUserRestaurant response)
		{
			_rank = new ValueInt(response.rank);
			_EXP = new ValueInt(response.EXP);
		}
	}

	public class ResponseUserRestaurantAutoskillUpdate
	{
		public ValueInt _autoSkillSlotNumber;
		public ValueUInt _autoSkillID;

		public ResponseUserRestaurantAutoskillUpdate(Network.NetworkCommand.ResponseUserRestaurantAutoskillUpdate response)
		{
			_autoSkillSlotNumber = new ValueInt(response.autoSkillSlotNumber);
			_autoSkillID = new ValueUInt(response.autoSkillID);
		}
	}

	public class ResponseUserRestaurantFoodEat
	{
		public ValueInt _nutrient;
		public ResponseUserRestaurantFoodEatFoodData[] _foodDatas;
		public ResponseUserRestaurantFoodEatCookCharaData _cookCharaData;
		public ResponseUserRestaurantFoodEatEatCharaData _eatCharaData;
		public ValueInt _restaurantEXP;
		public ValueInt _restaurantRank;

		public ResponseUserRestaurantFoodEat(Network.NetworkCommand.ResponseUserRestaurantFoodEat response)
		{
			_nutrient = new ValueInt(response.nutrient);
			_foodDatas = new ResponseUserRestaurantFoodEatFoodData[response.foodDatas.Length];
			for(int i = 0; i < _foodDatas.Length; i++) { _foodDatas[i] = new ResponseUserRestaurantFoodEatFoodData(response.foodDatas[i]); }
			_cookCharaData = new ResponseUserRestaurantFoodEatCookCharaData(response.cookCharaData);
			_eatCharaData = new ResponseUserRestaurantFoodEatEatCharaData(response.eatCharaData);
			_restaurantEXP = new ValueInt(response.restaurantEXP);
			_restaurantRank = new ValueInt(response.restaurantRank);
		}
	}

	public class ResponseUserRestaurantFoodEatAutoSkillData
	{
		public ValueUInt _getAutoSkillID;
		public ValueInt _getAutoSkillSlotNumber;
		public ValueInt _getAutoSkillLevel;

		public ResponseUserRestaurantFoodEatAutoSkillData()
		{
		}

		public ResponseUserRestaurantFoodEatAutoSkillData(Network.NetworkCommand.ResponseUserRestaurantFoodEatAutoSkillData response)
		{
			_getAutoSkillID = new ValueUInt(response.getAutoSkillID);
			_getAutoSkillSlotNumber = new ValueInt(response.getAutoSkillSlotNumber);
			_getAutoSkillLevel = new ValueInt(response.getAutoSkillLevel);
		}
	}

	public class ResponseUserRestaurantFoodEatCookCharaData
	{
		public ValueInt[] _cookParameters;

		public ResponseUserRestaurantFoodEatCookCharaData(Network.NetworkCommand.ResponseUserRestaurantFoodEatCookCharaData response)
		{
			_cookParameters = new ValueInt[response.cookParameters.Length];
			for(int i = 0; i < _cookParameters.Length; i++) { _cookParameters[i] = new ValueInt(response.cookParameters[i]); }
		}
	}

	public class ResponseUserRestaurantFoodEatEatCharaData
	{
		public ValueInt _level;
		public ValueInt _meat;
		public ValueInt _fish;
		public ValueInt _vegetable;
		public ResponseUserRestaurantFoodEatAutoSkillData[] _autoSkillDatas;

		public ResponseUserRestaurantFoodEatEatCharaData(Network.NetworkCommand.ResponseUserRestaurantFoodEatEatCharaData response)
		{
			_level = new ValueInt(response.level);
			_meat = new ValueInt(response.meat);
			_fish = new ValueInt(response.fish);
			_vegetable = new ValueInt(response.vegetable);
			_autoSkillDatas = new ResponseUserRestaurantFoodEatAutoSkillData[response.autoSkillDatas.Length];
			for(int i = 0; i < _autoSkillDatas.Length; i++) { _autoSkillDatas[i] = new ResponseUserRestaurantFoodEatAutoSkillData(response.autoSkillDatas[i]); }
		}
	}

	public class ResponseUserRestaurantFoodEatFoodData
	{
		public bool _shareFlag;
		public ValueInt _chefBonus;
		public ValueInt _quality;
		public ValueInt[] _specialIngredientBonus;
		public ValueInt _spiceBonus;
		public ValueInt _cookwareBonus;
		public ValueInt _originalityBonus;

		public ResponseUserRestaurantFoodEatFoodData()
		{
		}

		public ResponseUserRestaurantFoodEatFoodData(Network.NetworkCommand.ResponseUserRestaurantFoodEatFoodData response)
		{
			_shareFlag = response.shareFlag;
			_chefBonus = new ValueInt(response.chefBonus);
			_quality = new ValueInt(response.quality);
			_specialIngredientBonus = new ValueInt[response.specialIngredientBonus.Length];
			for(int i = 0; i < _specialIngredientBonus.Length; i++) { _specialIngredientBonus[i] = new ValueInt(response.specialIngredientBonus[i]); }
			_spiceBonus = new ValueInt(response.spiceBonus);
			_cookwareBonus = new ValueInt(response.cookwareBonus);
			_originalityBonus = new ValueInt(response.originalityBonus);
		}
	}

	public class ResponseUserRestaurantPermitfoodEat
	{
		public ResponseUserRestaurantPermitfoodEat(Network.NetworkCommand.ResponseUserRestaurantPermitfoodEat response)
		{
		}
	}

	public class ResponseUserRestaurantReward
	{
		public float _magnification;
		public ValueInt _gold;

		public ResponseUserRestaurantReward(Network.NetworkCommand.ResponseUserRestaurantReward response)
		{
			_magnification = response.magnification;
			_gold = new ValueInt(response.gold);
		}
	}

	public class ResponseUserRestaurantUpdate
	{
		public ValueInt _earningsGold;

		public ResponseUserRestaurantUpdate(Network.NetworkCommand.ResponseUserRestaurantUpdate response)
		{
			_earningsGold = new ValueInt(response.earningsGold);
		}
	}

	public class ResponseUserShareFoodEat
	{
		public ValueInt _price;
		public ResponseUserShareFoodEatEatCharaData _eatCharaData;

		public ResponseUserShareFoodEat(Network.NetworkCommand.ResponseUserShareFoodEat response)
		{
			_price = new ValueInt(response.price);
			_eatCharaData = new ResponseUserShareFoodEatEatCharaData(response.eatCharaData);
		}
	}

	public class ResponseUserShareFoodEatEatCharaData
	{
		public ValueInt _level;
		public ValueInt _meat;
		public ValueInt _fish;
		public ValueInt _vegetable;
		public ValueUInt _getAutoSkillID;
		public ValueInt _getAutoSkillSlotNumber;
		public ValueInt _getAutoSkillLevel;

		public ResponseUserShareFoodEatEatCharaData(Network.NetworkCommand.ResponseUserShareFoodEatEatCharaData response)
		{
			_level = new ValueInt(response.level);
			_meat = new ValueInt(response.meat);
			_fish = new ValueInt(response.fish);
			_vegetable = new ValueInt(response.vegetable);
			_getAutoSkillID = new ValueUInt(response.getAutoSkillID);
			_getAutoSkillSlotNumber = new ValueInt(response.getAutoSkillSlotNumber);
			_getAutoSkillLevel = new ValueInt(response.getAutoSkillLevel);
		}
	}

	public class ResponseUserShareFoodList
	{
		public ResponseUserShareFoodListShareFoodData[] _shareFoodDatas;
		public DateTime _currentTime;

		public ResponseUserShareFoodList(Network.NetworkCommand.ResponseUserShareFoodList response)
		{
			_shareFoodDatas = new ResponseUserShareFoodListShareFoodData[response.shareFoodDatas.Length];
			for(int i = 0; i < _shareFoodDatas.Length; i++) { _shareFoodDatas[i] = new ResponseUserShareFoodListShareFoodData(response.shareFoodDatas[i]); }
			_currentTime = string.IsNullOrEmpty(response.currentTime) ? new DateTime() : DateTime.Parse(response.currentTime);
		}
	}

	public class ResponseUserShareFoodListShareFoodData
	{
		public ValueULong _playerID;
		public string _playerName;
		public bool _groupFlag;
		public ValueUInt _MShareFoodID;
		public ValueUInt _foodID;
		public ValueInt _eatNum;
		public ValueInt _quality;
		public DateTime _publicTime;

		public ResponseUserShareFoodListShareFoodData(Network.NetworkCommand.ResponseUserShareFoodListShareFoodData response)
		{
			_playerID = new ValueULong(response.playerID);
			_playerName = response.playerName;
			_groupFlag = response.groupFlag;
			_MShareFoodID = new ValueUInt(response.MShareFoodID);
			_foodID = new ValueUInt(response.foodID);
			_eatNum = new ValueInt(response.eatNum);
			_quality = new ValueInt(response.quality);
			_publicTime = string.IsNullOrEmpty(response.publicTime) ? new DateTime() : DateTime.Parse(response.publicTime);
		}
	}

	public class ResponseUserSolcheRequestList
	{
		public ResponseUserSolcheRequestListSolcheRequestData[] _solcheRequestDatas;

		public ResponseUserSolcheRequestList(Network.NetworkCommand.ResponseUserSolcheRequestList response)
		{
			_solcheRequestDatas = new ResponseUserSolcheRequestListSolcheRequestData[response.solcheRequestDatas.Length];
			for(int i = 0; i < _solcheRequestDatas.Length; i++) { _solcheRequestDatas[i] = new ResponseUserSolcheRequestListSolcheRequestData(response.solcheRequestDatas[i]); }
		}
	}

	public class ResponseUserSolcheRequestListSolcheRequestData
	{
		public ValueInt _slotNumber;
		public ValueUInt _solcheRequestID;
		public ValueUInt _rewardID;
		public ValueLong _count;

		public ResponseUserSolcheRequestListSolcheRequestData(Network.NetworkCommand.ResponseUserSolcheRequestListSolcheRequestData response)
		{
			_slotNumber = new ValueInt(response.slotNumber);
			_solcheRequestID = new ValueUInt(response.solcheRequestID);
			_rewardID = new ValueUInt(response.rewardID);
			_count = new ValueLong(response.count);
		}
	}

	public class ResponseUserSystemGet
	{
		public string _birthYearMonth;
		public ValueInt _cesaLimitAge;
		public ValueLong _chargeMoneyThisMonth;
		public string _iosDeviceToken;
		public string _androidRegistrationId;
		public ValueUInt _userID;
		public string _nativeTagName;

		public ResponseUserSystemGet()
		{
		}

		public ResponseUserSystemGet(Network.NetworkCommand.ResponseUserSystemGet response)
		{
			_birthYearMonth = response.birthYearMonth;
			_cesaLimitAge = new ValueInt(response.cesaLimitAge);
			_chargeMoneyThisMonth = new ValueLong(response.chargeMoneyThisMonth);
			_iosDeviceToken = response.iosDeviceToken;
			_androidRegistrationId = response.androidRegistrationId;
			_userID = new ValueUInt(response.userID);
			_nativeTagName = response.nativeTagName;
		}
	}

	public class ResponseUserTutorial
	{
		public ValueInt _tutorialProgress;
		public ValueULong _tutorialEndFlag;

		public ResponseUserTutorial(Network.NetworkCommand.ResponseUserTutorial response)
		{
			_tutorialProgress = new ValueInt(response.tutorialProgress);
			_tutorialEndFlag = new ValueULong(response.tutorialEndFlag);
		}
	}
}
