/*
 * Batches AssetBundleManager.UnloadAssetBundle calls. Names are collected as AssetBundleUnloadTask
 * entries and StartUnload arms the component. Its next FixedUpdate releases every pending name
 * once, drops the finished tasks, runs the completion callback and destroys its own GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using Evlalin;

namespace Evlalin
{
    //AssetBundle削除リストクラス
    public class AssetBundleUnloadTask
    {
        //ステート
        public enum State
        {
            /// <summary>
            /// Waiting to be unloaded.
            /// </summary>
            New,
            /// <summary>
            /// Already passed to UnloadAssetBundle; removed from the list in the same FixedUpdate.
            /// </summary>
            End,
        }

        //ステート
        private State _state;

        //アセットバンドル名
        private string _assetBundleName;

        //コンストラクタ
        public AssetBundleUnloadTask(string assetBundleName)
        {
            _assetBundleName = assetBundleName;
            _state = State.New;
        }

        //状態のセッタとゲッター
        public State GetState()
        {
            return _state;
        }
        public void SetState(State state)
        {
            _state = state;
        }

        //名前を取得
        public string GetAssetBundleName()
        {
            return _assetBundleName;
        }
    }


    //AssetBundle削除リストクラス
    public class AssetBundleUnloadList : MonoBehaviour
    {

        public delegate void ResponseListWorkComplete();

        //アクティブフラグ
        private bool _active;

        //削除タスクリスト
        private List<AssetBundleUnloadTask> _taskList = new List<AssetBundleUnloadTask>();

        //Call backファンク
        private ResponseListWorkComplete _responseListWorkComplete;

        //閉じた後にコンポーネントを取得できるAssetBundleUnloadListオブジェクト
        public static GameObject MakeAssetBundleUnloadList()
        {
            // Returns the object rather than the component; GetComponent<AssetBundleUnloadList>
            // retrieves the component later.
            return MakeAssetBundleUnloadListComponent().gameObject;
        }

        //閉じた後にコンポーネントを取得できるAssetBundleUnloadListオブジェクト
        public static AssetBundleUnloadList MakeAssetBundleUnloadListComponent()
        {
            GameObject assetBundleUnloadList = new GameObject("UnloadListObject");
            return assetBundleUnloadList.AddComponent<AssetBundleUnloadList>() ;
        }
        /// <summary>
        /// Csvリストを追加;
        /// </summary>
        public void AddCsvUnloadList(TextAsset csv)
        {
            // The first column of each CSV row is taken as a bundle name, so every row needs at
            // least one field.
            string[][] listArray = CSV.ReadCSV(csv);
            foreach( string[] name in listArray )
            {
                AddList(name[0]);
            }
        }
        /// <summary>
        /// 削除する文字列を追加
        /// </summary>
        public void AddList(string assetBundleName)
        {
            // Names can only be added before StartUnload; later additions are logged and dropped.
            if (_active == true)
            {
                Debug.Log("List Add Failed. AssetBundle Unload List is already running.");
                return;
            }

            _taskList.Add(new AssetBundleUnloadTask(assetBundleName));
        }

        /// <summary>
        /// Unload処理スタート
        /// </summary>
        public void StartUnload()
        {
            _active = true;
        }

        /// <summary>
        /// タスクの終了チェックを行うdelegate
        /// </summary>
        /// <param name="task">チェックするタスク</param>
        private static bool CheckRemove(AssetBundleUnloadTask task)
        {
            return task.GetState() == AssetBundleUnloadTask.State.End;
        }
        //コールバックメソッドを登録
        public void SetListWorkCompleteCallback(ResponseListWorkComplete method)
        {
                _responseListWorkComplete = method;
        }


        /// <summary>
        /// Every New task is handled in one pass and then removed, so the whole batch finishes on
        /// the first FixedUpdate after StartUnload.
        /// </summary>
        void FixedUpdate()
        {
            //Active状態でなかったら開放処理はしない
            if (_active == false)
            {
                return;
            }

            //名前をチェック
            foreach (var checker in _taskList)
            {
                if ( checker.GetState() == AssetBundleUnloadTask.State.New )
                {
                    // A plain UnloadAssetBundle call releases one reference, so a bundle requested
                    // more than once can stay cached.
                    AssetBundleManager.UnloadAssetBundle(checker.GetAssetBundleName());
                    checker.SetState(AssetBundleUnloadTask.State.End);
                }
            }

            //終了したタスクを削除リストから削除
            _taskList.RemoveAll(CheckRemove);

            //リストが空になったら終了
            if (_taskList.Count <= 0)
            {
                //全て削除し終わったらコールバック
                if (_responseListWorkComplete != null)
                {
                    // Called before Destroy, and Unity destroys the object only after the current
                    // update, so the callback runs while the component is still intact.
                    _responseListWorkComplete();
                }

                //削除終わったので自分を削除する
                GameObject object_ = this.gameObject;
                Destroy(object_);
                return;
            }
        }
    }
}
