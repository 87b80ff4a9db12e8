/*
 * Lowers the HP of the host monster of the owning buff by how many squares a square target
 * selector finds, but never below a floor percentage of max HP, then logs it and plays a short
 * effect. Update runs AddingAttack (which here sets HP), Log, SkillPartsEffect and
 * SkillPartsEffectWait, one step per call, and IsEnd reports End.
 */
using System;

namespace DungeonPlayScene
{
    public class MonsterBuffParts_1500057 : BuffPartsBase
    {
        protected enum State
        {
            AddingAttack = 0,
            Log,
            SkillPartsEffect,
            SkillPartsEffectWait,
            End
        }

        protected const float effectWait = 0.2f;

        protected State _state;

        protected float _effectWait;

        public MonsterBuffParts_1500057(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner)
        {
            this._state = State.AddingAttack;
            this.targetMonster = this.ownerMonsterBuff.hostMonster;
        }

        private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
        {
            new Action.EffectResourceData("SkillAddingMaxHp", 5)
        };

        private static readonly uint[] useBuffData = new uint[0];

        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            return MonsterBuffParts_1500057.effectFileInfos;
        }

        public static uint[] GetUseBuffData()
        {
            return MonsterBuffParts_1500057.useBuffData;
        }

        public override bool Update()
        {
            DungeonCore core = DungeonCore.Instance;

            switch (this._state)
            {
                case State.AddingAttack:
                    if (this.targetMonster.IsAlive())
                    {
                        int targetCount = 0;
                        // With the fourth parameter at 0, only squares with no entry in
                        // panelManager are counted; otherwise every square the third parameter
                        // selects counts.
                        if (this._parameters[3].value == 0f)
                        {
                            targetCount = this.GetSquareTargets((MinoType.SquareTarget)this._parameters[2].value, delegate(Action.FloorPosition square)
                                {
                                    return core.panelManager[square.col, square.row] == null;
                                }).Length;
                        }
                        else
                        {
                            targetCount = this.GetSquareTargets((MinoType.SquareTarget)this._parameters[2].value, null).Length;
                        }
                        // When the selector value is 3 and the player holds a kept item, one extra
                        // count is added.
                        if ((int)this._parameters[2].value == 3 && core.player.GetKeepItem() != Game.Defines.InvalidID)
                        {
                            ++targetCount;
                        }
                        // The HP percentage is 100 - p0 * count, but not below p1. Example: max HP
                        // 200, p0 10, p1 30: a count of 4 gives 60%, so 120; a count of 8 gives
                        // 20%, raised to 30%, so 60. The result is truncated and is at least 1.
                        int hp = Math.Max(1, (int)(this.targetMonster.maxHP * Math.Max(100f - this._parameters[0].value * targetCount, this._parameters[1].value) / 100f));
                        // HP is only ever lowered: if the computed value is not below the current
                        // HP, nothing changes and success is false.
                        if (hp < this.targetMonster.GetHP())
                        {
                            this.targetMonster.SetHP(hp);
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
                    core.floorSkillEffectManager.Play(MonsterBuffParts_1500057.effectFileInfos[0], this.targetMonster.transform.position);
                    this._effectWait = MonsterBuffParts_1500057.effectWait;
                    this._state = State.SkillPartsEffectWait;
                    break;
                case State.SkillPartsEffectWait:
                    // The check comes before the decrement, so the wait lasts about 0.2 seconds
                    // plus one update, and Update returns false meanwhile.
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
