/*
 * Grants a single party buff when the player still has buff room, and otherwise ends at once with
 * success cleared. A successful first Update queues AddPartyBuff with the slot 0 value and moves
 * to AddBuffWait; the next Update sets End, which IsEnd checks. The static lists expose the one
 * effect resource and the one buff ID used.
 */
namespace DungeonPlayScene {
    using Network;
    using System;
    using UnityEngine;

    public class CharaSkillParts_400098 : CharaSkillParts
    {
        public CharaSkillParts_400098(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner, null)
        {
            this.Initialize();
        }

        public CharaSkillParts_400098(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner, null)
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
        /// Only slot 0 is computed: a linear step from _initial to _levelMax across levels 1 to
        /// maxLevel, plus the soul boost share, then floored. With initial 20, levelMax 50,
        /// boostMax 80, level 4, maxLevel 7 and soulBoostNum 10: 20 + 15 = 35, plus 12, gives 47.
        /// </summary>
        public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
        {
            float[] numArray = new float[10];
            // A maxLevel of 1 gives the initial value.
            float num = ((parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1)) / ((float) Mathf.Max(maxLevel - 1, 1)) + parametersInfo[0]._initial.value;
            num += ((parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * soulBoostNum) / 50f;
            num = Mathf.Floor(num);
            numArray[0] = num;
            // The clamp covers all ten slots, so parametersInfo needs ten entries even though
            // slots 1 to 9 remain 0.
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
                    // When IsBuffMax is true, nothing is queued and AddBuffWait is skipped.
                    if (!instance.player.IsBuffMax())
                    {
                        // The buff ID is written as a literal equal to useBuffData[0]; keep the
                        // two in step, since GetUseBuffData reports the array.
                        ActionManager.Add(new AddPartyBuff(this, 0x927d1, this._parameters[0].value, effectFileInfos, true, this.GetInterruptSource()));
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

        private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[] { new Action.EffectResourceData("SkillTakeNightmare", 1) };

        protected State _state;

        private static readonly uint[] useBuffData = new uint[] { 0x927d1 };

        protected enum State
        {
            AddBuff,
            AddBuffWait,
            End
        }
    }
}
