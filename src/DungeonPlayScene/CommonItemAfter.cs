/*
 * Runs the common follow-up to an item use for an owner given as a numeric ID. The first Update
 * call fires the CastItemAfter interrupt. The second logs an item failure message when the action
 * set is a character skill set reporting no success, then ends.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// アイテムルーチン完了後アクション
	/// </summary>
	public class CommonItemAfter : CommonActionBase
	{
		/// <summary>
		/// ステート
		/// </summary>
		protected enum State
		{
			TimingPlaySkillAfter,		// タイミングタイミング发动後
			Log,						// アイテム未発動の場合のログ
			End,						// 終了
		}

		// ステート
		protected State _state;

		public CommonItemAfter(uint owner)
			: base(owner)
		{
			_state = State.TimingPlaySkillAfter;
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <returns>継続しているならtrue</returns>
		public override bool Update()
		{
			switch (_state) {
				case State.TimingPlaySkillAfter:
					InterruptManager.Interrupt(MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.CastItemAfter, this);
					_state = State.Log;
					break;
				case State.Log:
				{
					// アイテム使用失敗
					var action = actionSet as ActionManager.CharaSkillActionSet;
					// A null actionSet, or one of another type, skips the failure log.
					if( action != null && action.IsSkillSuccess() == false ){
						PutSituationMessage(CommonProgramText.LogMessage.Txt90029);
					}
					_state = State.End;
					break;
				}
			}

			return (true);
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
