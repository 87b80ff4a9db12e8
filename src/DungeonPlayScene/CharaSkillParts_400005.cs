/*
 * Runs an elemental attack on every targetable, living monster on the field, one Update step per
 * call. Update first gathers targets from the 6 by 5 monster grid. Then, for each monster, it
 * plays the element's effect, waits effectWait seconds, sets the damage and fires the DamageBefore
 * interrupt. Next it queues a DamageMonster action, records the damage dealt and the element
 * resist, and fires DamageAfter. A second pass walks the same targets. Messages are then written
 * either one per hit or as a single combined line. If no target is found, success is set to false
 * and the part ends at once.
 */
using System;
using System.Collections.Generic;

using MinoType;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
    public class CharaSkillParts_400005 : CharaSkillParts
    {
        /// <summary>
        /// Seconds the hit effect plays before the damage is set. It is counted down by
        /// Time.deltaTime, so it lasts about six frames at 60 fps.
        /// </summary>
        protected const float effectWait = 0.1f;

        public CharaSkillParts_400005(uint partsID, float[] parameters, Character owner)
            : base(partsID, parameters, owner)
        {
            Initialize();
        }

        public CharaSkillParts_400005(uint partsID, float[] parameters, uint owner)
            : base(partsID, parameters, owner)
        {
            Initialize();
        }

        /// <summary>
        /// One effect per element. Update picks an entry through a seven-slot map, so element
        /// indices 0 and 1 share the first entry and indices 4 to 6 share the last.
        /// </summary>
        private static readonly Action.EffectResourceData[] effectFileInfos =
            new Action.EffectResourceData[]
            {
                new Action.EffectResourceData("SkillAttackFire01", 5),
                new Action.EffectResourceData("SkillAttackThunder01", 5),
                new Action.EffectResourceData("SkillAttackIce01", 5),
                new Action.EffectResourceData("SkillAttackWind01", 5),
            };
        /// <summary>
        /// Empty, so this part reports no buffs to load.
        /// </summary>
        private static readonly uint[] useBuffData = new uint[]
            {
            };

        /// <summary>
        /// Returns the shared static array itself, not a copy.
        /// </summary>
        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            return effectFileInfos;
        }

        public static uint[] GetUseBuffData()
        {
            return useBuffData;
        }

        /// <summary>
        /// Builds the ten parameter slots: slot 0 is damage scaled by level and soul boost, slot 1
        /// is the element index taken unscaled. a maxLevel of 1 gives the initial value.
        /// </summary>
        public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
        {
            float[] pa = new float[10];
            // Linear in level. With initial 100, levelMax 1980, level 5 and maxLevel 9, this is
            // 1880 * 4 / 8 + 100 = 1040. The Max keeps a maxLevel of 1 from dividing by zero.
            float dd = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / UnityEngine.Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
            // Each soul boost adds 132/1980 of levelMax, but never less than 20. A levelMax of
            // 1980 gives 132 per boost, so two boosts turn 1040 into 1304. A levelMax of 100 gives
            // only 6.7 per boost, which is raised to 20.
            dd += UnityEngine.Mathf.Max(132 * parametersInfo[0]._levelMax.value / 1980, 20) * soulBoostNum;
            dd = UnityEngine.Mathf.Floor(dd);
            pa[0] = dd;
            float ee = parametersInfo[1]._initial.value;
            pa[1] = ee;

            // Clamps all ten slots into 0..boostMax, so parametersInfo must have at least ten
            // entries. Slots that were never set stay 0 as long as boostMax is not negative.
            for (int i = 0; i < 10; ++i)
            {
                pa[i] = UnityEngine.Mathf.Clamp(pa[i], 0, parametersInfo[i]._boostMax.value);
            }

            return pa;
        }

        private void Initialize()
        {
            _state = State.Target;
            // Read once, at creation. When InterruptManager reports a DamageAfter interrupt, each
            // hit is logged in LogForward, before that interrupt fires, instead of in the final
            // Log step.
            _logForward = InterruptManager.IsInterrupt(InterruptTiming.DamageAfter);
        }

        /// <summary>
        /// Runs one state per call and returns true. The exception is while the effect timer is
        /// still running, when it returns false. IsEnd turns true once State.End is reached.
        /// </summary>
        public override bool Update()
        {
            var dungeonCore = DungeonCore.Instance;

            switch (_state)
            {
                case State.Target:
                    // Scans x over 0..5 and y over 0..4, reading the grid as [y, x], so targets
                    // are listed column by column.
                    for (int x = 0; x < 6; ++x)
                        for (int y = 0; y < 5; ++y)
                        {
                            Monster candidate = dungeonCore.monsterManager[y, x];
                            if (candidate != null)
                            {
                                if (candidate.CanTarget() && candidate.IsAlive())
                                {
                                    _targetMonsters.Add(candidate);
                                }
                            }
                        }
                    if (_targetMonsters.Count > 0)
                    {
                        // _monsters is a working copy that shrinks as each target is handled.
                        // _targetMonsters keeps the full list for the second pass.
                        _monsters = new List<Monster>(_targetMonsters);
                        _state = State.SkillPartsEffect;
                    }
                    else
                    {
                        success = false;
                        _state = State.End;
                    }
                    break;
                case State.SkillPartsEffect:
                    // Always takes the head of the working list. TimingDamageAfter removes it,
                    // which moves the loop on to the next target.
                    targetMonster = _monsters[0];
                    // Maps the element index in slot 1 to an effectFileInfos entry. Slot 1 must be
                    // 0..6 to index this map; for example, element 5 plays entry 3.
                    int[] effectNo = new int[] { 0, 0, 1, 2, 3, 3, 3 };
                    _skillEffect = dungeonCore.charaSkillEffectManager.Play(effectFileInfos[effectNo[(int)_parameters[1].value]], targetMonster.transform.position);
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
                        _effectWait -= UnityEngine.Time.deltaTime;
                        return false;
                    }
                    break;
                case State.TimingDamageBefore:
                    // Damage amount and element come from slots 0 and 1. They are set before
                    // DamageBefore so that interrupts see this hit's target and values.
                    damage.SetDamage((int)_parameters[0].value, (ElementType)(int)_parameters[1].value, targetMonster);
                    InterruptManager.Interrupt(GetInterruptSource(), InterruptTiming.DamageBefore, this);
                    _state = State.Damage;
                    break;
                case State.Damage:
                    if (ownerCharacter != null)
                    {
                        // When ownerCharacter is null the hit is typed as item damage; otherwise
                        // it is typed as skill damage.
                        ActionManager.Add(new DamageMonster(this, true, false, Defines.DamageType.Skill, 9999));
                    }
                    else
                    {
                        ActionManager.Add(new DamageMonster(this, true, false, Defines.DamageType.Item, 9999));
                    }
                    _state = State.LogForward;
                    break;
                case State.LogForward:
                    // Dictionary.Add throws on a repeated key, so each monster must appear only
                    // once in the target list.
                    _damages.Add(targetMonster, damage.lastDamage);
                    _elementResists.Add(targetMonster, damage.elementResist);
                    // A resist factor other than exactly 1.0 marks the run as having a weakness or
                    // resistance. That later forces per-monster messages.
                    if (damage.elementResist != 1.0f)
                    {
                        _weekOrResist = true;
                    }
                    if (_logForward)
                    {
                        PutLog();
                    }
                    _state = State.TimingDamageAfter;
                    break;
                case State.TimingDamageAfter:
                    InterruptManager.Interrupt(GetInterruptSource(), InterruptTiming.DamageAfter, this);
                    // Removing by reference ends the per-monster loop once every target has been
                    // hit. The list is then refilled from _targetMonsters for the second pass.
                    _monsters.Remove(targetMonster);
                    if (_monsters.Count > 0)
                    {
                        _state = State.SkillPartsEffect;
                    }
                    else
                    {
                        _monsters = new List<Monster>(_targetMonsters);
                        _state = State.MonsterDieJudge;
                    }
                    break;
                // The second pass only steps through the targets one by one without acting on
                // them. Each target costs two Update calls.
                case State.MonsterDieJudge:
                    targetMonster = _monsters[0];
                    _state = State.TimingMonsterAlive;
                    break;
                case State.TimingMonsterAlive:
                    _monsters.Remove(targetMonster);
                    if (_monsters.Count > 0)
                    {
                        _state = State.MonsterDieJudge;
                    }
                    else
                    {
                        _state = State.Log;
                    }
                    break;
                case State.Log:
                    if (!_logForward)
                    {
                        if (_damages.Count > 0)
                        {
                            // If there was no weakness or resistance and IsSameValue is true for
                            // the last damage, a single message 1 replaces the per-monster lines.
                            if (!_weekOrResist && IsSameValue(_damages, damage.lastDamage))
                            {
                                PutSituationMessage(1);
                            }
                            else
                            {
                                foreach (var line in _damages)
                                {
                                    // PutLog reads targetMonster and damage.lastDamage, so both
                                    // are overwritten with each recorded entry before the call.
                                    targetMonster = line.Key;
                                    damage.lastDamage = line.Value;
                                    PutLog();
                                }
                            }
                        }
                    }
                    _state = State.End;
                    break;
            }
            return true;
        }

        public override bool IsEnd()
        {
            return _state == State.End;
        }

        /// <summary>
        /// Chooses the message from the stored resist for targetMonster: above 1.0 gives 2, below
        /// 1.0 gives 3, and exactly 1.0 gives 0. targetMonster must already be in _elementResists.
        /// </summary>
        public void PutLog()
        {
            float weekOrResist = _elementResists[targetMonster];
            if (weekOrResist > 1.0f)
            {
                PutSituationMessage(2);
            }
            else if (weekOrResist < 1.0f)
            {
                PutSituationMessage(3);
            }
            else
            {
                PutSituationMessage(0);
            }
        }

        protected enum State
        {
            Target,
            SkillPartsEffect,
            SkillPartsEffectWait,
            TimingDamageBefore,
            Damage,
            LogForward,
            TimingDamageAfter,
            MonsterDieJudge,
            TimingMonsterAlive,
            Log,
            End,
        }

        protected State _state;
        protected List<Monster> _monsters;
        protected List<Monster> _targetMonsters = new List<Monster>();
        /// <summary>
        /// Damage dealt per monster. It is filled in LogForward and replayed in the Log step.
        /// </summary>
        protected Dictionary<Monster, int> _damages = new Dictionary<Monster, int>();
        protected Dictionary<Monster, float> _elementResists = new Dictionary<Monster, float>();
        /// <summary>
        /// Set once any hit has a resist other than 1.0, and never cleared afterward.
        /// </summary>
        protected bool _weekOrResist = false;
        protected EffectBase _skillEffect = null;
        protected EffectBase _hitEffect = null;
        protected EffectBase _damageEffect = null;
        protected float _effectWait;
        protected bool _logForward;
    }
}
