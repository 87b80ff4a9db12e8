/*
 * Counts the floor squares chosen by a square-target rule, optionally only those without a panel,
 * and tests that count against up to four comparison pairs. Unlike the other checks, it writes the
 * inverse of its result into the parent action's success. When the count fails, the other parts
 * sharing the root action's skill or buff action set are asked to cancel, and the first skill part
 * writes a log line. It finishes within three Update calls.
 */
using System.Collections.Generic;
using Evlalin;

namespace DungeonPlayScene
{
    public class CheckFloor : UtilityActionBase
    {
        protected enum State
        {
            Target,
            Try,
            TryWait,
            End
        }

        protected State _state;
        protected ValueFloat[] _parameters;
        /// <summary>
        /// Squares returned by GetSquareTargets. Only their count is used.
        /// </summary>
        protected List<FloorPosition> _targetSquares = new List<FloorPosition>();

        public CheckFloor(Action action, ValueFloat[] parameters) :
        base(action)
        {
            _state = State.Target;
            _parameters = parameters;

            success = false;
        }

        public override bool Update()
        {
            DungeonCore core = DungeonCore.Instance;

            switch (_state)
            {
                case State.Target:
                    // A value of zero in parameter [1] keeps only the squares where panelManager
                    // holds no panel. Any other value keeps every square returned.
                    if (_parameters[1].value == 0.0f)
                    {
                        _targetSquares.AddRange(GetSquareTargets(
                            (MinoType.SquareTarget)_parameters[0].value,
                            (FloorPosition square) =>
                            {
                                return core.panelManager[square.col, square.row] == null;
                            }));
                    }
                    else
                    {
                        _targetSquares.AddRange(GetSquareTargets(
                            (MinoType.SquareTarget)_parameters[0].value, null));
                    }

                    // With no squares at all, the comparisons are skipped and the check fails.
                    if (_targetSquares.Count > 0)
                    {
                        _state = State.Try;
                    }
                    else
                    {
                        success = false;
                        _state = State.TryWait;
                    }
                    break;
                case State.Try:
                    // Example: with 3 squares, num is 3.0 and all four condition pairs in [2] to
                    // [9] must accept 3.
                    float num = _targetSquares.Count;

                    if (CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[2].value, _parameters[3].value, num)
                        && CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[4].value, _parameters[5].value, num)
                        && CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[6].value, _parameters[7].value, num)
                        && CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[8].value, _parameters[9].value, num))
                    {
                        success = true;
                    }

                    _state = State.TryWait;
                    break;
                case State.TryWait:
                    // parentAction.success becomes true when the check fails and false when it
                    // passes.
                    parentAction.success = !success;
                    if (!success)
                    {
                        // On failure, the root action stays and every other part in its action set
                        // is asked to cancel.
                        ActionManager.CharaSkillActionSet skillActionSet = rootAction.actionSet as ActionManager.CharaSkillActionSet;
                        ActionManager.BuffActionSet buffActionSet = rootAction.actionSet as ActionManager.BuffActionSet;
                        if (skillActionSet != null)
                        {
                            foreach (CharaSkillParts parts in skillActionSet._skillPartsList.Keys)
                            {
                                if (parts != rootAction)
                                {
                                    parts.RequestCancel();
                                }
                            }
                        }
                        else if (buffActionSet != null)
                        {
                            foreach (BuffPartsBase parts in buffActionSet._skillPartsList.Keys)
                            {
                                if (parts != rootAction)
                                {
                                    parts.RequestCancel();
                                }
                            }
                        }
                        if (rootAction.actionType == ActionType.CharaSkill)
                        {
                            SkillParts part = rootAction as SkillParts;

                            // Only the part at skillPartsIndex 0 writes the log line.
                            if (part != null && part.skillPartsIndex == 0)
                            {
                                PutSituationMessage(CommonProgramText.LogMessage.Txt90012);
                            }
                        }
                    }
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
