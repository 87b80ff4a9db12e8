/*
 * Queues a MoveMonster action whose target kind and two flags come from the parameters. Then, on
 * the next Update call, it reaches End without waiting for the move to finish. It needs no effect
 * resources and no used buffs.
 */
using System;
using UnityEngine;
using DungeonPlayScene;
using Game;
using MinoType;

namespace DungeonPlayScene
{
	/// <summary>
	/// パーツを持つモンスターバフ「ビジット・インフォーマル」
	/// </summary>
	public class MonsterBuffParts_1500038 : BuffPartsBase
	{
		// 状態
		protected enum State
		{
			Move = 0,	// モンスター移動
			MoveWait,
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
		public MonsterBuffParts_1500038(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner)
		{
			// 開始状態設定
			_state = State.Move;
		}

		/// <summary>
		/// 必要なエフェクトの情報を取得
		/// </summary>
		/// <returns>エフェクトの情報</returns>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{

		};

		/// <summary>
		/// Empty, so no effect files are loaded for this part.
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
				// Parameter 0 is cast through int to SquareTarget, so 2.7 becomes value 2.
				// Parameters 1 and 2 each become true when non-zero.
				case State.Move:
					// アクション実施
					ActionManager.Add(new MoveMonster(this, (SquareTarget)(int)_parameters[0].value, (_parameters[1].value != 0.0f), (_parameters[2].value != 0.0f)));

					_state = State.MoveWait;
					break;

				// Spends one Update call, then IsEnd returns true.
				case State.MoveWait:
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
