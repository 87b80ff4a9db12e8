/*
 * Handles the player using a return circle. It fires the before interrupt and asks for
 * confirmation in the return circle window. Unless the player is on the deepest floor, it asks
 * again with a yes/no common window. It then fires the after interrupt and reserves the Clear game
 * state. A refusal at either window ends the action without the after interrupt.
 */
using UnityEngine;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
    /// <summary>
    /// 動作：戻る魔法陣を使う
    /// </summary>
    public class UseReturnCircle : NormalActionBase
    {
        /// <summary>
        /// 状態
        /// </summary>
        protected enum State
		{
			TimingUseReturnCircleBefore,
            Use,
			UseWait,
            ReConfirm,
			ReConfirmWait,
			TimingUseReturnCircleAfter,
			Log,
			End,
		}
		protected State _state;

        protected ReturnCircle _returnCircle;

		/// <summary>
		/// コンストラクタ
		/// </summary>
        public UseReturnCircle( ReturnCircle returnCircle )
		{
			_state = State.TimingUseReturnCircleBefore;

            _returnCircle = returnCircle;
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
			case State.TimingUseReturnCircleBefore:
				InterruptManager.Interrupt( MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.UseReturnCircleBefore, this );
                _state = State.Use;
				break;
            case State.Use:
                core.ShowWindow( Defines.WindowType.ReturnCircle );
                _state = State.UseWait;
                return false;
			case State.UseWait:
				// A reaction of -1 means still waiting, 0 means yes, and any other value ends the
				// action.
				if( core.GetWindowReaction() == -1 )
				{
					return false;
				}
                if( core.GetWindowReaction() == 0 )
				{
                    if( core.IsDeepestFloor() )
                    {
                        //ダンジョン最下層なら再確認せずに帰還する
                        _state = State.TimingUseReturnCircleAfter;
                    }
                    else
                    {
                        _state = State.ReConfirm;
                    }
				}
				else
				{
					_state = State.End;
				}
				break;
            case State.ReConfirm:
                Game.Prefab.WindowCommon windowCommon = core.ShowWindow( Defines.WindowType.Common ) as Game.Prefab.WindowCommon;
                // The yes/no window takes its texts from program text entries 5 and 6.
                // ReConfirmWait reads its answer with the same -1 and 0 rules.
                windowCommon.SetWindowParamater( Game.Prefab.WindowCommon.ButtonSetType.YesNo, core.programText.GetText( 5 ), core.programText.GetText( 6 ) );
                _state = State.ReConfirmWait;
                return false;
			case State.ReConfirmWait:
				if( core.GetWindowReaction() == -1 )
				{
					return false;
				}
                if( core.GetWindowReaction() == 0 )
                {
					_state = State.TimingUseReturnCircleAfter;
				}
                else
				{
					_state = State.End;
				}
				break;
			case State.TimingUseReturnCircleAfter:
				InterruptManager.Interrupt( MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.UseReturnCircleAfter, this );
				_state = State.Log;
				break;
			case State.Log:
                // Clear is reserved only after every required confirmation has been answered with
                // 0.
                core.ReserveChangeGameState( DungeonState.GameState.Clear );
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
