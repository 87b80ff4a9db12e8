/*
 * Lowers the host monster's attack by the fixed amount in parameter 0, then posts the situation
 * message, plays the floor skill effect on the monster and waits 0.2 seconds before IsEnd reports
 * true. Each state runs once per Update call, in the order ReducingAttack, Log, SkillPartsEffect,
 * SkillPartsEffectWait, End.
 */
using System;

namespace DungeonPlayScene {

    //----------------------------------------------------------------------
    // parameter specifications
    // 0 -> attack reduced value
    //----------------------------------------------------------------------
    public class MonsterBuffParts_1500016 : BuffPartsBase {

        //===============================================
        // protected constants
        //===============================================
        protected const float effectWait = 0.2f; // effect wait count

        //===============================================
        // protected labels
        //===============================================
        protected enum State {
            ReducingAttack,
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
        public MonsterBuffParts_1500016(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
            : base(partsID, parameters, interruptedAction, owner) {

            _state        = State.ReducingAttack;
            // Truncated from the float parameter, so 2.7 reduces by 2; the value stays the same
            // for the life of the part.
            addAttack     = (int)_parameters[0].value;
            targetMonster = ownerMonsterBuff.hostMonster;
        }

        //===============================================
        // getter/setter methods
        //===============================================
        private static readonly Action.EffectResourceData[] effectFileInfos = {
            new Action.EffectResourceData("SkillReducingAttack", 3)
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
            case State.ReducingAttack : // reducing attack
                // No IsAlive test is made, so the reduction and the steps after it run whatever
                // the host's state.
                targetMonster.SubAttack(addAttack);
                _state = State.Log;
                break;
            case State.Log : // log
                PutSituationMessage();
                _state = State.SkillPartsEffect;
                break;
            case State.SkillPartsEffect : // floor skill parts effect
                instance.floorSkillEffectManager.Play(effectFileInfos[0], targetMonster.transform.position);
                // The countdown starts only after the effect is played.
                _effectWait = effectWait;
                _state = State.SkillPartsEffectWait;
                break;
            case State.SkillPartsEffectWait : // wait
                // Returns false during the countdown; the call that finds it at or below zero
                // moves to End and returns true.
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
