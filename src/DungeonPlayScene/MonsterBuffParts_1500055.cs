/*
 * Recomputes the attack bonus of the host monster of the owning buff from its base attack, two
 * parameters and the player's current HP, then shows a log message and a short effect on it.
 * Update steps through AddingAttack, Log, SkillPartsEffect and SkillPartsEffectWait in order, one
 * per call, and IsEnd reports End.
 */
using System;

namespace DungeonPlayScene
{
    public class MonsterBuffParts_1500055 : BuffPartsBase
    {
        protected enum State
        {
            AddingAttack = 0,
            Log,
            SkillPartsEffect,
            SkillPartsEffectWait,
            End
        }

        /// <summary>
        /// Seconds to wait after the effect starts.
        /// </summary>
        protected const float effectWait = 0.2f;

        protected State _state;

        protected float _effectWait;

        public MonsterBuffParts_1500055(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner)
        {
            this._state = State.AddingAttack;
            this.targetMonster = this.ownerMonsterBuff.hostMonster;
        }

        private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
        {
            new Action.EffectResourceData("SkillAddingAttack", 5)
        };

        private static readonly uint[] useBuffData = new uint[0];

        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            return MonsterBuffParts_1500055.effectFileInfos;
        }

        public static uint[] GetUseBuffData()
        {
            return MonsterBuffParts_1500055.useBuffData;
        }

        public override bool Update()
        {
            DungeonCore core = DungeonCore.Instance;

            switch (this._state)
            {
                case State.AddingAttack:
                    if (this.targetMonster.IsAlive())
                    {
                        int ownerHP = core.player.GetHP();
                        // addAttack = max(1, (int)(0.12 * (2.2 * base * (p0 * p1 / 10000 + 1) -
                        // playerHP * p1 / 100))). Example: base 100, p0 50, p1 20 and player HP
                        // 200 give 2.2*100*1.1 = 242, minus 40 = 202, times 0.12 = 24.24,
                        // truncated to 24. A high player HP can make the inner value negative, and
                        // Max then keeps the result at 1.
                        this.addAttack = Math.Max(1, (int)(0.12 * ((2.2 * this.targetMonster.GetAttackBase() * (this._parameters[0].value * this._parameters[1].value / 100f / 100f + 1f)) - ownerHP * this._parameters[1].value / 100f)));
                        // The monster stores the difference from its base attack (24 - 100 = -76
                        // in the example above). If that difference is already set, nothing
                        // changes and success is false.
                        if (this.addAttack - this.targetMonster.GetAttackBase() != this.targetMonster.addAttack)
                        {
                            this.targetMonster.SetAdditionAttack(this.addAttack - this.targetMonster.GetAttackBase());
                            this._state = State.Log;
                        }
                        else
                        {
                            this.success = false;
                            this._state = State.End;
                        }
                    }
                    else
                    {
                        // A dead host ends the part without touching success.
                        this._state = State.End;
                    }
                    break;
                case State.Log:
                    this.PutSituationMessage(0);
                    this._state = State.SkillPartsEffect;
                    break;
                case State.SkillPartsEffect:
                    core.floorSkillEffectManager.Play(MonsterBuffParts_1500055.effectFileInfos[0], this.targetMonster.transform.position);
                    this._effectWait = MonsterBuffParts_1500055.effectWait;
                    this._state = State.SkillPartsEffectWait;
                    break;
                case State.SkillPartsEffectWait:
                    // The check comes before the decrement, so one more update passes after the
                    // timer reaches zero, and Update returns false while it waits.
                    if (this._effectWait <= 0f)
                    {
                        this._state = State.End;
                    }
                    else
                    {
                        this._effectWait -= UnityEngine.Time.deltaTime;
                        return false;
                    }
                    break;
            }
            return true;
        }

        public override bool IsEnd()
        {
            return this._state == State.End;
        }
    }
}
