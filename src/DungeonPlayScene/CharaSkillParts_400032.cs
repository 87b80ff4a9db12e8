/*
 * Applies debuff 1400000 to a level-scaled number of randomly chosen monsters that have not
 * reached their debuff limit. Initialize takes that count from parameter 1. Update gathers
 * candidates in Target, then loops through NextTarget, AddBuff and AddBuffWait. Each AddBuff
 * queues an AddMonsterDebuff action that uses parameter 0 as its value. The loop ends when the
 * count runs out or no candidate remains, and Update returns true on every call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DungeonPlayScene
{
    public class CharaSkillParts_400032 : CharaSkillParts
    {
		#region 定数・列挙体宣言
		/// <summary>
		/// 使用するエフェクトリソース情報の登録
		/// </summary>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillTakingSleep" ,5),
		};

		/// <summary>
		/// 使用するバフ情報の登録
		/// </summary>
		private static readonly uint[] useBuffData = new uint[]
		{
			1400000,
		};

		protected enum State : int
		{
			Target,
			NextTarget,
			AddBuff,
			AddBuffWait,

			End,
		}
		#endregion

		#region プロパティ
		protected State _state = State.Target;

		#endregion

		#region 変数
		/// <summary>
		/// Targets still to be debuffed; decremented each time NextTarget finds a monster.
		/// </summary>
		protected int _addBuffCount;
		/// <summary>
		/// Candidate pool; each pick is removed from it, so no monster is chosen twice.
		/// </summary>
		protected List<Monster> _targetMonsters = new List<Monster>();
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

            float val = ((parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / Mathf.Max(maxLevel - 1, 1)) + parametersInfo[0]._initial.value;
            // Soul boost adds a share of the gap between _boostMax and _initial, reaching the full
            // gap at 50 boosts. Example: initial 2, levelMax 4, boostMax 6, level 1, maxLevel 10
            // and 25 boosts give 2 + 4*25/50 = 4.
            val += ((parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * soulBoostNum / 50f);
            val = Mathf.Floor(val);		///少数以下切り捨て
            parameters[0] = val;

            // The target count is computed the same way, so both values grow with level and soul
            // boost before flooring.
            float val2 = ((parametersInfo[1]._levelMax.value - parametersInfo[1]._initial.value) * (level - 1) / Mathf.Max(maxLevel - 1, 1)) + parametersInfo[1]._initial.value;
            val2 += ((parametersInfo[1]._boostMax.value - parametersInfo[1]._initial.value) * soulBoostNum / 50f);
            val2 = Mathf.Floor(val2);		///少数以下切り捨て
            parameters[1] = val2;

            for (int ii = 0; ii < 10; ++ii)
            {
                // Keeps both values within 0 through _boostMax once level and boost together would
                // pass it.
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
		public CharaSkillParts_400032( uint partsID, float[] parameters, Character owner)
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
		public CharaSkillParts_400032( uint partsID, float[] parameters, uint owner)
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
            _addBuffCount = (int)_parameters[1].value;
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override bool Update()
		{
            var core = DungeonCore.Instance;
            switch ( _state){
			case State.Target:
				//対象取得
                _targetMonsters.AddRange( core.monsterManager.GetLocatableTargetObjects( (Monster monster)=>{return !monster.IsDebuffMax();}));

				if ( _targetMonsters.Count > 0) {
					_state = State.NextTarget;
				} else {
					success = false;
					_state = State.End;
				}
				break;

			case State.NextTarget:
				if ( _addBuffCount > 0) {
                    //指定数分ターゲットモンスターが取れるまで繰り返す
                    targetMonster = null;

                    //ターゲット取得
                    while ( _targetMonsters.Count > 0){
                        // The int overload of Random.Range excludes its upper bound, so the index
                        // always falls inside the list.
                        var monster = _targetMonsters[UnityEngine.Random.Range( 0, _targetMonsters.Count)];
                        _targetMonsters.Remove( monster);
                        // Re-checking is needed because earlier AddBuff steps may have changed a
                        // monster's debuff state since Target; monsters that fail are simply
                        // dropped.
                        if ( !monster.IsDebuffMax()){
                            targetMonster = monster;
                            break;
                        }
                    }

					if ( targetMonster != null) {
						_addBuffCount--;
						_state = State.AddBuff;
					} else {
						// Running out of candidates ends the skill even if _addBuffCount is still
						// above zero, leaving success as it was.
						_state = State.End;
						break;
					}
				} else {
					_state = State.End;
					break;
				}
				break;

            case State.AddBuff:
                // NextTarget has already set targetMonster; the debuff is queued as an action with
                // this part passed in, not applied directly here, and its ID matches the one in
                // useBuffData.
                ActionManager.Add( new AddMonsterDebuff( this, 1400000, _parameters[0].value, effectFileInfos[0], true, GetInterruptSource()));
                _state = State.AddBuffWait;
                break;

            case State.AddBuffWait:
                // AddBuffWait spends exactly one Update call before the next pick.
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
