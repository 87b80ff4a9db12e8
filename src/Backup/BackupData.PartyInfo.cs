/*
 * Holds two persisted sections that follow the same pattern. Initialize builds defaults and a
 * DataController, and Save stamps the section version into the shared version info and writes a
 * ForJSON. Load flags broken data when the controller's Load returns true, and imports once
 * loading is complete. PartyInfo stores the last selected party index, party names and six
 * sort-order arrays. Its export and getters hand out the live arrays rather than copies, and its
 * import replaces only the arrays that are non-null. SolcheRequestInfo copies loaded slots into
 * its own fixed-length array.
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
        // 並び替えの選択順(-1は未使用).
        //-----------------------------------------------
        public struct SortInfo
        {
            /// <summary>
            /// Both fields use -1 to mark an unused entry, as CreateArray sets them.
            /// </summary>
            public ValueInt sortTypeIndex;
            public ValueInt selectNumber;

            /// <summary>
            /// Returns Defines.SortOrderNumMax entries with both fields at -1. A plain new array
            /// would hold 0, which would read as a real selection.
            /// </summary>
            public static SortInfo[] CreateArray()
            {
                SortInfo[] sortInfos = new SortInfo[Defines.SortOrderNumMax];
                for (int i = 0; i < sortInfos.Length; ++i)
                {
                    sortInfos[i].sortTypeIndex.value = -1;
                    sortInfos[i].selectNumber.value = -1;
                }
                return sortInfos;
            }
        }

        //-----------------------------------------------
        // 編成情報(最後に選んだパーティ、パーティ名、並び順).
        //-----------------------------------------------
        public class PartyInfo
        {
            public ValueInt lastSelectPartyIndex;
            /// <summary>
            /// One name per party, sized by Defines.PartyCharacterSetNum in Initialize.
            /// </summary>
            public string[] names;

            public SortInfo[] sortInfoPartyFormChara;
            public SortInfo[] sortInfoPartyFormEquip;
            public SortInfo[] sortInfoChefCharaForm;
            public SortInfo[] sortInfoEatCharaForm;
            public SortInfo[] sortInfoSellChara;
            public SortInfo[] sortInfoSellEquip;

            private static readonly string _fileName = "Party.inf";
            static public string sectionVersion
            {
                get { return "1.0"; }
            }

            public void Initialize()
            {
                lastSelectPartyIndex.value = 0;
                // Each name is filled with string.Empty, so names are never null after Initialize.
                names = new string[Defines.PartyCharacterSetNum];
                for (int i = 0; i < names.Length; ++i)
                {
                    names[i] = string.Empty;
                }
                sortInfoPartyFormChara = SortInfo.CreateArray();
                sortInfoPartyFormEquip = SortInfo.CreateArray();
                sortInfoChefCharaForm = SortInfo.CreateArray();
                sortInfoEatCharaForm = SortInfo.CreateArray();
                sortInfoSellChara = SortInfo.CreateArray();
                sortInfoSellEquip = SortInfo.CreateArray();

                // Created last; Save, Load, Delete and IsExist all use it.
                dataController = new DataController<ForJSON>(_fileName);
            }

            public void Save()
            {
                BackupData._versionInfo.partyInfoVersion = PartyInfo.sectionVersion;

                var json = this.ExportJSON();
                dataController.Save(json);

                Evlalin.Debug.Log("Save:PartyInfo");
            }

            public void Load()
            {
                // A true result only raises the global broken flag. Import still runs below if the
                // controller reports completion.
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
                return BackupData._versionInfo.CheckMajorVersionUpdate(BackupData._versionInfo.partyInfoVersion, PartyInfo.sectionVersion);
            }

            /// <summary>
            /// None of these accessors check the index. An out-of-range index in GetName or SetName
            /// throws IndexOutOfRangeException.
            /// </summary>
            public int GetLastSelectPartyIndex() { return lastSelectPartyIndex.value; }
            public void SetLastSelectPartyIndex(int index) { lastSelectPartyIndex.value = index; }
            public string GetName(int index) { return names[index]; }
            public void SetName(int index, string name) { names[index] = name; }

            // 並び順は配列ごと返すので、書き換えるとそのまま保存される.
            public SortInfo[] GetSortInfoPartyFormChara() { return sortInfoPartyFormChara; }
            /// <summary>
            /// Each getter returns the stored array itself, so edits by callers are what Save later
            /// writes.
            /// </summary>
            public SortInfo[] GetSortInfoPartyFormEquip() { return sortInfoPartyFormEquip; }
            public SortInfo[] GetSortInfoChefCharaForm() { return sortInfoChefCharaForm; }
            public SortInfo[] GetSortInfoEatCharaForm() { return sortInfoEatCharaForm; }
            public SortInfo[] GetSortInfoSellChara() { return sortInfoSellChara; }
            public SortInfo[] GetSortInfoSellEquip() { return sortInfoSellEquip; }

            //-----------------------------------------------
            // JSON用データ定義.
            //-----------------------------------------------
            public struct ForJSON
            {
                /// <summary>
                /// Stored as a plain int, and converted to and from the ValueInt field on export
                /// and import.
                /// </summary>
                public int lastSelectPartyIndex;
                public string[] names;
                public SortInfo[] sortInfoPartyFormChara;
                public SortInfo[] sortInfoPartyFormEquip;
                public SortInfo[] sortInfoChefCharaForm;
                public SortInfo[] sortInfoEatCharaForm;
                public SortInfo[] sortInfoSellChara;
                public SortInfo[] sortInfoSellEquip;
            }

            public ForJSON ExportJSON()
            {
                ForJSON json = new ForJSON();
                json.lastSelectPartyIndex = this.lastSelectPartyIndex.value;
                // Export shares the live arrays with the ForJSON instead of copying them.
                json.names = this.names;
                json.sortInfoPartyFormChara = this.sortInfoPartyFormChara;
                json.sortInfoPartyFormEquip = this.sortInfoPartyFormEquip;
                json.sortInfoChefCharaForm = this.sortInfoChefCharaForm;
                json.sortInfoEatCharaForm = this.sortInfoEatCharaForm;
                json.sortInfoSellChara = this.sortInfoSellChara;
                json.sortInfoSellEquip = this.sortInfoSellEquip;
                return json;
            }

            public void ImportJSON(ForJSON json)
            {
                // Unlike the arrays, the index is overwritten unconditionally, with no null or
                // range check.
                this.lastSelectPartyIndex.value = json.lastSelectPartyIndex;
                // A null field keeps the array already held. A loaded array is used as is, even if
                // its length differs from the defaults.
                if (json.names != null) this.names = json.names;
                if (json.sortInfoPartyFormChara != null) this.sortInfoPartyFormChara = json.sortInfoPartyFormChara;
                if (json.sortInfoPartyFormEquip != null) this.sortInfoPartyFormEquip = json.sortInfoPartyFormEquip;
                if (json.sortInfoChefCharaForm != null) this.sortInfoChefCharaForm = json.sortInfoChefCharaForm;
                if (json.sortInfoEatCharaForm != null) this.sortInfoEatCharaForm = json.sortInfoEatCharaForm;
                if (json.sortInfoSellChara != null) this.sortInfoSellChara = json.sortInfoSellChara;
                if (json.sortInfoSellEquip != null) this.sortInfoSellEquip = json.sortInfoSellEquip;
            }

            DataController<ForJSON> dataController;
        }

        //-----------------------------------------------
        // ソルチェのおねがい情報.
        //-----------------------------------------------
        public class SolcheRequestInfo
        {
            /// <summary>
            /// One request slot: request ID, reward ID and a count, reset to invalid IDs and 0 in
            /// Initialize.
            /// </summary>
            public struct Slot
            {
                public ValueUInt solcheRequestID;
                public ValueUInt solcheRequestRewardID;
                public ValueInt count;
            }

            public Slot[] slots;

            private static readonly string _fileName = "SolcheRequest.inf";
            static public string sectionVersion
            {
                get { return "1.0"; }
            }

            public void Initialize()
            {
                // The slot count is fixed here at Defines.SolcheRequestNum. ImportJSON never
                // changes this length.
                slots = new Slot[Defines.SolcheRequestNum];
                for (int i = 0; i < slots.Length; ++i)
                {
                    slots[i].solcheRequestID.value = Defines.InvalidID;
                    slots[i].solcheRequestRewardID.value = Defines.InvalidID;
                    slots[i].count.value = 0;
                }

                dataController = new DataController<ForJSON>(_fileName);
            }

            public void Save()
            {
                // Stamping the version before writing keeps it in step with what
                // CheckMajorVersionUpdate compares.
                BackupData._versionInfo.solcheRequestInfoVersion = SolcheRequestInfo.sectionVersion;

                var json = this.ExportJSON();
                dataController.Save(json);

                Evlalin.Debug.Log("Save:SolcheRequestInfo");
            }

            public void Load()
            {
                // A true result only raises the global broken flag. Import still runs below if
                // loading completed.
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
                // Compares the stored version of this section with sectionVersion.
                return BackupData._versionInfo.CheckMajorVersionUpdate(BackupData._versionInfo.solcheRequestInfoVersion, SolcheRequestInfo.sectionVersion);
            }

            //-----------------------------------------------
            // JSON用データ定義.
            //-----------------------------------------------
            public struct ForJSON
            {
                public Slot[] slots;
            }

            public ForJSON ExportJSON()
            {
                ForJSON json = new ForJSON();
                // The live array is shared with the ForJSON, not copied.
                json.slots = this.slots;
                return json;
            }

            public void ImportJSON(ForJSON json)
            {
                // 保存された枠数が足りなくても、現在の枠数を保つ.
                if (json.slots == null)
                {
                    return;
                }
                // Copies as many slots as both arrays hold. With 3 saved and 5 current, slots 0 to
                // 2 are replaced and 3 to 4 keep their values. With 7 saved and 5 current, the
                // last 2 saved slots are dropped.
                for (int i = 0; i < json.slots.Length && i < this.slots.Length; ++i)
                {
                    this.slots[i] = json.slots[i];
                }
            }

            /// <summary>
            /// Created in Initialize and used by Save, Load, Delete and IsExist.
            /// </summary>
            DataController<ForJSON> dataController;
        }
    }
}
