/*
 * Adds a level-scaled amount to the dungeon's combo bonus, stepping through a state machine on
 * each Update call. If the current bonus already equals or exceeds comboBonusMax, it sets success
 * to false and ends. Otherwise it plays the effect at the origin, waits effectWait seconds, adds
 * slot 0 through combo.AddComboBonus and writes message 0.
 */
using System;

using MinoType;

namespace DungeonPlayScene
{
    public class CharaSkillParts_400009 : CharaSkillParts
    {
        /// <summary>
        /// Seconds to wait after the effect starts, reduced on each Update by Time.deltaTime.
        /// </summary>
        protected const float effectWait = 0.1f;

        public CharaSkillParts_400009(uint partsID, float[] parameters, Character owner)
            : base(partsID, parameters, owner)
        {
            Initialize();
        }

        public CharaSkillParts_400009(uint partsID, float[] parameters, uint owner)
            : base(partsID, parameters, owner)
        {
            Initialize();
        }

        private static readonly Action.EffectResourceData[] effectFileInfos =
            new Action.EffectResourceData[]
            {
                new Action.EffectResourceData("SkillAddComboBonus", 1),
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

        /// <summary>
        /// a maxLevel of 1 gives the initial value; e.g. 10 with 5 boosts gives floor(10 * 1.1) = 11.
        /// </summary>
        public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
        {
            float[] pa = new float[10];
            // Linear in level. Initial 4, levelMax 12, level 3 and maxLevel 5 give 8 * 2 / 4 + 4 =
            // 8. A level equal to maxLevel gives levelMax.
            float dd = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / UnityEngine.Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
            dd *= 1.0f + 0.02f * soulBoostNum;
            dd = UnityEngine.Mathf.Floor(dd);
            pa[0] = dd;

            // Clamps every slot into 0..boostMax, so parametersInfo must hold ten entries.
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
                    // Compares against the cap before adding. At or above comboBonusMax, the part
                    // fails with no effect.
                    if (dungeonCore.combo.GetBonus() < dungeonCore.combo.comboBonusMax)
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
                        _state = State.AddComboBonus;
                    }
                    else
                    {
                        // Returns false only while counting down. The other steps return true.
                        _effectWait -= UnityEngine.Time.deltaTime;
                        return false;
                    }
                    break;
                case State.AddComboBonus:
                    // The value is stored in addComboBonus on the part before it is applied.
                    addComboBonus = (int)_parameters[0].value;
                    dungeonCore.combo.AddComboBonus(addComboBonus);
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
            AddComboBonus,
            Log,
            End,
        };

        protected State _state;
        protected float _effectWait;
    }
}
