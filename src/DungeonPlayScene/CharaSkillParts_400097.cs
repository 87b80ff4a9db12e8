/*
 * Adds one party buff unless the player's buffs are already full. If there is room, the first
 * Update queues an AddPartyBuff with the ID in useBuffData and the slot 0 value, and the second
 * Update ends the part. If IsBuffMax reports full, success is cleared and the part ends at once.
 * GetParameters derives only slot 0.
 */
namespace DungeonPlayScene {
    using Network;
    using System;
    using UnityEngine;

    public class CharaSkillParts_400097 : CharaSkillParts
    {
        public CharaSkillParts_400097(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner, null)
        {
            this.Initialize();
        }

        public CharaSkillParts_400097(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner, null)
        {
            this.Initialize();
        }

        private void Initialize()
        {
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
        /// Slot 0 rises linearly from _initial at level 1 to _levelMax at maxLevel, gains (boostMax
        /// - initial) * soulBoostNum / 50, and is floored. With initial 100, levelMax 200, boostMax
        /// 250, level 5, maxLevel 9 and soulBoostNum 5: 100 + 50 = 150, plus 15, gives 165.
        /// </summary>
        public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
        {
            float[] numArray = new float[10];
            // A maxLevel of 1 gives the initial value.
            float num = ((parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1)) / ((float) Mathf.Max(maxLevel - 1, 1)) + parametersInfo[0]._initial.value;
            num += ((parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * soulBoostNum) / 50f;
            num = Mathf.Floor(num);
            numArray[0] = num;
            // Slots 1 to 9 stay 0, but the clamp still reads ten parametersInfo entries.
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
            DungeonCore instance = DungeonCore.Instance;
            switch (this._state)
            {
                case State.AddBuff:
                    // The buff-full check runs only on the first Update. On failure the part skips
                    // AddBuffWait, so IsEnd is already true after one call.
                    if (!instance.player.IsBuffMax())
                    {
                        // The ID comes from useBuffData[0], so GetUseBuffData reports exactly the
                        // buff added. The interrupt source is taken from this part.
                        ActionManager.Add(new AddPartyBuff(this, useBuffData[0], this._parameters[0].value, effectFileInfos, true, this.GetInterruptSource()));
                        this._state = State.AddBuffWait;
                    }
                    else
                    {
                        this.success = false;
                        this._state = State.End;
                    }
                    break;

                case State.AddBuffWait:
                    this._state = State.End;
                    break;
            }
            return true;
        }

        private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[] { new Action.EffectResourceData("SkillTakeEnhancementDark", 5) };

        protected State _state;

        private static readonly uint[] useBuffData = new uint[] { 0x927d0 };

        protected enum State
        {
            AddBuff,
            AddBuffWait,
            End
        }
    }
}
