/*
 * Places up to a given number of panels on random free squares of a target range, one square per
 * loop. The Target pass collects candidates through GetSquareTargets filtered by CheckSquareTarget
 * and caps the loop count; with no candidates it marks the parent action unsuccessful and ends.
 * Each loop draws a square in NextTarget, plays the skill effect there, waits, and queues a
 * LocatePanel action for that square through ActionManager.Add. It then returns to NextTarget
 * through Log. Messages are either one area message at the start or one per square holding a
 * monster, depending on the range type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DungeonPlayScene
{
	/// <summary>
	/// 複数パネル設置行動
	/// </summary>
	public class LocatPanels : UtilityActionBase {
	
		/// <summary>マス目設置行動の状態</summary>
		protected enum State
		{
			/// <summary>範囲に該当するマスを洗い出す</summary>
			Target,
			/// <summary>次のマスへ</summary>
			NextTarget,
			/// <summary>演出</summary>
			SkillPartsEffect,
			/// <summary>演出待ち</summary>
			SkillPartsEffectWait,
			/// <summary>設置前タイミング</summary>
			TimingSetPanelBefore,
			/// <summary>マス目設置</summary>
			SetPanel,
			/// <summary>設置後タイミング</summary>
			TimingSetPanelAfter,
			/// <summary>ログ処理</summary>
			Log,
			/// <summary>終了</summary>
			End,
		}

		/// <summary>マス目設置行動の状態</summary>
		protected State    _state;

		/// <summary>範囲のターゲットID</summary>
		protected MinoType.SquareTarget _squareTargetID;
		
		
		/// <summary>エフェクトファイル情報</summary>
		protected Action.EffectResourceData _effectFileInfo;
		
		/// <summary>キャラクターのエフェクト再生かどうか</summary>
		protected bool _charaEffect;

		/// <summary>最後のマスのみ演出を待つか</summary>
		protected bool _waitOnlyLast;
		
		/// <summary>対象マス（１つだけ保持する）</summary>
		protected Action.FloorPosition _targetSquare;
		
		/// <summary>モンスターに対するメッセージを使用するか</summary>
		protected bool _useMonsterMessage;

		/// <summary>対象マスの候補</summary>
		protected List<Action.FloorPosition> _targetSquares = new List<Action.FloorPosition>();

		/// <summary>演出時間</summary> 
		protected const float effectWait = 0.1f;

		/// <summary>演出行動の演出時間</summary>
		protected float _effectWait;

		/// <summary>初期設定を行う。</summary>
		public LocatPanels(Action action, int panelNum, MinoType.SquareTarget squareTargetID, Action.EffectResourceData effectFileInfo, bool charaEffect, bool waitOnlyLast = false) : base(action)
		{
			_state = State.Target;
			
			_squareTargetID  = squareTargetID;
			_effectFileInfo  = effectFileInfo;
			_charaEffect     = charaEffect;
			_waitOnlyLast    = waitOnlyLast;
			
			// This is fixed at construction from the range type and decides between the area
			// message and per-monster messages.
			_useMonsterMessage = IsUseMonsterMessage(squareTargetID);

			// loopCount, an inherited field, counts the panels still to place.
			loopCount = panelNum;
		}

		/// <summary>更新処理</summary> 
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;
			
			switch(_state){
			case State.Target :			///< 範囲に該当するマスを洗い出す
				
				// CheckSquareTarget drops squares that already hold a panel or a dead monster. An
				// empty result marks the parent action as failed.
				_targetSquares.AddRange(GetSquareTargets( _squareTargetID, CheckSquareTarget));
				if(_targetSquares.Count > 0){
					// Example: panelNum 5 with 3 candidate squares lowers loopCount to 3.
					if(loopCount > _targetSquares.Count){
						// 対象マスより指定数が大きい場合は対象マスの分のみ行うようにループ回数を補正する
						loopCount = _targetSquares.Count;
					}
					// The area message is written once here, before any panel is placed;
					// monster-message ranges write theirs per square instead.
					if(!_useMonsterMessage){
						PutSituationMessage(0);
					}
					_state = State.NextTarget;
				}else{
					// 対象マスが存在しない場合は行動自体が成功していない
					parentAction.success = false;
					_state = State.End;
				}
				break;
			
			case State.NextTarget :		///< 次のマスへ

				// 次の対象
				_targetSquare = null;
				// Both are cleared each loop, so a square without a monster leaves targetMonster
				// null for the message check.
				targetMonster = null;
				
				// At loopCount 0 no square is drawn, _targetSquare stays null and the action ends.
				if(loopCount > 0){
					
					// Each drawn candidate is removed whether used or not, so no square is drawn
					// twice. The panel check is repeated because LocatePanel actions queued by
					// earlier loops place panels after the list was built. If every remaining
					// candidate now holds a panel, the action ends even with loopCount above zero.
					while(_targetSquares.Count > 0){
						
						// ランダムにマス目をピックアップ
						Action.FloorPosition target = _targetSquares[UnityEngine.Random.Range(0, _targetSquares.Count)];
						_targetSquares.Remove(target);

						if(core.panelManager[target.col, target.row] == null){
							_targetSquare = target;

							// モンスター
							targetMonster = core.monsterManager[target.col, target.row];
							
							// マス目発見
							break;
						}
						
					}

				}
				
				
				// パネルを配置できるかどうか
				if(_targetSquare != null){
					
					// ループカウント減算
					loopCount--;
					
					// 該当マスあり
					_state = State.SkillPartsEffect;
				}else{
					_state = State.End;
				}
				
				break;
			
			case State.SkillPartsEffect :			///< 演出
				
				// スキルのエフェクト再生
				if(_charaEffect){
					
					// キャラクタのエフェクト再生
					core.charaSkillEffectManager.Play(_effectFileInfo, core.charaSkillEffectManager.transform.TransformPoint(SquareInfo.GetPosition(_targetSquare.col, _targetSquare.row)));
					
				}else{
					
					// Both branches turn the square's position from SquareInfo into world space
					// through the chosen manager's own transform before playing the effect there.
					core.floorSkillEffectManager.Play(_effectFileInfo, core.floorSkillEffectManager.transform.TransformPoint(SquareInfo.GetPosition(_targetSquare.col, _targetSquare.row)));
					
				}

				// With waitOnlyLast set, the 0.1 s wait is used only when _targetSquares is empty,
				// that is, when no candidate is left to draw. Every other square gets a zero wait
				// and moves on at the next Update.
				if(_waitOnlyLast == false || _targetSquares.Count == 0){
					_effectWait = effectWait;
				}else{
					_effectWait = 0.0f;
				}

				// モンスターに対するメッセージを表示
				if(_useMonsterMessage && targetMonster != null){
					// Only squares that hold a monster get the per-monster message.
					PutSituationMessage(1);
				}

				_state = State.SkillPartsEffectWait;
				break;

			case State.SkillPartsEffectWait :		///< 演出待ち
				// The wait counts down by Time.deltaTime; a zero wait moves on at the next Update.
				if(_effectWait <= 0){			// ウエイト時間が終了
					_state = State.SetPanel;
				
				}else{		// ウエイト時間中
					_effectWait -= Time.deltaTime;
					return false;
				}
				
				break;

			case State.SetPanel :					///< マス目設置
				// Placing the panel is left to a new LocatePanel action built with this action.
				// This action goes on to Log in the same pass without checking on it.
				ActionManager.Add(new LocatePanel(this, _targetSquare.col, _targetSquare.row));
				_state = State.Log;
				break;
			
			case State.Log :			///< ログ処理
				
				// Log writes nothing; it only returns to NextTarget for the next square.
				_state = State.NextTarget;
				break;

			}
			return true;
		}

		/// <summary>終了しているかどうかを定義する。</summary>
		public override bool IsEnd()
		{
			return _state == State.End;
		}

		

		/// <summary>ターゲットマスかどうか</summary> 
		private bool CheckSquareTarget(Action.FloorPosition square)
		{
			// A square qualifies when it has no panel and either no monster or a living one;
			// squares with a dead monster are left out.
			DungeonCore core = DungeonCore.Instance;
			
			// マス目が既に存在している場合
			if( core.panelManager[square.col, square.row] != null ){
				return false;
			}
			
			
			// モンスターが死んでいる場合
			if( core.monsterManager[square.col, square.row] != null ){
				if( !core.monsterManager[square.col, square.row].IsAlive() ){
					return false;
				}
				 
			}
			
		    return true;
		}
		
		/// <summary>ポップアップメッセージを使用するか</summary> 
		private bool IsUseMonsterMessage(MinoType.SquareTarget squareTargetID)
		{
			// 単体 
			if( squareTargetID == MinoType.SquareTarget.Monster ){
				return true;
			}

			// 同種 
			if( squareTargetID == MinoType.SquareTarget.SameMonster ){
				return true;
			}

			// 混乱 
			if( squareTargetID == MinoType.SquareTarget.FeverMonster ){
				return true;
			}

			// Monster, SameMonster and FeverMonster ranges use per-monster messages; any other
			// range uses the single area message.
			return false;
		}
		

	}
}
