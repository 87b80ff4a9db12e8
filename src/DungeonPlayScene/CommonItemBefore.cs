/*
 * Runs the common lead-in to an item use for an owner given as a numeric ID, one state per Update
 * call. TargetSelect only advances the state. The second call logs the item use, and the third
 * fires the CastItemBefore interrupt and sets End.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// アイテム発動前アクション
	/// </summary>
	public class CommonItemBefore : CommonActionBase
	{
		/// <summary>
		/// ステート
		/// </summary>
		protected enum State
		{
			TargetSelect,					// ターゲット選定
			Log,							// ログ
			TimingPlaySkillBefore,			// タイミング発动前
			End,							// 終了
		}

		// ステート
		protected State	_state;

		public CommonItemBefore( uint owner )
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
					// アイテム使用ログ
					PutSituationMessage( CommonProgramText.LogMessage.Txt90028 );
					_state = State.TimingPlaySkillBefore;
					break;
				case State.TimingPlaySkillBefore:
					// This interrupt is raised one call after the item-use message is logged.
					InterruptManager.Interrupt( MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.CastItemBefore, this );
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
