/*
 * Checks one property of each character chosen by a party-target rule, visiting the characters one
 * at a time in random order. A character passes when the selected property satisfies the
 * configured comparisons. When every character passes, the action ends with the parent action's
 * success cleared and nothing else changes. When any character fails, or no character is found,
 * the other skill or buff parts sharing the root action's action set are asked to cancel, and the
 * first skill part writes a log line. The work runs as a state machine across repeated Update
 * calls until State.End.
 */
using System.Collections.Generic;
using Evlalin;
using Backup;
using System.Linq;
using UnityEngine;

namespace DungeonPlayScene
{
    public class CheckChara : UtilityActionBase
    {
        protected enum State
        {
            Target,
            NextTarget,
            Try,
            TryWait,
            End
        }

        protected State _state;
        /// <summary>
        /// Layout: [0] is the party target, [1] is the character parameter, and [2] to [9] are four
        /// pairs, each a comparison condition followed by its operand.
        /// </summary>
        protected ValueFloat[] _parameters;
        /// <summary>
        /// Pool of characters still to check. Each character is taken out once it has been picked,
        /// so no character is tested twice.
        /// </summary>
        protected List<Character> _targetCharacters = new List<Character>();

        public CheckChara(Action action, ValueFloat[] parameters) :
        base(action)
        {
            _state = State.Target;
            _parameters = parameters;
        }

        public override bool Update()
        {
            switch (_state)
            {
                case State.Target:
                    Character startCharacter = null;
                    // The search starts from the owning character, or from the host of the owning
                    // party buff when there is no owning character.
                    if (ownerCharacter != null)
                    {
                        startCharacter = ownerCharacter;
                    }
                    else if (ownerPartyBuff.hostCharacter != null)
                    {
                        startCharacter = ownerPartyBuff.hostCharacter;
                    }
                    _targetCharacters.AddRange(GetPartyTargetCharacters((MinoType.PartyTarget)_parameters[0].value, startCharacter, null, true));

                    // An empty pool goes straight to TryWait with success false, which takes the
                    // failure path.
                    if (_targetCharacters.Count > 0)
                    {
                        _state = State.NextTarget;
                    }
                    else
                    {
                        success = false;
                        _state = State.TryWait;
                    }
                    break;
                case State.NextTarget:
                    targetCharacter = null;
                    if (_targetCharacters.Count > 0)
                    {
                        // Random.Range with int bounds excludes the upper bound, so the index
                        // always falls inside the pool.
                        targetCharacter = _targetCharacters[UnityEngine.Random.Range(0, _targetCharacters.Count)];
                        _targetCharacters.Remove(targetCharacter);
                    }
                    if (targetCharacter != null)
                    {
                        // success is reset for each target, so a result from the previous
                        // character never carries over.
                        success = false;
                        _state = State.Try;
                    }
                    else
                    {
                        // Reaching an empty pool means every target passed. The action then ends
                        // with no cancellation and no log line.
                        parentAction.success = false;
                        _state = State.End;
                    }
                    break;
                case State.Try:
                    bool is_vailed = false;
                    float num = 0.0f;

                    switch ((MinoType.CharaParameter)_parameters[1].value)
                    {
                        case MinoType.CharaParameter.Attack:
                        case MinoType.CharaParameter.Defence:
                        case MinoType.CharaParameter.SkillStock:
                        case MinoType.CharaParameter.SkillCharge:
                        case MinoType.CharaParameter.EquipmentAnyOne:
                        case MinoType.CharaParameter.EquipmentAll:
                             break;
                        case MinoType.CharaParameter.AutoSkillAnyOne:
                            
                            // The check passes on the first valid auto-skill slot that meets all
                            // four pairs: skill ID, level twice (so the level can be bounded from
                            // both sides), and the character ID.
                            foreach (var autoSkill in targetCharacter.GetCharacter().autoSkillInfo)
                            {
                                if (autoSkill.autoSkillID.value == Game.Defines.InvalidID)
                                {
                                    continue;
                                }
                                else if (CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[2].value, _parameters[3].value, autoSkill.autoSkillID.value)
                                    && CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[4].value, _parameters[5].value, autoSkill.level.value)
                                    && CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[6].value, _parameters[7].value, autoSkill.level.value)
                                    && CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[8].value, _parameters[9].value, targetCharacter.GetCharaID()))
                                {
                                    success = true;
                                    break;
                                }
                            }
                            break;
                        case MinoType.CharaParameter.AutoSkillAll:
                            bool all_invalid = true;
                            bool all_is_vailed = true;
                            // Example: with slots A (valid and passing), B (invalid and skipped)
                            // and C (valid but failing), all_is_vailed becomes false at C and the
                            // character fails.
                            foreach (var autoSkill in targetCharacter.GetCharacter().autoSkillInfo)
                            {
                                if (autoSkill.autoSkillID.value == Game.Defines.InvalidID)
                                {
                                    continue;
                                }
                                all_invalid = false;
                                if (!CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[2].value, _parameters[3].value, autoSkill.autoSkillID.value)
                                    || !CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[4].value, _parameters[5].value, autoSkill.level.value)
                                    || !CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[6].value, _parameters[7].value, autoSkill.level.value)
                                    || !CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[8].value, _parameters[9].value, targetCharacter.GetCharaID()))
                                {
                                    all_is_vailed = false;
                                    break;
                                }
                            }
                            // When every slot is invalid, success keeps the false value set in
                            // NextTarget.
                            if (!all_invalid)
                            {
                                success = all_is_vailed;
                            }
                            break;
                        // Only the first pair is used for chara ID and unique chara ID.
                        case MinoType.CharaParameter.CharaID:
                            success = CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[2].value, _parameters[3].value, targetCharacter.GetCharaID());
                            break;
                        case MinoType.CharaParameter.UniqueCharaID:
                            success = CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[2].value, _parameters[3].value, targetCharacter.uniqueCharaID);
                            break;
                        case MinoType.CharaParameter.PowerUpCount:
                            // PowerUpCount is the only parameter here that uses the shared numeric
                            // block below, with the soul boost count as its value.
                            is_vailed = true;
                            num = targetCharacter.GetCharacter().soulBoostCount;
                            break;
                    }

                    // The numeric block applies only when is_vailed is set, and then the same
                    // number must meet all four pairs.
                    if (is_vailed && CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[2].value, _parameters[3].value, num)
                        && CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[4].value, _parameters[5].value, num)
                        && CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[6].value, _parameters[7].value, num)
                        && CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[8].value, _parameters[9].value, num))
                    {
                        success = true;
                    }

                    _state = State.TryWait;
                    break;
                case State.TryWait:
                    parentAction.success = false;
                    // A pass loops back to NextTarget, so the check as a whole passes only if
                    // every target passes.
                    if (success)
                    {
                        _state = State.NextTarget;
                    }
                    else
                    {
                        // The root action is left running while every other part in its skill or
                        // buff action set is asked to cancel.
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

                            // Only the part at skillPartsIndex 0 logs. On this failure path
                            // success is false, so parentAction.success is set to true.
                            if (part != null && part.skillPartsIndex == 0)
                            {
                                PutSituationMessage(CommonProgramText.LogMessage.Txt90012);
                                parentAction.success = !success;
                            }
                        }

                        _state = State.End;
                    }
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
