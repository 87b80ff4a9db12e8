/*
 * Runs the common lead-in to a character auto skill, stepping once per Update call and ending
 * through IsEnd. TargetSelect and Log only advance the state, so the CastAutoSkillBefore interrupt
 * fires on the third call. One more call passes through InterruptWait and reaches End.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// キャラクターの自動スキルルーチン発動前アクション
	/// </summary>
	public class CommonCharaAutoSkillBefore : CommonActionBase
	{
		/// <summary>
		/// ステート
		/// </summary>
		protected enum State
		{
			TargetSelect,					// ターゲット選定
			Log,							// ログ
			TimingPlayAutoSkillBefore,		// タイミング発動前
			InterruptWait,					// インタラプト割り込み待ち
			End,							// 終了
		}

		// ステート
		protected State	_state;

		public CommonCharaAutoSkillBefore(CharaAutoSkill owner)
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
					// Raises the interrupt with PlayerNormalAction as its source and this action
					// as its context.
					InterruptManager.Interrupt( MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.CastAutoSkillBefore, this );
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
