/*
 * Heals the player by a level-scaled amount through a short state machine driven by Update. If the
 * player is below max HP, it plays the heal effect at the origin and waits effectWait seconds. It
 * then fires the HealBefore interrupt, heals by the amount in slot 0, fires HealAfter and writes
 * message 0. At full HP it sets success to false and ends with no effect and no heal.
 */
using System;
using System.Collections.Generic;

using MinoType;

namespace DungeonPlayScene
{
    public class CharaSkillParts_400007 : CharaSkillParts
    {
        /// <summary>
        /// Seconds between starting the effect and healing, counted down by Time.deltaTime.
        /// </summary>
        protected const float effectWait = 0.1f;

        public CharaSkillParts_400007(uint partsID, float[] parameters, Character owner)
            : base(partsID, parameters, owner)
        {
            Initialize();
        }

        public CharaSkillParts_400007(uint partsID, float[] parameters, uint owner)
            : base(partsID, parameters, owner)
        {
            Initialize();
        }

        private static readonly Action.EffectResourceData[] effectFileInfos =
            new Action.EffectResourceData[]
            {
                new Action.EffectResourceData("SkillRecoverHp01", 1),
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
        /// Slot 0 is the heal amount, linearly scaled by level plus a per-boost bonus of at least
        /// 20; a maxLevel of 1 gives the initial value.
        /// </summary>
        public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
        {
            float[] pa = new float[10];
            // Linear in level. Initial 50, levelMax 500, level 4 and maxLevel 7 give 450 * 3 / 6 +
            // 50 = 275. A maxLevel of 1 gives the initial value.
            float dd = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / UnityEngine.Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
            // Each boost adds max(132 * levelMax / 1980, 20). A levelMax of 500 gives 33.3 per
            // boost, so two boosts turn 275 into about 341.7, which is floored to 341.
            dd += UnityEngine.Mathf.Max(132 * parametersInfo[0]._levelMax.value / 1980, 20) * soulBoostNum;
            dd = UnityEngine.Mathf.Floor(dd);
            pa[0] = dd;

            // Clamps each of the ten slots into 0..boostMax, so parametersInfo needs ten entries.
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
                    // Heals only when there is HP to restore. Otherwise the part fails and skips
                    // the effect.
                    if (dungeonCore.player.GetHP() < dungeonCore.player.GetMaxHP())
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
                        _state = State.TimingHealBefore;
                    }
                    else
                    {
                        // Returns false while waiting. Every other step returns true after one
                        // transition.
                        _effectWait -= UnityEngine.Time.deltaTime;
                        return false;
                    }
                    break;
                case State.TimingHealBefore:
                    // Fires before healPoint is set from slot 0.
                    InterruptManager.Interrupt(GetInterruptSource(), InterruptTiming.HealBefore, this);
                    _state = State.RecoverHP;
                    break;
                case State.RecoverHP:
                    // Kept on the part, which HealAfter then receives as this.
                    healPoint = (int)_parameters[0].value;
                    dungeonCore.player.Heal(healPoint, true);
                    _state = State.TimingHealAfter;
                    break;
                case State.TimingHealAfter:
                    InterruptManager.Interrupt(GetInterruptSource(), InterruptTiming.HealAfter, this);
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
            TimingHealBefore,
            RecoverHP,
            TimingHealAfter,
            Log,
            End,
        };

        protected State _state;
        protected float _effectWait;
        protected List<EffectBase> _effectList = new List<EffectBase>();
    }
}
