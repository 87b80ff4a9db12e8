using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// モンスター自動スキルルーチン完了後アクション
	/// </summary>
	public class CommonMonsterAutoSkillAfter : CommonActionBase
	{
		/// <summary>
		/// ステート
		/// </summary>
		protected enum State
		{
			/// <summary>
			/// Fires the monster after-auto-skill timing in a single call.
			/// </summary>
			TimingPlayAutoSkillAfter,		// タイミングタイミング发动後
			End,							// 終了
		}

		// ステート
		protected State	_state;

		public CommonMonsterAutoSkillAfter( MonsterAutoSkill owner )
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
			switch ( _state ) {
				case State.TimingPlayAutoSkillAfter:
					// Uses the monster source, unlike the character counterpart.
					InterruptManager.Interrupt( MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.CastAutoSkillAfter, this );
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
