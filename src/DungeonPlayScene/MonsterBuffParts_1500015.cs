/*
 * Sets the host monster's attack to the number of locatable floor objects times parameter 0, then
 * shows the change. Update steps from AddingAttack to Log, which posts the situation message, then
 * to SkillPartsEffect, which plays the floor effect on the monster and starts a 0.2 second wait,
 * and finally to End. A host that is not alive skips straight to End with no message or effect.
 */
using System;

namespace DungeonPlayScene {

    //---------------------------------------------------------------
    // Parameter specification
    //  0 -> attack increased rate
    //---------------------------------------------------------------
    public class MonsterBuffParts_1500015 : BuffPartsBase {
        //===============================================
        // protected constants
        //===============================================
        protected const float effectWait = 0.2f; // effect wait count

        //===============================================
        // protected labels
        //===============================================
        protected enum State {
            AddingAttack,
            Log,
            SkillPartsEffect,
            SkillPartsEffectWait,
            End,
        };

        //===============================================
        // protected variables
        //===============================================
        protected State _state;        // state
        protected float _effectWait;

        //===============================================
        // public methods
        //===============================================
        public MonsterBuffParts_1500015(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
            : base(partsID, parameters, interruptedAction, owner) {

            _state        = State.AddingAttack;
            // This value is replaced by the computed difference in AddingAttack before AddAttack
            // uses it.
            addAttack     = (int)_parameters[0].value;
            targetMonster = ownerMonsterBuff.hostMonster;
       }

        //===============================================
        // getter/setter methods
        //===============================================
        private static readonly Action.EffectResourceData[] effectFileInfos = {
            new Action.EffectResourceData("SkillAddingAttack", 1)
        };
        private static readonly uint[] useBuffData = {
        };

        //--------------------------------------
        // retrieve data
        public static Action.EffectResourceData[] GetEffectResourceData() { return effectFileInfos; }
        public static uint[] GetUseBuffData() { return useBuffData; }

        //===============================================
        // public methods
        //===============================================
        public override bool Update() {
             DungeonCore instance = DungeonCore.Instance;
            switch (_state) {
            case State.AddingAttack : // adding attack
                // Checked only once; if the host is not alive, no attack change, message or effect
                // happens.
                if (targetMonster.IsAlive()) {
                    int floorObjectCount = instance.panelManager.GetLocatableObjectCount();
                    // The product is truncated, then the current attack is subtracted, so
                    // AddAttack receives the gap to the target value. Example: 12 objects at rate
                    // 1.5 gives 18; with attack 10 the delta is 8, and with attack 20 it is -2.
                    addAttack = (int)(floorObjectCount * _parameters[0].value) - targetMonster.GetAttack();
                    targetMonster.AddAttack(addAttack);
                    _state = State.Log;
                } else {
                    _state = State.End;
                }
                break;
            case State.Log : // log
                PutSituationMessage();
                _state = State.SkillPartsEffect;
                break;
            case State.SkillPartsEffect : // floor skill parts effect
                instance.floorSkillEffectManager.Play(effectFileInfos[0], targetMonster.transform.position);
                // The timer starts here, so the wait is measured from when the effect is played.
                _effectWait = effectWait;
                _state = State.SkillPartsEffectWait;
                break;
            case State.SkillPartsEffectWait : // wait
                // Returns false while counting down. At about 0.0167 s a frame, that lasts around
                // twelve frames, and the next call moves to End and returns true.
                if (_effectWait <= 0.0f) {
                    _state = State.End;
                } else {
                    _effectWait -= UnityEngine.Time.deltaTime;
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
