/*
 * Keeps per-area and per-dungeon flags that record whether an unlock animation, and for dungeons
 * also a first-open display, has been seen, and moves them between in-memory dictionaries and a
 * save file. Each class follows the same sequence. Initialize builds the empty dictionaries and a
 * DataController bound to the class's file name. Save stamps the section version into the shared
 * BackupData._versionInfo, flattens the dictionaries into a ForJSON struct of parallel arrays and
 * hands it to the controller. Load asks the controller to read and, once loading is complete,
 * rebuilds the dictionaries from those arrays.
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
        // エリア情報(解放演出を見たか).
        //-----------------------------------------------
        public class AreaInfo
        {
            // エリアIDがキー.
            public Dictionary<ValueUInt, bool> isFinishedOpenAnime;

            /// <summary>
            /// Name of the file this section's DataController reads and writes. Each section class
            /// passes its own name, so the sections are saved separately.
            /// </summary>
            private static readonly string _fileName = "Area.inf";
            /// <summary>
            /// Version of this section's save layout. Save writes it into the shared version info,
            /// and CheckMajorVersionUpdate compares the stored value against it.
            /// </summary>
            static public string sectionVersion
            {
                get { return "1.0"; }
            }

            public void Initialize()
            {
                // Initialize must run before any getter, setter, Save or Load, because the
                // dictionary and the controller stay null until this point. Calling it again
                // discards every flag held in memory.
                isFinishedOpenAnime = new Dictionary<ValueUInt, bool>();
                dataController = new DataController<ForJSON>(_fileName);
            }

            public void Save()
            {
                // The section version is recorded in the shared version info before the data is
                // written, so the version entry describes the layout this section is saved with.
                BackupData._versionInfo.areaInfoVersion = AreaInfo.sectionVersion;

                var json = this.ExportJSON();
                dataController.Save(json);

                Evlalin.Debug.Log("Save:AreaInfo");
            }

            public void Load()
            {
                // A true result from Load sets the shared BackupData._dataIsBroken flag. Data is
                // imported only when the controller separately reports the load as complete, so
                // the two checks are independent of each other.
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
                // Without a loaded version info there is no stored version to compare, so the
                // method logs a warning and reports no major update.
                if (false == BackupData._versionInfo.IsLoadComplate())
                {
                    Evlalin.Debug.LogWarning("Not Found [version.inf]");
                    return false;
                }
                return BackupData._versionInfo.CheckMajorVersionUpdate(BackupData._versionInfo.areaInfoVersion, AreaInfo.sectionVersion);
            }

            public bool GetIsFinishedOpenAnime(uint areaID)
            {
                bool flag;
                // A missing key and a stored false both give false. For example, with only {5:
                // true} stored, area 5 returns true and area 6 returns false.
                return isFinishedOpenAnime.TryGetValue(new ValueUInt(areaID), out flag) && flag;
            }

            // どれか一つでも解放演出を見ていればtrue.
            public bool GetIsFinishedOpenAnime(uint[] areaIDs)
            {
                // Returns on the first area whose flag is true. For {3, 5} with only 5 flagged,
                // the result is true on the second pass; an empty array returns false.
                foreach (var areaID in areaIDs)
                {
                    if (GetIsFinishedOpenAnime(areaID))
                    {
                        return true;
                    }
                }
                return false;
            }

            public void SetIsFinishedOpenAnime(uint areaID, bool flag)
            {
                // The indexer adds a new entry or overwrites an existing one, so setting the same
                // area twice keeps only the last flag.
                isFinishedOpenAnime[new ValueUInt(areaID)] = flag;
            }

            //-----------------------------------------------
            // JSON用データ定義.
            //-----------------------------------------------
            public struct ForJSON
            {
                /// <summary>
                /// Parallel arrays: areaIDs[i] belongs with isFinishedOpenAnime[i]. The dictionary
                /// is split into keys and values for storage in this form.
                /// </summary>
                public uint[] areaIDs;
                public bool[] isFinishedOpenAnime;

                public void Initialize()
                {
                    areaIDs = null;
                    isFinishedOpenAnime = null;
                }
            }

            public ForJSON ExportJSON()
            {
                ForJSON json = new ForJSON();
                json.Initialize();

                // Both arrays are sized to the dictionary count and filled in one pass, so each
                // index pairs an area ID with its own flag. An empty dictionary gives two
                // zero-length arrays rather than null.
                json.areaIDs = new uint[this.isFinishedOpenAnime.Count];
                json.isFinishedOpenAnime = new bool[this.isFinishedOpenAnime.Count];
                int index = 0;
                foreach (var pair in this.isFinishedOpenAnime)
                {
                    json.areaIDs[index] = pair.Key.value;
                    json.isFinishedOpenAnime[index] = pair.Value;
                    ++index;
                }

                return json;
            }

            public void ImportJSON(ForJSON json)
            {
                // Clearing first makes the imported data replace what was in memory instead of
                // merging with it. A null areaIDs array then leaves the dictionary empty.
                this.isFinishedOpenAnime.Clear();
                if (json.areaIDs == null)
                {
                    return;
                }
                // The loop walks by the length of areaIDs, so isFinishedOpenAnime must be at least
                // as long. A repeated ID resolves to the flag at the higher index.
                for (int i = 0; i < json.areaIDs.Length; ++i)
                {
                    SetIsFinishedOpenAnime(json.areaIDs[i], json.isFinishedOpenAnime[i]);
                }
            }

            /// <summary>
            /// Created in Initialize and used by Save, Load, Delete and IsExist.
            /// </summary>
            DataController<ForJSON> dataController;
        }

        //-----------------------------------------------
        // ダンジョン情報(解放演出、初回表示を見たか).
        //-----------------------------------------------
        public class DungeonInfo
        {
            // ダンジョンIDがキー.
            public Dictionary<ValueUInt, bool> isFinishedOpenAnime;
            /// <summary>
            /// Second, independent set of flags, also keyed by dungeon ID. A dungeon can appear in
            /// one dictionary and be absent from the other.
            /// </summary>
            public Dictionary<ValueUInt, bool> isFinishedFirstOpen;

            private static readonly string _fileName = "Dungeon.inf";
            static public string sectionVersion
            {
                get { return "1.0"; }
            }

            public void Initialize()
            {
                isFinishedOpenAnime = new Dictionary<ValueUInt, bool>();
                isFinishedFirstOpen = new Dictionary<ValueUInt, bool>();
                // Both dictionaries and the controller are created here, so Initialize must
                // precede every other call, just as it does for AreaInfo.
                dataController = new DataController<ForJSON>(_fileName);
            }

            public void Save()
            {
                BackupData._versionInfo.dungeonInfoVersion = DungeonInfo.sectionVersion;

                var json = this.ExportJSON();
                dataController.Save(json);

                Evlalin.Debug.Log("Save:DungeonInfo");
            }

            public void Load()
            {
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
                return BackupData._versionInfo.CheckMajorVersionUpdate(BackupData._versionInfo.dungeonInfoVersion, DungeonInfo.sectionVersion);
            }

            public bool GetIsFinishedOpenAnime(uint dungeonID)
            {
                bool flag;
                // A missing dungeon and a stored false both read as false.
                return isFinishedOpenAnime.TryGetValue(new ValueUInt(dungeonID), out flag) && flag;
            }

            public void SetIsFinishedOpenAnime(uint dungeonID, bool flag)
            {
                isFinishedOpenAnime[new ValueUInt(dungeonID)] = flag;
            }

            public bool GetIsFinishedFirstOpen(uint dungeonID)
            {
                bool flag;
                // Reads only the first-open dictionary, so an entry in isFinishedOpenAnime has no
                // effect here.
                return isFinishedFirstOpen.TryGetValue(new ValueUInt(dungeonID), out flag) && flag;
            }

            public void SetIsFinishedFirstOpen(uint dungeonID, bool flag)
            {
                isFinishedFirstOpen[new ValueUInt(dungeonID)] = flag;
            }

            //-----------------------------------------------
            // JSON用データ定義.
            //-----------------------------------------------
            public struct ForJSON
            {
                /// <summary>
                /// Two independent pairs of parallel arrays, one pair per dictionary. Each pair has
                /// its own length, because the two dictionaries may hold different dungeons.
                /// </summary>
                public uint[] openAnimeDungeonIDs;
                public bool[] isFinishedOpenAnime;
                public uint[] firstOpenDungeonIDs;
                public bool[] isFinishedFirstOpen;

                public void Initialize()
                {
                    openAnimeDungeonIDs = null;
                    isFinishedOpenAnime = null;
                    firstOpenDungeonIDs = null;
                    isFinishedFirstOpen = null;
                }
            }

            public ForJSON ExportJSON()
            {
                ForJSON json = new ForJSON();
                json.Initialize();

                json.openAnimeDungeonIDs = new uint[this.isFinishedOpenAnime.Count];
                json.isFinishedOpenAnime = new bool[this.isFinishedOpenAnime.Count];
                int index = 0;
                foreach (var pair in this.isFinishedOpenAnime)
                {
                    json.openAnimeDungeonIDs[index] = pair.Key.value;
                    json.isFinishedOpenAnime[index] = pair.Value;
                    ++index;
                }

                // The second pair is sized from the first-open dictionary. The index is reset so
                // that filling starts at position zero.
                json.firstOpenDungeonIDs = new uint[this.isFinishedFirstOpen.Count];
                json.isFinishedFirstOpen = new bool[this.isFinishedFirstOpen.Count];
                index = 0;
                foreach (var pair in this.isFinishedFirstOpen)
                {
                    json.firstOpenDungeonIDs[index] = pair.Key.value;
                    json.isFinishedFirstOpen[index] = pair.Value;
                    ++index;
                }

                return json;
            }

            public void ImportJSON(ForJSON json)
            {
                this.isFinishedOpenAnime.Clear();
                this.isFinishedFirstOpen.Clear();
                // Each pair is checked for null separately, so a file holding only one of the two
                // lists still restores the other as empty after the Clear calls.
                if (json.openAnimeDungeonIDs != null)
                {
                    for (int i = 0; i < json.openAnimeDungeonIDs.Length; ++i)
                    {
                        SetIsFinishedOpenAnime(json.openAnimeDungeonIDs[i], json.isFinishedOpenAnime[i]);
                    }
                }
                if (json.firstOpenDungeonIDs != null)
                {
                    for (int i = 0; i < json.firstOpenDungeonIDs.Length; ++i)
                    {
                        SetIsFinishedFirstOpen(json.firstOpenDungeonIDs[i], json.isFinishedFirstOpen[i]);
                    }
                }
            }

            DataController<ForJSON> dataController;
        }
    }
}
