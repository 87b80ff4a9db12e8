/*
 * Drives the dungeon's game-state transitions in stages so that interrupts and listeners can run
 * between leaving one state and entering the next. Change records a target state and marks a
 * transition pending; Update, polled repeatedly, walks the ChangeState stages in enum order: fire
 * ChangingState, raise the current state's after-interrupt, fire ChangingStateInterval, raise the
 * target's before-interrupt, then commit the target, log it and fire ChangedState. After an
 * interrupt or interval step, Update returns early when ActionManager holds queued actions, and
 * the next call resumes at the following stage. _gameState changes only in the final stage, so
 * GetState reports the old state throughout a transition.
 */
using Game;
using MinoType;

namespace DungeonPlayScene
{
    public class DungeonState
    {
        /// <summary>
        /// Working means no transition is pending; any other value names the next stage Update will
        /// run.
        /// </summary>
        private ChangeState _changeState = ChangeState.Working;
        private IntervalState _intervalState = IntervalState.Max;
        /// <summary>
        /// Max means no state has been entered yet, which Change uses to skip the leave-old-state
        /// stages.
        /// </summary>
        private GameState _gameState = GameState.Max;
        /// <summary>
        /// Target of the pending transition, copied into _gameState only in the Initialise stage.
        /// </summary>
        private GameState _reserveGameState = GameState.Max;
        /// <summary>
        /// Raised by Change with (current, target) as soon as a transition is requested, before any
        /// stage runs.
        /// </summary>
        public event ChangeStateEventHandler ReservedChangeState = null;
        /// <summary>
        /// ChangingState and ChangingStateInterval receive (current, target) while the old state is
        /// still active; ChangedState receives (previous, new) after the commit.
        /// </summary>
        public event ChangeStateEventHandler ChangingState = null;
        public event ChangeStateEventHandler ChangingStateInterval = null;
        public event ChangeStateEventHandler ChangedState = null;

        public enum GameState
        {
            Start = 0,          //ダンジョン突入時
            Wait,               //待ち状態
            Attack,             //攻撃している
            PanelOpen,          //パネルを開いている
            MoveFloor,          //フロア移動
            UseSkill,           //スキルを使用している
            UseItem,            //アイテムを使用している
            GetItem,            //アイテムを取得した
            GetIngredient,      //食材を取得した
            GetCookware,        //料理器具を取得した
            GetGold,            //ゴールドを取得した
            GetEquipment,       //装備品を取得した
            MonsterAction,      //モンスターの動作
            Clear,              //攻略達成
            GameOver,           //ゲームオーバー

            Max
        }

        public enum IntervalState
        {
            DungeonStart = 0,
            DungeonEnd,
            FloorStart,
            FloorEnd,
            TurnStart,
            TurnEnd,
            PlayerPhaseStart,
            PlayerPhaseEnd,
            MonsterPhaseStart,
            MonsterPhaseEnd,

            Max,
        }

        /// <summary>
        /// Indexed by (int)GameState for the log line, so its order must match the enum; Max has no
        /// entry.
        /// </summary>
        private string[] _gameStateName = new string[]
        {
            "開始", "待機", "攻撃", "パネルオープン", "フロア移動", "スキル使用", "アイテム使用", "アイテム取得",
            "食材取得", "調理器具取得", "ゴールド取得", "装備品取得", "モンスター行動", "クリア", "ゲームオーバー"
        };

        /// <summary>
        /// One row per GameState in enum order, with the before timing at index 0 and the after
        /// timing at 1 as InterruptAroundTime orders them; Max has no row, so neither the current
        /// nor the target state may be Max when an interrupt stage runs.
        /// </summary>
        private InterruptTiming[][] _gameStateInterrupt = new InterruptTiming[][]
        {
            new InterruptTiming[] { InterruptTiming.StartStateBefore, InterruptTiming.StartStateAfter },
            new InterruptTiming[] { InterruptTiming.WaitStateBefore, InterruptTiming.WaitStateAfter },
            new InterruptTiming[] { InterruptTiming.AttackStateBefore, InterruptTiming.AttackStateAfter },
            new InterruptTiming[] { InterruptTiming.PanelOpenStateBefore, InterruptTiming.PanelOpenStateAfter },
            new InterruptTiming[] { InterruptTiming.MoveFloorStateBefore, InterruptTiming.MoveFloorStateAfter },
            new InterruptTiming[] { InterruptTiming.UseSkillStateBefore, InterruptTiming.UseSkillStateAfter },
            new InterruptTiming[] { InterruptTiming.UseItemStateBefore, InterruptTiming.UseItemStateAfter },
            new InterruptTiming[] { InterruptTiming.GetItemStateBefore, InterruptTiming.GetItemStateAfter },
            new InterruptTiming[] { InterruptTiming.GetIngredientStateBefore, InterruptTiming.GetIngredientStateAfter },
            new InterruptTiming[] { InterruptTiming.GetCookwareStateBefore, InterruptTiming.GetCookwareStateAfter },
            new InterruptTiming[] { InterruptTiming.GetGoldStateBefore, InterruptTiming.GetGoldStateAfter },
            new InterruptTiming[] { InterruptTiming.GetEquipmentStateBefore, InterruptTiming.GetEquipmentStateAfter },
            new InterruptTiming[] { InterruptTiming.MonsterActionStateBefore, InterruptTiming.MonsterActionStateAfter },
            new InterruptTiming[] { InterruptTiming.ClearStateBefore, InterruptTiming.ClearStateAfter },
            new InterruptTiming[] { InterruptTiming.GameOverStateBefore, InterruptTiming.GameOverStateAfter },
        };

        /// <summary>
        /// Values are listed in the order Update advances through them, from Finalise to Initialise
        /// and back to Working.
        /// </summary>
        public enum ChangeState
        {
            Working = 0,            //通常状態
            Finalise,               //終了
            InterruptStateAfter,    //割り込み処理（現在の状態の後）
            InterruptIntervalBefore,//割り込み処理（間隔の前）
            Interval,               //間隔
            InterruptIntervalAfter, //割り込み処理（間隔の後）
            InterruptStateBefore,   //割り込み処理（次の状態の前）
            Initialise,             //初期化

            Max,
        }

        private enum InterruptAroundTime
        {
            Before = 0,
            After,

            Max,
        }

        private void Initialise()
        {
        }

        public void Update()
        {
            // Despite its name, true keeps the loop running; setting it false ends the loop once
            // the current stage has advanced _changeState.
            bool isExit = true;
            while (isExit)
            {
                // With no transition pending the loop ends at once, so Update does nothing while
                // idle.
                if (_changeState == ChangeState.Working)            //通常状態だったらイベント実行
                {
                    isExit = false;
                    continue;
                }

                switch (_changeState)
                {
                case ChangeState.Finalise:
                    if (ChangingState != null)
                    {
                        ChangingState(_gameState, _reserveGameState);
                    }

                    _changeState = ChangeState.InterruptStateAfter;
                    break;
                case ChangeState.InterruptStateAfter:
                    // Raises the interrupt for leaving the current state; if that queues actions,
                    // Update stops here and a later call resumes at InterruptIntervalBefore.
                    InterruptManager.Interrupt(InterruptSource.PlayerNormalAction, _gameStateInterrupt[(int)_gameState][(int)InterruptAroundTime.After]);
                    _changeState = ChangeState.InterruptIntervalBefore;
                    if (!ActionManager.IsEmpty())
                    {
                        isExit = false;
                    }
                    break;
                // Does no work of its own; it only moves on to Interval.
                case ChangeState.InterruptIntervalBefore:
                    _changeState = ChangeState.Interval;
                    break;
                case ChangeState.Interval:
                    if (ChangingStateInterval != null)
                    {
                        ChangingStateInterval(_gameState, _reserveGameState);
                    }

                    _changeState = ChangeState.InterruptIntervalAfter;
                    if (!ActionManager.IsEmpty())
                    {
                        isExit = false;
                    }
                    break;
                case ChangeState.InterruptIntervalAfter:
                    // The loop body runs at most once: it steps _intervalState forward by one
                    // while it is below Max.
                    while (_intervalState < IntervalState.Max)
                    {
                        _intervalState += 1;
                        break;
                    }
                    // _intervalState starts at Max and is never lowered, so every change runs the
                    // interval step once and goes on to the next state's before-interrupt.
                    if (_intervalState < IntervalState.Max)
                    {
                        _changeState = ChangeState.InterruptIntervalBefore;
                    }
                    else
                    {
                        _changeState = ChangeState.InterruptStateBefore;
                    }
                    break;
                case ChangeState.InterruptStateBefore:
                    // Uses the target's row, so this before-interrupt belongs to the state being
                    // entered, while the after-interrupt above used the state being left.
                    InterruptManager.Interrupt(InterruptSource.PlayerNormalAction, _gameStateInterrupt[(int)_reserveGameState][(int)InterruptAroundTime.Before]);
                    _changeState = ChangeState.Initialise;
                    if (!ActionManager.IsEmpty())
                    {
                        isExit = false;
                    }
                    break;
                case ChangeState.Initialise:
                    // Kept so ChangedState can report the state that was left.
                    GameState beforeState = _gameState;
                    _gameState = _reserveGameState;
                    Evlalin.Debug.Log("ChangeState: " + _gameStateName[(int)_gameState]);

                    if (ChangedState != null)
                    {
                        ChangedState(beforeState, _gameState);
                    }
                    _changeState = ChangeState.Working;
                    break;
                }
            }
        }

        public GameState GetState()
        {
            return _gameState;
        }

        public void Change(GameState state)
        {
            // Calling Change during a transition overwrites the target and restarts at Finalise,
            // so ChangingState and the current state's after-interrupt fire again for the old
            // state.
            _reserveGameState = state;

            // On the first call _gameState is still Max, which has no interrupt row, so the leave
            // stages are skipped; e.g. Change(Start) on a fresh object runs InterruptStateBefore,
            // then Initialise.
            if (_gameState == GameState.Max) //初期化していなかったら終了状態へは遷移させない
            {
                _changeState = ChangeState.InterruptStateBefore;
            }
            else
            {
                _changeState = ChangeState.Finalise;
            }

            // Fires before any Update stage, so listeners see the request even if the transition
            // later pauses for queued actions.
            if (ReservedChangeState != null)
            {
                ReservedChangeState(_gameState, _reserveGameState);
            }
        }

        /// <summary>
        /// Stays true from Change until the Initialise stage finishes, including while Update is
        /// paused on queued actions.
        /// </summary>
        public bool IsChanging()
        {
            return _changeState != ChangeState.Working;
        }

        /// <summary>
        /// beforeState and afterState mean current and target for the first three events, and
        /// previous and new for ChangedState.
        /// </summary>
        public delegate void ChangeStateEventHandler(GameState beforeState, GameState afterState);
    }
}
