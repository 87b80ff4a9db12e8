namespace DungeonPlayScene
{
	//=============================================================
	//スキル効果
	//aパラメータ０：加算量
	//aパラメータ１：－
	//ターゲット　：−
	//=============================================================
	/// <summary>
	/// パーティ全体の恐怖力増加
	/// </summary>
	public class CharaSkillParts_400091 : CharaSkillParts
	{
		protected State _state = State.AddBuff;

		#region 発動時効果エフェクトリソースデータ
		static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
			new Action.EffectResourceData("SkillTakeChain", 1),
		};
		/// <summary>
		/// 発動時効果エフェクトリソースデータ
		/// </summary>
		/// <returns></returns>
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return CharaSkillParts_400091.effectFileInfos;
		}
		#endregion 発動時効果エフェクトリソースデータ
		#region 発動時使用バフデータ
		static readonly uint[] useBuffData = new uint[]{
			600015,
		};
		/// <summary>
		/// 発動時使用バフデータ
		/// </summary>
		/// <returns></returns>
		public static uint[] GetUseBuffData()
		{
			return CharaSkillParts_400091.useBuffData;
		}
		#endregion 発動時使用バフデータ

		#region パラメータ秘匿化対応
#if AppPackage
		public static new float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			float[] parameters = new float[10];
			{
				float param = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / UnityEngine.Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
				param += (parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * soulBoostNum / 50f;
				param = UnityEngine.Mathf.Floor(param);
				parameters[0] = param;
			}
            // ステータス系補正
            for (int i = 0; i < 10; i++)
            {
				parameters[i] = UnityEngine.Mathf.Clamp(parameters[i], 0, parametersInfo[i]._boostMax.value);
            }

            return parameters;
        }
#endif
        #endregion パラメータ秘匿化対応

        //====================================================================================
        // 実装
        //====================================================================================

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="partsID">パーツID</param>
        /// <param name="parameters">優先順位付きパラメータ</param>
        /// <param name="owner">パーツ所持者</param>
        public CharaSkillParts_400091(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner)
        {
			Initialize();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="partsID">パーツID</param>
		/// <param name="parameters">優先順位付きパラメータ</param>
		/// <param name="owner">パーツ所持者</param>
		public CharaSkillParts_400091(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}

		#region 初期化
		private void Initialize()
		{
			_state = State.AddBuff;
		}
		#endregion 初期化
		#region Update
		/// <summary>
		/// Update
		/// </summary>
		/// <returns>続行</returns>
		public override bool Update()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			switch (_state)
			{
				case State.AddBuff:
					{
						if (dungeonCore.player.IsBuffMax() == false)
						{
							ActionManager.Add(new AddPartyBuff(this, CharaSkillParts_400091.useBuffData[0], _parameters[0].value, effectFileInfos, true, GetInterruptSource()));
							_state = State.AddBuffWait;
						}
						else
						{
							success = false;
							_state = State.End;
						}
						break;
					}
				case State.AddBuffWait:
					{
						_state = State.End;
						break;
					}

			}
			return true;
		}
		#endregion Update

		#region アップデートを終了しているか
		/// <summary>
		/// アップデートを終了しているか
		/// </summary>
		/// <returns>終了したか</returns>
		public override bool IsEnd()
		{
			return _state == State.End;
		}
		#endregion アップデートを終了しているか

		/// <summary>
		/// 状態
		/// </summary>
		protected enum State
		{
			AddBuff = 0,
			AddBuffWait = 1,
			End = 2,
		}
	}
}
