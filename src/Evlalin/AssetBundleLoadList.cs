/*
 * Queues asset bundle loads, each with a priority, and works through them one priority level at a
 * time from the FixedUpdate of a throwaway GameObject. Callers create the component, add entries
 * by hand or from a CSV, and then call StartLoading, after which further additions are refused. On
 * each physics step, tasks at the current level move from New to Regist to End and are then
 * removed, while AssetBundleManager is asked to start each bundle and is then polled for it. When
 * the list is empty, the completion callback runs and the GameObject destroys itself.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Evlalin
{
    /// <summary>
    /// AssetBundleLoadList :アセットバンドルにアクセスしてロードをキューイング
    /// 同じAssetBondleが登録されていても、LoadManager側で整理するので大丈夫
    /// </summary>
    public class AssetBundleLoadList : MonoBehaviour
    {
        /// <summary>
        /// 全処理完了時のコールバック用のデリゲート
        /// </summary>
        public delegate void ResponseListWorkComplete();
        /// <summary>
        /// ロード状況のログを出すか
        /// </summary>
        public static bool DEBUG_LOG_FLAG = false;
        /// <summary>
        /// 優先度の区切り: HIGH より前の優先度(Priority1〜3)が最優先のロード
        /// </summary>
        public static class PRIORITY
        {
            /// <summary>
            /// Holds the enum value 3, so Priority1 to Priority3 (0 to 2) come before it in the
            /// ascending order that FixedUpdate walks.
            /// </summary>
            public const AssetBundleLoadTask.Priority HIGH = AssetBundleLoadTask.Priority.Priority4;
        }
        /// <summary>
        /// 実行中フラグ
        /// </summary>
        private Boolean _active = false;
        /// <summary>
        /// AssetBundleLoadTaskリスト
        /// </summary>
        private List<AssetBundleLoadTask> _taskList = new List<AssetBundleLoadTask>();
        /// <summary>
        /// 現在処理を行っている優先度
        /// </summary>
        private Int32 _currentPriority;

        /// <summary>
        /// 全処理完了時のコールバック用
        /// </summary>
        private ResponseListWorkComplete _responseListWorkComplete;

        /// <summary>
        /// AssetBundleLoadListのゲームオブジェクトを作成
        /// </summary>
        public static GameObject MakeAssetBundleLoadList()
        {
            // FixedUpdate destroys this object once the list empties after StartLoading, so a kept
            // reference ends up pointing at a destroyed object.
            return MakeAssetBundleLoadListComponent().gameObject;
        }

        /// <summary>
        /// AssetBundleLoadListのComponentのインスタンスを作成
        /// </summary>
        /// <returns></returns>
        public static AssetBundleLoadList MakeAssetBundleLoadListComponent()
        {
            GameObject assetBundleLoadObj = new GameObject("LoadListObject");
            AssetBundleLoadList assetBundleLoadList = assetBundleLoadObj.AddComponent<AssetBundleLoadList>();
            return assetBundleLoadList;
        }

        /// <summary>
        /// csv(ロードリスト)からロードリストを作成
        /// </summary>
        /// <param name="csv"></param>
        public void AddCsvLoadList(TextAsset csv)
        {
            string[][] csvData = CSV.ReadCSV(csv);
            foreach (string[] array in csvData)
            {
                // Field 0 of each row is the bundle name and field 1 a priority number; int.Parse
                // throws on non-numeric text, and the number goes through Parameter.MinMax with
                // bounds 0 and Priority5 (4) before the cast.
                Int32 priority = Parameter.MinMax(int.Parse(array[1]), 0, (Int32)AssetBundleLoadTask.Priority.Priority5);
                AddList(array[0], (AssetBundleLoadTask.Priority)priority);
            }

        }

        /// <summary>
        /// ロードリストにアセットバンドルを登録
        /// </summary>
        /// <param name="assetBundleName"></param>
        public void AddList(string assetBundleName, AssetBundleLoadTask.Priority priority)
        {
            // Once StartLoading has run, new entries are dropped with a log message rather than
            // queued, since FixedUpdate may already have moved past their priority.
            if (_active)
            {
                Debug.Log("List Add Failed. AssetBundle Load List is already running.");
                return;
            }
            AssetBundleLoadTask task = new AssetBundleLoadTask(assetBundleName, priority);
            _taskList.Add(task);
        }

        /// <summary>
        /// ロード開始
        /// </summary>
        public void StartLoading()
        {
            _active           = true;
            // Calling this with nothing added still works: the first FixedUpdate finds the list
            // empty, runs the callback and destroys the object.
            _currentPriority  = 0;//負荷を小さくするため優先度の小さいものから処理する
        }

        /// <summary>
        /// 現在処理中の優先度を取得
        /// </summary>
        /// <returns></returns>
        public AssetBundleLoadTask.Priority GetCurrentLoadingPriority()
        {
            return (AssetBundleLoadTask.Priority)_currentPriority;
        }

        /// <summary>
        /// 条件メソッド
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        private static bool CheckRemoveFlag(AssetBundleLoadTask task)
        {
            // Predicate handed to RemoveAll in FixedUpdate; only tasks found in the End state
            // during that pass carry the flag.
            return task.GetRemoveFlag();
        }

        /// <summary>
        /// 全処理完了時のコールバック用
        /// </summary>
        /// <param name="method"></param>
        public void SetListWorkCompleteCallback(ResponseListWorkComplete method)
        {
            // Replaces any earlier callback; if none is set, completion only destroys the object.
            _responseListWorkComplete = method;
        }
        #region UnityMethod
        void FixedUpdate()
        {
            if (!_active)
            {
                return;
            }
            Boolean loadingCheck = false;
            foreach (AssetBundleLoadTask enm in _taskList)
			{
                if (_currentPriority != (int)enm.GetPriority())
                {
                    continue;
                }
                switch (enm.GetState())
                {
                    case AssetBundleLoadTask.State.New:
                        AssetBundleManager.StartLoadingAssetBundle(enm.GetAssetBundleName());
                        enm.SetState(AssetBundleLoadTask.State.Regist);
                        //読み込みに登録したかどうかのフラグ
                        loadingCheck = true;
                        break;
                    case AssetBundleLoadTask.State.Regist:
                        String error;
                        LoadedAssetBundle loadedAssetBundle = AssetBundleManager.GetLoadedAssetBundle(enm.GetAssetBundleName(), out error);
                        //読み込みが完了しているので変更値
                        if (loadedAssetBundle != null)
                        {
                            enm.SetState(AssetBundleLoadTask.State.End);
                            Debug.Log("AssetBundleLoadList load end:" + enm.GetAssetBundleName() + " : " + error);
                        }
                        else if(error!=null)
                        {
                            Debug.Log("AssetBundleLoadList Error:" + enm.GetAssetBundleName() + " : " + error);
                            // A failed bundle is ended just like a loaded one, so one error cannot
                            // hold its priority level open.
                            enm.SetState(AssetBundleLoadTask.State.End);
                        }
                        //読み込みに登録したかどうかのフラグ
                        loadingCheck = true;
                        break;
                    case AssetBundleLoadTask.State.End:
                        //処理終了したのでリストから取る
                        enm.SetRemoveFlag(true);
                        break;
                    default:
                        break;
                }
			}
            // Removal waits until after the loop because changing a List during foreach throws.
            _taskList.RemoveAll(CheckRemoveFlag);

            //現在のロード優先度で読み込みに登録しなかった場合は次の優先度へ
            if (!loadingCheck)
            {
                // Example: task A at Priority1 finishes loading, and in that step it becomes End
                // while still setting loadingCheck; in the next step it is flagged, and the level
                // rises to 1, so each level costs at least one extra step.
                _currentPriority++;
            }
            
            //最終的な終了判定 Listが0になったら終了
            if (_taskList.Count == 0)
            {
                //全処理完了の為のコールバック
                if (_responseListWorkComplete != null)
                {
                    _responseListWorkComplete();
                }
                // The callback runs before Destroy, and destroying the GameObject also removes
                // this component.
                Destroy(this.gameObject);
            }

        }
        #endregion
    }
}
