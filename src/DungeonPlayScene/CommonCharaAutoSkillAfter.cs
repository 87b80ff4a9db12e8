using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// キャラクター自動スキルルーチン完了後アクション
	/// </summary>
	public class CommonCharaAutoSkillAfter : CommonActionBase
	{
		/// <summary>
		/// ステート
		/// </summary>
		protected enum State
		{
			/// <summary>
			/// Fires the after-auto-skill timing for the player side in a single step.
			/// </summary>
			TimingPlayAutoSkillAfter,		// タイミングタイミング发动後
			End,							// 終了
		}

		// ステート
		protected State	_state;

		public CommonCharaAutoSkillAfter( CharaAutoSkill owner )
			: base ( owner )
		{
			_state = State.TimingPlayAutoSkillAfter;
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
			// Fires the timing and reaches End in the same call.
			switch ( _state ) {
				case State.TimingPlayAutoSkillAfter:
					InterruptManager.Interrupt( MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.CastAutoSkillAfter, this );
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
