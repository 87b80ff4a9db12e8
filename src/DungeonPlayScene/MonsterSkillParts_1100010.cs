/*
 * Opens up to a set number of panels on randomly chosen squares that have no monster, as a monster
 * skill step driven by repeated Update calls. After a short start delay, Update collects the
 * candidate panels once. It then loops NextTarget, SkillPartsEffect and OpenPanel, one state per
 * call, playing an effect on each chosen panel and queuing a RemovePanel action for it. When the
 * count is used up or no appeared candidate is left, it posts one situation message, and IsEnd
 * then reports true.
 */
namespace DungeonPlayScene {
    using System.Collections.Generic;
    using UnityEngine;

    public class MonsterSkillParts_1100010 : MonsterSkillParts {
        protected enum State {
            Wait,
            Target,
            NextTarget,
            SkillPartsEffect,
            OpenPanel,
            Log,
            End
        }

        /// <summary>
        /// Start delay in seconds before any targeting. At 60 frames per second it lasts about ten
        /// Update calls.
        /// </summary>
        protected const float effectWait = 0.16f;

        protected State _state;
        protected Panel _panel;
        protected List<Panel> _targetPanels = new List<Panel>();
        /// <summary>
        /// Panels still to open, read from parameter 0 and truncated, so 2.9 gives 2. A value of
        /// zero or less opens nothing but still reaches the message step, as long as candidates
        /// exist.
        /// </summary>
        protected int _openNumber;
        protected EffectBase _skillEffect;
        protected EffectBase _damageEffect;
        protected float _effectWait;

        public MonsterSkillParts_1100010(uint partsID, float[] parameters, Monster monster) : base(partsID, parameters, monster) {
            _state = State.Wait;
            _effectWait = effectWait;

            _openNumber = (int)_parameters[0].value;
        }

        private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
            new Action.EffectResourceData("SkillOpeningPanel", 5),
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
            case State.Wait:
                // The timer is tested before it is decreased, so the state changes on the call
                // after it reaches zero. That call falls through to return true, while every
                // waiting call returns false.
                if (_effectWait <= 0f) {
                    _state = State.Target;
                }
                else {
                    _effectWait -= Time.deltaTime;
                    return false;
                }
                break;
            case State.Target:
                // Candidates are visible panels whose square holds no monster. If there are none,
                // the part ends without posting any message.
                _targetPanels.AddRange(core.panelManager.GetLocatableVisibleObjects((Panel panel) => core.monsterManager[panel.col, panel.row] == null));
                if (_targetPanels.Count > 0) {
                    _state = State.NextTarget;
                }
                else {
                    _state = State.End;
                }
                break;
            case State.NextTarget:
                if (_openNumber > 0) {
                    targetPanel = null;
                    while (_targetPanels.Count > 0) {
                        // Each tried panel is picked at random and removed, so no panel is tried
                        // twice. Panels that have not appeared are dropped, not retried later.
                        Panel tempPanel = _targetPanels[Random.Range(0, _targetPanels.Count)];
                        _targetPanels.Remove(tempPanel);
                        if (tempPanel.IsAppeared()) {
                            targetPanel = tempPanel;
                            break;
                        }
                    }

                    if (targetPanel != null) {
                        _openNumber--;
                        _state = State.SkillPartsEffect;
                    }
                    else {
                        // Running out of candidates before the count is used up still goes to Log.
                        // For example, a count of 3 with 2 usable panels opens 2 and then logs.
                        _state = State.Log;
                    }
                }
                else {
                    _state = State.Log;
                }
                break;
            case State.SkillPartsEffect:
                // The effect starts first, and OpenPanel runs on the next Update call, so each
                // panel is queued for removal one call after its effect begins.
                _skillEffect = core.floorSkillEffectManager.Play(effectFileInfos[0], targetPanel.transform.position);
                _state = State.OpenPanel;
                break;
            case State.OpenPanel:
                // This only hands the removal to ActionManager; the queued RemovePanel does the
                // work, and this part goes straight back to pick the next panel.
                ActionManager.Add(new RemovePanel(this, targetPanel, false, false));
                _state = State.NextTarget;
                break;
            case State.Log:
                PutSituationMessage(0);
                _state = State.End;
                break;
            }

            return true;
        }

        public override bool IsEnd() {
            return _state == State.End;
        }
    }
}
