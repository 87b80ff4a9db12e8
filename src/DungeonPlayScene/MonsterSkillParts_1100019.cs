/*
 * Queues a debuff on up to a set number of monsters picked at random from a target group.
 * Parameter 2 selects the group, parameter 1 sets loopCount (the most monsters affected), and
 * parameter 0 is passed as the debuff value. Each pick must be targetable and not already at its
 * debuff limit. Update then queues an AddMonsterDebuff with the buff ID listed in useBuffData and
 * spends one call waiting before the next pick. The part ends when loopCount reaches zero or no
 * candidate passes.
 */
namespace DungeonPlayScene {
    using System.Collections.Generic;
    using UnityEngine;

    public class MonsterSkillParts_1100019 : MonsterSkillParts {
        protected enum State {
            Target,
            NextTarget,
            AddBuff,
            AddBuffWait,
            End
        }

        protected State _state;
        protected List<Monster> _targetMonsters = new List<Monster>();

        public MonsterSkillParts_1100019(uint partsID, float[] parameters, Monster owner) : base(partsID, parameters, owner) {
            _state = State.Target;

            // Counts down once per chosen monster, even if no action is queued for it later.
            loopCount = (int)_parameters[1].value;
        }

        private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
            new Action.EffectResourceData("SkillTakingSleep", 5),
        };
        private static readonly uint[] useBuffData = new uint[]{
            1400000u,
        };

        public static uint[] GetUseBuffData() {
            return useBuffData;
        }

        public static Action.EffectResourceData[] GetEffectResourceData() {
            return effectFileInfos;
        }

        public override bool Update() {
            switch (_state) {
            case State.Target:
                _targetMonsters.AddRange(GetMonsterTargets((MinoType.MonsterTarget)(int)_parameters[2].value));

                if (_targetMonsters.Count > 0) {
                    _state = State.NextTarget;
                }
                else {
                    _state = State.End;
                }
                break;
            case State.NextTarget:
                if (loopCount > 0) {
                    targetMonster = null;
                    while (_targetMonsters.Count > 0) {
                        Monster tempMonster = _targetMonsters[Random.Range(0, _targetMonsters.Count)];
                        _targetMonsters.Remove(tempMonster);

                        // Failed candidates are removed without being retried. With loopCount 2
                        // and candidates A, B and C, if A is drawn first and fails, the two
                        // debuffs can only go to B and C.
                        if (tempMonster.CanTarget() && !tempMonster.IsDebuffMax()) {
                            targetMonster = tempMonster;
                            break;
                        }
                    }

                    if (targetMonster != null) {
                        loopCount--;
                        _state = State.AddBuff;
                    }
                    else {
                        _state = State.End;
                    }
                }
                else {
                    _state = State.End;
                }
                break;
            case State.AddBuff:
                // The limit is checked again before queuing. If it has been reached, nothing is
                // queued, but the loop still moves on.
                if (!targetMonster.IsDebuffMax()) {
                    ActionManager.Add(new AddMonsterDebuff(
                        this,
                        1400000u,
                        _parameters[0].value,
                        effectFileInfos[0],
                        false,
                        GetInterruptSource()
                    ));
                }
                _state = State.AddBuffWait;
                break;
            // This one spare call separates each queued action from the next pick.
            case State.AddBuffWait:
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
