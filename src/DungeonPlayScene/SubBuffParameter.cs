/*
 * Reduces a buff's remaining parameter in three steps: an interrupt before, the reduction, and an
 * interrupt after, with one step per Update call until IsEnd sees End. The interrupt timings are
 * chosen from the buff ID's type: party or monster, buff or debuff. Setting chancelParameterChange
 * before the reduction skips it, and both interrupts still fire.
 */
using System;
using UnityEngine;

namespace DungeonPlayScene
{
    /// <summary>
    /// バフ残量を減らして消滅させたときに発動するClass
    /// </summary>
    public class SubBuffParameter : UtilityActionBase
    {
        /// <summary>
        /// Actionの動作定義
        /// </summary>
        protected enum State
        {
            TimingRelieveBuffBefore = 0, // バフ削減前Interrupt
            RelieveBuff,                 // バフ削減実行
            TimingRelieveBuffAfter,      // バフ削減後Interrupt
            End,                         // 終了
        }

        /// <summary>
        /// Starts at TimingRelieveBuffBefore and moves one step per Update to End.
        /// </summary>
        protected State _state;

        /// <summary>
        /// パーティバフID
        /// </summary>
        protected uint _partyBuffID;

        /// <summary>
        /// メッセージを表示するかのフラグ
        /// </summary>
        protected bool _putMessage;

        /// <summary>
        /// 減少の取り消し（割り込みで立てる）
        /// </summary>
        public bool chancelParameterChange { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SubBuffParameter(BuffBase buff, int relieveParameter, bool putMessage) :
            base()
        {
            this._state = State.TimingRelieveBuffBefore;
            this._putMessage = putMessage;

            this.targetBuff = buff;
            // targetBuff and relieveBuffParamater live on the base class. The interrupts receive
            // this action with both filled in.
            this.relieveBuffParamater = relieveParameter;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SubBuffParameter(Action action,BuffBase buff, int relieveParameter, bool putMessage) :
            base(action)
        {
            this._state = State.TimingRelieveBuffBefore;
            this._putMessage = putMessage;

            this.targetBuff = buff;
            this.relieveBuffParamater = relieveParameter;
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override bool Update()
        {
            switch (this._state)
            {
                case State.TimingRelieveBuffBefore:
                    // The party buff timing is the default for any ID type not listed in the
                    // switch.
                    var interrupt = MinoType.InterruptTiming.RelievePartyBuffParameterBefore;
                    switch (Table.ConvertID.GetIDType(this.targetBuff.buffID))
                    {
                        case MinoType.IDType.PartyBuffID: interrupt = MinoType.InterruptTiming.RelievePartyBuffParameterBefore; break;
                        case MinoType.IDType.PartyDebuffID: interrupt = MinoType.InterruptTiming.RelievePartyDebuffParameterBefore; break;

                        case MinoType.IDType.MonsterBuffID: interrupt = MinoType.InterruptTiming.RelieveMonsterBuffParameterBefore; break;
                        case MinoType.IDType.MonsterDebuffID: interrupt = MinoType.InterruptTiming.RelieveMonsterDebuffParameterBefore; break;
                    }
                    // This fires before the amount is clamped, so handlers receive this action
                    // with the amount as it was passed in.
                    InterruptManager.Interrupt(GetInterruptSource(), interrupt, this);

                    this._state = State.RelieveBuff;
                    break;

                case State.RelieveBuff:
                    // When the flag is set, the amount and the buff are left unchanged and no
                    // message is logged.
                    if( !this.chancelParameterChange)
                    {
                        // 減らせるだけ減らす
                        if (this.relieveBuffParamater > this.targetBuff.parameter)
                            this.relieveBuffParamater = (int)(this.targetBuff.parameter);

                        // 減らした事を知らせるメッセージを入れる
                        if( this._putMessage )
                            this.PutSituationMessage(0);

                        // 効果を消滅
                        this.targetBuff.parameter -= this.relieveBuffParamater;
                        // At 0 or less, the buff is deleted right after the reduction.
                        if (this.targetBuff.parameter <= 0)
                            this.targetBuff.Delete(true);
                    }

                    this._state = State.TimingRelieveBuffAfter;
                    break;

                case State.TimingRelieveBuffAfter:
                    // The after timing mirrors the before timing for the same ID type, with the
                    // party buff timing as the default.
                    interrupt = MinoType.InterruptTiming.RelievePartyBuffParameterAfter;
                    switch (Table.ConvertID.GetIDType(this.targetBuff.buffID))
                    {
                        case MinoType.IDType.PartyBuffID: interrupt = MinoType.InterruptTiming.RelievePartyBuffParameterAfter; break;
                        case MinoType.IDType.PartyDebuffID: interrupt = MinoType.InterruptTiming.RelievePartyDebuffParameterAfter; break;

                        case MinoType.IDType.MonsterBuffID: interrupt = MinoType.InterruptTiming.RelieveMonsterBuffParameterAfter; break;
                        case MinoType.IDType.MonsterDebuffID: interrupt = MinoType.InterruptTiming.RelieveMonsterDebuffParameterAfter; break;
                    }
                    InterruptManager.Interrupt(GetInterruptSource(), interrupt, this);
                    this._state = State.End;
                    break;

                default:
                    break;
            }

            // Every state returns true, so the action never waits inside a step.
            return true;
        }

        /// <summary>
        /// アクションの終了判定
        /// </summary>
        /// <returns>アクション終了フラグ</returns>
        public override bool IsEnd()
        {
            return this._state == State.End;
        }
    }
}
