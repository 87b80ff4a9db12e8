using System.Collections.Generic;

namespace DungeonPlayScene
{
	//=============================================================
	//スキル効果
	//aパラメータ０：アイテムID
	//aパラメータ１：高評価ログID
	//=============================================================
	/// <summary>
	/// 指定アイテム即発動
	/// </summary>
	public class CharaSkillParts_400087 : CharaSkillParts
	{
		protected State _state = State.Target;
		protected List<Item> _targetItems = new List<Item>();

		#region 発動時効果エフェクトリソースデータ
		static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
		};
		/// <summary>
		/// 発動時効果エフェクトリソースデータ
		/// </summary>
		/// <returns></returns>
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return CharaSkillParts_400087.effectFileInfos;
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
			return CharaSkillParts_400087.useBuffData;
		}
		#endregion 発動時使用バフデータ

		#region パラメータ秘匿化対応
#if AppPackage
		public static new float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			float[] parameters = new float[10];
			{
				float param = parametersInfo[0]._initial.value;
				param = UnityEngine.Mathf.Floor(param);
				parameters[0] = param;
			}
			{
				float param = parametersInfo[1]._initial.value;
				param = UnityEngine.Mathf.Floor(param);
				parameters[1] = param;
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
        public CharaSkillParts_400087(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner)
        {
			Initialize();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="partsID">パーツID</param>
		/// <param name="parameters">優先順位付きパラメータ</param>
		/// <param name="owner">パーツ所持者</param>
		public CharaSkillParts_400087(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}
		#region 初期化
		private void Initialize()
		{
			_state = State.Target;
			this.targetItemID = (uint)_parameters[0].value;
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
				case State.Target:
					{
						_targetItems.AddRange(
								dungeonCore.itemManager.GetLocatableVisibleObjects((item) => item.GetItemID() == this.targetItemID)
						);
						if (0 < _targetItems.Count)
						{
							PutSituationMessage((int)_parameters[1].value);
							_state = State.NextTarget;
						}
						else
						{
							success = false;
							_state = State.End;
						}
						break;
					}
				case State.NextTarget:
					{
						targetItem = null;
						while (0 < _targetItems.Count)
						{
							Item item = _targetItems[UnityEngine.Random.Range(0, _targetItems.Count)];
							_targetItems.Remove(item);
							if (item.IsAppeared())
							{
								targetItem = item;
								break;
							}
						}
						if (targetItem != null)
						{
							_state = State.SkillPartsEffect;
						}
						else
						{
							_state = State.Log;
						}
						break;
					}
				case State.SkillPartsEffect:
					{
						_state = State.UseItem;
						break;
					}
				case State.UseItem:
					{
						if (targetItem.PlaySkill())
						{
							DungeonCounter.AddUseItemID(targetItem.GetItemID());
							dungeonCore.dungeonPlayLog.AddCountUseItem(new Evlalin.ValueUInt(targetItem.GetItemID()), 1);
						}
						dungeonCore.itemManager.Remove(targetItem);
						_state = State.NextTarget;
						break;
					}
				case State.Log:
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
			Target = 0,
			NextTarget = 1,
			SkillPartsEffect = 2,
			UseItem = 3,
			SetMark = 4,
			Log = 5,
			End = 6,
		}
	}
}
