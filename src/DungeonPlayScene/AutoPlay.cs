/*
 * Runs one automatic turn in the dungeon as a small state machine that Update advances once per
 * frame. It first waits out a short effect delay. On a later frame it picks one target from the
 * DungeonCore managers in a fixed priority order. On the frame after that it performs that single
 * action and moves to End, which IsEnd reports. Choosing and acting happen on different frames, so
 * the chosen object is carried between them in the target fields.
 */
using UnityEngine;


namespace DungeonPlayScene
{
    public class AutoPlay : SystemActionBase
    {
        #region Config
        /// <summary>
        /// Seconds to wait before judging. At a steady 60 fps (deltaTime about 0.0167) the
        /// countdown crosses zero after about 12 frames.
        /// </summary>
        protected const float effectWait = 0.2f;
        #endregion
        //状態
        protected enum State
        {
            Wait,
            Judge,
            AttackMonster,
            OpenPanel,
            UseStairs,
            UseClearGate,
            /// <summary>
            /// Final state. No case in Update handles it, so once it is reached, further Update
            /// calls change nothing and return true.
            /// </summary>
            End
        }

        //状態保存
        protected State _state;
        //エフェクトの余韻時間
        protected float _effectWait;

        /// <summary>
        /// Each new instance starts in Wait with the full delay, so it always pauses before it
        /// looks for a target.
        /// </summary>
        public AutoPlay()
        {
            _state = State.Wait;
            _effectWait = effectWait;
        }

        void Initialise()
        {}

        /// <summary>
        /// Returns false only while the delay is still counting down. Every other call returns
        /// true, including the calls that judge, act or sit in End.
        /// </summary>
        public override bool Update()
        {
            DungeonCore dungeonCore = DungeonCore.Instance;
            switch (_state)
            {
                case State.Wait:
                    {
                        // On the frame the countdown reaches zero or below, only the state
                        // changes. The break leads to return true, so Judge runs on the next call,
                        // not on this one.
                        if (_effectWait <= 0)
                        {
                            _state = State.Judge;
                        }
                        else
                        {
                            _effectWait -= Time.deltaTime;
                            return false;
                        }
                        break;
                    }

                case State.Judge:
                    {
                        {
                            // First priority is the first locatable visible monster that is not
                            // mimicking.
                            Monster[] locatableList = dungeonCore.monsterManager.GetLocatableVisibleObjects(monster => !monster.IsMimicking());

                            if (locatableList.Length > 0)
                            {
                                targetMonster = locatableList[0];
                                _state = State.AttackMonster;
                            }
                        }

                        if (_state == State.Judge)
                        {
                            // Scans columns x 0..5 and rows z 0..4 (the indexer takes [z, x]) and
                            // stops at the first non-null panel. If all 30 are null, targetPanel
                            // ends as null from the last read, so a panel left over from an
                            // earlier pass cannot survive.
                            for (int x = 0; x < 6; x++)
                            {
                                for (int z = 0; z < 5; z++)
                                {
                                    targetPanel = dungeonCore.panelManager[z, x];
                                    if (targetPanel != null) break;
                                }
                                if (targetPanel != null) break;
                            }

                            if (targetPanel != null)
                            {
                                _state = State.OpenPanel;
                            }
                        }

                        if (_state == State.Judge)
                        {
                            // Third priority repeats the monster query with null in place of the
                            // non-mimicking predicate. A monster passed over in the first check
                            // can therefore still be picked here, but only when no panel was
                            // found.
                            Monster[] locatableList = dungeonCore.monsterManager.GetLocatableVisibleObjects(null);

                            if (locatableList.Length > 0)
                            {
                                targetMonster = locatableList[0];
                                _state = State.AttackMonster;
                            }
                        }

                        if (_state == State.Judge)
                        {
                            // Fourth priority is stairs. They are tried only when no monster or
                            // panel was picked.
                            Stairs[] locatableList = dungeonCore.stairsManager.GetLocatableVisibleObjects(null);

                            if (locatableList.Length > 0)
                            {
                                targetStairs = locatableList[0];
                                _state = State.UseStairs;
                            }
                        }

                        if (_state == State.Judge)
                        {
                            // Fifth and last priority is the return circle.
                            ReturnCircle[] locatableList = dungeonCore.returnCircleManager.GetLocatableVisibleObjects(null);

                            if (locatableList.Length > 0)
                            {
                                targetReturnCircle = locatableList[0];
                                _state = State.UseClearGate;
                            }
                        }

                        if (_state == State.Judge)
                        {
                            // Nothing was found, so the turn ends without any action.
                            _state = State.End;
                        }
                        break;
                    }

                // Each action state makes exactly one call and goes straight to End, so one
                // instance acts at most once.
                case State.AttackMonster:
                    {
                        dungeonCore.TapedMonster(targetMonster);
                        _state = State.End;
                        break;
                    }

                case State.OpenPanel:
                    {
                        dungeonCore.TouchedPanel(targetPanel);
                        _state = State.End;
                        break;
                    }

                case State.UseStairs:
                    {
                        // Stairs and the clear gate are not touched directly. A game-state change
                        // is reserved on DungeonCore instead.
                        dungeonCore.ReserveChangeGameState(DungeonState.GameState.MoveFloor);
                        _state = State.End;
                        break;
                    }

                case State.UseClearGate:
                    {
                        dungeonCore.ReserveChangeGameState(DungeonState.GameState.Clear);
                        _state = State.End;
                        break;
                    }
            }

            return true;
        }

        /// <summary>
        /// True only after an action was taken or Judge found nothing to do.
        /// </summary>
        public override bool IsEnd()
        {
            return _state == State.End;
        }
    }
}
