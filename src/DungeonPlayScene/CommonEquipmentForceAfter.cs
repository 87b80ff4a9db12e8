using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// 装備自動発動ルーチン完了後アクション
	/// </summary>
	public class CommonEquipmentForceAfter : CommonActionBase
	{
		/// <summary>
		/// ステート
		/// </summary>
		protected enum State
		{
			/// <summary>
			/// Fires the after-auto-skill timing for a gear trigger, with the same source and
			/// timing as the character auto skill.
			/// </summary>
			TimingPlayAutoSkillAfter,		// タイミングタイミング发动後
			End,							// 終了
		}

		// ステート
		protected State	_state;

		public CommonEquipmentForceAfter( EquipmentForce owner )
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
			// Completes in one call.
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
