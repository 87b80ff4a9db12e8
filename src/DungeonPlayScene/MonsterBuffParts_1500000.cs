/*
 * Puts the monster that owns the interrupted action to sleep, one step per Update call. The first
 * call cancels that action, plays the sleep effect at the monster's position and starts a
 * 0.1-second timer. While the timer runs, Update returns false on each call. Then a situation
 * message is posted, and IsEnd reports completion.
 */
using System;
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// 眠り
	/// </summary>
	public class MonsterBuffParts_1500000 : BuffPartsBase
	{
		protected const float skillEffectWait = 0.1f;

		protected State _state = State.SkillPartsEffect;
		protected EffectBase _skillEffect;
		protected float _effectWait;

		public MonsterBuffParts_1500000(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
						: base(partsID, parameters, interruptedAction, owner)
		{
			// ターゲットはモンスター
			targetMonster = interruptedAction.ownerMonster;
		}
		#region 公開情報
		static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
							new Action.EffectResourceData("SkillSleep", 12),
		};
		/// <summary>
		/// Update plays index 0, the only entry.
		/// </summary>
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}
		
		static readonly uint[] useBuffData = new uint[]{
		};
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}
		#endregion

		protected enum State
		{
			SkillPartsEffect,       // パーツスキルエフェクト
			SkillPartsEffectWait,   // パーツスキルエフェクト終了待ち
			Log,                    // ログ
			End,
		}

		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;
			switch (_state) {
				case State.SkillPartsEffect:
					// アクションキャンセル
					_interruptedAction.RequestCancel();

					// パーツスキルエフェクト
					_skillEffect = core.floorSkillEffectManager.Play(effectFileInfos[0],
								targetMonster.transform.position);

					_effectWait = skillEffectWait;
					_state = State.SkillPartsEffectWait;
					break;

				case State.SkillPartsEffectWait:
					// The timer is only checked on the next call, so reaching zero costs one extra
					// call that returns true without logging. At 60 fps, 0.1 s takes about six
					// decrementing calls.
					if (_effectWait <= 0) {
						_state = State.Log;
					} else {
						_effectWait -= Time.deltaTime;
						return false;
					}
					break;

				case State.Log:
					// 状況確認テキスト
					PutSituationMessage(0);

					_state = State.End;
					break;
			}
			return true;
		}
		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}
}
