/*
 * Waits a short time, then opens each visible panel around the host monster in random order, one
 * at a time. Update runs a state machine. Wait counts down effectWait seconds. Target fills
 * _targetPanels from panelManager.GetAroundObjects filtered by CheckCallback and posts the
 * situation message. NextTarget, SkillPartsEffect and OpeningPanel then loop once per panel,
 * playing the floor effect and queuing a RemovePanel action. With no candidates the part ends
 * without a message; once the list is drained it passes through Log to End.
 */
using System;
using System.Collections.Generic;

namespace DungeonPlayScene {

    //----------------------------------------------------------------------
    // parameter specifications
    // none
    //----------------------------------------------------------------------
    public class MonsterBuffParts_1500011 : BuffPartsBase {
        //===============================================
        // protected constants
        //===============================================
        protected const float effectWait = 0.16f; // effect wait count

        //===============================================
        // protected labels
        //===============================================
        protected enum State {
            Wait,
            Target,
            NextTarget,
            SkillPartsEffect,
            OpeningPanel,
            Log,
            End,
        };

        //===============================================
        // protected variables
        //===============================================
          protected State        _state;          // state
        /// <summary>
        /// Seconds left in Wait, reduced by frame time. At 60 fps, about 0.0167 s a frame, 0.16
        /// takes ten decrements to reach zero or below, and the eleventh call moves to Target.
        /// </summary>
        protected float        _effectWait;
        protected List<Panel>  _targetPanels = new List<Panel>(); // final target panel

        //===============================================
        // public methods
        //===============================================
        public MonsterBuffParts_1500011(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
            : base(partsID, parameters, interruptedAction, owner) {
            _state         = State.Wait;
            _effectWait    = effectWait;
            targetMonster  = ownerMonsterBuff.hostMonster; // action target
        }

        //===============================================
        // getter/setter methods
        //===============================================
        private static readonly Action.EffectResourceData[] effectFileInfos = {
            new Action.EffectResourceData("SkillOpeningPanel", 8)
        };
        private static readonly uint[] useBuffData = {
        };

        //--------------------------------------
        // retrieve data
        public static Action.EffectResourceData[] GetEffectResourceData() { return effectFileInfos; }
        public static uint[] GetUseBuffData() { return useBuffData; }

        //===============================================
        // protected methods
        //===============================================
        // Check callback
        protected bool CheckCallback(Panel floorObject) {
            // Candidate filter: rejects panels not currently shown and the panel under the host
            // monster itself.
            if (!floorObject.IsAppeared()) {
                return false;
            }
            if (floorObject.col == targetMonster.col && floorObject.row == targetMonster.row) {
                return false;
            }
            return true;
        }

        //===============================================
        // public methods
        //===============================================
        public override bool Update() {
            DungeonCore instance = DungeonCore.Instance;
            switch (_state) {
            case State.Wait : // wait
                if (_effectWait <= 0.0f) {
                    _state = State.Target;
                } else {
                    _effectWait -= UnityEngine.Time.deltaTime;
                    return false;
                }
                break;
            case State.Target : // target
                // AddRange appends to the list, which starts empty from its initializer; Target
                // runs only once, because every branch leaves the state.
                _targetPanels.AddRange(instance.panelManager.GetAroundObjects(targetMonster.col, targetMonster.row, CheckCallback));
                if (_targetPanels.Count > 0) {
                    PutSituationMessage();
                    _state = State.NextTarget;
                } else {
                    _state = State.End;
                }
                break;
            case State.NextTarget : // next target
                targetPanel = null;
                while (_targetPanels.Count > 0) {
                    // Picks at random without replacement. The panel is removed before testing, so
                    // one that has disappeared since Target is discarded rather than retried.
                    Panel p = _targetPanels[UnityEngine.Random.Range(0, _targetPanels.Count)];
                    _targetPanels.Remove(p);
                    if (p.IsAppeared()) {
                        targetPanel   = p;
                        break;
                    }
                }
                // Each opened panel costs three Update calls. With 4 candidates that is 12 calls,
                // then one more for the empty NextTarget and one for Log.
                if (targetPanel != null) {
                    _state = State.SkillPartsEffect;
                } else {
                    _state = State.Log;
                }
                break;
            case State.SkillPartsEffect : // floor skill parts effect appear
                instance.floorSkillEffectManager.Play(effectFileInfos[0], targetPanel.transform.position);
                _state = State.OpeningPanel;
                break;
            case State.OpeningPanel :
                // RemovePanel is queued rather than run now, and _state goes back to NextTarget
                // for the next pick.
                ActionManager.Add(new RemovePanel(this, targetPanel, false, false));
                _state = State.NextTarget; // go to next target
                break;
            // No message is posted here; it was already posted in Target.
            case State.Log : // log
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
