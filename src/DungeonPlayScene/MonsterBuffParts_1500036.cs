/*
 * Queues a RelievePartyBuff action against buff 600010, with parameter 0 truncated to int and the
 * single SkillReduceAir effect. The 0.2 value and the false flag are passed as they stand. After
 * queuing, the AddBuffWait step uses one more Update call and then reaches End, without waiting
 * for the queued action.
 */
using System;
using UnityEngine;
using DungeonPlayScene;
using Game;
using MinoType;

namespace DungeonPlayScene
{
	/// <summary>
	/// パーツを持つモンスターバフ「アディバンセン・フォース」
	/// </summary>
	public class MonsterBuffParts_1500036 : BuffPartsBase
	{
		// 状態
		protected enum State
		{
			AddBuff = 0,	// バフ付与
			AddBuffWait,
			End
		}

		protected State _state;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="partsID">パーツID</param>
		/// <param name="parameters">パーツの引数</param>
		/// <param name="interruptedAction">割り込まれた時のAction</param>
		/// <param name="owner">バフのオーナー</param>
		public MonsterBuffParts_1500036(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner)
		{
			// 開始状態設定
			_state = State.AddBuff;
		}

		/// <summary>
		/// 必要なエフェクトの情報を取得
		/// </summary>
		/// <returns>エフェクトの情報</returns>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillReduceAir", 5)
		};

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

		/// <summary>
		/// Returns an empty list, even though Update names buff 600010.
		/// </summary>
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
				// Parameter 0 is truncated toward zero: 2.9 becomes 2 and 0.5 becomes 0.
				case State.AddBuff:
					{
						// アクション実施
						ActionManager.Add(new RelievePartyBuff(this, 600010, (int)(_parameters[0].value), effectFileInfos[0], 0.2f, false));

						_state = State.AddBuffWait;
					}
					break;

				// Only delays End by one call; the queued action runs under ActionManager, not
				// here.
				case State.AddBuffWait:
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
