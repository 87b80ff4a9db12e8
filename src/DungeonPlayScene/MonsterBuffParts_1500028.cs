/*
 * Raises the interrupted action's damage when the host monster carries a given debuff. The first
 * Update scans the monster's debuffs for the ID in the first parameter. On the first match it
 * multiplies damageMultiMulti by the second parameter and logs message 0. The Log step only
 * advances, so two Update calls finish the part.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Evlalin;

namespace DungeonPlayScene
{
    /// <summary>
    ///     精神混乱時ダメージボーナス
    /// </summary>
    public class MonsterBuffParts_1500028 : BuffPartsBase
    {
        protected enum State
        {
            AddingDamage = 0,
            Log,
            End,
        }

        protected State _state;

        static readonly Action.EffectResourceData[] effectFileInfos = {
        };

        static readonly uint[] useBuffData = {
        };

        public MonsterBuffParts_1500028(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
            : base(partsID, parameters, interruptedAction, owner)
        {
            _state = State.AddingDamage;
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
            case State.AddingDamage:
                //精神混乱時与ダメージ増加
                List<BuffBase> debufflist = ownerMonsterBuff.hostMonster.debuffList;
                // The loop stops at the first match, so duplicate debuffs apply the multiplier and
                // the message only once. An empty list or no match changes nothing and logs
                // nothing.
                foreach (BuffBase buff in debufflist) {
                    // The uint buffID is converted to float for the comparison with the parameter.
                    if (buff.buffID == _parameters[0].value) {
                        _interruptedAction.damage.damageMultiMulti *= _parameters[1].value;
                        PutSituationMessage(0);
                        break;
                    }
                }
                _state = State.Log;
                break;
            case State.Log:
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
