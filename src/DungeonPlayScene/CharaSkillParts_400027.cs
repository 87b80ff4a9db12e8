/*
 * Removes points from the player's debuffs whose buffID is 700002, spending a budget equal to the
 * combo bonus read at construction. Update runs one state per call. Target collects matching
 * debuffs until their summed parameter covers the budget. SkillPartsEffect plays an effect on each
 * collected debuff's icon, then SkillPartsEffectWait counts down. RelieveBuff subtracts from each
 * debuff and deletes the emptied ones. _targetBuffs and addComboBonus carry data between states.
 * When no matching debuff exists, success becomes false, a ClearComboBonus action is queued, and
 * the part ends without playing an effect.
 */
using System.Collections.Generic;
using Table;
using UnityEngine;

namespace DungeonPlayScene
{
    /// <summary>
    /// 毒解除.
    /// </summary>
    public class CharaSkillParts_400027 : CharaSkillParts
    {
        /// <summary>
        /// This part has no named parameter slot, so NUM only sizes the array to the table's
        /// per-part parameter count.
        /// </summary>
        protected enum ParameterIndex { NUM = Table.CharaSkillTable.skillPartsParameterNum }
        /// <summary>
        /// SPELL_EFFECT is 0, the only index into effectFileInfos.
        /// </summary>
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
        /// The target parameter.
        /// </summary>
        protected float _targetParameter;
        /// <summary>
        /// The skill effect.
        /// </summary>
        protected EffectBase _skillEffect;
        /// <summary>
        /// The effect wait.
        /// </summary>
        protected float _effectWait;
        /// <summary>
        /// The target buffs.
        /// </summary>
        protected List<BuffBase> _targetBuffs = new List<BuffBase>();

        /// <summary>
        /// <see cref="DungeonPlayScene.CharaSkillParts_400027"/> class.
        /// </summary>
        /// <param name="partsID">Parts I.</param>
        /// <param name="parameters">Parameters.</param>
        /// <param name="owner">Owner.</param>
        public CharaSkillParts_400027(uint partsID, float[] parameters, Character owner)
            : base(partsID, parameters, owner)
        {
            // Both constructors end in Initialize, so the starting state and the captured combo
            // bonus are the same whichever owner form is passed.
            Initialize();
        }

        /// <summary>
        /// <see cref="DungeonPlayScene.CharaSkillParts_400027"/> class.
        /// </summary>
        /// <param name="partsID">Parts I.</param>
        /// <param name="parameters">Parameters.</param>
        /// <param name="owner">Owner.</param>
        public CharaSkillParts_400027(uint partsID, float[] parameters, uint owner)
            : base(partsID, parameters, owner)
        {
            Initialize();
        }

        /// <summary>
        /// 発動するエフェクトリソースファイルの情報.
        /// </summary>
        static readonly Action.EffectResourceData[] effectFileInfos =
            new Action.EffectResourceData[] {
                new EffectResourceData("SkillRelievePoison",5),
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
            // Returns the static array itself rather than a copy, so it is shared by every caller.
            return effectFileInfos;
        }

        /// <summary>
        /// 使用するパッシブスキルを取得する.
        /// </summary>
        /// <returns>使用するパッシブスキル</returns>
        public static uint[] GetUseBuffData()
        {
            // The array is empty because this part adds no buff of its own.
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
            // No slot is filled from parametersInfo here, so the loop only clamps each slot into 0
            // to that slot's _boostMax; parametersInfo needs at least NUM entries or indexing
            // throws.
            float[] parameters = new float[(int)ParameterIndex.NUM];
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
            DungeonCore core = DungeonCore.Instance;

            // Every run starts by looking for targets in Target.
            _state = State.Target;
            // The combo bonus is read once here and cast to int, and it becomes the number of
            // debuff points this part may remove; later combo changes do not alter it.
            addComboBonus = (int)core.combo.GetBonus();
        }

        /// <summary>
        /// Update this instance.
        /// </summary>
        /// <returns>処理が完了したかどうか</returns>
        public override bool Update()
        {
            // Each call advances at most one state. It returns false only while the effect timer
            // is still running, and completion is reported by IsEnd, not by this return value.
            DungeonCore core = DungeonCore.Instance;

            switch (_state)
            {
                case (State.Target):
                    {
                        // This is the player's live debuff list; the loop only reads it, and
                        // removal happens later through Delete.
                        List<BuffBase> buffs = core.player.debuffList;
                        int effectNum = addComboBonus;
                        // The loop scans from the last element toward the first, so debuffs near
                        // the end of the list are chosen first.
                        for (int i = buffs.Count - 1; i >= 0; --i)
                        {
                            BuffBase debuff = buffs[i];
                            if (debuff.buffID == 700002)
                            {
                                _targetBuffs.Add(debuff);

                                // Example with a budget of 5 and matching parameters 3 then 4 from
                                // the end: effectNum goes 5 → 2 → -2, so both debuffs are
                                // collected and the scan stops.
                                effectNum -= (int)(debuff.parameter);

                                // A match is added before this check, so even a budget of 0 or
                                // less still collects one debuff.
                                if (effectNum <= 0)
                                {
                                    break;
                                }
                            }
                        }

                        if (_targetBuffs.Count > 0)
                        {
                            // Only the first collected debuff is passed to Refresh.
                            core.statusView.buffViewer.Refresh(_targetBuffs[0]);
                            _state = State.SkillPartsEffect;
                        }
                        else//不成功
                        {
                            // With nothing to remove, the part reports failure but still clears
                            // the combo bonus, and it goes to ClearComboWait, skipping the effect
                            // states.
                            success = false;
                            ActionManager.Add(new ClearComboBonus(this));
                            _state = State.ClearComboWait;
                        }
                    }
                    break;
                case (State.SkillPartsEffect)://パートのエフェクト再生
                    // An effect plays only for a debuff whose icon is found. _skillEffect keeps
                    // the last effect played, and _effectWait stays at its previous value,
                    // initially 0, if no icon is found.
                    foreach(BuffBase targetBuff in _targetBuffs)
                    {
                        // The base-class targetBuff is left pointing at the last collected debuff
                        // after this loop.
                        this.targetBuff = targetBuff;
                        BuffIcon buffIcon = core.statusView.buffViewer.GetBuffIcon(this.targetBuff);
                        if(buffIcon != null)
                        {
                            _skillEffect = core.charaSkillEffectManager.Play(
                                effectFileInfos[(int)EffectResourceIndex.SPELL_EFFECT],
                                buffIcon.transform.position
                            );
                            _effectWait = effectWait;
                        }
                    }

                    _state = State.SkillPartsEffectWait;
                    break;
                case (State.SkillPartsEffectWait):
                    // The wait lasts about 0.1 s of frame time. At 60 fps, roughly six calls
                    // decrement it and return false, and the next call moves on and returns true.
                    if (_effectWait <= 0)
                    {
                        _state = State.RelieveBuff;
                    }
                    else
                    {
                        _effectWait -= Time.deltaTime;
                        return false;
                    }
                    break;
                case (State.RelieveBuff):
                    {
                    // The budget restarts from the captured bonus, not from what Target left in
                    // its local effectNum.
                    int effectNum = addComboBonus;
                    // The combo bonus clear is queued before any debuff is reduced, while
                    // addComboBonus still holds the full budget.
                    ActionManager.Add(new ClearComboBonus(this));
                    foreach (BuffBase targetBuff in _targetBuffs)
                    {
                        this.targetBuff = targetBuff;
                        // addComboBonus is reused as the amount taken from this debuff: the
                        // smaller of the remaining budget and the debuff's parameter.
                        addComboBonus = effectNum;
                        if (addComboBonus > this.targetBuff.parameter)
                        {
                            // Example with a budget of 5 and parameters 3 then 4: the first loses
                            // 3 and is deleted, effectNum becomes 2, and the second loses 2 and
                            // keeps 2.
                            addComboBonus = (int)this.targetBuff.parameter;
                        }

                        // The message is produced once per debuff, after targetBuff and
                        // addComboBonus have been set for that debuff.
                        PutSituationMessage();

                        this.targetBuff.parameter -= addComboBonus;
                        if (this.targetBuff.parameter <= 0)
                        {
                            // A debuff is deleted only when its parameter reaches 0 or less;
                            // otherwise it stays with a reduced value.
                            this.targetBuff.Delete();
                        }

                        effectNum -= addComboBonus;
                        if (effectNum <= 0)
                        {
                            break;
                        }
                    }

                    // Success and failure both pass through ClearComboWait for one call before
                    // End.
                    _state = State.ClearComboWait;
                    }
                    break;
                case (State.ClearComboWait):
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
            // End is reached only through ClearComboWait, so every run needs at least two more
            // Update calls after Target.
            return (_state == State.End);
        }

        /// <summary>
        /// 状態.
        /// </summary>
        protected enum State
        {
            Target,
            SkillPartsEffect,
            SkillPartsEffectWait,
            RelieveBuff,
            /// <summary>
            /// This state only spends one Update call before End.
            /// </summary>
            ClearComboWait,
            End,
        }
    }
}
