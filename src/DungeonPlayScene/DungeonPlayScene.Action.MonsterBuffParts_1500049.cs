/*
 * Passes a cancel on for a monster action buff. When the interrupted action reports it is
 * cancelled, every other action of the same type in actionSet and every other buff part in the
 * root action's buff set gets a cancel request. This all happens in one Update call, after which
 * the state is End.
 */
using System;
using UnityEngine;

namespace DungeonPlayScene {
	/// <summary>
	/// モンスターの行動バフ。 残り回数の指定。（同種の行動は全てキャンセル）
	/// </summary>
	public class MonsterBuffParts_1500049 : BuffPartsBase
	{
		// STEP
		protected enum State {
			Check,
			End,
		}
		// 終了
		protected State _state;

		/// <summary>
		/// The effect file info.
		/// </summary>
		static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[] {
		};
		
		// 使用、またはSkillLotteryEffectDataTableから取得するバフ
		static readonly uint[] useBuffData = new uint[]{
		};
		
		public static Action.EffectResourceData[] GetEffectResourceData() { return effectFileInfos; }
		public static uint[] GetUseBuffData() { return useBuffData; }

		public MonsterBuffParts_1500049( uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner ) 
		: base( partsID, parameters, interruptedAction, owner ) {
			_state = State.Check;
		}

		// 処理本体
		public override bool Update() {
			switch (_state) {
			case State.Check:
				// Nothing is cancelled unless the interrupted action is cancelled, but the part
				// ends either way.
				if (_interruptedAction.IsCancel ()) {
					foreach( Action _action in actionSet._actionList ){
						// The != this checks keep the part from requesting its own cancel.
						if (_action.actionType == actionType && _action != this) {
							_action.RequestCancel ();
						}
					}
					// The as cast expects the root action's set to be a BuffActionSet, whose
					// _skillPartsList keys are the buff parts.
					var buffActionSet = rootAction.actionSet as ActionManager.BuffActionSet;
					foreach( BuffPartsBase _action in buffActionSet._skillPartsList.Keys ){
						if (_action != this) {
							_action.RequestCancel();
						}
					}
				}
				_state = State.End;
			break;
			}
			return true;
		}
		
		// 部品の処理が完了するとパーツから呼ばれる処理です
		public override bool IsEnd() {
			return _state == State.End ;
		}
	}
}
