/*
 * Runs the common follow-up to a character skill. The first Update call fires the CastSkillAfter
 * interrupt. The second logs a failure message when the action set is a character skill set whose
 * skill did not succeed, then ends.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// キャラクタースキルルーチン完了後アクション
	/// </summary>
	public class CommonCharaSkillAfter : CommonActionBase
	{
		/// <summary>
		/// ステート
		/// </summary>
		protected enum State
		{
			TimingPlaySkillAfter,		// タイミングタイミング发动後
			Log,						// スキル未発動の場合のログ
			End,						// 終了
		}

		// ステート
		protected State	_state;

		public CommonCharaSkillAfter( Character owner )
			: base ( owner )
		{
			_state = State.TimingPlaySkillAfter;
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <returns>継続しているならtrue</returns>
		public override bool Update()
		{
			switch ( _state ) {
				case State.TimingPlaySkillAfter:
					InterruptManager.Interrupt( MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.CastSkillAfter, this );
					_state = State.Log;
					break;
				case State.Log:
					// スキル失敗した
					{
						// A null actionSet, or one of another type, skips the failure log.
						ActionManager.CharaSkillActionSet action = actionSet as ActionManager.CharaSkillActionSet;
						if ( action != null ) {
							if ( action.IsSkillSuccess() == false ) {
								PutSituationMessage( CommonProgramText.LogMessage.Txt90023 );
							}
						}
					}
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
