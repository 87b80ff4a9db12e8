/*
 * Raises the owning character's defense by a level-scaled amount, as a state machine advanced by
 * Update. If the target's defence is already at or above Game.Defines.CharacterDefenseMax, it sets
 * success to false and ends. Otherwise it plays the effect at the origin, waits effectWait
 * seconds, adds slot 0 to defense and writes message 0.
 */
using System;
using System.Collections.Generic;

using MinoType;

namespace DungeonPlayScene
{
    public class CharaSkillParts_400008 : CharaSkillParts
    {
        /// <summary>
        /// Seconds the effect plays before defense is added, counted down by Time.deltaTime.
        /// </summary>
        protected const float effectWait = 0.1f;

        public CharaSkillParts_400008(uint partsID, float[] parameters, Character owner)
            : base(partsID, parameters, owner)
        {
            Initialize();
            // The defense goes to the owner itself. Only this overload sets targetCharacter here,
            // and Update reads it in its first step.
            targetCharacter = owner;
        }

        public CharaSkillParts_400008(uint partsID, float[] parameters, uint owner)
            : base(partsID, parameters, owner)
        {
            Initialize();
        }

        private static readonly Action.EffectResourceData[] effectFileInfos =
            new Action.EffectResourceData[]
            {
                new Action.EffectResourceData("SkillAddDefense", 1),
            };
        /// <summary>
        /// Empty, so no buffs are reported for this part.
        /// </summary>
        private static readonly uint[] useBuffData = new uint[]
            {
            };

        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            return effectFileInfos;
        }

        public static uint[] GetUseBuffData()
        {
            return useBuffData;
        }

        public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
        {
            float[] pa = new float[10];
            // Linear in level. The Max keeps a maxLevel of 1 from dividing by zero, in which case
            // the result is the initial value.
            float dd = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / UnityEngine.Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
            // Soul boosts scale the value by 2% each instead of adding to it: 20 with 3 boosts
            // gives floor(20 * 1.06) = 21.
            dd *= 1.0f + 0.02f * soulBoostNum;
            dd = UnityEngine.Mathf.Floor(dd);
            pa[0] = dd;

            // Clamps each slot into 0..boostMax, so parametersInfo needs ten entries.
            for (int i = 0; i < 10; ++i)
            {
                pa[i] = UnityEngine.Mathf.Clamp(pa[i], 0, parametersInfo[i]._boostMax.value);
            }
            return pa;
        }

        private void Initialize()
        {
            _state = State.SkillPartsEffect;
        }

        public override bool Update()
        {
            var dungeonCore = DungeonCore.Instance;

            switch (_state)
            {
                case State.SkillPartsEffect:
                    // The cap is checked only here, before the effect plays and before any defense
                    // is added.
                    if (targetCharacter.GetCharacter().defence < Game.Defines.CharacterDefenseMax)
                    {
                        dungeonCore.charaSkillEffectManager.Play(effectFileInfos[0], UnityEngine.Vector3.zero);
                        _effectWait = effectWait;
                        _state = State.SkillPartsEffectWait;
                    }
                    else
                    {
                        success = false;
                        _state = State.End;
                    }
                    break;
                case State.SkillPartsEffectWait:
                    if (_effectWait <= 0.0f)
                    {
                        _state = State.AddDefense;
                    }
                    else
                    {
                        // Returns false while the timer runs. The other steps return true.
                        _effectWait -= UnityEngine.Time.deltaTime;
                        return false;
                    }
                    break;
                case State.AddDefense:
                    // Stored in addDefense on the part before AddDefense applies it.
                    addDefense = (int)_parameters[0].value;
                    targetCharacter.AddDefense(addDefense);
                    _state = State.Log;
                    break;
                case State.Log:
                    PutSituationMessage(0);
                    _state = State.End;
                    break;
            }
            return true;
        }

        public override bool IsEnd()
        {
            return _state == State.End;
        }

        protected enum State
        {
            SkillPartsEffect,
            SkillPartsEffectWait,
            AddDefense,
            Log,
            End,
        }

        protected State _state;
        protected float _effectWait;
        protected List<EffectBase> _effectList = new List<EffectBase>();
    }
}
