/*
 * Loads assets from asset bundles that AssetBundleManager already holds, and writes the list of
 * loaded bundles to the log. Neither Load overload loads a bundle itself. Each one looks the
 * bundle up and logs and returns null when no bundle comes back. Otherwise it asks the bundle for
 * the asset under an Assets/Resources/ path.
 */
using Evlalin;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Utility
{
	/// <summary>
	/// Assetユーティリティ
	/// </summary>
	public class Asset
	{
		/// <summary>
		/// AssetBundleからAssetの読み込み
		/// </summary>
		/// <param name="assetName">Asset名</param>
		/// <param name="extension">Assetの拡張子</param>
		/// <param name="error">エラー(nullだったら正常)</param>
		public static T Load<T>(string assetName, string extension, out string error)
							where T : UnityEngine.Object
		{
			// The bundle path is the lowercased asset name under assets/resources/, while the
			// asset path keeps the caller's case. For "UI/Icon" with ".png", the bundle is
			// assets/resources/ui/icon and the asset is Assets/Resources/UI/Icon.png.
			string assetBundlePath = "assets/resources/" + assetName.ToLower();

			assetName = "Assets/Resources/" + assetName + extension;
			LoadedAssetBundle loadAssetBundle = AssetBundleManager.GetLoadedAssetBundle(assetBundlePath, out error);

			// A non-null error is only logged; the load still goes ahead if a bundle came back.
			if(error != null)
			{
				Evlalin.Debug.LogError("AssetBundle isn't load complete.");
			}

			//読み込んだAssetBundleがnullの場合
			if(loadAssetBundle == null)
			{
				Evlalin.Debug.LogError("Bundle error:" + assetBundlePath + " : " + error);
				return null;
			}

			return loadAssetBundle.LoadAsset<T>( assetName );
		}


		/// <summary>
		/// AssetBundleからAssetの読み込み
		/// </summary>
		/// <param name="assetBundleName">AssetBundle名</param>
		/// <param name="assetName">Asset名</param>
		/// <param name="extension">Assetの拡張子</param>
		/// <param name="error">エラー(nullだったら正常)</param>
		public static T Load<T>(string assetBundleName, string assetName, string extension, out string error)
							where T : UnityEngine.Object
		{
			// Here the bundle name is passed in separately and is only lowercased, with no prefix
			// added.
			string assetBundlePath = assetBundleName.ToLower();

			assetName = "Assets/Resources/" + assetName + extension;
			LoadedAssetBundle loadAssetBundle = AssetBundleManager.GetLoadedAssetBundle(assetBundlePath, out error);

			if(error != null)
			{
				Evlalin.Debug.LogError("AssetBundle isn't load complete.");
			}

			//読み込んだAssetBundleがnullの場合
			if(loadAssetBundle == null)
			{
				Evlalin.Debug.LogError("Bundle error:" + assetBundleName + " : " + error);
				return null;
			}

			return loadAssetBundle.LoadAsset<T>( assetName );
		}

		/// <summary>
		/// ゲーム中にdllに読み込まれているすべてのアセットバンドルを表示
		/// </summary>
		public static void ShowLoadingAssetBundleAll()
		{
			List<string> loadedAssetBundleNameList = AssetBundleManager.GetAllListLoadedAssetBundle();

			Evlalin.Debug.Log("Loaded AssetBundles Showing...");
			foreach(string name in loadedAssetBundleNameList){
				Evlalin.Debug.Log(name);
			}
			Evlalin.Debug.Log("AssetBundle List over.");
		}

		/// <summary>
		/// ゲーム中にdllに読み込まれているすべてのアセットバンドルを表示(参照数込み)
		/// </summary>
		public static void ShowLoadingAssetBundleAllDetaile()
		{
			var loadedAssetBundles = AssetBundleManager.GetAllListLoadedAssetBundleDetaile();

			string _logText = string.Empty;

			_logText += "Loaded AssetBundles Showing...\n";

			string log;
			// Builds one string so the whole list appears as a single log entry, with one "name :
			// reference count" line per bundle.
			foreach(var ld in loadedAssetBundles){	//自分が管理してるアセットバンドル一覧

				log = string.Format("{0} : {1}\n", ld.Key, ld.Value._referencedCount);

				_logText += log;

			}

			_logText += "AssetBundle List over.";

			Evlalin.Debug.Log( _logText );
		}
	}
}
