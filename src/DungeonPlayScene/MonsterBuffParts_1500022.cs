/*
 * Cuts the interrupted action's damage by multiplying its damageMultiMulti by the first parameter.
 * It then spends one idle Update, writes the log message whose index is the second parameter, and
 * ends.
 */
using UnityEngine;
using System;
using Evlalin;

namespace DungeonPlayScene
{
    /// <summary>
    ///     ダメージカット
    /// </summary>
    public class MonsterBuffParts_1500022 : BuffPartsBase
    {
        protected enum State
        {
            SkillPartsEffect = 0,
            SkillPartsEffectWait,
            Log,
            End,
        }

        protected State _state;

        static readonly Action.EffectResourceData[] effectFileInfos = {
        };

        static readonly uint[] useBuffData = {
        };

        public MonsterBuffParts_1500022(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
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
                //ダメージカット
                _interruptedAction.damage.damageMultiMulti *= _parameters[0].value;
                _state = State.SkillPartsEffectWait;
                break;
            case State.SkillPartsEffectWait:
                _state = State.Log;
                break;
            case State.Log:
                // The index is stored as a float and truncated to int, so 2.0 gives 2 and 2.9 also
                // gives 2.
                PutSituationMessage((int)_parameters[1].value);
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
