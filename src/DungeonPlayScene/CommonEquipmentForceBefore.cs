/*
 * Runs the common lead-in to an equipment auto-activation, stepping once per Update call.
 * TargetSelect and Log only advance the state. The third call fires the CastAutoSkillBefore
 * interrupt and sets End in the same step, with no separate wait.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// 装備自動発動ルーチン発動前アクション
	/// </summary>
	public class CommonEquipmentForceBefore : CommonActionBase
	{
		/// <summary>
		/// ステート
		/// </summary>
		protected enum State
		{
			TargetSelect,					// ターゲット選定
			Log,							// ログ
			TimingPlayAutoSkillBefore,		// タイミング発动前
			End,							// 終了
		}

		// ステート
		protected State	_state;

		public CommonEquipmentForceBefore( EquipmentForce owner )
			: base ( owner )
		{
			_state = State.TargetSelect;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		void	Initialise()
		{
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <returns>継続しているならtrue</returns>
		public override bool Update()
		{
			switch ( _state ) {
				case State.TargetSelect:
					_state = State.Log;
					break;
				case State.Log:
					_state = State.TimingPlayAutoSkillBefore;
					break;
				case State.TimingPlayAutoSkillBefore:
					// Uses the same auto-skill timing and PlayerNormalAction source as the
					// character auto skill lead-in.
					InterruptManager.Interrupt( MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.CastAutoSkillBefore, this );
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
