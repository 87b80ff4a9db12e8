/*
 * Loads one asset bundle by name and then removes itself. The name given to SetParameter is
 * lowercased and passed to the inherited LoadAssetBundle when Start runs, and the GameObject is
 * destroyed after one fixed-update wait.
 */
using UnityEngine;
using System.Collections;

namespace Evlalin
{
	public class AssetLoader
	: AssetBundleBaseLoader
	{
		private string _loadAssetBundle = string.Empty;

		/// <summary>
		/// Must be called before Start runs, or the empty default name is used.
		/// </summary>
		public void SetParameter(string assetBundleName)
		{
			_loadAssetBundle = assetBundleName.ToLower();
		}

		private IEnumerator Start()
		{
			LoadAssetBundle(_loadAssetBundle);
			yield return new WaitForFixedUpdate();

			Destroy(gameObject);
		}
	}
}
