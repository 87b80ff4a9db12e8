using UnityEngine;

namespace DungeonPlayScene
{
    /// <summary>
    /// 通常動作の基底
    /// </summary>
	public class NormalActionBase : Action
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public NormalActionBase()
            : base( Game.Defines.InvalidID, Action.ActionType.Normal )
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="owner">所有者</param>
        public NormalActionBase( Monster owner )
            : base( Game.Defines.InvalidID, owner, Action.ActionType.Normal )
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public NormalActionBase( Monster owner, uint partsID )
            : base( partsID, owner, Action.ActionType.Normal )
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public NormalActionBase( MonsterBuffBase owner, uint partsID )
            : base( partsID, owner, Action.ActionType.Normal )
        {
        }
	}
}
