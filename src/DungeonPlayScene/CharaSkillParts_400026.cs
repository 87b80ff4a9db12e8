/*
 * Removes every player debuff with ID 700000, one at a time, playing an effect over each one's
 * buff icon before deleting it. Update is a state machine that advances one state per call. Target
 * takes a filtered snapshot of the player's debuffs. NextTarget, SkillPartsEffect,
 * SkillPartsEffectWait and RemoveBuff then repeat once per matching debuff until the snapshot is
 * empty and the state reaches End, which IsEnd reports.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DungeonPlayScene
{
    public class CharaSkillParts_400026 : CharaSkillParts
    {
		#region 定数・列挙体宣言
		/// <summary>
		/// 使用するエフェクトリソース情報の登録
		/// </summary>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillRemovePoison" ,5),
		};

		/// <summary>
		/// 使用するバフ情報の登録
		/// </summary>
		private static readonly uint[] useBuffData = new uint[]
		{
		};

		/// <summary>
		/// エフェクトマスターの検知待ち時間
		/// </summary>
		protected const float effectWait = 0.1f;

        protected enum State : int
        {
            Target,
            NextTarget,
            SkillPartsEffect,
            SkillPartsEffectWait,
            RemoveBuff,

            End,
        }
        #endregion

        #region プロパティ
        protected State _state = State.Target;

        #endregion

        #region 変数
        /// <summary>
        /// Working copy of the matching debuffs; entries are taken from the front and removed, so
        /// its count is the number still pending.
        /// </summary>
        protected List<BuffBase> _targetDebuffList;
        protected BuffIcon _targetBuffIcon;
        protected EffectBase _skillEffect;
        protected float _effectWait = 0f;

        #endregion


        #region static関数
        /// <summary>
        /// 使用するエフェクトリソース情報を渡す
        /// </summary>
        /// <returns>The effect resource initialize data.</returns>
        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            return effectFileInfos;
        }

        /// <summary>
        /// 使用する予定のバフ情報を渡す
        /// </summary>
        /// <returns>The use the list of buffs.</returns>
        public static uint[] GetUseBuffData()
        {
            return useBuffData;
        }

        /// <summary>
        /// ステータス配列を計算して作成し返す
        /// </summary>
        /// <returns>The parameters.</returns>
        /// <param name="parametersInfo">Parameters info.</param>
        /// <param name="level">Level.</param>
        /// <param name="maxLevel">Max level.</param>
        /// <param name="soulBoostNum">Soul boost number.</param>
        public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
        {
            // Every entry starts at 0 and nothing skill-specific is computed, so the loop only
            // clamps zeros against _boostMax; parametersInfo needs at least ten entries.
            float[] parameters = new float[10];
            for (int ii = 0; ii < 10; ++ii)
            {
                parameters[ii] = Mathf.Clamp(parameters[ii], 0, parametersInfo[ii]._boostMax.value);
            }
            return parameters;
        }
        #endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="partsID">Parts I.</param>
		/// <param name="parameters">Parameters.</param>
		/// <param name="owner">Owner.</param>
		public CharaSkillParts_400026( uint partsID, float[] parameters, Character owner)
            :base( partsID, parameters, owner)
        {
            Initialize();
        }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="partsID">Parts I.</param>
		/// <param name="parameters">Parameters.</param>
		/// <param name="owner">Owner.</param>
		public CharaSkillParts_400026( uint partsID, float[] parameters, uint owner)
			:base( partsID, parameters, owner)
		{
			Initialize();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		private void Initialize()
		{
			_state = State.Target;
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override bool Update()
		{
            var core = DungeonCore.Instance;
            // Advances one state per call; returns false only while the effect wait is counting
            // down and true on every other call, including once at End.
            switch ( _state){
			case State.Target:
				//対象取得
                _targetDebuffList = new List<BuffBase>( core.player.debuffList);
                // Copying first means these removals change only this list and not the player's
                // debuffList; RemoveAll keeps just entries whose buffID equals 700000.
                _targetDebuffList.RemoveAll( (BuffBase debuff) =>{
                    return debuff.buffID != 700000;
                });

				if ( _targetDebuffList.Count > 0) {
                    core.statusView.buffViewer.Refresh( _targetDebuffList[0]);
					_state = State.NextTarget;
				} else {
					// With nothing to remove, the skill reports failure through success and goes
					// straight to End.
					success = false;
					_state = State.End;
				}
				break;

            case State.NextTarget:
                if ( _targetDebuffList.Count > 0){
                    // targetBuff is the base field that RemoveBuff later deletes; removing it from
                    // the list makes the next pass pick the following debuff.
                    targetBuff = _targetDebuffList[0];
                    _targetBuffIcon = core.statusView.buffViewer.GetBuffIcon( targetBuff);
                    _targetDebuffList.Remove( targetBuff);
                    _state = State.SkillPartsEffect;
                } else {
                    _state = State.End;
                }
                break;

            case State.SkillPartsEffect:
                // If no icon was found, no effect plays and _effectWait keeps its drained or
                // initial value of 0 or less, so the wait state passes straight through.
                if ( _targetBuffIcon != null){
                    _skillEffect = core.charaSkillEffectManager.Play( effectFileInfos[0], _targetBuffIcon.transform.position);
                    _effectWait = effectWait;
                }
                _state = State.SkillPartsEffectWait;
                break;

            case State.SkillPartsEffectWait:
                // With deltaTime near 1/60 second, a 0.1 wait takes about six or seven calls to
                // reach 0.
                if ( _effectWait <= 0f){
                    _state = State.RemoveBuff;
                } else {
                    _effectWait -= Time.deltaTime;
                    return false;
                }
                break;

            case State.RemoveBuff:
                // Deletion happens only after the wait; NextTarget then ends the loop once the
                // list is empty.
                targetBuff.Delete( true);
                _state = State.NextTarget;
                break;

			case State.End:		//終了
				break;
			}
			return true;
		}

		/// <summary>
		/// 終了しているか
		/// </summary>
		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}
}
