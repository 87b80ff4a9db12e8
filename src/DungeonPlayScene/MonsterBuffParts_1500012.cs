/*
 * Opens up to a set number of panels that hold other monsters, picked at random from
 * panelManager.GetLocatableVisibleObjects. The constructor reads the count and a same-type switch
 * from the parameters, and CheckCallback uses the switch while Target gathers candidates into
 * _targetPanels. Target clamps the count to the number of candidates found and posts one of two
 * situation messages. NextTarget, SkillPartsEffect and OpeningPanel then repeat per panel, playing
 * the floor effect and queuing RemovePanel, until the count or the list runs out. Log then leads
 * to End.
 */
using System;
using System.Collections.Generic;

namespace DungeonPlayScene {

    //------------------------------------------------------------------
    // parameter specifications
    // 0 -> size/count of surrounding, integer. a single buff needs 2 params
    // 1 -> target panel selection (0:All 1:Monster)
    //------------------------------------------------------------------
    public class MonsterBuffParts_1500012 : BuffPartsBase {

        //===============================================
        // protected labels
        //===============================================
        protected enum State {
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
          protected State _state;          // state
        /// <summary>
        /// Panels still to open: parameter 0 truncated to int, clamped in Target and reduced by one
        /// per pick.
        /// </summary>
        protected int _actionCountMax;
        protected bool _bSameType;

        protected List<Panel>  _targetPanels = new List<Panel>(); // final target panel

        //===============================================
        // public methods
        //===============================================
        public MonsterBuffParts_1500012(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
            : base(partsID, parameters, interruptedAction, owner) {
            _state          = State.Target;
            _actionCountMax = (int)_parameters[0].value;
            // Parameter 1 is truncated first, so 0 or 0.5 means any monster, and any other integer
            // such as 1 limits candidates to the host's monster ID.
            _bSameType      = ((int)_parameters[1].value == 0) ? false:true;
            targetMonster   = ownerMonsterBuff.hostMonster; // action target
        }

        //===============================================
        // getter/setter methods
        //===============================================
        private static readonly Action.EffectResourceData[] effectFileInfos = {
            new Action.EffectResourceData("SkillOpeningPanel", 5)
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
            DungeonCore instance = DungeonCore.Instance;
            // Skips the host's own cell, then requires monsterManager to hold a monster at the
            // panel's cell.
            if (floorObject.col == targetMonster.col && floorObject.row == targetMonster.row) {
                return false;
            }
            Monster monster = instance.monsterManager[floorObject.col, floorObject.row];
            if (monster == null) {
                return false;
            }
            if (_bSameType) {
                // With the switch on, only monsters whose GetMonsterID equals the host's pass.
                return ((monster.GetMonsterID() == targetMonster.GetMonsterID()) ? true:false);
            } else {
                return true;
            }
        }

        //===============================================
        // public methods
        //===============================================
        public override bool Update() {
            DungeonCore instance = DungeonCore.Instance;
            switch (_state) {
            case State.Target : // target
                _targetPanels.AddRange(instance.panelManager.GetLocatableVisibleObjects(CheckCallback));

                // Example: a parameter of 3 with 5 candidates opens 3 panels, and with 2
                // candidates it opens 2. A parameter of 0 or below, or no candidates at all, ends
                // the part at once with no message.
                _actionCountMax = UnityEngine.Mathf.Min(_actionCountMax, _targetPanels.Count);
                if (_actionCountMax > 0) {
                    if (_bSameType) {
                        // Message index 1 is used for the same-type case and 0 otherwise.
                        PutSituationMessage(1);
                    } else {
                        PutSituationMessage(0);
                    }
                    _state = State.NextTarget;
                } else {
                    _state = State.End;
                }
                break;
            case State.NextTarget : // next target
                if (_actionCountMax > 0) {
                    targetPanel = null;
                    while (_targetPanels.Count > 0) {
                        Panel p = _targetPanels[UnityEngine.Random.Range(0, _targetPanels.Count)];
                        _targetPanels.Remove(p);
                        // CheckCallback makes no IsAppeared test, so this pick-time check is what
                        // skips panels not shown when they are picked.
                        if (p.IsAppeared()) {
                            targetPanel   = p;
                            break;
                        }
                    }
                    if (targetPanel != null) {
                        // The count drops only when a panel is actually chosen, so discarded
                        // panels do not use it up.
                        _actionCountMax--;
                        _state = State.SkillPartsEffect;
                    } else {
                        _state = State.Log;
                    }
                } else {
                    _state = State.Log;
                }
                break;
            case State.SkillPartsEffect : // floor skill parts effect appear
                instance.floorSkillEffectManager.Play(effectFileInfos[0], targetPanel.transform.position);
                _state = State.OpeningPanel;
                break;
            case State.OpeningPanel :
                // The removal is queued, and NextTarget decides whether another pick remains.
                ActionManager.Add(new RemovePanel(this, targetPanel, false, false));
                _state = State.NextTarget; // go to next target
                break;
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
