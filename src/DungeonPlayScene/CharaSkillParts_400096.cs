/*
 * Strips soul boosts from party members as a skill effect, advancing a state machine by one state
 * per call to Update until IsEnd reports the End state. Targets are members whose soul boost count
 * is above zero. An effect plays on each target, and after a short timed wait up to parameter [0]
 * boosts are removed from each. Party HP is then clamped to the new maximum, the status view is
 * refreshed, and the amounts are logged. _targetCharacters and _addValues are filled in earlier
 * states and read in later ones, so the states must run in their declared order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Action = DungeonPlayScene.Action;

namespace DungeonPlayScene
{
    public class CharaSkillParts_400096 : CharaSkillParts
    {
        /// <summary>
        /// One effect resource, played at the position of every target in the SkillPartsEffect
        /// state.
        /// </summary>
        private static readonly Action.EffectResourceData[] effectFileInfos =
            new Action.EffectResourceData[] { new Action.EffectResourceData("SkillReducePowerUp", 6) };

        /// <summary>
        /// No buffs are used, so an empty array is returned.
        /// </summary>
        private static readonly uint[] useBuffData = { };

        /// <summary>
        /// Seconds, because the wait state subtracts Time.deltaTime from it.
        /// </summary>
        protected const float effectWait = 0.1f;
        protected State _state;
        protected List<Character> _targetCharacters = new List<Character>();
        protected float _effectWait;
        /// <summary>
        /// Amount actually removed from each character, written in SubPowerup and read in Log;
        /// Dictionary.Add throws if a character appears twice in the target list.
        /// </summary>
        protected Dictionary<Character, int> _addValues = new Dictionary<Character, int>();

        protected enum State
        {
            Target,
            SkillPartsEffect,
            SkillPartsEffectWait,
            SubPowerup,
            Log,
            End,
        }

        public CharaSkillParts_400096(
            uint partsID,
            float[] parameters,
            Character owner)
            : base(partsID, parameters, owner, null)
        {
            Initialize();
        }

        public CharaSkillParts_400096(
            uint partsID,
            float[] parameters,
            uint owner)
            : base(partsID, parameters, owner, null)
        {
            Initialize();
        }

        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            return effectFileInfos;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void Initialize()
        {
            _state = State.Target;
        }

        public static uint[] GetUseBuffData()
        {
            return useBuffData;
        }

        /// <summary>
        /// Interpolates linearly from the initial value at level 1 to the levelMax value at
        /// maxLevel, then scales by 2% per soul boost and floors. For example initial 1, levelMax
        /// 3, level 10, maxLevel 10 gives 3, and soulBoostNum 10 turns that into 3.6, floored to 3.
        /// </summary>
        public static float[] GetParameters(
            Table.CharaSkillTable.SkillPartsParameter[] parametersInfo,
            int level,
            int maxLevel,
            int soulBoostNum)
        {
            var parameters = new float[10];
            float value;

            // [0]消されるSB数
            value = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
            value = value * (1.0f + 0.02f * soulBoostNum);
            value = Mathf.Floor(value);
            parameters[0] = value;

            // [1]対象
            value = parametersInfo[1]._initial.value;
            parameters[1] = value;

            // Clamps all ten entries, so parametersInfo needs at least ten elements; unset entries
            // stay 0.
            for (var i = 0; i < 10; i++)
            {
                parameters[i] = Mathf.Clamp(parameters[i], 0, parametersInfo[i]._boostMax.value);
            }

            return parameters;
        }

        public override bool Update()
        {
            var core = DungeonCore.Instance;

            switch (_state)
            {
                case State.Target:
                    {
                        // Parameter [1] picks the party target kind, and only members that still
                        // have a soul boost pass the filter.
                        _targetCharacters.AddRange(Action.GetPartyTargetCharacters((MinoType.PartyTarget)(int)_parameters[1].value,
                            ownerCharacter,
                            character => character.GetCharacter().soulBoostCount > 0,
                            true));

                        if (_targetCharacters.Count > 0)
                        {
                            _state = State.SkillPartsEffect;
                        }
                        else
                        {
                            // With no eligible member the skill reports failure and skips straight
                            // to End.
                            success = false;
                            _state = State.End;
                        }
                    }
                    break;

                case State.SkillPartsEffect:
                    {
                        foreach (var character in _targetCharacters)
                        {
                            core.charaSkillEffectManager.Play(effectFileInfos[0], character.transform.position);
                        }

                        _effectWait = effectWait;

                        _state = State.SkillPartsEffectWait;
                    }
                    break;

                case State.SkillPartsEffectWait:
                    {
                        // Only this state returns false, while the timer runs; once it reaches
                        // zero the state changes and SubPowerup runs on the next call.
                        if (_effectWait <= 0.0f)
                        {
                            _state = State.SubPowerup;
                        }
                        else
                        {
                            _effectWait -= Time.deltaTime;
                            return false;
                        }
                    }
                    break;

                case State.SubPowerup:
                    {
                        foreach (var character in _targetCharacters)
                        {
                            // addPowerUp and targetCharacter are inherited fields that the Log
                            // state reuses when putting messages.
                            addPowerUp = (int)_parameters[0].value;
                            targetCharacter = character;

                            // Caps the removal at the current count so it never goes below zero:
                            // parameter 3 against a count of 2 removes 2 and leaves 0.
                            if (addPowerUp > character.GetCharacter().soulBoostCount)
                            {
                                addPowerUp = character.GetCharacter().soulBoostCount;
                            }

                            character.GetCharacter().ChangeSoulBoostCount(character.GetCharacter().soulBoostCount - addPowerUp);
                            character.Refresh();

                            _addValues.Add(targetCharacter, addPowerUp);
                        }

                        // Stored party HP is clamped to the player's current max HP, so it never
                        // stays above the new maximum.
                        var max = core.player.GetMaxHP();
                        if (Backup.BackupData.dungeonProcessInfo.partyInfo.hp.value > max)
                        {
                            Backup.BackupData.dungeonProcessInfo.partyInfo.hp.value = max;
                        }

                        // Pushes the recomputed attack, defense and HP to the status view.
                        core.statusView.SetAttack(core.player.GetAttack());
                        core.statusView.SetDefense(core.player.GetDefense());
                        core.statusView.SetHP(Backup.BackupData.dungeonProcessInfo.partyInfo.hp.value, max);

                        _state = State.Log;
                    }
                    break;

                case State.Log:
                    {
                        if (_addValues.Count > 0)
                        {
                            // One joint message is only used when more than one member lost the
                            // same amount. addPowerUp still holds the last amount, compared with all.
                            if (_addValues.Count > 1 && Action.IsSameValue(_addValues, addPowerUp))
                            {
                                PutSituationMessage(1); // 全員あわせて〜
                            }
                            else
                            {
                                // Each member gets its own message, with both fields set to that
                                // member's entry before PutSituationMessage is called.
                                foreach (var prop in _addValues)
                                {
                                    targetCharacter = prop.Key;
                                    addPowerUp = prop.Value;

                                    PutSituationMessage(0); // 個々に〜
                                }
                            }
                        }

                        _state = State.End;
                    }
                    break;

            }

            return true;
        }

        /// <summary>
        /// True after either the no-target path or the Log state has set End.
        /// </summary>
        public override bool IsEnd()
        {
            return _state == State.End;
        }
    }
}
