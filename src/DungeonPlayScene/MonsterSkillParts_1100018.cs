/*
 * Hides up to a set number of monsters under panels, choosing them at random from a target group.
 * Parameter 0 selects the group, and parameter 1, stored in loopCount, caps how many are covered.
 * For each chosen monster, an effect plays at its position. After a 0.1 second wait the monster is
 * hidden and set resting, its indication is hidden, the panel at its square gets
 * SetBeginning(false), and a situation message is posted. The loop ends when the cap is reached or
 * no suitable monster remains.
 */
namespace DungeonPlayScene {
    using System.Collections.Generic;
    using UnityEngine;

    public class MonsterSkillParts_1100018 : MonsterSkillParts {
        protected enum State {
            Target,
            NextTarget,
            SkillPartsEffect,
            SkillPartsEffectWait,
            SetPanel,
            End
        }

        protected const float effectWait = 0.1f;

        protected State _state;
        protected List<Monster> _targetMonsters = new List<Monster>();
        protected float _effectWait;

        public MonsterSkillParts_1100018(uint partsID, float[] parameters, Monster owner) : base(partsID, parameters, owner) {
            _state = State.Target;

            // Truncated from parameter 1 and decreased once per covered monster; zero or less ends
            // the part on the first NextTarget call.
            loopCount = (int)_parameters[1].value;
        }

        private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
            new Action.EffectResourceData("SkillSealMonsterByPanel", 5),
        };
        private static readonly uint[] useBuffData = new uint[]{
        };

        public static uint[] GetUseBuffData() {
            return useBuffData;
        }

        public static Action.EffectResourceData[] GetEffectResourceData() {
            return effectFileInfos;
        }

        public override bool Update() {
            DungeonCore core = DungeonCore.Instance;

            switch (_state) {
            case State.Target:
                _targetMonsters.AddRange(GetMonsterTargets((MinoType.MonsterTarget)(int)_parameters[0].value));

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

                        // Mimicking monsters and monsters whose square already has a panel are
                        // skipped and dropped from the list for good.
                        if (!tempMonster.IsMimicking() && core.panelManager[tempMonster.col, tempMonster.row] == null) {
                            targetMonster = tempMonster;
                            break;
                        }
                    }

                    if (targetMonster != null) {
                        loopCount--;
                        _state = State.SkillPartsEffect;
                    }
                    else {
                        // Running out of suitable monsters ends the part directly, with no message
                        // beyond the ones posted per monster.
                        _state = State.End;
                    }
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
                // The timer is tested before it is decreased, so SetPanel starts on the call after
                // the 0.1 seconds run out. Update returns false until then.
                if (_effectWait <= 0f) {
                    _state = State.SetPanel;
                }
                else {
                    _effectWait -= Time.deltaTime;
                    return false;
                }
                break;
            case State.SetPanel:
                targetMonster.SetVisible(false);
                targetMonster.SetResting(true);

                Indication indication = core.indicationManager[targetMonster.col, targetMonster.row];
                // Not every square has an indication, so a missing one is skipped.
                if (indication != null) {
                    indication.SetVisible(false);
                }

                Panel panel = core.panelManager.Locate(targetMonster.col, targetMonster.row);
                panel.SetBeginning(false);

                // Message 1 is used when the group selector equals 2, and message 0 for every
                // other group.
                if ((int)_parameters[0].value == 2) {
                    PutSituationMessage(1);
                }
                else {
                    PutSituationMessage(0);
                }

                // Goes back for the next monster. For example, with loopCount 2 and three suitable
                // monsters, two are covered and the third NextTarget call ends the part.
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
