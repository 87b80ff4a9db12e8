/*
 * Deals damage to the player using the part's DAMAGE and ELEMENT parameters. GetParameters derives
 * these from table data by skill level and soul boost count. Update runs one state per call: play
 * the effect, wait, set the damage and fire DamageBefore, then pass the player's HP minus one to
 * damage.GetDamage and apply lastDamage. After that it fires DamageAfter and logs a message, and a
 * few pass-through states lead to End. Damage is set before the DamageBefore interrupt and
 * computed only in the following call, so interrupt handlers run between the two.
 */
using Table;
using UnityEngine;

namespace DungeonPlayScene
{
    /// <summary>
    /// 自傷.
    /// </summary>
    public class CharaSkillParts_400028 : CharaSkillParts
    {
        /// <summary>
        /// DAMAGE is slot 0 and ELEMENT is slot 1; NUM sizes the array to the table's per-part
        /// parameter count.
        /// </summary>
        protected enum ParameterIndex { DAMAGE, ELEMENT, NUM = Table.CharaSkillTable.skillPartsParameterNum }
        protected enum EffectResourceIndex { SPELL_EFFECT }

        /// <summary>
        /// The effect wait.
        /// </summary>
        protected const float effectWait = 0.1f;
        /// <summary>
        /// The state.
        /// </summary>
        protected State _state;
        /// <summary>
        /// The hit effect.
        /// </summary>
        protected EffectBase _hitEffect;
        /// <summary>
        /// The effect wait.
        /// </summary>
        protected float _effectWait;

        /// <summary>
        /// <see cref="DungeonPlayScene.CharaSkillParts_400028"/> class.
        /// </summary>
        /// <param name="partsID">Parts I.</param>
        /// <param name="parameters">Parameters.</param>
        /// <param name="owner">Owner.</param>
        public CharaSkillParts_400028(uint partsID, float[] parameters, Character owner)
            : base(partsID, parameters, owner)
        {
            // Both constructors share Initialize, so every run starts at SkillPartsEffect.
            Initialize();
        }

        /// <summary>
        /// <see cref="DungeonPlayScene.CharaSkillParts_400028"/> class.
        /// </summary>
        /// <param name="partsID">Parts I.</param>
        /// <param name="parameters">Parameters.</param>
        /// <param name="owner">Owner.</param>
        public CharaSkillParts_400028(uint partsID, float[] parameters, uint owner)
            : base(partsID, parameters, owner)
        {
            Initialize();
        }

        /// <summary>
        /// 発動するエフェクトリソースファイルの情報.
        /// </summary>
        static readonly Action.EffectResourceData[] effectFileInfos =
            new Action.EffectResourceData[] {
                new Action.EffectResourceData("SkillDamageSelf",1),
            };

        /// <summary>
        /// 使用するパッシブスキル.
        /// </summary>
        static readonly uint[] useBuffData = new uint[] { };

        /// <summary>
        /// エフェクトリソースファイルの情報を取得する.
        /// </summary>
        /// <returns>エフェクトリソースファイルの情報.</returns>
        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            // Returns the shared static array, not a copy.
            return effectFileInfos;
        }

        /// <summary>
        /// 使用するパッシブスキルを取得する.
        /// </summary>
        /// <returns>使用するパッシブスキル</returns>
        public static uint[] GetUseBuffData()
        {
            return useBuffData;
        }

        /// <summary>
        /// パラメーター配列を取得する
        /// </summary>
        /// <param name="parametersInfo">パラメーターテーブルデータ</param>
        /// <param name="level">スキルレベル</param>
        /// <param name="maxLevel">スキル最大レベル</param>
        /// <param name="soulBoostNum">ソウルブースト回数</param>
        /// <returns>パラメーター配列</returns>
        public static float[] GetParameters(CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
        {
            // Slots past ELEMENT stay 0 before the clamp loop.
            float[] parameters = new float[(int)ParameterIndex.NUM];
            // Linear interpolation from _initial at level 1 to _levelMax at maxLevel. Max(maxLevel
            // - 1, 1) prevents division by zero when maxLevel is 1. Example: initial 100, levelMax
            // 300, level 3, maxLevel 5 gives 200 * 2 / 4 + 100 = 200.
            float damage = (parametersInfo[(int)ParameterIndex.DAMAGE]._levelMax.value - parametersInfo[(int)ParameterIndex.DAMAGE]._initial.value) * (level - 1) / Mathf.Max(maxLevel - 1, 1) + parametersInfo[(int)ParameterIndex.DAMAGE]._initial.value;
            // Each soul boost adds levelMax * 132 / 1980, which is levelMax / 15, but never less
            // than 20. Example: levelMax 300 gives 20 per boost, so two boosts raise 200 to 240;
            // levelMax 600 gives 40 per boost.
            damage += Mathf.Max(((parametersInfo[(int)ParameterIndex.DAMAGE]._levelMax.value * 132.0f) / 1980.0f), 20.0f) * soulBoostNum;
            damage = Mathf.Floor(damage);
            parameters[(int)ParameterIndex.DAMAGE] = damage;

            // The element does not scale with level or boost; it is the table's initial value,
            // floored and later cast to MinoType.ElementType.
            float element = parametersInfo[(int)ParameterIndex.ELEMENT]._initial.value;
            element = Mathf.Floor(element);
            parameters[(int)ParameterIndex.ELEMENT] = element;

            // Every slot, including the element, is clamped into 0 to that slot's _boostMax. For
            // example, a computed damage of 240 with a _boostMax of 200 becomes 200.
            for (int i = 0; i < (int)ParameterIndex.NUM; i++)
            {
                parameters[i] = Mathf.Clamp(parameters[i], 0.0f, parametersInfo[i]._boostMax.value);
            }
            return parameters;
        }

        /// <summary>
        /// Initialize this instance.
        /// </summary>
        private void Initialize()
        {
            // There is no targeting step; the effect plays first.
            _state = State.SkillPartsEffect;
        }

        /// <summary>
        /// Update this instance.
        /// </summary>
        /// <returns>処理が完了したかどうか</returns>
        public override bool Update()
        {
            DungeonCore core = DungeonCore.Instance;
            switch (_state)
            {
                case (State.SkillPartsEffect)://パートのエフェクト再生
                    // The effect plays at the world origin, and the returned effect is not stored.
                    core.charaSkillEffectManager.Play(effectFileInfos[(int)EffectResourceIndex.SPELL_EFFECT], Vector3.zero);

                    _effectWait = effectWait;
                    _state = State.SkillPartsEffectWait;
                    break;
                case (State.SkillPartsEffectWait):
                    // This is the same 0.1 s countdown by Time.deltaTime, returning false until
                    // _effectWait reaches 0 or less.
                    if (_effectWait <= 0)
                    {
                        _state = State.TimingDamageBefore;
                    }
                    else
                    {
                        _effectWait -= Time.deltaTime;
                        return false;
                    }
                    break;
                case (State.TimingDamageBefore):
                    // The stored float parameters are truncated to int for the amount and cast to
                    // the element enum.
                    damage.SetDamage((int)_parameters[(int)ParameterIndex.DAMAGE].value, (MinoType.ElementType)_parameters[(int)ParameterIndex.ELEMENT].value);
                    // The DamageBefore interrupt receives this part after SetDamage, so handlers
                    // see the prepared damage before it is computed.
                    InterruptManager.Interrupt(GetInterruptSource(), MinoType.InterruptTiming.DamageBefore, this);

                    _state = State.Damage;
                    break;
                case (State.Damage):
                    // The player's current HP minus one is passed as the second argument, and the
                    // resulting lastDamage is what is applied to the player.
                    damage.GetDamage(false, core.player.GetHP() - 1);
                    core.player.Damage(damage.lastDamage);

                    _state = State.DamageWait;
                    break;
                // DamageWait only spends one call before the DamageAfter interrupt.
                case (State.DamageWait):
                    _state = State.TimingDamageAfter;
                    break;
                case (State.TimingDamageAfter):
                    // The DamageAfter interrupt fires after the player has taken lastDamage.
                    InterruptManager.Interrupt(GetInterruptSource(), MinoType.InterruptTiming.DamageAfter, this);

                    _state = State.Log;
                    break;
                case (State.Log):
                    // The message is produced once, after both interrupts.
                    PutSituationMessage();
                    _state = State.PlayerDieJudge;
                    break;
                // PlayerDieJudge and TimingPlayerAlive do nothing but advance, each taking one
                // Update call.
                case (State.PlayerDieJudge):
                    _state = State.TimingPlayerAlive;
                    break;
                case (State.TimingPlayerAlive):
                    _state = State.End;
                    break;
            }

            return true;
        }

        /// <summary>
        /// Determines whether this instance is end.
        /// </summary>
        public override bool IsEnd()
        {
            // From construction, End takes ten Update calls beyond the effect wait.
            return (_state == State.End);
        }

        /// <summary>
        /// 状態.
        /// </summary>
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
        }
    }
}
