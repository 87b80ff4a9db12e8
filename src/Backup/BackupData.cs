/*
 * Keeps parts of the player's saved state as in-memory sections that convert to and from
 * serializable ForJSON structs: user settings and progress, cached asset bundle versions, one
 * purchase record and the last ranking group. Each file-backed section builds its DataController
 * for a fixed file name in Initialize, so Initialize must run before Save, Load, Delete or
 * IsExist. Save exports to ForJSON, records the section's sectionVersion in
 * BackupData._versionInfo and writes the file. Load sets BackupData._dataIsBroken when the
 * controller's Load returns true, and imports only when the controller reports a complete load.
 * Nullable ForJSON fields get fixed defaults on import when they are null.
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
        // プレイヤー情報構造体.
        //-----------------------------------------------
        public partial class UserInfo
        {
            //-----------------------------------------------
            // プロフィールのキャラ.
            //-----------------------------------------------
            public struct ProfileChara
            {
                public ValueUInt managementCharaID;
                public ValueUInt[] managementEquipMentID;

                /// <summary>
                /// Resets the profile to character ID 0 and allocates a new equipment array with
                /// one entry per equipment slot, each set to 0; any array the struct held before is
                /// replaced, not cleared.
                /// </summary>
                public void initialize()
                {
                    managementCharaID.value = 0;

                    managementEquipMentID = new ValueUInt[Defines.CharacterEquipmentSlotNum];
                    for (int i = 0; i < Defines.CharacterEquipmentSlotNum; i++)
                    {
                        managementEquipMentID[i] = new ValueUInt();
                        managementEquipMentID[i].value = 0;
                    }
                }
            }

            /// <summary>
            /// Builds a snapshot field by field: wrapper fields are unwrapped to their value, IDs
            /// are written with ToString() so ImportJSON can read them back with ulong.Parse, and
            /// timestamps with DateTime.ToString() for ImportJSON's DateTime.Parse.
            /// </summary>
            public ForJSON ExportJSON()
            {
                ForJSON json = new ForJSON();
                // Initialize only allocates solcheRequestIDs with Defines.SolcheRequestNum entries
                // for the loop below; every other field is assigned explicitly in this method.
                json.Initialize();

                json.playerID = this.playerID.value.ToString();
                // Name and UUID are read through GetPlayerName and GetUUID, whereas ImportJSON
                // assigns the playerName and UUID fields directly.
                json.playerName = GetPlayerName();
                json.UUID = GetUUID();
                json.supportID = this.supportID.value.ToString();

                json.solcheType = this.solcheType.value;
                json.solcheFirstChangedFlag = this.solcheFirstChangedFlag;

                // ProfileChara is a struct, so its fields are copied, but managementEquipMentID is
                // an array and the snapshot refers to the same array instance as this object.
                json.profileChara = this.profileChara;

                json.flgPowerupAutoMode = this.flgPowerupAutoMode;
                json.flgSkillUseConfirm = this.flgSkillUseConfirm;
                json.flgChargeDisplay = flgChargeDisplay;
                json.flgSkillUseCutIn = this.flgSkillUseCutIn;
                json.flgMonsterAttackEffectFull = this.flgMonsterAttackEffectFull;
                json.flgMonsterAttackEffectAlwaysShow = this.flgMonsterAttackEffectAlwaysShow;
                json.flgItemShortcut = flgItemShortcut;
                json.flgAutoPowerUpCancel = flgAutoPowerUpCancel;

                json.tutorialProgress = this.tutorialProgress.value;
                json.tutorialEndFlag = this.tutorialEndFlag;
                json.tutorialSkillCutInSettingHelpEndFlag = tutorialSkillCutInSettingHelpEndFlag;
                json.tutorialNewSettingHelpEndFlag = tutorialNewSettingHelpEndFlag;
                json.receivedRegistBridgeRewardFlag = this.receivedRegistBridgeRewardFlag;
                json.tipsRecordIndex = this.tipsRecordIndex.value;

                // Timestamps are stored as text; the non-nullable ones written here must parse
                // back in ImportJSON, which does not check them for null.
                json.followerListViewTime = this.followerListViewTime.ToString();
                json.noticeListViewTime = this.noticeListViewTime.ToString();

                json.isHardLastAreaSelect = this.isHardLastAreaSelect;

                json.volumeBGM = this.volumeBGM;
                json.volumeSE = this.volumeSE;
                json.volumeVoice = this.volumeVoice;
                json.framerate = this.framerate;

                // Copies exactly Defines.SolcheRequestNum IDs, so this.solcheRequestIDs must hold
                // at least that many entries.
                for (int i = 0; i < Defines.SolcheRequestNum; ++i)
                {
                    json.solcheRequestIDs[i] = this.solcheRequestIDs[i].value;
                }

                json.followNum = this.followNum.value;
                json.charaNum = this.charaNum.value;

                json.nativeTagName = this.nativeTagName;

                json.flgMasterReviewWindow = this.flgMasterReviewWindow;
                json.flgAvailableReviewWindow = this.flgAvailableReviewWindow;
                json.countNextShowReviewWindow = this.countNextShowReviewWindow.value;
                json.dungeonErrorCount = this.dungeonErrorCount.value;
                json.loginScenePassingCount = this.loginScenePassingCount.value;

                json.luckyBounsGetTime = this.luckyBounsGetTime.ToString();
                json.todayLuckyBounsID = this.todayLuckyBounsID.value;
                json.getDungeonResultFlag = this.getDungeonResultFlag;

                json.nextMaintenanceInfoGetTime = this.nextMaintenanceInfoGetTime.ToString();
                json.nextMaintenanceType = this.nextMaintenanceType.value;
                json.nextMaintenanceBeginTime = this.nextMaintenanceBeginTime.ToString();
                json.nextMaintenanceEndTime = this.nextMaintenanceEndTime.ToString();

                json.flgHelperListReversal = this.flgHelperListReversal;

                return json;
            }

            /// <summary>
            /// Restores every field from a snapshot. Fields declared nullable in ForJSON fall back
            /// to a default when null; the non-nullable ID and time strings are parsed directly,
            /// and ulong.Parse or DateTime.Parse throws on null or malformed text, stopping the
            /// import with the earlier fields already overwritten.
            /// </summary>
            public void ImportJSON(ForJSON json)
            {
                this.playerID.value = ulong.Parse(json.playerID);
                playerName = json.playerName;
                UUID = json.UUID;
                // Same parsing rule as playerID: the string must hold a valid unsigned number.
                this.supportID.value = ulong.Parse(json.supportID);

                this.solcheType.value = json.solcheType;
                this.solcheFirstChangedFlag = json.solcheFirstChangedFlag;

                // Takes the snapshot's ProfileChara by value; its equipment array is still the
                // instance the snapshot holds.
                this.profileChara = json.profileChara;

                this.flgPowerupAutoMode = json.flgPowerupAutoMode ?? false;
                this.flgSkillUseConfirm = json.flgSkillUseConfirm;
                // With no stored value, charge display defaults to the opposite of
                // flgSkillUseConfirm: a stored confirm flag of true gives false here, false gives
                // true.
                this.flgChargeDisplay = json.flgChargeDisplay ?? !json.flgSkillUseConfirm;
                this.flgSkillUseCutIn = json.flgSkillUseCutIn;
                this.flgMonsterAttackEffectFull = json.flgMonsterAttackEffectFull;
                this.flgMonsterAttackEffectAlwaysShow = json.flgMonsterAttackEffectAlwaysShow;
                this.flgItemShortcut = json.flgItemShortcut ?? false;
                this.flgAutoPowerUpCancel = json.flgAutoPowerUpCancel ?? false;

                this.tutorialProgress.value = json.tutorialProgress;
                // The array reference is taken over as is, so this object and the snapshot share
                // one tutorialEndFlag array.
                this.tutorialEndFlag = json.tutorialEndFlag;
                this.tutorialSkillCutInSettingHelpEndFlag = json.tutorialSkillCutInSettingHelpEndFlag ?? false;
                this.tutorialNewSettingHelpEndFlag = json.tutorialNewSettingHelpEndFlag ?? false;
                this.receivedRegistBridgeRewardFlag = json.receivedRegistBridgeRewardFlag;
                this.tipsRecordIndex.value = json.tipsRecordIndex;

                // No null check on these two: DateTime.Parse throws on a null string, so both must
                // be present in the snapshot.
                this.followerListViewTime = System.DateTime.Parse(json.followerListViewTime);
                this.noticeListViewTime = System.DateTime.Parse(json.noticeListViewTime);

                this.isHardLastAreaSelect = json.isHardLastAreaSelect;

                // Volumes are held as double in ForJSON and narrowed to float; voice volume falls
                // back to 1.0 and framerate to 60 when null.
                this.volumeBGM = (float)json.volumeBGM;
                this.volumeSE = (float)json.volumeSE;
                this.volumeVoice = (float)(json.volumeVoice ?? 1.0);
                this.framerate = json.framerate ?? 60;

                // json.solcheRequestIDs must have at least Defines.SolcheRequestNum entries, or
                // the indexing throws partway through the import.
                for (int i = 0; i < Defines.SolcheRequestNum; ++i)
                {
                    this.solcheRequestIDs[i].value = json.solcheRequestIDs[i];
                }

                this.followNum.value = json.followNum;
                this.charaNum.value = json.charaNum;

                this.nativeTagName = json.nativeTagName;

                this.flgMasterReviewWindow = json.flgMasterReviewWindow;
                this.flgAvailableReviewWindow = json.flgAvailableReviewWindow;
                this.countNextShowReviewWindow.value = json.countNextShowReviewWindow;
                this.dungeonErrorCount.value = json.dungeonErrorCount;
                // A null count loads as 0, like todayLuckyBounsID and nextMaintenanceType below.
                this.loginScenePassingCount.value = json.loginScenePassingCount ?? 0;

                // Optional timestamp: a null string becomes DateTime.MinValue instead of being
                // parsed, so the field is always set after import.
                if (json.luckyBounsGetTime != null)
                {
                    this.luckyBounsGetTime = System.DateTime.Parse(json.luckyBounsGetTime);
                }
                else
                {
                    this.luckyBounsGetTime = System.DateTime.MinValue;
                }

                this.todayLuckyBounsID.value = json.todayLuckyBounsID ?? 0;
                this.getDungeonResultFlag = json.getDungeonResultFlag ?? false;


                // The three maintenance timestamps follow the same null-to-DateTime.MinValue rule,
                // each checked on its own.
                if (json.nextMaintenanceInfoGetTime != null)
                {
                    this.nextMaintenanceInfoGetTime = System.DateTime.Parse(json.nextMaintenanceInfoGetTime);
                }
                else 
                {
                    this.nextMaintenanceInfoGetTime = System.DateTime.MinValue;
                }

                this.nextMaintenanceType.value = json.nextMaintenanceType ?? 0;

                if (json.nextMaintenanceBeginTime != null)
                {
                    this.nextMaintenanceBeginTime = System.DateTime.Parse(json.nextMaintenanceBeginTime);
                }
                else
                {
                    this.nextMaintenanceBeginTime = System.DateTime.MinValue;
                }

                if (json.nextMaintenanceEndTime != null)
                {
                    this.nextMaintenanceEndTime = System.DateTime.Parse(json.nextMaintenanceEndTime);
                }
                else
                {
                    this.nextMaintenanceEndTime = System.DateTime.MinValue;
                }

                this.flgHelperListReversal = json.flgHelperListReversal ?? false;
            }

            /// <summary>
            /// Serializable mirror of UserInfo using plain strings, numbers, bools and arrays
            /// instead of wrapper types; IDs and times travel as strings, and the nullable fields
            /// are exactly those ImportJSON gives defaults when null.
            /// </summary>
            public struct ForJSON
            {
                public string playerID;
                public string playerName;
                public string UUID;
                public string supportID;

                public int solcheType;
                public bool solcheFirstChangedFlag;

                public BackupData.UserInfo.ProfileChara profileChara;

                public bool? flgPowerupAutoMode;
                public bool flgSkillUseConfirm;
                public bool? flgChargeDisplay;
                public bool flgSkillUseCutIn;
                public bool flgMonsterAttackEffectFull;
                public bool flgMonsterAttackEffectAlwaysShow;
                public bool? flgItemShortcut;
                public bool? flgAutoPowerUpCancel;

                public int tutorialProgress;
                public bool[] tutorialEndFlag;
                public bool? tutorialSkillCutInSettingHelpEndFlag;
                public bool? tutorialNewSettingHelpEndFlag;
                public bool receivedRegistBridgeRewardFlag;

                public uint tipsRecordIndex;
                public string followerListViewTime;
                public string noticeListViewTime;

                public bool isHardLastAreaSelect;

                public double volumeBGM;
                public double volumeSE;
                public double? volumeVoice;

                public int? framerate;

                public uint[] solcheRequestIDs;

                public int followNum;
                public int charaNum;

                public string nativeTagName;

                public bool flgMasterReviewWindow;
                public bool flgAvailableReviewWindow;
                public int countNextShowReviewWindow;
                public int dungeonErrorCount;
                public int? loginScenePassingCount;

                public string luckyBounsGetTime;
                public uint? todayLuckyBounsID;
                public bool? getDungeonResultFlag;

                public string nextMaintenanceInfoGetTime;
                public int? nextMaintenanceType;
                public string nextMaintenanceBeginTime;
                public string nextMaintenanceEndTime;

                public bool? flgHelperListReversal;

                /// <summary>
                /// Allocates solcheRequestIDs only; all other fields keep their default values
                /// until ExportJSON assigns them.
                /// </summary>
                public void Initialize()
                {
                    solcheRequestIDs = new uint[Defines.SolcheRequestNum];
                }
            }
        }

        //-----------------------------------------------
        // アセットバンドル情報構造体
        //-----------------------------------------------
        public struct AssetbundleInfo
        {
            //-----------------------------------------------
            // アセットバンドル.
            //-----------------------------------------------
            static bool isInitialDownloadEnd;

            /// <summary>
            /// Static, like isInitialDownloadEnd, so shared by every AssetbundleInfo value;
            /// Initialize, ClearAssetVersion and ImportJSON change it for all of them at once.
            /// </summary>
            static string assetMasterVersion;

            /// <summary>
            /// Written into BackupData._versionInfo.assetbundleInfoVersion by Save and compared
            /// with it in CheckMajorVersionUpdate.
            /// </summary>
            static public string sectionVersion
            {
                get { return "1.0"; }
            }

            //-----------------------------------------------
            // キャッシュ対象アセット名リスト.
            //-----------------------------------------------
            public Dictionary<string, string> assetbundleList;

            //-----------------------------------------------
            // @brief アセットバンドル情報の初期化.
            //-----------------------------------------------
            public void Initialize()
            {
                // Resets the shared master version to an empty string; the shared download-done
                // flag is not touched here.
                assetMasterVersion = new string(string.Empty.ToCharArray());
                // assetbundleList is an instance field of a struct, so a copy of this struct made
                // afterwards refers to the same dictionary, while the static version and flag are
                // shared regardless of copies.
                this.assetbundleList = new Dictionary<string, string>();

                dataController = new DataController<ForJSON>(_fileName);
            }

            /// <summary>
            /// Clears the master version, every bundle entry and the download-done flag in memory
            /// only; nothing reaches the file until Save runs.
            /// </summary>
            public void ClearAssetVersion()
            {
                assetMasterVersion = string.Empty;
                this.assetbundleList.Clear();
                SetInitialDownloadEndFlag(false);
            }

            //-----------------------------------------------
            // @brief AssetBundleを含んでいるかを取得.
            //-----------------------------------------------
            public bool ContainsAssetBundle(string assetbundleName)
            {
                // Tests membership only; the stored version string is not looked at.
                if (assetbundleList.ContainsKey(assetbundleName))
                {
                    return true;    //Found
                }
                return false;
            }

            //-----------------------------------------------
            // @brief AssetBundle名とバージョンをセット.
            //-----------------------------------------------
            public void SetAssetBundleItem(string assetbundleName, string version)
            {
                // Insert or overwrite: an existing name gets the new version and a new name is
                // added, so the same name never appears twice.
                if (assetbundleList.ContainsKey(assetbundleName))
                {
                    assetbundleList[assetbundleName] = version;
                }
                else
                {
                    assetbundleList.Add(assetbundleName, version);
                }
            }

            //-----------------------------------------------
            // @brief AssetMasterVersionを取得.
            //-----------------------------------------------
            public string GetAssetMasterVersion()
            {
                return assetMasterVersion;
            }

            //-----------------------------------------------
            // @brief AssetMasterVersionをセット.
            //-----------------------------------------------
            public void SetAssetMasterVersion(string version)
            {
                assetMasterVersion = version;
            }

            //-----------------------------------------------
            // AssetBunudleとその依存関係ファイルのダウンロードが完了しているか
            //-----------------------------------------------
            public bool IsInitialDownloadEnd()
            {
                return isInitialDownloadEnd;
            }

            //-----------------------------------------------
            // AssetBunudleとその依存関係ファイルのダウンロードが完了したかを記録
            //-----------------------------------------------
            public void SetInitialDownloadEndFlag(bool flag)
            {
                isInitialDownloadEnd = flag;
            }
            //-----------------------------------------------
            // AssetBundle名を削除.
            //-----------------------------------------------
            public void RemoveAssetBundleItem(string assetbundleName)
            {
                // A missing name is only logged as a warning; nothing throws and the list is
                // unchanged.
                if (assetbundleList.ContainsKey(assetbundleName))
                {
                    assetbundleList.Remove(assetbundleName);
                }
                else
                {
                    Evlalin.Debug.LogWarning("Not found key assetbundle " + assetbundleName);
                }
            }
            /// <summary>
            /// Removes the entry when its stored version, read as an unsigned integer, is less than
            /// or equal to the given version. Example: stored "5" with version "7" is removed,
            /// stored "7" with "7" is removed, stored "9" with "7" is kept. Both strings must parse
            /// with ulong.Parse or a FormatException is thrown.
            /// </summary>
            public void RemoveAssetBundleItemOldVersionCheck(string assetbundleName, string version)
            {
                if (assetbundleList.ContainsKey(assetbundleName))
                {
                    ulong oldVersion = ulong.Parse(version);
                    ulong currentVersion = ulong.Parse(GetAssetBundleVersion(assetbundleName));
                    if (currentVersion <= oldVersion)
                    {
                        RemoveAssetBundleItem(assetbundleName);
                    }
                }
                else
                {
                    Evlalin.Debug.LogWarning("Not found key assetbundle " + assetbundleName);
                }
            }

            //-----------------------------------------------
            // AssetBundle名に紐付いたバージョンを取得.
            //-----------------------------------------------
            public string GetAssetBundleVersion(string assetbundleName)
            {
                // Returns null, not an empty string, when the name is absent.
                if (assetbundleList.ContainsKey(assetbundleName))
                {
                    string str = assetbundleList[assetbundleName];
                    return str;
                }
                return null;
            }

            //-----------------------------------------------
            // AssetBundleがキーの情報を取得
            //-----------------------------------------------
            public Dictionary<string, string> GetAssetBundleList()
            {
                // Returns the live dictionary; changes made through it change this section's state
                // and what ExportJSON writes next.
                return assetbundleList;
            }

            //-------------------------------------
            // MainDataControllerクラスから呼ばれることを想定.
            //-------------------------------------
            public void Save()
            {
                // Exports first, then records sectionVersion in the version info and writes this
                // section's file; the version info itself is not written here.
                var json    = this.ExportJSON();
                BackupData._versionInfo.assetbundleInfoVersion = AssetbundleInfo.sectionVersion;
                dataController.Save(json);
            }

            //-------------------------------------
            // MainDataControllerクラスから呼ばれることを想定.
            //-------------------------------------
            public void Load()
            {
                // A true result from dataController.Load flags BackupData._dataIsBroken; the
                // import below still runs whenever the controller reports a complete load.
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

            //-------------------------------------
            // 情報の削除.
            // 
            // ※削除するときは、MainDataControllerクラスから
            //-------------------------------------
            public void Delete()
            {
                // Removes the file only; the in-memory list and the shared static values stay as
                // they are.
                dataController.DeleteFile();
            }

            public bool IsExist()
            {
                return dataController.IsExistFile();
            }

            //-------------------------------------
            // バージョンチェック.
            //-------------------------------------
            public static bool CheckMajorVersionUpdate()
            {
                // Without loaded version info there is nothing to compare against, so the check
                // reports no major update and logs a warning.
                if( false == BackupData._versionInfo.IsLoadComplate() )
                {
                    Evlalin.Debug.LogWarning("Not Found [version.inf]");
                    return false;
                }
                // Compares the version recorded at the last Save with the current sectionVersion.
                return BackupData._versionInfo.CheckMajorVersionUpdate(BackupData._versionInfo.assetbundleInfoVersion, AssetbundleInfo.sectionVersion);
            }

            //-------------------------------------
            // JSON用データへのエクスポート
            //-------------------------------------
            public ForJSON ExportJSON()
            {
                ForJSON json = new ForJSON();
                json.Initialize();

                // Flattens the dictionary into two parallel arrays of equal length. A Dictionary
                // enumerates Keys and Values in the same order, so an entry "a" → "3" lands at one
                // index i with keyTable[i] = "a" and valueTable[i] = "3"; an empty list gives two
                // zero-length arrays.
                json.assetbundleValueTable = new string[this.assetbundleList.Count];
                json.assetbundleKeyTable = new string[this.assetbundleList.Count];
                this.assetbundleList.Values.CopyTo(json.assetbundleValueTable, 0);
                this.assetbundleList.Keys.CopyTo(json.assetbundleKeyTable, 0);

                json.isInitialDownloadEnd = IsInitialDownloadEnd();
                json.assetMasterVersion = GetAssetMasterVersion();

                return json;
            }

            //-------------------------------------
            // JSON用データからのインポート
            //-------------------------------------
            public void ImportJSON(ForJSON json)
            {
                // The loop length comes from the value table, so it must be non-null and the key
                // table at least as long. The shared flag and master version are set before any
                // entry is added.
                string[] assetbundleValueTable = json.assetbundleValueTable;
                string[] assetbundleKeyTable = json.assetbundleKeyTable;

                SetInitialDownloadEndFlag(json.isInitialDownloadEnd);
                SetAssetMasterVersion(json.assetMasterVersion);

                int length = assetbundleValueTable.Length;
                for (int i = 0; i < length; ++i)
                {
                    // Dictionary.Add throws ArgumentException on a name already present, so the
                    // list should be empty beforehand, as after Initialize or ClearAssetVersion; a
                    // second Load on top of existing entries stops partway.
                    this.assetbundleList.Add(assetbundleKeyTable[i], assetbundleValueTable[i]);
                }
            }

            //-------------------------------------
            // JSON用データ定義
            //-------------------------------------
            public struct ForJSON
            {
                public bool isInitialDownloadEnd;
                public string assetMasterVersion;
                public string[] assetbundleValueTable;
                public string[] assetbundleKeyTable;

                /// <summary>
                /// Leaves both tables null; only ExportJSON allocates them, so a snapshot built by
                /// Initialize alone cannot be passed to ImportJSON.
                /// </summary>
                public void Initialize()
                {
                    this.isInitialDownloadEnd = false;
                    this.assetMasterVersion = new string(string.Empty.ToCharArray());
                    this.assetbundleValueTable = null;
                    this.assetbundleKeyTable = null;
                }
            }

            /// <summary>
            /// Created in Initialize; every file operation of this struct goes through it.
            /// </summary>
            DataController<ForJSON> dataController;
            private static readonly string _fileName = "asset.ver";
        }

        /// <summary>
        /// Holds a single purchase record: the Bridge transaction ID, the product ID and one order
        /// or transaction ID per platform; the SaveID and ResetSave methods write it to its file as
        /// soon as they change it.
        /// </summary>
        public class PurchaseInfo
        {
            public ValueInt bridgeTransID;          // Bridge側の決済ID	
            public string productID;                // 課金パッケージID
            public string iOSTransactionID;         // iOS用の強制リトライ用ID
            public string androidOrderID;           // android用の強制リトライ用ID

            private static readonly string _fileName = "Purchase.inf";
            static public string sectionVersion
            {
                get { return "1.0"; }
            }

            /// <summary>
            /// Only creates the DataController; the string fields stay null until Load, a SaveID
            /// method or ResetSave assigns them.
            /// </summary>
            public void Initialize()
            {
                dataController = new DataController<ForJSON>(_fileName);
            }

            public void Save()
            {
                // The version is recorded before exporting here, the reverse of
                // AssetbundleInfo.Save; the two steps do not depend on each other.
                BackupData._versionInfo.purchaseInfoVersion = PurchaseInfo.sectionVersion;

                var json = this.ExportJSON();
                dataController.Save(json);

                Evlalin.Debug.Log("Save:PurchaseInfo");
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
                return BackupData._versionInfo.CheckMajorVersionUpdate(
                    BackupData._versionInfo.purchaseInfoVersion,
                    PurchaseInfo.sectionVersion
                    );
            }

            /// <summary>
            /// Overwrites the shared fields and the Android order ID, leaving iOSTransactionID as
            /// it was, and writes the whole record at once; the log afterwards reads the stored
            /// values back.
            /// </summary>
            public void SaveIDForAndroid(int bridgeTransID, string productID, string orderID)
            {
                this.bridgeTransID.value = bridgeTransID;
                this.productID = productID;
                this.androidOrderID = orderID;

                Save();

                Evlalin.Debug.Log(string.Format("Save:[{0}][{1}][{2}]", this.bridgeTransID.value, this.productID, this.androidOrderID));
            }

            public void SaveIDForiOS(int bridgeTransID, string productID, string transactionID)
            {
                this.bridgeTransID.value = bridgeTransID;
                this.productID = productID;
                this.iOSTransactionID = transactionID;

                Save();

                Evlalin.Debug.Log(string.Format("Save:[{0}][{1}][{2}]", this.bridgeTransID.value, this.productID, this.iOSTransactionID));
            }


            /// <summary>
            /// Marks the record empty with transaction ID -1 and empty strings, the same values
            /// ForJSON.Initialize uses, and saves immediately.
            /// </summary>
            public void ResetSave()
            {
                this.bridgeTransID.value = -1;
                this.productID = string.Empty;
                this.iOSTransactionID = string.Empty;
                this.androidOrderID = string.Empty;

                Save();
            }

            /// <summary>
            /// Matches on product ID and Android order ID only, with ordinal string equality;
            /// bridgeTransID is not compared. Example: after SaveIDForAndroid(10, "p1", "o1"),
            /// ("p1", "o1") gives true and ("p1", "o2") false; after ResetSave any pair of
            /// non-empty IDs gives false.
            /// </summary>
            public bool IsExistDataForAndroid(string productID, string orderID)
            {
                Evlalin.Debug.Log(string.Format("Backup:[{0}][{1}]", this.productID, this.androidOrderID));
                Evlalin.Debug.Log(string.Format("Input :[{0}][{1}]", productID, orderID));

                return (this.productID == productID) && (this.androidOrderID == orderID);
            }

            /// <summary>
            /// Same match as the Android check, but against iOSTransactionID.
            /// </summary>
            public bool IsExistDataForiOS(string productID, string transactionID)
            {
                Evlalin.Debug.Log(string.Format("Backup:[{0}][{1}]", this.productID, this.iOSTransactionID));
                Evlalin.Debug.Log(string.Format("Input :[{0}][{1}]", productID, transactionID));

                return (this.productID == productID) && (this.iOSTransactionID == transactionID);
            }

            //-----------------------------------------------
            // JSON用データ定義.
            //-----------------------------------------------
            public struct ForJSON
            {
                public ValueInt bridgeTransID;          // Bridge側の決済ID	
                public string productID;                // 課金パッケージID
                public string iOSTransactionID;         // iOS用の強制リトライ用ID
                public string androidOrderID;           // android用の強制リトライ用ID

                public void Initialize()
                {
                    bridgeTransID.value = -1;
                    productID = string.Empty;
                    androidOrderID = string.Empty;
                    iOSTransactionID = string.Empty;
                }
            }

            //-----------------------------------------------
            // JSON用にデータを抽出する処理.
            //-----------------------------------------------
            public ForJSON ExportJSON()
            {
                // Every default set by Initialize is overwritten by the four copies below.
                ForJSON json = new ForJSON();
                json.Initialize();

                json.bridgeTransID.value = bridgeTransID.value;
                json.productID = productID;
                json.iOSTransactionID = iOSTransactionID;
                json.androidOrderID = androidOrderID;

                return json;
            }

            //-----------------------------------------------
            // JSONからデータを取り出す処理.
            //-----------------------------------------------
            public void ImportJSON(ForJSON json)
            {
                bridgeTransID.value = json.bridgeTransID.value;
                productID = json.productID;
                iOSTransactionID = json.iOSTransactionID;
                androidOrderID = json.androidOrderID;
            }

            DataController<ForJSON> dataController;
        };

        //-----------------------------------------------
        // ランキング情報構造体.
        //-----------------------------------------------
        public class RankingInfo
        {
            public ValueUInt MGroupID;                  // 前回参加したバトルランキンググループID
            public ValueUInt eventID;                   // 前回参加したバトルランキンググループのイベントのID
            public ValueUInt lastEntryMGroupID;         // 前回「ランキング」にエントリーを行ったイベントのグループID
            public ValueInt nowScoreChallengeDungeon;   // エントリーを行ったグループで歴代到達最高ダンジョンの情報。イベント中は(Invalidが来る可能性があるので)変更しない
            public bool nowGroupEntry;                  // 現グループでランキングエントリーが行われたかどうか
            public bool nowGroupSwitchingBadge;         // 現在のグループにグループ変更バッジがつけられるかどうか

            private static readonly string _fileName = "Ranking.inf";
            static public string sectionVersion
            {
                get { return "1.3"; }
            }

            /// <summary>
            /// Puts every field in its empty state (InvalidID for the group and event IDs, score 0,
            /// both flags false), matching ForJSON.Initialize and the fallbacks in ImportJSON; Load
            /// overwrites them if a complete file exists.
            /// </summary>
            public void Initialize()
            {
                MGroupID.value = Defines.InvalidID;
                eventID.value = Defines.InvalidID;
                lastEntryMGroupID.value = Defines.InvalidID;
                nowScoreChallengeDungeon.value = 0;
                nowGroupEntry = false;
                nowGroupSwitchingBadge = false;

                dataController = new DataController<ForJSON>(_fileName);
            }

            public void Save()
            {
                BackupData._versionInfo.rankingInfoVersion = RankingInfo.sectionVersion;

                var json = this.ExportJSON();
                dataController.Save(json);

                Evlalin.Debug.Log("Save:RankingInfo");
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
                if( false == BackupData._versionInfo.IsLoadComplate() )
                {
                    Evlalin.Debug.LogWarning("Not Found [version.inf]");
                    return false;
                }
                return BackupData._versionInfo.CheckMajorVersionUpdate(BackupData._versionInfo.rankingInfoVersion, RankingInfo.sectionVersion);
            }

            /// <summary>
            /// True only when MGroupID is a valid ID and differs from the group last recorded by
            /// SetNowGroupRanking. Example: with lastEntryMGroupID 5, group 7 gives true, 5 gives
            /// false and Defines.InvalidID gives false.
            /// </summary>
            public bool IsGroupSwitching(uint MGroupID)
            {
                return lastEntryMGroupID.value != MGroupID && MGroupID != Defines.InvalidID;
            }

            /// <summary>
            /// Records the ranking state for a newly seen group once. A group equal to
            /// lastEntryMGroupID returns false with nothing changed; a response whose begin or end
            /// time is the zero DateTime also returns false without recording the group, so a later
            /// call for that group is still processed.
            /// </summary>
            public bool SetNowGroupRanking(uint MGroupID, Game.GameNetworkCommand.ResponseUserRankingNormal rankingNormal)
            {
                if (MGroupID == lastEntryMGroupID.value)
                {
                    return false;
                }

                // Both period times must differ from new DateTime(0), the zero-tick value.
                if (rankingNormal._endDateTime != new System.DateTime(0) && rankingNormal._beginDateTime != new System.DateTime(0))
                {
                    // Any player entry sets the entry and badge flags; the score is taken from
                    // _myData when it is present, otherwise the previous score is kept. An empty
                    // list clears entry, score and badge.
                    if (rankingNormal._playerDatas.Length > 0)
                    {
                        nowGroupEntry = true;
                        if (null != rankingNormal._myData)
                        {
                            nowScoreChallengeDungeon.value = rankingNormal._myData._challengeDungeonClearFloor.value;
                        }
                        nowGroupSwitchingBadge = true;
                    }
                    else
                    {
                        nowGroupEntry = false;
                        nowScoreChallengeDungeon.value = 0;
                        nowGroupSwitchingBadge = false;
                    }

                    // Recorded only after a valid period, so from now on this group is skipped
                    // here and IsGroupSwitching returns false for it.
                    lastEntryMGroupID.value = MGroupID;

                    return true;
                }

                return false;
            }

            public bool IsGroupEntry()
            {
                return nowGroupEntry;
            }

            public bool IsGroupSwitchingBadge()
            {
                return nowGroupSwitchingBadge;
            }

            public void SetGroupSwitchingBadge(bool nowGroupSwitchingBadge)
            {
                this.nowGroupSwitchingBadge = nowGroupSwitchingBadge;
            }

            //-----------------------------------------------
            // JSON用データ定義.
            //-----------------------------------------------
            public struct ForJSON
            {
                /// <summary>
                /// MGroupID and eventID stay wrapper values, while the other fields are nullable
                /// plain values that ImportJSON replaces with InvalidID, 0 or false when null.
                /// </summary>
                public ValueUInt MGroupID;
                public ValueUInt eventID;
                public uint? lastEntryMGroupID;
                public int? nowScoreChallengeDungeon;
                public bool? nowGroupEntry;
                public bool? nowGroupSwitchingBadge;

                public void Initialize()
                {
                    MGroupID.value = Defines.InvalidID;
                    eventID.value = Defines.InvalidID;
                    lastEntryMGroupID = Defines.InvalidID;
                    nowScoreChallengeDungeon = 0;
                    nowGroupEntry = false;
                    nowGroupSwitchingBadge = false;
                }
            }

            //-----------------------------------------------
            // JSON用にデータを抽出する処理.
            //-----------------------------------------------
            public ForJSON ExportJSON()
            {
                ForJSON json = new ForJSON();
                json.Initialize();

                json.MGroupID.value = this.MGroupID.value;
                json.eventID.value = this.eventID.value;
                json.lastEntryMGroupID = this.lastEntryMGroupID.value;
                json.nowScoreChallengeDungeon = this.nowScoreChallengeDungeon.value;
                json.nowGroupEntry = this.nowGroupEntry;
                json.nowGroupSwitchingBadge = this.nowGroupSwitchingBadge;

                return json;
            }

            //-----------------------------------------------
            // JSONからデータを取り出す処理.
            //-----------------------------------------------
            public void ImportJSON(ForJSON json)
            {
                this.MGroupID.value = json.MGroupID.value;
                this.eventID.value = json.eventID.value;
                // A null last-entry group loads as InvalidID, so IsGroupSwitching then returns
                // true for any valid group.
                this.lastEntryMGroupID.value = json.lastEntryMGroupID ?? Defines.InvalidID;
                this.nowScoreChallengeDungeon.value = json.nowScoreChallengeDungeon ?? 0;
                this.nowGroupEntry = json.nowGroupEntry ?? false;
                this.nowGroupSwitchingBadge = json.nowGroupSwitchingBadge ?? false;
            }

            DataController<ForJSON> dataController;
        };
    }
}
