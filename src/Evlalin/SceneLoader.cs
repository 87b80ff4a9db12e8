/*
 * Loads a scene from an asset bundle and then removes itself. SetParameter records the scene name
 * and its bundle path. Start then initializes, loads the level and unloads the bundle in that
 * order, and finally destroys its own object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Evlalin
{
	public class SceneLoader : AssetBundleBaseLoader
	{


		bool _loadLevelAdditive = false;
		string _sceneAssetBundle = string.Empty;
		string _sceneName = string.Empty;

		public SceneLoader()
		{
		}

		public void SetParameter(string sceneName, bool isAdditive = false)
		{
			_sceneName = sceneName;
			// Scene "Title" maps to bundle "assets/scene/title".
			_sceneAssetBundle = "assets/scene/" + _sceneName.ToLower();
			_loadLevelAdditive = isAdditive;
		}

		IEnumerator Start()
		{
			yield return StartCoroutine( Initialize() );
			yield return StartCoroutine( LoadLevel( _sceneAssetBundle, _sceneName, _loadLevelAdditive) );
			AssetBundleManager.UnloadAssetBundle( _sceneAssetBundle, false );
			GameObject.Destroy(gameObject);
		}
	}
}
