/*
 * Applies one monster debuff through a two-step state machine. The first Update queues an
 * AddMonstersDebuff from the floored, level-scaled slots 0 to 2, and the second advances to End so
 * that IsEnd returns true. The static accessors expose the single effect resource and the one buff
 * ID this part uses.
 */
namespace DungeonPlayScene {
    using Network;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class CharaSkillParts_400093 : CharaSkillParts
    {
        protected System.Collections.Generic.List<Monster> _targetMonsters;

        public CharaSkillParts_400093(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner, null)
        {
            this._targetMonsters = new System.Collections.Generic.List<Monster>();
            this.Initialize();
        }

        public CharaSkillParts_400093(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner, null)
        {
            this._targetMonsters = new System.Collections.Generic.List<Monster>();
            this.Initialize();
        }

        private void Initialize()
        {
            // New instances begin at AddBuff, so nothing is queued until Update runs.
            this._state = State.AddBuff;
        }

        public override bool IsEnd()
        {
            return (this._state == State.End);
        }

        public new static Action.EffectResourceData[] GetEffectResourceData()
        {
            return effectFileInfos;
        }

        /// <summary>
        /// Slots 0 and 1 interpolate from _initial at level 1 to _levelMax at maxLevel, add the
        /// soul boost share (boostMax - initial) * soulBoostNum / 50, and are floored. Slot 2 takes
        /// only its initial value. For example, initial 0, levelMax 8, boostMax 18, level 5,
        /// maxLevel 9 and soulBoostNum 10 give 4 + 3.6 = 7.6, floored to 7.
        /// </summary>
        public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
        {
            float[] numArray = new float[10];
            // A maxLevel of 1 gives the initial value here.
            float num = ((parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1)) / ((float) Mathf.Max(maxLevel - 1, 1)) + parametersInfo[0]._initial.value;
            num += ((parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * soulBoostNum) / 50f;
            num = Mathf.Floor(num);
            numArray[0] = num;
            float f = ((parametersInfo[1]._levelMax.value - parametersInfo[1]._initial.value) * (level - 1)) / ((float) Mathf.Max(maxLevel - 1, 1)) + parametersInfo[1]._initial.value;
            f += ((parametersInfo[1]._boostMax.value - parametersInfo[1]._initial.value) * soulBoostNum) / 50f;
            f = Mathf.Floor(f);
            numArray[1] = f;
            float num3 = parametersInfo[2]._initial.value;
            num3 = Mathf.Floor(num3);
            numArray[2] = num3;
            // Every slot is clamped between 0 and its boostMax, so all ten parametersInfo entries
            // must exist; unset slots stay 0.
            for (int i = 0; i < 10; i++)
            {
                numArray[i] = Mathf.Clamp(numArray[i], 0f, parametersInfo[i]._boostMax.value);
            }
            return numArray;
        }

        public new static uint[] GetUseBuffData()
        {
            return useBuffData;
        }

        public override bool Update()
        {
            switch (this._state)
            {
                case State.AddBuff:
                    // The arguments match those of the 400092 part except the eighth, which is
                    // true here. The literal buff ID must stay equal to useBuffData[0].
                    ActionManager.Add(new AddMonstersDebuff(this, (MinoType.MonsterTarget) ((int) this._parameters[2].value), (int) this._parameters[1].value, 0x155cc6, this._parameters[0].value, effectFileInfos[0], true, true, true, true));
                    this._state = State.AddBuffWait;
                    break;

                // Reaching End here is what makes IsEnd true; this state does no other work.
                case State.AddBuffWait:
                    this._state = State.End;
                    break;
            }
            return true;
        }

        private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[] { new Action.EffectResourceData("SkillTakingFever", 5) };

        protected State _state;

        private static readonly uint[] useBuffData = new uint[] { 0x155cc6 };

        protected enum State
        {
            AddBuff,
            AddBuffWait,
            End
        }
    }
}
