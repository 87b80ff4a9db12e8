/*
 * Sets the damage0 flag on the action that triggered this shield buff part and plays a shield
 * effect on the buff's host monster, one step per Update call. After the effect starts, Update
 * returns false while a 0.1-second timer counts down. Then a situation message is posted, and
 * IsEnd becomes true.
 */
using System;
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// スキルシールド(多重)
	/// </summary>
	public class MonsterBuffParts_1500003 : BuffPartsBase
	{
		protected const float skillEffectWait = 0.1f;

		protected State _state = State.SkillPartsEffect;
		protected EffectBase _skillEffect;
		protected float _effectWait;

		public MonsterBuffParts_1500003(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
						: base(partsID, parameters, interruptedAction, owner)
		{
			// Unlike the sleep part, the target is the buff's host, not the interrupted action's
			// owner, so the effect plays on the shielded monster.
			targetMonster = owner.hostMonster;
		}
		#region 公開情報
		static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
							new Action.EffectResourceData("SkillShield", 3),
		};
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
					// This flag is set only once, on the first call, before any waiting. The
					// action itself is not cancelled.
					_interruptedAction.damage.damage0 = true;

					// パーツスキルエフェクト
					_skillEffect = core.floorSkillEffectManager.Play(effectFileInfos[0],
								targetMonster.transform.position);

					_effectWait = skillEffectWait;
					_state = State.SkillPartsEffectWait;
					break;

				case State.SkillPartsEffectWait:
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
