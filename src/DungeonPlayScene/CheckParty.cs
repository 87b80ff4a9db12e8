/*
 * Tests one party-wide value selected by parameter [0] and, on failure, cancels the other parts
 * sharing the root action's skill or buff action set. Numeric values such as HP, attack and combo
 * bonus must meet four condition pairs in [1] to [8]. The two bonus flags are copied straight into
 * success. The party-character options test the character ID, unique ID, rarity and level of each
 * character in the party. The check runs in one Update, and a second Update applies the result and
 * ends the action.
 */
using System.Linq;
using Evlalin;
using Backup;

namespace DungeonPlayScene
{
    public class CheckParty : UtilityActionBase
    {
        protected enum State
        {
            Try,
            TryWait,
            End
        }

        protected State _state;
        protected ValueFloat[] _parameters;

        public CheckParty(Action action, ValueFloat[] parameters) :
        base(action)
        {
            _state = State.Try;
            _parameters = parameters;

            success = false;
        }

        public override bool Update()
        {
            DungeonCore core = DungeonCore.Instance;

            switch (_state)
            {
                case State.Try:
                    // is_vailed marks a parameter that produced a number for the shared comparison
                    // block below.
                    bool is_vailed = false;
                    float num = 0.0f;
                    Character[] targetCharacters;

                    switch ((MinoType.PartyParameter)_parameters[0].value)
                    {
                        case MinoType.PartyParameter.HP:
                            is_vailed = true;
                            num = core.player.GetHP();
                            break;
                        case MinoType.PartyParameter.MaxHP:
                            is_vailed = true;
                            num = core.player.GetMaxHP();
                            break;
                        case MinoType.PartyParameter.HPPercentage:
                            is_vailed = true;
                            // The percentage is truncated: 37 HP out of 120 gives 30.83, which
                            // becomes 30.
                            num = (int)(core.player.GetHP() * 100.0f / core.player.GetMaxHP());
                            break;
                        case MinoType.PartyParameter.Attack:
                            is_vailed = true;
                            num = core.player.GetAttack();
                            break;
                        case MinoType.PartyParameter.Defence:
                            is_vailed = true;
                            num = core.player.GetDefense();
                            break;
                        case MinoType.PartyParameter.ComboBonus:
                            is_vailed = true;
                            num = core.combo.GetBonus();
                            break;
                        case MinoType.PartyParameter.NotDistributeSoul:
                            break;
                        case MinoType.PartyParameter.BuffCount:
                            break;
                        case MinoType.PartyParameter.DebuffCount:
                            break;
                        case MinoType.PartyParameter.AcquiredTacticalBonusFlag:
                            // Both bonus flags set success directly and leave is_vailed false, so
                            // the numeric block is skipped.
                            success = core.IsTacticaled();
                            break;
                        case MinoType.PartyParameter.AcquiredFloorCompleteBonusFlag:
                            success = core.IsGotCompleteBonus();
                            break;
                        case MinoType.PartyParameter.PossessingItemFlag:
                            break;
                        case MinoType.PartyParameter.PossessingItemID:
                            break;
                        case MinoType.PartyParameter.PartyCharacterAnyOne:
                            // Passes on the first party member that meets all four pairs, in the
                            // order: chara ID, unique ID, rarity, level.
                            targetCharacters = GetPartyTargetCharacters(MinoType.PartyTarget.All, ownerCharacter, null, true);
                            foreach (Character character in targetCharacters)
                            {
                                if (CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[1].value, _parameters[2].value, character.GetCharaID())
                                    && CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[3].value, _parameters[4].value, character.uniqueCharaID)
                                    && CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[5].value, _parameters[6].value, (int)Table.CharaTable.GetCharaRarity(character.GetCharaID()))
                                    && CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[7].value, _parameters[8].value, character.GetCharacter().level))
                                {
                                    success = true;
                                    break;
                                }
                            }
                            break;
                        case MinoType.PartyParameter.PartyCharacterAll:
                            targetCharacters = GetPartyTargetCharacters(MinoType.PartyTarget.All, ownerCharacter, null, true);
                            // success starts true and only a failing member clears it, so an empty
                            // party passes.
                            success = true;
                            foreach (Character character in targetCharacters)
                            {
                                if (!CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[1].value, _parameters[2].value, character.GetCharaID())
                                    || !CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[3].value, _parameters[4].value, character.uniqueCharaID)
                                    || !CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[5].value, _parameters[6].value, (int)Table.CharaTable.GetCharaRarity(character.GetCharaID()))
                                    || !CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[7].value, _parameters[8].value, character.GetCharacter().level))
                                {
                                    success = false;
                                    break;
                                }
                            }
                            break;
                        case MinoType.PartyParameter.PartyEquipmentAnyOne:
                            break;
                        case MinoType.PartyParameter.PartyEquipmentAll:
                            break;
                        case MinoType.PartyParameter.PartyAutoSkillAnyOne:
                            break;
                        case MinoType.PartyParameter.PartyAutoSkillAll:
                            break;
                        case MinoType.PartyParameter.PartyBuffAnyOne:
                            break;
                        case MinoType.PartyParameter.PartyBuffAll:
                            break;
                        case MinoType.PartyParameter.PartyDebuffAnyOne:
                            break;
                        case MinoType.PartyParameter.PartyDebuffAll:
                            break;
                    }

                    // One value is tested against all four pairs, so they can bound it from
                    // several sides at once.
                    if (is_vailed && CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[1].value, _parameters[2].value, num)
                        && CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[3].value, _parameters[4].value, num)
                        && CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[5].value, _parameters[6].value, num)
                        && CheckComparisonCondition((MinoType.NumComparisonCondition)_parameters[7].value, _parameters[8].value, num))
                    {
                        success = true;
                    }

                    _state = State.TryWait;
                    break;
                case State.TryWait:
                    // parentAction.success is cleared first, and is changed again only on the
                    // failure path of the first skill part.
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
                        // Only a skill root at skillPartsIndex 0 logs, and there
                        // parentAction.success becomes true, because success is false at this
                        // point.
                        if (rootAction.actionType == ActionType.CharaSkill)
                        {
                            SkillParts part = rootAction as SkillParts;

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
