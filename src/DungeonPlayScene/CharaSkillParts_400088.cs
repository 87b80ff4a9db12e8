namespace DungeonPlayScene
{
	//=============================================================
	//スキル効果
	//aパラメータ０：
	//aパラメータ１：
	//ターゲット　：−
	//=============================================================
	/// <summary>
	/// フロア毎に異なる効果を発動
	/// </summary>
	public class CharaSkillParts_400088 : CharaSkillParts
	{
		protected State _state = State.Try;

		#region 発動時効果エフェクトリソースデータ
		static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
		};
		/// <summary>
		/// 発動時効果エフェクトリソースデータ
		/// </summary>
		/// <returns></returns>
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return CharaSkillParts_400088.effectFileInfos;
		}
		#endregion 発動時効果エフェクトリソースデータ
		#region 発動時使用バフデータ
		static readonly uint[] useBuffData = new uint[0];
		/// <summary>
		/// 発動時使用バフデータ
		/// </summary>
		/// <returns></returns>
		public static uint[] GetUseBuffData()
		{
			return CharaSkillParts_400088.useBuffData;
		}
		#endregion 発動時使用バフデータ

		#region パラメータ秘匿化対応
#if AppPackage
		public static new float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			float[] parameters = new float[10];
			for (int i = 0; i < 10; i++)
			{
				float param = parametersInfo[i]._initial.value;
				param = UnityEngine.Mathf.Floor(param);
				parameters[i] = param;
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
        public CharaSkillParts_400088(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner)
        {
			Initialize();
		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="partsID">パーツID</param>
		/// <param name="parameters">優先順位付きパラメータ</param>
		/// <param name="owner">パーツ所持者</param>
		public CharaSkillParts_400088(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}

		#region 初期化
		private void Initialize()
		{
			_state = State.Try;
		}
		#endregion 初期化

		#region Update
		/// <summary>
		/// Update
		/// </summary>
		/// <returns>続行</returns>
		public override bool Update()
		{
			switch (_state)
			{
				case State.Try:
					{
						ActionManager.Add(new ForkByFloor(this, this._parameters));
						_state = State.TryWait;
						break;
					}
				case State.TryWait:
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
			Try = 0,
			TryWait = 1,
			End = 2,
		}
		}
}
