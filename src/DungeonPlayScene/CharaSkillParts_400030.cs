/*
 * Queues an AddPartyBuff action that applies the buff listed in useBuffData, with strength from
 * the RATE parameter, unless the player's buff slots are full. GetParameters computes RATE by
 * level interpolation plus a per-soul-boost share toward _boostMax, floored and clamped. Update
 * takes one call to queue the action, or to fail when IsBuffMax is true, and one more in
 * AddBuffWait before End. On failure, success is set false and no action is queued.
 */
using Table;
using UnityEngine;

namespace DungeonPlayScene
{
    /// <summary>
    /// 発動制限.
    /// </summary>
    public class CharaSkillParts_400030 : CharaSkillParts
    {
        /// <summary>
        /// RATE is slot 0; NUM sizes the array to the table's per-part parameter count.
        /// </summary>
        protected enum ParameterIndex { RATE, NUM = Table.CharaSkillTable.skillPartsParameterNum }
        /// <summary>
        /// SKILL indexes the single ID in useBuffData.
        /// </summary>
        protected enum UseBuffIndex { SKILL }

        /// <summary>
        /// The state.
        /// </summary>
        protected State _state;

        /// <summary>
        /// <see cref="DungeonPlayScene.CharaSkillParts_400030"/> class.
        /// </summary>
        /// <param name="partsID">Parts I.</param>
        /// <param name="parameters">Parameters.</param>
        /// <param name="owner">Owner.</param>
        public CharaSkillParts_400030(uint partsID, float[] parameters, Character owner)
            : base(partsID, parameters, owner)
        {
            // Both constructors share Initialize, so every run starts at AddBuff.
            Initialize();
        }

        /// <summary>
        /// <see cref="DungeonPlayScene.CharaSkillParts_400030"/> class.
        /// </summary>
        /// <param name="partsID">Parts I.</param>
        /// <param name="parameters">Parameters.</param>
        /// <param name="owner">Owner.</param>
        public CharaSkillParts_400030(uint partsID, float[] parameters, uint owner)
            : base(partsID, parameters, owner)
        {
            Initialize();
        }

        /// <summary>
        /// 発動するエフェクトリソースファイルの情報.
        /// </summary>
        static readonly Action.EffectResourceData[] effectFileInfos =
            new Action.EffectResourceData[] {
                new EffectResourceData("SkillTakeHardening",1),
            };

        /// <summary>
        /// 使用するパッシブスキル.
        /// </summary>
        static readonly uint[] useBuffData = new uint[] { 600002 };

        /// <summary>
        /// エフェクトリソースファイルの情報を取得する.
        /// </summary>
        /// <returns>エフェクトリソースファイルの情報.</returns>
        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            // Returns the shared static array; the whole array is also handed to AddPartyBuff.
            return effectFileInfos;
        }

        /// <summary>
        /// 使用するパッシブスキルを取得する.
        /// </summary>
        /// <returns>使用するパッシブスキル</returns>
        public static uint[] GetUseBuffData()
        {
            // Index 0 is read through UseBuffIndex.SKILL in Update.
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
            float[] parameters = new float[(int)ParameterIndex.NUM];
            // Linear interpolation from _initial at level 1 to _levelMax at maxLevel, with the
            // divisor kept at least 1. Example: initial 10, levelMax 30, level 5, maxLevel 5 gives
            // 20 * 4 / 4 + 10 = 30.
            float rate = (parametersInfo[(int)ParameterIndex.RATE]._levelMax.value - parametersInfo[(int)ParameterIndex.RATE]._initial.value) * (level - 1) / Mathf.Max(maxLevel - 1, 1) + parametersInfo[(int)ParameterIndex.RATE]._initial.value;
            // Each soul boost adds one fiftieth of the gap between _boostMax and _initial.
            // Example: boostMax 60, initial 10 adds 1 per boost, so 10 boosts raise 30 to 40.
            rate += (parametersInfo[(int)ParameterIndex.RATE]._boostMax.value - parametersInfo[(int)ParameterIndex.RATE]._initial.value) * soulBoostNum / 50.0f;
            rate = Mathf.Floor(rate);
            parameters[(int)ParameterIndex.RATE] = rate;

            for (int i = 0; i < (int)ParameterIndex.NUM; i++)
            {
                // The clamp caps RATE at _boostMax. With the example above, 50 boosts give 80,
                // which is cut to 60.
                parameters[i] = Mathf.Clamp(parameters[i], 0.0f, parametersInfo[i]._boostMax.value);
            }
            return parameters;
        }

        /// <summary>
        /// Initialize this instance.
        /// </summary>
        private void Initialize()
        {
            _state = State.AddBuff;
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
                case (State.AddBuff):
                    // If the player's buffs are full, the part ends at once without queuing
                    // anything.
                    if (!core.player.IsBuffMax())
                    {
                        // The action receives this part, the buff ID, the RATE value, all effect
                        // entries and the interrupt source; the buff is applied by that action,
                        // not here.
                        ActionManager.Add(new AddPartyBuff(
                             this,
                             useBuffData[(int)UseBuffIndex.SKILL],
                             _parameters[(int)ParameterIndex.RATE].value,
                             effectFileInfos,
                             true,
                             this.GetInterruptSource()
                             ));

                        // The part waits one more call in AddBuffWait after queuing.
                        _state = State.AddBuffWait;
                    }
                    else
                    {
                        // Failure skips AddBuffWait and goes straight to End.
                        success = false;
                        _state = State.End;
                    }
                    break;
                case (State.AddBuffWait):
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
            // End is reached after two calls on success and one on failure.
            return (_state == State.End);
        }

        /// <summary>
        /// 状態.
        /// </summary>
        protected enum State
        {
            AddBuff,
            AddBuffWait,
            End,
        }
    }
}
