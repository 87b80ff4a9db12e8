/*
 * Applies debuff 1400006 to monsters picked from a target kind, one monster at a time in random
 * order. Candidates exclude bosses and monsters already at their debuff limit. Mimicking monsters
 * are also excluded when the third parameter is 1. Each target queues an AddMonsterDebuff action
 * with the first parameter as its value, then one wait tick passes before the next pick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DungeonPlayScene {
	/// <summary>
	/// 敵部位：デバフ付加
	/// </summary>
	public class MonsterBuffParts_1500065 : BuffPartsBase {
		protected enum State {
			Target,                 // ターゲット
			NextTarget,				// 次ターゲット
			AddBuff,				// バフ付加
			AddBuffWait,			// バフ付加ウェイト
			End,                    // 終了
		}

		// エフェクトリソース
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[] {
			new Action.EffectResourceData("SkillTakingFever", 5), // デバフ付加
		};

		// 使用バフデータ
		private static readonly uint[] useBuffData = new uint[] {
			1400006, // フィーバー減少
		};

		protected State _state;
		protected List<Monster> _targetMonsters = new List<Monster>();

		public MonsterBuffParts_1500065(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner) {
			_state = State.Target;
		}

		public static Action.EffectResourceData[] GetEffectResourceData() {
			return effectFileInfos;
		}

		public static uint[] GetUseBuffData() {
			return useBuffData;
		}

		public override bool Update() {
			switch (_state) {
			case State.Target:          // ターゲット選定
				_targetMonsters.AddRange(GetMonsterTargets((MinoType.MonsterTarget)(int)_parameters[1].value, 
					(monster) => { return !monster.IsDebuffMax() && !monster.IsBoss(); }) );
				if(_parameters[2].value == 1f) {
					_targetMonsters.RemoveAll((monster) => { return monster.IsMimicking(); } );
				}
				if (_targetMonsters.Count > 0) {
					_state = State.NextTarget;
				} else {
					// Having no candidates clears success and ends the part without queuing any
					// debuff.
					success = false;
					_state = State.End;
				}
				break;
			
			case State.NextTarget:          // 次ターゲット選定
				targetMonster = null;
				// Rechecks the debuff limit at pick time and drops monsters that now fail it, so
				// targetMonster stays null only when the list runs out.
				while (_targetMonsters.Count > 0) {
					Monster targetMonster2 = _targetMonsters[UnityEngine.Random.Range(0, _targetMonsters.Count)];
					_targetMonsters.Remove(targetMonster2);
					if (!targetMonster2.IsDebuffMax()) {
						targetMonster = targetMonster2;
						break;
					}
				}
				if(targetMonster != null) {
					_state = State.AddBuff;
				} else {
					_state = State.End;
				}
				break;

			case State.AddBuff:
				// The buff id matches the entry in useBuffData. The interrupt source comes from
				// the owning monster buff rather than from this part.
				ActionManager.Add(new AddMonsterDebuff(this, 1400006, _parameters[0].value, effectFileInfos[0], false, ownerMonsterBuff.GetInterruptSource()));
				_state = State.AddBuffWait;
				break;

			case State.AddBuffWait:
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
