/*
 * Shows one extended log message chosen by the first parameter. It reaches End on the same Update
 * call, which returns true.
 */
using UnityEngine;
using System;
using Evlalin;

namespace DungeonPlayScene
{
    /// <summary>
    ///     相手に意思を伝える
    /// </summary>
    public class MonsterBuffParts_1500024 : BuffPartsBase
    {
        protected enum State
        {
            DisplayMessage = 0,
            End,
        }

        protected State _state;

        static readonly Action.EffectResourceData[] effectFileInfos = {
        };

        static readonly uint[] useBuffData = {
        };

        public MonsterBuffParts_1500024(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
            : base(partsID, parameters, interruptedAction, owner)
        {
            _state = State.DisplayMessage;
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
            case State.DisplayMessage:
                //相手に意思を伝える
                PutExSituationMessage((CommonProgramText.ExLogMessage)(int)_parameters[0].value);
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
