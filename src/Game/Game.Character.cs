/*
 * Presents one game character through a single set of properties, whatever record it came from:
 * the chara table alone, an owned character found by management ID, a party slot, a profile, a
 * helper, or a running dungeon. A static Create method picks a ReferenceDataType and stores the
 * source record. Each getter then branches on that type and reads the stored record, the global
 * Backup.BackupData stores or Table lookups. Dungeon-only values such as stat additions, skill
 * stock, charge and soul boost count live in Backup.BackupData.dungeonProcessInfo, keyed by party
 * index, so instances for the same slot share them. Battle stats come from the table by level,
 * plus equipment, soul boost and those additions, clamped to the Defines maxima.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
using Evlalin;
using Debug = Evlalin.Debug;

namespace Game
{
	/// <summary>
	/// Instances are built only through the static Create methods, since the constructor is
	/// protected. Fields left at InvalidID or at the invalid sentinels mean the value is not held
	/// here and must be resolved through the reference type.
	/// </summary>
	public class Character
	{
		/// <summary>
		/// Selects which stored record the property getters read. A fresh instance holds Table
		/// before any Initialize method runs, because Table is the enum's first member. Invalid is
		/// set when the character ID cannot be resolved after initialization.
		/// </summary>
		public enum ReferenceDataType
		{
			Table,							// 基本性能、テーブルのみ
			ManagementChara,			// 管理キャラデータから参照
			DungeonProcess,				// ダンジョンプロセスから参照
			DungeonProcessCharaDetail,	// ダンジョンプロセスのキャラ個体情報から参照
			PartyChara,					// パーティキャラから参照
			ProfileChara,				// どこかのユーザーのプロフィールキャラ
			PlayerInfoProfileChara,		// ダンジョン中のPlayerInfoのプロフィールキャラ
			MyChara,					// 自分が所有するキャラから参照
			HelperCharaInfo,			// ヘルパーキャラから参照
			Invalid,					// 使えない
		}

		/// <summary>
		/// Sentinel for _level meaning no level was assigned; the level getter then falls back to
		/// the table's initial level.
		/// </summary>
		const int invalidLevel = -1;
		/// <summary>
		/// Sentinel for _soulBoostCount; the soulBoostCount getter reads it as 0.
		/// </summary>
		const int invalidSoulBoostCount = -1;

		ReferenceDataType _referenceDataType;
		/// <summary>
		/// Holds a management ID into the owned equipment store for each slot. When it is non-null
		/// it takes precedence over _equipmentInfos in GetBattleParameterBase.
		/// </summary>
		uint[] _managementEquipmentIDs;
		/// <summary>
		/// Resolved equipment, as equipment ID and quality, for each slot. It is the only equipment
		/// source for helper and player-info characters, whose gear is not in the owned store.
		/// </summary>
		Backup.BackupData.EquipmentInfo[] _equipmentInfos;
		GameNetworkCommand.ResponseUserPartyListPartyCharaData _partyCharaData;
		GameNetworkCommand.ResponseUserCharaListDetailCharaData _charaDetailData;
		GameNetworkCommand.ResponseUserPlayerCharaData _playerInfoProfileChara;
		Backup.BackupData.MyCharaInfo.MyChara _playerInfoProfileCharaMyChara;
		Backup.BackupData.MyCharaInfo.MyChara _backupMyChara;
		Backup.BackupData.DungeonProcessInfo.CharaInfo.HelperCharaInfo _backupHelperChara;
		/// <summary>
		/// Set only by InitializeFromTable. When it is not InvalidID it short-circuits the charaID
		/// getter ahead of any record lookup.
		/// </summary>
		ValueUInt _charaID = new ValueUInt(Defines.InvalidID);
		/// <summary>
		/// Set only in InitializeFromManagementChara, and so also by the party and profile paths
		/// that delegate to it. The managementCharaID getter checks it first.
		/// </summary>
		ValueUInt _managementCharaID = new ValueUInt(Defines.InvalidID);
		ValueInt _level = new ValueInt(invalidLevel);
		ValueInt _soulBoostCount = new ValueInt(invalidSoulBoostCount);
		/// <summary>
		/// Party slot index. Values below Defines.PartyMyCharaNum are owned members, and
		/// Defines.PartyCharacterHelperIndex is the helper. It keys every dungeonProcessInfo
		/// lookup.
		/// </summary>
		ValueInt _inPartyIndex = new ValueInt(0);
		/// <summary>
		/// Per-instance cap on skill stock, not persisted anywhere. The skillStock and
		/// skillChargeValue setters and GetSkillStockCharge compare against it.
		/// </summary>
		ValueInt _skillStockMax = new ValueInt(Defines.CharaSkillStockMax);

		protected Character()
		{
			addAttack = 0;
			addDefence = 0;
			_managementEquipmentIDs = null;
			_equipmentInfos = null;
		}

		/// <summary>
		/// Table-only character with no owned record: level comes from _level or the table, and
		/// both equipment arrays stay null, so stats include no equipment.
		/// </summary>
		public static Character CreateFromTable(uint charaID)
		{
			var instance = new Character();
			instance.InitializeFromTable(charaID);
			return instance;
		}

		/// <summary>
		/// Passing null equipment IDs gives the empty slot array from CreateEmptyEquipmets rather
		/// than null, so stats still go through the management-equipment path.
		/// </summary>
		public static Character CreateFromManagementChara(uint managementCharaID, uint[] managementEquipmentIDs = null)
		{
			Character instance = new Character();
			instance.InitializeFromManagementChara(managementCharaID, managementEquipmentIDs);
			return instance;
		}

		/// <summary>
		/// Builds a party member during a dungeon. inPartyIndex decides whether equipment comes
		/// from the party data or from the stored helper.
		/// </summary>
		public static Character CreateFromDungeonProcess(GameNetworkCommand.ResponseUserPartyListPartyCharaData partyCharaData, int inPartyIndex)
		{
			var instance = new Character();
			instance.InitializeFromDungeonProcess(partyCharaData, inPartyIndex);
			return instance;
		}

		/// <summary>
		/// Like the previous overload, but binds the character to the matching entry in
		/// charaDetail. Level, skills, nutrients and cooking count then come from that detail
		/// rather than from the owned store.
		/// </summary>
		public static Character CreateFromDungeonProcess(GameNetworkCommand.ResponseUserPartyListPartyCharaData partyCharaData, int inPartyIndex, GameNetworkCommand.ResponseUserCharaListDetail charaDetail)
		{
			var instance = new Character();
			instance.InitializeFromDungeonProcess(partyCharaData, inPartyIndex, charaDetail);
			return instance;
		}

		public static Character CreateFromDungeonProcess(int inPartyIndex, GameNetworkCommand.ResponseUserCharaListDetailCharaData charaDetailData, Backup.BackupData.EquipmentInfo[] equipmentInfos)
		{
			var instance = new Character();
			return instance;
		}

		/// <summary>
		/// Builds a character from a fixed party table entry by synthesizing the detail record that
		/// the DungeonProcessCharaDetail getters read.
		/// </summary>
		public static Character CreateFromDungeonProcess(int inPartyIndex, Table.FixedPartyTable.CharaData fixedCharaData)
		{
			var instance = new Character();
			instance.InitializeFromDungeonProcess(inPartyIndex, fixedCharaData);
			return instance;
		}

		/// <summary>
		/// Reads slot inPartyIndex of party set charaSetIndex. Upper indices out of range, or a
		/// null list, yield an Invalid instance.
		/// </summary>
		public static Character CreateFromPartyChara(int charaSetIndex, int inPartyIndex, GameNetworkCommand.ResponseUserPartyList partylist)
		{
			var instance = new Character();
			instance.InitializeFromPartyChara(charaSetIndex, inPartyIndex, partylist);
			return instance;
		}

		public static Character CreateFromMyChara(Backup.BackupData.MyCharaInfo.MyChara myChara)
		{
			var instance = new Character();
			instance.InitializeFromMyChara(myChara);
			return instance;
		}

		public static Character CreateFromHelperCharaInfo(Backup.BackupData.DungeonProcessInfo.CharaInfo.HelperCharaInfo helperCharaInfo)
		{
			var instance = new Character();
			instance.InitializeFromHelperCharaInfo(helperCharaInfo);
			return instance;
		}

		/// <summary>
		/// The profile's management character ID is resolved in the local owned store, as
		/// CreateFromManagementChara does.
		/// </summary>
		public static Character CreateFromProfileChara(GameNetworkCommand.ResponseUserProfile profileChara)
		{
			var instance = new Character();
			instance.InitializeFromProfileChara(profileChara);
			return instance;
		}

		public static Character CreateFromPlayerInfoProfileChara(GameNetworkCommand.ResponseUserPlayerCharaData playerInfoProfileChara)
		{
			var instance = new Character();
			instance.InitializeFromPlayerInfoProfileChara(playerInfoProfileChara);
			return instance;
		}

		void InitializeFromTable(uint charaID)
		{
			_referenceDataType = ReferenceDataType.Table;
			_charaID.value = charaID;
		}

		void InitializeFromManagementChara(uint managementCharaID, uint[] managementEquipmentIDs)
		{
			_referenceDataType = ReferenceDataType.ManagementChara;
			_managementCharaID.value = managementCharaID;
			// Starts from an empty slot array and copies the caller's IDs over it, so the stored
			// array is never the caller's. An input longer than that array makes CopyTo throw
			// ArgumentException.
			_managementEquipmentIDs = Game.Utility.CharaEquipments.CreateEmptyEquipmets();
			if (managementEquipmentIDs != null)
			{
				managementEquipmentIDs.CopyTo(_managementEquipmentIDs, 0);
			}
			// 攻撃防御いずれかのスロットに入っている矛盾した場合を補正
			_managementEquipmentIDs = Game.Utility.CharaEquipments.CategoryChecker(charaID, _managementEquipmentIDs);
			// 管理装備IDから装備情報を作る
			_equipmentInfos = CreateEquipmentInfoByEquipmentManagementIDs(_managementEquipmentIDs);
		}

		/// <summary>
		/// Order matters: _partyCharaData and _inPartyIndex must be stored before CategoryChecker
		/// reads charaID, because for this type charaID resolves through them.
		/// </summary>
		void InitializeFromDungeonProcess(GameNetworkCommand.ResponseUserPartyListPartyCharaData partyCharaData, int inPartyIndex)
		{
			_referenceDataType = ReferenceDataType.DungeonProcess;
			_partyCharaData = partyCharaData;
			_inPartyIndex.value = inPartyIndex;
			// Owned slots take their equipment IDs from the party data and resolve them against
			// the owned equipment store.
			if (_inPartyIndex.value < Defines.PartyMyCharaNum)
			{	// 管理キャラ
				_managementEquipmentIDs = Game.Utility.CharaEquipments.ToUIntEquipmets(_partyCharaData._MEquipmentIDs);
				// 攻撃防御いずれかのスロットに入っている矛盾した場合を補正
				_managementEquipmentIDs = Game.Utility.CharaEquipments.CategoryChecker(charaID, _managementEquipmentIDs);
				// 管理装備IDから装備情報を作る
				_equipmentInfos = CreateEquipmentInfoByEquipmentManagementIDs(_managementEquipmentIDs);
			}
			else if(_inPartyIndex.value == Defines.PartyMyCharaNum)
			{ // ヘルパーキャラ
				// Helper slot: gear is copied from the helper stored in dungeonProcessInfo, and
				// _managementEquipmentIDs stays null so stats use these infos. Any other index
				// leaves both arrays null, which gives stats without equipment.
				Backup.BackupData.EquipmentInfo[] helperChara = Backup.BackupData.dungeonProcessInfo.GetHelperCharaInfo().equipmentInfo;
				Debug.Assert(helperChara.Length == Defines.CharacterEquipmentSlotNum);
				_equipmentInfos = new Backup.BackupData.EquipmentInfo[Defines.CharacterEquipmentSlotNum];
				helperChara.CopyTo(_equipmentInfos, 0);
				// 攻撃防御いずれかのスロットに入っている矛盾した場合を補正
				_equipmentInfos = Game.Utility.CharaEquipments.CategoryChecker(charaID, _equipmentInfos);
			}

			// 立ち絵などでインスタンスに依存しない部分で InitializeFromTable が呼ばれ、
			// _charaID.value = Defines.InvalidID; になっているためスキップ
			if(charaID == Defines.InvalidID)
			{ // 無効なデータ(GUINPC0015-2033レシートチャージで配布されたデータで起きてた不具合)
				_referenceDataType = ReferenceDataType.Invalid;
			}
		}

		void InitializeFromDungeonProcess(GameNetworkCommand.ResponseUserPartyListPartyCharaData partyCharaData, int inPartyIndex, GameNetworkCommand.ResponseUserCharaListDetail charaDetail)
		{
			// Takes the first detail entry whose management chara ID matches. If none match, the
			// type stays at its default Table and _charaDetailData stays null. charaID then
			// resolves to InvalidID, and the instance ends as Invalid.
			foreach (var d in charaDetail._charaDatas)
			{
				if (d._MCharaID.value == partyCharaData._MCharaID.value)
				{
					_referenceDataType = ReferenceDataType.DungeonProcessCharaDetail;
					_inPartyIndex.value = inPartyIndex;
					_charaDetailData = d;
					break;
				}
			}

			// Equipment is taken from partyCharaData whether or not a detail entry matched.
			_managementEquipmentIDs = Game.Utility.CharaEquipments.ToUIntEquipmets(partyCharaData._MEquipmentIDs);
			// 攻撃防御いずれかのスロットに入っている矛盾した場合を補正
			_managementEquipmentIDs = Game.Utility.CharaEquipments.CategoryChecker(charaID, _managementEquipmentIDs);

			// 管理装備IDから装備情報を作る
			_equipmentInfos = CreateEquipmentInfoByEquipmentManagementIDs(_managementEquipmentIDs);

			// 立ち絵などでインスタンスに依存しない部分で InitializeFromTable が呼ばれ、
			// _charaID.value = Defines.InvalidID; になっているためスキップ
			if (charaID == Defines.InvalidID)
			{ // 無効なデータ(GUINPC0015-2033レシートチャージで配布されたデータで起きてた不具合)
				_referenceDataType = ReferenceDataType.Invalid;
			}
		}

		void InitializeFromDungeonProcess(int inPartyIndex, Table.FixedPartyTable.CharaData fixedCharaData)
		{
			_referenceDataType = ReferenceDataType.DungeonProcessCharaDetail;
			_inPartyIndex.value = inPartyIndex;
			// The detail record is filled first because, for this type, charaID resolves from
			// _charaDetailData, and CategoryChecker reads charaID below.
			_charaDetailData = new GameNetworkCommand.ResponseUserCharaListDetailCharaData();
			{
				_charaDetailData._charaID.value = fixedCharaData._charaID.value;          // キャラID
				_charaDetailData._MCharaID.value = Defines.InvalidID;                     // 管理キャラID(編成に使い格納するための一意の値)
				_charaDetailData._level.value = fixedCharaData._level.value;              // レベル
				_charaDetailData._rarity.value = 0;                                       // 何個目か（計算に使うのか、見た目用のステータス上昇のためか、企画・サーバー次第）
				_charaDetailData._lockFlag = true;                                        // ロックしてるか（クライアント用のパラメータ らしい）
				_charaDetailData._meat.value = 0;                                         // お肉値
				_charaDetailData._fish.value = 0;                                         // お魚値
				_charaDetailData._vegetable.value = 0;                                    // お野菜値

				// The slot count comes from the chara table, not the fixed data. The fixed data
				// must not list more auto skills than this, or the array index throws
				// IndexOutOfRangeException.
				_charaDetailData._autoSkillDatas = new GameNetworkCommand.ResponseUserCharaListDetailAutoSkillData[Table.CharaTable.GetAutoSkillSlotNum(_charaDetailData._charaID.value)];
				int autoSkillSlotNum = 0;
				// The counter carries over into the next loop, so each slot is filled exactly
				// once. Example: 3 slots and 1 fixed entry fill slot 0 from the fixed data and
				// leave slots 1 and 2 unlearned.
				for (; autoSkillSlotNum < fixedCharaData._charaAutoSkillDatas.Count; ++autoSkillSlotNum)
				{   // オートスキル設定
					_charaDetailData._autoSkillDatas[autoSkillSlotNum] = new GameNetworkCommand.ResponseUserCharaListDetailAutoSkillData();
					_charaDetailData._autoSkillDatas[autoSkillSlotNum]._autoSkillID.value = fixedCharaData._charaAutoSkillDatas[autoSkillSlotNum]._charaAuotSkillID.value;        // オートスキルID
					_charaDetailData._autoSkillDatas[autoSkillSlotNum]._level.value = fixedCharaData._charaAutoSkillDatas[autoSkillSlotNum]._level.value;                          // 習得済みスキルのレベル(0で習得していません)
				}
				for (; autoSkillSlotNum < _charaDetailData._autoSkillDatas.Length; ++autoSkillSlotNum)
				{   // 残りを未習得状態でセットしておく
					_charaDetailData._autoSkillDatas[autoSkillSlotNum] = new GameNetworkCommand.ResponseUserCharaListDetailAutoSkillData();
					_charaDetailData._autoSkillDatas[autoSkillSlotNum]._autoSkillID.value = Defines.InvalidID;        // オートスキルID
					_charaDetailData._autoSkillDatas[autoSkillSlotNum]._level.value = 0;							// 習得済みスキルのレベル(0で習得していません)
				}

				_charaDetailData._cookingCount.value = 0;                                 // 料理回数
				_charaDetailData._cookParameters = new Evlalin.ValueInt[6];
				for (int i = 0; i < 6; ++i)
				{
					_charaDetailData._cookParameters[i].value = 0;
				}
			}

			// 装備設定:_managementEquipmentIDs も FixedPartyTable で装備指定してなくても、みじんぎりナイフが入っている状態なので
			_managementEquipmentIDs = Game.Utility.CharaEquipments.CreateEmptyEquipmets();
			// 攻撃防御いずれかのスロットに入っている矛盾した場合を補正
			_managementEquipmentIDs = Game.Utility.CharaEquipments.CategoryChecker(charaID, _managementEquipmentIDs);

			// 装備設定
			_equipmentInfos = new Backup.BackupData.EquipmentInfo[Defines.CharacterEquipmentSlotNum];
			// fixedCharaData._equipmentDatas needs at least CharacterEquipmentSlotNum entries.
			// GetBattleParameterBase prefers the non-null _managementEquipmentIDs set above, so
			// stats come from the owned-store lookup, while equipmentInfos returns these values.
			for (int i = 0; i < Defines.CharacterEquipmentSlotNum; ++i)
			{
				_equipmentInfos[i].equipmentID.value = fixedCharaData._equipmentDatas[i]._equipmentID.value;
				_equipmentInfos[i].qualityValue.value = fixedCharaData._equipmentDatas[i]._value.value;
			}
			// 攻撃防御いずれかのスロットに入っている矛盾した場合を補正
			_equipmentInfos = Game.Utility.CharaEquipments.CategoryChecker(charaID, _equipmentInfos);

			// 立ち絵などでインスタンスに依存しない部分で InitializeFromTable が呼ばれ、
			// _charaID.value = Defines.InvalidID; になっているためスキップ
			if (charaID == Defines.InvalidID)
			{ // 無効なデータ(GUINPC0015-2033レシートチャージで配布されたデータで起きてた不具合)
				_referenceDataType = ReferenceDataType.Invalid;
			}
		}

		void InitializeFromPartyChara(int charaSetIndex, int inPartyIndex, GameNetworkCommand.ResponseUserPartyList partylist)
		{
			// Each rejected case returns early with type Invalid and both equipment arrays left
			// null.
			if (charaSetIndex >= Defines.PartyCharacterSetNum)
			{
				_referenceDataType = ReferenceDataType.Invalid;
				return;
			}
			if (inPartyIndex >= Defines.PartyMyCharaNum)
			{
				_referenceDataType = ReferenceDataType.Invalid;
				return;
			}
			if (partylist == null)
			{
				_referenceDataType = ReferenceDataType.Invalid;
				return;
			}
			var partyCharaData = partylist._partySetDatas[charaSetIndex]._partyCharaDatas[inPartyIndex];
			uint[] managementEquipmentIDs = Game.Utility.CharaEquipments.ToUIntEquipmets(partyCharaData._MEquipmentIDs);
			// Equipment setup is delegated to the management path. The type is overwritten
			// afterwards because that path sets ManagementChara.
			InitializeFromManagementChara(partyCharaData._MCharaID.value, managementEquipmentIDs);
			_referenceDataType = ReferenceDataType.PartyChara;
		}

		/// <summary>
		/// _backupMyChara is set first because charaID reads it for this type. Equipment starts
		/// from the empty slot array rather than from the character's own gear.
		/// </summary>
		void InitializeFromMyChara(Backup.BackupData.MyCharaInfo.MyChara myChara)
		{
			_referenceDataType = ReferenceDataType.MyChara;
			_backupMyChara = myChara;
			_managementEquipmentIDs = Game.Utility.CharaEquipments.CreateEmptyEquipmets();
			// 攻撃防御いずれかのスロットに入っている矛盾した場合を補正
			_managementEquipmentIDs = Game.Utility.CharaEquipments.CategoryChecker(charaID, _managementEquipmentIDs);
			// 管理装備IDから装備情報を作る
			_equipmentInfos = CreateEquipmentInfoByEquipmentManagementIDs(_managementEquipmentIDs);

			// 立ち絵などでインスタンスに依存しない部分で InitializeFromTable が呼ばれ、
			// _charaID.value = Defines.InvalidID; になっているためスキップ
			if(charaID == Defines.InvalidID)
			{ // 無効なデータ(GUINPC0015-2033レシートチャージで配布されたデータで起きてた不具合)
				_referenceDataType = ReferenceDataType.Invalid;
			}
		}

		void InitializeFromHelperCharaInfo(Backup.BackupData.DungeonProcessInfo.CharaInfo.HelperCharaInfo helperCharaInfo)
		{
			_referenceDataType = ReferenceDataType.HelperCharaInfo;
			_backupHelperChara = helperCharaInfo;
			// The helper's equipmentInfo must have exactly CharacterEquipmentSlotNum entries. It
			// is copied into a new array held by this instance before CategoryChecker adjusts it.
			Debug.Assert(_backupHelperChara.equipmentInfo.Length == Defines.CharacterEquipmentSlotNum);
			_equipmentInfos = new Backup.BackupData.EquipmentInfo[Defines.CharacterEquipmentSlotNum];
			_backupHelperChara.equipmentInfo.CopyTo(_equipmentInfos, 0);
			// 攻撃防御いずれかのスロットに入っている矛盾した場合を補正
			_equipmentInfos = Game.Utility.CharaEquipments.CategoryChecker(charaID, _equipmentInfos);

			// 立ち絵などでインスタンスに依存しない部分で InitializeFromTable が呼ばれ、
			// _charaID.value = Defines.InvalidID; になっているためスキップ
			if(charaID == Defines.InvalidID)
			{ // 無効なデータ(GUINPC0015-2033レシートチャージで配布されたデータで起きてた不具合)
				_referenceDataType = ReferenceDataType.Invalid;
			}
		}

		void InitializeFromProfileChara(GameNetworkCommand.ResponseUserProfile profileChara)
		{
			// Profile equipment IDs are management IDs, so they are resolved against the local
			// owned equipment store like those of any managed character.
			var managementEquipmentIDs = Game.Utility.CharaEquipments.ToUIntEquipmets(profileChara._equipmentIDs);
			InitializeFromManagementChara(profileChara._MCharaID.value, managementEquipmentIDs);
			_referenceDataType = ReferenceDataType.ProfileChara;
		}
		
		void InitializeFromPlayerInfoProfileChara(GameNetworkCommand.ResponseUserPlayerCharaData playerInfoProfileChara)
		{
			_referenceDataType = ReferenceDataType.PlayerInfoProfileChara;
			_playerInfoProfileChara = playerInfoProfileChara;

			// ダンジョン開始時 PlayerInfo.Initialize() で設定されるプロフィールキャラ用
			_playerInfoProfileCharaMyChara = new Backup.BackupData.MyCharaInfo.MyChara();
			// The converted MyChara backs charaID, level, nutrients, auto skills and cooking for
			// this type. It must exist before CategoryChecker reads charaID below.
			_playerInfoProfileCharaMyChara.Initialize(_playerInfoProfileChara);
			Debug.Assert(_playerInfoProfileChara._equipmentDatas.Length == Defines.CharacterEquipmentSlotNum);
			_equipmentInfos = new Backup.BackupData.EquipmentInfo[Defines.CharacterEquipmentSlotNum];
			for(int i=0;i<Defines.CharacterEquipmentSlotNum;++i)
			{
				// Initialize resets each slot before its ID and quality are set. The quality comes
				// from the response's correction value.
				_equipmentInfos[i].Initialize();
				_equipmentInfos[i].equipmentID.value = _playerInfoProfileChara._equipmentDatas[i]._equipmentID.value;
				_equipmentInfos[i].qualityValue.value = _playerInfoProfileChara._equipmentDatas[i]._correctionValue.value;
			}
			// 攻撃防御いずれかのスロットに入っている矛盾した場合を補正
			_equipmentInfos = Game.Utility.CharaEquipments.CategoryChecker(charaID, _equipmentInfos);

			// 立ち絵などでインスタンスに依存しない部分で InitializeFromTable が呼ばれ、
			// _charaID.value = Defines.InvalidID; になっているためスキップ
			if(charaID == Defines.InvalidID)
			{ // 無効なデータ(GUINPC0015-2033レシートチャージで配布されたデータで起きてた不具合)
				_referenceDataType = ReferenceDataType.Invalid;
			}
		}

		// 管理装備IDから装備情報を作る
		static	Backup.BackupData.EquipmentInfo[] CreateEquipmentInfoByEquipmentManagementIDs(uint[] managementEquipIDs)
		{
			// Null input gives null, which makes GetBattleParameterBase fall through to
			// equipmentInfos or to no equipment. Otherwise the output has one entry per input ID,
			// in the same order.
			if (managementEquipIDs == null)
			{
				return null;
			}
			var myEquipments = Backup.BackupData.GetMyEquipmentInfo();
			List<Backup.BackupData.EquipmentInfo> equipmentInfos = new List<Backup.BackupData.EquipmentInfo>();
			Debug.Assert(managementEquipIDs.Length == Defines.CharacterEquipmentSlotNum);
			foreach(var equipmentMID in managementEquipIDs)
			{
				Backup.BackupData.MyEquipmentInfo.MyEquipment myEquipment;
				Backup.BackupData.EquipmentInfo equipmentInfo;
				equipmentInfo = new Backup.BackupData.EquipmentInfo();
				equipmentInfo.Initialize();

				// A management ID missing from the owned store yields InvalidID. The stat
				// calculation skips that ID, so such a slot adds nothing.
				if(myEquipments.GetMyEquipment(equipmentMID, out myEquipment))
				{
					equipmentInfo.equipmentID = myEquipment.equipmentID;
					equipmentInfo.qualityValue = myEquipment.qualityValue;
				}
				else
				{ // NOTE：バグだが　unknownIDの可能性もあるので キャラが持っている装備管理IDが所持装備データになければ、無装備として（ナイフなど）絶対起きてはいけないが
					equipmentInfo.equipmentID.value = Defines.InvalidID;
				}
				equipmentInfos.Add(equipmentInfo);
			}
			return equipmentInfos.ToArray();
		}

		public ReferenceDataType GetReferenceDataType()
		{
			return _referenceDataType;
		}

		// キャラID取得
		public uint charaID
		{
			// Resolution order is an explicit table ID, then the record stored for the reference
			// type, then the owned store via managementCharaID. Example: an owned DungeonProcess
			// slot passes the helper checks and reaches the lookup, where managementCharaID
			// returns the party data's management ID.
			get
			{
				if (_charaID.value != Defines.InvalidID)
				{
					return _charaID.value;
				}
				if (_referenceDataType == ReferenceDataType.MyChara)
				{	// 自キャラ
					return _backupMyChara.charaID.value;
				}
				if (_referenceDataType == ReferenceDataType.HelperCharaInfo)
				{	// ヘルパー
					return _backupHelperChara.charaID.value;
				}
				if (_referenceDataType == ReferenceDataType.DungeonProcess)
				{
					if (_inPartyIndex.value == Defines.PartyCharacterHelperIndex)
					{
						var helper = Backup.BackupData.dungeonProcessInfo.GetHelperCharaInfo();
						return helper.charaID.value;
					}
				}
				if (_referenceDataType == ReferenceDataType.DungeonProcessCharaDetail)
				{
					// A detail type with no matched record ends at InvalidID without trying the
					// owned store.
					if (_charaDetailData != null)
					{
						return _charaDetailData._charaID.value;
					}
				}
				else if (_referenceDataType == ReferenceDataType.PlayerInfoProfileChara)
				{
					return _playerInfoProfileCharaMyChara.charaID.value;
				}
				else
				{
					if (managementCharaID != Defines.InvalidID)
					{
						Backup.BackupData.MyCharaInfo.MyChara myChara;
						if (Backup.BackupData.myCharaInfo.GetMyChara(managementCharaID, out myChara))
						{
							return myChara.charaID.value;
						}
					}
				}
				return Defines.InvalidID;
			}
		}

		// 管理キャラID取得
		public uint managementCharaID
		{
			get
			{
				// Helper and player-info types have no owned record, so they log and return
				// InvalidID. DungeonProcess returns the party data's ID only for owned slots. Many
				// getters test this value against InvalidID to decide whether the owned store
				// applies.
				if (_managementCharaID.value != Defines.InvalidID)
				{
					return _managementCharaID.value;
				}
				if (_referenceDataType == ReferenceDataType.MyChara)
				{	// 自キャラ
					return _backupMyChara.managementCharaID.value;
				}
				if (_referenceDataType == ReferenceDataType.HelperCharaInfo)
				{	// ヘルパー
					Debug.Log("Game.Character.managementCharaID: Helper is not managed.");
					return Defines.InvalidID;
				}
				// ダンジョン中
				if (_referenceDataType == ReferenceDataType.DungeonProcess)
				{
					if (_inPartyIndex.value < Defines.PartyMyCharaNum)
					{
						return _partyCharaData._MCharaID.value;
					}
				}
				else if (_referenceDataType == ReferenceDataType.DungeonProcessCharaDetail)
				{
					if (_charaDetailData != null)
					{
						return _charaDetailData._MCharaID.value;
					}
				}
				else if (_referenceDataType == ReferenceDataType.PlayerInfoProfileChara)
				{
					Debug.Log("Game.Character.managementCharaID: PlayerInfo is not managed.");
					return Defines.InvalidID;
				}
				return Defines.InvalidID;
			}
		}

		// レベルの取得、代入
		public int level
		{
			get
			{
				// Sources are tried in the same order as charaID. _level is consulted only when
				// there is no management ID, and only after the setter stored a value. Unresolved
				// cases end at the table's initial level, or at 0 when there is no character.
				if (_referenceDataType == ReferenceDataType.MyChara)
				{
					return _backupMyChara.level.value;
				}
				if (_referenceDataType == ReferenceDataType.HelperCharaInfo)
				{	// ヘルパー
					return _backupHelperChara.level.value;
				}
				if (_referenceDataType == ReferenceDataType.DungeonProcess)
				{
					if (_inPartyIndex.value == Defines.PartyCharacterHelperIndex)
					{
						var helper = Backup.BackupData.dungeonProcessInfo.GetHelperCharaInfo();
						return helper.level.value;
					}
				}
				if (_referenceDataType == ReferenceDataType.DungeonProcessCharaDetail)
				{
					if (_charaDetailData != null)
					{
						return _charaDetailData._level.value;
					}
				}
				else if (_referenceDataType == ReferenceDataType.PlayerInfoProfileChara)
				{
					return _playerInfoProfileCharaMyChara.level.value;
				}
				else
				{
					if (managementCharaID != Defines.InvalidID)
					{
						Backup.BackupData.MyCharaInfo.MyChara myChara;
						if (Backup.BackupData.myCharaInfo.GetMyChara(managementCharaID, out myChara))
						{
							return myChara.level.value;
						}
					}
					else if (_level.value != invalidLevel)
					{
						return _level.value;
					}
				}
				if (charaID != Defines.InvalidID)
				{   // 初期値
					return Table.CharaTable.GetInitialLevel(charaID);
				}
				return 0;
			}
			set
			{
				// Owned characters are written where the getter reads them: into _backupMyChara,
				// or back into the owned store with SetMyChara. A managed ID missing from the
				// store drops the write. Without a management ID the value goes to _level, which
				// helper, detail and player-info getters do not read.
				if (_referenceDataType == ReferenceDataType.MyChara)
				{
					_backupMyChara.level.value = value;
				}
				else if(managementCharaID != Defines.InvalidID)
				{
					Backup.BackupData.MyCharaInfo.MyChara myChara;
					if (Backup.BackupData.myCharaInfo.GetMyChara(managementCharaID, out myChara))
					{
						myChara.level.value = value;
						Backup.BackupData.myCharaInfo.SetMyChara(managementCharaID, myChara);
					}
				}
				else
				{
					_level.value = value;
				}
			}
		}

		public bool newMark
		{
			get
			{
				// Exists only for owned characters. Other types read false, and writes to them
				// have no effect.
				if (_referenceDataType == ReferenceDataType.MyChara)
				{	// 自キャラ
					return _backupMyChara.newMark;
				}
				
				if (managementCharaID != Defines.InvalidID)
				{
					Backup.BackupData.MyCharaInfo.MyChara myChara;
					if (Backup.BackupData.myCharaInfo.GetMyChara(managementCharaID, out myChara))
					{
						return myChara.newMark;
					}
				}
				return false;
			}
			set
			{
				if (_referenceDataType == ReferenceDataType.MyChara)
				{
					_backupMyChara.newMark = value;
				}
				else if(managementCharaID != Defines.InvalidID)
				{
					Backup.BackupData.MyCharaInfo.MyChara myChara;
					if (Backup.BackupData.myCharaInfo.GetMyChara(managementCharaID, out myChara))
					{
						myChara.newMark = value;
						Backup.BackupData.myCharaInfo.SetMyChara(managementCharaID, myChara);
					}
				}
			}
		}

		// 栄養状態が使用可能かどうか
		public bool CanGetNutrientInfo()
		{
			// Mirrors the sources nutrientInfo reads. False means nutrientInfo would return a
			// default NutrientInfo.
			if (_referenceDataType == ReferenceDataType.MyChara)
			{
				return true;
			}
			if (_referenceDataType == ReferenceDataType.HelperCharaInfo)
			{
				return true;
			}
			if (_referenceDataType == ReferenceDataType.DungeonProcess)
			{
				if (_inPartyIndex.value == Defines.PartyCharacterHelperIndex)
				{
					return true;
				}
			}
			if (_referenceDataType == ReferenceDataType.DungeonProcessCharaDetail)
			{
				return (_charaDetailData != null);
			}
			if (_referenceDataType == ReferenceDataType.PlayerInfoProfileChara)
			{
				return true;
			}
			if (managementCharaID != Defines.InvalidID)
			{
				Backup.BackupData.MyCharaInfo.MyChara myChara;
				if (Backup.BackupData.myCharaInfo.GetMyChara(managementCharaID, out myChara))
				{
					return true;
				}
			}
			return false;
		}

		// 栄養状態の取得、代入
		public Backup.BackupData.NutrientInfo nutrientInfo
		{
			get
			{
				if (_referenceDataType == ReferenceDataType.MyChara)
				{
					return _backupMyChara.nutrientInfo;
				}
				if (_referenceDataType == ReferenceDataType.HelperCharaInfo)
				{	// ヘルパー
					return _backupHelperChara.nutrientInfo;
				}
				if (_referenceDataType == ReferenceDataType.DungeonProcess)
				{
					if (_inPartyIndex.value == Defines.PartyCharacterHelperIndex)
					{
						var helper = Backup.BackupData.dungeonProcessInfo.GetHelperCharaInfo();
						return helper.nutrientInfo;
					}
				}
				if (_referenceDataType == ReferenceDataType.DungeonProcessCharaDetail)
				{
					if (_charaDetailData != null)
					{
						// A detail record carries only the three nutrient values, so a fresh
						// NutrientInfo is filled from them.
						Backup.BackupData.NutrientInfo nutrientInfo = new Backup.BackupData.NutrientInfo();
						nutrientInfo.meat.value = _charaDetailData._meat.value;
						nutrientInfo.fish.value = _charaDetailData._fish.value;
						nutrientInfo.vegetable.value = _charaDetailData._vegetable.value;
						return nutrientInfo;
					}
				}
				else if (_referenceDataType == ReferenceDataType.PlayerInfoProfileChara)
				{
					return _playerInfoProfileCharaMyChara.nutrientInfo;
				}
				else
				{
					if (managementCharaID != Defines.InvalidID)
					{
						Backup.BackupData.MyCharaInfo.MyChara myChara;
						if (Backup.BackupData.myCharaInfo.GetMyChara(managementCharaID, out myChara))
						{
							return myChara.nutrientInfo;
						}
					}
				}
				return new Backup.BackupData.NutrientInfo();
			}
		}

		// オートスキル情報を取得
		// Important : You must return null object if data doesn't exist . Because some process depends on it.
		public Backup.BackupData.AutoSkillInfo[] autoSkillInfo
		{
			get
			{
				if (_referenceDataType == ReferenceDataType.MyChara)
				{
					return _backupMyChara.autoSkillInfo;
				}
				if(_referenceDataType == ReferenceDataType.HelperCharaInfo)
				{	// ヘルパー
					return _backupHelperChara.autoSkillInfo;
				}
				if (_referenceDataType == ReferenceDataType.DungeonProcess)
				{
					if (_inPartyIndex.value == Defines.PartyCharacterHelperIndex)
					{
						var helper = Backup.BackupData.dungeonProcessInfo.GetHelperCharaInfo();
						return helper.autoSkillInfo;
					}
				}
				if (_referenceDataType == ReferenceDataType.DungeonProcessCharaDetail)
				{
					if (_charaDetailData != null)
					{
						// Builds one entry per detail slot, in the same order.
						Backup.BackupData.AutoSkillInfo[] autoSkillInfo = new Backup.BackupData.AutoSkillInfo[_charaDetailData._autoSkillDatas.Length];
						for (int i = 0; i < _charaDetailData._autoSkillDatas.Length; ++i)
						{
							autoSkillInfo[i] = new Backup.BackupData.AutoSkillInfo();
							autoSkillInfo[i].autoSkillID = _charaDetailData._autoSkillDatas[i]._autoSkillID;
							autoSkillInfo[i].level = _charaDetailData._autoSkillDatas[i]._level;
						}
						return autoSkillInfo;
					}
				}
				else if (_referenceDataType == ReferenceDataType.PlayerInfoProfileChara)
				{
					return _playerInfoProfileCharaMyChara.autoSkillInfo;
				}
				else
				{
					// 管理キャラデータから取得
					if (managementCharaID != Defines.InvalidID)
					{
						Backup.BackupData.MyCharaInfo.MyChara myChara;
						// When a management ID is set but the lookup fails, the getter returns
						// null, because the table fallback is an else-if. Only characters without
						// a management ID get table-built slots.
						if (Backup.BackupData.myCharaInfo.GetMyChara(managementCharaID, out myChara))
						{
							return myChara.autoSkillInfo;
						}
					}
					// 仕方がないのでキャラテーブルから作る
					else if (charaID != Defines.InvalidID)
					{
						// Example: a table with 2 auto-skill slots gives two entries, each
						// InvalidID at level 0.
						int slotNum = Table.CharaTable.GetAutoSkillSlotNum(charaID);
						Backup.BackupData.AutoSkillInfo[] autoSkillInfo = new Backup.BackupData.AutoSkillInfo[slotNum];
						for (int i = 0; i < slotNum; ++i)
						{
							autoSkillInfo[i] = new Backup.BackupData.AutoSkillInfo();
							autoSkillInfo[i].autoSkillID.value = Defines.InvalidID;
							autoSkillInfo[i].level.value = 0;
						}
						return autoSkillInfo;
					}
				}
				return null;
			}
		}

		// 料理スキルが使用可能かどうか
		public bool CanGetCookingArtsInfo()
		{
			if (_referenceDataType == ReferenceDataType.MyChara)
			{
				return true;
			}
			if (_referenceDataType == ReferenceDataType.DungeonProcessCharaDetail)
			{
				return (_charaDetailData != null);
			}
			if (_referenceDataType == ReferenceDataType.HelperCharaInfo)
			{
				return true;
			}
			if (_referenceDataType == ReferenceDataType.PlayerInfoProfileChara)
			{
				return true;
			}
			// 管理キャラデータ
			if (managementCharaID != Defines.InvalidID)
			{
				Backup.BackupData.MyCharaInfo.MyChara myChara;
				return Backup.BackupData.myCharaInfo.GetMyChara(managementCharaID, out myChara);
			}
			// ヘルパーキャラ
			if (_referenceDataType == ReferenceDataType.DungeonProcess)
			{
				if (_inPartyIndex.value == Defines.PartyCharacterHelperIndex)
				{
					return true;
				}
			}
			return false;
		}

		// 料理回数、料理性質の取得、代入
		public Backup.BackupData.MyCharaInfo.MyChara.CookingArtsInfo cookingArtsInfo
		{
			get
			{
				if (_referenceDataType == ReferenceDataType.MyChara)
				{
					return _backupMyChara.cookingArtsInfo;
				}
				if (_referenceDataType == ReferenceDataType.DungeonProcessCharaDetail)
				{
					if (_charaDetailData != null)
					{
						Backup.BackupData.MyCharaInfo.MyChara.CookingArtsInfo cookingArtsInfo = new Backup.BackupData.MyCharaInfo.MyChara.CookingArtsInfo();

						// キャラテーブルから初期料理スキルを生成
						var cookParameter = Table.CharaTable.GetCookParameter(charaID);
						cookingArtsInfo.Initialize(cookParameter);

						// レベルアップによる料理回数前後の調味度リストを生成するために最低限の情報を格納する
						cookingArtsInfo.cookingCount.value = _charaDetailData._cookingCount.value;
						return cookingArtsInfo;
					}
				}
				if (_referenceDataType == ReferenceDataType.HelperCharaInfo)
				{	// ヘルパー
					return _backupHelperChara.cookingArtsInfo;
				}
				if (_referenceDataType == ReferenceDataType.PlayerInfoProfileChara)
				{
					return _playerInfoProfileCharaMyChara.cookingArtsInfo;
				}
				// A management ID that is not found in the owned store returns the default record
				// and skips the helper and table fallbacks in the else branch.
				if (managementCharaID != Defines.InvalidID)
				{
					Backup.BackupData.MyCharaInfo.MyChara myChara;
					if (Backup.BackupData.myCharaInfo.GetMyChara(managementCharaID, out myChara))
					{
						return myChara.cookingArtsInfo;
					}
				}
				else
				{
					if (_referenceDataType == ReferenceDataType.DungeonProcess)
					{
						if (_inPartyIndex.value == Defines.PartyCharacterHelperIndex)
						{
							var helper = Backup.BackupData.dungeonProcessInfo.GetHelperCharaInfo();
							return helper.cookingArtsInfo;
						}
					}
					if (charaID != Defines.InvalidID)
					{
						var cookingParameter = Table.CharaTable.GetCookParameter(charaID);
						Backup.BackupData.MyCharaInfo.MyChara.CookingArtsInfo cookingArtsInfo = new Backup.BackupData.MyCharaInfo.MyChara.CookingArtsInfo();
						cookingArtsInfo.Initialize(cookingParameter);
						return cookingArtsInfo;
					}
				}
				return new Backup.BackupData.MyCharaInfo.MyChara.CookingArtsInfo();
			}
		}

		// 管理装備ID取得
		public uint[] managementEquipmentIDs
		{
			// Null for table-only, helper and player-info instances, for dungeon slots that are
			// not owned members, and after an Invalid early return.
			get
			{
				return _managementEquipmentIDs;
			}
		}

		// 装備情報取得
		public Backup.BackupData.EquipmentInfo[] equipmentInfos
		{
			get
			{
				return _equipmentInfos;
			}
		}

		// MaxHP取得
		public int maxHP
		{
			get
			{
				// Boosted value with the addition included, clamped to [0, CharacterHPMax] in
				// GetBattleParameter(int).
				Table.CharaTable.BattleParameter battleParameter = this.GetBattleParameter();
				return battleParameter._maxHP.value;
			}
		}
		public int maxHPBase
		{
			get
			{
				// Table value for the current level plus equipment, with no soul boost and no
				// addition.
				Table.CharaTable.BattleParameter battleParameter = GetBattleParameterBase();
				return battleParameter._maxHP.value;
			}
		}
		public int addMaxHP
		{
			get
			{
				// Stored per party slot in dungeonProcessInfo, so every instance for the same slot
				// sees the same value. Outside a dungeon the getter returns 0 and the setter drops
				// writes.
				if (_referenceDataType == ReferenceDataType.DungeonProcess)
				{
					if (_inPartyIndex.value < Defines.PartyMyCharaNum)
					{
						return Backup.BackupData.dungeonProcessInfo.charaInfo.partyCharacters[_inPartyIndex.value].maxHPAppendValue.value;
					}
					if (_inPartyIndex.value == Defines.PartyCharacterHelperIndex)
					{
						var helper = Backup.BackupData.dungeonProcessInfo.GetHelperCharaInfo();
						return helper.maxHPAppendValue.value;
					}
				}
				else if (_referenceDataType == ReferenceDataType.DungeonProcessCharaDetail)
				{
					// The detail type has no helper branch and indexes partyCharacters directly,
					// so _inPartyIndex must be a valid owned slot.
					return Backup.BackupData.dungeonProcessInfo.charaInfo.partyCharacters[_inPartyIndex.value].maxHPAppendValue.value;
				}
				return 0;
			}
			set
			{
				if (_referenceDataType == ReferenceDataType.DungeonProcess)
				{
					if (_inPartyIndex.value < Defines.PartyMyCharaNum)
					{
						Backup.BackupData.dungeonProcessInfo.charaInfo.partyCharacters[_inPartyIndex.value].maxHPAppendValue.value = value;
					}
					else if (_inPartyIndex.value == Defines.PartyCharacterHelperIndex)
					{
						Backup.BackupData.dungeonProcessInfo.charaInfo.helperChara.maxHPAppendValue.value = value;
					}
				}
				else if (_referenceDataType == ReferenceDataType.DungeonProcessCharaDetail)
				{
					Backup.BackupData.dungeonProcessInfo.charaInfo.partyCharacters[_inPartyIndex.value].maxHPAppendValue.value = value;
				}
			}
		}
		
		// 攻撃力取得
		public int attack
		{
			get
			{
				Table.CharaTable.BattleParameter battleParameter = this.GetBattleParameter();
				return battleParameter._attack.value;
			}
		}
		public int attackBase
		{
			get
			{
				Table.CharaTable.BattleParameter battleParameter = GetBattleParameterBase();
				return battleParameter._attack.value;
			}
		}
		/// <summary>
		/// Same storage and rules as addMaxHP, applied to attack. A negative value lowers attack,
		/// and GetBattleParameter clamps the result at 0.
		/// </summary>
		public int addAttack
		{
			get
			{
				if (_referenceDataType == ReferenceDataType.DungeonProcess)
				{
					if (_inPartyIndex.value < Defines.PartyMyCharaNum)
					{
						return Backup.BackupData.dungeonProcessInfo.charaInfo.partyCharacters[_inPartyIndex.value].attackAppendValue.value;
					}
					if (_inPartyIndex.value == Defines.PartyCharacterHelperIndex)
					{
						var helper = Backup.BackupData.dungeonProcessInfo.GetHelperCharaInfo();
						return helper.attackAppendValue.value;
					}
				}
				else if (_referenceDataType == ReferenceDataType.DungeonProcessCharaDetail)
				{
					return Backup.BackupData.dungeonProcessInfo.charaInfo.partyCharacters[_inPartyIndex.value].attackAppendValue.value;
				}
				return 0;
			}
			set
			{
				if (_referenceDataType == ReferenceDataType.DungeonProcess)
				{
					if (_inPartyIndex.value < Defines.PartyMyCharaNum)
					{
						Backup.BackupData.dungeonProcessInfo.charaInfo.partyCharacters[_inPartyIndex.value].attackAppendValue.value = value;
					}
					else if (_inPartyIndex.value == Defines.PartyCharacterHelperIndex)
					{
						Backup.BackupData.dungeonProcessInfo.charaInfo.helperChara.attackAppendValue.value = value;
					}
				}
				else if (_referenceDataType == ReferenceDataType.DungeonProcessCharaDetail)
				{
					Backup.BackupData.dungeonProcessInfo.charaInfo.partyCharacters[_inPartyIndex.value].attackAppendValue.value = value;
				}
			}
		}

		// 防御力取得
		public int defence
		{
			get
			{
				Table.CharaTable.BattleParameter battleParameter = this.GetBattleParameter();
				return battleParameter._deffence.value;
			}
		}
		public int defenceBase
		{
			get
			{
				Table.CharaTable.BattleParameter battleParameter = GetBattleParameterBase();
				return battleParameter._deffence.value;
			}
		}
		/// <summary>
		/// Same storage and rules as addMaxHP, applied to defence.
		/// </summary>
		public int addDefence
		{
			get
			{
				if (_referenceDataType == ReferenceDataType.DungeonProcess)
				{
					if (_inPartyIndex.value < Defines.PartyMyCharaNum)
					{
						return Backup.BackupData.dungeonProcessInfo.charaInfo.partyCharacters[_inPartyIndex.value].defenseAppendValue.value;
					}
					if (_inPartyIndex.value == Defines.PartyCharacterHelperIndex)
					{
						var helper = Backup.BackupData.dungeonProcessInfo.GetHelperCharaInfo();
						return helper.defenseAppendValue.value;
					}
				}
				else if (_referenceDataType == ReferenceDataType.DungeonProcessCharaDetail)
				{
					return Backup.BackupData.dungeonProcessInfo.charaInfo.partyCharacters[_inPartyIndex.value].defenseAppendValue.value;
				}
				return 0;
			}
			set
			{
				if (_referenceDataType == ReferenceDataType.DungeonProcess)
				{
					if (_inPartyIndex.value < Defines.PartyMyCharaNum)
					{
						Backup.BackupData.dungeonProcessInfo.charaInfo.partyCharacters[_inPartyIndex.value].defenseAppendValue.value = value;
					}
					else if (_inPartyIndex.value == Defines.PartyCharacterHelperIndex)
					{
						Backup.BackupData.dungeonProcessInfo.charaInfo.helperChara.defenseAppendValue.value = value;
					}
				}
				else if (_referenceDataType == ReferenceDataType.DungeonProcessCharaDetail)
				{
					Backup.BackupData.dungeonProcessInfo.charaInfo.partyCharacters[_inPartyIndex.value].defenseAppendValue.value = value;
				}
			}
		}

		// スキルストック取得
		public int skillStock
		{
			get
			{
				// Read from dungeonProcessInfo by party index; the getter returns 0 outside a
				// dungeon.
				if (_referenceDataType == ReferenceDataType.DungeonProcess || _referenceDataType == ReferenceDataType.DungeonProcessCharaDetail)
				{	// ダンジョン中
					return Backup.BackupData.dungeonProcessInfo.GetCharaSkillStockCount(_inPartyIndex.value);
				}
				return 0;
			}
			set
			{
				// The store offers only an add, so the new value is written as a delta from the
				// current stock. Example: stock 1, max 3 and value 5 caps the value to 3, clears
				// the charge, then adds 2.
				if (_referenceDataType == ReferenceDataType.DungeonProcess || _referenceDataType == ReferenceDataType.DungeonProcessCharaDetail)
				{	// ダンジョン中
					if (Table.CharaTable.GetCharaSkillID(charaID) == Defines.InvalidID)
					{   // スキルを初期状態（ザ・主人公：八百屋魂のブースト効果など）から保持しない場合は、終了
						return;
					}
					if (value >= _skillStockMax.value)
					{   // 最大以上にした場合は、最大数を入れ、チャージ値も0に戻す
						value = _skillStockMax.value;
						// This runs before the stock is raised. If the stock was already at the
						// maximum, the charge setter returns early and leaves the charge
						// unchanged.
						skillChargeValue = 0;
					}
					Backup.BackupData.dungeonProcessInfo.AddCharaSkillStockCount(_inPartyIndex.value, value - skillStock);
				}
				else
				{
					Debug.Log("Game.Character.skillStock: use only DungeonProcess.");
				}
			}
		}

		// スキルストックMax取得
		public int skillStockMax
		{
			get
			{
				return _skillStockMax.value;
			}
			set
			{
				_skillStockMax.value = value;
			}
		}

		// スキルチャージ値の取得、代入
		public int skillChargeValue
		{
			get
			{
				if (_referenceDataType == ReferenceDataType.DungeonProcess || _referenceDataType == ReferenceDataType.DungeonProcessCharaDetail)
				{	// ダンジョン中
					return Backup.BackupData.dungeonProcessInfo.GetCharaSkillChargeCount(_inPartyIndex.value);
				}
				return 0;
			}
			set
			{
				// value is split into whole charges and a remainder. The remainder replaces the
				// stored charge, written as a delta, and the whole part goes to skillStock, whose
				// setter caps it and clears the charge if the cap is reached. Example: charge time
				// 10 and value 23 store charge 3 and add 2 to the stock. skillChargeTime must be
				// nonzero, or the modulo throws DivideByZeroException.
				if (_referenceDataType == ReferenceDataType.DungeonProcess || _referenceDataType == ReferenceDataType.DungeonProcessCharaDetail)
				{	// ダンジョン中
					if (Table.CharaTable.GetCharaSkillID(charaID) == Defines.InvalidID || skillStock >= _skillStockMax.value)
					{   // スキルを初期状態（ザ・主人公：八百屋魂のブースト効果など）から保持しない場合もしくはストック最大の場合は、終了
						return;
					}
					var maxChargeDenominator = skillChargeTime;
					if (value < 0)
					{
						value = 0;
					}
					Backup.BackupData.dungeonProcessInfo.AddCharaSkillChargeCount(_inPartyIndex.value, value % maxChargeDenominator - skillChargeValue);
					if (value >= maxChargeDenominator)
					{   // スキルチャージ値をストック値で合っている場合はストックを使い、余りをチャージとして格納
						skillStock += value / maxChargeDenominator;  // 割り切れない場合切り捨て。
					}
				}
				else
				{
					Debug.Log("Game.Character.skillChargeValue: use only DungeonProcess.");
				}
			}
		}

		// スキルチャージ時間の取得、代入
		public int	skillChargeTime
		{
			get
			{
				return (int)skillChargeTimeFloat;
			}
		}
		public float skillChargeTimeFloat
		{
			get {
				var result = 0.0f;
				// In a dungeon this returns the stored per-slot denominator, which
				// ChangeSoulBoostCount writes. Slots that are neither owned members nor the helper
				// give 0. Outside a dungeon it returns the level-based value.
				if (_referenceDataType == ReferenceDataType.DungeonProcess || _referenceDataType == ReferenceDataType.DungeonProcessCharaDetail)
				{	// ダンジョン中
					if (_inPartyIndex.value < Defines.PartyMyCharaNum)
					{
						result = Backup.BackupData.dungeonProcessInfo.charaInfo.partyCharacters[_inPartyIndex.value].skillInfo.chargeDenominator.value;
					}
					else if (_inPartyIndex.value == Defines.PartyCharacterHelperIndex)
					{
						result = Backup.BackupData.dungeonProcessInfo.charaInfo.helperChara.skillInfo.chargeDenominator.value;
					}
				}
				else {
					result = levelSkillChargeTimeFloat;
				}
				return result;
			}
			set
			{
				// Writes are kept only in a dungeon; other types drop them.
				if (_referenceDataType == ReferenceDataType.DungeonProcess || _referenceDataType == ReferenceDataType.DungeonProcessCharaDetail)
				{	// ダンジョン中
					if (_inPartyIndex.value < Defines.PartyMyCharaNum)
					{
						Backup.BackupData.dungeonProcessInfo.charaInfo.partyCharacters[_inPartyIndex.value].skillInfo.chargeDenominator.value = value;
					}
					else if (_inPartyIndex.value == Defines.PartyCharacterHelperIndex)
					{
						Backup.BackupData.dungeonProcessInfo.charaInfo.helperChara.skillInfo.chargeDenominator.value = value;
					}
				}
			}
		}

		public int levelSkillChargeTime
		{
			get
			{
				return (int)levelSkillChargeTimeFloat;
			}
		}

		public float levelSkillChargeTimeFloat
		{
			get
			{
                var result = 0.0f;
				// Returns 0 when there is no character or the character has no skill. For growth
				// types other than ShorteningCharge, the initial denominator is used as is and
				// clamped into [min, initial].
				if (charaID != Defines.InvalidID)
				{
					var charaSkilID = Table.CharaTable.GetCharaSkillID(charaID);
					if(charaSkilID != Defines.InvalidID)
					{
						var maxLevel = Table.CharaTable.GetMaxLevel(charaID);
						var chargeDenominator = Table.CharaSkillTable.GetInitialChargeDenominator(charaSkilID);
						var minChargeDenominator = Table.CharaSkillTable.GetLevelupMinChargeDenominator(charaSkilID);
						var chargeDenominatorFloat = (float)chargeDenominator;
						if( Table.CharaSkillTable.GetSkillGrowthType(charaSkilID) == MinoType.SkillGrowthType.ShorteningCharge )
						{ // チャージタイムが成長型ならレベルを基にチャージタイムを繰り上げで計算する
							// Linear interpolation from the initial denominator at level 1 down to
							// the minimum at max level. Example: initial 20, min 10, maxLevel 50,
							// level 25 gives 10*(25/49)+10 ≈ 15.1, which the cast on the next line
							// truncates to 15. maxLevel 1 gives the minimum.
							chargeDenominatorFloat = (chargeDenominator - minChargeDenominator) * (((float)maxLevel - (float)level) / Mathf.Max(maxLevel - 1, 1)) + minChargeDenominator;
						}
						result = (int)Mathf.Clamp(chargeDenominatorFloat, minChargeDenominator, chargeDenominator);
					}
				}
				return result;
			}
		}

		/**
		 副作用なく今のソウルブースト情報を元に次のソウルブーストのスキルチャージ時間を返す
		 */
		public float GetNextSoulBoostSkillChargeTime()
		{
			return GetNextSoulBoostSkillChargeTime(skillChargeTimeFloat);
		}

		/**
		 skillChargeTime をもとに次のソウルブーストのスキルチャージ時間を返す
		 */
		public float GetNextSoulBoostSkillChargeTime(float skillChargeTime)
		{
			// Skills without the ShorteningCharge growth type, and characters with no skill,
			// return the input unchanged.
			if (charaID != Defines.InvalidID)
			{
				var charaSkilID = Table.CharaTable.GetCharaSkillID(charaID);
				if (charaSkilID != Defines.InvalidID && Table.CharaSkillTable.GetSkillGrowthType(charaSkilID) == MinoType.SkillGrowthType.ShorteningCharge)
				{
					var initialChargeDenominator = Table.CharaSkillTable.GetInitialChargeDenominator(charaSkilID);
					var powerupMinChargeDenominator = Table.CharaSkillTable.GetPowerupMinChargeDenominator(charaSkilID);
					var levelChargeDenominator = levelSkillChargeTimeFloat;
					// Each boost removes 2% of (time - 1) scaled by the level-based time, then the
					// result is clamped between the powerup minimum and the initial denominator.
					// Example: time 20 with level time 20 gives 20 × (1 - 0.02 × 19 / 20) = 19.62.
					skillChargeTime *= 1.0f - 2* 1.0f / 100.0f *(skillChargeTime - 1) /levelChargeDenominator;
					skillChargeTime = Mathf.Clamp(skillChargeTime, powerupMinChargeDenominator, initialChargeDenominator);
				}
			}
            return skillChargeTime;

		}

		// ソウルブースト回数の取得、代入
		public int soulBoostCount
		{
			get
			{
				// In a dungeon the count is stored per slot, and the setter writes a delta.
				// Outside a dungeon _soulBoostCount is used, and its -1 sentinel reads as 0.
				if (_referenceDataType == ReferenceDataType.DungeonProcess || _referenceDataType == ReferenceDataType.DungeonProcessCharaDetail)
				{	// ダンジョン中
					return Backup.BackupData.dungeonProcessInfo.GetCharaBoostCount(_inPartyIndex.value);
				}
				if (_soulBoostCount.value != invalidSoulBoostCount)
				{
					return _soulBoostCount.value;
				}
				return 0;
			}
			set
			{
				if (_referenceDataType == ReferenceDataType.DungeonProcess || _referenceDataType == ReferenceDataType.DungeonProcessCharaDetail)
				{	// ダンジョン中
					Backup.BackupData.dungeonProcessInfo.AddCharaBoostCount(_inPartyIndex.value, value - soulBoostCount);
				}
				else
				{
					_soulBoostCount.value = value;
				}
			}
		}


		// ソウルブーストの回数を変更する
		public void ChangeSoulBoostCount(int boostCount)
		{
			// Returns early whenever the current count is at or above the maximum, even when
			// boostCount is lower.
			if (soulBoostCount >= Defines.SoulBoostCountMax)
			{  // すでにMaxになっている場合は対象外
				return;
			}

			// The count is written first because the capping below reads it back through the
			// soulBoostCount property.
			soulBoostCount = boostCount;

			var capBaseParameter = GetBattleParameterBase(soulBoostCount);
			// A negative addition is raised only as far as minus the boosted base, so base plus
			// addition stays at or above 0. Example: boosted base attack 30 with addAttack -50
			// becomes -30.
			addAttack = Math.Max(addAttack, -capBaseParameter._attack.value);
			addDefence = Math.Max(addDefence, -capBaseParameter._deffence.value);

			int skillStock;
			int skillChargeValue;
			float skillChargeTime;
			GetSkillStockCharge(boostCount, out skillStock, out skillChargeValue, out skillChargeTime);
			// Writes happen in the order stock, charge, time. The charge setter's modulo therefore
			// uses the new stock but the charge time stored before this call.
			this.skillStock = skillStock;
			this.skillChargeValue = skillChargeValue;
			this.skillChargeTimeFloat = skillChargeTime;
		}


		/**
		 副作用なくソウルブースト回数に応じたスキルストック性状を返す
		 */
		public void GetSkillStockCharge(int boostCount, out int skillStock, out int skillCharge, out int skillChargeTime)
		{
			var tempSkillChargeTime = 0.0f;
			GetSkillStockCharge(boostCount, out skillStock, out skillCharge, out tempSkillChargeTime);
			skillChargeTime = (int)tempSkillChargeTime;
		}

		/**
		 副作用なくソウルブースト回数に応じたスキルストック性状を返す
		 */
		public void GetSkillStockCharge(int boostCount, out int skillStock, out int skillCharge, out float skillChargeTime)
		{
			// それぞれの値の初期化
			skillStock = this.skillStock;
			skillCharge = this.skillChargeValue;
			skillChargeTime = this.skillChargeTime;

			// ソウルブースト回数の上限を超えている場合は上限値を格納
			if (boostCount > Defines.SoulBoostCountMax)
			{
				boostCount = Defines.SoulBoostCountMax;
			}

			// 無効ならここで終了 -> 初期値を返す
			if (charaID == Defines.InvalidID)
			{
				// With no character, the current stock, charge and stored charge time are returned
				// unchanged.
				return;
			}

			var charaSkilID = Table.CharaTable.GetCharaSkillID(charaID);

			// スキルIDが無効ならここで終了
			if (charaSkilID == Defines.InvalidID)
			{
				return;
			}

			// 現行のスキルチャージ時間を得る
			skillChargeTime = this.levelSkillChargeTimeFloat;

			// ソウルブースト回数にしたがって
			// スキルチャージ時間を一定の割合で減らしていく
			for (int i = 0; i < boostCount; ++i)
			{
				// The loop always starts from the level-based time, not the stored one, so
				// boostCount is the total number of boosts applied. Example: boostCount 2 calls
				// GetNextSoulBoostSkillChargeTime twice.
				skillChargeTime = GetNextSoulBoostSkillChargeTime(skillChargeTime);
			}

			// The time is truncated before the comparisons below, so conversions work in whole
			// units.
			skillChargeTime = (int)skillChargeTime;

			// 算出したスキルチャージ時間からどちらの値が大きいか、スキルストックとスキルチャージを計算
			if (skillCharge >= skillChargeTime)
			{   // スキルチャージ値をストック値で合っている場合はストックを使い、余りをチャージとして格納
				// skillCharge / skillChargeTime is a float division, and the cast truncates the
				// sum. Example: stock 1, charge 25 and time 10 give 1 + 2.5, truncated to 3, then
				// clamped into [0, max].
				skillStock = Parameter.MinMax((int)(this.skillStock + (skillCharge / skillChargeTime)), 0, _skillStockMax.value);  // 割り切れない場合切り捨て。
			}

			if (skillStock >= _skillStockMax.value)
			{   // 最大以上にした場合は、最大数を入れ、チャージ値も0に戻す
				skillStock = _skillStockMax.value;
				skillCharge = 0;
			}
			else if (skillCharge >= skillChargeTime)
			{   // 余りの数を格納
				// Continuing the example: with max 5 the charge becomes 25 % 10 = 5; with max 3
				// the branch above sets stock 3 and charge 0 instead.
				skillCharge = (int)(skillCharge % skillChargeTime);
			}
		}

		/// <summary>
		/// Logs and falls back to a default MyChara when the character is not owned, so callers
		/// cannot tell the two cases apart by a null check.
		/// </summary>
		public Backup.BackupData.MyCharaInfo.MyChara GetMyChara()
		{
			if (_referenceDataType == ReferenceDataType.MyChara)
			{
				return _backupMyChara;
			}
			if (managementCharaID != Defines.InvalidID)
			{
				Backup.BackupData.MyCharaInfo.MyChara myChara;
				if (Backup.BackupData.myCharaInfo.GetMyChara(managementCharaID, out myChara))
				{
					return myChara;
				}
			}
			Debug.Log("Game.Character.GetMyChara: not myChara.");
			return new Backup.BackupData.MyCharaInfo.MyChara();
		}

		// ヘルパーかどうか
		public bool IsHelper()
		{
			// Player-info profile characters count as helpers, along with stored helper records
			// and the dungeon helper slot.
			if (_referenceDataType == ReferenceDataType.HelperCharaInfo)
			{
				return true;
			}
			if (_referenceDataType == ReferenceDataType.DungeonProcess)
			{
				if (_inPartyIndex.value == Defines.PartyCharacterHelperIndex)
				{
					return true;
				}
			}
			else if (_referenceDataType == ReferenceDataType.PlayerInfoProfileChara)
			{
				return true;
			}
			return false;
		}

		// ヘルパーの情報取得
		public Backup.BackupData.DungeonProcessInfo.CharaInfo.HelperCharaInfo GetHelperCharaInfo()
		{
			// Only these two cases hold a helper record; every other case logs and gets a default
			// one.
			if (_referenceDataType == ReferenceDataType.HelperCharaInfo)
			{
				return _backupHelperChara;
			}

			// ダンジョン中
			if (_referenceDataType == ReferenceDataType.DungeonProcess)
			{
				if (_inPartyIndex.value == Defines.PartyCharacterHelperIndex)
				{   // ヘルパー
					return Backup.BackupData.dungeonProcessInfo.GetHelperCharaInfo();
				}
			}
			// 使えないのでデフォルトデータ
			Debug.Log("Game.Character.GetHelperCharaInfo: not Helper.");
			return new Backup.BackupData.DungeonProcessInfo.CharaInfo.HelperCharaInfo();
		}

		// HP最大 & 攻撃力 & 防御力(ブースト無し) 取得 (混濁値込み)
		public Table.CharaTable.BattleParameter GetBattleParameter()
		{
			// Uses the current soulBoostCount, which in a dungeon is the count stored for this
			// slot.
			return this.GetBattleParameter(soulBoostCount);
		}

		// HP最大 & 攻撃力 & 防御力(引数指定のブースト) 取得 (混濁値込み)
		public Table.CharaTable.BattleParameter GetBattleParameter(int soulBoostCount)
		{
			// ブースト前の値を取得
			Table.CharaTable.BattleParameter battleParameter = GetBattleParameterBase(soulBoostCount);

			// 混濁値を加算
			battleParameter._maxHP.value = Parameter.MinMax(battleParameter._maxHP.value + addMaxHP, 0, Defines.CharacterHPMax);
			// Additions may be negative, and each sum is clamped into [0, the Defines maximum].
			// Example: boosted attack 40 with addAttack -50 gives 0.
			battleParameter._attack.value = Parameter.MinMax(battleParameter._attack.value + addAttack, 0, Defines.CharacterAttackMax);
			battleParameter._deffence.value = Parameter.MinMax(battleParameter._deffence.value + addDefence, 0, Defines.CharacterDefenseMax);
			return battleParameter;
		}

		// HP最大 & 攻撃力 & 防御力(ブースト無し) 取得
		public Table.CharaTable.BattleParameter GetBattleParameterBase()
		{
			Table.CharaTable.BattleParameter battleParameter = new Table.CharaTable.BattleParameter();
			// Stats need a resolved character; with InvalidID the default BattleParameter is
			// returned.
			uint charaID = this.charaID;
			if (charaID != Defines.InvalidID)
			{
				// Equipment sources are taken in the order management IDs, resolved infos, none.
				// _equipmentInfos is ignored whenever _managementEquipmentIDs is non-null.
				var managementEquipments = managementEquipmentIDs;
				var equipmentInfos = this.equipmentInfos;
				if (managementEquipments != null)
				{ // 管理装備
					battleParameter = GetBattleParameter(charaID, level, managementEquipments);
				}
				else if (equipmentInfos != null)
				{ // 外部装備
					battleParameter = GetBattleParameter(charaID, level, equipmentInfos);
				}
				else
				{ // 装備なし
					battleParameter = GetBattleParameter(charaID, level);
				}
			}
			return battleParameter;
		}

		// HP最大 & 攻撃力 & 防御力(引数指定のブースト) 取得
		public Table.CharaTable.BattleParameter GetBattleParameterBase(int soulBoostCount)
		{
			// Each per-boost increment is computed once from the unboosted value, so stats grow
			// linearly with the count.
			Table.CharaTable.BattleParameter battleParameter = GetBattleParameterBase();

			// ブースト効果を加算 HP加算MIN7MAX44加算、特防力、力のソウルブースト加算はMIN3MAX20加算
			battleParameter._maxHP.value = battleParameter._maxHP.value + Math.Max(7, (int)Math.Min(44, 4 + battleParameter._maxHP.value / 3.5)) * soulBoostCount;
			battleParameter._attack.value = battleParameter._attack.value + Math.Max(3, (int)Math.Min(20, 2 + battleParameter._attack.value / 3.5)) * soulBoostCount;
			battleParameter._deffence.value = battleParameter._deffence.value + Math.Max(3, (int)Math.Min(20, 2 + battleParameter._deffence.value / 3.5)) * soulBoostCount;

			return battleParameter;
		}

		// HP最大 & 攻撃力 & 防御力(管理装備IDで指定) 取得
		public static Table.CharaTable.BattleParameter GetBattleParameter(uint charaID, int level, uint[] equipmentManagementIDs)
		{
			// Each ID is looked up in the owned equipment store; missing entries and InvalidID
			// equipment add nothing. A weapon adds base plus quality to attack, and armor adds it
			// to defence. Example: a weapon with base 12 and quality 3 adds 15.
			Debug.Assert(equipmentManagementIDs.Length <= 2);
			var myEquipmentInfo = Backup.BackupData.GetMyEquipmentInfo();
			Table.CharaTable.BattleParameter battleParameter = GetBattleParameter(charaID, level);
			foreach (uint equipmentManagementID in equipmentManagementIDs)
			{  // 武器防具分(現状はこれが最大)
				Backup.BackupData.MyEquipmentInfo.MyEquipment myEquipment;
				if (myEquipmentInfo.GetMyEquipment(equipmentManagementID, out myEquipment))
				{
					if (myEquipment.equipmentID.value == Defines.InvalidID)
					{
						continue;
					}
					var baseValue = Table.EquipmentTable.GetBaseValue(myEquipment.equipmentID.value);
					var qualityValume = myEquipment.qualityValue.value;
					MinoType.EquipmentType t = Table.EquipmentTable.GetEquipmentType(myEquipment.equipmentID.value);
					switch (t)
					{
						case MinoType.EquipmentType.Weapon:
							battleParameter._attack.value += baseValue + qualityValume;
							break;
						case MinoType.EquipmentType.Armor:
							battleParameter._deffence.value += baseValue + qualityValume;
							break;
						default:
							Debug.LogFormat("<color=red>Game.Character.GetBattleParameter() 不正な装備品種別を検知しました。-> {0}</color>", t);
							break;
					}
				}
			}
			return battleParameter;
		}

		// HP最大 & 攻撃力 & 防御力(装備情報で指定) 取得
		public static Table.CharaTable.BattleParameter GetBattleParameter(uint charaID, int level, Backup.BackupData.EquipmentInfo[] equipmentInfos)
		{
			// Uses the same accumulation as the management-ID overload, but starts from already
			// resolved IDs and qualities.
			Debug.Assert(equipmentInfos.Length <= 2);
			Table.CharaTable.BattleParameter battleParameter = GetBattleParameter(charaID, level);
			foreach (Backup.BackupData.EquipmentInfo equipmentInfo in equipmentInfos)
			{
				if (equipmentInfo.equipmentID.value == Defines.InvalidID)
				{
					continue;
				}
				var baseValue = Table.EquipmentTable.GetBaseValue(equipmentInfo.equipmentID.value);
				var qualityValume = equipmentInfo.qualityValue.value;
				MinoType.EquipmentType t = Table.EquipmentTable.GetEquipmentType(equipmentInfo.equipmentID.value);
				switch (t)
				{
					case MinoType.EquipmentType.Weapon:
						battleParameter._attack.value += baseValue + qualityValume;
						break;
					case MinoType.EquipmentType.Armor:
						battleParameter._deffence.value += baseValue + qualityValume;
						break;
					default:
						Debug.LogFormat("<color=red>Game.Character.GetBattleParameter() 不正な装備品種別を検知しました。-> {0}</color>", t);
						break;
				}
			}
			return battleParameter;
		}

		// HP最大 & 攻撃力 & 防御力(装備なし) 取得
		public static Table.CharaTable.BattleParameter GetBattleParameter(uint charaID, int level)
		{
			// Interpolates each stat by level between the table's first and max parameters.
			Table.CharaTable.BattleParameter maxParameter = Table.CharaTable.GetMaxBattleParameter(charaID);
			Table.CharaTable.BattleParameter firstParameter = Table.CharaTable.GetFirstBattleParameter(charaID);
			Table.CharaTable.BattleParameter battleParameter = new Table.CharaTable.BattleParameter();

			int minLevel = Table.CharaTable.GetInitialLevel(charaID);
			int maxLevel = Table.CharaTable.GetMaxLevel(charaID);

			battleParameter._maxHP.value = CalculateBattleParameter(firstParameter._maxHP.value, maxParameter._maxHP.value, level, minLevel, maxLevel);
			battleParameter._attack.value = CalculateBattleParameter(firstParameter._attack.value, maxParameter._attack.value, level, minLevel, maxLevel);
			battleParameter._deffence.value = CalculateBattleParameter(firstParameter._deffence.value, maxParameter._deffence.value, level, minLevel, maxLevel);
			return battleParameter;
		}

		// 攻撃力や防御力などの計算処理一本化
		private static int CalculateBattleParameter(int firstValue, int maxValue, int level, int minLevel, int maxLevel)
		{
			// Progress counts level - minLevel plus two extra steps for each multiple of five
			// crossed, so reaching a multiple of five gains three steps. Multiplying before
			// dividing means maxLevel yields exactly maxValue. Example: first 10, max 100, level
			// 20, levels 1 to 50 give (4 - 0) × 2 + 19 = 27 over 10 × 2 + 49 = 69, and 90 × 27 /
			// 69 = 35, so the result is 45. maxLevel must exceed minLevel, or the divisor is 0.
			return firstValue + ((maxValue - firstValue) * ((((level / 5) - (minLevel / 5)) * (2)) + level - minLevel) / ((((maxLevel / 5) - (minLevel / 5)) * 2) + (maxLevel - minLevel)));
		}
	}
}
