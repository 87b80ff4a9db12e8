/*
 * Plays a soul-gain effect, waits briefly, then adds souls to the dungeon soul gauge between two
 * interrupt timings and logs a message. Update advances one state per call: effect, timed wait,
 * GetSoulBefore interrupt, soul addition, GetSoulAfter interrupt, then message 0. The soul amount
 * is read once in the constructor from the first parameter.
 */
using System;
using UnityEngine;

namespace DungeonPlayScene {
	/// <summary>
	/// 敵部位：ソウルゲットエフェクト
	/// </summary>
	public class MonsterBuffParts_1500062 : BuffPartsBase {
		protected enum State {
			SkillPartsEffect,       // 部位エフェクト
			SkillPartsEffectWait,   // 部位エフェクトウェイト
			TimingGetSoulBefore,    // タイミング：ソウルゲット前
			GetSoul,                // ソウルゲット
			TimingGetSoulAfter,     // タイミング：ソウルゲット後
			Log,                    // ログ
			End,                    // 終了
		}

		// エフェクトリソース
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[] {
			new Action.EffectResourceData("SkillAddSoul", 5),	// ソウルゲット
		};

		// エフェクト待機
		protected const float effectWait = 0.2f;

		// 使用バフデータ
		private static readonly uint[] useBuffData = new uint[] {
		};

		protected State _state;
		protected float _effectWait;

		public MonsterBuffParts_1500062(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner) {
			_state = State.SkillPartsEffect;
			// The float parameter is truncated toward zero when cast, so 2.9 gives 2 souls.
			gotSoulNum = (int)_parameters[0].value;
		}

		public static Action.EffectResourceData[] GetEffectResourceData() {
			return effectFileInfos;
		}

		public static uint[] GetUseBuffData() {
			return useBuffData;
		}

		public override bool Update() {
			DungeonCore skillCore = DungeonCore.Instance;
			switch (_state) {
			case State.SkillPartsEffect:
				// ソウルゲットエフェクト
				skillCore.floorSkillEffectManager.Play(effectFileInfos[0], skillCore.charaSkillEffectManager.transform.TransformPoint(new Vector3(-145f, 566f)));
				_effectWait = effectWait;
				_state = State.SkillPartsEffectWait;
				break;

			case State.SkillPartsEffectWait:			// 部位エフェクト終了
				if (_effectWait <= 0f) {
					_state = State.TimingGetSoulBefore;
				} else {
					// Counts down by frame time and returns false while waiting. At 0.05 seconds
					// per frame it takes about four counting calls before a call sees a value at
					// or below zero and moves on.
					_effectWait -= Time.deltaTime;
					return false;
				}
				break;

			case State.TimingGetSoulBefore:             // タイミング：ソウルゲット前
				InterruptManager.Interrupt(GetInterruptSource(), MinoType.InterruptTiming.GetSoulBefore, this);
				_state = State.GetSoul;
				break;

			case State.GetSoul:                         // ソウルゲット
				skillCore.soulGauge.AddSoul(gotSoulNum);
				_state = State.TimingGetSoulAfter;
				break;

			case State.TimingGetSoulAfter:              // タイミング：ソウルゲット後
				InterruptManager.Interrupt(GetInterruptSource(), MinoType.InterruptTiming.GetSoulAfter, this);
				_state = State.Log;
				break;

			case State.Log:                             // ログ
				PutSituationMessage(0);
				_state = State.End;
				break;
			}
			return true;
		}

		public override bool IsEnd() {
			return _state == State.End;
		}
	}
}
