/*
 * Places one panel on a given square and hides everything that sat on it, advancing one state per
 * Update call. After the panel is located, any stairs, return circle, indication, monster, item,
 * ingredient, equipment, cookware and gold on that square are made invisible. The monster is also
 * set resting. The timing states before and after only pass control on, and every pass returns
 * true.
 */
using UnityEngine;
using System;

namespace DungeonPlayScene
{
	/// <summary>
	/// パネル設置行動
	/// </summary>
	public class LocatePanel : UtilityActionBase {
	
		/// <summary>マス目設置行動の状態</summary>
		protected enum State
		{
			/// <summary>開始前のタイミング</summary>
			TimingLocatePanelBefore,
			/// <summary>マス目設置</summary>
			LocatePanel,
			/// <summary>床オブジェクトを非表示にする</summary>
			InvisibleFloorObject,
			/// <summary>設置後のタイミング</summary>
			TimingLocatePanelAfter,
			/// <summary>終了</summary>
			End,
		}

		/// <summary>マス目設置行動の状態</summary>
		protected State    _state;

		/// <summary>マス目座標(列)</summary>
		protected int      _panelCol;
		
		/// <summary>マス目座標(行)</summary>
		protected int      _panelRow;
		
		

		


		

		/// <summary>初期設定を行う。</summary>
		public LocatePanel(Action action, int col, int row) : base(action)
		{
			// col and row are kept as given; the managers below are indexed with them directly.
			_state = State.TimingLocatePanelBefore;
			_panelCol = col;
			_panelRow = row;
		}

		/// <summary>初期化</summary>
		private void Initialise()
		{
		}

		/// <summary>更新処理</summary> 
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;
			
			switch(_state){
			case State.TimingLocatePanelBefore :	///< 設置前タイミング
				_state = State.LocatePanel;
				break;
			
			case State.LocatePanel :				///< マス目設置
				
				Panel panel = core.panelManager.Locate(_panelCol, _panelRow);
				panel.SetBeginning(false);
				
				_state = State.InvisibleFloorObject;
				break;
			
			case State.InvisibleFloorObject :		///< 床オブジェクトを非表示にする
			
				
				//==============================================================
				// 行く手を阻んでいた床要素を非表示にする
				//==============================================================
				
				Stairs   stairs         = core.stairsManager[_panelCol, _panelRow];
				// Stairs and return circles also lose their here-mark, and the return circle its
				// effect, besides being hidden.
				if(stairs != null){
					stairs.SetVisible(false);
					stairs.SetHereMarkVisible(false);
				}

				ReturnCircle   returnCircle = core.returnCircleManager[_panelCol, _panelRow];
				if(returnCircle != null){
					returnCircle.SetVisible(false);
					returnCircle.SetEffectActive(false);
					returnCircle.SetHereMarkVisible(false);
				}
				
				Indication        indication  = core.indicationManager[_panelCol, _panelRow];
				if(indication != null){
					indication.SetVisible(false);
				}
				
				// The monster is not removed or moved, only hidden and set resting. Each lookup
				// here is stored in the inherited target field, so after this pass those fields
				// hold what lay under the panel, or null.
				targetMonster    = core.monsterManager[_panelCol, _panelRow];
				if(targetMonster != null){
					targetMonster.SetVisible(false);
					targetMonster.SetResting(true);
				}

				targetItem       = core.itemManager[_panelCol, _panelRow];
				if(targetItem != null){
					targetItem.SetVisible(false);
				}

				targetIngredient = core.ingredientManager[_panelCol, _panelRow];
				if(targetIngredient != null){
					targetIngredient.SetVisible(false);
				}

				targetEquipment  = core.equipmentManager[_panelCol, _panelRow];
				if(targetEquipment != null){
					targetEquipment.SetVisible(false);
				}

				targetCookware   = core.cookwareManager[_panelCol, _panelRow];
				if(targetCookware != null){
					targetCookware.SetVisible(false);
				}

				targetGold       = core.goldManager[_panelCol, _panelRow];
				if(targetGold != null){
					targetGold.SetVisible(false);
				}
				
				_state = State.TimingLocatePanelAfter;
				break;
			
			case State.TimingLocatePanelAfter :		///< 設置後タイミング
				// Counting the before and after timing states, placing one panel takes four Update
				// calls to reach End.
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
		
	}
}
