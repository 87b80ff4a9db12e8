/*
 * Rolls a paralysis chance and, on success, asks every monster skill and monster buff action in
 * the interrupted action's set to cancel. It then plays a paralysis effect at the target monster,
 * waits 0.2 seconds and logs a message chosen by where the action came from. On a failed roll it
 * goes straight to End with no effect or message. The constructor picks the target monster that
 * the effect step later uses.
 */
using UnityEngine;
using System.Collections.Generic;
using DungeonPlayScene;
using Game;
using MinoType;

namespace DungeonPlayScene
{
	/// <summary>
	/// パーツを持つモンスターバフ「スタンピング」
	/// </summary>
	public class MonsterBuffParts_1500030 : BuffPartsBase
	{
		// 状態
		protected enum State
		{
			Paralyze = 0,
			SkillPartsEffect,
			SkillPartsEffectWait,
			Log,
			End
		}

		protected const float skillEffectWait = 0.2f; // スキルエフェクトのウェイト時間

		// -------- メンバ変数 --------
		protected State _state; // 状態

		protected float			_effectWait; // エフェクトのウェイト時間

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="partsID">パーツID</param>
		/// <param name="parameters">パーツの引数</param>
		/// <param name="interruptedAction">割り込まれた時のAction</param>
		/// <param name="owner">バフのオーナー</param>
		public MonsterBuffParts_1500030(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner)
		{
			// 開始状態設定
			_state = State.Paralyze;

			// モンスター由来であればそのままの対象、バフ由来であればモンスターを対象にする
			if (interruptedAction.ownerMonster != null)
			{
				// When both owners are set, the buff check below runs last, so the buff's host
				// monster wins.
				targetMonster = interruptedAction.ownerMonster;
			}

			if (interruptedAction.ownerMonsterBuff != null) targetMonster = interruptedAction.ownerMonsterBuff.hostMonster;
		}

		/// <summary>
		/// 必要なエフェクトの情報を取得
		/// </summary>
		/// <returns>エフェクトの情報</returns>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillParalys", 5)	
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
			DungeonCore core = DungeonCore.Instance;
			switch (_state)
			{
				case State.Paralyze:
					// The chance is parameter 0 times parameter 1 times 100, truncated, out of
					// 10000 rolls of 0 to 9999. Example: 20 and 1.5 give 3000, a 30% chance; a
					// product of 100 or more always succeeds.
					if (Random.Range(0, 10000) < (int)(_parameters[0].value * _parameters[1].value * 100.0f))
					{
						// このアクション以外の、モンスタースキルとモンスターバフを止める
						List<Action> actionList = _interruptedAction.actionSet._actionList;
						// Each action of type MonsterSkill or MonsterBuff in the list gets
						// RequestCancel; other action types are left running.
						foreach (Action checkAction in actionList)
						{
							if (checkAction.actionType == Action.ActionType.MonsterSkill
							 || checkAction.actionType == Action.ActionType.MonsterBuff) checkAction.RequestCancel();
						}

						_state = State.SkillPartsEffect;
					}
					else
					{
						_state = State.End;
					}
					break;

				case State.SkillPartsEffect:
					{
						// Uses the targetMonster chosen in the constructor for the effect
						// position.
						core.floorSkillEffectManager.Play(effectFileInfos[0], targetMonster.transform.position);

						_effectWait = skillEffectWait;

						_state = State.SkillPartsEffectWait;
					}
					break;

				case State.SkillPartsEffectWait:
					// Returns false while the wait runs down by frame time, and moves to Log once
					// it reaches zero or below.
					if (_effectWait <= 0f)
					{
						_state = State.Log;
					}
					else
					{
						_effectWait -= Time.deltaTime;

						return false;
					}

					break;

				case State.Log:
					// Message 0 is for an action owned by a monster and message 1 for one owned by
					// a monster buff; with neither owner, no message is written.
					if (_interruptedAction.ownerMonster != null)
					{
						PutSituationMessage(0);
					}
					else if (_interruptedAction.ownerMonsterBuff != null)
					{
						PutSituationMessage(1);
					}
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
