/*
 * Queues a panel-marking action for a monster action buff, using the SkillSealMonsterByPanel
 * effect resource. The constructor sets loopCount from parameter 0, and the first Update adds a
 * LocatPanels action to ActionManager. The second Update moves to End, which IsEnd reports.
 */
using System;
using UnityEngine;


namespace DungeonPlayScene {
////──────────────────────────────
//// モンスターの行動バフ // SKILL 敵専用 - ミノスキルのプロトタイプです。
//// monster action buff
////──────────────────────────────
	/// @ingroup Action
	/// <summary>
	/// ミノ光らせる
	/// 
	/// SkillSealMonsterByPanel
	/// 
	/// パラ0、回数
	/// パラ1、ミノごとの指定
	/// </summary>
	public class MonsterBuffParts_1500043 : BuffPartsBase
	{
		protected enum State {
			SetPanel,
			SetPanelWait,
			End,
		}
		// 終了
		protected State _state;

		/// <summary>
		/// The effect file info.
		/// </summary>
		static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[] {
			new Action.EffectResourceData( "SkillSealMonsterByPanel", 30 ),
		};

		// 使用、またはSkillLotteryEffectDataTableから取得するバフ
		static readonly uint[] useBuffData = new uint[]{
		};
		
		public static Action.EffectResourceData[] GetEffectResourceData() { return effectFileInfos; }
		public static uint[] GetUseBuffData() { return useBuffData; }

		/// <summary>
		/// 演出
		/// </summary>
		/// <returns>The update.</returns>
		public override bool Update() {
			switch(_state){
				case State.SetPanel:
					// Parameter 1 is truncated to int before it becomes a SquareTarget, so 2.0
					// selects enum value 2. The action is queued with ActionManager rather than
					// run here.
					ActionManager.Add( new LocatPanels( this, loopCount, (MinoType.SquareTarget)(int)_parameters[1].value, effectFileInfos[0], false, true ) );
					_state = State.SetPanelWait;
				break;
                // This step moves to End one Update later without waiting for the queued
                // LocatPanels action.
                case State.SetPanelWait:
		            _state = State.End;
	            break;
			}
			return true;
		}
		
		// 部品の処理が完了するとパーツから呼ばれる処理です
		public override bool IsEnd() {
			return _state == State.End ;
		}

		public MonsterBuffParts_1500043( uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner ) 
		: base( partsID, parameters, interruptedAction, owner ) {
			_state = State.SetPanel;
			// The float cast truncates toward zero, so a parameter of 2.9 gives a loopCount of 2.
			loopCount = (int)_parameters[0].value;
		}
    }
}
