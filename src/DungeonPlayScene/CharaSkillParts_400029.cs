/*
 * Raises the skill stock of party members who are below their maximum, by an amount scaled by
 * skill level and soul boost. Initialize reads the party target kind from parameter 1. Update then
 * walks through Target, SkillPartsEffect, SkillPartsEffectWait, AddStock and Log, one state per
 * call. It plays one effect per target, waits briefly, adds stock to each target and writes one
 * situation message per target before End. No state is revisited, so each instance runs once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DungeonPlayScene
{
    public class CharaSkillParts_400029 : CharaSkillParts
    {
		#region 定数・列挙体宣言
		/// <summary>
		/// 使用するエフェクトリソース情報の登録
		/// </summary>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillAddStock" ,6),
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
            SkillPartsEffect,
            SkillPartsEffectWait,
            AddStock,
            Log,

            End,
        }
        #endregion

        #region プロパティ
        protected State _state = State.Target;
        /// <summary>
        /// Which party members are candidates; the value of parameter 1 is cast to this enum.
        /// </summary>
        protected MinoType.PartyTarget _partyTarget;
        protected float _effectWait = 0f;

        #endregion

        #region 変数
		/// <summary>
		/// Filled once in Target and then used unchanged by the effect, stock and log states.
		/// </summary>
		protected List<Character> _targetCharacters = new List<Character>();
        protected List<EffectBase> _effectList = new List<EffectBase>();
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
            float[] parameters = new float[10];

            //回復ポイント
            float val = ((parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / Mathf.Max(maxLevel - 1, 1)) + parametersInfo[0]._initial.value;
            // Each soul boost adds 2 percent: with 5 boosts, 1.89 becomes about 2.08, which the
            // floor below turns into 2.
            val = val * ( 1f + ( (0.02f) * soulBoostNum));
            val = Mathf.Floor( val);     //少数以下切り捨て
            parameters[0] = val;

            //対象範囲
            float val2 = parametersInfo[1]._initial.value;
            parameters[1] = val2;

            // Both values are then clamped to 0 through _boostMax, so _boostMax caps the boosted
            // stock amount; ten entries are required.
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
		public CharaSkillParts_400029( uint partsID, float[] parameters, Character owner)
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
		public CharaSkillParts_400029( uint partsID, float[] parameters, uint owner)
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
            _partyTarget = (MinoType.PartyTarget)_parameters[1].value;
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override bool Update()
		{
            var core = DungeonCore.Instance;
            // Returns false only while the effect wait is counting down, true on every other call.
            switch ( _state){
			case State.Target:
				//対象取得
                _targetCharacters.AddRange( Action.GetPartyTargetCharacters( _partyTarget, ownerCharacter, (Character character)=>{ return character.GetCharacter().skillStock < character.GetCharacter().skillStockMax;}, true));

				if ( _targetCharacters.Count > 0) {
                    _state = State.SkillPartsEffect;
				} else {
					success = false;
					_state = State.End;
				}
				break;

            case State.SkillPartsEffect:
                foreach ( Character chara in _targetCharacters){
                    // Effects for all targets start together and are followed by one shared wait,
                    // not one wait per target.
                    core.charaSkillEffectManager.Play( effectFileInfos[0], chara.transform.position);
                }
                _effectWait = effectWait;
                _state = State.SkillPartsEffectWait;
                break;

            case State.SkillPartsEffectWait:
                if ( _effectWait <= 0f){
                    _state = State.AddStock;
                } else {
                    _effectWait -= Time.deltaTime;
                    return false;
                }
                break;
            
            case State.AddStock:
                //ストック増減
                addSkillStock = (int)_parameters[0].value;

                foreach ( Character chara in _targetCharacters){
                    chara.AddSkillStock( addSkillStock);
                }

                _state = State.Log;
                break;

            case State.Log:
                foreach ( Character chara in _targetCharacters){
                    // targetCharacter is set on the base before each PutSituationMessage call,
                    // giving one message per character that received stock.
                    targetCharacter = chara;
                    PutSituationMessage( 0);
                }

                _state = State.End;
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
