/*
 * Moves the acting monster toward the nearest square of a target range, as a state machine stepped
 * by Update. The Target pass picks the candidate square closest to the monster, then a
 * destination. The destination is the candidate itself if IsTargetSquare accepts it, or else a
 * random square from boxes grown around the candidate by GetTargetPanel. The move happens only if
 * the destination is strictly closer to the candidate than the monster is; otherwise the action
 * ends without a message. Later passes remove any panel on the destination with a queued
 * RemovePanel action, call Move, refresh indications and log.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Evlalin;
using Defines = Game.Defines;

namespace DungeonPlayScene {
	/// <summary>
	/// モンスター移動行動
	/// </summary>
	public class MoveMonster : UtilityActionBase {
		/// <summary>移動状態</summary>
		protected enum State
		{
			/// <summary>対象を洗い出す</summary>
			Target,
			/// <summary>演出</summary>
			SkillPartsEffect,
			/// <summary>演出待ち</summary>
			SkillPartsEffectWait,
			/// <summary>マス目を消す</summary> 
			OpenPanel,
			/// <summary>移動開始</summary>
			MoveStart,
			/// <summary>移動中</summary>
			Move,
			/// <summary>ログ</summary>
			Log,
			/// <summary>終了</summary>
			End,
		}
		
		protected State				_state;
		/// <summary>
		/// Range type given to GetSquareTargets.
		/// </summary>
		protected MinoType.SquareTarget _squareTarget;
		/// <summary>
		/// When false, squares holding a panel are not candidates.
		/// </summary>
		protected bool				_includePanelSquare;
		/// <summary>
		/// When true, the monster's own square is not a candidate.
		/// </summary>
		protected bool				_excludeCurrentSquare;
		
		
		/// <summary>対象マス</summary> 
		protected Action.FloorPosition _targetSquare;

		/// <summary>演出行動の演出時間</summary> 
		protected float _effectWait;
		
		/// <summary>演出時間</summary> 
		protected const float effectWait = 0.0f;
		
		/// <summary>初期設定を行う。</summary>
		public MoveMonster(Action action, MinoType.SquareTarget squareTarget, bool includePanelSquare,  bool excludeCurrentSquare = false)
		: base(action)
		{
			_state = State.Target;
			_squareTarget = squareTarget;
			_includePanelSquare = includePanelSquare;
			_excludeCurrentSquare = excludeCurrentSquare;
			
			// モンスター
			targetMonster = ownerMonster;
			// A buff-started action moves the buff's hostMonster instead of ownerMonster.
			if (ownerMonsterBuff != null)
			{
				targetMonster = ownerMonsterBuff.hostMonster;
			}
		}
		
		/// <summary>更新処理</summary> 
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;
			switch( _state )
			{
			case State.Target :			///< 対象を洗い出す
				
				// 対象者の中で一番近いプレイヤーを取得
				Action.FloorPosition targetPlayer = null;
				// Candidates pass when panel squares are allowed or the square has no panel. The
				// monster's own square is left out only if _excludeCurrentSquare is set.
				Action.FloorPosition[] targets = GetSquareTargets( _squareTarget
																  , (square) => {
																	return (_includePanelSquare || core.panelManager[square.col, square.row] == null) // パネルがない場所か
																		&& (!_excludeCurrentSquare || square.col != targetMonster.col || square.row != targetMonster.row) // 現在のマスではないか
																	;
																});
				float targetDistance = 0.0f;
				
				// Squared distance is enough for comparing, and the strict greater-than keeps the
				// first of equally near squares. Example: from (2,3), (0,3) gives 4 and (3,4)
				// gives 2, so (3,4) is chosen.
				foreach( Action.FloorPosition square in targets )	
				{
					float distance = Mathf.Pow(square.col - targetMonster.col, 2.0f) + Mathf.Pow(square.row - targetMonster.row, 2.0f);
					if( targetPlayer == null || targetDistance > distance )
					{
						targetPlayer = square;
						targetDistance = distance;
					}
				}
				
				if(targetPlayer != null){
					int col1 = targetPlayer.col;
					int row1 = targetPlayer.row;
					int col2 = targetPlayer.col;
					int row2 = targetPlayer.row;
					// If the chosen square is itself accepted, it becomes the destination;
					// otherwise boxes one step wider on each side are searched.
					if(IsTargetSquare(col1, row1)){
						_targetSquare = new Action.FloorPosition(col1, row1);
					}
					else
					{
						// プレイヤーの周辺を四角形で走査する
						while(true){
							// The search stops once the box reaches past every edge of the
							// 5-column, 6-row board. Example from (2,3): at radius 3 the clamped
							// box already spans every square, and radius 4 meets the stop test
							// before searching.
							col1 --; row1 --;
							col2 ++; row2 ++;
							// 対象マスが見つからない場合は終了
							if(col1 < 0 && row1 < 0 && col2 >= 5 && row2 >= 6){
								break;
							}
							_targetSquare = GetTargetPanel(col1, row1, col2, row2);
							// 対象マスが有効なら検索終了
							if(_targetSquare != null){
								break;
							}
						}
					}
					if(_targetSquare != null){
						// 対象マスの距離
						float targetSquareDistance = Mathf.Pow(targetPlayer.col - targetMonster.col, 2.0f) + Mathf.Pow(targetPlayer.row - targetMonster.row, 2.0f);
						float monsterSquareDistance = Mathf.Pow(targetPlayer.col - _targetSquare.col, 2.0f) + Mathf.Pow(targetPlayer.row - _targetSquare.row, 2.0f);
						// targetSquareDistance is the monster's squared distance to the chosen
						// square, and monsterSquareDistance is the destination's. Example: monster
						// at (0,0), chosen square (2,0), destination (1,0) gives 1 < 4, so the
						// monster moves; a destination at distance 4 or more leaves the state at
						// Target.
						if( monsterSquareDistance < targetSquareDistance )
						{
							_state = State.SkillPartsEffect;
						}
					}
				}
				
				
				// Any pass that found no candidate, no destination or no gain ends here without a
				// log message.
				if( _state == State.Target )
				{
					_state = State.End;
				}
				break;
			case State.SkillPartsEffect :			///< 演出
				// No effect is played in this action; these two states only step on, and the
				// _effectWait set here is reset before Move reads it.
				_effectWait = effectWait;
				_state = State.SkillPartsEffectWait;
				break;
			case State.SkillPartsEffectWait :		///< 演出待ち
				_state = State.OpenPanel;
				break;
			case State.OpenPanel :					///< マス目削除
				Panel panel = core.panelManager[_targetSquare.col, _targetSquare.row];
				if(panel != null){
					// A panel can sit on the destination when panel squares are allowed or
					// GetTargetPanel found no empty square. It is removed by a queued RemovePanel
					// action before the move is made.
					ActionManager.Add(new RemovePanel(this, panel, false, false));
				}
				_state = State.MoveStart;
				
				break;
			case State.MoveStart :		///< 移動開始
				targetMonster.Move(_targetSquare.col, _targetSquare.row);
				
				// With the wait at zero, the Move state goes on at the next Update without
				// counting down.
				_effectWait = 0.0f;
				_state = State.Move;
				break;
			case State.Move :			///< 移動中
				
				if(_effectWait <= 0.0f){			// ウエイト時間が終了
					// Indications are rebuilt after the monster has moved.
					core.SetupIndication();
					_state = State.Log;
					
					
				}else{		// ウエイト時間中
					_effectWait -= Time.deltaTime;
					
					return false;
				}
				
				break;
			case State.Log :			///< ログ
				PutSituationMessage(0);
				
				_state = State.End;
				break;
			}
			
			return true;
		}
		
		/// <summary>終了しているかどうかを定義する。</summary>
		public override bool IsEnd()
		{
			return _state == State.End;
		}
		
		/// <summary>対象マスを返す</summary> 
		private Action.FloorPosition GetTargetPanel(int colStart, int rowStart, int colEnd, int rowEnd)
		{
			// Clamps the box to columns 0..4 and rows 0..5, then sorts accepted squares into two
			// lists. A random square without a panel is preferred, a random panel square comes
			// next, and null means the box has no accepted square.
			DungeonCore core = DungeonCore.Instance;
			List<Action.FloorPosition> positions = new List<Action.FloorPosition>();
			List<Action.FloorPosition> emptyPositions = new List<Action.FloorPosition>();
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
			for(int row = rowStart; row <= rowEnd; row++){
				for(int col = colStart; col <= colEnd; col++){
					if(IsTargetSquare(col, row)){
						if(core.panelManager[col, row] != null){
							positions.Add(new Action.FloorPosition(col, row));
						}else{
							emptyPositions.Add(new Action.FloorPosition(col, row));
						}
					}
				}
			}
			if(emptyPositions.Count > 0){
				return emptyPositions[UnityEngine.Random.Range(0, emptyPositions.Count)];
			}
			if(positions.Count > 0){
				return positions[UnityEngine.Random.Range(0, positions.Count)];
			}
			return null;
		}
		
		/// <summary>対象マスかどうか</summary> 
		private bool IsTargetSquare(int col, int row)
		{
			// A square is accepted when the fixed panel manager has nothing there and its floor
			// object type is None, Stairs or ReturnCircle; monsters on the square are not checked
			// here.
			DungeonCore core = DungeonCore.Instance;
			// 開かずの扉以外
			if(core.fixedPanelManager[col, row] == null)
			{
				Defines.FloorObjectManagerType type = core.floorManager.GetFloorObjectType(col, row);
				if(type == Defines.FloorObjectManagerType.None ||
				   type == Defines.FloorObjectManagerType.Stairs ||
				   type == Defines.FloorObjectManagerType.ReturnCircle){
					return true;
				}
			}
			return false;
		}
		
	}
}
