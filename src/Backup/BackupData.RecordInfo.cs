/*
 * Keeps the record of every character, food, ingredient, equipment, cookware and gacha ID ever
 * obtained, in the order each was first recorded, plus three sort-type settings, and moves them to
 * and from the "Record.inf" file. Initialize must run first: it empties the lists, zeroes the sort
 * types and creates the DataController that Save, Load, Delete and IsExist all use. Save converts
 * the lists to a ForJSON struct through ExportJSON and writes it. Load reads the struct back
 * through ImportJSON. Both touch the shared BackupData version info and broken-data flag.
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
        // 図鑑情報(手に入れたことのあるID、並び順).
        //-----------------------------------------------
        public class RecordInfo
        {
            /// <summary>
            /// Each list holds IDs in first-recorded order. When IDs go through AddID, a list never
            /// holds a duplicate or Defines.InvalidID. The lists are public, so code that adds to
            /// them directly skips those checks.
            /// </summary>
            public List<ValueUInt> slotsChara;
            public List<ValueUInt> slotsFood;
            public List<ValueUInt> slotsIngredient;
            public List<ValueUInt> slotsEquipment;
            public List<ValueUInt> slotsCookware;
            public List<ValueUInt> slotsGacha;

            /// <summary>
            /// Sort types are plain ints that start at 0. The code never checks their range, so any
            /// int is stored and saved unchanged.
            /// </summary>
            public ValueInt sortTypeChara;
            public ValueInt sortTypeFood;
            public ValueInt sortTypeMonster;

            private static readonly string _fileName = "Record.inf";
            /// <summary>
            /// This string is written into the shared version info on every Save.
            /// CheckMajorVersionUpdate later compares it with the version stored there.
            /// </summary>
            static public string sectionVersion
            {
                get { return "1.0"; }
            }

            /// <summary>
            /// Must be called before Save, Load, Delete or IsExist, because dataController is only
            /// created here. Calling it again drops all recorded IDs and makes a fresh controller.
            /// </summary>
            public void Initialize()
            {
                slotsChara = new List<ValueUInt>();
                slotsFood = new List<ValueUInt>();
                slotsIngredient = new List<ValueUInt>();
                slotsEquipment = new List<ValueUInt>();
                slotsCookware = new List<ValueUInt>();
                slotsGacha = new List<ValueUInt>();
                sortTypeChara.value = 0;
                sortTypeFood.value = 0;
                sortTypeMonster.value = 0;

                dataController = new DataController<ForJSON>(_fileName);
            }

            public void Save()
            {
                // The section version is stamped into the shared version record before writing, so
                // that record names the format this file was written in.
                BackupData._versionInfo.recordInfoVersion = RecordInfo.sectionVersion;

                var json = this.ExportJSON();
                dataController.Save(json);

                Evlalin.Debug.Log("Save:RecordInfo");
            }

            public void Load()
            {
                // A true result from Load sets the global broken-data flag. The import below is
                // decided separately by IsLoadComplate, so both can happen on the same call.
                if (dataController.Load())
                {
                    BackupData._dataIsBroken = true;
                }

                // If loading did not complete, nothing is imported and the values set by
                // Initialize stay in place.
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
                // Without loaded version info there is nothing to compare against, so the check
                // logs a warning and reports no major update.
                if (false == BackupData._versionInfo.IsLoadComplate())
                {
                    Evlalin.Debug.LogWarning("Not Found [version.inf]");
                    return false;
                }
                return BackupData._versionInfo.CheckMajorVersionUpdate(BackupData._versionInfo.recordInfoVersion, RecordInfo.sectionVersion);
            }

            // 新しく記録したらtrue.
            static bool AddID(List<ValueUInt> slots, uint id)
            {
                // Contains walks the whole list and matches through ValueUInt's equality. For
                // example, with slots holding 5 and 9, AddID(slots, 9) returns false and
                // AddID(slots, 12) appends 12 and returns true.
                if (id == Defines.InvalidID || slots.Contains(new ValueUInt(id)))
                {
                    return false;
                }
                slots.Add(new ValueUInt(id));
                return true;
            }

            /// <summary>
            /// Each IsGet method is a linear lookup in its list. Each Add method goes through
            /// AddID, so it returns true only the first time a valid ID is recorded.
            /// </summary>
            public bool IsGetCharacterID(uint charaID) { return slotsChara.Contains(new ValueUInt(charaID)); }
            public bool AddCharacterID(uint charaID) { return AddID(slotsChara, charaID); }
            public bool IsGetFoodID(uint foodID) { return slotsFood.Contains(new ValueUInt(foodID)); }
            public bool AddFoodID(uint foodID) { return AddID(slotsFood, foodID); }
            public bool IsGetIngredientID(uint ingredientID) { return slotsIngredient.Contains(new ValueUInt(ingredientID)); }
            public bool AddIngredientID(uint ingredientID) { return AddID(slotsIngredient, ingredientID); }
            public bool IsGetEquipmentID(uint equipmentID) { return slotsEquipment.Contains(new ValueUInt(equipmentID)); }
            public bool AddEquipmentID(uint equipmentID) { return AddID(slotsEquipment, equipmentID); }
            public bool IsGetCookwareID(uint cookwareID) { return slotsCookware.Contains(new ValueUInt(cookwareID)); }
            public bool AddCookwareID(uint cookwareID) { return AddID(slotsCookware, cookwareID); }
            public bool IsGetGachaID(uint gachaID) { return slotsGacha.Contains(new ValueUInt(gachaID)); }
            public bool AddGachaID(uint gachaID) { return AddID(slotsGacha, gachaID); }

            public int GetSortTypeChara() { return sortTypeChara.value; }
            public void SetSortTypeChara(int sortType) { sortTypeChara.value = sortType; }
            public int GetSortTypeFood() { return sortTypeFood.value; }
            public void SetSortTypeFood(int sortType) { sortTypeFood.value = sortType; }
            public int GetSortTypeMonster() { return sortTypeMonster.value; }
            public void SetSortTypeMonster(int sortType) { sortTypeMonster.value = sortType; }

            //-----------------------------------------------
            // JSON用データ定義.
            //-----------------------------------------------
            public struct ForJSON
            {
                public ValueUInt[] slotsChara;
                public ValueUInt[] slotsFood;
                public ValueUInt[] slotsIngredient;
                public ValueUInt[] slotsEquipment;
                public ValueUInt[] slotsCookware;
                public ValueUInt[] slotsGacha;
                public int sortTypeChara;
                public int sortTypeFood;
                public int sortTypeMonster;

                public void Initialize()
                {
                    slotsChara = null;
                    slotsFood = null;
                    slotsIngredient = null;
                    slotsEquipment = null;
                    slotsCookware = null;
                    slotsGacha = null;
                    sortTypeChara = 0;
                    sortTypeFood = 0;
                    sortTypeMonster = 0;
                }
            }

            /// <summary>
            /// ToArray copies each list into a new array, so later additions to the lists do not
            /// change a struct that was already exported.
            /// </summary>
            public ForJSON ExportJSON()
            {
                ForJSON json = new ForJSON();
                // Initialize nulls every field first, and each field is then overwritten below.
                // The exported arrays are therefore never null, though they can be empty.
                json.Initialize();

                json.slotsChara = this.slotsChara.ToArray();
                json.slotsFood = this.slotsFood.ToArray();
                json.slotsIngredient = this.slotsIngredient.ToArray();
                json.slotsEquipment = this.slotsEquipment.ToArray();
                json.slotsCookware = this.slotsCookware.ToArray();
                json.slotsGacha = this.slotsGacha.ToArray();
                json.sortTypeChara = this.sortTypeChara.value;
                json.sortTypeFood = this.sortTypeFood.value;
                json.sortTypeMonster = this.sortTypeMonster.value;

                return json;
            }

            /// <summary>
            /// The lists are replaced rather than merged. An array that is null in the loaded data
            /// becomes an empty list, so a file without a section still leaves every list usable.
            /// </summary>
            public void ImportJSON(ForJSON json)
            {
                this.slotsChara = new List<ValueUInt>(json.slotsChara ?? new ValueUInt[0]);
                this.slotsFood = new List<ValueUInt>(json.slotsFood ?? new ValueUInt[0]);
                this.slotsIngredient = new List<ValueUInt>(json.slotsIngredient ?? new ValueUInt[0]);
                this.slotsEquipment = new List<ValueUInt>(json.slotsEquipment ?? new ValueUInt[0]);
                this.slotsCookware = new List<ValueUInt>(json.slotsCookware ?? new ValueUInt[0]);
                this.slotsGacha = new List<ValueUInt>(json.slotsGacha ?? new ValueUInt[0]);
                this.sortTypeChara.value = json.sortTypeChara;
                this.sortTypeFood.value = json.sortTypeFood;
                this.sortTypeMonster.value = json.sortTypeMonster;
            }

            /// <summary>
            /// Created only in Initialize and used by Save, Load, Delete and IsExist to handle
            /// "Record.inf".
            /// </summary>
            DataController<ForJSON> dataController;
        }
    }
}
