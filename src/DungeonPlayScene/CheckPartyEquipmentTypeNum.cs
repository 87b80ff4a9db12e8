/*
 * Counts the equipped items across the whole party whose equipment category matches parameter [0],
 * then tests the count with one condition pair in [1] and [2]. On failure, the other parts sharing
 * the root action's skill or buff action set are asked to cancel, and the first skill part writes
 * a log line. It finishes within two Update calls.
 */
using System.Linq;
using Evlalin;

namespace DungeonPlayScene
{
    public class CheckPartyEquipmentTypeNum : UtilityActionBase
    {
        protected enum State
        {
            Try,
            TryWait,
            End
        }

        protected State _state;
        protected ValueFloat[] _parameters;

        public CheckPartyEquipmentTypeNum(Action action, ValueFloat[] parameters) :
        base(action)
        {
            _state = State.Try;
            _parameters = parameters;

            success = false;
        }

        public override bool Update()
        {
            switch (_state)
            {
                case State.Try:
                    float num = 0.0f;

                    // The count covers every equipment slot of every character that
                    // GetPartyTargetCharacters returns for PartyTarget.All.
                    var characters = GetPartyTargetCharacters(MinoType.PartyTarget.All, null);
                    foreach (var character in characters)
                    {
                        foreach (var equipment in character.GetCharacter().equipmentInfos)
                        {
                            // Empty slots with the invalid ID are skipped before the table lookup.
                            // Example: two members, each with two matching items and one empty
                            // slot, give num = 4.
                            if (equipment.equipmentID.value != Game.Defines.InvalidID
                                && Table.EquipmentTable.GetEquipmentCategory(equipment.equipmentID.value) == (MinoType.EquipmentCategory)_parameters[0].value)
                            {
                                num += 1.0f;
                            }
                        }
                    }

                    // success starts false in the constructor and is only ever set to true, so a
                    // count that fails the pair leaves it false.
                    if (CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[1].value, _parameters[2].value, num))
                    {
                        success = true;
                    }

                    _state = State.TryWait;
                    break;
                case State.TryWait:
                    // parentAction.success is cleared first. Only the failure branch for the first
                    // skill part changes it again.
                    parentAction.success = false;
                    if (!success)
                    {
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

                            // For a skill root at skillPartsIndex 0, the log line is written and
                            // parentAction.success becomes true, because success is false here.
                            if (part != null && part.skillPartsIndex == 0)
                            {
                                PutSituationMessage(CommonProgramText.LogMessage.Txt90012);
                                parentAction.success = !success;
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
