/*
 * Holds the player's characters keyed by a management ID, each with level, rarity, nutrient
 * totals, auto-skill slots and cooking stats, and saves and loads them in their own file the same
 * way as the item sections. Entries are built from several kinds of server reply through
 * InitializeCore, which resets everything, takes starting cooking stats from the character table
 * and creates a fixed number of empty auto-skill slots that each overload then fills from its
 * reply. Later results from eating and cooking update an entry by copying it out of the
 * dictionary, changing it and writing it back. NutrientInfo turns the stored running totals into a
 * level and the progress within it by way of the growth tables.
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
        // 栄養値.
        //-----------------------------------------------
        public struct NutrientInfo
        {
            /// <summary>
            /// Running totals across all levels, not amounts within the current level.
            /// </summary>
            public ValueInt meat;
            public ValueInt fish;
            public ValueInt vegetable;

            //-----------------------------------------------
            // 表示用パラメータ(現在のレベル内での栄養値).
            //-----------------------------------------------
            public struct DisplayParameter
            {
                public struct Nutrient
                {
                    public int total;
                }
                public Nutrient meat;
                public Nutrient fish;
                public Nutrient vegetable;
                public int level;
            }

            /// <summary>
            /// The stored values are running totals. All three share the level thresholds of the
            /// character's growth type: the level rises while every nutrient has reached the
            /// total needed for the next level, and each total is then shown within that level.
            /// </summary>
            public DisplayParameter GetDisplayParameter(uint charaID, int addMeat, int addFish, int addVegetable)
            {
                var growthType = Table.CharaTable.GetCharaGrowthType(charaID);
                // If maxLevel is 1 or less the loop never runs and the level stays 1.
                int maxLevel = Table.CharaTable.GetMaxLevel(charaID);
                // The add values let a caller preview the totals after a meal; only locals change,
                // the stored values do not.
                int totalMeat = meat.value + addMeat;
                int totalFish = fish.value + addFish;
                int totalVegetable = vegetable.value + addVegetable;

                int level = 1;
                while (level < maxLevel)
                {
                    // For example, with thresholds of 100 for level 2 and 250 for level 3, totals
                    // of meat 300, fish 180 and vegetable 260 pass level 2 but stop at level 3
                    // because fish is below 250.
                    int nextTotal = Table.CharaGrowthTypeExpTable.GetTotalEXP(growthType, level + 1);
                    // A threshold of 0 or less ends the climb, so an empty table entry does not
                    // let the level run up to maxLevel.
                    if (nextTotal <= 0 || totalMeat < nextTotal || totalFish < nextTotal || totalVegetable < nextTotal)
                    {
                        break;
                    }
                    ++level;
                }

                // Continuing the example, level 2 has a base of 100, giving shown totals of meat
                // 200, fish 80 and vegetable 160.
                int baseTotal = Table.CharaGrowthTypeExpTable.GetTotalEXP(growthType, level);
                DisplayParameter param = new DisplayParameter();
                param.level = level;
                param.meat.total = totalMeat - baseTotal;
                param.fish.total = totalFish - baseTotal;
                param.vegetable.total = totalVegetable - baseTotal;
                return param;
            }

            public DisplayParameter GetDisplayParameter(uint charaID)
            {
                // Shows the stored totals with nothing added.
                return GetDisplayParameter(charaID, 0, 0, 0);
            }
        }

        //-----------------------------------------------
        // オートスキル.
        //-----------------------------------------------
        public struct AutoSkillInfo
        {
            public ValueUInt autoSkillID;
            public ValueInt level;
        }

        //-----------------------------------------------
        // 所持キャラ情報.
        //-----------------------------------------------
        public class MyCharaInfo
        {
            /// <summary>
            /// MyChara is a struct, but autoSkillInfo is an array and cookingArtsInfo is a class,
            /// so copies share those two objects: changes to them through a copy show up in the
            /// stored entry even before it is written back.
            /// </summary>
            public struct MyChara
            {
                /// <summary>
                /// The kind of character; it is what recordInfo records, while managementCharaID is
                /// the dictionary key.
                /// </summary>
                public ValueUInt charaID;
                public ValueUInt managementCharaID;
                public ValueInt level;
                public ValueInt rarity;
                public bool lockFlag;
                public bool newMark;
                public NutrientInfo nutrientInfo;
                public AutoSkillInfo[] autoSkillInfo;
                public CookingArtsInfo cookingArtsInfo;

                //-----------------------------------------------
                // 料理回数、料理性質.
                //-----------------------------------------------
                public class CookingArtsInfo
                {
                    public ValueInt cookingCount;
                    public ValueInt bake;
                    public ValueInt boil;
                    public ValueInt fly;
                    public ValueInt mix;
                    public ValueInt setout;
                    public ValueInt simmer;
                    public ValueInt originality;
                    public ValueInt selectivity;

                    public void Initialize()
                    {
                        // Everything is zeroed, selectivity included.
                        cookingCount.value = 0;
                        bake.value = 0;
                        boil.value = 0;
                        fly.value = 0;
                        mix.value = 0;
                        setout.value = 0;
                        simmer.value = 0;
                        originality.value = 0;
                        selectivity.value = 0;
                    }

                    // キャラテーブルの初期値から.
                    public void Initialize(Table.CharaTable.CookParameter cookParameter)
                    {
                        Initialize();
                        // With no table entry every value stays zero.
                        if (cookParameter == null)
                        {
                            return;
                        }
                        originality.value = cookParameter._originality.value;
                        SetTechniques(cookParameter._deftnesss);
                    }

                    // 焼く、煮る、揚げる、混ぜる、盛る、煮込むの順.
                    public void SetTechniques(ValueInt[] techniques)
                    {
                        // An array shorter than six is ignored entirely and the previous values
                        // stay; elements after the sixth are not read.
                        if (techniques == null || techniques.Length < 6)
                        {
                            return;
                        }
                        bake.value = techniques[0].value;
                        boil.value = techniques[1].value;
                        fly.value = techniques[2].value;
                        mix.value = techniques[3].value;
                        setout.value = techniques[4].value;
                        simmer.value = techniques[5].value;
                    }

                    public int GetNumCookingTequnique()
                    {
                        // Only the six techniques are summed; cookingCount, originality and
                        // selectivity are left out.
                        return bake.value + boil.value + fly.value + mix.value + setout.value + simmer.value;
                    }
                }

                public void Initialize()
                {
                    // Defaults for a fresh entry: level 1, new mark set, no auto skills, and a new
                    // CookingArtsInfo, so a re-initialised copy stops sharing the old one.
                    charaID.value = Defines.InvalidID;
                    managementCharaID.value = Defines.InvalidID;
                    level.value = 1;
                    rarity.value = 0;
                    lockFlag = false;
                    newMark = true;
                    nutrientInfo = new NutrientInfo();
                    autoSkillInfo = new AutoSkillInfo[0];
                    cookingArtsInfo = new CookingArtsInfo();
                    cookingArtsInfo.Initialize();
                }

                // 共通部分: テーブルから料理性質とスキル枠を作る.
                void InitializeCore(uint charaID, uint managementCharaID, int level, int rarity, int meat, int fish, int vegetable)
                {
                    // Calling Initialize first gives defaults to the fields a reply does not
                    // carry, such as a false lockFlag and a set new mark.
                    Initialize();
                    this.charaID.value = charaID;
                    this.managementCharaID.value = managementCharaID;
                    this.level.value = level;
                    this.rarity.value = rarity;
                    nutrientInfo.meat.value = meat;
                    nutrientInfo.fish.value = fish;
                    nutrientInfo.vegetable.value = vegetable;
                    // The table supplies starting originality and techniques; overloads whose
                    // reply carries cook parameters overwrite the techniques afterwards.
                    cookingArtsInfo.Initialize(Table.CharaTable.GetCookParameter(charaID));

                    // Every character holds all the slots (the views read each one); the table's count says how many are open.
                    int slotNum = Defines.CharacterAutoSkillSlotNum;
                    autoSkillInfo = new AutoSkillInfo[slotNum];
                    for (int i = 0; i < slotNum; ++i)
                    {
                        // An empty slot is InvalidID at level 0.
                        autoSkillInfo[i].autoSkillID.value = Defines.InvalidID;
                        autoSkillInfo[i].level.value = 0;
                    }
                }

                void SetAutoSkill(int slot, uint autoSkillID, int level)
                {
                    // An out-of-range slot is silently ignored, so reply entries beyond
                    // CharacterAutoSkillSlotNum are dropped.
                    if (slot < 0 || slot >= autoSkillInfo.Length)
                    {
                        return;
                    }
                    autoSkillInfo[slot].autoSkillID.value = autoSkillID;
                    autoSkillInfo[slot].level.value = level;
                }

                public void Initialize(Game.GameNetworkCommand.ResponseUserCharaListDetailCharaData data)
                {
                    // A character already held on the server: lock state comes from the reply, the
                    // new mark is cleared, and cooking count and techniques are taken from the
                    // reply.
                    InitializeCore(data._charaID.value, data._MCharaID.value, data._level.value, data._rarity.value, data._meat.value, data._fish.value, data._vegetable.value);
                    lockFlag = data._lockFlag;
                    newMark = false;
                    for (int i = 0; i < data._autoSkillDatas.Length; ++i)
                    {
                        SetAutoSkill(i, data._autoSkillDatas[i]._autoSkillID.value, data._autoSkillDatas[i]._level.value);
                    }
                    cookingArtsInfo.cookingCount.value = data._cookingCount.value;
                    cookingArtsInfo.SetTechniques(data._cookParameters);
                }

                public void Initialize(Game.GameNetworkCommand.ResponseUserPlayerCharaData data)
                {
                    // The player character has no management ID (InvalidID) and rarity 0; its new
                    // mark is cleared.
                    InitializeCore(data._charaID.value, Defines.InvalidID, data._level.value, 0, data._meat.value, data._fish.value, data._vegetable.value);
                    newMark = false;
                    for (int i = 0; i < data._autoSkillDatas.Length; ++i)
                    {
                        SetAutoSkill(i, data._autoSkillDatas[i]._autoSkillID.value, data._autoSkillDatas[i]._level.value);
                    }
                    cookingArtsInfo.cookingCount.value = data._cookingCount.value;
                    cookingArtsInfo.SetTechniques(data._cookParameters);
                }

                public void Initialize(Game.GameNetworkCommand.ResponseUserPresentBoxChara data)
                {
                    // A character from the present box keeps the defaults for lockFlag, new mark
                    // and cooking count, and its techniques stay as the table gave them.
                    InitializeCore(data._charaID.value, data._MCharaID.value, data._level.value, data._rarity.value, data._meat.value, data._fish.value, data._vegetable.value);
                    for (int i = 0; i < data._autoSkillDatas.Length; ++i)
                    {
                        SetAutoSkill(i, data._autoSkillDatas[i]._autoSkillID.value, data._autoSkillDatas[i]._level.value);
                    }
                }

                public void Initialize(Game.GameNetworkCommand.ResponseUserGachaGemTryCharaData data)
                {
                    // A character from a gem gacha takes its lock state and cooking count from the
                    // reply, keeps its new mark, and has table techniques.
                    InitializeCore(data._charaID.value, data._MCharaID.value, data._level.value, data._rarity.value, data._meat.value, data._fish.value, data._vegetable.value);
                    lockFlag = data._lockFlag;
                    for (int i = 0; i < data._autoSkillDatas.Length; ++i)
                    {
                        SetAutoSkill(i, data._autoSkillDatas[i]._autoSkillID.value, data._autoSkillDatas[i]._level.value);
                    }
                    cookingArtsInfo.cookingCount.value = data._cookingCount.value;
                }

                public void Initialize(Game.GameNetworkCommand.ResponseUserGachaTicketTryCharaData data)
                {
                    // The same as the gem gacha overload, for a ticket gacha reply.
                    InitializeCore(data._charaID.value, data._MCharaID.value, data._level.value, data._rarity.value, data._meat.value, data._fish.value, data._vegetable.value);
                    lockFlag = data._lockFlag;
                    for (int i = 0; i < data._autoSkillDatas.Length; ++i)
                    {
                        SetAutoSkill(i, data._autoSkillDatas[i]._autoSkillID.value, data._autoSkillDatas[i]._level.value);
                    }
                    cookingArtsInfo.cookingCount.value = data._cookingCount.value;
                }

                public void UpdateAutoSkill(uint autoSkillID, int level, int slot)
                {
                    // InvalidID means no skill was learned, so the slot keeps its current skill.
                    if (autoSkillID == Defines.InvalidID)
                    {
                        return;
                    }
                    SetAutoSkill(slot, autoSkillID, level);
                }
            }

            // 管理キャラIDがキー.
            public Dictionary<ValueUInt, MyChara> slots;

            /// <summary>
            /// Separate file, handled the same way as the item sections.
            /// </summary>
            private static readonly string _fileName = "Chara.inf";
            static public string sectionVersion
            {
                get { return "1.0"; }
            }

            /// <summary>
            /// Must run before other members; slots and dataController are null until then.
            /// </summary>
            public void Initialize()
            {
                slots = new Dictionary<ValueUInt, MyChara>();
                dataController = new DataController<ForJSON>(_fileName);
            }

            public void Save()
            {
                BackupData._versionInfo.myCharaInfoVersion = MyCharaInfo.sectionVersion;

                var json = this.ExportJSON();
                dataController.Save(json);

                Evlalin.Debug.Log("Save:MyCharaInfo");
            }

            public void Load()
            {
                // A true result flags the shared broken state; the import below only happens on a
                // completed load.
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
                // A missing version file gives false with a warning, never a major update.
                if (false == BackupData._versionInfo.IsLoadComplate())
                {
                    Evlalin.Debug.LogWarning("Not Found [version.inf]");
                    return false;
                }
                return BackupData._versionInfo.CheckMajorVersionUpdate(BackupData._versionInfo.myCharaInfoVersion, MyCharaInfo.sectionVersion);
            }

            public int GetMyCharaNum()
            {
                return slots.Count;
            }

            public bool IsExistMyChara(uint managementCharaID)
            {
                return slots.ContainsKey(new ValueUInt(managementCharaID));
            }

            public bool GetMyChara(uint managementCharaID, out MyChara myChara)
            {
                // Returns a copy, though its skill array and cooking stats are the stored ones.
                return slots.TryGetValue(new ValueUInt(managementCharaID), out myChara);
            }

            public void SetMyChara(uint managementCharaID, MyChara myChara)
            {
                // Stores under the given key without touching the entry's managementCharaID.
                // ImportJSON re-keys by that field, so an entry stored under 5 whose field says 3
                // comes back under 3 after a save and load; keep the two equal.
                slots[new ValueUInt(managementCharaID)] = myChara;
            }

            public void SetMyChara(int managementCharaID, MyChara myChara)
            {
                // A negative int wraps to a large uint key.
                SetMyChara((uint)managementCharaID, myChara);
            }

            // 追加したキャラは図鑑にも記録する.
            public void AddMyChara(uint managementCharaID, MyChara myChara)
            {
                // Setting the field keeps it equal to the key; an existing entry with the same key
                // is overwritten, and the character kind is recorded either way.
                myChara.managementCharaID.value = managementCharaID;
                slots[new ValueUInt(managementCharaID)] = myChara;
                BackupData.recordInfo.AddCharacterID(myChara.charaID.value);
            }

            public void RemoveMyChara(uint managementCharaID)
            {
                // Removing an absent key does nothing, and recordInfo is left unchanged.
                slots.Remove(new ValueUInt(managementCharaID));
            }

            public uint[] GetMyCharaManagementIDList()
            {
                // The order follows dictionary enumeration, not ascending ID.
                uint[] list = new uint[slots.Count];
                int index = 0;
                foreach (var key in slots.Keys)
                {
                    list[index++] = key.value;
                }
                return list;
            }

            // 追加すると所持上限を超えるか.
            public bool IsLimitOver(int addNum)
            {
                // With a cap of 100, holding 98 and adding 3 gives 101 and is over; adding 2 gives
                // 100 and is not.
                return GetMyCharaNum() + addNum > Defines.HoldingMyCharaMax;
            }

            public void AddTestData(uint charaID, uint managementCharaID, int level, bool lockFlag, int meat, int fish, int vegetable, uint[] autoSkillIDs, int[] autoSkillLevels, int cookingCount, int originality, int selectivity, int rarity)
            {
                // Builds with Initialize rather than InitializeCore, so the techniques stay zero
                // instead of coming from the table.
                MyChara myChara = new MyChara();
                myChara.Initialize();
                myChara.charaID.value = charaID;
                myChara.level.value = level;
                myChara.rarity.value = rarity;
                myChara.lockFlag = lockFlag;
                myChara.nutrientInfo.meat.value = meat;
                myChara.nutrientInfo.fish.value = fish;
                myChara.nutrientInfo.vegetable.value = vegetable;
                // The skill array matches the input length rather than the slot count, and
                // autoSkillLevels must be at least as long as autoSkillIDs or indexing throws.
                myChara.autoSkillInfo = new AutoSkillInfo[autoSkillIDs.Length];
                for (int i = 0; i < autoSkillIDs.Length; ++i)
                {
                    myChara.autoSkillInfo[i].autoSkillID.value = autoSkillIDs[i];
                    myChara.autoSkillInfo[i].level.value = autoSkillLevels[i];
                }
                myChara.cookingArtsInfo.cookingCount.value = cookingCount;
                myChara.cookingArtsInfo.originality.value = originality;
                myChara.cookingArtsInfo.selectivity.value = selectivity;
                AddMyChara(managementCharaID, myChara);
            }

            //-----------------------------------------------
            // 食事の結果(レベル、栄養値、覚えたオートスキル)を反映.
            //-----------------------------------------------
            public void UpdateExperience(uint managementCharaID, int level, int meat, int fish, int vegetable, uint autoSkillID, uint autoSkillLevel, uint autoSkillSlotNumber)
            {
                MyChara myChara;
                // An unknown management ID is ignored.
                if (!GetMyChara(managementCharaID, out myChara))
                {
                    return;
                }
                myChara.level.value = level;
                myChara.nutrientInfo.meat.value = meat;
                myChara.nutrientInfo.fish.value = fish;
                myChara.nutrientInfo.vegetable.value = vegetable;
                // An InvalidID skill leaves every slot as it was.
                myChara.UpdateAutoSkill(autoSkillID, (int)autoSkillLevel, (int)autoSkillSlotNumber);
                SetMyChara(managementCharaID, myChara);
            }

            public void UpdateExperience(uint managementCharaID, int level, int meat, int fish, int vegetable, Game.GameNetworkCommand.ResponseUserRestaurantFoodEatAutoSkillData[] autoSkillDatas)
            {
                // The first call updates only level and nutrients, because InvalidID skips the
                // skill step; the entry is then fetched again so the skills are applied on top of
                // the updated copy.
                UpdateExperience(managementCharaID, level, meat, fish, vegetable, Defines.InvalidID, 0, 0);
                // With no skill list, only level and nutrients change.
                if (autoSkillDatas == null)
                {
                    return;
                }
                MyChara myChara;
                if (!GetMyChara(managementCharaID, out myChara))
                {
                    return;
                }
                foreach (var autoSkillData in autoSkillDatas)
                {
                    // Each learned skill goes to its own slot; a later entry for the same slot
                    // replaces an earlier one.
                    myChara.UpdateAutoSkill(autoSkillData._getAutoSkillID.value, autoSkillData._getAutoSkillLevel.value, autoSkillData._getAutoSkillSlotNumber.value);
                }
                SetMyChara(managementCharaID, myChara);
            }

            //-----------------------------------------------
            // 調理後の料理回数、料理性質を反映.
            //-----------------------------------------------
            public void UpdateCookParameter(uint managementCharaID, Game.GameNetworkCommand.ResponseUserRestaurantFoodEatCookCharaData cookCharaData)
            {
                MyChara myChara;
                // A null result or an unknown character leaves everything unchanged.
                if (cookCharaData == null || !GetMyChara(managementCharaID, out myChara))
                {
                    return;
                }
                myChara.cookingArtsInfo.cookingCount.value = cookCharaData._cookNum.value;
                // Techniques only change if the reply carries at least six values; the cooking
                // count is always taken.
                myChara.cookingArtsInfo.SetTechniques(cookCharaData._cookParameters);
                SetMyChara(managementCharaID, myChara);
            }

            //-----------------------------------------------
            // JSON用データ定義.
            //-----------------------------------------------
            public struct ForJSON
            {
                public MyChara[] slots;

                public void Initialize()
                {
                    slots = null;
                }
            }

            public ForJSON ExportJSON()
            {
                ForJSON json = new ForJSON();
                json.Initialize();

                // Sized to the dictionary so that CopyTo fills it exactly.
                json.slots = new MyChara[this.slots.Count];
                this.slots.Values.CopyTo(json.slots, 0);

                return json;
            }

            public void ImportJSON(ForJSON json)
            {
                // A full replacement keyed by each entry's managementCharaID field; a null array
                // leaves no characters, and a repeated ID keeps the later entry.
                this.slots.Clear();
                if (json.slots == null)
                {
                    return;
                }
                foreach (var myChara in json.slots)
                {
                    this.slots[myChara.managementCharaID] = myChara;
                }
            }

            DataController<ForJSON> dataController;
        }
    }
}
