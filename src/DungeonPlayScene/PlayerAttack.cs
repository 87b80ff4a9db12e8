/*
 * Queues a PlayerNormalAttack against the target monster, passing itself as the owning action, and
 * reaches End on the following Update call.
 */
using UnityEngine;

namespace DungeonPlayScene
{
    /// <summary>
    /// 動作：プレイヤーの攻撃
    /// </summary>
    public class PlayerAttack : NormalActionBase
    {
        /// <summary>
        /// 状態
        /// </summary>
        protected enum State
        {
            Attack,
            AttackWait,
            
            End,
        }

        protected State _state;     //状態

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="monster">ターゲットのモンスター</param>
        public PlayerAttack( Monster monster )
        {
            _state = State.Attack;

            targetMonster = monster;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void Initialise()
        {
        }

        public override bool Update()
        {
            switch( _state )
            {
                case State.Attack:
                    // The attack runs as a separately queued action; this state only adds it.
                    ActionManager.Add( new PlayerNormalAttack( this, targetMonster ) );
                    _state = State.AttackWait;
                    break;
                case State.AttackWait:
                    _state = State.End;
                    break;
            }
            return true;
        }

        public override bool IsEnd()
        {
            return _state == State.End;
        }
    }
}
