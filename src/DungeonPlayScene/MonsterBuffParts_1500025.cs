/*
 * Raises the host monster's attack in proportion to the number of locatable objects on the panels.
 * It then logs message 0, plays the SkillAddingAttack effect and waits 0.2 seconds before ending.
 * If the monster is not alive when the first Update runs, the part jumps to End with no bonus, log
 * or effect. Update returns false only while the wait counts down.
 */
using UnityEngine;
using System;
using Evlalin;

namespace DungeonPlayScene
{
    /// <summary>
    ///     モンガ警報(攻撃)
    /// </summary>
    public class MonsterBuffParts_1500025 : BuffPartsBase
    {
        protected enum State
        {
            AddingAttack = 0,
            Log,
            SkillPartsEffect,
            SkillPartsEffectWait,
            End,
        }

        protected State _state;

        protected const float effectWait = 0.2f;

        static readonly Action.EffectResourceData[] effectFileInfos = {
            new Action.EffectResourceData("SkillAddingAttack", 5),
        };

        static readonly uint[] useBuffData = {
        };

        protected float _effectWait;

        public MonsterBuffParts_1500025(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
            : base(partsID, parameters, interruptedAction, owner)
        {
            _state = State.AddingAttack;
            // Only the target is fixed here. The bonus is computed in Update from the object count
            // and base attack at that moment.
            targetMonster = ownerMonsterBuff.hostMonster;
        }

        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            return effectFileInfos;
        }

        public static uint[] GetUseBuffData()
        {
            return useBuffData;
        }

        // トランザクション型関数の性質上、無名数値を使わない
        public override bool Update()
        {
            DungeonCore Core = DungeonCore.Instance;

            switch (_state) {
            case State.AddingAttack:
                if (targetMonster.IsAlive()) {
                    //攻撃UP
                    int locatableObjectCount = Core.panelManager.GetLocatableObjectCount();
                    // The percentage is truncated before it is multiplied by the count. Base 55
                    // and parameter 10 give (int)5.5 = 5, and 3 objects make that 15; zero objects
                    // give 0.
                    addAttack = locatableObjectCount * (int)(targetMonster.GetAttackBase() * _parameters[0].value / 100);
                    // The bonus goes through SetAdditionAttack, not the AddAttack call used by the
                    // flat-bonus parts.
                    targetMonster.SetAdditionAttack(addAttack);
                    _state = State.Log;
                } else {
                    _state = State.End;
                }
                break;
            case State.Log:
                PutSituationMessage(0);
                _state = State.SkillPartsEffect;
                break;
            case State.SkillPartsEffect:
                Core.floorSkillEffectManager.Play(effectFileInfos[0], targetMonster.transform.position);
                _effectWait = effectWait;
                _state = State.SkillPartsEffectWait;
                break;
            case State.SkillPartsEffectWait:
                if (_effectWait <= 0f) {
                    _state = State.End;
                } else {
                    // The counter counts down from 0.2 by deltaTime, returning false on each call
                    // until it reaches zero or below.
                    _effectWait -= UnityEngine.Time.deltaTime;
                    return false;
                }
                break;
            case State.End:
            default:
                break;
            }

            return true;
        }

        public override bool IsEnd()
        {
            return _state == State.End;
        }
    }
}
