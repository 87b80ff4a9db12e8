/*
 * Lowers the attack of each character in a chosen party group by a flat amount, one character at a
 * time in random order. Parameter 0 gives the amount and parameter 1 the group, which is gathered
 * once in Target. For each character, Update subtracts the amount, posts a situation message,
 * plays an effect and waits 0.2 seconds before the next one, advancing one state per call. When
 * the list is empty the part reaches End, which IsEnd reports.
 */
namespace DungeonPlayScene {
    using System.Collections.Generic;
    using UnityEngine;

    public class MonsterSkillParts_1100011 : MonsterSkillParts {
        protected enum State {
            Target,
            NextTarget,
            ReduceAttack,
            Log,
            SkillPartsEffect,
            SkillPartsEffectWait,
            End
        }

        protected const float effectWait = 0.2f;

        protected State _state;
        protected MinoType.PartyTarget _partyTarget;
        protected List<Character> _targetCharacters = new List<Character>();
        protected float _effectWait;

        public MonsterSkillParts_1100011(uint partsID, float[] parameters, Monster monster) : base(partsID, parameters, monster) {
            _state = State.Target;

            // addAttack holds the amount to subtract here, truncated from the parameter, so 3.7
            // gives 3.
            addAttack = (int)_parameters[0].value;
            _partyTarget = (MinoType.PartyTarget)(int)_parameters[1].value;
        }

        private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
            new Action.EffectResourceData("SkillReduceAttack", 6),
        };
        private static readonly uint[] useBuffData = new uint[]{
        };

        public static Action.EffectResourceData[] GetEffectResourceData() {
            return effectFileInfos;
        }

        public static uint[] GetUseBuffData() {
            return useBuffData;
        }

        public override bool Update() {
            DungeonCore core = DungeonCore.Instance;

            switch (_state) {
            case State.Target:
                // If this yields nobody, NextTarget goes straight to End, so no message or effect
                // is shown.
                _targetCharacters.AddRange(Action.GetPartyTargetCharacters(_partyTarget, null, null, true));
                _state = State.NextTarget;
                break;
            case State.NextTarget:
                if (_targetCharacters.Count > 0) {
                    // The random pick is removed from the list, so each listed character is
                    // handled once and the loop always finishes.
                    targetCharacter = _targetCharacters[Random.Range(0, _targetCharacters.Count)];
                    _targetCharacters.Remove(targetCharacter);
                    _state = State.ReduceAttack;
                }
                else {
                    _state = State.End;
                }
                break;
            case State.ReduceAttack:
                targetCharacter.SubAttack(addAttack);
                _state = State.Log;
                break;
            case State.Log:
                PutSituationMessage(0);
                _state = State.SkillPartsEffect;
                break;
            case State.SkillPartsEffect:
                // The effect plays at Vector3.zero rather than at the target, once for every
                // character handled.
                core.floorSkillEffectManager.Play(effectFileInfos[0], Vector3.zero);
                _effectWait = effectWait;
                _state = State.SkillPartsEffectWait;
                break;
            case State.SkillPartsEffectWait:
                _effectWait -= Time.deltaTime;
                // The timer is decreased before the test and compared with strict less-than, so
                // the next character waits until 0.2 seconds have fully elapsed. Until then Update
                // returns false.
                if (_effectWait < 0f) {
                    _state = State.NextTarget;
                }
                else {
                    return false;
                }
                break;
            }

            return true;
        }

        public override bool IsEnd() {
            return _state == State.End;
        }
    }
}
