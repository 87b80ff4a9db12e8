using UnityEngine;
using UnityEngine.SceneManagement;

namespace Evlalin
{
	/// <summary>
	/// Loads a scene once its asset bundle is loaded. Done when the scene has loaded, or when the
	/// bundle failed to load (the error is logged and no scene is loaded).
	/// </summary>
	public class AssetBundleLoadLevelOperation : AssetBundleLoadOperation
	{
		protected string _assetBundleName;
		protected string _levelName;
		protected bool _isAdditive;
		protected string _downloadingError;
		protected AsyncOperation _request;

		public AssetBundleLoadLevelOperation(string assetBundleName, string levelName, bool isAdditive)
		{
			_assetBundleName = assetBundleName;
			_levelName = levelName;
			_isAdditive = isAdditive;
		}

		// Returns true if more Update calls are required.
		public override bool FixedUpdate()
		{
			if (_request != null)
				return false;

			LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(_assetBundleName, out _downloadingError);
			if (bundle != null)
			{
				_request = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(_levelName, _isAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
				return false;
			}
			return true;
		}

		public override bool IsDone()
		{
			if (_request == null && _downloadingError != null)
			{
				Debug.LogWarning(_downloadingError);
				return true;
			}

			return _request != null && _request.isDone;
		}

		public override string GetAssetBundleName()
		{
			return _assetBundleName;
		}
	}
}
