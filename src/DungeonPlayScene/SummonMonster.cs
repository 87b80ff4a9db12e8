/*
 * Summons a randomly sized group of monsters onto the 5 by 6 floor grid, one for each pass through
 * its states. For each summon, the Target step picks a square by searching outward from the source
 * monster in growing boxes, or across the whole grid when there is no source. The chosen square's
 * panel is then removed without player rewards, and a monster is placed there with scaled HP and
 * an optional buff and debuff. After its appearance and appearance-skill interrupt are queued, the
 * count drops, and the cycle repeats until the count runs out or no square is left.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Evlalin;
using Game;

namespace DungeonPlayScene
{
	public class SummonMonster : UtilityActionBase
	{
		protected enum State
		{
			Target,
			OpenPanel,	// 生成先の床が未表示ならば表示
			Summon,
			TimingAppearMonsterSkill,
			NextTarget,
			End					// 終了
		}

		protected State _state;
		
		protected bool _boss;
		/// <summary>
		/// Percent of max HP that the summoned monster starts with.
		/// </summary>
		protected int _hpRate;
		
		protected int _monsterLevel = 1;
		
		protected class Square
		{
			public ValueInt col;
			public ValueInt row;
			
			public Square(int col, int row)
			{
				this.col.value = col;
				this.row.value = row;
			}
		}

		protected Monster _sourceMonster;
		protected Square _targetSquare;
		
		protected int _summonNumber;
		
		/// <summary>
		/// When false, stairs squares are avoided, but a whole-grid search that allows stairs is
		/// still tried if no other square is free.
		/// </summary>
		protected bool _onStairs = true;
		
		protected int _sucessLogIndex;		// 生成に成功したログのインデックス
		protected int _failedLogIndex = 1;		// 生成に失敗したログのインデックス

		/// <summary>
		/// アクションを生成
		/// </summary>
		public SummonMonster(Action action,
		                     uint monsterID, int monsterLevel, bool boss, int hpRate,
		                     uint buffID, float buffParameter,
		                     uint debuffID, float debuffParameter,
		                     int monsterNumMin, int monsterNumMax,
		                     bool onStairs,
		                     int sucessLogIndex = 0,
		                     int failedLogIndex = 1) : base(action)
		{
			this._state = State.Target;
			this.targetMonsterID = monsterID;
			this._monsterLevel = Math.Max(1, monsterLevel);
			this._boss = boss;
			this._hpRate = hpRate;
			this.targetBuffID1 = buffID;
			this.targetBuffParameter1 = buffParameter;
			this.targetBuffID2 = debuffID;
			this.targetBuffParameter2 = debuffParameter;
			// Random.Range with ints excludes the upper bound, hence the +1. For example, a
			// minimum of 1 and a maximum of 3 gives 1, 2 or 3 summons.
			this._summonNumber = UnityEngine.Random.Range(monsterNumMin, monsterNumMax + 1);
			this._onStairs = onStairs;
			this._sucessLogIndex = sucessLogIndex;
			this._failedLogIndex = failedLogIndex;
			this.loopCount = 0;
			// When the action belongs to a monster buff, the monster carrying that buff becomes
			// the centre of the search.
			this._sourceMonster = this.ownerMonster;
			if (this.ownerMonsterBuff != null) {
				this._sourceMonster = this.ownerMonsterBuff.hostMonster;
			}
		}

		/// <summary>
		/// アクションの更新
		/// </summary>
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;
			
			switch (this._state) {
			case State.Target:
				if (this._sourceMonster != null) {
					int startCol = this._sourceMonster.col;
					int startRow = this._sourceMonster.row;
					int endCol = this._sourceMonster.col;
					int endRow = this._sourceMonster.row;
					// Each pass grows the box by one square on every side. A source at col 2, row
					// 2 searches cols and rows 1 to 3, then 0 to 4, then the whole clamped grid,
					// and the fourth growth stops the loop.
					while (true) {
						startCol--;
						startRow--;
						endCol++;
						endRow++;
						if ((startCol < 0) && (startRow < 0) && 
						    (endCol >= 5) && (endRow >= 6)) {
							break;
						}
						this._targetSquare = GetTargetSquare(startCol, startRow, endCol, endRow, this._onStairs);
						if (this._targetSquare != null) {
							break;
						}
					}
				} else {
					this._targetSquare =
						this.GetTargetSquare(0, 0,
						                     4, 5, this._onStairs);
				}
				if (this._targetSquare == null && !this._onStairs) {
					this._targetSquare =
						this.GetTargetSquare(0, 0,
						                     4, 5, true);
				}

				if (this._targetSquare != null) {
					// The success message is posted only before the first summon, and an index of
					// -1 suppresses it.
					if ((this.loopCount == 0) && (this._sucessLogIndex != -1)) {
						PutSituationMessage(this._sucessLogIndex);
					}
					this._state = State.OpenPanel;
				} else if (this.loopCount > 0) {
					this._state = State.End;
				} else {
					this.rootAction.success = false;
					if (this._failedLogIndex != -1) {
						PutSituationMessage(this._failedLogIndex);
					}
					this._state = State.End;
				}
				break;
				
			case State.OpenPanel:
				Panel panel = core.panelManager[this._targetSquare.col.value, this._targetSquare.row.value];
				if (panel != null) {
					// The panel is removed with default flags, so no heal, combo or skill charge
					// is given.
					ActionManager.Add(new RemovePanel(this, panel));
				}
				this._state = State.Summon;
				break;
				
			case State.Summon:
				this.targetMonster = core.monsterManager.Locate(this._targetSquare.col.value, this._targetSquare.row.value);
				this.targetMonster.SetMonster(this.targetMonsterID, this._monsterLevel, this._boss,
				                              Defines.InvalidID, Defines.InvalidID,
				                              false, false, true, true);
				// Starting HP is maxHP times _hpRate divided by 100 in integer arithmetic, with a
				// minimum of 1. For example, a max of 250 at 40 gives 100, and a rate of 0 gives
				// 1.
				this.targetMonster.SetHP(Math.Max(1, (this.targetMonster.maxHP * this._hpRate) / 100));
				if (this.targetBuffID1 != Defines.InvalidID) {
					MonsterBuff buff = new MonsterBuff(this.targetBuffID1, this.targetBuffParameter1, 5);
					this.targetMonster.AddBuff(buff);
				}
				if (this.targetBuffID2 != Defines.InvalidID) {
					MonsterDebuff debuff = new MonsterDebuff(this.targetBuffID2, this.targetBuffParameter2, 5);
					this.targetMonster.AddDebuff(debuff);
				}
				core.SetupIndication();
				// loopCount counts the monsters summoned so far, which the Target step uses to
				// choose its messages.
				++this.loopCount;
				ActionManager.Add(new AppearMonster(this, this.targetMonster, true));
				this._state = State.TimingAppearMonsterSkill;
				break;
				
			case State.TimingAppearMonsterSkill:
				if (this.targetMonster.IsAlive()) {
					InterruptManager.Interrupt(this.GetInterruptSource(), MinoType.InterruptTiming.AppearMonsterSkill, this);
				}
				this._state = State.NextTarget;
				break;
				
			case State.NextTarget:
				// The count drops once per summon, so a drawn count of 0 or less still summons
				// once before ending.
				this._summonNumber--;
				if (this._summonNumber > 0) {
					this._state = State.Target;
				} else {
					this._state = State.End;
				}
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

		/// <summary>
		/// 対象マスを返す
		/// </summary>
		private Square GetTargetSquare(int colStart, int rowStart, int colEnd, int rowEnd, bool onStairs)
		{
			DungeonCore core = DungeonCore.Instance;
			
			List<Square> openTargetSquares = new List<Square>();
			List<Square> closeTargetSquares = new List<Square>();
			if (colStart < 0) {
				colStart = 0;
			}
			if (rowStart < 0) {
				rowStart = 0;
			}
			if (colEnd >= 5) {
				colEnd = 4;
			}
			if (rowEnd >= 6) {
				rowEnd = 5;
			}

			for (int row = rowStart; row <= rowEnd; ++row) {
				for (int col = colStart; col <= colEnd; ++col) {
					if (core.fixedPanelManager[col, row] == null) {
						Defines.FloorObjectManagerType type = core.floorManager.GetFloorObjectType(col, row);
						// A square qualifies when it has no fixed panel and its floor object is
						// none, a return circle, or stairs when onStairs is set.
						if ((type == Defines.FloorObjectManagerType.None) || (onStairs && type == Defines.FloorObjectManagerType.Stairs) || (type == Defines.FloorObjectManagerType.ReturnCircle)) {
							if (core.panelManager[col, row] != null) {
								openTargetSquares.Add(new Square(col, row));
							} else {
								closeTargetSquares.Add(new Square(col, row));
							}
						}
					}
				}
			}
			// Squares without a panel are tried first; otherwise a random square that still has a
			// panel is returned, and null means nothing qualified.
			if (closeTargetSquares.Count > 0) {
				// 出現するのはオープンになっている床からランダム
				return closeTargetSquares[UnityEngine.Random.Range(0, closeTargetSquares.Count)];
			} else if (openTargetSquares.Count > 0) {
				// もしオープン床がない場合、クローズ床からランダムで出現
				return openTargetSquares[UnityEngine.Random.Range(0, openTargetSquares.Count)];
			}
			return null;
		}
	}
}
