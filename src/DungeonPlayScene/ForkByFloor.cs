/*
 * Branches a skill or buff sequence on the number of floor squares chosen by a square-target rule.
 * The count is tested against four condition pairs. Then every later part in the root action's
 * action set is cancelled except one: the next part when the test passes, or the part after that
 * when it fails. Parts at or before the root are left alone. It finishes within three Update
 * calls.
 */
using System.Collections.Generic;
using Evlalin;

namespace DungeonPlayScene
{
    public class ForkByFloor : UtilityActionBase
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
        /// Squares from GetSquareTargets. Only their count matters.
        /// </summary>
        protected List<FloorPosition> _targetSquares = new List<FloorPosition>();

        public ForkByFloor(Action action, ValueFloat[] parameters) :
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
                    // A value of zero in parameter [1] limits the squares to those with no panel.
                    // Any other value takes every square the target rule returns.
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

                    if (_targetSquares.Count > 0)
                    {
                        _state = State.Try;
                    }
                    else
                    {
                        // An empty square list skips the comparisons and takes the failure branch.
                        success = false;
                        _state = State.TryWait;
                    }
                    break;
                case State.Try:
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
                    // The parent action's success is always cleared, because the outcome is
                    // expressed only by which part survives.
                    parentAction.success = false;

                    ActionManager.CharaSkillActionSet skillActionSet = rootAction.actionSet as ActionManager.CharaSkillActionSet;
                    ActionManager.BuffActionSet buffActionSet = rootAction.actionSet as ActionManager.BuffActionSet;
                    // part.skillPartsIndex is read for every later sibling below, so the branch
                    // expects the root action to be a SkillParts.
                    SkillParts part = rootAction as SkillParts;

                    if (skillActionSet != null)
                    {
                        foreach (CharaSkillParts parts in skillActionSet._skillPartsList.Keys)
                        {
                            SkillParts p = parts as SkillParts;
                            // Only parts with a higher index than the root are affected. Earlier
                            // parts keep running in both branches.
                            if (parts != rootAction && p != null && p.skillPartsIndex > part.skillPartsIndex)
                            {
                                // Example: with the root at index 3, a pass keeps index 4 and
                                // cancels 5, 6 and later, while a fail keeps 5 and cancels 4, 6
                                // and later.
                                if (success)
                                {
                                    if (p.skillPartsIndex != part.skillPartsIndex + 1)
                                    {
                                        parts.RequestCancel();
                                    }
                                }
                                else
                                {
                                    if (p.skillPartsIndex != part.skillPartsIndex + 2)
                                    {
                                        parts.RequestCancel();
                                    }
                                }
                            }
                        }
                    }
                    else if (buffActionSet != null)
                    {
                        foreach (BuffPartsBase parts in buffActionSet._skillPartsList.Keys)
                        {
                            // Buff parts that are not SkillParts give a null p and are never
                            // cancelled by this branch.
                            SkillParts p = parts as SkillParts;
                            if (parts != rootAction && p != null && p.skillPartsIndex > part.skillPartsIndex)
                            {
                                if (success)
                                {
                                    if (p.skillPartsIndex != part.skillPartsIndex + 1)
                                    {
                                        parts.RequestCancel();
                                    }
                                }
                                else
                                {
                                    if (p.skillPartsIndex != part.skillPartsIndex + 2)
                                    {
                                        parts.RequestCancel();
                                    }
                                }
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
