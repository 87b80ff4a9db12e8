/*
 * Handles the player using the stairs. It fires the before interrupt, shows the floor change
 * window and waits for an answer. On 0 it fires the after interrupt and reserves the MoveFloor
 * game state. Any other answer ends the action with no change.
 */
using UnityEngine;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
    /// <summary>
    /// 動作：階段を使う
    /// </summary>
	public class UseStairs : NormalActionBase
    {
        /// <summary>
        /// 状態
        /// </summary>
        protected enum State
        {
            TimingUseStairsBefore,
            Use,
            UseWait,
            TimingUseStairsAfter,
            Log,
            End,
        }
		protected State _state;

        protected Stairs _stairs;	/// 行った階段

		/// <summary>
		/// コンストラクタ
		/// </summary>
        /// <param name="stairs">対象の階段</param>
		public UseStairs( Stairs stairs )
		{
			_state = State.TimingUseStairsBefore;

			_stairs = stairs;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		private void Initialise()
		{
		}

		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;

			switch( _state )
			{
			case State.TimingUseStairsBefore:
				InterruptManager.Interrupt( MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.UseStairsBefore, this );
                _state = State.Use;
				break;
			case State.Use:
                core.ShowWindow( Defines.WindowType.FloorChange );
                _state = State.UseWait;
                return false;
			case State.UseWait:
				// A reaction of -1 means the window has not answered yet, so the check repeats on
				// the next call.
				if( core.GetWindowReaction() == -1 )
				{
					return false;
				}
				if( core.GetWindowReaction() == 0 )
				{
					_state = State.TimingUseStairsAfter;
				}
				else
				{
					_state = State.End;
				}
				break;
			case State.TimingUseStairsAfter:
				InterruptManager.Interrupt( MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.UseStairsAfter, this );
				_state = State.Log;
				break;
			case State.Log:
				// The floor move itself is left to the reserved MoveFloor game state.
				core.ReserveChangeGameState( DungeonState.GameState.MoveFloor );
 				_state = State.End;
				break;
			}

			return true;
		}

		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}
}
