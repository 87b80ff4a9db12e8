/*
 * Holds one live object per save section (user, area, dungeon, characters, equipment, ingredients,
 * cookware, food, restaurant, records, dungeon progress, party, requests, asset bundles, rankings)
 * in static fields, and fans each bulk call out to all of them. Initialize must run first, since
 * it creates every section object and the file controller that VersionInfo uses. VersionInfo
 * stores a version string per section plus a client version in its own file. VersionCheck loads
 * that file and compares it with each section's current version. A broken-file flag shared across
 * the class is set during loading and kept until it is cleared explicitly.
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
        // 各セーブデータ.
        //-----------------------------------------------
        public static UserInfo userInfo;
        public static AreaInfo areaInfo;
        public static DungeonInfo dungeonInfo;
        public static MyCharaInfo myCharaInfo;
        public static MyEquipmentInfo myEquipmentInfo;
        public static MyIngredientInfo myIngredientInfo;
        public static MyCookwareInfo myCookwareInfo;
        public static FoodInfo foodInfo;
        public static RestaurantInfo restaurantInfo;
        public static RecordInfo recordInfo;
        public static DungeonProcessInfo dungeonProcessInfo;
        public static PartyInfo partyInfo;
        public static SolcheRequestInfo solcheRequestInfo;
        public static AssetbundleInfo assetbundleInfo;
        public static RankingInfo rankingInfo;
        /// <summary>
        /// Stored version strings for the sections and the client version. Only VersionCheck loads
        /// this object, so the bulk Load below leaves its values as they are.
        /// </summary>
        public static VersionInfo _versionInfo;

        // 読み込んだファイルが壊れていたか.
        public static bool _dataIsBroken = false;

        /// <summary>
        /// Set to true only at the end of Initialize and never reset in this file, so it stays true
        /// once the sections have been created.
        /// </summary>
        static bool _isInitialize = false;

        //-----------------------------------------------
        // @brief 全情報の初期化.
        //-----------------------------------------------
        public static void Initialize()
        {
            // Created before the sections. Its Initialize builds the DataController, and every
            // VersionInfo method after that depends on it.
            _versionInfo = new VersionInfo();
            _versionInfo.Initialize();

            userInfo = new UserInfo();
            userInfo.Initialize();
            areaInfo = new AreaInfo();
            areaInfo.Initialize();
            dungeonInfo = new DungeonInfo();
            dungeonInfo.Initialize();
            myCharaInfo = new MyCharaInfo();
            myCharaInfo.Initialize();
            myEquipmentInfo = new MyEquipmentInfo();
            myEquipmentInfo.Initialize();
            myIngredientInfo = new MyIngredientInfo();
            myIngredientInfo.Initialize();
            myCookwareInfo = new MyCookwareInfo();
            myCookwareInfo.Initialize();
            foodInfo = new FoodInfo();
            foodInfo.Initialize();
            restaurantInfo = new RestaurantInfo();
            restaurantInfo.Initialize();
            recordInfo = new RecordInfo();
            recordInfo.Initialize();
            dungeonProcessInfo = new DungeonProcessInfo();
            dungeonProcessInfo.Initialize();
            partyInfo = new PartyInfo();
            partyInfo.Initialize();
            solcheRequestInfo = new SolcheRequestInfo();
            solcheRequestInfo.Initialize();
            assetbundleInfo = new AssetbundleInfo();
            assetbundleInfo.Initialize();
            rankingInfo = new RankingInfo();
            rankingInfo.Initialize();

            // A new Initialize drops any broken-file mark left by an earlier load, so the flag
            // describes only loads made after this point.
            _dataIsBroken = false;
            _isInitialize = true;
        }

        /// <summary>
        /// Lets callers skip calling Initialize again. Calling it again would replace every section
        /// object and discard unsaved state.
        /// </summary>
        public static bool IsInitialize()
        {
            return _isInitialize;
        }

        //-----------------------------------------------
        // @brief 全情報の保存.
        //-----------------------------------------------
        public static void Save()
        {
            // Every field is dereferenced with no null check, so calling this before Initialize
            // throws a NullReferenceException on the first section.
            userInfo.Save();
            areaInfo.Save();
            dungeonInfo.Save();
            myCharaInfo.Save();
            myEquipmentInfo.Save();
            myIngredientInfo.Save();
            myCookwareInfo.Save();
            foodInfo.Save();
            restaurantInfo.Save();
            recordInfo.Save();
            dungeonProcessInfo.Save();
            partyInfo.Save();
            solcheRequestInfo.Save();
            assetbundleInfo.Save();
            rankingInfo.Save();
            // 各情報のバージョンが書き込まれた後に保存.
            _versionInfo.Save();
        }

        //-----------------------------------------------
        // @brief 全情報の読み込み.
        //-----------------------------------------------
        public static void Load()
        {
            // The version file is not read here. Callers that need version data must call
            // VersionCheck, which loads it, either before or after this bulk load.
            userInfo.Load();
            areaInfo.Load();
            dungeonInfo.Load();
            myCharaInfo.Load();
            myEquipmentInfo.Load();
            myIngredientInfo.Load();
            myCookwareInfo.Load();
            foodInfo.Load();
            restaurantInfo.Load();
            recordInfo.Load();
            dungeonProcessInfo.Load();
            partyInfo.Load();
            solcheRequestInfo.Load();
            assetbundleInfo.Load();
            rankingInfo.Load();
        }

        //-----------------------------------------------
        // @brief 全情報の削除.
        //-----------------------------------------------
        public static void Delete()
        {
            // Deletes each section's data in turn. The in-memory objects stay assigned, so their
            // current values can still be saved again afterwards.
            userInfo.Delete();
            areaInfo.Delete();
            dungeonInfo.Delete();
            myCharaInfo.Delete();
            myEquipmentInfo.Delete();
            myIngredientInfo.Delete();
            myCookwareInfo.Delete();
            foodInfo.Delete();
            restaurantInfo.Delete();
            recordInfo.Delete();
            dungeonProcessInfo.Delete();
            partyInfo.Delete();
            solcheRequestInfo.Delete();
            assetbundleInfo.Delete();
            rankingInfo.Delete();
            // The version file is removed as well, so after the next VersionInfo Load,
            // IsLoadComplate can report nothing loaded and VersionCheck then treats the state as a
            // first launch.
            _versionInfo.Delete();
        }

        public static bool IsExistFileAll()
        {
            // The && chain stops at the first missing file. assetbundleInfo and rankingInfo are
            // not part of the chain, so their files are not required for this to return true.
            return userInfo.IsExist()
                && areaInfo.IsExist()
                && dungeonInfo.IsExist()
                && myCharaInfo.IsExist()
                && myEquipmentInfo.IsExist()
                && myIngredientInfo.IsExist()
                && myCookwareInfo.IsExist()
                && foodInfo.IsExist()
                && restaurantInfo.IsExist()
                && recordInfo.IsExist()
                && dungeonProcessInfo.IsExist()
                && partyInfo.IsExist()
                && solcheRequestInfo.IsExist()
                && _versionInfo.IsExist();
        }

        //-----------------------------------------------
        // @brief バージョンチェック. 全ての情報が現在のバージョンならtrue.
        //-----------------------------------------------
        public static bool VersionCheck()
        {
            // A successful load overwrites the in-memory version strings with the values from the
            // file. A load that returns true also marks the data as broken through the shared
            // flag.
            _versionInfo.Load();
            // If nothing was loaded, the section versions are never compared, so this result
            // cannot tell apart a first launch from a version file that could not be loaded.
            if (false == _versionInfo.IsLoadComplate())
            {
                // バージョン情報が無い(初回起動)ときは比べるものが無い.
                return true;
            }
            // Uses exact string equality, so "1.0" and "1.00" count as different.
            // purchaseInfoVersion is stored but never compared. Example: a stored
            // rankingInfoVersion of "1.2" against a RankingInfo.sectionVersion of "1.3" makes the
            // whole result false.
            return _versionInfo.userInfoVersion == UserInfo.sectionVersion
                && _versionInfo.areaInfoVersion == AreaInfo.sectionVersion
                && _versionInfo.dungeonInfoVersion == DungeonInfo.sectionVersion
                && _versionInfo.myCharaInfoVersion == MyCharaInfo.sectionVersion
                && _versionInfo.myEquipmentInfoVersion == MyEquipmentInfo.sectionVersion
                && _versionInfo.myIngredientInfoVersion == MyIngredientInfo.sectionVersion
                && _versionInfo.myCookwareInfoVersion == MyCookwareInfo.sectionVersion
                && _versionInfo.foodInfoVersion == FoodInfo.sectionVersion
                && _versionInfo.restaurantInfoVersion == RestaurantInfo.sectionVersion
                && _versionInfo.recordInfoVersion == RecordInfo.sectionVersion
                && _versionInfo.dungeonProcessInfoVersion == DungeonProcessInfo.sectionVersion
                && _versionInfo.partyInfoVersion == PartyInfo.sectionVersion
                && _versionInfo.solcheRequestInfoVersion == SolcheRequestInfo.sectionVersion
                && _versionInfo.assetbundleInfoVersion == AssetbundleInfo.sectionVersion
                && _versionInfo.rankingInfoVersion == RankingInfo.sectionVersion;
        }

        /// <summary>
        /// Compares with the value held in memory. After Initialize that value is string.Empty, so
        /// the result is false for any non-empty argument until VersionCheck has loaded the file or
        /// SetClientVersion has set it.
        /// </summary>
        public static bool ClientVersionCheck(string clientVersion)
        {
            return _versionInfo.clientVersion == clientVersion;
        }

        public static void SetClientVersion(string clientVersion)
        {
            // Saving right away writes every field of the version object, including any section
            // versions already loaded or set, not only the client version.
            _versionInfo.clientVersion = clientVersion;
            _versionInfo.Save();
        }

        /// <summary>
        /// Reports whether any load since the last Initialize or ClearBrokenData set the shared
        /// flag.
        /// </summary>
        public static bool DataIsBroken()
        {
            return _dataIsBroken;
        }

        /// <summary>
        /// Only resets the flag. It does not reload, delete or repair any file.
        /// </summary>
        public static void ClearBrokenData()
        {
            _dataIsBroken = false;
        }

        //-----------------------------------------------
        // 取得と設定.
        //-----------------------------------------------
        public static UserInfo GetUserInfo() { return userInfo; }
        /// <summary>
        /// The setters only swap the reference. The object passed in is not initialized here, and
        /// later Save, Load, Delete and IsExist calls act on it in place of the previous object.
        /// </summary>
        public static void SetUserInfo(UserInfo info) { userInfo = info; }
        public static void SetAreaInfo(AreaInfo info) { areaInfo = info; }
        public static void SetDungeonInfo(DungeonInfo info) { dungeonInfo = info; }
        public static MyCharaInfo GetMyCharaInfo() { return myCharaInfo; }
        public static void SetMyCharaInfo(MyCharaInfo info) { myCharaInfo = info; }
        public static MyEquipmentInfo GetMyEquipmentInfo() { return myEquipmentInfo; }
        public static void SetMyEquipmentInfo(MyEquipmentInfo info) { myEquipmentInfo = info; }
        public static MyIngredientInfo GetMyIngredientInfo() { return myIngredientInfo; }
        public static void SetMyIngredientInfo(MyIngredientInfo info) { myIngredientInfo = info; }
        public static void SetMyCookwareInfo(MyCookwareInfo info) { myCookwareInfo = info; }
        public static void SetFoodInfo(FoodInfo info) { foodInfo = info; }
        public static DungeonProcessInfo GetDungeonProcessInfo() { return dungeonProcessInfo; }
        public static void SetDungeonProcessInfo(DungeonProcessInfo info) { dungeonProcessInfo = info; }
        public static RankingInfo GetRankingInfo() { return rankingInfo; }

        //-----------------------------------------------
        // 各情報のバージョン.
        //-----------------------------------------------
        public class VersionInfo
        {
            /// <summary>
            /// Each section has a string that holds the version recorded when that section was last
            /// saved. Initialize sets all of them to string.Empty.
            /// </summary>
            public string userInfoVersion;
            public string areaInfoVersion;
            public string dungeonInfoVersion;
            public string myCharaInfoVersion;
            public string myEquipmentInfoVersion;
            public string myIngredientInfoVersion;
            public string myCookwareInfoVersion;
            public string foodInfoVersion;
            public string restaurantInfoVersion;
            public string recordInfoVersion;
            public string dungeonProcessInfoVersion;
            public string partyInfoVersion;
            public string solcheRequestInfoVersion;
            public string assetbundleInfoVersion;
            /// <summary>
            /// Copied on load and saved with the rest, but not checked anywhere in this file.
            /// </summary>
            public string purchaseInfoVersion;
            public string rankingInfoVersion;
            public string clientVersion;

            /// <summary>
            /// The file name is shared by every VersionInfo instance. A new instance built by
            /// Initialize therefore reads and writes the same file.
            /// </summary>
            private static readonly string _fileName = "version.inf";

            public void Initialize()
            {
                userInfoVersion = string.Empty;
                areaInfoVersion = string.Empty;
                dungeonInfoVersion = string.Empty;
                myCharaInfoVersion = string.Empty;
                myEquipmentInfoVersion = string.Empty;
                myIngredientInfoVersion = string.Empty;
                myCookwareInfoVersion = string.Empty;
                foodInfoVersion = string.Empty;
                restaurantInfoVersion = string.Empty;
                recordInfoVersion = string.Empty;
                dungeonProcessInfoVersion = string.Empty;
                partyInfoVersion = string.Empty;
                solcheRequestInfoVersion = string.Empty;
                assetbundleInfoVersion = string.Empty;
                purchaseInfoVersion = string.Empty;
                rankingInfoVersion = string.Empty;
                clientVersion = string.Empty;

                // Each call creates a new controller. Any load state held by the previous
                // controller, such as a completed load, is discarded.
                dataController = new DataController<VersionInfo>(_fileName);
            }

            public void Save()
            {
                dataController.Save(this);
                Evlalin.Debug.Log("Save:VersionInfo");
            }

            public void Load()
            {
                // A true result from the controller's Load is treated as a corrupt file. The flag
                // is then set on the outer class and not on this object.
                if (dataController.Load())
                {
                    BackupData._dataIsBroken = true;
                }

                // Fields are copied only after a completed load. Otherwise every field keeps its
                // previous value, which is string.Empty right after Initialize.
                if (dataController.IsLoadComplate())
                {
                    // LoadData is a separate VersionInfo built from the file, so each field is
                    // copied across one by one. A field missing from the file arrives as whatever
                    // the deserializer left in it.
                    var json = dataController.LoadData;
                    userInfoVersion = json.userInfoVersion;
                    areaInfoVersion = json.areaInfoVersion;
                    dungeonInfoVersion = json.dungeonInfoVersion;
                    myCharaInfoVersion = json.myCharaInfoVersion;
                    myEquipmentInfoVersion = json.myEquipmentInfoVersion;
                    myIngredientInfoVersion = json.myIngredientInfoVersion;
                    myCookwareInfoVersion = json.myCookwareInfoVersion;
                    foodInfoVersion = json.foodInfoVersion;
                    restaurantInfoVersion = json.restaurantInfoVersion;
                    recordInfoVersion = json.recordInfoVersion;
                    dungeonProcessInfoVersion = json.dungeonProcessInfoVersion;
                    partyInfoVersion = json.partyInfoVersion;
                    solcheRequestInfoVersion = json.solcheRequestInfoVersion;
                    assetbundleInfoVersion = json.assetbundleInfoVersion;
                    purchaseInfoVersion = json.purchaseInfoVersion;
                    rankingInfoVersion = json.rankingInfoVersion;
                    clientVersion = json.clientVersion;
                }
            }

            public void Delete()
            {
                // Only the file is removed. The in-memory strings remain, and a later Save writes
                // them back out.
                dataController.DeleteFile();
            }

            public bool IsExist()
            {
                return dataController.IsExistFile();
            }

            public bool IsLoadComplate()
            {
                return dataController.IsLoadComplate();
            }

            //-----------------------------------------------
            // メジャーバージョン(最初の"."より前)が変わったか.
            //-----------------------------------------------
            public bool CheckMajorVersionUpdate(string saveVersion, string sectionVersion)
            {
                // A missing or empty saved version counts as a major change. For example, a
                // section that has never been saved with a version reports true.
                if (string.IsNullOrEmpty(saveVersion))
                {
                    return true;
                }
                // Compares only the text before the first dot. "1.3" against "2.0" compares "1"
                // with "2" and returns true, while "1.3" against "1.9" compares "1" with "1" and
                // returns false. A string with no dot is compared whole, and sectionVersion must
                // not be null because it is split without a check.
                return saveVersion.Split('.')[0] != sectionVersion.Split('.')[0];
            }

            /// <summary>
            /// Assigned only in Initialize, so Save, Load, Delete, IsExist and IsLoadComplate all
            /// require Initialize to have run on this instance.
            /// </summary>
            DataController<VersionInfo> dataController;
        }
    }
}
