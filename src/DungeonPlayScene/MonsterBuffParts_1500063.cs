/*
 * Adds skill charge to party characters chosen by a target kind from the parameters, showing a
 * shared effect first. Update collects the targets and plays the effect on every target at once,
 * then waits 0.2 seconds. It then handles the targets one at a time in random order, alternating
 * NextTarget and AddCharge until the list is empty. A single-target kind logs message 0 per
 * character, while the All kind logs message 1 once at the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DungeonPlayScene {
	/// <summary>
	/// 敵部位：スキルチャージ付加
	/// </summary>
	public class MonsterBuffParts_1500063 : BuffPartsBase {
		protected enum State {
			Target,				// ターゲット
			SkillPartsEffect,	// 部位エフェクト
			SkillPartsEffectWait,	// 部位エフェクトウェイト
			NextTarget,			// 次ターゲット
			AddCharge,			// チャージ付加
			End,				// 終了
		}

		// エフェクトリソース
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[] {
			new Action.EffectResourceData("SkillAddCharge", 5),  // チャージ付加
		};

		// エフェクト待機
		protected const float effectWait = 0.2f;

		// 使用バフデータ
		private static readonly uint[] useBuffData = new uint[] {
		};

		protected State _state;
		protected MinoType.PartyTarget _partyTarget;
		protected List<Character> _targetCharacters = new List<Character>();
		protected Character _character;
		protected float _effectWait;

		public MonsterBuffParts_1500063(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner) {
			_state = State.Target;
			addSkillCharge = (int)_parameters[0].value;
			// The second parameter is a float holding the enum value, so it is cast through int.
			_partyTarget = (MinoType.PartyTarget)(int)_parameters[1].value;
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
			case State.Target:
				// AddRange appends, so the list is filled only once because this state is left in
				// the same call.
				_targetCharacters.AddRange(Action.GetPartyTargetCharacters(_partyTarget, null, null, true));
				if(_targetCharacters.Count > 0) {
					_state = State.SkillPartsEffect;
				} else {
					// With no targets, success is cleared and no effect, charge or message is
					// produced.
					success = false;
					_state = State.End;
				}
				break;

			case State.SkillPartsEffect:
				foreach (Character chara in _targetCharacters) {
					// チャージ付加エフェクト
					skillCore.floorSkillEffectManager.Play(effectFileInfos[0], chara.transform.position);
				}
				_effectWait = effectWait;
				_state = State.SkillPartsEffectWait;
				break;

			case State.SkillPartsEffectWait:	// 部位エフェクト終了
				if (_effectWait <= 0f) {
					_state = State.NextTarget;
				} else {
					_effectWait -= Time.deltaTime;
					return false;
				}
				break;

			case State.NextTarget:              // 次ターゲット
				if (_targetCharacters.Count > 0) {
					// Random.Range with int bounds excludes the upper bound, so the index is
					// always valid. With three targets it picks 0, 1 or 2.
					targetCharacter = _targetCharacters[UnityEngine.Random.Range(0, _targetCharacters.Count)];
					_targetCharacters.Remove(targetCharacter);
					_state = State.AddCharge;
				} else {
					if(_partyTarget == MinoType.PartyTarget.All) {
						PutSituationMessage(1);
					}
					_state = State.End;
				}
				break;

			case State.AddCharge:			// チャージ付加
				targetCharacter.AddSkillCharge(addSkillCharge);
				if (_partyTarget != MinoType.PartyTarget.All) {
					PutSituationMessage(0);
				}
				_state = State.NextTarget;
				break;
			}
			return true;
		}

		public override bool IsEnd() {
			return _state == State.End;
		}
	}
}
