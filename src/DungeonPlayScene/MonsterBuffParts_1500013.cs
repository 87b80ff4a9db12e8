/*
 * Waits a short time, then opens the panels that panelManager.GetVerticalObjects returns for the
 * host monster's col and row, in random order and one at a time. Update is a state machine. Wait
 * counts down effectWait seconds. Target fills _targetPanels through CheckCallback and posts the
 * situation message. Then NextTarget, SkillPartsEffect and OpeningPanel cycle once per panel,
 * playing the floor effect and queuing a RemovePanel action. With no candidates the part ends
 * silently; after the last panel it goes through Log to End.
 */
using System;
using System.Collections.Generic;

namespace DungeonPlayScene {

    //----------------------------------------------------------------------
    // parameter specifications
    // none
    //----------------------------------------------------------------------
    public class MonsterBuffParts_1500013 : BuffPartsBase {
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
        /// Countdown in seconds for the Wait state. At about 0.0167 s a frame, 0.16 falls to zero
        /// or below after ten frames, and the next call switches to Target.
        /// </summary>
        protected float        _effectWait;
        protected List<Panel>  _targetPanels = new List<Panel>(); // final target panel

        //===============================================
        // public methods
        //===============================================
        public MonsterBuffParts_1500013(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
            : base(partsID, parameters, interruptedAction, owner) {
            _state         = State.Wait;
            _effectWait    = effectWait;
            targetMonster  = ownerMonsterBuff.hostMonster; // action target
        }

        //===============================================
        // getter/setter methods
        //===============================================
        private static readonly Action.EffectResourceData[] effectFileInfos = {
            new Action.EffectResourceData("SkillOpeningPanel", 6)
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
            // Keeps only panels that are currently shown and not at the host monster's own cell.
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
                // Appends to the list, which starts empty from its field initializer; this state
                // runs once, since both branches leave it.
                _targetPanels.AddRange(instance.panelManager.GetVerticalObjects(targetMonster.col, targetMonster.row, CheckCallback));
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
                    // Random pick without replacement: the panel leaves the list before its
                    // IsAppeared check, so a panel hidden since Target is dropped, not picked
                    // again.
                    Panel p = _targetPanels[UnityEngine.Random.Range(0, _targetPanels.Count)];
                    _targetPanels.Remove(p);
                    if (p.IsAppeared()) {
                        targetPanel   = p;
                        break;
                    }
                }
                // Three Update calls are spent per opened panel. Five candidates mean 15 calls,
                // then one for the final empty NextTarget and one for Log.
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
                // Only queued here; _state returns to NextTarget so the next panel is picked on
                // the following call.
                ActionManager.Add(new RemovePanel(this, targetPanel, false, false));
                _state = State.NextTarget; // go to next target
                break;
            // The message was posted in Target, so this state only finishes.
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
