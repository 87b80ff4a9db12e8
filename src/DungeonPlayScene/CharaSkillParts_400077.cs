using System;
using System.Collections.Generic;
using MinoType;

namespace DungeonPlayScene
{
	/// <summary>
	/// 防具破壊の実挙動
	/// </summary>
	public class CharaSkillParts_400077 : CharaSkillParts
	{
		/// <summary>
		/// パーツのステート
		/// </summary>
		protected enum State
		{
			AddBuff,				// 付与する
			AddBuffWait,			// 付与終了

			End,			// 終了
		}
		/// <summary>
		/// このパーツで使うエフェクトファイルのリソース情報
		/// </summary>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
			new Action.EffectResourceData("SkillTakingArmorbreak", 5),
		};
		/// <summary>
		/// このパーツで使うDPSBuffのID
		/// </summary>
		private static readonly uint[] useBuffData = new uint[]{
			1400003,	//	防具破壊
		};

		protected State _state;						// パーツのステート
		protected List<Monster> _targetMonsters = new List<Monster>();

		/// <summary>
		/// エフェクトリソースを取得
		/// </summary>
		/// <returns></returns>
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}
		/// <summary>
		/// DPSBuffIDを取得
		/// </summary>
		/// <returns></returns>
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		/// <summary>
		/// パラメータ生成
		/// </summary>
		/// <param name="parametersInfo"></param>
		/// <param name="level"></param>
		/// <param name="maxLevel"></param>
		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			var ret = new float[10];
			// Same interpolation as the charm part: with initial 10, levelMax 20, level 5 of 9
			// this gives 15; a maxLevel of 1 gives the initial value.
			var param = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / UnityEngine.Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
			param += (parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * soulBoostNum / 50f;
			param = UnityEngine.Mathf.Floor(param);
			ret[0] = param;				// 効果時間

			param = (parametersInfo[1]._levelMax.value - parametersInfo[1]._initial.value) * (level - 1) / UnityEngine.Mathf.Max(maxLevel - 1, 1) + parametersInfo[1]._initial.value;
			param += (parametersInfo[1]._boostMax.value - parametersInfo[1]._initial.value) * soulBoostNum / 50f;
			param = UnityEngine.Mathf.Floor(param);
			ret[1] = param;			// 強化倍率（整数）

			param = parametersInfo[2]._initial.value;
			param = UnityEngine.Mathf.Floor(param);
			ret[2] = param;			// ターゲット

			for(int i = 0; i < 10; i++)
			{
				ret[i] = UnityEngine.Mathf.Clamp(ret[i], 0, parametersInfo[i]._boostMax.value);
			}

			return ret;
		}


		/// <summary>
		/// このクラス専用の初期化処理。
		/// コンストラクタから呼ばれます。
		/// </summary>
		private void Initialize()
		{
			_state = State.AddBuff;
		}

		/// <summary>
		/// パーツ動作のアプデ
		/// </summary>
		public override bool Update()
		{
			switch(_state)
			{
				case State.AddBuff:
				// Identical to the charm part apart from the extra trailing true argument to
				// AddMonstersDebuff.
				ActionManager.Add(new AddMonstersDebuff(this, (MinoType.MonsterTarget)_parameters[2].value, (int)_parameters[1].value, useBuffData[0], _parameters[0].value, effectFileInfos[0], true, true));
				_state = State.AddBuffWait;
				break;

				case State.AddBuffWait:
				// The end comes one update after queuing, without waiting for the debuff action.
				_state = State.End;
				break;
			}
			return true;
		}

		/// <summary>
		/// パーツのアクション終了判定
		/// </summary>
		/// <returns>trueで終了</returns>
		public override bool IsEnd()
		{
			return _state == State.End;
		}
		// コンストラクタ
		public CharaSkillParts_400077(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}

		// コンストラクタ
		public CharaSkillParts_400077(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}
	}
}
