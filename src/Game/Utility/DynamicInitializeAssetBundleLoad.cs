/*
 * Tracks, in static state, whether the restaurant asset bundles have been requested: a background
 * and a fence atlas chosen from the saved restaurant rank, plus a fixed voice bundle.
 * LoadAssetBundles starts all three loads once. IsLoadAssetBundlesRestaurant is then polled until
 * every one reports complete, logging any error it gets. UnloadAssetBundlesRestaurant releases the
 * bundles that have finished loading and clears the flag. ResetLoadAssetBundlesRestaurant clears
 * the flag without unloading anything.
 */
using System;

namespace Game.Utility
{
    internal static class DynamicInitializeAssetBundleLoad
    {
        /// <summary>
        /// True from the start of loading until unload or reset, and it guards against starting the
        /// loads twice.
        /// </summary>
        private static bool bLoadRestaurant = false;
        private static string pathBg = string.Empty;
        private static string pathFence = string.Empty;
        //王冠素材用
        private static string pathVoice = "assets/resources/sound/voice";
        /// <summary>
        /// レストラン背景素材のアセットバンドル読み込み
        /// </summary>
        public static void LoadAssetBundles()
        {
            if (!bLoadRestaurant)
            {
                // The names are fixed when loading starts, so a later unload uses the same bundles
                // even if the rank changes in the meantime.
                pathBg = GetRestaurantAssetBundlesName(0);
                pathFence = GetRestaurantAssetBundlesName(1);
                // 背景素材のロードをスタート
                Evlalin.AssetBundleManager.StartLoadingAssetBundle(pathBg);
                Evlalin.AssetBundleManager.StartLoadingAssetBundle(pathFence);

                //王冠追加用
                Evlalin.AssetBundleManager.StartLoadingAssetBundle(pathVoice);
                bLoadRestaurant = true;
            }
        }
        /// <summary>
        /// レストラン背景素材のアセットバンドル破棄
        /// </summary>
        public static void UnloadAssetBundlesRestaurant()
        {
            if (bLoadRestaurant)
            {
                string error;
                // A bundle is unloaded only if it reports complete; one still loading, or one that
                // failed, is skipped.
                if (Evlalin.AssetBundleManager.IsLoadCompleteAssetBundle(pathBg, out error))
                {
                    Evlalin.AssetBundleManager.UnloadAssetBundle(pathBg, false);
                }
                if (Evlalin.AssetBundleManager.IsLoadCompleteAssetBundle(pathFence, out error))
                {
                    Evlalin.AssetBundleManager.UnloadAssetBundle(pathFence, false);
                }
                if (Evlalin.AssetBundleManager.IsLoadCompleteAssetBundle(pathVoice, out error))
                {
                    Evlalin.AssetBundleManager.UnloadAssetBundle(pathVoice, false);
                }
                // The flag is cleared even when some bundles were skipped, so they are not retried
                // here.
                bLoadRestaurant = false;
            }
        }
        /// <summary>
        /// レストラン背景素材のアセットバンドル読み込みが完了したか
        /// </summary>
        /// <returns>true:読み込み完了、false:未完了</returns>
        public static bool IsLoadAssetBundlesRestaurant()
        {
            if (bLoadRestaurant)
            {
                string error;
                bool bgLoaded = Evlalin.AssetBundleManager.IsLoadCompleteAssetBundle(pathBg, out error);
                // The same error variable is reused for each bundle, so each check logs only its
                // own bundle's error.
                if (error != null)
                {
                    Evlalin.Debug.Log("RestaurantBgLoadError:" + error);
                }
                bool fenceLoaded = Evlalin.AssetBundleManager.IsLoadCompleteAssetBundle(pathFence, out error);
                if (error != null)
                {
                    Evlalin.Debug.Log("RestaurantBgFenceLoadError:" + error);
                }
                //王冠用追加
                bool voiceLoaded = Evlalin.AssetBundleManager.IsLoadCompleteAssetBundle(pathVoice, out error);
                if (error != null)
                {
                    Evlalin.Debug.Log("VoiceLoadError:" + error);
                }
                // All three bundles must be complete; any single one still pending keeps this
                // false.
                return bgLoaded && fenceLoaded && voiceLoaded;
            }
            // Before LoadAssetBundles runs, this reports not loaded instead of querying the
            // manager.
            return false;
        }

        public static void ResetLoadAssetBundlesRestaurant()
        {
            // Only the flag is cleared; the next LoadAssetBundles recomputes the names from the
            // current rank and starts the loads again.
            bLoadRestaurant = false;
        }

        private static string GetRestaurantAssetBundlesName(int partsIDIndex)
        {
            Backup.BackupData.RestaurantInfo restaurantInfo = Backup.BackupData.restaurantInfo;
            // Index 0 selects the background and index 1 the fence, for the rank stored in the
            // backup data.
            uint bgID = Table.RestaurantRankTable.GetRestaurantBGID(restaurantInfo.GetRank(), partsIDIndex);
            return "assets/resources/atlas/restaurantbg/" + Table.ConvertID.ToString(bgID).ToLower() + "atlas";
        }
    }
}
