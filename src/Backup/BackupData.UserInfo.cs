/*
 * Holds the player's saved account data and local settings and works on them: identity, solche
 * choice and request slots, option flags, tutorial progress and finished-tutorial flags, follow
 * and notice view times, volumes and frame rate, the review-request countdown, lucky bonus and
 * maintenance schedule. Initialize sets every default and creates the DataController for
 * "User.inf". Save stamps the section version and writes the ExportJSON struct. Load imports only
 * when loading completed and sets the shared broken-data flag when DataController.Load returns
 * true. The finished-tutorial flags are kept as a 64-entry bool array and can be packed into or
 * unpacked from one ulong. The review-request fields form a small state machine driven by a
 * per-call countdown.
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
        // プレイヤー情報構造体(データと操作).
        //-----------------------------------------------
        public partial class UserInfo
        {
            /// <summary>
            /// Player and support IDs start at 0, and the name and UUID start as empty strings.
            /// </summary>
            public ValueULong playerID;
            public string playerName;
            public string UUID;
            public ValueULong supportID;

            public ValueInt solcheType;
            /// <summary>
            /// Reported through IsSolcheFirstChanged and set only through SetSolcheFirstChanged or
            /// Initialize in this code.
            /// </summary>
            public bool solcheFirstChangedFlag;

            public ProfileChara profileChara;

            // 設定.
            public bool flgPowerupAutoMode;
            public bool flgSkillUseConfirm;
            public bool flgChargeDisplay;
            public bool flgSkillUseCutIn;
            public bool flgMonsterAttackEffectFull;
            public bool flgMonsterAttackEffectAlwaysShow;
            public bool flgItemShortcut;
            public bool flgAutoPowerUpCancel;

            // チュートリアル.
            public ValueInt tutorialProgress;
            /// <summary>
            /// Indexed by the int value of MinoType.TutorialType and sized to TutorialEndFlagNum
            /// (64), so each entry maps to one bit of GetTutorialEndBitFlag. A type value of 64 or
            /// more would fall outside the array.
            /// </summary>
            public bool[] tutorialEndFlag;
            public bool tutorialSkillCutInSettingHelpEndFlag;
            public bool tutorialNewSettingHelpEndFlag;
            public bool receivedRegistBridgeRewardFlag;
            /// <summary>
            /// Starts at 0 and is read and written through GetTipsTipsRecordIndex and
            /// SetTipsTipsRecordIndex.
            /// </summary>
            public ValueUInt tipsRecordIndex;

            /// <summary>
            /// Both view times start at DateTime.MinValue, the earliest value DateTime can hold.
            /// </summary>
            public System.DateTime followerListViewTime;
            public System.DateTime noticeListViewTime;

            public bool isHardLastAreaSelect;

            public float volumeBGM;
            public float volumeSE;
            public float volumeVoice;
            /// <summary>
            /// Starts at 60. Volumes start at 1.0f, and none of these values is range-checked.
            /// </summary>
            public int framerate;

            /// <summary>
            /// One slot per Defines.SolcheRequestNum. Initialize fills every slot with
            /// Defines.InvalidID to mark it empty.
            /// </summary>
            public ValueUInt[] solcheRequestIDs;

            public ValueInt followNum;
            public ValueInt charaNum;

            public string nativeTagName;

            // レビュー依頼.
            public bool flgMasterReviewWindow;
            public bool flgAvailableReviewWindow;
            /// <summary>
            /// Counts down once per CountdownReviewWindowCounter call. It is reset to
            /// Defines.RevisibleReviewWindowCount at start and by ResetReviewWindowCounter.
            /// </summary>
            public ValueInt countNextShowReviewWindow;

            /// <summary>
            /// Both counters start at 0 and are only stored and returned here; nothing in this
            /// class changes them on its own.
            /// </summary>
            public ValueInt dungeonErrorCount;
            public ValueInt loginScenePassingCount;

            public System.DateTime luckyBounsGetTime;
            /// <summary>
            /// Starts as Defines.InvalidID, and the get time starts at DateTime.MinValue.
            /// </summary>
            public ValueUInt todayLuckyBounsID;
            public bool getDungeonResultFlag;

            // メンテナンス予定.
            public System.DateTime nextMaintenanceInfoGetTime;
            /// <summary>
            /// The type starts at 0 and every maintenance time starts at DateTime.MinValue.
            /// </summary>
            public ValueInt nextMaintenanceType;
            public System.DateTime nextMaintenanceBeginTime;
            public System.DateTime nextMaintenanceEndTime;

            public bool flgHelperListReversal;

            // チュートリアル終了フラグの数(ulongのビット数).
            const int TutorialEndFlagNum = 64;

            private static readonly string _fileName = "User.inf";
            static public string sectionVersion
            {
                get { return "1.0"; }
            }

            /// <summary>
            /// Must run before Save, Load, Delete or IsExist, because dataController is created at
            /// the end. It also allocates both arrays, so the tutorial and solche accessors depend
            /// on it too.
            /// </summary>
            public void Initialize()
            {
                playerID.value = 0;
                playerName = string.Empty;
                UUID = string.Empty;
                supportID.value = 0;

                solcheType.value = (int)MinoType.SolcheType.Meat;
                solcheFirstChangedFlag = false;

                profileChara.initialize();

                flgPowerupAutoMode = false;
                flgSkillUseConfirm = false;
                flgChargeDisplay = true;
                flgSkillUseCutIn = true;
                flgMonsterAttackEffectFull = true;
                flgMonsterAttackEffectAlwaysShow = false;
                flgItemShortcut = false;
                flgAutoPowerUpCancel = false;

                tutorialProgress.value = (int)MinoType.TutorialProgress.GameStart;
                // A new array starts all false, so no tutorial counts as finished until a flag is
                // set.
                tutorialEndFlag = new bool[TutorialEndFlagNum];
                tutorialSkillCutInSettingHelpEndFlag = false;
                tutorialNewSettingHelpEndFlag = false;
                receivedRegistBridgeRewardFlag = false;
                tipsRecordIndex.value = 0;

                followerListViewTime = System.DateTime.MinValue;
                noticeListViewTime = System.DateTime.MinValue;

                isHardLastAreaSelect = false;

                volumeBGM = 1.0f;
                volumeSE = 1.0f;
                volumeVoice = 1.0f;
                framerate = 60;

                // Every element is explicitly set to InvalidID rather than left at its default.
                solcheRequestIDs = new ValueUInt[Defines.SolcheRequestNum];
                for (int i = 0; i < Defines.SolcheRequestNum; ++i)
                {
                    solcheRequestIDs[i].value = Defines.InvalidID;
                }

                followNum.value = 0;
                charaNum.value = 0;

                nativeTagName = string.Empty;

                flgMasterReviewWindow = true;
                flgAvailableReviewWindow = false;
                // The review request starts enabled but not yet available, with the full
                // countdown.
                countNextShowReviewWindow.value = Defines.RevisibleReviewWindowCount;
                dungeonErrorCount.value = 0;
                loginScenePassingCount.value = 0;

                luckyBounsGetTime = System.DateTime.MinValue;
                todayLuckyBounsID.value = Defines.InvalidID;
                getDungeonResultFlag = false;

                nextMaintenanceInfoGetTime = System.DateTime.MinValue;
                nextMaintenanceType.value = 0;
                nextMaintenanceBeginTime = System.DateTime.MinValue;
                nextMaintenanceEndTime = System.DateTime.MinValue;

                flgHelperListReversal = false;

                dataController = new DataController<ForJSON>(_fileName);
            }

            public void Save()
            {
                // The stored version is updated before writing, so the shared version info names
                // the format this section was saved in.
                BackupData._versionInfo.userInfoVersion = UserInfo.sectionVersion;

                var json = this.ExportJSON();
                dataController.Save(json);

                Evlalin.Debug.Log("Save:UserInfo");
            }

            public void Load()
            {
                // A true result marks the whole backup as broken through the shared flag. Import
                // is decided only by IsLoadComplate below.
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
                // Without a loaded version file there is nothing to compare, so the check logs a
                // warning and reports no major update.
                if (false == BackupData._versionInfo.IsLoadComplate())
                {
                    Evlalin.Debug.LogWarning("Not Found [version.inf]");
                    return false;
                }
                return BackupData._versionInfo.CheckMajorVersionUpdate(BackupData._versionInfo.userInfoVersion, UserInfo.sectionVersion);
            }

            //-----------------------------------------------
            // プレイヤー.
            //-----------------------------------------------
            public ulong GetPlayerID() { return playerID.value; }
            public void SetPlayerID(ulong id) { playerID.value = id; }
            public string GetPlayerName() { return playerName; }
            public void SetPlayerName(string name) { playerName = name; }
            public string GetUUID() { return UUID; }
            public void SetUUID(string uuid) { UUID = uuid; }
            public ulong GetSupportID() { return supportID.value; }
            public void SetSupportID(ulong id) { supportID.value = id; }
            public void SetNativeTagName(string tagName) { nativeTagName = tagName; }

            //-----------------------------------------------
            // ソルチェ.
            //-----------------------------------------------
            public MinoType.SolcheType GetSolcheType() { return (MinoType.SolcheType)solcheType.value; }
            public void SetSolcheType(MinoType.SolcheType type) { solcheType.value = (int)type; }
            public bool IsSolcheFirstChanged() { return solcheFirstChangedFlag; }
            public void SetSolcheFirstChanged(bool flag) { solcheFirstChangedFlag = flag; }
            /// <summary>
            /// The index must be from 0 to Defines.SolcheRequestNum - 1; anything else throws
            /// IndexOutOfRangeException.
            /// </summary>
            public uint GetSolcheRequestID(int index) { return solcheRequestIDs[index].value; }
            public void SetSolcheRequestID(int index, uint solcheRequestID) { solcheRequestIDs[index].value = solcheRequestID; }

            //-----------------------------------------------
            // チュートリアル.
            //-----------------------------------------------
            public MinoType.TutorialProgress GetTutorialProgress()
            {
                // The stored int is cast back without a check, so a value outside the enum's
                // defined members comes back as an undefined enum value.
                return (MinoType.TutorialProgress)tutorialProgress.value;
            }

            public void SetTutorialProgress(MinoType.TutorialProgress progress)
            {
                tutorialProgress.value = (int)progress;
            }

            public void SetTutorialProgress(int progress)
            {
                tutorialProgress.value = progress;
            }

            public void SetTutorialProgress(uint progress)
            {
                tutorialProgress.value = (int)progress;
            }

            public void AddTutorialProgress(int add)
            {
                // Adds to the current int, so progress moves relative to where it is. Adding 2 to
                // a value of 5 gives 7.
                tutorialProgress.value += add;
            }

            public void AddTutorialProgress(MinoType.TutorialProgress add)
            {
                // The enum's numeric value is added, not assigned. For example, adding a member
                // worth 3 to a progress of 4 gives 7.
                tutorialProgress.value += (int)add;
            }

            public bool IsTutorialEnd(MinoType.TutorialType type)
            {
                // Reads the array directly by enum value, with no bounds check beyond the array's
                // own.
                return tutorialEndFlag[(int)type];
            }

            public void SetTutorialEnd(MinoType.TutorialType type, bool flag)
            {
                tutorialEndFlag[(int)type] = flag;
            }

            // 終了フラグを1ビットずつ詰めた値(サーバーと同じ形).
            public ulong GetTutorialEndBitFlag()
            {
                // Flag i becomes bit i. With only flags 0 and 3 set, the loop builds 1 | 8 = 9.
                ulong bitFlag = 0;
                // Bounding by both the array length and 64 keeps the shift within a ulong and the
                // index within the array, even if the array has some other length.
                for (int i = 0; i < tutorialEndFlag.Length && i < TutorialEndFlagNum; ++i)
                {
                    if (tutorialEndFlag[i])
                    {
                        bitFlag |= 1uL << i;
                    }
                }
                return bitFlag;
            }

            public void SetTutorialEndBitFlag(ulong bitFlag)
            {
                // Every flag covered is overwritten, so bits that are 0 clear flags that were set.
                // Unpacking 9 sets flags 0 and 3 and clears all the others.
                for (int i = 0; i < tutorialEndFlag.Length && i < TutorialEndFlagNum; ++i)
                {
                    tutorialEndFlag[i] = (bitFlag & (1uL << i)) != 0;
                }
            }

            public uint GetTipsTipsRecordIndex() { return tipsRecordIndex.value; }
            public void SetTipsTipsRecordIndex(uint index) { tipsRecordIndex.value = index; }

            public bool IsReceivedRegistBridgeReward() { return receivedRegistBridgeRewardFlag; }
            public void SetReceivedRegistBridgeReward(bool flag) { receivedRegistBridgeRewardFlag = flag; }

            //-----------------------------------------------
            // フォロー、お知らせ.
            //-----------------------------------------------
            public int GetFollowNum() { return followNum.value; }
            public void SetFollowNum(int num) { followNum.value = num; }
            public int GetcharaNum() { return charaNum.value; }
            public void SetcharaNum(int num) { charaNum.value = num; }
            public System.DateTime GetFollowFollowerListViewTime() { return followerListViewTime; }
            public void SetFollowFollowerListViewTime(System.DateTime time) { followerListViewTime = time; }
            public System.DateTime GetNoticeListViewTime() { return noticeListViewTime; }
            public void SetNoticeListViewTime(System.DateTime time) { noticeListViewTime = time; }

            //-----------------------------------------------
            // レビュー依頼.
            //-----------------------------------------------
            // ログイン毎に数を減らし、0になったら依頼を出せる状態にする. 変わったらtrue.
            public bool CountdownReviewWindowCounter()
            {
                // Nothing happens while requests are disabled or already available. In that case
                // the counter is unchanged and the method returns false.
                if (!flgMasterReviewWindow || flgAvailableReviewWindow)
                {
                    return false;
                }
                // Each call lowers the counter by one. Starting from 3, the third call reaches 0
                // and makes the request available.
                countNextShowReviewWindow.value -= 1;
                // A counter that reaches or passes zero is pinned to 0, so later resets always
                // start from RevisibleReviewWindowCount rather than a negative number.
                if (countNextShowReviewWindow.value <= 0)
                {
                    countNextShowReviewWindow.value = 0;
                    flgAvailableReviewWindow = true;
                }
                // Returns true whenever the counter moved, whether or not the request became
                // available.
                return true;
            }

            public bool IsShowReviewWindow()
            {
                // Both flags must be true. DisableReviewWindow clears the master flag, which stops
                // showing and also stops counting down.
                return flgMasterReviewWindow && flgAvailableReviewWindow;
            }

            public void ResetReviewWindowCounter()
            {
                flgAvailableReviewWindow = false;
                // Restarts the countdown and withdraws availability. It leaves the master flag as
                // it is, so a disabled request stays disabled.
                countNextShowReviewWindow.value = Defines.RevisibleReviewWindowCount;
            }

            public void DisableReviewWindow()
            {
                // Clearing both flags stops the countdown, because CountdownReviewWindowCounter
                // exits early when the master flag is false.
                flgMasterReviewWindow = false;
                flgAvailableReviewWindow = false;
            }

            //-----------------------------------------------
            // その他.
            //-----------------------------------------------
            public int GetDungeonErrorCount() { return dungeonErrorCount.value; }
            public void SetDungeonErrorCount(int count) { dungeonErrorCount.value = count; }
            public int GetLoginScenePassingCount() { return loginScenePassingCount.value; }
            public void SetLoginScenePassingCount(int count) { loginScenePassingCount.value = count; }
            public System.DateTime GetLuckyBounsGetTime() { return luckyBounsGetTime; }
            public void SetLuckyBounsGetTime(System.DateTime time) { luckyBounsGetTime = time; }
            public uint GetTodayLuckyBounsID() { return todayLuckyBounsID.value; }
            public void SetTodayLuckyBounsID(uint luckyBounsID) { todayLuckyBounsID.value = luckyBounsID; }
            public bool IsGetDungeonResult() { return getDungeonResultFlag; }
            public void SetGetDungeonResultFlag(bool flag) { getDungeonResultFlag = flag; }

            /// <summary>
            /// Created at the end of Initialize and used by every file operation of this section.
            /// </summary>
            DataController<ForJSON> dataController;
        }
    }
}
