/*
 * Sets damage0 on the interrupted action's damage, spends one idle Update, then writes log message
 * 0 and ends. Reaching End takes three Update calls, and each returns true.
 */
using UnityEngine;
using System;
using Evlalin;

namespace DungeonPlayScene
{
    /// <summary>
    ///     ブーストダウン攻撃
    /// </summary>
    public class MonsterBuffParts_1500020 : BuffPartsBase
    {
        protected enum State
        {
            SkillPartsEffect = 0,
            SkillPartsEffectWait,
            Log,
            End,
        }

        protected State _state;

        /// <summary>
        /// Both lists are empty, so the static getters return empty arrays.
        /// </summary>
        static readonly Action.EffectResourceData[] effectFileInfos = {
        };

        static readonly uint[] useBuffData = {
        };

        public MonsterBuffParts_1500020(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
            : base(partsID, parameters, interruptedAction, owner)
        {
            _state = State.SkillPartsEffect;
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
            switch (_state) {
            case State.SkillPartsEffect:
                //ダメージなし化
                _interruptedAction.damage.damage0 = true;
                _state = State.SkillPartsEffectWait;
                break;
            case State.SkillPartsEffectWait:
                _state = State.Log;
                break;
            case State.Log:
                // Message index 0 is passed directly.
                PutSituationMessage(0);
                _state = State.End;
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
