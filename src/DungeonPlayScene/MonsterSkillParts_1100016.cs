/*
 * Lowers the attack of every character in a chosen party group by a percentage of that character's
 * base attack. Parameter 0 is the percentage and parameter 1 the group, gathered once in Target.
 * Characters are handled in list order, each with its own reduction and situation message. Only
 * after the last one does a single effect play, followed by a 0.2 second wait. An empty group ends
 * the part at once with no message or effect.
 */
namespace DungeonPlayScene {
    using System.Collections.Generic;
    using UnityEngine;

    public class MonsterSkillParts_1100016 : MonsterSkillParts {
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
        protected float _reduceRate;
        protected float _effectWait;
        protected int _reducedAttack;

        public MonsterSkillParts_1100016(uint partsID, float[] parameters, Monster monster) : base(partsID, parameters, monster) {
            _state = State.Target;

            // The percentage is stored as a fraction, so a parameter of 25 gives 0.25.
            _reduceRate = _parameters[0].value / 100f;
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
                _targetCharacters.AddRange(Action.GetPartyTargetCharacters(_partyTarget, null, null, true));

                if (_targetCharacters.Count > 0) {
                    _state = State.NextTarget;
                }
                else {
                    _state = State.End;
                }
                break;
            case State.NextTarget:
                if (_targetCharacters.Count > 0) {
                    // Takes the front of the list, not a random entry, so the order follows what
                    // GetPartyTargetCharacters returned.
                    targetCharacter = _targetCharacters[0];
                    _targetCharacters.Remove(targetCharacter);

                    _state = State.ReduceAttack;
                }
                else {
                    // Once every character is done, control moves to the shared effect instead of
                    // ending.
                    _state = State.SkillPartsEffect;
                }
                break;
            case State.ReduceAttack:
                // At least 1 is requested. Base attack 10 at 0.25 gives 2, while base 3 gives
                // 0.75, which truncates to 0 and is raised to 1.
                addAttack = Mathf.Max(1, (int)(targetCharacter.GetCharacter().attackBase * _reduceRate));
                // The value SubAttack returns replaces the requested amount, so addAttack holds
                // that returned value when Log runs next.
                addAttack = targetCharacter.SubAttack(addAttack);
                _state = State.Log;
                break;
            case State.Log:
                PutSituationMessage(0);
                _state = State.NextTarget;
                break;
            case State.SkillPartsEffect:
                core.floorSkillEffectManager.Play(effectFileInfos[0], Vector3.zero);
                _effectWait = effectWait;
                _state = State.SkillPartsEffectWait;
                break;
            case State.SkillPartsEffectWait:
                _effectWait -= Time.deltaTime;
                // When the wait ends the part finishes. The effect played once for the whole
                // group, not per character.
                if (_effectWait < 0f) {
                    _state = State.End;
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
