/*
 * Raises the critical rate on the damage of the action that triggered this buff by the first
 * parameter. It finishes in a single Update call and shows no effect or log. Update returns true
 * on every call, and IsEnd is true from the first call onward.
 */
namespace DungeonPlayScene
{
	/// <summary>
	/// 会心確率増加のバフパーツ。クリティカル増加。
	/// </summary>
	public class PartyBuffParts_800018 : BuffPartsBase
	{
		#region Constant Members
		// ステート
		protected enum State
		{
			AddDamage,	// 会心確率加算
			End,		// 終了
		}

		protected const float effectWait = 1.0f;	// 表示終了待ち時間（数値に深い意味はないので必要に応じて調整してください。）

		static private readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			// 無し
		};

		static private readonly uint[] useBuffData = new uint[]
		{
			// 無し
		};
		#endregion

		#region Protected Members
		protected State _state;					// ステート
		protected EffectBase _skillEffect;		// スキルエフェクト
		protected float _effectWait;			// 待ち時間
		#endregion

		#region Public Members
		public static Action.EffectResourceData[] GetEffectResourceData ()
		{
			return effectFileInfos;
		}

		public static uint[] GetUseBuffData ()
		{
			return useBuffData;
		}
		#endregion

		#region PartyBuffPartsBase
		public PartyBuffParts_800018 (uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner)
			: base (partsID, parameters, interruptedAction, owner)
		{
			_state = State.AddDamage;
		}

		/// <summary>
		/// バフパーツの更新
		/// </summary>
		public override bool Update ()
		{
			switch (_state) {
			// 会心確率加算
			case State.AddDamage:
				// The raw parameter is added with no scaling or clamping, so 0.1 raises
				// criticalRate by exactly 0.1. The interrupted action must carry damage data.
				_interruptedAction.damage.criticalRate += _parameters[0].value;
				_state = State.End;
				break;
			}

			// 完了済み
			return true;
		}

		/// <summary>
		/// 終了しているか
		/// </summary>
		public override bool IsEnd ()
		{
			return _state == State.End;
		}
		#endregion
	}
}
