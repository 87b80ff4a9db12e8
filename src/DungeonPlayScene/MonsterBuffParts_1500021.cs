/*
 * Raises the host monster's attack by a fixed amount taken from the first parameter. It then logs
 * message 0, plays the SkillAddingAttack effect at the monster's position and waits 0.2 seconds
 * before ending. The amount and the target are fixed in the constructor. Update moves one step per
 * call and returns false only while the wait counts down.
 */
using UnityEngine;
using System;
using Evlalin;

namespace DungeonPlayScene
{
    /// <summary>
    ///     守り目セット
    /// </summary>
    public class MonsterBuffParts_1500021 : BuffPartsBase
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
            new Action.EffectResourceData("SkillAddingAttack", 1),
        };

        static readonly uint[] useBuffData = {
        };

        protected float _effectWait;

        public MonsterBuffParts_1500021(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
            : base(partsID, parameters, interruptedAction, owner)
        {
            _state = State.AddingAttack;
            // The float parameter is truncated toward zero, so 12.7 adds 12 and -3.9 subtracts 3.
            addAttack = (int)_parameters[0].value;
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
                //守り目攻撃UP
                targetMonster.AddAttack(addAttack);
                _state = State.Log;
                break;
            case State.Log:
                PutSituationMessage(0);
                _state = State.SkillPartsEffect;
                break;
            case State.SkillPartsEffect:
                Core.floorSkillEffectManager.Play(effectFileInfos[0], targetMonster.transform.position);
                // The counter counts down from 0.2 by deltaTime. At 60 fps (about 0.0167 per
                // frame) the wait returns false for roughly a dozen calls before reaching zero or
                // below.
                _effectWait = effectWait;
                _state = State.SkillPartsEffectWait;
                break;
            case State.SkillPartsEffectWait:
                if (_effectWait <= 0f) {
                    _state = State.End;
                } else {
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
