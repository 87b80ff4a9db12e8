/*
 * Puts a sleep debuff on the party. The first Update queues an AddPartyDebuff action with buff
 * 700001, a strength taken from the first parameter and the SkillTakeSleep effect. The second call
 * reaches End, and every call returns true.
 */
using UnityEngine;
using System;
using Evlalin;

namespace DungeonPlayScene
{
    /// <summary>
    ///     睡眠攻撃
    /// </summary>
    public class MonsterBuffParts_1500019 : BuffPartsBase
    {
        protected enum State
        {
            AddBuff = 0,
            AddBuffWait,
            End,
        }

        protected State _state;

        static readonly Action.EffectResourceData[] effectFileInfos = {
            new Action.EffectResourceData("SkillTakeSleep", 1),
        };

        /// <summary>
        /// Holds the same buff ID that is passed to AddPartyDebuff, so GetUseBuffData reports it.
        /// </summary>
        static readonly uint[] useBuffData = {
            700001,
        };

        public MonsterBuffParts_1500019(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
            : base(partsID, parameters, interruptedAction, owner)
        {
            _state = State.AddBuff;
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
            case State.AddBuff:
                // The debuff is only queued. AddBuffWait moves to End on the next call without
                // waiting for it to run.
                ActionManager.Add(new AddPartyDebuff(this, 700001, _parameters[0].value, effectFileInfos[0], false, ownerMonsterBuff.GetInterruptSource()));
                _state = State.AddBuffWait;
                break;
            case State.AddBuffWait:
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
