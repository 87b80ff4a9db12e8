/*
 * Damages the player by a percentage of max HP, as a state machine advanced by Update. It always
 * plays the effect at the origin and waits effectWait seconds. It then sets the damage and element
 * from slots 0 and 1, fires DamageBefore, applies the damage, fires DamageAfter and writes message
 * 0. Unlike the other parts, it never sets success to false. The last states only pass through,
 * one per Update call.
 */
using System;

using MinoType;

namespace DungeonPlayScene
{
    public class CharaSkillParts_400010 : CharaSkillParts
    {
        /// <summary>
        /// Seconds the effect plays before the damage is set, counted down by Time.deltaTime.
        /// </summary>
        protected const float effectWait = 0.1f;

        public CharaSkillParts_400010(uint partsID, float[] parameters, Character owner)
            : base(partsID, parameters, owner)
        {
            Initialize();
        }

        public CharaSkillParts_400010(uint partsID, float[] parameters, uint owner)
            : base(partsID, parameters, owner)
        {
            Initialize();
        }

        private static readonly Action.EffectResourceData[] effectFileInfos =
            new Action.EffectResourceData[]
            {
                new Action.EffectResourceData("SkillDamageSelf", 1),
            };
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
        /// Takes slots 0 and 1 straight from their initial values. Level, maxLevel and soulBoostNum
        /// are not used.
        /// </summary>
        public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
        {
            float[] pa = new float[10];
            float dd = parametersInfo[0]._initial.value;
            pa[0] = dd;
            pa[1] = parametersInfo[1]._initial.value;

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
                    dungeonCore.charaSkillEffectManager.Play(effectFileInfos[0], UnityEngine.Vector3.zero);
                    _effectWait = effectWait;
                    _state = State.SkillPartsEffectWait;
                    break;
                case State.SkillPartsEffectWait:
                    if (_effectWait <= 0.0f)
                    {
                        _state = State.TimingDamageBefore;
                    }
                    else
                    {
                        // Returns false while waiting. Every other step returns true.
                        _effectWait -= UnityEngine.Time.deltaTime;
                        return false;
                    }
                    break;
                case State.TimingDamageBefore:
                    // Slot 0 is a percentage of max HP, truncated by the int cast: a max HP of 255
                    // with 10 gives 25.5, so 25. Slot 1 is cast to ElementType.
                    damage.SetDamage((int)(dungeonCore.player.GetMaxHP() * _parameters[0].value / 100), (ElementType)(int)_parameters[1].value);
                    InterruptManager.Interrupt(GetInterruptSource(), InterruptTiming.DamageBefore, this);
                    _state = State.Damage;
                    break;
                case State.Damage:
                    // GetDamage is given the current HP minus one, and the player then loses
                    // damage.lastDamage. This runs after DamageBefore, so interrupts there see the
                    // damage that was set.
                    damage.GetDamage(false, dungeonCore.player.GetHP() - 1);
                    dungeonCore.player.Damage(damage.lastDamage);
                    _state = State.DamageWait;
                    break;
                // Passes straight on. DamageWait, PlayerDieJudge and TimingPlayerAlive each take
                // one Update call and do nothing else.
                case State.DamageWait:
                    _state = State.TimingDamageAfter;
                    break;
                case State.TimingDamageAfter:
                    InterruptManager.Interrupt(GetInterruptSource(), InterruptTiming.DamageAfter, this);
                    _state = State.Log;
                    break;
                case State.Log:
                    PutSituationMessage(0);
                    _state = State.PlayerDieJudge;
                    break;
                case State.PlayerDieJudge:
                    _state = State.TimingPlayerAlive;
                    break;
                case State.TimingPlayerAlive:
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
            TimingDamageBefore,
            Damage,
            DamageWait,
            TimingDamageAfter,
            Log,
            PlayerDieJudge,
            TimingPlayerAlive,
            End,
        };

        protected State _state;
        protected EffectBase _skillEffect = null;
        protected EffectBase _hitEffect = null;
        protected float _effectWait;
    }
}
