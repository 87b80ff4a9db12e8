/*
 * Raises the AttackBefore interrupt for a monster about to attack on the first Update call. One
 * more call then passes through InterruptWait before reaching End.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// 攻撃前アクション
	/// </summary>
	public class CommonMonsterAttackBefore : CommonActionBase
	{
		/// <summary>
		/// ステート
		/// </summary>
		protected enum State
		{
			TimingAttackBefore,				// タイミング発動前
			InterruptWait,					// インタラプト割り込み待ち
			End,							// 終了
		}

		// ステート
		protected State	_state;

		public CommonMonsterAttackBefore( Monster owner )
			: base ( owner )
		{
			_state = State.TimingAttackBefore;
			targetMonster = owner;	// これで割り込むかどうかを判定する
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <returns>継続しているならtrue</returns>
		public override bool Update()
		{
			switch ( _state ) {
				case State.TimingAttackBefore:
					// Passes this action as the interrupt context; its targetMonster is the
					// attacker set in the constructor.
					InterruptManager.Interrupt( MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.AttackBefore, this );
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
