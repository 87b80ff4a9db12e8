/*
 * Raises the AttackAfter interrupt for a monster's attack on the first Update call. One more call
 * then passes through InterruptWait before IsEnd reports completion.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// 攻撃後アクション
	/// </summary>
	public class CommonMonsterAttackAfter : CommonActionBase
	{
		/// <summary>
		/// ステート
		/// </summary>
		protected enum State
		{
			TimingAttackAfter,				// タイミング発動後
			InterruptWait,					// インタラプト割り込み待ち
			End,							// 終了
		}

		// ステート
		protected State	_state;

		public CommonMonsterAttackAfter( Monster owner )
			: base ( owner )
		{
			_state = State.TimingAttackAfter;
			// The attacking monster is also stored as targetMonster for the interrupt call.
			targetMonster = owner;
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <returns>継続しているならtrue</returns>
		public override bool Update()
		{
			switch ( _state ) {
				case State.TimingAttackAfter:
					InterruptManager.Interrupt( MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.AttackAfter, this );
					_state = State.InterruptWait;
					break;
				case State.InterruptWait:
					_state = State.End;
					break;
			}

			return ( true );
		}

		/// <summary>
		/// 完了したか
		/// </summary>
		/// <returns>完了しているならtrue</returns>
		public override bool IsEnd()
		{
			return ( _state == State.End );
		}
	}
}
