/*
 * Queues a charm debuff action on monsters and then finishes, using a fixed buff ID and effect.
 * GetParameters turns table data, skill level and soul boost into the duration, strength and
 * target values that Update later reads from _parameters. Each Update call moves the state on by
 * one step, from AddBuff to AddBuffWait to End, and IsEnd reports when End is reached.
 */
using System;
using System.Collections.Generic;
using MinoType;

namespace DungeonPlayScene
{
	/// <summary>
	/// 魅惑の実挙動
	/// </summary>
	public class CharaSkillParts_400072 : CharaSkillParts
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
			new Action.EffectResourceData("SkillTakingCharm", 5),
		};
		/// <summary>
		/// このパーツで使うDPSBuffのID
		/// </summary>
		private static readonly uint[] useBuffData = new uint[]{
			1400005,	//	魅惑状態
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
			// The result always has ten slots. Slots that are not set here stay 0, and the clamp
			// loop reads parametersInfo[0..9], so the table must supply at least ten entries.
			var ret = new float[10];
			// Linear level interpolation, e.g. initial 10, levelMax 20, level 5 of 9 gives 10 * 4
			// / 8 + 10 = 15. A maxLevel of 1 gives the initial value.
			var param = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / UnityEngine.Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
			// Each soul boost adds 1/50 of the gap between boostMax and initial. For example,
			// initial 10, boostMax 60 and soulBoostNum 5 add 50 * 5 / 50 = 5.
			param += (parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * soulBoostNum / 50f;
			// Flooring happens before the clamp, so a fractional value such as 15.8 becomes 15.
			param = UnityEngine.Mathf.Floor(param);
			ret[0] = param;				// 効果時間

			param = (parametersInfo[1]._levelMax.value - parametersInfo[1]._initial.value) * (level - 1) / UnityEngine.Mathf.Max(maxLevel - 1, 1) + parametersInfo[1]._initial.value;
			param += (parametersInfo[1]._boostMax.value - parametersInfo[1]._initial.value) * soulBoostNum / 50f;
			param = UnityEngine.Mathf.Floor(param);
			ret[1] = param;			// 強化倍率（整数）

			// The target value uses only the initial value, so level and soul boost never change
			// it.
			param = parametersInfo[2]._initial.value;
			param = UnityEngine.Mathf.Floor(param);
			ret[2] = param;			// ターゲット

			for(int i = 0; i < 10; i++)
			{
				// Each slot is limited to the range 0 to its own boostMax, so a large soul boost
				// cannot go past boostMax.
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
			// Exactly one state step runs per call.
			switch(_state)
			{
				case State.AddBuff:
				// Slot 2 gives the monster target type, slot 1 is cast to int as the strength, and
				// slot 0 is the duration, matching what GetParameters filled in.
				ActionManager.Add(new AddMonstersDebuff(this, (MinoType.MonsterTarget)_parameters[2].value, (int)_parameters[1].value, useBuffData[0], _parameters[0].value, effectFileInfos[0], true));
				_state = State.AddBuffWait;
				break;

				case State.AddBuffWait:
				_state = State.End;
				break;
			}
			// Update returns true in every state, so callers rely on IsEnd to learn when the part
			// is done.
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
		public CharaSkillParts_400072(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner)
		{
			// Both constructors run Initialize, so every instance starts in AddBuff.
			Initialize();
		}

		// コンストラクタ
		public CharaSkillParts_400072(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}
	}
}
