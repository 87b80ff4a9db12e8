/*
 * Removes a number of randomly chosen visible panels from a target area, one at a time, by queuing
 * a RemovePanel action for each. The Target step gathers every square in the area that holds a
 * panel, caps the count at that many and posts the situation message. NextTarget then draws
 * squares at random, discarding each draw, until one holds an appeared panel; when none is left or
 * the count is spent, the action ends. Each queued removal counts as opened by the player.
 */
using UnityEngine;
using System.Collections.Generic;
using Evlalin;
using Game;

namespace DungeonPlayScene
{
	public class RemovePanels : UtilityActionBase
	{
		protected enum State
		{
			Target,
			NextTarget,
			TimingSetPanelBefore,
			SetPanel,				// 取り除くパネルを指定
			TimingSetPanelAfter,
			Log,
			End						// 終了
		}
		
		protected const float effectWait = 0.1f;

		protected State _state;
		protected MinoType.SquareTarget _squareTargetID;
		protected float _effectWait;
		protected List<Action.FloorPosition> _targetSquares = new List<Action.FloorPosition>();

		/// <summary>
		/// アクションを生成
		/// </summary>
		public RemovePanels(Action action, int panelNum, MinoType.SquareTarget squareTargetID)
		: base(action)
		{
			this._state = State.Target;
			this._squareTargetID = squareTargetID;
			// loopCount holds how many panels are still to be removed.
			this.loopCount = panelNum;
		}
		
		/// <summary>
		/// アクションの更新
		/// </summary>
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;
			
			switch (this._state) {
			case State.Target:
				this._targetSquares.AddRange(GetSquareTargets(this._squareTargetID,
				                                              delegate (Action.FloorPosition square) {
					return (core.panelManager[square.col, square.row] != null);
				}));
				if (this._targetSquares.Count > 0) {
					// For example, asking for 3 panels when only 2 squares qualify lowers the
					// count to 2.
					if (this.loopCount > this._targetSquares.Count) {
						this.loopCount = this._targetSquares.Count;
					}
					PutSituationMessage(0);
					this._state = State.NextTarget;
				} else {
					// An area with no panels marks the parent action, not this one, as failed.
					this.parentAction.success = false;
					this._state = State.End;
				}
				break;
				
			case State.NextTarget:
				this.targetPanel = null;
				if (this.loopCount > 0) {
					while (this._targetSquares.Count > 0) {
						Action.FloorPosition square = this._targetSquares[UnityEngine.Random.Range(0, this._targetSquares.Count)];
						// A drawn square is dropped whether or not its panel qualifies, so the
						// loop ends once the list is empty.
						this._targetSquares.Remove(square);
						Panel panel = core.panelManager[square.col, square.row];
						if ((panel != null) && panel.IsAppeared()) {
							this.targetPanel = panel;
							break;
						}
					}
				}
				if (this.targetPanel != null) {
					--this.loopCount;
					this._state = State.SetPanel;
				} else {
					this._state = State.End;
				}
				break;
				
			case State.SetPanel:
				// Both flags are true, so the removal is marked as a first panel and gets the
				// player's heal, combo and skill charge.
				ActionManager.Add(new RemovePanel(this, this.targetPanel, true, true));
				this._state = State.Log;
				break;
				
			case State.Log:
				this._state = State.NextTarget;
				break;
			}
			
			return true;
		}
		
		/// <summary>
		/// 終了したかを調べる
		/// </summary>
		/// <returns>true:終了した。</returns>
		public override bool IsEnd()
		{
			return this._state == State.End;
		}
	}
}
