/*
 * Keeps one EffectController per effect prefab under _controllerRootTransform and plays effects by
 * file name at a world position. Initialize or InitializeDiff takes a list of effect resources,
 * keeps one entry per file name, and starts an asset bundle load. When the load finishes,
 * OnAssetLoaded creates controllers for names that lack one and then unloads the bundles recorded
 * by the previous load. _initialized turns true only after that unload completes, and Play finds
 * no controller until the load callback has run. LoadEffectSound is a separate later step: it
 * loads the sound labels named by the loaded prefabs and frees the previously requested set.
 */
using Evlalin;
using System.Collections.Generic;
using UnityEngine;

namespace DungeonPlayScene
{
    public class ActionEffectManager : MonoBehaviour
    {
        /// <summary>
        /// Parent of every controller object; Initialize destroys all of its direct children, so
        /// anything else placed under it is destroyed too.
        /// </summary>
        public Transform _controllerRootTransform;
        /// <summary>
        /// Folder under assets/resources that holds the effect prefabs; used both for the bundle
        /// paths and for the prefab load.
        /// </summary>
        public string _effectPath;

        /// <summary>
        /// Deduplicated resources waiting for the load callback, keyed by effect file name; set to
        /// null once OnAssetLoaded has used it, so a later or repeated callback does nothing.
        /// </summary>
        private Dictionary<string, Action.EffectResourceData> _effectResourceList;
        /// <summary>
        /// Controllers keyed by effect file name; null until the first Initialize or
        /// InitializeDiff, so Play must not run before one of them, while IsPlaying is guarded by
        /// _initialized.
        /// </summary>
        private Dictionary<string, EffectController> _effectControllers;
        /// <summary>
        /// Sound labels requested by the last LoadEffectSound call, kept so the next call can
        /// unload them.
        /// </summary>
        private SoundLoadInfoList _soundLoadInfoList;
        private bool _initialized = false;
        /// <summary>
        /// Bundles of the set now in use; they are unloaded when the next load completes or on
        /// Release.
        /// </summary>
        private AssetBundleUnloadList _unloadList = null;
        /// <summary>
        /// Bundles of the load in progress; OnAssetUnloaded moves this list into _unloadList.
        /// </summary>
        private AssetBundleUnloadList _nextUnloadList = null;

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
        }

        public bool IsInitialized()
        {
            return _initialized;
        }

        /// <summary>
        /// Replaces every effect: all existing controllers are destroyed, and the whole list is
        /// loaded and instantiated again in OnAssetLoaded.
        /// </summary>
        public virtual void Initialize(Action.EffectResourceData[] effectResourceData)
        {
            _initialized = false;
            _effectResourceList = DeduplicationResourceList(effectResourceData);

            if (_effectControllers == null)
            {
                _effectControllers = new Dictionary<string, EffectController>();
            }
            else
            {
                _effectControllers.Clear();

                // Enumerating a Transform visits its direct children, so every controller object
                // created by OnAssetLoaded is destroyed here.
                foreach (Transform transform in _controllerRootTransform)
                {
                    Destroy(transform.gameObject);
                }
            }

            // The new bundle list is held as pending; the current one stays loaded until
            // OnAssetLoaded has finished with the new set.
            _nextUnloadList = StartLoadingAsset();
        }

        /// <summary>
        /// Updates the effect set in place: controllers whose file name is still listed are kept,
        /// the rest are destroyed, and only names without a controller get one after the load.
        /// </summary>
        public virtual void InitializeDiff(Action.EffectResourceData[] effectResourceData)
        {
            _initialized = false;
            _effectResourceList = DeduplicationResourceList(effectResourceData);

            if (_effectControllers == null)
            {
                _effectControllers = new Dictionary<string, EffectController>();
            }

            // 全部削除するという前提で作り始める
            Dictionary<string, EffectController> destroyList = new Dictionary<string, EffectController>(_effectControllers);

            // 差分のみを作る
            foreach (Action.EffectResourceData effect in _effectResourceList.Values)
            {
                string effectFileName = effect.effectFileName;

                EffectController effectController = null;

                // 既にあるエフェクト
                if (_effectControllers.TryGetValue(effectFileName, out effectController))
                {
                    destroyList.Remove(effectFileName);

                    // Max が小さくなることはない。大きくしたときの差分だけ変更
                    if (effect.effectMax > effectController._effectMax)
                    {
                        // For example, a controller created with effectMax 3 receives ChangeMax(5)
                        // for a new entry of 5, but keeps 3 for a new entry of 2.
                        effectController.ChangeMax(effect.effectMax);
                    }
                }
            }

            // 残骸を片付ける
            foreach (string effectFileName in destroyList.Keys)
            {
                // The loop runs over the snapshot's keys, so the dictionary being edited is not
                // the one being enumerated.
                Destroy(_effectControllers[effectFileName].gameObject);

                _effectControllers.Remove(effectFileName);
            }

            // All listed paths are queued again, including kept effects, so the new unload list
            // covers the whole current set; OnAssetLoaded skips names that already have a
            // controller.
            _nextUnloadList = StartLoadingAsset();
        }

        /// <summary>
        /// Unloads the bundles of the current set; after a completed load _nextUnloadList is null,
        /// so this ends with _unloadList null and IsInitialized false.
        /// </summary>
        public void Release()
        {
            StartUnloadingAsset();
        }

        /// <summary>
        /// Logs a warning and returns null when no controller exists for the name, which includes
        /// the time before the load callback has run; otherwise returns whatever
        /// EffectController.Play yields.
        /// </summary>
        public EffectBase Play(string fileName, Vector3 position)
        {
            EffectController effectController = null;
            if (!_effectControllers.TryGetValue(fileName, out effectController))
            {
                Evlalin.Debug.LogWarning("No effect resource: " + fileName);
                return null;
            }

            // Unity objects compare equal to null once destroyed, so a stale entry also yields
            // null.
            if (effectController == null)
            {
                return null;
            }

            EffectBase effectBase = effectController.Play(position, 0.0f);
            return effectBase;
        }

        /// <summary>
        /// Same lookup as the string overload, keyed by the data's effectFileName; its effectMax is
        /// not used here.
        /// </summary>
        public EffectBase Play(Action.EffectResourceData effectResourceData, Vector3 position)
        {
            EffectController effectController = null;
            if (!_effectControllers.TryGetValue(effectResourceData.effectFileName, out effectController))
            {
                Evlalin.Debug.LogWarning("No effect resource: " + effectResourceData.effectFileName);
                return null;
            }

            if (effectController == null)
            {
                return null;
            }

            EffectBase effectBase = effectController.Play(position, 0.0f);
            return effectBase;
        }

        /// <summary>
        /// False until loading has finished; after that, true while any controller reports playing,
        /// and false for an empty set.
        /// </summary>
        public bool IsPlaying()
        {
            if (!IsInitialized())
            {
                return false;
            }

            foreach (EffectController effectController in _effectControllers.Values)
            {
                if (effectController.IsPlaying())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Collapses entries that share an effectFileName, keeping the one with the largest
        /// effectMax and the first one seen on ties; e.g. (a,2), (a,5), (b,1) gives a→5 and b→1.
        /// </summary>
        private Dictionary<string, Action.EffectResourceData> DeduplicationResourceList(Action.EffectResourceData[] effectResourceData)
        {
            Dictionary<string, Action.EffectResourceData> resultDictionary = new Dictionary<string, Action.EffectResourceData>();

            foreach (Action.EffectResourceData data in effectResourceData)
            {
                Action.EffectResourceData temp;
                if (resultDictionary.TryGetValue(data.effectFileName, out temp))
                {
                    if (data.effectMax > temp.effectMax)
                    {
                        resultDictionary[data.effectFileName] = data;
                    }
                }
                else
                {
                    resultDictionary.Add(data.effectFileName, data);
                }
            }

            return resultDictionary;
        }

        /// <summary>
        /// Queues one priority-1 load per deduplicated entry and records the same lowercased path
        /// for later unloading; the returned unload list is not started here.
        /// </summary>
        private AssetBundleUnloadList StartLoadingAsset()
        {
            AssetBundleUnloadList unloadList = AssetBundleUnloadList.MakeAssetBundleUnloadListComponent();

            AssetBundleLoadList loadList = AssetBundleLoadList.MakeAssetBundleLoadListComponent();
            foreach (var pair in _effectResourceList)
            {
                Action.EffectResourceData effectResourceData = pair.Value;
                string effectFileName = effectResourceData.effectFileName;

                // Bundle paths are built as lowercased assets/resources paths, while the prefab
                // load in OnAssetLoaded uses the unlowered path relative to resources plus the
                // .prefab extension.
                string path = "assets/resources/" + _effectPath + "/" + effectFileName;
                loadList.AddList(path.ToLower(), AssetBundleLoadTask.Priority.Priority1);

                unloadList.AddList(path.ToLower());
            }

            loadList.SetListWorkCompleteCallback(OnAssetLoaded);
            loadList.StartLoading();

            return unloadList;
        }

        // エフェクト読み込み完了
        private void OnAssetLoaded()
        {
            // A null list means there is nothing pending to instantiate.
            if (_effectResourceList == null)
            {
                return;
            }

            foreach (Action.EffectResourceData effectResourceData in _effectResourceList.Values)
            {
                string effectFileName = effectResourceData.effectFileName;

                // Names that already have a controller are skipped, which is how effects kept by
                // InitializeDiff are not recreated.
                if (_effectControllers.ContainsKey(effectFileName))
                {
                    continue;
                }

                string assetPath;
                GameObject effect = Game.Utility.Asset.Load<GameObject>(_effectPath + "/" + effectFileName, ".prefab", out assetPath);

                // A prefab that fails to load gets no controller, so later Play calls for that
                // name log a warning and return null.
                if (effect != null)
                {
                    EffectBase effectBasePrefab = effect.GetComponent<EffectBase>();

                    // Each controller gets its own GameObject named after the effect file,
                    // parented without keeping its world position, and that object's transform
                    // becomes the controller's root transform.
                    GameObject effectControllerGameObject = new GameObject(effectFileName);
                    effectControllerGameObject.transform.SetParent(_controllerRootTransform, false);
                    EffectController effectController = effectControllerGameObject.AddComponent<EffectController>();
                    effectController._effectBasePrefab = effectBasePrefab;
                    effectController._effectMax = effectResourceData.effectMax;
                    effectController._effectRootTransform = effectControllerGameObject.transform;
                    _effectControllers.Add(effectFileName, effectController);
                }
            }

            // Clearing the list marks the load as used before the old bundles are released.
            _effectResourceList = null;

            // Releasing the previous set only now keeps its bundles loaded until the new
            // controllers exist.
            StartUnloadingAsset();
        }

        /// <summary>
        /// Unloads the current list asynchronously, or finishes at once when there is none, as on
        /// the first load.
        /// </summary>
        private void StartUnloadingAsset()
        {
            if (_unloadList != null)
            {
                _unloadList.SetListWorkCompleteCallback(OnAssetUnloaded);
                _unloadList.StartUnload();
            }
            else
            {
                OnAssetUnloaded();
            }
        }

        /// <summary>
        /// Moves the pending list in as current; IsInitialized is true only if a load had produced
        /// that pending list.
        /// </summary>
        private void OnAssetUnloaded()
        {
            _unloadList = _nextUnloadList;
            _nextUnloadList = null;

            if (_unloadList != null)
            {
                _initialized = true;
            }
            else
            {
                _initialized = false;
            }
        }

        /// <summary>
        /// Needs the controllers to exist. It gathers every SE label from each controller's prefab,
        /// adding a label once per occurrence, and loads them with the true flag. Only then does it
        /// unload the previous request, so labels found in both sets are requested again before the
        /// old request is released.
        /// </summary>
        public void LoadEffectSound()
        {
            SoundLoadInfoList soundLoadInfoList = new SoundLoadInfoList();

            foreach (EffectController effectController in _effectControllers.Values)
            {
                if (effectController._effectBasePrefab._playSEInfos == null)
                {
                    continue;
                }

                foreach (EffectBase.PlaySEInfo seInfo in effectController._effectBasePrefab._playSEInfos)
                {
                    soundLoadInfoList.Add(new SoundManager.LoadInfo(seInfo.seLabel, true));
                }
            }

            SoundManager.LoadSoundData(soundLoadInfoList);

            if (this._soundLoadInfoList != null)
            {
                SoundManager.UnLoadSoundData(this._soundLoadInfoList);
            }
            this._soundLoadInfoList = soundLoadInfoList;
        }

        /// <summary>
        /// Reports SoundManager's global high-priority loading state, not a state tied to this
        /// manager's list.
        /// </summary>
        public bool IsLoadingEffectSound()
        {
            return SoundManager.IsLoadingPriorityHight();
        }
    }
}
