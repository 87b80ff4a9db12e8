using System;
using MinoType;

namespace DungeonPlayScene
{
	/// <summary>
	/// カウンター
	/// </summary>
	public class CharaSkillParts_400073 : CharaSkillParts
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
			new Action.EffectResourceData("SkillTakeEnhancementLight", 1),
		};
		/// <summary>
		/// このパーツで使うDPSBuffのID
		/// </summary>
		private static readonly uint[] useBuffData = new uint[]{
			600013,	//	カウンター付与
		};

		protected State _state;			// パーツのステート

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
			// Only slot 0 is used; the rest stay 0 but are still clamped against parametersInfo,
			// which needs ten entries.
			var ret = new float[10];
			// Same level and soul-boost interpolation as the other parts; a maxLevel of 1 gives
			// the initial value.
			var param = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / UnityEngine.Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
			param += (parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * soulBoostNum / 50f;
			param = UnityEngine.Mathf.Floor(param);
			ret[0] = param;				// 効果値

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
			var core = DungeonCore.Instance;
			switch(_state)
			{
				case State.AddBuff:
				// When the party already holds the maximum buffs, nothing is queued and the part
				// ends at once with success set to false.
				if(!core.player.IsBuffMax())
				{
					// The whole effectFileInfos array is passed here, unlike the debuff parts,
					// which pass a single entry.
					ActionManager.Add(new AddPartyBuff(this, useBuffData[0], _parameters[0].value, effectFileInfos, true, GetInterruptSource()));
					_state = State.AddBuffWait;
				}
				else
				{
					// すでにバフが最大なので失敗する。
					success = false;
					_state = State.End;
				}
				break;

				case State.AddBuffWait:
				// The end comes one update after queuing, without waiting for the buff action to
				// finish.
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
		public CharaSkillParts_400073(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}

		// コンストラクタ
		public CharaSkillParts_400073(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}
	}
}
