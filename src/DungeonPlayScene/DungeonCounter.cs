/*
 * Records per-run dungeon statistics into the saved dungeon progress data and packs them into an
 * end-of-dungeon summary. Every writer goes straight to BackupData.dungeonProcessInfo.counterInfo,
 * a shared static store, so calls from anywhere in the scene update the same record, and values
 * accumulate until Clear resets it. GetCountData reads that record, together with floor and reward
 * info from the same progress data, into a new Counter.DungeonEndData and changes nothing in the
 * store.
 */
using System.Collections.Generic;
using Backup;
using Game;
using Table;

namespace DungeonPlayScene
{
    public static class DungeonCounter
    {
        //初期化
        public static void Clear()
        {
            // Delegates the reset to counterInfo.Initialize, which decides what each counter and
            // list goes back to.
            BackupData.dungeonProcessInfo.counterInfo.Initialize();
        }

        //カウント
        public static void AddPartyCharaID(int inPartyIndex, Game.Character character)
        {
            // Overwrites the slot at inPartyIndex rather than appending, so a second call for the
            // same index keeps only the later character; the index must lie within
            // partyCharaInfos.
            BackupData.dungeonProcessInfo.counterInfo.partyCharaInfos[inPartyIndex].managementCharaID.value = character.managementCharaID;
            // Copies every equipment slot, empty ones included, so the stored slot always holds
            // CharacterEquipmentSlotNum entries mirroring the character's gear at call time.
            for (int i = 0; i < Defines.CharacterEquipmentSlotNum; ++i)
            {
                BackupData.dungeonProcessInfo.counterInfo.partyCharaInfos[inPartyIndex].managementEquipmentIDs[i].value
                    = character.managementEquipmentIDs[i];
            }
        }
        /// <summary>
        /// The ID-list counters are kept by counterInfo itself, and whether a repeated ID is stored
        /// again is decided there.
        /// </summary>
        public static void AddClearFloorID(uint floorID)
        {
            BackupData.dungeonProcessInfo.counterInfo.AddClearFloorID(floorID);
        }
        public static void AddKillMonsterID(uint monsterID)
        {
            BackupData.dungeonProcessInfo.counterInfo.AddKillMonsterID(monsterID);
        }
        public static void AddUseSkillID(uint skillID)
        {
            BackupData.dungeonProcessInfo.counterInfo.AddUseSkillID(skillID);
        }
        public static void AddUseItemID(uint itemID)
        {
            BackupData.dungeonProcessInfo.counterInfo.AddUseItemID(itemID);
        }
        /// <summary>
        /// Each one-step counter adds exactly one per call, so callers must call once per event.
        /// </summary>
        public static void AddOneAttackKillMonsterCount()
        {
            ++BackupData.dungeonProcessInfo.counterInfo.oneAttackKillMonsterCount.value;
        }
        public static void AddKillFloorAllMonsterCount()
        {
            ++BackupData.dungeonProcessInfo.counterInfo.killFloorAllMonsterCount.value;
        }
        public static void AddPanelOpenCount()
        {
            ++BackupData.dungeonProcessInfo.counterInfo.panelOpenCount.value;
        }
        public static void AddGetFloorCompeteBonusCount()
        {
            ++BackupData.dungeonProcessInfo.counterInfo.getFloorCompeteBonusCount.value;
        }
        public static void AddGetTacticalBonusCount()
        {
            ++BackupData.dungeonProcessInfo.counterInfo.getTacticalBonusCount.value;
        }
        public static void AddUseResurrectionNostrumCount()
        {
            ++BackupData.dungeonProcessInfo.counterInfo.useResurrectionNostrumCount.value;
        }
        public static void AddDownStairNobodyFloorCount()
        {
            ++BackupData.dungeonProcessInfo.counterInfo.downStairNobodyFloorCount.value;
        }
        public static void AddAttackDamage(int addDamage)
        {
            // Adds the signed amount with no clamp, so a negative value lowers the total.
            BackupData.dungeonProcessInfo.counterInfo.attackDamage.value += addDamage;
        }
        public static void AddTotalDamage(int addDamage)
        {
            BackupData.dungeonProcessInfo.counterInfo.totalDamage.value += addDamage;
        }
        public static void AddGetSoulNum(int getSoul)
        {
            BackupData.dungeonProcessInfo.counterInfo.getSoulNum.value += getSoul;
        }
        public static void SetMaxReachFloorNo(int floor)
        {
            // Assigns without comparing to the stored value, so a caller wanting a true maximum
            // must check GetMaxReachFloorNo first; passing 3 after 5 leaves 3.
            BackupData.dungeonProcessInfo.counterInfo.maxReachFloorNo.value = floor;
        }

        //取得
        public static int GetMaxReachFloorNo()
        {
            return BackupData.dungeonProcessInfo.counterInfo.maxReachFloorNo.value;
        }
        /// <summary>
        /// Builds a new summary on every call, so repeated calls give separate objects reflecting
        /// the counters at that moment.
        /// </summary>
        public static Counter.DungeonEndData GetCountData()
        {
            Counter.DungeonEndData returnData = new Counter.DungeonEndData();

            BackupData.DungeonProcessInfo dungeonInfo = BackupData.dungeonProcessInfo;

            //ダンジョン情報取得
            returnData.areaID = dungeonInfo.floorInfo.areaID.value;
            returnData.dungeonID = dungeonInfo.floorInfo.dungeonID.value;

            //キャラクター情報取得
            for (int i = 0; i < Defines.PartyMyCharaNum; ++i)
            {
                // The equipment array is filled for every party slot but is read only by the
                // non-trial branch below.
                uint[] characterEquipmentIDs = new uint[Defines.CharacterEquipmentSlotNum];
                for (int j = 0; j < Defines.CharacterEquipmentSlotNum; ++j)
                {
                    characterEquipmentIDs[j] = dungeonInfo.counterInfo.partyCharaInfos[i].managementEquipmentIDs[j].value;
                }

                //試練だった場合はパーティーデータから取得
                if( DungeonTable.GetDungeonType(returnData.dungeonID) == MinoType.DungeonType.Trial )
                {
                    FixedPartyTable.FixedPartyData fixedPartyData = FixedPartyTable.GetFixedPartyData(returnData.dungeonID);
                    returnData.characters.Add(Game.Character.CreateFromDungeonProcess(i, fixedPartyData._charaDatas[i]));
                }
                else
                {
                    returnData.characters.Add(Game.Character.CreateFromManagementChara(dungeonInfo.counterInfo.partyCharaInfos[i].managementCharaID.value, characterEquipmentIDs));
                }
            }
            //ダンジョン内で顔見せさんを介助される事はないので適当な初期値設定
            returnData.characters.Add(Game.Character.CreateFromDungeonProcess(null, Defines.PartyCharacterHelperIndex)); //顔見せさん

            // At this point characters holds PartyMyCharaNum party entries followed by the helper
            // entry.
            returnData.clearFloorIDs.AddRange(dungeonInfo.counterInfo.GetClearFloorList());
            returnData.killMonsterIDs.AddRange(dungeonInfo.counterInfo.GetKillMonsterList());
            returnData.useSkillIDs.AddRange(dungeonInfo.counterInfo.GetUseSkillID());
            returnData.useItemIDs.AddRange(dungeonInfo.counterInfo.GetUseItemID());
            // Two passes over the reward slots split ingredients by quality: this one keeps
            // normal-quality slots and the next keeps high-quality ones. Each ID is repeated by
            // its stack count, e.g. a slot with id 7 and number 3 adds 7, 7, 7; slots holding
            // InvalidID, or with a count of zero or less, add nothing.
            for (int i = 0; i < Defines.RewardIngredientNum; i++)
            {
                uint id = dungeonInfo.rewardInfo.ingredientInfo[i].ingredientID.value;
                if (id != Defines.InvalidID && !dungeonInfo.rewardInfo.ingredientInfo[i].highQualityFlag)
                {
                    for (int num = 0; num < dungeonInfo.rewardInfo.ingredientInfo[i].number.value; num++)
                    {
                        returnData.getIngredientIDs.Add(id);
                    }
                }
            }
            // Same walk as above with the flag test inverted, so each filled slot lands in exactly
            // one of the two lists.
            for (int i = 0; i < Defines.RewardIngredientNum; i++)
            {
                uint id = dungeonInfo.rewardInfo.ingredientInfo[i].ingredientID.value;
                if (id != Defines.InvalidID && dungeonInfo.rewardInfo.ingredientInfo[i].highQualityFlag)
                {
                    for (int num = 0; num < dungeonInfo.rewardInfo.ingredientInfo[i].number.value; num++)
                    {
                        returnData.getHQIngredientIDs.Add(id);
                    }
                }
            }
            returnData.oneAttackKillMonsterCount = dungeonInfo.counterInfo.oneAttackKillMonsterCount.value;
            returnData.killFloorAllMonsterCount = dungeonInfo.counterInfo.killFloorAllMonsterCount.value;
            returnData.panelOpenCount = dungeonInfo.counterInfo.panelOpenCount.value;
            returnData.getFloorCompeteBonusCount = dungeonInfo.counterInfo.getFloorCompeteBonusCount.value;
            returnData.getTacticalBonusCount = dungeonInfo.counterInfo.getTacticalBonusCount.value;
            returnData.useResurrectionNostrumCount = dungeonInfo.counterInfo.useResurrectionNostrumCount.value;
            returnData.downStairNobodyFloorCount = dungeonInfo.counterInfo.downStairNobodyFloorCount.value;
            returnData.attackDamage = dungeonInfo.counterInfo.attackDamage.value;
            returnData.totalDamage = dungeonInfo.counterInfo.totalDamage.value;
            returnData.getSoulNum = dungeonInfo.counterInfo.getSoulNum.value;
            // Gold is read from the reward tally in rewardInfo rather than from counterInfo.
            returnData.getGoldInDungeon = dungeonInfo.rewardInfo.totalGoldCount.value;
            // Holds whatever SetMaxReachFloorNo last stored.
            returnData.maxReachFloorNo = dungeonInfo.counterInfo.maxReachFloorNo.value;
            return returnData;
        }
    }
}
