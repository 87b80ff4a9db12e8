/*
 * Queues a single CheckPartyEquipmentTypeNum action and then finishes. The first Update hands it
 * this part's whole parameter array, the second Update moves to End, and IsEnd is true from then
 * on. The part uses no effect resources or buffs, so both static lists are empty.
 */
namespace DungeonPlayScene {
    using Network;
    using System;
    using UnityEngine;

    public class CharaSkillParts_400094 : CharaSkillParts
    {
        public CharaSkillParts_400094(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner, null)
        {
            this.Initialize();
        }

        public CharaSkillParts_400094(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner, null)
        {
            this.Initialize();
        }

        private void Initialize()
        {
            this._state = State.Try;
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
        /// Ignores level, maxLevel and soulBoostNum: each of the ten slots is its floored initial
        /// value, clamped to the range 0 to boostMax. An initial of 3.7 with a boostMax of 2 gives
        /// 3, then 2. parametersInfo must hold at least ten entries.
        /// </summary>
        public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
        {
            float[] numArray = new float[10];
            for (int i = 0; i < 10; i++)
            {
                numArray[i] = Mathf.Floor(parametersInfo[i]._initial.value);
            }
            for (int j = 0; j < 10; j++)
            {
                numArray[j] = Mathf.Clamp(numArray[j], 0f, parametersInfo[j]._boostMax.value);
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
                case State.Try:
                    // Passes every parameter slot at once instead of picking single values as
                    // other parts do.
                    ActionManager.Add(new CheckPartyEquipmentTypeNum(this, this._parameters));
                    this._state = State.TryWait;
                    break;

                // One further Update ends the part, whatever the queued check does.
                case State.TryWait:
                    this._state = State.End;
                    break;
            }
            return true;
        }

        private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[0];

        protected State _state;

        private static readonly uint[] useBuffData = new uint[0];

        protected enum State
        {
            Try,
            TryWait,
            End
        }
    }
}
