/*
 * Keeps the player's held ingredients, held cookware and unlocked foods in memory as dictionaries
 * keyed by ID, and writes each set to its own file through a DataController. Save stamps the
 * section's version into the shared version info, flattens the dictionary into the array of a
 * ForJSON struct and hands it to the controller; Load reads it back and ImportJSON rebuilds the
 * dictionary from scratch. Initialize must run first, since it creates the dictionary and
 * controller that the other members use. Entries first added through the setters, the server
 * replies or AddFoodID start with a new mark and are passed to recordInfo. Entries are structs, so
 * every change reads a copy, edits it and writes it back into the dictionary.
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
        // 食材(ID、数、高品質か).
        //-----------------------------------------------
        public struct IngredientInfo
        {
            public ValueUInt ingredientID;
            public ValueInt number;
            public bool highQualityFlag;
        }

        //-----------------------------------------------
        // 所持食材情報.
        //-----------------------------------------------
        public class MyIngredientInfo
        {
            /// <summary>
            /// One entry per ingredient ID, with normal and high-quality counts kept apart;
            /// ingredientID repeats the key so that ImportJSON can rebuild the dictionary from the
            /// saved value array.
            /// </summary>
            public struct MyIngredient
            {
                public ValueUInt ingredientID;
                public ValueInt numNormal;
                public ValueInt numHQ;
                public bool newMark;
            }

            // 食材IDがキー.
            public Dictionary<ValueUInt, MyIngredient> slots;

            /// <summary>
            /// Each section writes its own file; this name is handed to the DataController in
            /// Initialize.
            /// </summary>
            private static readonly string _fileName = "Ingredient.inf";
            /// <summary>
            /// Written into _versionInfo on Save and compared with the stored version in
            /// CheckMajorVersionUpdate.
            /// </summary>
            static public string sectionVersion
            {
                get { return "1.0"; }
            }

            /// <summary>
            /// Must be called before any other member, because slots and dataController are null
            /// until then; calling it again drops every held entry.
            /// </summary>
            public void Initialize()
            {
                slots = new Dictionary<ValueUInt, MyIngredient>();
                dataController = new DataController<ForJSON>(_fileName);
            }

            public void Save()
            {
                // The version is stamped before the write, but this method only sets the field;
                // _versionInfo itself is not saved here.
                BackupData._versionInfo.myIngredientInfoVersion = MyIngredientInfo.sectionVersion;

                var json = this.ExportJSON();
                dataController.Save(json);

                Evlalin.Debug.Log("Save:MyIngredientInfo");
            }

            public void Load()
            {
                // A true result from the controller's Load sets the shared _dataIsBroken flag;
                // whether data is imported is decided separately below.
                if (dataController.Load())
                {
                    BackupData._dataIsBroken = true;
                }

                // Only a completed load replaces slots; otherwise the dictionary keeps whatever it
                // held before.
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
                // A missing version file returns false with a warning, so it is never reported as
                // a major version update.
                if (false == BackupData._versionInfo.IsLoadComplate())
                {
                    Evlalin.Debug.LogWarning("Not Found [version.inf]");
                    return false;
                }
                return BackupData._versionInfo.CheckMajorVersionUpdate(BackupData._versionInfo.myIngredientInfoVersion, MyIngredientInfo.sectionVersion);
            }

            public bool IsExistIngredientID(uint ingredientID)
            {
                return slots.ContainsKey(new ValueUInt(ingredientID));
            }

            // 無ければ新しく作る(新規マーク付き、図鑑にも記録).
            MyIngredient GetOrCreate(uint ingredientID)
            {
                // A new entry is only a local copy and is not put into slots here, so every caller
                // must write it back; recordInfo has already been told about the ID by then.
                MyIngredient myIngredient;
                // On a miss TryGetValue leaves myIngredient as the default struct, whose fields
                // are then filled in below.
                if (!slots.TryGetValue(new ValueUInt(ingredientID), out myIngredient))
                {
                    myIngredient.ingredientID.value = ingredientID;
                    myIngredient.numNormal.value = 0;
                    myIngredient.numHQ.value = 0;
                    myIngredient.newMark = true;
                    BackupData.recordInfo.AddIngredientID(ingredientID);
                }
                return myIngredient;
            }

            public int GetMyIngredientNumNormal(uint ingredientID)
            {
                MyIngredient myIngredient;
                // Unknown IDs read as 0, so a zero count cannot tell an absent ingredient from an
                // empty one; use IsExistIngredientID for that.
                return slots.TryGetValue(new ValueUInt(ingredientID), out myIngredient) ? myIngredient.numNormal.value : 0;
            }

            public int GetMyIngredientNumHQ(uint ingredientID)
            {
                MyIngredient myIngredient;
                return slots.TryGetValue(new ValueUInt(ingredientID), out myIngredient) ? myIngredient.numHQ.value : 0;
            }

            public void SetMyIngredientNumNormal(uint ingredientID, int num)
            {
                // The count is stored as given with no limit check (IsLimitOverNormal is
                // separate), and setting 0 keeps the entry rather than removing it.
                MyIngredient myIngredient = GetOrCreate(ingredientID);
                myIngredient.numNormal.value = num;
                // Write-back is needed because myIngredient is a copy of the struct held in the
                // dictionary.
                slots[myIngredient.ingredientID] = myIngredient;
            }

            public void SetMyIngredientNumHQ(uint ingredientID, int num)
            {
                MyIngredient myIngredient = GetOrCreate(ingredientID);
                myIngredient.numHQ.value = num;
                slots[myIngredient.ingredientID] = myIngredient;
            }

            public bool GetMyIngredientNewMark(uint ingredientID)
            {
                MyIngredient myIngredient;
                // Unknown IDs read as false.
                return slots.TryGetValue(new ValueUInt(ingredientID), out myIngredient) && myIngredient.newMark;
            }

            public void SetMyIngredientNewMark(uint ingredientID, bool newMark)
            {
                MyIngredient myIngredient;
                // Unlike the count setters, an unknown ID is ignored here rather than created.
                if (slots.TryGetValue(new ValueUInt(ingredientID), out myIngredient))
                {
                    myIngredient.newMark = newMark;
                    slots[myIngredient.ingredientID] = myIngredient;
                }
            }

            public uint[] GetMyIngredientIDList()
            {
                // The order follows the dictionary's key enumeration, not ascending ID.
                uint[] list = new uint[slots.Count];
                int index = 0;
                foreach (var key in slots.Keys)
                {
                    list[index++] = key.value;
                }
                return list;
            }

            // 追加すると所持上限(種類数、個数)を超えるか.
            public bool IsLimitOverNormal(uint ingredientID, int addNum)
            {
                // Two caps apply: a kind not yet held is refused once the number of kinds has
                // reached HoldingMyIngredientMax, and a held kind is over when its count plus
                // addNum exceeds HoldingMyIngredientNumMax. With a cap of 99, holding 95 and
                // adding 5 gives 100 > 99, so the result is true.
                if (!IsExistIngredientID(ingredientID) && slots.Count >= Defines.HoldingMyIngredientMax)
                {
                    return true;
                }
                return GetMyIngredientNumNormal(ingredientID) + addNum > Defines.HoldingMyIngredientNumMax;
            }

            public bool IsLimitOverHQ(uint ingredientID, int addNum)
            {
                // The high-quality count is checked against the same per-kind cap on its own, not
                // added to the normal count.
                if (!IsExistIngredientID(ingredientID) && slots.Count >= Defines.HoldingMyIngredientMax)
                {
                    return true;
                }
                return GetMyIngredientNumHQ(ingredientID) + addNum > Defines.HoldingMyIngredientNumMax;
            }

            //-----------------------------------------------
            // サーバーの所持食材一覧で置き換え.
            //-----------------------------------------------
            public void UpdateMyIngredientFromResponseUserIngredientList(Game.GameNetworkCommand.ResponseUserIngredientList response)
            {
                // Only IDs in the response are updated; held entries missing from the response are
                // left as they are. New IDs are created and recorded through GetOrCreate, and
                // every listed entry has its new mark cleared.
                for (int i = 0; i < response._ingredientDatas.Length; ++i)
                {
                    var data = response._ingredientDatas[i];
                    MyIngredient myIngredient = GetOrCreate(data._ingredientID.value);
                    myIngredient.numNormal.value = data._normalCount.value;
                    myIngredient.numHQ.value = data._specialCount.value;
                    myIngredient.newMark = false;
                    slots[myIngredient.ingredientID] = myIngredient;
                }
            }

            //-----------------------------------------------
            // 収穫した食材(通常品)を加える.
            //-----------------------------------------------
            public void UpdateMyIngredientFromResponseHarvestReward(Game.GameNetworkCommand.ResponseUserIngredientHarvestReward response)
            {
                for (int i = 0; i < response._harvestDatas.Length; ++i)
                {
                    var data = response._harvestDatas[i];
                    // Entries carrying InvalidID are skipped, so no placeholder entry is created
                    // or recorded.
                    if (data._ingredientID.value == Defines.InvalidID)
                    {
                        continue;
                    }
                    MyIngredient myIngredient = GetOrCreate(data._ingredientID.value);
                    // The harvest quantity is added to the normal count only, with no limit check;
                    // an existing entry keeps its new mark, while a created one keeps the true
                    // mark from GetOrCreate.
                    myIngredient.numNormal.value += data._quantity.value;
                    slots[myIngredient.ingredientID] = myIngredient;
                }
            }

            //-----------------------------------------------
            // JSON用データ定義.
            //-----------------------------------------------
            public struct ForJSON
            {
                /// <summary>
                /// The flat array form of slots that DataController saves and loads.
                /// </summary>
                public MyIngredient[] slots;

                public void Initialize()
                {
                    // A null array stands for no entries, and ImportJSON treats it that way.
                    slots = null;
                }
            }

            public ForJSON ExportJSON()
            {
                ForJSON json = new ForJSON();
                json.Initialize();

                // The array is sized to the dictionary so that CopyTo fills it exactly, in
                // enumeration order.
                json.slots = new MyIngredient[this.slots.Count];
                this.slots.Values.CopyTo(json.slots, 0);

                return json;
            }

            public void ImportJSON(ForJSON json)
            {
                // Clearing first makes the import a full replacement; if the array holds the same
                // ID twice, the later element wins.
                this.slots.Clear();
                if (json.slots == null)
                {
                    return;
                }
                foreach (var myIngredient in json.slots)
                {
                    this.slots[myIngredient.ingredientID] = myIngredient;
                }
            }

            /// <summary>
            /// Created in Initialize; every file operation of this section goes through it.
            /// </summary>
            DataController<ForJSON> dataController;
        }

        //-----------------------------------------------
        // 所持調理器具情報.
        //-----------------------------------------------
        public class MyCookwareInfo
        {
            /// <summary>
            /// Cookware has a single count, with no quality split.
            /// </summary>
            public struct MyCookware
            {
                public ValueUInt cookwareID;
                public ValueInt number;
                public bool newMark;
            }

            // 調理器具IDがキー.
            public Dictionary<ValueUInt, MyCookware> slots;

            /// <summary>
            /// Separate file from the other sections, used by the controller created in Initialize.
            /// </summary>
            private static readonly string _fileName = "Cookware.inf";
            static public string sectionVersion
            {
                get { return "1.0"; }
            }

            /// <summary>
            /// Must run before other members; slots and dataController are null until then.
            /// </summary>
            public void Initialize()
            {
                slots = new Dictionary<ValueUInt, MyCookware>();
                dataController = new DataController<ForJSON>(_fileName);
            }

            public void Save()
            {
                BackupData._versionInfo.myCookwareInfoVersion = MyCookwareInfo.sectionVersion;

                var json = this.ExportJSON();
                dataController.Save(json);

                Evlalin.Debug.Log("Save:MyCookwareInfo");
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
                if (false == BackupData._versionInfo.IsLoadComplate())
                {
                    Evlalin.Debug.LogWarning("Not Found [version.inf]");
                    return false;
                }
                return BackupData._versionInfo.CheckMajorVersionUpdate(BackupData._versionInfo.myCookwareInfoVersion, MyCookwareInfo.sectionVersion);
            }

            public bool IsExistCookwareID(uint cookwareID)
            {
                return slots.ContainsKey(new ValueUInt(cookwareID));
            }

            public int GetMyCookwareNum(uint cookwareID)
            {
                MyCookware myCookware;
                // Unknown IDs read as 0.
                return slots.TryGetValue(new ValueUInt(cookwareID), out myCookware) ? myCookware.number.value : 0;
            }

            // 新しい調理器具は新規マーク付きで加え、図鑑にも記録する.
            public void SetMyCookwareNum(uint cookwareID, int num)
            {
                MyCookware myCookware;
                // A missing ID creates a default entry with the new mark set and records it; the
                // count is then set in both cases, so setting 0 keeps the entry.
                if (!slots.TryGetValue(new ValueUInt(cookwareID), out myCookware))
                {
                    myCookware.cookwareID.value = cookwareID;
                    myCookware.newMark = true;
                    BackupData.recordInfo.AddCookwareID(cookwareID);
                }
                myCookware.number.value = num;
                slots[myCookware.cookwareID] = myCookware;
            }

            public bool GetMyCookwareNewMark(uint cookwareID)
            {
                MyCookware myCookware;
                return slots.TryGetValue(new ValueUInt(cookwareID), out myCookware) && myCookware.newMark;
            }

            public void SetMyCookwareNewMark(uint cookwareID, bool newMark)
            {
                MyCookware myCookware;
                // Unknown IDs are ignored rather than created.
                if (slots.TryGetValue(new ValueUInt(cookwareID), out myCookware))
                {
                    myCookware.newMark = newMark;
                    slots[myCookware.cookwareID] = myCookware;
                }
            }

            //-----------------------------------------------
            // サーバーの所持調理器具一覧で置き換え.
            //-----------------------------------------------
            public void UpdateMyCookwareFromResponseUserCookwareList(Game.GameNetworkCommand.ResponseUserCookwareList response)
            {
                // Each listed ID is set and then has its mark cleared, so a cookware first seen
                // here is recorded but ends up unmarked; held entries missing from the response
                // are kept.
                for (int i = 0; i < response._cookwareDatas.Length; ++i)
                {
                    var data = response._cookwareDatas[i];
                    SetMyCookwareNum(data._cookwareID.value, data._count.value);
                    SetMyCookwareNewMark(data._cookwareID.value, false);
                }
            }

            //-----------------------------------------------
            // JSON用データ定義.
            //-----------------------------------------------
            public struct ForJSON
            {
                /// <summary>
                /// Flat array form of slots for the controller.
                /// </summary>
                public MyCookware[] slots;

                public void Initialize()
                {
                    slots = null;
                }
            }

            public ForJSON ExportJSON()
            {
                ForJSON json = new ForJSON();
                json.Initialize();

                // Sized to the dictionary so CopyTo fills it exactly.
                json.slots = new MyCookware[this.slots.Count];
                this.slots.Values.CopyTo(json.slots, 0);

                return json;
            }

            public void ImportJSON(ForJSON json)
            {
                // Full replacement; a null array leaves the section empty, and a repeated ID keeps
                // the later element.
                this.slots.Clear();
                if (json.slots == null)
                {
                    return;
                }
                foreach (var myCookware in json.slots)
                {
                    this.slots[myCookware.cookwareID] = myCookware;
                }
            }

            DataController<ForJSON> dataController;
        }

        //-----------------------------------------------
        // 作れる料理(レシピ)情報.
        //-----------------------------------------------
        public class FoodInfo
        {
            /// <summary>
            /// A food has no count: holding an entry means it is unlocked.
            /// </summary>
            public struct Food
            {
                public ValueUInt foodID;
                public bool newMark;
            }

            // 料理IDがキー.
            public Dictionary<ValueUInt, Food> slots;

            private static readonly string _fileName = "Food.inf";
            static public string sectionVersion
            {
                get { return "1.0"; }
            }

            public void Initialize()
            {
                // Must run before other members.
                slots = new Dictionary<ValueUInt, Food>();
                dataController = new DataController<ForJSON>(_fileName);
            }

            public void Save()
            {
                BackupData._versionInfo.foodInfoVersion = FoodInfo.sectionVersion;

                var json = this.ExportJSON();
                dataController.Save(json);

                Evlalin.Debug.Log("Save:FoodInfo");
            }

            public void Load()
            {
                // A true result flags the shared broken state; import only follows a completed
                // load.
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
                return BackupData._versionInfo.CheckMajorVersionUpdate(BackupData._versionInfo.foodInfoVersion, FoodInfo.sectionVersion);
            }

            public bool IsExistFoodID(uint foodID)
            {
                return slots.ContainsKey(new ValueUInt(foodID));
            }

            // 新しく作れるようになった料理は新規マーク付き、図鑑にも記録する.
            public void AddFoodID(uint foodID)
            {
                // A repeated add returns early, so the new mark and the recordInfo entry only
                // happen the first time.
                if (IsExistFoodID(foodID))
                {
                    return;
                }
                Food food;
                food.foodID = new ValueUInt(foodID);
                food.newMark = true;
                slots[food.foodID] = food;
                BackupData.recordInfo.AddFoodID(foodID);
            }

            public bool GetFoodNewMark(uint foodID)
            {
                Food food;
                return slots.TryGetValue(new ValueUInt(foodID), out food) && food.newMark;
            }

            public void SetFoodNewMark(uint foodID, bool newMark)
            {
                Food food;
                // Unknown IDs are ignored rather than created.
                if (slots.TryGetValue(new ValueUInt(foodID), out food))
                {
                    food.newMark = newMark;
                    slots[food.foodID] = food;
                }
            }

            //-----------------------------------------------
            // JSON用データ定義.
            //-----------------------------------------------
            public struct ForJSON
            {
                public Food[] slots;

                public void Initialize()
                {
                    slots = null;
                }
            }

            public ForJSON ExportJSON()
            {
                ForJSON json = new ForJSON();
                json.Initialize();

                // Sized to the dictionary so CopyTo fills it exactly.
                json.slots = new Food[this.slots.Count];
                this.slots.Values.CopyTo(json.slots, 0);

                return json;
            }

            public void ImportJSON(ForJSON json)
            {
                // Full replacement keyed by each element's foodID; null leaves it empty.
                this.slots.Clear();
                if (json.slots == null)
                {
                    return;
                }
                foreach (var food in json.slots)
                {
                    this.slots[food.foodID] = food;
                }
            }

            DataController<ForJSON> dataController;
        }
    }
}
