/*
 * Pairs a Unity AssetBundle with a reference count and forwards synchronous and asynchronous asset
 * loads to it.
 */
using UnityEngine;

namespace Evlalin
{
    public class LoadedAssetBundle
    {
        public AssetBundle _assetBundle;
        public int _referencedCount;

        public LoadedAssetBundle(AssetBundle assetBundle)
        {
            _assetBundle = assetBundle;
            // The count starts at 1 on construction, not at 0.
            _referencedCount = 1;
        }

        public AssetBundle GetAssetBundle()
        {
            return _assetBundle;
        }

        public T LoadAsset<T>(string assetName) where T : UnityEngine.Object
        {
            return _assetBundle.LoadAsset<T>(assetName);
        }
        public AssetBundleRequest LoadAssetAsync<T>(string assetName) where T : UnityEngine.Object
        {
            return _assetBundle.LoadAssetAsync<T>(assetName);
        }
    }
}
