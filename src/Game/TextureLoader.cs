/*
 * Loads UIAtlas prefabs from asset bundles and caches them per table ID in a singleton component;
 * a subclass supplies each ID's path through GetFilePath. Every requested ID gets one TextureLoad
 * entry in _loads, which the synchronous, asynchronous and callback getters all share. The async
 * coroutine fills the entry and calls its callbacks. A separate queue feeds requests into
 * GetTexture, up to _delayLoadingMax at a time, through one long-running coroutine. Clear drops
 * finished entries and marks loading ones for cancellation; their coroutines remove them when they
 * finish.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Evlalin;
using Debug = Evlalin.Debug;

namespace Game
{
	// UIAtlasテクスチャのロード用クラス.
	public class TextureLoader<T> : SingletonMonoBehaviour<T> where T : TextureLoader<T>
	{
		/// <summary>
		/// atlas is null when the path is empty or loading failed.
		/// </summary>
		public delegate void LoadTextureEndCallback (UIAtlas atlas, uint tableID);

		/// <summary>
		/// _isEnd becomes true once a load finishes, whether or not it succeeded, so a finished
		/// entry can still have a null atlas.
		/// </summary>
		protected class TextureLoad
		{
			public bool _isEnd;

			public UIAtlas _atlas;

			public LoadTextureEndCallback _callback;

			/// <summary>
			/// When true, the bundle is unloaded right after the atlas is taken from it, and
			/// UnLoadAssetBundle refuses to unload it again.
			/// </summary>
			public bool _isAssetAutoUnLoad;

			/// <summary>
			/// ClearCore sets this on unfinished entries. When the load ends, the coroutine removes
			/// the entry instead of calling back. GetTexture clears the flag and drops the old
			/// callbacks.
			/// </summary>
			public bool _isResesrveCancel;

			public TextureLoad()
			{
				_isEnd = false;
				_atlas = null;
				_callback = null;
				_isAssetAutoUnLoad = false;
				_isResesrveCancel = false;
			}
		}

		/// <summary>
		/// A queued request that has not yet been passed to GetTexture.
		/// </summary>
		protected class DelayTextureLoad
		{
			public uint _tableID;
			
			public LoadTextureEndCallback _callback;
			
			public bool _isAssetAutoUnLoad;
			
			public DelayTextureLoad()
			{
				_tableID = Defines.InvalidID;
				_callback = null;
				_isAssetAutoUnLoad = false;
			}
		}

		/// <summary>
		/// Ensures only one queue coroutine is started.
		/// </summary>
		protected bool _bootedDelayLoadCoroutine = false;
		protected const int defaultDelayLoadingMax = 1;

		protected Dictionary<uint, TextureLoad> _loads = new Dictionary<uint, TextureLoad>(); 
		protected List<DelayTextureLoad> _delayLoads = new List<DelayTextureLoad>();
		/// <summary>
		/// Holds requests passed to GetTexture whose callback has not fired yet. Its count against
		/// _delayLoadingMax limits concurrent loads.
		/// </summary>
		protected List<DelayTextureLoad> _delayLoading = new List<DelayTextureLoad>();
		protected int _delayLoadingMax = defaultDelayLoadingMax;

		/// <summary>
		/// Reuses a scene instance if one exists, otherwise creates a GameObject named after T. The
		/// object is kept across scene loads only if the subclass says so.
		/// </summary>
		new public static T Instance
		{
			get
			{
				if(_instance == null) {
					_instance = FindObjectOfType(typeof(T)) as T;

					if(_instance == null) {
						GameObject obj = new GameObject();
						obj.name = typeof(T).ToString();
						_instance = obj.AddComponent<T>();

						//シーンが切り替わっても削除しない設定にするのも可能.
						if(_instance.IsDontDestroy()) {
							DontDestroyOnLoad(obj);
						}
					}
				}
				return _instance;
			}
		}

		protected virtual bool IsDontDestroy()
		{
			return false;
		}

		/// <summary>
		/// The default empty path means there is no file, so every loader yields a null atlas.
		/// </summary>
		protected virtual string GetFilePath(uint tableID)
		{
			return string.Empty;
		}

		protected virtual string GetAssetBundleFilePath(uint tableID)
		{
			// Example: "UI/Atlas" becomes "Assets/Resources/UI/Atlas", and the prefab path appends
			// ".prefab". Bundle lookups use the lower-cased form.
			string filePath = GetFilePath(tableID);
			if (string.IsNullOrEmpty(filePath)) {
				return string.Empty;
			}
			return "Assets/Resources/" + filePath;
		}

		protected virtual string GetPrefabFilePath(uint tableID)
		{
			string filePath =  GetAssetBundleFilePath(tableID);
			if (string.IsNullOrEmpty(filePath)) {
				return string.Empty;
			}
			return filePath + ".prefab";
		}

		/// <summary>
		/// Empties both queues and restores the default limit. Finished entries are removed, but
		/// loading ones stay until their coroutine ends, so IsCleared can report false for a while.
		/// </summary>
		protected void ClearCore()
		{
			// Reserve.
			List<uint> removeIDs = new List<uint>();

			_delayLoading.Clear();
			_delayLoads.Clear();
			_delayLoadingMax = defaultDelayLoadingMax;

			foreach(KeyValuePair<uint, TextureLoad> item in _loads) {
				uint key = item.Key;
				TextureLoad value = item.Value;
				if (value._isEnd) {
					value._atlas = null;
					removeIDs.Add(key);
				}
				else {
					value._isResesrveCancel = true;
				}
			}
			// Remove.
			foreach(uint removeID in removeIDs) {
				_loads.Remove(removeID);
			}
		}

		protected bool IsClearedCore()
		{
			if (_delayLoads.Count > 0) {
				return false;
			}

			if (_delayLoading.Count > 0) {
				return false;
			}

			if (_loads.Count > 0) {
				return false;
			}

			return true;
		}

		public static void Clear()
		{
			Instance.ClearCore();
		}

		public static bool IsCleared()
		{
			return Instance.IsClearedCore();
		}

		// Load Only.
		public static void LoadAsyncTexture(uint tableID, bool isAssetAutoUnLoad = true)
		{
			// Does nothing if the ID already has an entry, even a finished null one. The entry is
			// added before the coroutine starts, so a second call cannot start a second load.
			T instance = Instance;
			if(instance._loads.ContainsKey(tableID)) {
				return;
			}

			TextureLoad temp = new TextureLoad();
			temp._isAssetAutoUnLoad = isAssetAutoUnLoad;
			instance._loads.Add(tableID, temp);

			instance.StartCoroutine(instance.LoadAsyncTexture(tableID, instance._loads[tableID]));
		}

		// Loaded ? Get : Load.
		public static UIAtlas LoadSyncTexture(uint tableID, bool isAssetAutoUnLoad = true)
		{
			// An existing entry with a null atlas, even one still loading asynchronously, is
			// reloaded synchronously and marked finished. This path only finds bundles that are
			// already loaded and never starts loading one.
			T instance = Instance;
			TextureLoad value;
			string filePath = instance.GetFilePath(tableID);
			if(instance._loads.TryGetValue(tableID, out value)) {
				if (value._atlas == null) {
					value = instance._loads[tableID];
					value._isAssetAutoUnLoad = isAssetAutoUnLoad;
					value._atlas = instance.LoadSyncTexture(tableID, value);
					value._isEnd = true;
					instance._loads[tableID] = value;
					if(instance._loads[tableID]._atlas == null) {
						Debug.LogWarning("Not Find " + filePath);
					}
				}
				return instance._loads[tableID]._atlas;
			}

			// The entry is recorded even on failure, so later lookups return null without
			// reloading.
			value = new TextureLoad();
			if (!string.IsNullOrEmpty(filePath)) {
				value._isAssetAutoUnLoad = isAssetAutoUnLoad;
				value._atlas = instance.LoadSyncTexture(tableID, value);
				value._isEnd = true;
				if (value._atlas == null) {
					Debug.LogWarning("Not Find " + filePath);
				}
			}
			else {
				value._atlas = null;
				value._isEnd = true;
			}
			instance._loads.Add(tableID, value);

			return instance._loads[tableID]._atlas;
		}

		// Get Loaded Texture.
		// Unloaded ? Return null.
		public static UIAtlas GetLoadedTexture(uint tableID)
		{
			// Returns null both for an ID never requested and for one still loading.
			T instance = Instance;
			if(instance._loads.ContainsKey(tableID)) {
				TextureLoad value = instance._loads[tableID];
				if (value._isEnd) {
					return value._atlas;
				}
			}

			return null;
		}

		// Loaded ? Get : Load.
		public static UIAtlas GetTexture(uint tableID, LoadTextureEndCallback loadTextureEndCallback, bool isAssetAutoUnLoad = true)
		{
			// Returns the atlas at once if the entry is finished. Otherwise it returns null and
			// the callback fires when loading ends. For an entry Clear marked for cancellation,
			// earlier callbacks are discarded so only this caller is notified.
			T instance = Instance;
			if(instance._loads.ContainsKey(tableID)) {
				TextureLoad value = instance._loads[tableID];
				if (value._isEnd) {
					return value._atlas;
				}
				else {
					// Wait-Loadding.
					if (value._isResesrveCancel) {
						value._isResesrveCancel = false;
						value._callback = null;
					}
					value._callback += loadTextureEndCallback;
					instance._loads[tableID] = value;
					return null;
				}
			}

			TextureLoad temp = new TextureLoad();
			temp._callback += loadTextureEndCallback;
			temp._isAssetAutoUnLoad = isAssetAutoUnLoad;
			instance._loads.Add(tableID, temp);

			instance.StartCoroutine(instance.LoadAsyncTexture(tableID, instance._loads[tableID]));

			return null;
		}

		// UnLoad & Remove.
		public static bool UnLoadAssetBundle(uint tableID, bool forceFlag = false)
		{
			// Returns true only when it calls unload. That happens for a finished entry that was
			// not auto-unloaded, or for an unknown ID with a non-empty path. A loading entry
			// returns false.
			T instance = Instance;

			string filePath = instance.GetAssetBundleFilePath(tableID);

			if(instance._loads.ContainsKey(tableID)) {
				if(instance._loads[tableID]._isEnd != false && instance._loads[tableID]._isAssetAutoUnLoad == false) {
					AssetBundleManager.UnloadAssetBundle(filePath.ToLower(), forceFlag);
					return true;
				}
				else {
					return false;
				}
			}
			else {
				if(string.IsNullOrEmpty(filePath)) {
					return false;
				}
				AssetBundleManager.UnloadAssetBundle(filePath.ToLower(), forceFlag);
				return true;
			}
		}

		private IEnumerator LoadAsyncTexture(uint tableID, TextureLoad load)
		{
			// Waits one fixed update before starting.
			yield return new WaitForFixedUpdate();

			string filePath = GetAssetBundleFilePath(tableID);
			if (!string.IsNullOrEmpty(filePath)) {
				string error = null;
				AssetBundleManager.StartLoadingAssetBundle(filePath);
				yield return new WaitForFixedUpdate();

				LoadedAssetBundle bundle = null;
				// Polls until the bundle appears; on an error the entry finishes with a null
				// atlas and the coroutine exits.
				while ((bundle = AssetBundleManager.GetLoadedAssetBundle(filePath.ToLower(), out error)) == null) {
					if(error != null) {
						Debug.Log("LoadAsyncTexture Error:" + filePath + " : " + error);
						load._atlas = null;
						load._isEnd = true;
						if (load._isResesrveCancel) {
							_loads.Remove(tableID);
						}
						else if (load._callback != null) {
							load._callback(null, tableID);
						}
						yield break;
					}
					yield return new WaitForFixedUpdate();
				}

				AssetBundleRequest request = bundle.LoadAssetAsync<GameObject>(GetPrefabFilePath(tableID));
				while (!request.isDone) {
					yield return new WaitForFixedUpdate();
				}
				{
					// TextureLoad is a class, so tmaLoad refers to the same entry stored in
					// _loads.
					TextureLoad tmaLoad = load;
					GameObject obj = request.asset as GameObject;
					tmaLoad._atlas = obj.GetComponent<UIAtlas>();
					tmaLoad._isEnd = true;
					load = tmaLoad;
				}

				if (load._isAssetAutoUnLoad) {
					AssetBundleManager.UnloadAssetBundle(filePath.ToLower(), false);
				}
			} else {
				{
					TextureLoad tmaLoad = load;
					tmaLoad._atlas = null;
					tmaLoad._isEnd = true;
					load = tmaLoad;
				}
			}

			// A cancelled entry drops its atlas and leaves the cache without any callback.
			// Otherwise callbacks get the atlas, which is null for an empty path.
			if (load._isResesrveCancel) {
				load._atlas = null;
				_loads.Remove(tableID);
			}
			else if (load._callback != null) {
				load._callback(load._atlas, tableID);
			}
		}

		private UIAtlas LoadSyncTexture(uint tableID, TextureLoad load)
		{
			string filePath = GetAssetBundleFilePath(tableID);
			if (!string.IsNullOrEmpty(filePath)) {
				string error = null;
				LoadedAssetBundle bundle;
				if ((bundle = AssetBundleManager.GetLoadedAssetBundle(filePath.ToLower(), out error)) != null) {
					GameObject obj = bundle.LoadAsset<GameObject>(filePath + ".prefab");
					UIAtlas atlas = obj.GetComponent<UIAtlas>();
					if (load._isAssetAutoUnLoad) {
						AssetBundleManager.UnloadAssetBundle(filePath.ToLower(), false);
					}
					return atlas;
				}
				else {
					return null;
				}
			} else {
				return null;
			}
		}

		/// <summary>
		/// Linear search that returns -1 when the ID is not queued.
		/// </summary>
		private int GetDelayLoadsIndex(uint tableID)
		{
			for (int i=0; i<_delayLoads.Count; ++i) {
				if (_delayLoads[i]._tableID == tableID) {
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Values below 1 are clamped to 1.
		/// </summary>
		public static void SetDelayLoadingMax(int num)
		{
			T instance = Instance;
			Debug.Assert(num >= defaultDelayLoadingMax);
			instance._delayLoadingMax = Mathf.Max(defaultDelayLoadingMax, num);
		}

		/// <summary>
		/// Ignores any ID already in _loads, and its callback is not attached. Duplicate queued
		/// requests merge their callbacks but keep the first request's auto-unload setting.
		/// </summary>
		public static void DelayLoadAsyncTexture(uint tableID, bool isAssetAutoUnLoad = true, LoadTextureEndCallback loadTextureEndCallback = null)
		{
			T instance = Instance;
			if(instance._loads.ContainsKey(tableID)) {
				return;
			}
			
			int index = instance.GetDelayLoadsIndex(tableID);
			if(index >= 0) {
				DelayTextureLoad temp = instance._delayLoads[index];
				if (loadTextureEndCallback != null) {
					temp._callback += loadTextureEndCallback;
				}
				instance._delayLoads[index] = temp;
			}
			else {
				DelayTextureLoad temp = new DelayTextureLoad();
				temp._tableID = tableID;
				temp._isAssetAutoUnLoad = isAssetAutoUnLoad;
				if (loadTextureEndCallback != null) {
					temp._callback += loadTextureEndCallback;
				}

				instance._delayLoads.Add(temp);

				if (instance._bootedDelayLoadCoroutine == false) {
					instance._bootedDelayLoadCoroutine = true;
					instance.StartCoroutine(instance.DelayLoadAsyncTexture());
				}
			}
		}

		/// <summary>
		/// Forwards the result to the first in-flight request with this ID and removes it, freeing
		/// a slot for the queue.
		/// </summary>
		void DelayLoadTextureEndCallback(UIAtlas atlas, uint tableID)
		{
			for (int i=0; i<_delayLoading.Count; ++i) {
				DelayTextureLoad load = _delayLoading[i];
				if (load._tableID == tableID) {
					if (load._callback != null) {
						load._callback(atlas, tableID);
					}
					_delayLoading.Remove(load);
					break;
					
				}
			}
			
		}

		/// <summary>
		/// On each fixed update, moves requests from the front of the queue into _delayLoading
		/// until the limit is reached, starting each through GetTexture.
		/// </summary>
		IEnumerator DelayLoadAsyncTexture()
		{
			yield return null;
			while (_bootedDelayLoadCoroutine) {
				// Wait.
				while (_delayLoads.Count == 0 && _delayLoading.Count == 0) {
					if (_bootedDelayLoadCoroutine) {
						yield return new WaitForFixedUpdate();
					}
					else {
						yield break;
					}
				}
				while (_delayLoading.Count < _delayLoadingMax) {
					if (_delayLoads.Count == 0) {
						break;
					}
					DelayTextureLoad load = _delayLoads[0];
					_delayLoads.Remove(load);
					_delayLoading.Add(load);

					UIAtlas atlas = GetTexture(load._tableID, DelayLoadTextureEndCallback, load._isAssetAutoUnLoad);
					// GetTexture always leaves an entry. If it is already finished, no callback
					// will come later, so the request is completed here to free its slot.
					if (atlas != null || _loads[load._tableID]._isEnd) {
						DelayLoadTextureEndCallback(atlas, load._tableID);
					}
				}
				yield return new WaitForFixedUpdate();
			}
		}

		// Loaded ? Get : (Load or Wait).
		public static UIAtlas GetTextureDelay(uint tableID, LoadTextureEndCallback loadTextureEndCallback, bool isAssetAutoUnLoad = true)
		{
			// Works like GetTexture, but an unknown ID joins the delay queue instead of loading at
			// once. A loading entry's cancel flag is left as it is.
			T instance = Instance;
			if(instance._loads.ContainsKey(tableID)) {
				if (instance._loads[tableID]._isEnd) {
					return instance._loads[tableID]._atlas;
				}
				else {
					// Wait.
					TextureLoad value = instance._loads[tableID];
					value._callback += loadTextureEndCallback;
					instance._loads[tableID] = value;
					return null;
				}
			}
			else {
				// Wait.
				DelayLoadAsyncTexture(tableID, isAssetAutoUnLoad, loadTextureEndCallback);
			}

			return null;
		}
	}
}
