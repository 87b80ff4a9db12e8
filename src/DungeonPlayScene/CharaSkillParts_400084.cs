using System.Collections.Generic;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
	//=============================================================
	//スキル効果
	//aパラメータ０：発動数
	//aパラメータ１：−
	//ターゲット　：−
	//=============================================================
	/// <summary>
	/// 床置きアイテム設置
	/// </summary>
	public class CharaSkillParts_400084 : CharaSkillParts
	{
		protected struct DropItemData
		{
			public Action.FloorPosition floorPosition;
			public uint itemID;
		}
		protected const float effectWait = 0.1f;
		protected State _state = State.Target;
		protected int _skillCount;
		protected List<DropItemData> _dropItemDatas = new List<DropItemData>();
		protected float _effectWait = 0;

		#region 発動時効果エフェクトリソースデータ
		static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
			new Action.EffectResourceData("SkillDropItem", 3),
		};
		/// <summary>
		/// 発動時効果エフェクトリソースデータ
		/// </summary>
		/// <returns></returns>
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return CharaSkillParts_400084.effectFileInfos;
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
			return CharaSkillParts_400084.useBuffData;
		}
		#endregion 発動時使用バフデータ

		#region パラメータ秘匿化対応
#if AppPackage
		public static new float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			float[] parameters = new float[10];
			{
				float param = parametersInfo[0]._initial.value;
				parameters[0] = param;
			}
			{
				float param = parametersInfo[1]._initial.value;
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
        public CharaSkillParts_400084(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner)
        {
			Initialize();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="partsID">パーツID</param>
		/// <param name="parameters">優先順位付きパラメータ</param>
		/// <param name="owner">パーツ所持者</param>
		public CharaSkillParts_400084(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}
		#region 初期化
		private void Initialize()
		{
			_state = State.Target;
			_skillCount = (int)_parameters[0].value;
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
						List<Action.FloorPosition> squares = GetSquareTargets();
						foreach (Action.FloorPosition square in squares)
						{
							uint itemID = GetTargetItemID(DungeonCore.SerchFloorID(PlayData.DungeonData.GetCurrentFloor()));
							if (itemID == Game.Defines.InvalidID)
							{
								break;
							}
							DropItemData data = new DropItemData();
							data.floorPosition = square;
							data.itemID = itemID;
							_dropItemDatas.Add(data);
						}

						if (0 < _dropItemDatas.Count)
						{
							success = true;
							_state = State.SkillPartsEffect;
						}
						else
						{
							success = false;
							if (0 < squares.Count && _dropItemDatas.Count == 0)
							{
								PutSituationMessage(1);
							}
							_state = State.End;
						}
						break;
					}
				case State.SkillPartsEffect:
					{
						foreach (DropItemData data in _dropItemDatas)
						{
							dungeonCore.charaSkillEffectManager.Play(CharaSkillParts_400084.effectFileInfos[0],
									dungeonCore.charaSkillEffectManager.transform.TransformPoint(
													SquareInfo.GetPosition(data.floorPosition.col, data.floorPosition.row)
									)
							);
						}
						_effectWait = CharaSkillParts_400084.effectWait;
						_state = State.SkillPartsEffectWait;
						break;
					}
				case State.SkillPartsEffectWait:
					{
						if (_effectWait <= 0)
						{
							_state = State.Drop;
						}
						else
						{
							_effectWait -= UnityEngine.Time.deltaTime;
							return false;
						}
						break;
					}
				case State.Drop:
					{
						foreach (DropItemData data in _dropItemDatas)
						{
							ActionManager.Add(new DropItem(this, data.itemID, data.floorPosition.col, data.floorPosition.row, 100));
						}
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

		#region 指定可能なマスのリストを取得
		private List<Action.FloorPosition> GetSquareTargets()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			List<Action.FloorPosition> ret = new List<Action.FloorPosition>();
			List<Action.FloorPosition> panelEmpties = new List<Action.FloorPosition>();
			ret.AddRange(GetSquareTargets(MinoType.SquareTarget.All, CheckSquareTarget));
			foreach (Action.FloorPosition square in ret)
			{
				if (dungeonCore.panelManager[square.col, square.row] == null)
				{
					panelEmpties.Add(square);
				}
			}
			// パネルがない場所を除外
			foreach (Action.FloorPosition square in panelEmpties)
			{
				ret.Remove(square);
			}
			// パネル空きを選択数に合わせる
			int panelReserveNum = panelEmpties.Count - _skillCount;
			for (int i = 0; i < panelReserveNum; i++)
			{
				panelEmpties.RemoveAt(UnityEngine.Random.Range(0, panelEmpties.Count));
			}
			// 通常を選択数に合わせる
			int normalRemoveNum = ret.Count - (_skillCount - panelEmpties.Count);
			for (int i = 0; i < normalRemoveNum; i++)
			{
				ret.RemoveAt(UnityEngine.Random.Range(0, ret.Count));
			}
			// 手続きからパネル空きと通常を選びきったのでパネル空きを優先して返す
			List<Action.FloorPosition> callbackTarget = new List<Action.FloorPosition>();
			callbackTarget.AddRange(panelEmpties.ToArray());
			callbackTarget.AddRange(ret.ToArray());

			return callbackTarget;
		}
		#endregion 指定可能なマスのリストを取得

		#region 指定可能なマスか決定
		private bool CheckSquareTarget(Action.FloorPosition square)
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			switch (dungeonCore.floorManager.GetFloorObjectType(square.col, square.row))
			{
				case Defines.FloorObjectManagerType.Stairs:
				case Defines.FloorObjectManagerType.ReturnCircle:
				case Defines.FloorObjectManagerType.None:
					return true;
				default:
					return false;
			}
		}
		#endregion 指定可能なマスか決定

		#region 出力するアイテムを取得
		private uint GetTargetItemID(uint floorID)
		{
			uint ret = Game.Defines.InvalidID;
			int appearItemNum = Table.FloorTable.GetAppearItemNum(floorID);
			int totalIncidence = 0;
			for (int i = 0; i < appearItemNum; i++)
			{
				totalIncidence += Table.FloorTable.GetAppearItemInfo(floorID, i)._incidence.value;
			}
			int incidence = UnityEngine.Random.Range(0, totalIncidence);
			int addIncidence = 0;
			for (int i = 0; i < appearItemNum; i++)
			{
				Table.FloorTable.AppearItemInfo appearItemInfo = Table.FloorTable.GetAppearItemInfo(floorID, i);
				addIncidence += appearItemInfo._incidence.value;
				if (incidence < addIncidence)
				{
					ret = appearItemInfo._itemID.value;
					break;
				}
			}
			return ret;
		}
		#endregion 出力するアイテムを取得

		/// <summary>
		/// 状態
		/// </summary>
		protected enum State
		{
			Target = 0,
			SkillPartsEffect = 1,
			SkillPartsEffectWait = 2,
			Drop = 3,
			End = 4,
		}
	}
}
