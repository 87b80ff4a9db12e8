/*
 * Sets how many times the next skill part in the same action set runs, based on the party. It sums
 * one chosen stat over the selected party members, caps the sum, and then clones or cancels the
 * following part. All of this happens in the first Update; the second only moves from Log to End,
 * after which IsEnd returns true. GetParameters supplies the three floored slots read here: the
 * party target type, which stat to sum, and the cap.
 */
namespace DungeonPlayScene {
    using Network;
    using System;
    using UnityEngine;

    public class CharaSkillParts_400095 : CharaSkillParts
    {
        public CharaSkillParts_400095(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner, null)
        {
            this.Initialize();
        }

        public CharaSkillParts_400095(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner, null)
        {
            this.Initialize();
        }

        private void Initialize()
        {
            this._state = State.Execute;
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
        /// Slots 0 to 2 are their floored initial values, independent of level and soul boost. All
        /// other slots stay 0 before the clamp to the range 0 to boostMax.
        /// </summary>
        public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
        {
            float[] numArray = new float[10];
            float num = parametersInfo[0]._initial.value;
            num = Mathf.Floor(num);
            numArray[0] = num;
            float num2 = parametersInfo[1]._initial.value;
            num2 = Mathf.Floor(num2);
            numArray[1] = num2;
            float num3 = parametersInfo[2]._initial.value;
            num3 = Mathf.Floor(num3);
            numArray[2] = num3;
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
                case State.Execute:
                {
                    this.success = false;
                    // Slot 0 selects which party members count; the owner character is passed
                    // along.
                    Character[] partyTargetCharacters = Action.GetPartyTargetCharacters((MinoType.PartyTarget) ((int) this._parameters[0].value), this.ownerCharacter, null, true);
                    // loopCount is rebuilt from zero, so an empty target list leaves it at 0 and
                    // the next part is canceled below.
                    this.loopCount = 0;
                    if (partyTargetCharacters.Length > 0)
                    {
                        foreach (Character character in partyTargetCharacters)
                        {
                            // Slot 1 names the stat to add. The equipment, auto-skill and ID
                            // choices hit the empty cases and add nothing, so they also end with
                            // loopCount 0.
                            MinoType.CharaParameter parameter = (MinoType.CharaParameter) ((int) this._parameters[1].value);
                            switch (parameter)
                            {
                                case MinoType.CharaParameter.Attack:
                                    this.loopCount += character.GetCharacter().attack;
                                    break;

                                case MinoType.CharaParameter.Defence:
                                    this.loopCount += character.GetCharacter().defence;
                                    break;

                                case MinoType.CharaParameter.SkillStock:
                                    this.loopCount += character.GetCharacter().skillStock;
                                    break;

                                case MinoType.CharaParameter.SkillCharge:
                                    this.loopCount += character.GetCharacter().skillChargeValue;
                                    break;

                                case MinoType.CharaParameter.PowerUpCount:
                                    this.loopCount += character.GetCharacter().soulBoostCount;
                                    break;

                                case MinoType.CharaParameter.EquipmentAnyOne:
                                case MinoType.CharaParameter.EquipmentAll:
                                case MinoType.CharaParameter.AutoSkillAnyOne:
                                case MinoType.CharaParameter.AutoSkillAll:
                                case MinoType.CharaParameter.CharaID:
                                case MinoType.CharaParameter.UniqueCharaID:
                                    break;
                            }
                        }
                    }
                    // The cap in slot 2 is truncated to an int. Skill stocks of 2, 1 and 3 sum to
                    // 6, and a cap of 4.0 turns that into 4.
                    if (this.loopCount > this._parameters[2].value)
                    {
                        this.loopCount = (int) this._parameters[2].value;
                    }
                    // Only the entry at skillPartsIndex + 1 is affected. If this part is last or
                    // that entry is not a SkillParts, nothing is cloned or canceled.
                    SkillParts item = null;
                    if (this.actionSet._actionList.Count > (this.skillPartsIndex + 1))
                    {
                        item = this.actionSet._actionList[this.skillPartsIndex + 1] as SkillParts;
                    }
                    if (item != null)
                    {
                        // The original still runs once, so loopCount - 1 clones are made. With
                        // loopCount 4, three clones are added to its action set and passed to
                        // ActionManager.Insert with the original as reference, giving four runs.
                        if (this.loopCount >= 2)
                        {
                            for (int i = 0; i < (this.loopCount - 1); i++)
                            {
                                SkillParts child = item.Clone() as SkillParts;
                                item.actionSet.Add(child);
                                ActionManager.Insert(item, child);
                            }
                        }
                        else if (this.loopCount <= 0)
                        {
                            // A total of zero or less cancels the next part. A loopCount of
                            // exactly 1 matches neither branch, so that part runs once unchanged.
                            item.RequestCancel();
                        }
                    }
                    this._state = State.Log;
                    break;
                }
                // Log does no work; it only delays End by one Update.
                case State.Log:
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
            Execute,
            Log,
            End
        }
    }
}
