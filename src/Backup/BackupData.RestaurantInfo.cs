/*
 * Holds the restaurant's rank, experience, the two characters assigned to cook and to eat, and the
 * last selected food category, and saves and loads them through "Restaurant.inf". The lifecycle is
 * the same as the other backup sections: Initialize sets defaults and creates the DataController;
 * Save stamps the section version and writes the ExportJSON struct; Load imports only when loading
 * completed. GetDisplayParameterExp caps the experience shown at the amount the rank table needs
 * for the next rank. AutoSettingCookAndEatChara replaces assigned characters that are no longer
 * owned, drawing on the profile, the party list and the owned-character list in
 * BackupData.myCharaInfo.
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
        // レストラン情報.
        //-----------------------------------------------
        public class RestaurantInfo
        {
            /// <summary>
            /// Rank starts at 1 and exp at 0. Exp is stored uncapped; only the display copy is
            /// limited.
            /// </summary>
            public ValueInt rank;
            public ValueInt exp;
            /// <summary>
            /// Both character fields hold management IDs and use Defines.InvalidID when no
            /// character is assigned. AutoSettingCookAndEatChara keeps a newly chosen one from
            /// matching the other.
            /// </summary>
            public ValueUInt cookManagementCharaID;     // 調理するキャラ
            public ValueUInt eatManagementCharaID;      // 食べるキャラ
            /// <summary>
            /// Stored as a plain int with default 0 and no range check.
            /// </summary>
            public ValueInt lastSelectFoodCategory;     // 最後に選んだ料理の分類

            //-----------------------------------------------
            // 表示用のランクと経験値.
            //-----------------------------------------------
            public struct DisplayParameterExp
            {
                public ValueInt rank;
                public ValueInt exp;
            }

            private static readonly string _fileName = "Restaurant.inf";
            static public string sectionVersion
            {
                get { return "1.0"; }
            }

            /// <summary>
            /// Must run before Save, Load, Delete or IsExist, since it creates dataController.
            /// Calling it again resets rank to 1 and clears both character assignments.
            /// </summary>
            public void Initialize()
            {
                rank.value = 1;
                exp.value = 0;
                cookManagementCharaID.value = Defines.InvalidID;
                eatManagementCharaID.value = Defines.InvalidID;
                lastSelectFoodCategory.value = 0;

                dataController = new DataController<ForJSON>(_fileName);
            }

            public void Save()
            {
                // Records which section format is being written in the shared version info before
                // the data itself is saved.
                BackupData._versionInfo.restaurantInfoVersion = RestaurantInfo.sectionVersion;

                var json = this.ExportJSON();
                dataController.Save(json);

                Evlalin.Debug.Log("Save:RestaurantInfo");
            }

            public void Load()
            {
                // A true return sets the global broken-data flag. Whether data is imported depends
                // only on IsLoadComplate below, so a failed load keeps the Initialize defaults.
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
                // Logs a warning and reports no major update when the version file has not been
                // loaded.
                if (false == BackupData._versionInfo.IsLoadComplate())
                {
                    Evlalin.Debug.LogWarning("Not Found [version.inf]");
                    return false;
                }
                return BackupData._versionInfo.CheckMajorVersionUpdate(BackupData._versionInfo.restaurantInfoVersion, RestaurantInfo.sectionVersion);
            }

            public int GetRank() { return rank.value; }
            public void SetRank(int rank) { this.rank.value = rank; }
            public int GetExp() { return exp.value; }
            public void SetExp(int exp) { this.exp.value = exp; }
            public uint GetCookManagementCharaID() { return cookManagementCharaID.value; }
            public void SetCookManagementCharaID(uint managementCharaID) { cookManagementCharaID.value = managementCharaID; }
            public uint GetEatManagementCharaID() { return eatManagementCharaID.value; }
            public void SetEatManagementCharaID(uint managementCharaID) { eatManagementCharaID.value = managementCharaID; }
            public int GetLastSelectFoodCategory() { return lastSelectFoodCategory.value; }
            public void SetLastSelectFoodCategory(int category) { lastSelectFoodCategory.value = category; }

            // 経験値は次のランクに必要な値までで表示する.
            public DisplayParameterExp GetDisplayParameterExp()
            {
                // Builds a copy, so capping the shown value never changes the stored rank or exp.
                DisplayParameterExp param = new DisplayParameterExp();
                param.rank.value = rank.value;
                param.exp.value = exp.value;
                // Asks the rank table how much experience the current rank needs for the next one.
                int needExp = Table.RestaurantRankTable.GetNextRankNeedEXP(rank.value);
                // The cap applies only when the table returns a positive value. For example, with
                // rank 3, stored exp 250 and needExp 200, the display shows 200. If needExp is 0
                // or less, all 250 are shown.
                if (needExp > 0 && param.exp.value > needExp)
                {
                    param.exp.value = needExp;
                }
                return param;
            }

            //-----------------------------------------------
            // 調理キャラ、食事キャラが居なければ、プロフィールと編成から選び直す.
            //-----------------------------------------------
            public void AutoSettingCookAndEatChara(Game.GameNetworkCommand.ResponseUserPartyList partyList, Game.GameNetworkCommand.ResponseUserProfile profile)
            {
                // The candidate list is searched in order: the profile character ID first, then
                // every character in every party set in list order, then all owned management IDs.
                // Duplicates do no harm, because each search stops at the first match.
                var myCharaInfo = BackupData.myCharaInfo;
                List<uint> candidates = new List<uint>();
                if (profile != null)
                {
                    candidates.Add(profile._MCharaID.value);
                }
                // A null party list or a null set collection is skipped, so candidates can still
                // come from the profile and owned characters alone.
                if (partyList != null && partyList._partySetDatas != null)
                {
                    foreach (var partySetData in partyList._partySetDatas)
                    {
                        foreach (var partyCharaData in partySetData._partyCharaDatas)
                        {
                            candidates.Add(partyCharaData._MCharaID.value);
                        }
                    }
                }
                candidates.AddRange(myCharaInfo.GetMyCharaManagementIDList());

                // The eat character is resolved first. Its search skips whatever cook ID is
                // currently stored, even one that is about to be replaced below.
                if (!myCharaInfo.IsExistMyChara(eatManagementCharaID.value))
                {
                    eatManagementCharaID.value = Defines.InvalidID;
                    foreach (var managementCharaID in candidates)
                    {
                        // A candidate is accepted only if it differs from the cook ID and is still
                        // owned. With cook 5, eat missing and candidates [5, 7], eat becomes 7. If
                        // nothing qualifies, eat stays InvalidID.
                        if (managementCharaID != cookManagementCharaID.value && myCharaInfo.IsExistMyChara(managementCharaID))
                        {
                            eatManagementCharaID.value = managementCharaID;
                            break;
                        }
                    }
                }
                // The cook is resolved after eat, so it skips the newly chosen eat ID. If both are
                // missing and candidates are [7, 8], eat becomes 7 and cook becomes 8.
                if (!myCharaInfo.IsExistMyChara(cookManagementCharaID.value))
                {
                    cookManagementCharaID.value = Defines.InvalidID;
                    foreach (var managementCharaID in candidates)
                    {
                        // Excluding the eat ID keeps both roles from pointing at the same
                        // character whenever a second owned candidate exists.
                        if (managementCharaID != eatManagementCharaID.value && myCharaInfo.IsExistMyChara(managementCharaID))
                        {
                            cookManagementCharaID.value = managementCharaID;
                            break;
                        }
                    }
                }
            }

            //-----------------------------------------------
            // JSON用データ定義.
            //-----------------------------------------------
            public struct ForJSON
            {
                public int rank;
                public int exp;
                public uint cookManagementCharaID;
                public uint eatManagementCharaID;
                public int lastSelectFoodCategory;

                public void Initialize()
                {
                    rank = 1;
                    exp = 0;
                    cookManagementCharaID = Defines.InvalidID;
                    eatManagementCharaID = Defines.InvalidID;
                    lastSelectFoodCategory = 0;
                }
            }

            /// <summary>
            /// Every field is a value type, so the export is a full snapshot and later changes to
            /// the live fields do not affect it.
            /// </summary>
            public ForJSON ExportJSON()
            {
                ForJSON json = new ForJSON();
                json.Initialize();

                json.rank = this.rank.value;
                json.exp = this.exp.value;
                json.cookManagementCharaID = this.cookManagementCharaID.value;
                json.eatManagementCharaID = this.eatManagementCharaID.value;
                json.lastSelectFoodCategory = this.lastSelectFoodCategory.value;

                return json;
            }

            /// <summary>
            /// Loaded values are applied without checks. An ID that is no longer owned stays until
            /// AutoSettingCookAndEatChara runs.
            /// </summary>
            public void ImportJSON(ForJSON json)
            {
                this.rank.value = json.rank;
                this.exp.value = json.exp;
                this.cookManagementCharaID.value = json.cookManagementCharaID;
                this.eatManagementCharaID.value = json.eatManagementCharaID;
                this.lastSelectFoodCategory.value = json.lastSelectFoodCategory;
            }

            /// <summary>
            /// Created in Initialize; every file operation of this section depends on it.
            /// </summary>
            DataController<ForJSON> dataController;
        }
    }
}
