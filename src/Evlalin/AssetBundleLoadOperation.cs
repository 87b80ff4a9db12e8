/*
 * Wraps bundle asset loads as IEnumerator objects so a coroutine can wait on them: MoveNext
 * reports true until IsDone, and progress comes only from repeated FixedUpdate calls. The
 * simulation variant holds an object it was given and is done at once. The full variant polls
 * AssetBundleManager on each call until the named bundle is loaded, then starts one asynchronous
 * asset load and finishes when that request does, or earlier if a download error came back first.
 * The manifest variant runs the same steps and then stores the loaded AssetBundleManifest on
 * AssetBundleManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Evlalin
{
    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        public object Current
        {
            get
            {
                // Always null, so the yielded value carries no data; callers read the result
                // through GetAsset.
                return null;
            }
        }
        public bool MoveNext()
        {
            return !IsDone();
        }

        public void Reset()
        {
        }
        abstract public bool FixedUpdate();
        abstract public bool IsDone();
        abstract public string GetAssetBundleName();
    }
    /// <summary>
    /// アセットバンドルから再生成したいアセット(Prefab, 等)のインスタンスを取得したい場合は GetAsset<T>()メソッド を呼ぶ.
    /// 特定の状況においては(ex. シミュレートモードの場合)、この GetAsset<T>() は 同期 の使い方もできる.
    /// </summary>
    public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        abstract public T GetAsset<T>() where T : UnityEngine.Object;
    }
    /// <summary>
    /// シミュレートモードで使用するローダー
    /// </summary>
    public class AssetBundleLoadAssetOperationSimulation : AssetBundleLoadAssetOperation
    {
        UnityEngine.Object _simulatedObject;

        public AssetBundleLoadAssetOperationSimulation(UnityEngine.Object simulatedObject)
        {
            _simulatedObject = simulatedObject;
        }

        public override T GetAsset<T>()
        {
            // The as cast gives null when the held object is not a T.
            return _simulatedObject as T;
        }
        public override bool FixedUpdate()
        {
            return false;
        }
        public override bool IsDone()
        {
            return true;
        }
        public override string GetAssetBundleName()
        {
            //シュミュレートしているのでアセットバンドル名はなし
            return null;
        }

    }

    /// <summary>
    /// フルバージョンで使用するローダー. 
    /// </summary>
    public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
    {
        protected string _assetBundleName;
        protected string _assetName;
        protected string _downloadingError;
        protected Type _type;

        protected AssetBundleRequest _request = null;

        public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, System.Type type)
        {
            _assetBundleName = bundleName;
            _assetName = assetName;
            _type = type;
        }

        public override T GetAsset<T>()
        {
            if (_request != null && _request.isDone)
                return _request.asset as T;
                    
            return null;
        }

        // Returns true if more Update calls are required.
        public override bool FixedUpdate()
        {
            // Once a request exists, the bundle lookup stops, so each operation calls
            // LoadAssetAsync only once.
            if (_request != null)
                return false;

            // The out parameter is rewritten on every poll, and IsDone reads the latest value.
            LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(_assetBundleName, out _downloadingError);
            if (bundle != null)
            {
                _request = bundle._assetBundle.LoadAssetAsync(_assetName, _type);
                return false;
            }
            else
            {
                return true;
            }
        }

        public override bool IsDone()
        {
            // Return if meeting downloading error.
            // m_DownloadingError might come from the dependency downloading.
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
    /// <summary>
    /// AssetBundleManifest を ロードする
    /// </summary>
    public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
    {
        public AssetBundleLoadManifestOperation(string bundleName, string assetName, System.Type type) : base(bundleName, assetName, type)
        {
        }
        
        public override bool FixedUpdate()
        {
            // The base result is ignored here: the call that first finds the bundle creates the
            // request, and later calls return early from the base. Trace: bundle not loaded gives
            // true; bundle loaded with the request pending gives true; request done stores the
            // manifest and gives false.
            base.FixedUpdate();

            // base クラスの Update を実行して読み込みが完了してたら、 AssetBundleManifest を取得する.
            if (_request != null && _request.isDone)
            {
                // GetAsset yields null if the loaded asset is not an AssetBundleManifest.
                AssetBundleManager.AssetBundleManifestObject = GetAsset<AssetBundleManifest>();
                return false;
            }
            return true;
        }
    }
}
