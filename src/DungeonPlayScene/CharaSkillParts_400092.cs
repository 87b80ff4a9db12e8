/*
 * Applies one monster debuff and then finishes, over two Update calls. The static members supply
 * the effect list, the buff IDs this part uses and its level-scaled parameters. Each instance runs
 * a three-state machine: the first Update queues an AddMonstersDebuff built from slots 0 to 2, the
 * second only advances to End, and IsEnd reports true from then on.
 */
namespace DungeonPlayScene {
    using Network;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class CharaSkillParts_400092 : CharaSkillParts
    {
        protected System.Collections.Generic.List<Monster> _targetMonsters;

        public CharaSkillParts_400092(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner, null)
        {
            this._targetMonsters = new System.Collections.Generic.List<Monster>();
            this.Initialize();
        }

        public CharaSkillParts_400092(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner, null)
        {
            this._targetMonsters = new System.Collections.Generic.List<Monster>();
            this.Initialize();
        }

        private void Initialize()
        {
            // Each new instance starts at AddBuff, so the first Update call is the one that queues
            // the debuff.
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
        /// Slots 0 and 1 rise linearly from _initial at level 1 to _levelMax at maxLevel, then gain
        /// (boostMax - initial) * soulBoostNum / 50 and are floored. Slot 2 is its floored initial
        /// value, and the other slots stay 0. For initial 10, levelMax 20, boostMax 30, level 3,
        /// maxLevel 5 and soulBoostNum 5: 10 + 10 * 2 / 4 = 15, plus 20 * 5 / 50 = 2, gives 17.
        /// </summary>
        public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
        {
            float[] numArray = new float[10];
            // A maxLevel of 1 gives the initial value.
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
            // Clamps all ten slots to the range 0 to boostMax, so parametersInfo needs at least
            // ten entries. At level 1 a soulBoostNum of 50 lands exactly on boostMax.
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
                    // Slot 2 is cast to the monster target type and slot 1 is truncated to an int.
                    // The buff ID literal equals useBuffData[0], so change both together.
                    ActionManager.Add(new AddMonstersDebuff(this, (MinoType.MonsterTarget) ((int) this._parameters[2].value), (int) this._parameters[1].value, 0x155cc6, this._parameters[0].value, effectFileInfos[0], true, false, true, true));
                    this._state = State.AddBuffWait;
                    break;

                // The second Update ends the part without looking at the queued action.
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
