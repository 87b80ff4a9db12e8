/*
 * Raises the host monster's attack by a percentage of its base attack. It then logs message 0,
 * plays the SkillAddingAttack effect at the monster and waits 0.2 seconds before ending. Update
 * moves one step per call and returns false only during the wait.
 */
using UnityEngine;
using System;
using Evlalin;

namespace DungeonPlayScene
{
    /// <summary>
    ///     攻撃力UP(守り目)
    /// </summary>
    public class MonsterBuffParts_1500027 : BuffPartsBase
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

        public MonsterBuffParts_1500027(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
            : base(partsID, parameters, interruptedAction, owner)
        {
            _state = State.AddingAttack;
            // Computed at construction from the base attack at that moment, truncated toward zero.
            // Base 80 with parameter 25 gives 20, and base 15 with parameter 10 gives (int)1.5 =
            // 1.
            addAttack = (int)(ownerMonsterBuff.hostMonster.GetAttackBase() * _parameters[0].value / 100);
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
                //攻撃力UP
                targetMonster.AddAttack(addAttack);
                _state = State.Log;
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
                // The counter starts at 0.2 and drops by deltaTime on each call. At 60 fps that is
                // roughly a dozen calls returning false.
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
