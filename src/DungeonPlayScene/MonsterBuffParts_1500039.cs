/*
 * Queues a DamageMonsterPercentage action for monsters chosen by parameter 0. The action deals a
 * percentage given by parameter 1, in the element from parameter 2, with the amount kept between 1
 * and 9999 according to the existing note. One Update call later the part reaches End, without
 * waiting for the damage to resolve. All five element effects are handed to the action together.
 */
using UnityEngine;
using DungeonPlayScene;
using Game;
using MinoType;

namespace DungeonPlayScene
{
	/// <summary>
	/// パーツを持つモンスターバフ「トリートメント」
	/// </summary>
	public class MonsterBuffParts_1500039 : BuffPartsBase
	{
		// 状態
		protected enum State
		{
			Damage = 0,	// アクション付与
			DamageWait,
			End
		}

		protected const float effectWait = 0.2f; // エフェクトのウェイト時間

		protected State _state; // 状態
		protected float _effectWait;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="partsID">パーツID</param>
		/// <param name="parameters">パーツの引数</param>
		/// <param name="interruptedAction">割り込まれた時のAction</param>
		/// <param name="owner">バフのオーナー</param>
		public MonsterBuffParts_1500039(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner)
		{
			// 開始状態設定
			_state = State.Damage;
		}

		/// <summary>
		/// 必要なエフェクトの情報を取得
		/// </summary>
		/// <returns>エフェクトの情報</returns>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillAttackNormalPercentage01" , 5),
			new Action.EffectResourceData("SkillAttackFirePercentage01"   , 5),
			new Action.EffectResourceData("SkillAttackThunderPercentage01", 5),
			new Action.EffectResourceData("SkillAttackIcePercentage01"    , 5),
			new Action.EffectResourceData("SkillAttackWindPercentage01"   , 5)
		};

		/// <summary>
		/// The full five-entry array goes to the damage action, so every entry must be loaded even
		/// though only one element is used per hit.
		/// </summary>
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		/// <summary>
		/// 必要なUseBuff情報を取得
		/// 必ずリソースリストで公開すること
		/// </summary>
		/// <returns>必要なバフ情報</returns>
		private static readonly uint[] useBuffData = new uint[0];

		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		/// <summary>
		/// 状態更新
		/// </summary>
		/// <returns>状態終了</returns>
		public override bool Update()
		{
			switch (_state)
			{
				// Parameters 0, 2 and 3 are truncated to int before use; parameter 1 stays a
				// float, so 12.5 remains 12.5.
				case State.Damage:
					ActionManager.Add
					(
						new DamageMonsterPercentage(this, (MonsterTarget)(int)_parameters[0].value, _parameters[1].value, (ElementType)(int)_parameters[2].value, 1, 9999, (int)_parameters[3].value, effectFileInfos, false) // 1~9999ダメージ
					);

					_state = State.DamageWait;
					break;

				// Only delays End by one call; the queued damage is resolved by ActionManager.
				case State.DamageWait:
					_state = State.End;
					break;
			}

			return true;
		}

		/// <summary>
		/// パーツの小ネタが終わったか取得
		/// </summary>
		/// <returns>パーツの小ネタが終わったか</returns>
		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}
}
