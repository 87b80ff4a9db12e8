/*
 * Holds the full state of a dungeon run in progress so that an interrupted run can be resumed from
 * the save file: party status, the board of the current floor, per-character values, result
 * counters, rewards to carry home and a play log. Initialize fills every fixed-size slot array and
 * marks empty slots with Defines.InvalidID, which the reward helpers then test to find free or
 * occupied slots. Save copies the fields into ForJSON, turning lists into arrays and the play
 * log's dictionaries into parallel key and value arrays, and writes it through a DataController;
 * Load reverses this. PlayLogInfo also turns its totals into a network request through
 * CreateSendData.
 */
using UnityEngine;
using System.Collections.Generic;
using Evlalin;
using Game;

namespace Backup
{
    public static partial class BackupData
    {
        //-----------------------------------------------
        // 進行中のダンジョン情報(中断からの再開用).
        //-----------------------------------------------
        public class DungeonProcessInfo
        {
            /// <summary>
            /// The top-level flags and values below are copied one by one into ForJSON on Save and
            /// back on Load. A new field therefore needs an entry in ForJSON, ExportJSON,
            /// ImportJSON and Initialize, or it will not survive a resume.
            /// </summary>
            public bool progress;                       // ダンジョン進行中か
            public bool gameover;
            public bool dungeonContinue;                // 復活してフィールドに戻るか
            public bool autoPowerup;
            public bool autoPlay;
            public bool escapeRingReady;                // 帰還の印を使えるか
            public ValueInt randomSeed;
            public ValueInt lastPowerupCharaIndex;
            /// <summary>
            /// Held as a float here but stored as a double in ForJSON; loading casts it back to
            /// float.
            /// </summary>
            public ValueFloat floorStayTime;            // 階層に居た秒数
            public string[] situationMessages;
            /// <summary>
            /// Monster IDs whose attack cut-in has already been shown. AddShownCutInMonsterID keeps
            /// this list free of duplicates and no longer than Defines.ShownCutInMonsterIDMax.
            /// </summary>
            public List<ValueUInt> shownCutInMonsterIDs;

            /// <summary>
            /// These sections are structs held as fields. Calls such as floorInfo.SetAreaID(...)
            /// made directly on this object change the stored state. A copy taken into a local
            /// variable changes only the copy, although arrays inside it are still shared.
            /// </summary>
            public PartyInfo partyInfo;
            public FloorInfo floorInfo;
            public CharaInfo charaInfo;
            public CounterInfo counterInfo;
            public RewardInfo rewardInfo;
            public PlayLogInfo playLogInfo;

            //-----------------------------------------------
            // パーティ.
            //-----------------------------------------------
            public struct PartyInfo
            {
                public struct BuffInfo
                {
                    /// <summary>
                    /// A buff slot counts as empty when buffID equals Defines.InvalidID; Initialize
                    /// marks every slot that way.
                    /// </summary>
                    public ValueUInt buffID;
                    public ValueFloat forceValue;
                    public ValueInt leftFloorNum;
                    public ValueInt showPriority;
                }

                public ValueInt hp;
                public ValueInt stockSoulCount;
                public ValueInt comboRank;
                public ValueInt comboBonus;
                public ValueUInt stockItemID;
                public ValueInt continueCount;
                public ValueInt selectCharaSetIndex;
                public bool continuedTactical;
                public bool tacticaled;
                public bool gotFloorCompleteBonus;
                /// <summary>
                /// Fixed-length slot arrays, sized by Defines.BuffSlotNum and Defines.DebuffSlotNum
                /// in Initialize.
                /// </summary>
                public BuffInfo[] buffs;
                public BuffInfo[] debuffs;

                public void Initialize()
                {
                    hp.value = 0;
                    stockSoulCount.value = 0;
                    comboRank.value = 0;
                    comboBonus.value = 0;
                    // stockItemID starts at Defines.InvalidID rather than 0, so "no stocked item"
                    // is marked by the sentinel instead of a zero ID.
                    stockItemID.value = Defines.InvalidID;
                    continueCount.value = 0;
                    selectCharaSetIndex.value = 0;
                    continuedTactical = false;
                    tacticaled = false;
                    gotFloorCompleteBonus = false;
                    // A new array of structs starts with every field zeroed, so only buffID needs
                    // setting to mark each slot as empty. forceValue and the counters stay 0.
                    buffs = new BuffInfo[Defines.BuffSlotNum];
                    for (int i = 0; i < buffs.Length; ++i)
                    {
                        buffs[i].buffID.value = Defines.InvalidID;
                    }
                    debuffs = new BuffInfo[Defines.DebuffSlotNum];
                    for (int i = 0; i < debuffs.Length; ++i)
                    {
                        debuffs[i].buffID.value = Defines.InvalidID;
                    }
                }
            }

            //-----------------------------------------------
            // 階層(盤面の状態).
            //-----------------------------------------------
            public struct FloorInfo
            {
                public struct FloorPanelInfo
                {
                    public ValueInt panelType;
                    public ValueInt col;
                    public ValueInt row;
                    public bool isOpen;
                    public bool noMonsterMark;
                    public bool monsterMark;
                    public bool isTransparent;
                    public bool beginning;
                }

                public struct FloorMonsterInfo
                {
                    public struct BuffInfo
                    {
                        public ValueUInt buffID;
                        public ValueFloat forceValue;
                        public ValueInt leftTurnNum;
                    }

                    /// <summary>
                    /// A monster slot is empty when monsterID equals Defines.InvalidID; Initialize
                    /// marks every entry and bossMonster that way.
                    /// </summary>
                    public ValueUInt monsterID;
                    public ValueInt col;
                    public ValueInt row;
                    public ValueInt level;
                    public ValueInt hp;
                    public ValueInt attackAppendValue;
                    public ValueFloat hitRateAppendValue;
                    public ValueFloat avoidRateAppendValue;
                    public bool mimicking;
                    public bool summoned;
                    public ValueUInt dropRewardID;
                    public IngredientInfo dropIngredient;
                    public ValueInt aiRoutine;
                    public BuffInfo buff;
                    public BuffInfo debuff;
                }

                public struct FloorMoveObjectInfo
                {
                    public ValueInt type;
                    public ValueInt col;
                    public ValueInt row;
                }

                public struct FloorItemInfo
                {
                    public ValueUInt itemID;
                    public ValueInt col;
                    public ValueInt row;
                }

                public struct FloorIngredientInfo
                {
                    public ValueUInt ingredientID;
                    public ValueInt col;
                    public ValueInt row;
                    public bool highQualityFlag;
                }

                public struct FloorEquipmentInfo
                {
                    public ValueUInt equipmentID;
                    public ValueInt qualityValue;
                    public ValueInt col;
                    public ValueInt row;
                }

                public struct FloorCookwareInfo
                {
                    public ValueUInt cookwareID;
                    public ValueInt col;
                    public ValueInt row;
                }

                public struct FloorGoldInfo
                {
                    public ValueInt price;
                    public ValueInt col;
                    public ValueInt row;
                }

                public ValueUInt areaID;
                public ValueUInt dungeonID;
                public ValueUInt hierarchyID;
                public ValueUInt floorID;
                public ValueUInt eventID;
                public ValueInt passedTurnCount;
                public bool dungeonClearedFlag;
                /// <summary>
                /// One flag per mission, Defines.DungeonMissionNum long, read and written through
                /// GetMissionClearFlag and SetMissionClearFlag.
                /// </summary>
                public bool[] missionClearFlags;

                public FloorPanelInfo[] panels;
                public FloorMonsterInfo[] monsters;
                public FloorMonsterInfo bossMonster;
                public FloorMoveObjectInfo[] floorMoveObjects;
                public FloorItemInfo[] items;
                public FloorIngredientInfo[] ingredients;
                public FloorEquipmentInfo[] equipments;
                public FloorCookwareInfo[] cookwares;
                public FloorGoldInfo[] golds;

                public void Initialize()
                {
                    areaID.value = Defines.InvalidID;
                    dungeonID.value = Defines.InvalidID;
                    // hierarchyID starts at 0, unlike the other IDs here, which start at
                    // Defines.InvalidID.
                    hierarchyID.value = 0;
                    floorID.value = Defines.InvalidID;
                    eventID.value = Defines.InvalidID;
                    passedTurnCount.value = 0;
                    dungeonClearedFlag = false;
                    missionClearFlags = new bool[Defines.DungeonMissionNum];

                    // panels, floorMoveObjects and golds get no sentinel, so their entries keep
                    // all-zero values. The monster, item, ingredient, equipment and cookware
                    // arrays mark each slot empty with Defines.InvalidID instead.
                    panels = new FloorPanelInfo[Defines.DungeonFloorPanelNum];
                    monsters = new FloorMonsterInfo[Defines.DungeonFloorMonsterMax];
                    for (int i = 0; i < monsters.Length; ++i)
                    {
                        monsters[i].monsterID.value = Defines.InvalidID;
                    }
                    // The boss is a single struct outside the monster array and is marked absent
                    // the same way.
                    bossMonster.monsterID.value = Defines.InvalidID;
                    floorMoveObjects = new FloorMoveObjectInfo[Defines.DungeonFloorMoveObjectMax];
                    items = new FloorItemInfo[Defines.DungeonFloorItemMax];
                    for (int i = 0; i < items.Length; ++i)
                    {
                        items[i].itemID.value = Defines.InvalidID;
                    }
                    ingredients = new FloorIngredientInfo[Defines.DungeonFloorIngredientMax];
                    for (int i = 0; i < ingredients.Length; ++i)
                    {
                        ingredients[i].ingredientID.value = Defines.InvalidID;
                    }
                    equipments = new FloorEquipmentInfo[Defines.DungeonFloorEquipmentMax];
                    for (int i = 0; i < equipments.Length; ++i)
                    {
                        equipments[i].equipmentID.value = Defines.InvalidID;
                    }
                    cookwares = new FloorCookwareInfo[Defines.DungeonFloorCookwareMax];
                    for (int i = 0; i < cookwares.Length; ++i)
                    {
                        cookwares[i].cookwareID.value = Defines.InvalidID;
                    }
                    golds = new FloorGoldInfo[Defines.DungeonFloorGoldMax];
                }

                public uint GetAreaID() { return areaID.value; }
                public void SetAreaID(uint id) { areaID.value = id; }
                public uint GetDungeonID() { return dungeonID.value; }
                public void SetDungeonID(uint id) { dungeonID.value = id; }
                public uint GetHierarchyID() { return hierarchyID.value; }
                public void SetHierarchyID(uint id) { hierarchyID.value = id; }
                public void SetFloorID(uint id) { floorID.value = id; }
                public void SetEventID(uint id) { eventID.value = id; }
                /// <summary>
                /// index must lie within the Defines.DungeonMissionNum entries, or the array access
                /// throws IndexOutOfRangeException.
                /// </summary>
                public bool GetMissionClearFlag(int index) { return missionClearFlags[index]; }
                public void SetMissionClearFlag(int index, bool flag) { missionClearFlags[index] = flag; }
            }

            //-----------------------------------------------
            // キャラ(ダンジョン中に変わる値).
            //-----------------------------------------------
            public struct CharaInfo
            {
                public struct SkillInfo
                {
                    public ValueFloat chargeDenominator;    // チャージ時間
                    public ValueInt chargeCount;
                    public ValueInt stockCount;

                    /// <summary>
                    /// Zeroes the charge time, charge count and stock count.
                    /// </summary>
                    public void Initialize()
                    {
                        chargeDenominator.value = 0.0f;
                        chargeCount.value = 0;
                        stockCount.value = 0;
                    }
                }

                public struct PartyCharacterInfo
                {
                    public ValueInt maxHPAppendValue;
                    public ValueInt attackAppendValue;
                    public ValueInt defenseAppendValue;
                    public ValueInt boostCount;
                    public SkillInfo skillInfo;

                    public void Initialize()
                    {
                        maxHPAppendValue.value = 0;
                        attackAppendValue.value = 0;
                        defenseAppendValue.value = 0;
                        boostCount.value = 0;
                        // Resets the nested skill values along with the append values and boost
                        // count.
                        skillInfo.Initialize();
                    }
                }

                //-----------------------------------------------
                // 助っ人.
                //-----------------------------------------------
                public struct HelperCharaInfo
                {
                    public ValueULong playerID;
                    public string playerName;
                    public bool NPCFlag;
                    public bool followFlag;
                    public ValueInt restaurantRank;
                    public System.DateTime lastLoginTime;
                    public ValueInt solcheType;
                    public ValueUInt charaID;
                    public ValueInt level;
                    public NutrientInfo nutrientInfo;
                    public EquipmentInfo[] equipmentInfo;
                    public AutoSkillInfo[] autoSkillInfo;
                    public MyCharaInfo.MyChara.CookingArtsInfo cookingArtsInfo;
                    public ValueInt maxHPAppendValue;
                    public ValueInt attackAppendValue;
                    public ValueInt defenseAppendValue;
                    public ValueInt boostCount;
                    public SkillInfo skillInfo;

                    public void Initialize()
                    {
                        playerID.value = 0;
                        playerName = string.Empty;
                        NPCFlag = false;
                        followFlag = false;
                        restaurantRank.value = 0;
                        // A reset helper has level 1 rather than 0, and DateTime.MinValue as its
                        // last login time.
                        lastLoginTime = System.DateTime.MinValue;
                        solcheType.value = 0;
                        charaID.value = Defines.InvalidID;
                        level.value = 1;
                        nutrientInfo = new NutrientInfo();
                        // Each equipment slot runs EquipmentInfo.Initialize, and each auto-skill
                        // slot gets Defines.InvalidID as its ID. The arrays are sized by the
                        // character slot counts in Defines.
                        equipmentInfo = new EquipmentInfo[Defines.CharacterEquipmentSlotNum];
                        for (int i = 0; i < equipmentInfo.Length; ++i)
                        {
                            equipmentInfo[i].Initialize();
                        }
                        autoSkillInfo = new AutoSkillInfo[Defines.CharacterAutoSkillSlotNum];
                        for (int i = 0; i < autoSkillInfo.Length; ++i)
                        {
                            autoSkillInfo[i].autoSkillID.value = Defines.InvalidID;
                        }
                        cookingArtsInfo = new MyCharaInfo.MyChara.CookingArtsInfo();
                        cookingArtsInfo.Initialize();
                        maxHPAppendValue.value = 0;
                        attackAppendValue.value = 0;
                        defenseAppendValue.value = 0;
                        boostCount.value = 0;
                        skillInfo.Initialize();
                    }
                }

                public PartyCharacterInfo[] partyCharacters;
                /// <summary>
                /// The helper sits outside partyCharacters. The party-index methods further down
                /// send any index at or above Defines.PartyMyCharaNum to this field.
                /// </summary>
                public HelperCharaInfo helperChara;

                public void Initialize()
                {
                    // One entry per own party character, Defines.PartyMyCharaNum long, each reset
                    // before the helper.
                    partyCharacters = new PartyCharacterInfo[Defines.PartyMyCharaNum];
                    for (int i = 0; i < partyCharacters.Length; ++i)
                    {
                        partyCharacters[i].Initialize();
                    }
                    helperChara.Initialize();
                }
            }

            //-----------------------------------------------
            // 結果判定用のカウンタ.
            //-----------------------------------------------
            public struct CounterInfo
            {
                public struct PartyCharaInfo
                {
                    public ValueUInt managementCharaID;
                    /// <summary>
                    /// Holds one ID per equipment slot, Defines.CharacterEquipmentSlotNum long. The
                    /// entries are left zeroed by Initialize.
                    /// </summary>
                    public ValueUInt[] managementEquipmentIDs;
                }

                public PartyCharaInfo[] partyCharaInfos;
                /// <summary>
                /// Each Add call appends one entry and duplicates are kept, so killing the same
                /// monster twice records its ID twice.
                /// </summary>
                public List<ValueUInt> clearFloorIDs;
                public List<ValueUInt> killMonsterIDs;
                public List<ValueUInt> useSkillIDs;
                public List<ValueUInt> useItemIDs;
                public ValueInt oneAttackKillMonsterCount;
                public ValueInt killFloorAllMonsterCount;
                public ValueInt panelOpenCount;
                public ValueInt getFloorCompeteBonusCount;
                public ValueInt getTacticalBonusCount;
                public ValueInt useResurrectionNostrumCount;
                public ValueInt downStairNobodyFloorCount;
                public ValueInt attackDamage;
                public ValueInt totalDamage;
                public ValueInt getSoulNum;
                public ValueInt maxReachFloorNo;

                public void Initialize()
                {
                    partyCharaInfos = new PartyCharaInfo[Defines.PartyMyCharaNum];
                    for (int i = 0; i < partyCharaInfos.Length; ++i)
                    {
                        partyCharaInfos[i].managementCharaID.value = Defines.InvalidID;
                        partyCharaInfos[i].managementEquipmentIDs = new ValueUInt[Defines.CharacterEquipmentSlotNum];
                    }
                    clearFloorIDs = new List<ValueUInt>();
                    killMonsterIDs = new List<ValueUInt>();
                    useSkillIDs = new List<ValueUInt>();
                    useItemIDs = new List<ValueUInt>();
                    oneAttackKillMonsterCount.value = 0;
                    killFloorAllMonsterCount.value = 0;
                    panelOpenCount.value = 0;
                    getFloorCompeteBonusCount.value = 0;
                    getTacticalBonusCount.value = 0;
                    useResurrectionNostrumCount.value = 0;
                    downStairNobodyFloorCount.value = 0;
                    attackDamage.value = 0;
                    totalDamage.value = 0;
                    getSoulNum.value = 0;
                    maxReachFloorNo.value = 0;
                }

                /// <summary>
                /// Copies the wrapped values into a new uint array in insertion order. A list
                /// holding 7 then 3 gives {7, 3}; an empty list gives an empty array.
                /// </summary>
                static uint[] ToArray(List<ValueUInt> list)
                {
                    uint[] array = new uint[list.Count];
                    for (int i = 0; i < array.Length; ++i)
                    {
                        array[i] = list[i].value;
                    }
                    return array;
                }

                public void AddClearFloorID(uint floorID) { clearFloorIDs.Add(new ValueUInt(floorID)); }
                public void AddKillMonsterID(uint monsterID) { killMonsterIDs.Add(new ValueUInt(monsterID)); }
                public void AddUseSkillID(uint skillID) { useSkillIDs.Add(new ValueUInt(skillID)); }
                public void AddUseItemID(uint itemID) { useItemIDs.Add(new ValueUInt(itemID)); }
                /// <summary>
                /// These getters return fresh arrays, so changing the result does not change the
                /// counters.
                /// </summary>
                public uint[] GetClearFloorList() { return ToArray(clearFloorIDs); }
                public uint[] GetKillMonsterList() { return ToArray(killMonsterIDs); }
                public uint[] GetUseSkillID() { return ToArray(useSkillIDs); }
                public uint[] GetUseItemID() { return ToArray(useItemIDs); }
            }

            //-----------------------------------------------
            // 持ち帰る報酬.
            //-----------------------------------------------
            public struct RewardInfo
            {
                public struct CookwareInfo
                {
                    public ValueUInt cookwareID;
                    public ValueInt number;
                }

                /// <summary>
                /// Fixed slot arrays sized by the Defines.Reward* counts. A slot is free when its
                /// ID equals Defines.InvalidID.
                /// </summary>
                public IngredientInfo[] ingredientInfo;
                public EquipmentInfo[] equipmentInfo;
                public CookwareInfo[] cookwareInfo;
                public ValueInt totalGoldCount;
                public ValueInt totalKilledMonsterCount;

                public void Initialize()
                {
                    ingredientInfo = new IngredientInfo[Defines.RewardIngredientNum];
                    for (int i = 0; i < ingredientInfo.Length; ++i)
                    {
                        ingredientInfo[i].ingredientID.value = Defines.InvalidID;
                    }
                    equipmentInfo = new EquipmentInfo[Defines.RewardEquipmentNum];
                    for (int i = 0; i < equipmentInfo.Length; ++i)
                    {
                        equipmentInfo[i].Initialize();
                    }
                    cookwareInfo = new CookwareInfo[Defines.RewardCookwareNum];
                    for (int i = 0; i < cookwareInfo.Length; ++i)
                    {
                        cookwareInfo[i].cookwareID.value = Defines.InvalidID;
                    }
                    totalGoldCount.value = 0;
                    totalKilledMonsterCount.value = 0;
                }

                // 同じ食材(品質も同じ)は一つにまとめる. 空きが無ければ加えない.
                public void AddRewardIngredient(uint ingredientID, bool highQualityFlag, int number)
                {
                    // The loop remembers the first free slot but still checks every slot. A match
                    // later in the array is therefore merged into instead of a new entry being
                    // opened earlier.
                    int empty = -1;
                    for (int i = 0; i < ingredientInfo.Length; ++i)
                    {
                        if (ingredientInfo[i].ingredientID.value == ingredientID && ingredientInfo[i].highQualityFlag == highQualityFlag)
                        {
                            ingredientInfo[i].number.value += number;
                            return;
                        }
                        if (empty < 0 && ingredientInfo[i].ingredientID.value == Defines.InvalidID)
                        {
                            empty = i;
                        }
                    }
                    // When nothing matched, the amount goes into the first free slot; with no free
                    // slot the ingredient is not recorded. For example, with slots {A high quality
                    // ×2, empty, B ×1}, adding normal-quality A ×3 matches nothing because the
                    // quality differs, so slot 1 becomes A normal ×3.
                    if (empty >= 0)
                    {
                        ingredientInfo[empty].ingredientID.value = ingredientID;
                        ingredientInfo[empty].highQualityFlag = highQualityFlag;
                        ingredientInfo[empty].number.value = number;
                    }
                }

                /// <summary>
                /// Subtracts from the first slot with the same ingredient and quality. If no slot
                /// matches, nothing changes.
                /// </summary>
                public void RemoveRewardIngredient(uint ingredientID, bool highQualityFlag, int number)
                {
                    for (int i = 0; i < ingredientInfo.Length; ++i)
                    {
                        if (ingredientInfo[i].ingredientID.value == ingredientID && ingredientInfo[i].highQualityFlag == highQualityFlag)
                        {
                            ingredientInfo[i].number.value -= number;
                            // Once the count reaches zero or below, the slot is reset to empty. So
                            // 2 − 3 clears the slot instead of storing −1.
                            if (ingredientInfo[i].number.value <= 0)
                            {
                                ingredientInfo[i].ingredientID.value = Defines.InvalidID;
                                ingredientInfo[i].highQualityFlag = false;
                                ingredientInfo[i].number.value = 0;
                            }
                            return;
                        }
                    }
                }

                /// <summary>
                /// Equipment is never merged: each call takes the first free slot, and when every
                /// slot is full the equipment is not recorded.
                /// </summary>
                public void AddRewardEquipment(uint equipmentID, int qualityValue)
                {
                    for (int i = 0; i < equipmentInfo.Length; ++i)
                    {
                        if (equipmentInfo[i].equipmentID.value == Defines.InvalidID)
                        {
                            equipmentInfo[i].equipmentID.value = equipmentID;
                            equipmentInfo[i].qualityValue.value = qualityValue;
                            return;
                        }
                    }
                }

                /// <summary>
                /// Merges by cookware ID alone and otherwise falls back to the first free slot,
                /// like the ingredient version without a quality check.
                /// </summary>
                public void AddRewardCookware(uint cookwareID, int number)
                {
                    int empty = -1;
                    for (int i = 0; i < cookwareInfo.Length; ++i)
                    {
                        if (cookwareInfo[i].cookwareID.value == cookwareID)
                        {
                            cookwareInfo[i].number.value += number;
                            return;
                        }
                        if (empty < 0 && cookwareInfo[i].cookwareID.value == Defines.InvalidID)
                        {
                            empty = i;
                        }
                    }
                    if (empty >= 0)
                    {
                        cookwareInfo[empty].cookwareID.value = cookwareID;
                        cookwareInfo[empty].number.value = number;
                    }
                }

                public void AddRewardTotalGoldCount(int gold)
                {
                    // Caps the running total. With a total of 990 and gold of 50, the stored value
                    // is the smaller of 1040 and Defines.RewardTotalGoldMax. No lower bound is
                    // applied, so a negative amount reduces the total.
                    totalGoldCount.value = Mathf.Min(totalGoldCount.value + gold, Defines.RewardTotalGoldMax);
                }

                public void AddRewardTotalKilledMonsterCount(int count)
                {
                    // Same capping rule, using Defines.RewardTotalKilledMonsterMax.
                    totalKilledMonsterCount.value = Mathf.Min(totalKilledMonsterCount.value + count, Defines.RewardTotalKilledMonsterMax);
                }

                /// <summary>
                /// These return the live arrays, not copies, so changing an element through the
                /// result changes the reward state.
                /// </summary>
                public IngredientInfo[] GetRewardIngredientsList() { return ingredientInfo; }
                public EquipmentInfo[] GetRewardEquipmentsList() { return equipmentInfo; }
                public CookwareInfo[] GetRewardCookwaresList() { return cookwareInfo; }
                public int GetRewardTotalGoldCount() { return totalGoldCount.value; }
                public int GetRewardTotalKilledMonsterCount() { return totalKilledMonsterCount.value; }

                // 食材は個数の合計.
                public int GetRewardIngredientsTotalNum()
                {
                    // Only occupied slots count. Slots {A ×3, B ×2, empty} give 5.
                    int total = 0;
                    foreach (var info in ingredientInfo)
                    {
                        if (info.ingredientID.value != Defines.InvalidID)
                        {
                            total += info.number.value;
                        }
                    }
                    return total;
                }

                // 装備は一つずつ、調理器具は種類ごとの数.
                public int GetRewardEquipmentsTotalNum()
                {
                    // Each occupied slot holds one piece of equipment, so counting slots counts
                    // pieces.
                    int total = 0;
                    foreach (var info in equipmentInfo)
                    {
                        if (info.equipmentID.value != Defines.InvalidID)
                        {
                            ++total;
                        }
                    }
                    return total;
                }

                public int GetRewardCookwareTotalNum()
                {
                    // Counts occupied slots, not their numbers. A slot holding 4 of one cookware
                    // adds 1.
                    int total = 0;
                    foreach (var info in cookwareInfo)
                    {
                        if (info.cookwareID.value != Defines.InvalidID)
                        {
                            ++total;
                        }
                    }
                    return total;
                }
            }

            //-----------------------------------------------
            // プレイログ(サーバーに送る集計).
            //-----------------------------------------------
            public class PlayLogInfo
            {
                /// <summary>
                /// Value type stored in _countCharacterInfo. Updating a count means reading the
                /// entry, changing the copy and writing it back under the same key.
                /// </summary>
                public struct CharacterInfo
                {
                    public ValueUInt _charaID;
                    public ValueInt _powerUpCount;
                    public ValueInt _skillCount;
                }

                public struct IngredientInfo
                {
                    public ValueInt _normal;
                    public ValueInt _highQuality;
                }

                /// <summary>
                /// A class, so an entry taken from _countFloorInfo can be changed in place without
                /// writing it back.
                /// </summary>
                public class FloorInfo
                {
                    public System.TimeSpan _stayTime;
                    public bool _floorComplate;
                    public bool _achivedTacticalBonus;
                    public int _resurrectionNum;
                }

                /// <summary>
                /// Floor entries are keyed by floor number as ValueInt; every other dictionary is
                /// keyed by an ID as ValueUInt.
                /// </summary>
                public Dictionary<ValueInt, FloorInfo> _countFloorInfo;
                public Dictionary<ValueUInt, CharacterInfo> _countCharacterInfo;
                public Dictionary<ValueUInt, ValueInt> _countKillMonster;
                public Dictionary<ValueUInt, ValueInt> _countGetCookWare;
                public Dictionary<ValueUInt, ValueInt> _countGetEquipment;
                public Dictionary<ValueUInt, IngredientInfo> _countGetIngredient;
                public Dictionary<ValueUInt, ValueInt> _countUseItem;
                public ValueInt _countGetTotalGold;
                public ValueInt _countGetTotalSoul;
                public ValueInt _countAttackPlayerTotalDamage;

                public PlayLogInfo()
                {
                    // Running Clear here means every dictionary exists as soon as the object does.
                    Clear();
                }

                public void Clear()
                {
                    // Clear builds new dictionaries rather than emptying the old ones. Any outside
                    // reference to a previous dictionary therefore keeps its old contents.
                    _countFloorInfo = new Dictionary<ValueInt, FloorInfo>();
                    _countCharacterInfo = new Dictionary<ValueUInt, CharacterInfo>();
                    _countKillMonster = new Dictionary<ValueUInt, ValueInt>();
                    _countGetCookWare = new Dictionary<ValueUInt, ValueInt>();
                    _countGetEquipment = new Dictionary<ValueUInt, ValueInt>();
                    _countGetIngredient = new Dictionary<ValueUInt, IngredientInfo>();
                    _countUseItem = new Dictionary<ValueUInt, ValueInt>();
                    _countGetTotalGold.value = 0;
                    _countGetTotalSoul.value = 0;
                    _countAttackPlayerTotalDamage.value = 0;
                }

                //-----------------------------------------------
                // JSON用データ定義(辞書はキーと値の配列にする).
                //-----------------------------------------------
                public struct ForJSON
                {
                    /// <summary>
                    /// The five floor arrays are parallel: index i of each describes the floor
                    /// numbered floorNums[i].
                    /// </summary>
                    public int[] floorNums;
                    public double[] floorStayTimes;
                    public bool[] floorComplates;
                    public bool[] floorAchivedTacticalBonuses;
                    public int[] floorResurrectionNums;
                    public uint[] characterManagementIDs;
                    public CharacterInfo[] characterInfos;
                    public uint[] killMonsterIDs;
                    public ValueInt[] killMonsterNums;
                    public uint[] getCookWareIDs;
                    public ValueInt[] getCookWareNums;
                    public uint[] getEquipmentIDs;
                    public ValueInt[] getEquipmentNums;
                    public uint[] getIngredientIDs;
                    public IngredientInfo[] getIngredientNums;
                    public uint[] useItemIDs;
                    public ValueInt[] useItemNums;
                    public int countGetTotalGold;
                    public int countGetTotalSoul;
                    public int countAttackPlayerTotalDamage;
                }

                /// <summary>
                /// Flattens a ValueUInt-keyed dictionary into two arrays filled in the same pass,
                /// so keys[i] matches values[i]. An empty dictionary gives two zero-length arrays.
                /// </summary>
                static void ExportDictionary<T>(Dictionary<ValueUInt, T> dictionary, out uint[] keys, out T[] values)
                {
                    keys = new uint[dictionary.Count];
                    values = new T[dictionary.Count];
                    int index = 0;
                    foreach (var pair in dictionary)
                    {
                        keys[index] = pair.Key.value;
                        values[index] = pair.Value;
                        ++index;
                    }
                }

                static Dictionary<ValueUInt, T> ImportDictionary<T>(uint[] keys, T[] values)
                {
                    var dictionary = new Dictionary<ValueUInt, T>();
                    // A null keys array yields an empty dictionary. values must be at least as
                    // long as keys, and a repeated key keeps the value at the higher index.
                    for (int i = 0; keys != null && i < keys.Length; ++i)
                    {
                        dictionary[new ValueUInt(keys[i])] = values[i];
                    }
                    return dictionary;
                }

                public ForJSON ExportJSON()
                {
                    ForJSON json = new ForJSON();
                    // Floors get their own loop because they use ValueInt keys and a class value
                    // split into five arrays, which the ValueUInt-keyed ExportDictionary does not
                    // cover.
                    json.floorNums = new int[_countFloorInfo.Count];
                    json.floorStayTimes = new double[_countFloorInfo.Count];
                    json.floorComplates = new bool[_countFloorInfo.Count];
                    json.floorAchivedTacticalBonuses = new bool[_countFloorInfo.Count];
                    json.floorResurrectionNums = new int[_countFloorInfo.Count];
                    int index = 0;
                    foreach (var pair in _countFloorInfo)
                    {
                        json.floorNums[index] = pair.Key.value;
                        // Stay time is stored as seconds in a double, fraction included. For
                        // example, 90.5 seconds is written as 90.5 and read back through
                        // TimeSpan.FromSeconds.
                        json.floorStayTimes[index] = pair.Value._stayTime.TotalSeconds;
                        json.floorComplates[index] = pair.Value._floorComplate;
                        json.floorAchivedTacticalBonuses[index] = pair.Value._achivedTacticalBonus;
                        json.floorResurrectionNums[index] = pair.Value._resurrectionNum;
                        ++index;
                    }
                    ExportDictionary(_countCharacterInfo, out json.characterManagementIDs, out json.characterInfos);
                    ExportDictionary(_countKillMonster, out json.killMonsterIDs, out json.killMonsterNums);
                    ExportDictionary(_countGetCookWare, out json.getCookWareIDs, out json.getCookWareNums);
                    ExportDictionary(_countGetEquipment, out json.getEquipmentIDs, out json.getEquipmentNums);
                    ExportDictionary(_countGetIngredient, out json.getIngredientIDs, out json.getIngredientNums);
                    ExportDictionary(_countUseItem, out json.useItemIDs, out json.useItemNums);
                    json.countGetTotalGold = _countGetTotalGold.value;
                    json.countGetTotalSoul = _countGetTotalSoul.value;
                    json.countAttackPlayerTotalDamage = _countAttackPlayerTotalDamage.value;
                    return json;
                }

                public void ImportJSON(ForJSON json)
                {
                    // Clearing first keeps floors from earlier data from surviving. The other
                    // dictionaries are then replaced outright by ImportDictionary.
                    Clear();
                    // The loop runs by the length of floorNums, so the other four floor arrays
                    // must be at least that long.
                    for (int i = 0; json.floorNums != null && i < json.floorNums.Length; ++i)
                    {
                        var floor = new FloorInfo();
                        floor._stayTime = System.TimeSpan.FromSeconds(json.floorStayTimes[i]);
                        floor._floorComplate = json.floorComplates[i];
                        floor._achivedTacticalBonus = json.floorAchivedTacticalBonuses[i];
                        floor._resurrectionNum = json.floorResurrectionNums[i];
                        _countFloorInfo[new ValueInt(json.floorNums[i])] = floor;
                    }
                    _countCharacterInfo = ImportDictionary(json.characterManagementIDs, json.characterInfos);
                    _countKillMonster = ImportDictionary(json.killMonsterIDs, json.killMonsterNums);
                    _countGetCookWare = ImportDictionary(json.getCookWareIDs, json.getCookWareNums);
                    _countGetEquipment = ImportDictionary(json.getEquipmentIDs, json.getEquipmentNums);
                    _countGetIngredient = ImportDictionary(json.getIngredientIDs, json.getIngredientNums);
                    _countUseItem = ImportDictionary(json.useItemIDs, json.useItemNums);
                    // The totals are overwritten, not added to.
                    _countGetTotalGold.value = json.countGetTotalGold;
                    _countGetTotalSoul.value = json.countGetTotalSoul;
                    _countAttackPlayerTotalDamage.value = json.countAttackPlayerTotalDamage;
                }

                public Network.NetworkCommand.RequestUserDungeonPlay CreateSendData()
                {
                    // Dungeon and hierarchy come from the shared BackupData.dungeonProcessInfo
                    // floor info, not from this play log. The local variable is a copy of that
                    // struct and is used only for reading.
                    var floorInfo = BackupData.dungeonProcessInfo.floorInfo;
                    var request = new Network.NetworkCommand.RequestUserDungeonPlay();
                    request.dungeonID = floorInfo.GetDungeonID();
                    request.hierarchyID = floorInfo.GetHierarchyID();

                    var floors = new List<Network.NetworkCommand.RequestUserDungeonPlayFloor>();
                    foreach (var pair in _countFloorInfo)
                    {
                        var floor = new Network.NetworkCommand.RequestUserDungeonPlayFloor();
                        floor.floorNum = pair.Key.value;
                        // The cast to long drops the fraction, so a stay of 90.9 seconds is sent
                        // as 90.
                        floor.stayTime = (long)pair.Value._stayTime.TotalSeconds;
                        floor.tacticalBonus = pair.Value._achivedTacticalBonus;
                        floor.floorComplate = pair.Value._floorComplate;
                        floor.retryNum = pair.Value._resurrectionNum;
                        floors.Add(floor);
                    }
                    // Each list becomes an array, so an empty dictionary sends an empty array
                    // rather than null.
                    request.floors = floors.ToArray();

                    var charas = new List<Network.NetworkCommand.RequestUserDungeonPlayChara>();
                    foreach (var pair in _countCharacterInfo)
                    {
                        var chara = new Network.NetworkCommand.RequestUserDungeonPlayChara();
                        // The dictionary key goes out as MCharaID, and the stored _charaID goes
                        // out as charaID.
                        chara.MCharaID = pair.Key.value;
                        chara.charaID = pair.Value._charaID.value;
                        chara.powerUpNum = pair.Value._powerUpCount.value;
                        chara.useSkillNum = pair.Value._skillCount.value;
                        charas.Add(chara);
                    }
                    request.charas = charas.ToArray();

                    var monsters = new List<Network.NetworkCommand.RequestUserDungeonPlayMonster>();
                    foreach (var pair in _countKillMonster)
                    {
                        var monster = new Network.NetworkCommand.RequestUserDungeonPlayMonster();
                        monster.monsterID = pair.Key.value;
                        monster.killNum = pair.Value.value;
                        monsters.Add(monster);
                    }
                    request.monsters = monsters.ToArray();

                    var equipments = new List<Network.NetworkCommand.RequestUserDungeonPlayEquipment>();
                    foreach (var pair in _countGetEquipment)
                    {
                        var equipment = new Network.NetworkCommand.RequestUserDungeonPlayEquipment();
                        equipment.equipmentID = pair.Key.value;
                        equipment.getNum = pair.Value.value;
                        equipments.Add(equipment);
                    }
                    request.equipments = equipments.ToArray();

                    var ingredients = new List<Network.NetworkCommand.RequestUserDungeonPlayIngredient>();
                    foreach (var pair in _countGetIngredient)
                    {
                        var ingredient = new Network.NetworkCommand.RequestUserDungeonPlayIngredient();
                        ingredient.ingredientID = pair.Key.value;
                        // Normal and high-quality counts map to getNormalNum and getSpecialNum.
                        ingredient.getNormalNum = pair.Value._normal.value;
                        ingredient.getSpecialNum = pair.Value._highQuality.value;
                        ingredients.Add(ingredient);
                    }
                    request.ingredients = ingredients.ToArray();

                    var cookwares = new List<Network.NetworkCommand.RequestUserDungeonPlayCookware>();
                    foreach (var pair in _countGetCookWare)
                    {
                        var cookware = new Network.NetworkCommand.RequestUserDungeonPlayCookware();
                        cookware.cookwareID = pair.Key.value;
                        cookware.getNum = pair.Value.value;
                        cookwares.Add(cookware);
                    }
                    request.cookwares = cookwares.ToArray();

                    var items = new List<Network.NetworkCommand.RequestUserDungeonPlayItem>();
                    foreach (var pair in _countUseItem)
                    {
                        var item = new Network.NetworkCommand.RequestUserDungeonPlayItem();
                        item.itemID = pair.Key.value;
                        item.useNum = pair.Value.value;
                        items.Add(item);
                    }
                    request.items = items.ToArray();

                    // The gold and soul totals each go into their own request object.
                    request.gold = new Network.NetworkCommand.RequestUserDungeonPlayGold();
                    request.gold.getGold = _countGetTotalGold.value;
                    request.soul = new Network.NetworkCommand.RequestUserDungeonPlaySoul();
                    request.soul.getSoul = _countGetTotalSoul.value;
                    return request;
                }
            }

            private static readonly string _fileName = "DungeonProcess.inf";
            static public string sectionVersion
            {
                get { return "1.0"; }
            }

            public void Initialize()
            {
                progress = false;
                gameover = false;
                dungeonContinue = false;
                autoPowerup = false;
                autoPlay = false;
                escapeRingReady = false;
                randomSeed.value = 0;
                // Starts at -1 rather than 0, so the initial value does not point at the first
                // party slot.
                lastPowerupCharaIndex.value = -1;
                floorStayTime.value = 0.0f;
                // Empty array and list rather than null, so code reading them after Initialize
                // does not need a null check.
                situationMessages = new string[0];
                shownCutInMonsterIDs = new List<ValueUInt>();

                partyInfo.Initialize();
                floorInfo.Initialize();
                charaInfo.Initialize();
                counterInfo.Initialize();
                rewardInfo.Initialize();
                // playLogInfo must exist before Load, because ImportJSON loads into this object
                // rather than creating one.
                playLogInfo = new PlayLogInfo();

                dataController = new DataController<ForJSON>(_fileName);
            }

            public void Save()
            {
                // The section version is recorded before the snapshot is written, as in the other
                // sections.
                BackupData._versionInfo.dungeonProcessInfoVersion = DungeonProcessInfo.sectionVersion;

                var json = this.ExportJSON();
                dataController.Save(json);

                Evlalin.Debug.Log("Save:DungeonProcessInfo");
            }

            public void Load()
            {
                // A true result from Load marks the shared data as broken. The import itself
                // depends only on IsLoadComplate.
                if (dataController.Load())
                {
                    BackupData._dataIsBroken = true;
                }

                if (dataController.IsLoadComplate())
                {
                    var json = dataController.LoadData;
                    ImportJSON(json);
                }
            }

            public void Delete()
            {
                dataController.DeleteFile();
            }

            public bool IsExist()
            {
                return dataController.IsExistFile();
            }

            public static bool CheckMajorVersionUpdate()
            {
                if (false == BackupData._versionInfo.IsLoadComplate())
                {
                    Evlalin.Debug.LogWarning("Not Found [version.inf]");
                    return false;
                }
                // Reports no major update when version.inf has not been loaded. Otherwise it
                // compares the stored section version with the current one.
                return BackupData._versionInfo.CheckMajorVersionUpdate(BackupData._versionInfo.dungeonProcessInfoVersion, DungeonProcessInfo.sectionVersion);
            }

            public void CharaInfoInitialize(int inPartyIndex)
            {
                // Resets only the chosen own-party slot; the helper and every other slot keep
                // their values. inPartyIndex must be a valid index into partyCharacters.
                charaInfo.partyCharacters[inPartyIndex].Initialize();
            }

            /// <summary>
            /// Returns a copy of the helper struct. Changes to its plain fields take effect only
            /// after being passed back through SetHelperCharaInfo, which replaces the whole struct.
            /// </summary>
            public CharaInfo.HelperCharaInfo GetHelperCharaInfo() { return charaInfo.helperChara; }
            public void SetHelperCharaInfo(CharaInfo.HelperCharaInfo helperChara) { charaInfo.helperChara = helperChara; }
            public int GetPartyCharaSetIndex() { return partyInfo.selectCharaSetIndex.value; }
            public void SetPartyCharaSetIndex(int index) { partyInfo.selectCharaSetIndex.value = index; }

            //-----------------------------------------------
            // 見たことのあるモンスター攻撃カットイン.
            //-----------------------------------------------
            public bool IsShownCutInMonsterID(uint monsterID)
            {
                // Linear search through the list, comparing the wrapped IDs.
                return shownCutInMonsterIDs.Contains(new ValueUInt(monsterID));
            }

            public void AddShownCutInMonsterID(uint monsterID)
            {
                // An ID already present is ignored, and nothing is added once
                // Defines.ShownCutInMonsterIDMax IDs are held, so this method never grows the list
                // past that size.
                if (IsShownCutInMonsterID(monsterID) || shownCutInMonsterIDs.Count >= Defines.ShownCutInMonsterIDMax)
                {
                    return;
                }
                shownCutInMonsterIDs.Add(new ValueUInt(monsterID));
            }

            public void ClearShownCutInMonsterID()
            {
                shownCutInMonsterIDs.Clear();
            }

            //-----------------------------------------------
            // パーティ内の位置(助っ人も含む)ごとのスキル、ブースト.
            //-----------------------------------------------
            public int GetCharaSkillStockCount(int inPartyIndex)
            {
                // Indexes below Defines.PartyMyCharaNum address own characters; any other index,
                // including PartyMyCharaNum itself, reads the helper. A negative index reaches the
                // array and throws.
                return inPartyIndex < Defines.PartyMyCharaNum ? charaInfo.partyCharacters[inPartyIndex].skillInfo.stockCount.value : charaInfo.helperChara.skillInfo.stockCount.value;
            }

            public void AddCharaSkillStockCount(int inPartyIndex, int add)
            {
                // Uses the same routing as the getter. add may be negative, and no bounds are
                // applied to the result.
                if (inPartyIndex < Defines.PartyMyCharaNum) charaInfo.partyCharacters[inPartyIndex].skillInfo.stockCount.value += add;
                else charaInfo.helperChara.skillInfo.stockCount.value += add;
            }

            public int GetCharaSkillChargeCount(int inPartyIndex)
            {
                return inPartyIndex < Defines.PartyMyCharaNum ? charaInfo.partyCharacters[inPartyIndex].skillInfo.chargeCount.value : charaInfo.helperChara.skillInfo.chargeCount.value;
            }

            public void AddCharaSkillChargeCount(int inPartyIndex, int add)
            {
                if (inPartyIndex < Defines.PartyMyCharaNum) charaInfo.partyCharacters[inPartyIndex].skillInfo.chargeCount.value += add;
                else charaInfo.helperChara.skillInfo.chargeCount.value += add;
            }

            public int GetCharaBoostCount(int inPartyIndex)
            {
                // Boost counts follow the same index rule, with the helper taking every index at
                // or above Defines.PartyMyCharaNum.
                return inPartyIndex < Defines.PartyMyCharaNum ? charaInfo.partyCharacters[inPartyIndex].boostCount.value : charaInfo.helperChara.boostCount.value;
            }

            public void AddCharaBoostCount(int inPartyIndex, int add)
            {
                if (inPartyIndex < Defines.PartyMyCharaNum) charaInfo.partyCharacters[inPartyIndex].boostCount.value += add;
                else charaInfo.helperChara.boostCount.value += add;
            }

            //-----------------------------------------------
            // JSON用データ定義.
            //-----------------------------------------------
            public struct ForJSON
            {
                /// <summary>
                /// Mirrors the top-level fields, with plain int, double and arrays in place of the
                /// wrapped and list types.
                /// </summary>
                public bool progress;
                public bool gameover;
                public bool dungeonContinue;
                public bool autoPowerup;
                public bool autoPlay;
                public bool escapeRingReady;
                public int randomSeed;
                public int lastPowerupCharaIndex;
                public double floorStayTime;
                public string[] situationMessages;
                public ValueUInt[] shownCutInMonsterIDs;
                public PartyInfo partyInfo;
                public FloorInfo floorInfo;
                public CharaInfo charaInfo;
                public CounterInfo counterInfo;
                public RewardInfo rewardInfo;
                /// <summary>
                /// The play log is held in its flattened form, because its dictionaries are stored
                /// as key and value arrays.
                /// </summary>
                public PlayLogInfo.ForJSON playLogInfo;
            }

            public ForJSON ExportJSON()
            {
                ForJSON json = new ForJSON();
                json.progress = progress;
                json.gameover = gameover;
                json.dungeonContinue = dungeonContinue;
                json.autoPowerup = autoPowerup;
                json.autoPlay = autoPlay;
                json.escapeRingReady = escapeRingReady;
                json.randomSeed = randomSeed.value;
                json.lastPowerupCharaIndex = lastPowerupCharaIndex.value;
                json.floorStayTime = floorStayTime.value;
                // situationMessages is stored by reference, while ToArray gives the cut-in list a
                // new array. The nested structs are copied, but the arrays inside them are still
                // the ones the live state uses.
                json.situationMessages = situationMessages;
                json.shownCutInMonsterIDs = shownCutInMonsterIDs.ToArray();
                json.partyInfo = partyInfo;
                json.floorInfo = floorInfo;
                json.charaInfo = charaInfo;
                json.counterInfo = counterInfo;
                json.rewardInfo = rewardInfo;
                json.playLogInfo = playLogInfo.ExportJSON();
                return json;
            }

            public void ImportJSON(ForJSON json)
            {
                progress = json.progress;
                gameover = json.gameover;
                dungeonContinue = json.dungeonContinue;
                autoPowerup = json.autoPowerup;
                autoPlay = json.autoPlay;
                escapeRingReady = json.escapeRingReady;
                randomSeed.value = json.randomSeed;
                lastPowerupCharaIndex.value = json.lastPowerupCharaIndex;
                // The double is narrowed back to float.
                floorStayTime.value = (float)json.floorStayTime;
                // Null arrays in the loaded data become empty ones, so these fields keep the
                // non-null state that Initialize sets up.
                situationMessages = json.situationMessages ?? new string[0];
                shownCutInMonsterIDs = new List<ValueUInt>(json.shownCutInMonsterIDs ?? new ValueUInt[0]);
                // The nested structs are taken as loaded with no further checks. They replace the
                // sentinel-filled arrays built by Initialize.
                partyInfo = json.partyInfo;
                floorInfo = json.floorInfo;
                charaInfo = json.charaInfo;
                counterInfo = json.counterInfo;
                rewardInfo = json.rewardInfo;
                // Loads into the existing play log, which clears it first, so the earlier counts
                // do not carry over.
                playLogInfo.ImportJSON(json.playLogInfo);
            }

            DataController<ForJSON> dataController;
        }
    }
}
