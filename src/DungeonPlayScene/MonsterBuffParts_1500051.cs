/*
 * Picks a free floor panel near the monster carrying this buff and queues a DropItem action there,
 * advancing one state per Update call: Target, Drop, DropWait, End. The search starts at the host
 * monster of ownerMonsterBuff, or at ownerMonster if there is no buff owner. It grows a square
 * window around that monster one step at a time on a 5-column, 6-row grid until GetTargetSquare
 * returns a position. With no monster it searches the whole grid at once. If nothing qualifies, no
 * item is dropped and the part simply ends.
 */
using System.Collections.Generic;
using UnityEngine;
using Defines = Game.Defines;

namespace DungeonPlayScene {
	//敵モンスターの足元に小よろこび食材を排出
	public class MonsterBuffParts_1500051 : BuffPartsBase{
		//ステート
		protected enum State{
			Target,					//敵ターゲットを選定
			Drop,					//パネルに食材を排出
			DropWait,				//パネルに食材を排出完了待ち
			End,					//終了
		}
		/// <summary>
		/// Current step of the Update state machine; the constructor starts it at Target.
		/// </summary>
		protected State _state;
		/// <summary>
		/// Panel chosen in the Target step and read in the Drop step; it stays null when no panel
		/// qualifies.
		/// </summary>
		protected Action.FloorPosition _targetSquare;		//敵足元のパネル

		//コンストラクタ
		public MonsterBuffParts_1500051( uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) :
			base(partsID, parameters, interruptedAction, owner){
			_state = State.Target;
		}

		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[0]{
		};

		//このパーツで使うエフェクトの情報のリストを返す
		public static Action.EffectResourceData[] GetEffectResourceData(){
			return effectFileInfos;
		}

		private static readonly uint[] useBuffData = new uint[0];

		//このパーツで使うバフデータの情報のリストを返す
		public static uint[] GetUseBuffData(){
			return useBuffData;
		}
		
		//更新
		public override bool Update(){
			switch(_state){
			case State.Target:	//敵ターゲットを選定
				Monster target = ownerMonster;
				if(ownerMonsterBuff != null){
					target = ownerMonsterBuff.hostMonster;
				}
				if(target != null){
					int CSIns = target.col;
					int RWIns = target.row;
					int CEIns = target.col;
					int REIns = target.row;
					// Each pass widens the window by one on every side and searches the whole
					// rectangle again, not only its new edge, so the nearest ring that has a
					// usable panel wins.
					for(;;){
						CSIns--;
						RWIns--;
						CEIns++;
						REIns++;
						// Stops once the window overshoots the grid on all four sides. For a
						// monster at column 2, row 3 the windows are columns 1–3 × rows 2–4, then
						// 0–4 × 1–5, then the full grid, and the fourth step breaks.
						if(CSIns < 0 && RWIns < 0 && CEIns >= 5 && REIns >= 6){
							break;
						}
						_targetSquare = GetTargetSquare(CSIns, RWIns, CEIns, REIns);
						if(_targetSquare != null){
							break;
						}
					}
				}else{
					_targetSquare = GetTargetSquare(0, 0, 4, 5);
				}
				if(_targetSquare != null){
					_state = State.Drop;
				}else{
					// The situation message is posted only when loopCount is not positive; either
					// way the part ends without dropping anything.
					if(loopCount > 0){
						_state = State.End;
					}else{
						PutSituationMessage(1);
						_state = State.End;
					}
				}
				break;
			case State.Drop:	//パネルに食材を排出
				// _parameters[0] and _parameters[1] are truncated to uint and int for DropItem's
				// second and last arguments.
				ActionManager.Add( new DropItem( this, (uint)_parameters[0].value, _targetSquare.col, _targetSquare.row, (int)_parameters[1].value) );
				_state = State.DropWait;
				break;
			case State.DropWait:	//パネルに食材を排出完了待ち
				// Does not wait for the DropItem action; it ends on the next Update.
				_state = State.End;
				break;
			}

			return true;
		}

		//終了しているか
		public override bool IsEnd(){
			return _state == State.End;
		}

		//指定されたパネルの中で食材排出できるパネルを返す
		private Action.FloorPosition GetTargetSquare(int colStart, int rowStart, int colEnd, int rowEnd){
			DungeonCore Core = DungeonCore.Instance;

			List<Action.FloorPosition> floorNone = new List<Action.FloorPosition>();
			List<Action.FloorPosition> floorEmpty = new List<Action.FloorPosition>();

			// Clamping lets Update pass windows that run off the grid; columns stay within 0–4 and
			// rows within 0–5.
			if(colStart < 0){
				colStart = 0;
			}
			if(rowStart < 0){
				rowStart = 0;
			}
			if(colEnd >= 5){
				colEnd = 4;
			}
			if(rowEnd >= 6){
				rowEnd = 5;
			}
			for(int RWIns = rowStart; RWIns <= rowEnd; RWIns++){
				for(int CSIns = colStart; CSIns <= colEnd; CSIns++){
					// A position qualifies only when it has no fixed panel and its floor object is
					// None, Stairs or ReturnCircle.
					if(Core.fixedPanelManager[CSIns, RWIns] == null){
						Defines.FloorObjectManagerType floorType = Core.floorManager.GetFloorObjectType( CSIns, RWIns );
						if( floorType == Defines.FloorObjectManagerType.None ||
							floorType == Defines.FloorObjectManagerType.Stairs ||
							floorType == Defines.FloorObjectManagerType.ReturnCircle
						){
							if(Core.panelManager[CSIns, RWIns] != null){
								floorNone.Add(new Action.FloorPosition(CSIns, RWIns));
							}else{
								floorEmpty.Add(new Action.FloorPosition(CSIns, RWIns));
							}
						}
					}
				}
			}
			// Positions with no panel in panelManager are preferred; occupied ones are used only
			// when no empty one exists. Random.Range with int arguments excludes the upper bound,
			// so every index can be picked.
			if(floorEmpty.Count > 0){
				return floorEmpty[Random.Range(0, floorEmpty.Count)];
			}else if(floorNone.Count > 0){
				return floorNone[Random.Range(0, floorNone.Count)];
			}
			return null;
		}
	}
}
