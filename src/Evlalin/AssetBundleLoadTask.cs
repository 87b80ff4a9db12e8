using System;
using UnityEngine;
namespace Evlalin
{
    /// <summary>
    /// One queued bundle load. Its state only moves forward, New to Regist to End, and
    /// AssetBundleLoadList.FixedUpdate is what advances it.
    /// </summary>
    public class AssetBundleLoadTask
    {
        /// <summary>
        /// 優先度ランク最大値
        /// </summary>
        public const Int32 PriorityMax = 5;
        /// <summary>
        /// 優先度
        /// </summary>
        public enum Priority : int
        {
            /// <summary>
            /// The numeric values 0 to 4 are the ranks the list compares with its rank counter, so
            /// Priority1 is processed first and Priority5 last.
            /// </summary>
            Priority1 = 0,
            Priority2,
            Priority3,
            Priority4,
            Priority5,
        };
        /// <summary>
        /// ステータス
        /// </summary>
        public enum State : int
        {
            /// <summary>
            /// 新規
            /// </summary>
            New = 0,
            /// <summary>
            /// 登録済み
            /// </summary>
            Regist,
            /// <summary>
            /// 終了
            /// </summary>
            End,
        };
        private Priority _priority;
        private State _state;
        private string _assetBundleName;
        /// <summary>
        /// 削除フラグ
        /// </summary>
        private Boolean _removeFlag;
        /// <summary>
        /// コンストラクタ 
        /// </summary>
        /// <param name="assetBundleName">読み込むアセットバンドル名</param>
        /// <param name="priority">優先度</param>
        public AssetBundleLoadTask(string assetBundleName, Priority priority)
        {
            _priority = priority;
            _assetBundleName = assetBundleName;
            _state = State.New;
            // Every task starts New and unflagged. The list sets the flag once the task reaches
            // End, and flagged tasks are dropped after each pass.
            _removeFlag = false;
        }
        /// <summary>
        /// 状態を取得
        /// </summary>
        /// <returns></returns>
        public State GetState()
        {
            return _state;
        }
        /// <summary>
        /// 状態をセット
        /// </summary>
        /// <param name="state"></param>
        public void SetState(State state)
        {
            _state = state;
        }
        public Priority GetPriority()
        {
            return _priority;
        }
        public string GetAssetBundleName()
        {
            return _assetBundleName;
        }
        /// <summary>
        /// 削除フラグの取得
        /// </summary>
        /// <returns></returns>
        public Boolean GetRemoveFlag()
        {
            return _removeFlag;
        }
        /// <summary>
        /// 削除フラグのセット
        /// </summary>
        /// <param name="flg">Boolean型の任意の値</param>
        public void SetRemoveFlag(Boolean flg)
        {
            _removeFlag = flg;
        }
    }

}
