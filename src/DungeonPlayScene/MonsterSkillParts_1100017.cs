/*
 * Raises the attack of each monster in a chosen group by a percentage of the owning monster's base
 * attack, one monster at a time in random order. Parameter 1 selects the group and parameter 0 the
 * percentage. For each monster an effect plays at its position; after 0.2 seconds the increase is
 * applied and a situation message is posted, one state per Update call. The part ends once the
 * group is used up, or at once if it is empty.
 */
namespace DungeonPlayScene {
    using System.Collections.Generic;
    using UnityEngine;

    public class MonsterSkillParts_1100017 : MonsterSkillParts {
        protected enum State {
            Target,
            NextTarget,
            SkillPartsEffect,
            SkillPartsEffectWait,
            AddAtack,
            Log,
            End
        }

        protected const float effectWait = 0.2f;

        protected State _state;
        protected List<Monster> _targetMonsters = new List<Monster>();
        protected float _effectWait;

        public MonsterSkillParts_1100017(uint partsID, float[] parameters, Monster monster) : base(partsID, parameters, monster) {
            _state = State.Target;
        }

        private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
            new Action.EffectResourceData("SkillAddingAttack", 5),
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
                _targetMonsters.AddRange(GetMonsterTargets((MinoType.MonsterTarget)(int)_parameters[1].value));
                _state = State.NextTarget;
                break;
            case State.NextTarget:
                if (_targetMonsters.Count > 0) {
                    // Each chosen monster is removed, so each is boosted once and the loop ends
                    // when the list is empty.
                    targetMonster = _targetMonsters[Random.Range(0, _targetMonsters.Count)];
                    _targetMonsters.Remove(targetMonster);
                    _state = State.SkillPartsEffect;
                }
                else {
                    _state = State.End;
                }
                break;
            case State.SkillPartsEffect:
                core.floorSkillEffectManager.Play(effectFileInfos[0], targetMonster.transform.position);
                _effectWait = effectWait;
                _state = State.SkillPartsEffectWait;
                break;
            case State.SkillPartsEffectWait:
                _effectWait -= Time.deltaTime;
                // The increase waits until the full 0.2 seconds have passed, and Update returns
                // false on every waiting call.
                if (_effectWait < 0f) {
                    _state = State.AddAtack;
                }
                else {
                    return false;
                }
                break;
            case State.AddAtack:
                // The amount is based on the owner, not the target, and any fraction is dropped.
                // Owner base 40 with a parameter of 50 gives 20, while base 7 at 50 gives 3.5,
                // which becomes 3.
                addAttack = (int)((float)ownerMonster.GetAttackBase() * _parameters[0].value / 100f);
                targetMonster.AddAttack(addAttack);

                _state = State.Log;
                break;
            case State.Log:
                PutSituationMessage(0);

                _state = State.NextTarget;
                break;
            }

            return true;
        }

        public override bool IsEnd() {
            return _state == State.End;
        }
    }
}
