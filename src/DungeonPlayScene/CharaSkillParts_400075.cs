using System;
using MinoType;


namespace DungeonPlayScene
{
	/// <summary>
	/// パネル除去効果
	/// </summary>
	public class CharaSkillParts_400075 : CharaSkillParts
	{
		/// <summary>
		/// パーツのステート
		/// </summary>
		protected enum State
		{
			SetPanel,			// Panelの除去
			SetPanelWait,		// Panelの除去待ち

			End,			// 終了
		}
		/// <summary>
		/// このパーツで使うエフェクトファイルのリソース情報
		/// </summary>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
		};
		/// <summary>
		/// このパーツで使うDPSBuffのID
		/// </summary>
		private static readonly uint[] useBuffData = new uint[]{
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
			var ret = new float[10];
			// Both values are taken from the initial column only, so level and soul boosts have no
			// effect on this part.
			var param = parametersInfo[0]._initial.value;
			ret[0] = param;				// 除去数
			param = parametersInfo[1]._initial.value;
			ret[1] = param;				// 対象マス

			for(int i = 0; i < 10; i++)
			{
				// Clamping reads boostMax for all ten slots, so the table must have ten entries
				// even though only two are used.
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
			_state = State.SetPanel;
			// The removal count is read once at construction and passed as a whole to
			// RemovePanels, not looped over here.
			loopCount = (int)_parameters[0].value;
		}

		/// <summary>
		/// パーツ動作のアプデ
		/// </summary>
		public override bool Update()
		{
			switch(_state)
			{
				case State.SetPanel:
				// Slot 1 is cast to SquareTarget, so it must hold one of that enum's values.
				ActionManager.Add(new RemovePanels(this, loopCount, (SquareTarget)_parameters[1].value));
				_state = State.SetPanelWait;
				break;

				case State.SetPanelWait:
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

		/// <summary>
		/// 死亡判定
		/// </summary>
		/// <param name="monster"></param>
		private static bool IsDead(Monster monster)
		{
			return !(monster.IsAlive());
		}
		// コンストラクタ
		public CharaSkillParts_400075(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}

		// コンストラクタ
		public CharaSkillParts_400075(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}
	}
}
