/*
 * Queues a SummonMonster action whose monster ID, level offset and several settings come from the
 * parameters. The summoned level is relative to the level of the monster hosting this buff. The
 * SummonWait step then spends one Update call before End, and IsEnd reports that. No effects or
 * used buffs are listed.
 */
using System;
using UnityEngine;
using DungeonPlayScene;
using Game;
using MinoType;

namespace DungeonPlayScene
{
	/// <summary>
	/// パーツを持つモンスターバフ「の増援」
	/// </summary>
	public class MonsterBuffParts_1500037 : BuffPartsBase
	{
		// 状態
		protected enum State
		{
			Summon = 0,	// モンスター召喚
			SummonWait,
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
		public MonsterBuffParts_1500037(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner)
		{
			// 開始状態設定
			_state = State.Summon;
		}

		/// <summary>
		/// 必要なエフェクトの情報を取得
		/// </summary>
		/// <returns>エフェクトの情報</returns>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			
		};

		/// <summary>
		/// Empty, so this part asks for no effect resources to be loaded.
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
				// Level is the host monster's level plus parameter 1, truncated: host level 12 and
				// parameter 1 = 3.0 give 15. Parameter 0 is the monster ID, parameters 2 and 3 are
				// truncated to int, and a non-zero parameter 4 becomes a true flag; the remaining
				// literals are passed as they stand.
				case State.Summon:
					// アクション実施
					ActionManager.Add(new SummonMonster(this, (uint)_parameters[0].value, (int)(ownerMonsterBuff.hostMonster.level + _parameters[1].value), _parameters[4].value != 0.0f, 100, Defines.InvalidID, 0f, Defines.InvalidID, 0f, (int)_parameters[2].value, (int)_parameters[3].value, true, 0, 1));

					_state = State.SummonWait;
					break;

				// Ends one call after queuing, without waiting for the summon to finish.
				case State.SummonWait:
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
