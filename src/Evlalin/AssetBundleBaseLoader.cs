using UnityEngine;
using System.Collections;

namespace Evlalin
{
	/// <summary>
	/// Base of the one-shot loaders (SceneLoader, AssetLoader): a component that drives the asset
	/// bundle manager from its own coroutines.
	/// </summary>
	public class AssetBundleBaseLoader : MonoBehaviour
	{
		// シーンのロードが終わったか
		private bool _isLoadEnd = false;

		/// <summary>
		/// Starts the manager if it is not running yet and waits until its manifest is loaded,
		/// also when another caller started it.
		/// </summary>
		protected IEnumerator Initialize()
		{
			AssetBundleLoadManifestOperation request = AssetBundleManager.Initialize();
			if (request != null)
			{
				yield return StartCoroutine(request);
			}
			while (AssetBundleManager.IsInitialized() == false)
			{
				yield return null;
			}
		}

		/// <summary>
		/// Loads the scene levelName out of its bundle and waits until it is in place.
		/// </summary>
		protected IEnumerator LoadLevel(string assetBundleName, string levelName, bool isAdditive)
		{
			_isLoadEnd = false;
			AssetBundleLoadOperation request = AssetBundleManager.LoadLevelAsync(assetBundleName, levelName, isAdditive);
			if (request != null)
			{
				yield return StartCoroutine(request);
			}
			_isLoadEnd = true;
		}

		/// <summary>
		/// Starts loading a bundle; the manager keeps it once it is there.
		/// </summary>
		protected void LoadAssetBundle(string assetBundleName)
		{
			AssetBundleManager.LoadAssetBundleUnit(assetBundleName);
		}

		public bool IsLoadEnd()
		{
			return _isLoadEnd;
		}
	}
}
