/*
 * Queues a single escape action for the owning monster, then finishes over the next update calls.
 * The first Update call adds an EscapeMonster action, passing whether the first parameter is
 * non-zero, the escape effect and its 0.3 second wait. The next call moves to End, after which
 * IsEnd reports true.
 */
using System;
using UnityEngine;

namespace DungeonPlayScene {
	/// <summary>
	/// 敵部位：脱走
	/// </summary>
	public class MonsterBuffParts_1500061 : BuffPartsBase {
		protected enum State {
			Escape,                 // 脱走
			EscapeWait,             // 脱走ウェイト
			End,                    // 終了
		}
		
		// エフェクトリソース
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[] {
			new Action.EffectResourceData("SkillEscape", 5),     // 脱走
		};

		// エフェクト待機
		protected const float effectWait = 0.3f;

		// 使用バフデータ
		private static readonly uint[] useBuffData = new uint[] {
		};

		protected State _state;

		public MonsterBuffParts_1500061(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner) {
			_state = State.Escape;
		}

		public static Action.EffectResourceData[] GetEffectResourceData() {
			return effectFileInfos;
		}

		public static uint[] GetUseBuffData() {
			return useBuffData;
		}

		/// <summary>
		/// Always returns true. The action is added only once because the state moves past Escape
		/// in the same call.
		/// </summary>
		public override bool Update() {
			switch(_state) {
			case State.Escape:		// 脱走
				ActionManager.Add(new EscapeMonster(this, _parameters[0].value != 0f, effectFileInfos[0], effectWait, false));
				_state = State.EscapeWait;
				break;
			case State.EscapeWait:	// 脱走ウェイト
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
