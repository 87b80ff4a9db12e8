/*
 * Loads Unity asset bundles by name through WWW and caches them with reference counts. All state
 * is static, and the polling runs on one persistent GameObject that Initialize creates.
 * LoadAssetBundleUnit remaps variants, queues a WWW in _downloadingWWWs and queues every
 * dependency the manifest lists. Each FixedUpdate polls those requests, moves finished bundles
 * into _loadedAssetBundles, records failures, starts retries and then ticks the queued
 * AssetBundleLoadOperations; names containing /_crypt/ first pass through Plugin calls and
 * AssetBundle.LoadFromMemoryAsync. UnloadAssetBundle lowers the count of a bundle and of its
 * recorded dependencies. AssetBundleManifestObject must be assigned before any non-manifest bundle
 * is requested, since remapping and dependency lookup dereference it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace Evlalin
{
    /// <summary>
    /// A MonoBehaviour only so that FixedUpdate polling and StartCoroutine have a host; Initialize
    /// adds the one instance to a GameObject that survives scene loads.
    /// </summary>
    public class AssetBundleManager : MonoBehaviour
    {
        #region define

        private const string kAssetBundlesPath = "/AssetBundles/";

        #endregion
     
        #region variable

        /// <summary>
        /// ダウンロードバスURL.
        /// </summary>
        private static string _baseDownloadingURL = string.Empty;

        /// <summary>
        /// assetBundleの暗号化利用.
        /// </summary>
        private const string _saveResourcesPath = "Assets/Resources/Editor/tmp";
        private const string _tempCryptPath = "Assets/Resources/Editor/tmp/crypt";

        /// <summary>
        /// Variants.
        /// </summary>
        private static string[] _variants = new string[] { };

        /// <summary>
        /// Null until AssetBundleManifestObject is assigned. ContainsAssetBundle and
        /// LoadDependencies log an error and do nothing while it is null, while RemapVariantName
        /// dereferences it directly.
        /// </summary>
        private static UnityEngine.AssetBundleManifest _assetBundleManifest = null;
        /// <summary>
        /// Name set built from the manifest for ContainsAssetBundle; only the keys matter, and
        /// every value is 1.
        /// </summary>
        private static Dictionary<string, int> _manifestAssetBundleNamesList = new Dictionary<string, int>();

        /// <summary>
        /// Finished bundles keyed by their name after variant remapping; an entry's
        /// _referencedCount decides when UnloadAssetBundleInternal really unloads it.
        /// </summary>
        private static Dictionary<string, LoadedAssetBundle> _loadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();

        private static Dictionary<string, WWW> _downloadingWWWs = new Dictionary<string, WWW>();

        // text of errors
        private static Dictionary<string, string> _downloadingErrors = new Dictionary<string, string>();

        // operations in progress
        private static List<AssetBundleLoadOperation> _inProgressOperations = new List<AssetBundleLoadOperation>();

        //Dependencies of assetbundle
        private static Dictionary<string, string[]> _dependencies = new Dictionary<string, string[]>();

        //並行ロード中確認用(sync回避用)
        private static Dictionary<string, int> _downloadingRefCount = new Dictionary<string, int>();
        /// <summary>
        /// Failure count per bundle name, kept across retries; RetryAssetLoad starts no new loader
        /// once it reaches 3.
        /// </summary>
        private static Dictionary<string, int> _downloadRetryCount = new Dictionary<string, int>();

        /// <summary>
        /// Names whose bytes from the Plugin calls AssetBundleCreateAsync is still loading. Their
        /// WWW entry is already gone, so GetLoadedAssetBundle checks this list to report them as
        /// pending rather than unknown.
        /// </summary>
        private static List<string> _loadingAsyncProcess = new List<string>();

        //ロードログスイッチ
        private static bool _loadLogSwitch = false;

        //Gameobjects
        private static GameObject _gameObject = null;

        #endregion

        #region Setter_And_Getter

        /// <summary>
        /// ダウンロードバスURLを取得する
        /// </summary>
        public static string BaseDownloadingURL
        {
            get { return _baseDownloadingURL; }
            set { _baseDownloadingURL = value; }
        }
        /// <summary>
        /// バリアントを取得する
        /// </summary>
        public static string[] Variants
        {
            get { return _variants; }
            set { _variants = value; }
        }

        /// <summary>
        /// Write-only; assigning a manifest rebuilds the name set that ContainsAssetBundle reads.
        /// </summary>
        public static UnityEngine.AssetBundleManifest AssetBundleManifestObject
        {
            set 
            {
                _assetBundleManifest = value;
                // Clearing first drops names from a previously assigned manifest and keeps Add
                // from throwing on a name that was already present.
                _manifestAssetBundleNamesList.Clear();
                // The assigned value must not be null, because GetAllAssetBundles is called on it
                // directly.
                string[] assetBundleNames = _assetBundleManifest.GetAllAssetBundles();
                foreach (var item in assetBundleNames)
                {
                    _manifestAssetBundleNamesList.Add(item, 1);
                }
            }
        }

        /// <summary>
        /// ログ出力スイッチ
        /// </summary>
        public static bool LoadLogSwitch { get { return _loadLogSwitch;} }
#endregion

        /// <summary>
        /// Maps the running platform to the folder name used in download URLs, which Initialize()
        /// and IsInitialized also use as the manifest bundle's name. Any platform not listed, the
        /// editor platforms included, gives null.
        /// </summary>
        public static string GetPlatformFolderForAssetBundles(RuntimePlatform platform)
        {
            switch (platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                case RuntimePlatform.OSXWebPlayer:
                case RuntimePlatform.WindowsWebPlayer:
                    return "WebPlayer";
                case RuntimePlatform.WindowsPlayer:
                    return "Windows";
                case RuntimePlatform.OSXPlayer:
                    return "OSX";
                default:
                    return null;
            }
        }

        public static string GetRelativePath()
        {
            // The editor case is tested first, so it wins over the platform checks below; it uses
            // the process working directory as a file URL.
            if (Application.isEditor)
                return "file://" + System.Environment.CurrentDirectory.Replace("\\", "/"); // Use the build output folder directly.
            else if (Application.isWebPlayer)
                return System.IO.Path.GetDirectoryName(Application.absoluteURL).Replace("\\", "/") + "/StreamingAssets";
            else if (Application.isMobilePlatform || Application.isConsolePlatform)
                return Application.streamingAssetsPath;
            else // For standalone player.
                return "file://" + Application.streamingAssetsPath;
        }

        /// <summary>
        /// Initializes asset bundle namager and starts download of manifest asset bundle.
        /// Returns the manifest asset bundle definition. Can be used to get the main manifest asset.
        /// </summary>
        /// <returns>The initialize.</returns>
        public static AssetBundleLoadManifestOperation Initialize(string manifestAssetBundleName)
        {
            // Perusteeksi joku hassu objekti johon kiinnitetään scripti.
            // ei oo tullu parempaakaa mieleen.
            if (_gameObject == null)
            {
                // Passing the component type adds an AssetBundleManager to the new object, and
                // that instance's FixedUpdate polls downloads and operations.
                _gameObject = new GameObject("AssetBundleManager", typeof(AssetBundleManager));
                // Keeps the object, and with it the polling, alive across scene loads.
                DontDestroyOnLoad(_gameObject);
                // The manifest bundle is loaded without variant remapping or dependency lookup,
                // because both need the manifest, which is not loaded yet.
                LoadAssetBundleUnit(manifestAssetBundleName, true);
                // The operation targets the asset named AssetBundleManifest of that type inside
                // the manifest bundle; FixedUpdate ticks it through _inProgressOperations until it
                // reports done.
                var operation = new AssetBundleLoadManifestOperation(manifestAssetBundleName, "AssetBundleManifest", typeof(UnityEngine.AssetBundleManifest));
                _inProgressOperations.Add(operation);
                return operation;
            }
            // Any call after the first returns null and starts nothing, because _gameObject is
            // already set.
            return null;
        }

        /// <summary>
        /// The manifest bundle is named after the platform folder, for example Android on an
        /// Android device.
        /// </summary>
        public static AssetBundleLoadManifestOperation Initialize()
        {
            return Initialize(GetPlatformFolderForAssetBundles(Application.platform));
        }

        /// <summary>
        /// Returns the cached bundle only once it and every dependency recorded for it are in
        /// _loadedAssetBundles. A null result with error null means still pending, and a non-null
        /// error means failed or unknown. For example, with bundle a cached and its recorded
        /// dependency b still downloading, the result is null and error stays null.
        /// </summary>
        public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
        {
            // A recorded failure is reported once and then removed, so the next call for the same
            // name no longer sees it.
            if (_downloadingErrors.TryGetValue(assetBundleName, out error))
            {
                // The WWW error text is replaced by a fixed message holding only the bundle name.
                error = "AssetBundle download error:" + assetBundleName;
                _downloadingErrors.Remove(assetBundleName);
                return null;
            }

            LoadedAssetBundle bundle = null;

            // On this path the failed TryGetValue above has already left error as null, which
            // callers read as pending.
            if (_downloadingWWWs.ContainsKey(assetBundleName))
            {
                return null;
            }

            _loadedAssetBundles.TryGetValue(assetBundleName, out bundle);

            if (bundle == null)
            {
                // The name counts as pending when a queued operation waits for it or
                // AssetBundleCreateAsync is loading it; otherwise it is reported as not found.
                bool flg = false;
                foreach (var itr in _inProgressOperations)
                {
                    if (itr.GetAssetBundleName() == assetBundleName)
                    {
                        flg = true;
                        break;
                    }
                }
                if(flg == false)
                {
                    if (_loadingAsyncProcess.Contains(assetBundleName) == true)
                    {
                        //別スレッドで非同期ロード中
                    }
                    else
                    {
                        error = "Couldn't found the AssetBundle " + assetBundleName;
                        return null;
                    }
                }
            }

            // No dependencies are recorded, only the bundle itself is required.
            string[] dependencies = null;
            // Without a dependency record the bundle stands alone and is returned as is, which is
            // null while it is still pending.
            if (!_dependencies.TryGetValue(assetBundleName, out dependencies))
            {
                return bundle;
            }

            // Make sure all dependencies are loaded
            foreach (var dependency in dependencies)
            {
                // A failed dependency returns null with error holding that dependency's raw WWW
                // text; unlike the bundle's own error, it is not removed here.
                if (_downloadingErrors.TryGetValue(dependency, out error))
                {
                    return null; // Wait all the dependent assetBundles being loaded.
                }
                LoadedAssetBundle dependentBundle;
                _loadedAssetBundles.TryGetValue(dependency, out dependentBundle);

                // A dependency not yet cached keeps the whole bundle pending.
                if (dependentBundle == null)
                {
                    return null;// Wait all the dependent assetBundles being loaded.
                }
            }

            return bundle;
        }

        /// <summary>
        /// Unload-time lookup that skips the pending and dependency checks, so a cached bundle is
        /// returned even while its dependencies are missing; a recorded error is still reported and
        /// consumed.
        /// </summary>
        public static LoadedAssetBundle GetLoadedAssetBundleForUnload(string assetBundleName, out string error)
        {
            if (_downloadingErrors.TryGetValue(assetBundleName, out error))
            {
                error = "AssetBundle download error:" + assetBundleName;
                _downloadingErrors.Remove(assetBundleName);
                return null;
            }

            LoadedAssetBundle bundle = null;
            _loadedAssetBundles.TryGetValue(assetBundleName, out bundle);

            return bundle;
        }

        /// <summary>
        /// ロード完了状態を取得
        /// </summary>
        /// <param name="assetBundleName">バンドル名</param>
        /// <param name="error">エラー状態</param>
        /// <returns></returns>
        public static bool IsLoadCompleteAssetBundle(string assetBundleName, out string error)
        {
            // Goes through GetLoadedAssetBundle, so true also requires all recorded dependencies,
            // and any recorded error is consumed by this check.
            var bundle = GetLoadedAssetBundle(assetBundleName, out error);
            if (bundle == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Initialized means the manager object exists, the manifest bundle named by the platform
        /// folder is cached and a manifest has been assigned.
        /// </summary>
        public static bool IsInitialized()
        {
            if (_gameObject == null)
            {
                return false;
            }
            string error;
            var bundle = GetLoadedAssetBundle(GetPlatformFolderForAssetBundles(Application.platform), out error);
            if (bundle != null && _assetBundleManifest != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds a reference when the bundle and its dependencies are ready. Otherwise it hands the
        /// name to a new AssetLoader object, one per call, even while an earlier request for it is
        /// pending.
        /// </summary>
        public static void StartLoadingAssetBundle(string assetBundleName)
        {
            // Check if the assetBundle has already been loaded.
            string error = null;
            if (GetLoadedAssetBundle(assetBundleName, out error) != null)
            {
                //既にロード終わってる場合は参照数をプラスする
                LoadedAssetBundle bundle = null;
                _loadedAssetBundles.TryGetValue(assetBundleName, out bundle);
                if (bundle != null)
                {
                    bundle._referencedCount++;
                }
            }
            else
            {
                GameObject loader = new GameObject("assetLoader");
                AssetLoader assetLoader = loader.AddComponent<AssetLoader>();
                assetLoader.SetParameter(assetBundleName);
            }
        }

        /// <summary>
        /// Same steps as the first part of Initialize, but on every call and without creating the
        /// manager object, so the returned operation is only ticked once Initialize has run.
        /// </summary>
        public static AssetBundleLoadManifestOperation LoadAssetBundleManifest(string assetBundleName)
        {
            AssetBundleLoadManifestOperation operation = null;

            LoadAssetBundleUnit(assetBundleName, true);
            operation = new AssetBundleLoadManifestOperation(assetBundleName, "AssetBundleManifest", typeof(UnityEngine.AssetBundleManifest));
            _inProgressOperations.Add(operation);

            return operation;
        }


        /// <summary>
        /// Returns false when the bundle was already cached or already downloading, in which case a
        /// count was raised. Returns true otherwise, including when nothing could be started.
        /// Dependencies are requested on both paths, and never for the manifest.
        /// </summary>
        public static bool LoadAssetBundleUnit(string assetBundleName, bool isLoadingAssetBundleManifest = false)
        {
            bool ret = true;
            if (!isLoadingAssetBundleManifest)
            {
                // Maps a name with a variant suffix to the preferred variant; this needs the
                // manifest.
                assetBundleName = RemapVariantName(assetBundleName);
            }
            bool success = LoadAssetBundleInternal(assetBundleName, isLoadingAssetBundleManifest);
            if (success)
            {
                // Also printed for in-flight requests, since LoadAssetBundleInternal returns true
                // on both paths.
                Debug.Log(assetBundleName + " is already loaded.");
                ret = false;
            }
            // Every non-manifest request goes through LoadDependencies, so each call adds one
            // count to every dependency, matching the one release per dependency in
            // UnloadDependencies.
            if (!isLoadingAssetBundleManifest)
                LoadDependencies(assetBundleName);
            return ret;
        }

        /// <summary>
        /// Loads asset out of scenes asynchronously.
        /// </summary>
        /// <param name="assetBundleName">The asset bundle name.</param>
        /// <param name="assetName">The asset name.</param>
        /// <param name="type">Type of asset.</param>
        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, System.Type type)
        {
            AssetBundleLoadAssetOperation operation = null;

            // The return value is ignored; the operation is queued whether or not a download
            // started.
            LoadAssetBundleUnit(assetBundleName, false);
            operation = new AssetBundleLoadAssetOperationFull(assetBundleName, assetName, type);

            // Stays in _inProgressOperations and is ticked each FixedUpdate until its FixedUpdate
            // returns false.
            _inProgressOperations.Add(operation);

            return operation;
        }

        /// <summary>
        /// Same flow as LoadAssetAsync, with a scene-loading operation queued instead.
        /// </summary>
        public static AssetBundleLoadOperation LoadLevelAsync(string assetBundleName, string levelName, bool isAdditive)
        {
            AssetBundleLoadOperation operation = null;
            LoadAssetBundleUnit(assetBundleName, false);
            operation = new AssetBundleLoadLevelOperation(assetBundleName, levelName, isAdditive);

            _inProgressOperations.Add(operation);

            return operation;
        }

        /// <summary>
        /// Looks at manifest bundles of the form name.variant whose part before the first dot
        /// matches, and picks the one whose variant comes earliest in _variants. For example, with
        /// _variants {"hd","sd"} and bundles ui.hd and ui.sd, a request for ui.sd returns ui.hd.
        /// The name comes back unchanged when it has no variant form in the manifest or none of its
        /// variants is listed.
        /// </summary>
        protected static string RemapVariantName(string assetBundleName)
        {
            string[] bundlesWithVariant = _assetBundleManifest.GetAllAssetBundlesWithVariant();

            // If the asset bundle doesn't have variant, simply return.
            if (System.Array.IndexOf(bundlesWithVariant, assetBundleName) < 0)
                return assetBundleName;

            string[] split = assetBundleName.Split('.');

            // A lower index in _variants wins, and starting at int.MaxValue lets the first listed
            // match always replace it.
            int bestFit = int.MaxValue;
            int bestFitIndex = -1;
            // Loop all the assetBundles with variant to find the best fit variant assetBundle.
            for (int i = 0; i < bundlesWithVariant.Length; i++)
            {
                string[] curSplit = bundlesWithVariant[i].Split('.');
                if (curSplit[0] != split[0])
                    continue;

                int found = System.Array.IndexOf(_variants, curSplit[1]);

                if (found != -1 && found < bestFit)
                {
                    bestFit = found;
                    bestFitIndex = i;
                }
            }

            if (bestFitIndex != -1)
            {
                return bundlesWithVariant[bestFitIndex];
            }
            else
            {
                return assetBundleName;
            }
        }

        /// <summary>
        /// Returns true when the bundle is already cached (its count is raised) or already
        /// downloading (its pending count is raised). Returns false when a WWW was queued, and also
        /// when nothing could be started.
        /// </summary>
        protected static bool LoadAssetBundleInternal(string assetBundleName, bool isLoadingAssetBundleManifest)
        {
            // Non-manifest bundles are stored under a file name produced by Plugin from the bundle
            // name plus .cryptAsset; the manifest keeps its plain name.
            string assetName = Game.Utility.Plugin.PzKLyEJdm6YcwBHARuevCVcxbre2DpRf(assetBundleName + ".cryptAsset");

            // Check if the assetBundle has already been processed.
            LoadedAssetBundle bundle = null;
            _loadedAssetBundles.TryGetValue(assetBundleName, out bundle);

            //既にロード終わってたら参照カウントだけ上げる
            if (bundle != null)
            {
                // A cache hit only raises the count; no URL is built and no request is made.
                bundle._referencedCount++;
                return true;
            }

            // Crypt名、Assetバージョン取得、ダウンロード先URL作成
            string assetVersion = null;
            // A version is only looked up once the backup data is initialized; otherwise
            // assetVersion stays null and the StreamingAssets branch is used.
            if (Backup.BackupData.IsInitialize() == true)
            {
                assetVersion = Backup.BackupData.assetbundleInfo.GetAssetBundleVersion(assetBundleName);
            }
            string targetPath = null;
            if (assetVersion != null)
            {
                //DLするアセットが取得済みだった
                if (isLoadingAssetBundleManifest)
                {
                    //Manifestも暗号化してないので、アセット名で作成する
                    targetPath = Game.Setting.AssetDownloadBaseURL + GetPlatformFolderForAssetBundles(Application.platform) + "/" + assetVersion + "/" + assetBundleName;
                }
                else
                {
                    targetPath = Game.Setting.AssetDownloadBaseURL + GetPlatformFolderForAssetBundles(Application.platform) + "/" + assetVersion + "/" + assetName;
                }
            }
            else
            {
                //2.2.以前には、取ってないので、StreamingAssetから取る
                if (isLoadingAssetBundleManifest)
                {
                    //persistentDataPathには存在しなかった時はストリーミングデータ
                    if (Application.isMobilePlatform || Application.isConsolePlatform)
                        targetPath = Application.streamingAssetsPath + "/" + assetBundleName;
                    else // For standalone player.
                        targetPath = "file://" + Application.streamingAssetsPath + "/" + assetBundleName;
                }
                else
                {
                    if (Application.isMobilePlatform || Application.isConsolePlatform)
                        targetPath = Application.streamingAssetsPath + "/" + assetName;
                    else // For standalone player.
                        targetPath = "file://" + Application.streamingAssetsPath + "/" + assetName;
                }
            }

            //ロード中の場合
            if (_downloadingWWWs.ContainsKey(assetBundleName))
            {
                // A second request while the first is still downloading is only counted, and
                // FixedUpdate or AssetBundleCreateAsync later adds this count to the bundle's
                // _referencedCount. Example: three requests during one download leave a pending
                // count of 2.
                int count = 0;
                if (_downloadingRefCount.TryGetValue(assetBundleName, out count))
                {
                    count++;
                    _downloadingRefCount[assetBundleName] = count;
                }
                else
                {
                    _downloadingRefCount.Add(assetBundleName, 1);
                }
                return true;
            }

            WWW download = null;
            // The manifest skips ContainsAssetBundle because that lookup is built from the
            // manifest itself.
            if (isLoadingAssetBundleManifest == true)
            {
				if (assetVersion != null)
				{
					// The first two characters of the version string are dropped and the rest must
					// parse as an int. For example, ab12 gives cache version 12, and a non-numeric
					// rest throws FormatException.
					string strVersion = assetVersion.Substring(2);
					int version = int.Parse(strVersion);
					// LoadFromCacheOrDownload reuses Unity's cached copy when this URL was stored
					// with the same version; a crc of 0 disables the checksum check.
					download = WWW.LoadFromCacheOrDownload(targetPath, version, 0);
				}
				else
				{
					// With no recorded version, a fixed cache version is used for the
					// StreamingAssets copy.
					download = WWW.LoadFromCacheOrDownload(targetPath, 57, 0);
				}
            }
            else
            {
                //アセットファイルを保有していればダウンロード開始
                if (ContainsAssetBundle(assetBundleName) == true)
                {
					if (assetVersion != null)
					{
						string strVersion = assetVersion.Substring(2);
						int version = int.Parse(strVersion);
						download = WWW.LoadFromCacheOrDownload(targetPath, version, 0);
					}
					else
					{
						//バックアップに登録前に作ったマスターデータ用
						download = WWW.LoadFromCacheOrDownload(targetPath, 57, 0);
					}
                }
                else
                {
                    Debug.Log("Evlalin.AssetBundleManager.LoadAssetBundleInternal: ファイル " + assetBundleName + " はアセットバンドル内にありません。.");
                }
            }
            // FixedUpdate polls only a queued WWW; when none was created, the name is left in no
            // collection.
            if (null != download)
            {
                //追加
                _downloadingWWWs.Add(assetBundleName, download);

            }
            return false;
        }

        /// <summary>
        /// Exact-name lookup in the manifest's bundle list; it logs an error and returns false
        /// while no manifest is assigned.
        /// </summary>
        public static bool ContainsAssetBundle(string assetBundleName)
        {
            if (_assetBundleManifest == null)
            {
                Debug.LogError("Please initialize AssetBundleManifest.");
                return false;
            }

            if (_manifestAssetBundleNamesList.ContainsKey(assetBundleName) == true)
            { 
                return true;
            }

            return false;
        }

        /// <summary>
        /// Records and queues every bundle the manifest lists as a dependency, after variant
        /// remapping.
        /// </summary>
        protected static void LoadDependencies(string assetBundleName)
        {
            if (_assetBundleManifest == null)
            {
                Debug.LogError("Please initialize AssetBundleManifest.");
                return;
            }

            // Get dependecies from the AssetBundleManifest object..
            string[] dependencies = _assetBundleManifest.GetAllDependencies(assetBundleName);
            // With no dependencies no record is kept, so GetLoadedAssetBundle checks the bundle
            // alone.
            if (dependencies.Length == 0)
                return;

            // The array from the manifest is rewritten in place with remapped names, and that same
            // array is what gets stored.
            for (int i = 0; i < dependencies.Length; i++)
                dependencies[i] = RemapVariantName(dependencies[i]);

            // Record and load all dependencies.
            if (!_dependencies.ContainsKey(assetBundleName))
            {
                // The first list recorded for a bundle is kept while the record exists;
                // UnloadDependencies removes it once the bundle leaves the cache.
                _dependencies.Add(assetBundleName, dependencies);
            }

            // Dependencies go straight to LoadAssetBundleInternal without their own
            // LoadDependencies, since GetAllDependencies already returns indirect dependencies
            // too.
            for (int i = 0; i < dependencies.Length; i++)
                LoadAssetBundleInternal(dependencies[i],false);
        }

        /// <summary>
        /// Releases one reference of the bundle, then one reference of each recorded dependency,
        /// and removes the dependency record once the bundle is no longer cached. forceFlg applies
        /// only to the bundle itself.
        /// </summary>
        public static void UnloadAssetBundle(string assetBundleName,bool forceFlg = false)
        {
            if (LoadLogSwitch)
            {
                Debug.Log(_loadedAssetBundles.Count + " assetbundle(s) in memory before unloading " + assetBundleName);
            }

            // The bundle is released before its dependencies so that UnloadDependencies can see
            // whether the bundle left the cache and drop its record.
            UnloadAssetBundleInternal(assetBundleName, forceFlg);
            UnloadDependencies(assetBundleName);

            if (LoadLogSwitch)
            {
                Debug.Log(_loadedAssetBundles.Count + " assetbundle(s) in memory after unloading " + assetBundleName);
            } 
        }

        /// <summary>
        /// 全てのAssetBundleをアンロード
        /// 次のシーンにコンテンツを持ち越さない場合に処理すること
        /// </summary>
        public static void UnloadAssetBundleAll()
        {
            // Check if the assetBundle has already been loaded.
            string error = null;
            // Nothing is done unless the manifest bundle and its dependencies count as loaded.
            LoadedAssetBundle config = GetLoadedAssetBundle(GetPlatformFolderForAssetBundles(Application.platform), out error);
            if (config == null)
            {
                //AssetBundleは構築していない
                return;
            }
            
            // Keys are copied because UnloadAssetBundle removes entries, and changing a Dictionary
            // while enumerating it throws.
            var bundleNameList = new List<string>(_loadedAssetBundles.Keys);


            //すべてのAssetBundleをアンロード
            foreach (var name in bundleNameList)
            {
                // Each name is forced out regardless of its count, while its dependencies lose
                // only one reference each. A dependency reached later in the loop is forced out
                // then, and names already removed are skipped by the null check in
                // UnloadAssetBundleInternal.
                UnloadAssetBundle(name, true);
            }
            //マニフェストもアンロード
            _assetBundleManifest = null;
            //ゲームオブジェクトも流しておく
            Destroy(_gameObject);
        }

        /// <summary>
        /// assetバンドルに使用している構造体の全解放
        /// </summary>
        public static void Destroy()
        {
            // Acts only while the manager object exists.
            if (_gameObject != null)
            {
                UnloadAssetBundleAll();
                // The one-argument call resolves to UnityEngine.Object.Destroy, not to this
                // parameterless method.
                Destroy(_gameObject);
            }
        }

        /// <summary>
        /// Releases one reference of every dependency recorded for the bundle, never forced.
        /// </summary>
        protected static void UnloadDependencies(string assetBundleName)
        {
            string[] dependencies = null;
            if (!_dependencies.TryGetValue(assetBundleName, out dependencies))
                return;

            // Loop dependencies.
            foreach (var dependency in dependencies)
            {
                UnloadAssetBundleInternal(dependency);
            }

            // The record stays while the bundle is still cached, so each later UnloadAssetBundle
            // releases the dependencies again. For example, with a at count 2 and its dependency b
            // at 2, the first unload leaves both at 1 and keeps the record; the second removes a,
            // b and the record.
            if (!_loadedAssetBundles.ContainsKey(assetBundleName))
                _dependencies.Remove(assetBundleName);
        }

        /// <summary>
        /// A forced release zeroes the count and unloads at once. Otherwise the count is
        /// decremented and the bundle is unloaded only when it reaches exactly 0.
        /// </summary>
        protected static void UnloadAssetBundleInternal(string assetBundleName, bool forceFlg = false)
        {
            string error;
            // Uses the unload lookup, so a bundle is released even while its dependencies are
            // missing; a name not in the cache is ignored.
            LoadedAssetBundle bundle = GetLoadedAssetBundleForUnload(assetBundleName, out error);
            if (bundle == null)
            {
                return;
            }

            //強制flgがONの場合、参照数無視でアンロード
            if (forceFlg == true)
            {
                bundle._referencedCount = 0;
                // Unload(false) frees the bundle's data but leaves objects already loaded from it
                // in place.
                bundle._assetBundle.Unload(false);
                _loadedAssetBundles.Remove(assetBundleName);
                if (LoadLogSwitch)
                {
                    Debug.Log("AssetBundle " + assetBundleName + " has been unloaded successfully");
                }
            }
            else
            {
                // Decrease the reference count, only unload the finally referenced assetBundle.
                if (--bundle._referencedCount == 0)
                {
                    bundle._assetBundle.Unload(false);
                    _loadedAssetBundles.Remove(assetBundleName);
                    if (LoadLogSwitch)
                    {
                        Debug.Log("AssetBundle " + assetBundleName + " has been unloaded successfully");
                    }
                }
            }
        }

        /// <summary>
        /// ロード中の名前リスト情報を取得
        /// </summary>
        public static List<string> GetAllListLoadedAssetBundle()
        {
            // A copy of the keys, so the caller can unload bundles while walking it.
            var listLoadedAssetBundle = new List<string>(_loadedAssetBundles.Keys);
            return listLoadedAssetBundle;
        }

        /// <summary>
        /// ロード中の全情報を取得
        /// </summary>
        public static Dictionary<string, LoadedAssetBundle> GetAllListLoadedAssetBundleDetaile()
        {
            // The live dictionary, not a copy; changes made through it affect the manager
            // directly.
            return _loadedAssetBundles;
        }

        /// <summary>
        /// Runs three steps each fixed frame: poll every queued WWW, remove the handled ones after
        /// the loop, then tick the operations.
        /// </summary>
        void FixedUpdate()
        {
            // 辞書の巡回中に値を変えると例外を吐くので、削除要素はここで覚えておく
            var removeKey = new List<string>();

            //Download中リストを確認
            foreach (var itr in _downloadingWWWs)
            {
                var download = itr.Value;

                //エラー判定
                if (download.error != null)
                {
                    // On the first failure for a name, the error is recorded. The request is
                    // always scheduled for removal. The error stays recorded until
                    // GetLoadedAssetBundle reports it.
                    if (_downloadingErrors.ContainsKey(itr.Key) == false)
                    {
                        _downloadingErrors.Add(itr.Key, download.error);
                        Debug.LogWarning(itr.Key + " load error. :" + _downloadingErrors[itr.Key]);
                    }
                    //削除予約
                    removeKey.Add(itr.Key);
                    // A retry is scheduled on every failure of this name, up to the limit kept by
                    // RetryAssetLoad.
                    RetryAssetLoad(itr.Key);
                    continue;
                }

                //assetBundle中か判定(ERRORチェックの前の場合、ERRORで処理が抜けてしまったらロード終了にならないのでここ)
                if (!download.isDone)
                {
                    continue;
                }

                // Get the asset bundle
                AssetBundle assetBundle = download.assetBundle;
                // Something went wrong
                if (assetBundle == null)
                {
                    // A finished download without a bundle is recorded as an error and retried
                    // like a failed one.
                    if (_downloadingErrors.ContainsKey(itr.Key) == false)
                    {
                        _downloadingErrors.Add(itr.Key, string.Format("{0} is not a valid asset bundle.", itr.Key));
                        Debug.LogWarning(itr.Key + " load error. :" + _downloadingErrors[itr.Key]);

                        //削除予約
                        removeKey.Add(itr.Key);
                    }
                    RetryAssetLoad(itr.Key);
                }
                else
                {
                    bool isAsyncProces = false;
                    // Names containing /_crypt/ hold a wrapper bundle. Its first asset is read as
                    // a TextAsset, its bytes are passed through the three Plugin calls, and the
                    // result is later loaded as a bundle from memory.
                    if (itr.Key.Contains("/_crypt/") == true)
                    {
                        isAsyncProces = true;
                        //復号化
                        AssetBundle bundle = assetBundle;
                        string[] assetNames = bundle.GetAllAssetNames();
                        TextAsset base64EncodedAssetText = bundle.LoadAsset<TextAsset>(assetNames[0]);
                        byte[] rawAssetData = base64EncodedAssetText.bytes;
                        Game.Utility.Plugin.Zz7Nwme4QYvfrSGtVv2dh7kMD9hgdABz(rawAssetData.Length);
                        byte[] CryptAssetBundle = Game.Utility.Plugin.mDcXpk2iPfCSFZdTJBrwPesLJp72Uauz(rawAssetData);
                        Game.Utility.Plugin.eWVfGFGhB46X6avLhbSZeCBp4DXuLwrE();
                        //ロード終了前にアンロード(メモリのアドレスが削除されて使えなくなる)
                        //アンロードしないと新しいアセット入らない。
                        //(前回内部状態のクリアをしないのは、その他のロード途中のアセットロード要請を
                        //　を安定処理出来る様にしたいから。
                        //　ロード順番を意識しなくていい様にしたいので。)
                        bundle.Unload(false);
                        // StartCoroutine runs the coroutine up to its first yield at once, so the
                        // name enters _loadingAsyncProcess before its WWW entry is removed below,
                        // and GetLoadedAssetBundle keeps reporting it as pending.
                        StartCoroutine(AssetBundleCreateAsync(itr.Key, CryptAssetBundle));
                    }
                    else
                    {
                        //assetbundle取得してキャッシュ登録
                        isAsyncProces = false;
                        // A plain bundle goes into the cache directly.
                        _loadedAssetBundles.Add(itr.Key, new LoadedAssetBundle(download.assetBundle));
                    }

                    // For /_crypt/ bundles the pending count is merged by AssetBundleCreateAsync
                    // once the cache entry exists.
                    if (isAsyncProces == false)
                    {
                        //ここで、参照数カウントアップ
                        int referencedCount = 0;
                        if (_downloadingRefCount.TryGetValue(itr.Key, out referencedCount) == true)
                        {
                            // Extra requests made during the download are added now; e.g. a
                            // pending count of 2 raises the entry's count by 2.
                            _loadedAssetBundles[itr.Key]._referencedCount += referencedCount;
                            _downloadingRefCount.Remove(itr.Key);
                        }

                        LoadedAssetBundle loadedBundle = null;
                        _loadedAssetBundles.TryGetValue(itr.Key, out loadedBundle);
                        if (LoadLogSwitch && loadedBundle != null)
                        {
                            Debug.Log(itr.Key + " load complete at " + Time.frameCount + ".");
                        }
                    }

                    //削除予約
                    removeKey.Add(itr.Key);
                }
            }

            // 巡回が終わったらここでまとめて消す
            foreach (string key in removeKey)
            {
                WWW download = _downloadingWWWs[key];
                _downloadingWWWs.Remove(key);
                download.Dispose();
            }

            // Update all in progress operations
            for (int i = 0; i < _inProgressOperations.Count; )
            {
                // An operation returning false is finished and removed. The index only advances
                // past kept entries, so no entry is skipped after a removal.
                if (!_inProgressOperations[i].FixedUpdate())
                {
                    _inProgressOperations.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Loads the bytes produced by the Plugin calls as a bundle. It then caches the bundle if
        /// the name is not cached yet, clears its pending mark and merges the pending request
        /// count, the same finishing steps FixedUpdate does for plain bundles.
        /// </summary>
        public IEnumerator AssetBundleCreateAsync(string AssetBundleName, byte[] data)
        {
            var bundleConfigAsyncRequest = AssetBundle.LoadFromMemoryAsync(data);
            // Marked before the first yield, so the name counts as pending from the moment the
            // coroutine starts.
            if (!_loadingAsyncProcess.Contains(AssetBundleName))
                _loadingAsyncProcess.Add(AssetBundleName);
            yield return bundleConfigAsyncRequest;
            var bundle = bundleConfigAsyncRequest.assetBundle;

            // The guard keeps Add from throwing if the name was cached meanwhile.
            if (!_loadedAssetBundles.ContainsKey(AssetBundleName))
                _loadedAssetBundles.Add(AssetBundleName, new LoadedAssetBundle(bundle));
            if (_loadingAsyncProcess.Contains(AssetBundleName))
                _loadingAsyncProcess.Remove(AssetBundleName);

            //ここで、参照数カウントアップ
            int referencedCount = 0;
            if (_downloadingRefCount.TryGetValue(AssetBundleName, out referencedCount) == true)
            {
                _loadedAssetBundles[AssetBundleName]._referencedCount += referencedCount;
                _downloadingRefCount.Remove(AssetBundleName);
            }

            
            LoadedAssetBundle loadedBundle = null;
            _loadedAssetBundles.TryGetValue(AssetBundleName, out loadedBundle);
            if (LoadLogSwitch && loadedBundle != null)
            {
                Debug.Log(AssetBundleName + " load complete at " + Time.frameCount + ".");
            }

        }

        /// <summary>
        /// Counts failures per name and starts a new AssetLoader only for the first and second
        /// failure. The first failure records 1 and the second raises it to 2; the third raises it
        /// to 3, which stops retries.
        /// </summary>
        private void RetryAssetLoad(string assetBundleName)
        {
            bool retry = true;
            //リトライカウントをあげる
            if (_downloadRetryCount.ContainsKey(assetBundleName) == false)
            {
                _downloadRetryCount.Add(assetBundleName, 1);
            }
            else
            {
                //リトライオンーバして新しいリトライインスタンスを流さない
                int count;
                if (_downloadRetryCount.TryGetValue(assetBundleName, out count) == true)
                {
                    _downloadRetryCount[assetBundleName] = ++count;
                    if (count >= 3)
                    {
                        retry = false;
                    }
                }
                else
                {
                    retry = false;
                }
            }

            if (retry == true)
            {
                GameObject loader = new GameObject("assetLoader(Retry)");
                AssetLoader assetLoader = loader.AddComponent<AssetLoader>();
                assetLoader.SetParameter(assetBundleName);
            }
        }
    }
}
