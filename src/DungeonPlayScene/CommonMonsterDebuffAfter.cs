using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// モンスター発動系ルーチン完了後アクション
	/// </summary>
	public class CommonMonsterDebuffAfter : CommonActionBase
	{
		/// <summary>
		/// ステート
		/// </summary>
		protected enum State
		{
			/// <summary>
			/// Fires the after-debuff timing for the monster side in a single call.
			/// </summary>
			TimingPlayDebuffAfter,			// タイミングタイミング发动後
			End,							// 終了
		}

		// ステート
		protected State	_state;

		public CommonMonsterDebuffAfter( MonsterDebuff owner )
			: base ( owner )
		{
			_state = State.TimingPlayDebuffAfter;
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
				case State.TimingPlayDebuffAfter:
					// Completes in the same call.
					InterruptManager.Interrupt( MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.CastDebuffAfter, this );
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
