/*
 * Keeps the player's owned equipment in memory, keyed by management ID, and persists it to a file
 * through a DataController. Initialize must run before any other member, because it creates both
 * the dictionary and the controller. Save stamps this section's version into the shared version
 * info, flattens the dictionary into a ForJSON array and hands it to the controller. Load sets the
 * shared broken flag when the controller's Load returns true, then rebuilds the dictionary from
 * the loaded array once loading is complete. AddMyEquipment also records the equipment ID in the
 * shared record info; SetMyEquipment does not.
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
        // 装備(キャラが身につけている装備の中身).
        //-----------------------------------------------
        public struct EquipmentInfo
        {
            public ValueUInt equipmentID;
            public ValueInt qualityValue;

            public void Initialize()
            {
                equipmentID.value = Defines.InvalidID;
                qualityValue.value = 0;
            }
        }

        //-----------------------------------------------
        // 所持装備情報.
        //-----------------------------------------------
        public class MyEquipmentInfo
        {
            /// <summary>
            /// One owned item: equipmentID is the value AddMyEquipment passes to recordInfo, while
            /// managementEquipmentID is the value used as the slots key.
            /// </summary>
            public struct MyEquipment
            {
                public ValueUInt equipmentID;
                public ValueUInt managementEquipmentID;
                public ValueInt qualityValue;
                public bool lockFlag;
                public bool newMark;

                /// <summary>
                /// newMark starts true here. Both overloads below call this first, so any field
                /// their data doesn't supply keeps this default.
                /// </summary>
                public void Initialize()
                {
                    equipmentID.value = Defines.InvalidID;
                    managementEquipmentID.value = Defines.InvalidID;
                    qualityValue.value = 0;
                    lockFlag = false;
                    newMark = true;
                }

                /// <summary>
                /// Built from present box data: lockFlag stays false and newMark stays true from
                /// the parameterless Initialize.
                /// </summary>
                public void Initialize(Game.GameNetworkCommand.ResponseUserPresentBoxEquipment data)
                {
                    Initialize();
                    equipmentID.value = data._equipmentID.value;
                    managementEquipmentID.value = data._MEquipmentID.value;
                    // The response's _correctionValue is stored as qualityValue.
                    qualityValue.value = data._correctionValue.value;
                }

                /// <summary>
                /// Built from equipment list data: lockFlag comes from the data and newMark is
                /// cleared.
                /// </summary>
                public void Initialize(Game.GameNetworkCommand.ResponseUserEquipmentListDetailEquipmentData data)
                {
                    Initialize();
                    equipmentID.value = data._equipmentID.value;
                    managementEquipmentID.value = data._MEquipmentID.value;
                    qualityValue.value = data._correctionValue.value;
                    lockFlag = data._lockFlag;
                    newMark = false;
                }
            }

            // 管理装備IDがキー.
            public Dictionary<ValueUInt, MyEquipment> slots;

            /// <summary>
            /// File name handed to the DataController in Initialize.
            /// </summary>
            private static readonly string _fileName = "Equipment.inf";
            /// <summary>
            /// Written into the version info on Save and compared against the stored value in
            /// CheckMajorVersionUpdate.
            /// </summary>
            static public string sectionVersion
            {
                get { return "1.0"; }
            }

            public void Initialize()
            {
                slots = new Dictionary<ValueUInt, MyEquipment>();
                dataController = new DataController<ForJSON>(_fileName);
            }

            public void Save()
            {
                BackupData._versionInfo.myEquipmentInfoVersion = MyEquipmentInfo.sectionVersion;

                var json = this.ExportJSON();
                dataController.Save(json);

                Evlalin.Debug.Log("Save:MyEquipmentInfo");
            }

            public void Load()
            {
                // A true result only raises the global broken flag. Import still runs below if the
                // controller reports the load as complete.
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
                // With no loaded version file, this reports no major update.
                if (false == BackupData._versionInfo.IsLoadComplate())
                {
                    Evlalin.Debug.LogWarning("Not Found [version.inf]");
                    return false;
                }
                return BackupData._versionInfo.CheckMajorVersionUpdate(BackupData._versionInfo.myEquipmentInfoVersion, MyEquipmentInfo.sectionVersion);
            }

            public bool IsExistMyEquipment(uint managementEquipmentID)
            {
                return slots.ContainsKey(new ValueUInt(managementEquipmentID));
            }

            public bool GetMyEquipment(uint managementEquipmentID, out MyEquipment myEquipment)
            {
                return slots.TryGetValue(new ValueUInt(managementEquipmentID), out myEquipment);
            }

            public void SetMyEquipment(uint managementEquipmentID, MyEquipment myEquipment)
            {
                // Inserts or overwrites without touching recordInfo, and without syncing the
                // struct's own managementEquipmentID with the key.
                slots[new ValueUInt(managementEquipmentID)] = myEquipment;
            }

            // 追加した装備は図鑑にも記録する.
            public void AddMyEquipment(uint managementEquipmentID, MyEquipment myEquipment)
            {
                // The key is copied into the struct because ImportJSON rebuilds keys from this
                // field. Without it, a reload could file the item under a different ID.
                myEquipment.managementEquipmentID.value = managementEquipmentID;
                slots[new ValueUInt(managementEquipmentID)] = myEquipment;
                BackupData.recordInfo.AddEquipmentID(myEquipment.equipmentID.value);
            }

            public void RemoveMyEquipment(uint managementEquipmentID)
            {
                slots.Remove(new ValueUInt(managementEquipmentID));
            }

            public uint[] GetMyEquipmentManagementIDList()
            {
                // Order follows dictionary enumeration, not insertion or ID order.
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
                // Reaching the maximum exactly is allowed. If the maximum were 100, Count 98 with
                // addNum 2 gives 100 (false), while addNum 3 gives 101 (true).
                return slots.Count + addNum > Defines.HoldingMyEquipmentMax;
            }

            //-----------------------------------------------
            // JSON用データ定義.
            //-----------------------------------------------
            public struct ForJSON
            {
                public MyEquipment[] slots;

                public void Initialize()
                {
                    slots = null;
                }
            }

            public ForJSON ExportJSON()
            {
                ForJSON json = new ForJSON();
                json.Initialize();

                json.slots = new MyEquipment[this.slots.Count];
                // Only values are saved. Keys are recovered on import from each element's
                // managementEquipmentID.
                this.slots.Values.CopyTo(json.slots, 0);

                return json;
            }

            public void ImportJSON(ForJSON json)
            {
                // Clearing first makes import a full replacement. A null array leaves the
                // collection empty, and duplicate IDs keep the last element.
                this.slots.Clear();
                if (json.slots == null)
                {
                    return;
                }
                foreach (var myEquipment in json.slots)
                {
                    this.slots[myEquipment.managementEquipmentID] = myEquipment;
                }
            }

            /// <summary>
            /// Created in Initialize; Save, Load, Delete and IsExist all depend on it.
            /// </summary>
            DataController<ForJSON> dataController;
        }
    }
}
