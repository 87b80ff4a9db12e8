/*
 * Opens one dungeon panel as a staged action, where each Update call performs one step. The steps
 * run from a before-open interrupt, through the heal and the panel's removal, to revealing what
 * lay beneath it, and end with after-open and monster-appearance interrupts. The heal, combo,
 * skill charge, sound and open effect happen only when the player opened the panel; the removal
 * and the reveals happen in every case. A revealed monster or gold queues further actions with
 * ActionManager instead of being handled here. Update always returns true, and IsEnd reports
 * completion once the End state is reached.
 */
using UnityEngine;
using System.Collections.Generic;
using Evlalin;
using Game;

namespace DungeonPlayScene
{
	public class RemovePanel : UtilityActionBase
	{
		protected enum State
		{
			TimingPanelOpenBefore,
			TimingHealBefore,
			RecoverHP,				// HP を回復
			TimingHealAfter,
			RemovePanel,			// パネルを取り除く。
			AppearStairs,			// 階段を出現
			AppearMonster,			// 視界に敵が出現
			AppearOther,			// 視界にアイテム、食材、鍋が出現
			TimingPanelOpenAfter,
			TimingAppearMonsterSkill,
			End						// 終了
		}
		
		protected State _state;
		/// <summary>
		/// Grid position copied at construction. Every lookup after the panel has been removed from
		/// the panel manager uses these fields instead of the panel.
		/// </summary>
		protected int _panelCol;
		protected int _panelRow;
		protected bool _firstPanel;
		/// <summary>
		/// True when the player opened the panel; this turns on the heal interrupts, the heal
		/// itself and the combo and skill charge step.
		/// </summary>
		protected bool _playersOpen;

		/// <summary>
		/// アクションを生成
		/// </summary>
		/// <param name="panel">開くパネル</param>
		public RemovePanel(Action action, Panel panel, bool firstPanel = false, bool playersOpen = false)
		: base(action)
		{
			this._state = State.TimingPanelOpenBefore;
			this._panelCol = panel.col;
			this._panelRow = panel.row;
			this._firstPanel = firstPanel;
			this._playersOpen = playersOpen;
			this.targetPanel = panel;
		}
		
		/// <summary>
		/// このクラスの初期化
		/// </summary>
		private void Initialise()
		{
			
		}
		
		/// <summary>
		/// アクションの更新
		/// </summary>
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;
			
			switch (this._state) {
			case State.TimingPanelOpenBefore:
				InterruptManager.Interrupt(this.GetInterruptSource(), MinoType.InterruptTiming.PanelOpenBefore, this);
				this._state = State.TimingHealBefore;
				break;
				
			case State.TimingHealBefore:
				if (this._playersOpen) {
					InterruptManager.Interrupt(MinoType.InterruptSource.CharaSkill, MinoType.InterruptTiming.HealBefore, this);
				}
				this._state = State.RecoverHP;
				break;
				
			case State.RecoverHP:
				if (this._playersOpen) {
					// The heal is max HP times openPanelHPRecoverPercent, truncated and never
					// below 1. For example, a product of 0.5 truncates to 0 and is raised to 1.
					healPoint = (int)(core.player.GetMaxHP() * core.parameter.openPanelHPRecoverPercent);
					if (healPoint < 1) {
						healPoint = 1;
					}
					core.player.Heal(healPoint);
				}
				this._state = State.TimingHealAfter;
				break;
				
			case State.TimingHealAfter:
				if (this._playersOpen) {
					InterruptManager.Interrupt(MinoType.InterruptSource.CharaSkill, MinoType.InterruptTiming.HealAfter, this);
				}
				this._state = State.RemovePanel;
				break;
				
			case State.RemovePanel:
				if (this._playersOpen) {
					core.combo.AddComboRank(1);
					foreach (Character chara in core.characters) {
						// Each character gets openPanelChargeSkillNum charges if the panel answers
						// true to IsBeginning, and one charge otherwise.
						if (targetPanel.IsBeginning()) {
							chara.AddSkillCharge(core.parameter.openPanelChargeSkillNum);
						} else {
							chara.AddSkillCharge(1);
						}
					}
					core.combo.PlayComboSE();
					core.effectManager.Play(EffectManager.EffectType.PanelOpen, targetPanel.transform.position);
				}
				// The panel is removed whether or not the player opened it.
				core.panelManager.Remove(this.targetPanel);				
				this._state = State.AppearStairs;
				break;
				
			case State.AppearStairs:
				Stairs stair = core.stairsManager[this._panelCol, this._panelRow];
				if (stair != null && !stair.IsAppeared()) {
					stair.SetVisible(true);
				}
				ReturnCircle returnCircle = core.returnCircleManager[this._panelCol, this._panelRow];
				if (returnCircle != null && !returnCircle.IsAppeared()) {
					returnCircle.SetVisible(true);
					// The return circle's effect is switched on only when no monster stands on its
					// square.
					if (core.monsterManager[this._panelCol, this._panelRow] == null) {
						returnCircle.SetEffectActive(true);
					}
				}
				Indication indication = core.indicationManager[this._panelCol, this._panelRow];
				Monster indicationMonster = core.monsterManager[this._panelCol, this._panelRow];
				if (indication != null && !indication.IsAppeared()) {
					// An indication is shown only if the square has no monster or that monster
					// allows its indication to be shown.
					if (indicationMonster == null || indicationMonster.IsIndicationShow()) {
						indication.SetVisible(true);
					}
				}
				this._state = State.AppearMonster;
				break;
				
			case State.AppearMonster:
				this.targetMonster = core.monsterManager[this._panelCol, this._panelRow];
				if (this.targetMonster != null) {
					// Revealing the monster is handed to a queued AppearMonster action with this
					// action as its parent.
					ActionManager.Add(new AppearMonster(this, this.targetMonster, false));
				}
				this._state = State.AppearOther;
				break;
				
			case State.AppearOther:
				ActionManager.ActionSet actionSetOther = new ActionManager.ActionSet(ActionType.Normal);
				Item item = core.itemManager[this._panelCol, this._panelRow];
				if (item != null && !item.IsAppeared()) {
					item.SetVisible(true);
					SoundManager.PlaySE("SE_DUNGEON_PLAYER_DISCOVERY_ITEM");
				}
				Ingredient ingredient = core.ingredientManager[this._panelCol, this._panelRow];
				if (ingredient != null && !ingredient.IsAppeared()) {
					ingredient.SetVisible(true);
					SoundManager.PlaySE("SE_DUNGEON_PLAYER_DISCOVERY_FOOD");
				}
				Equipment equipment = core.equipmentManager[this._panelCol, this._panelRow];
				if (equipment != null && !equipment.IsAppeared()) {
					equipment.SetVisible(true);
					SoundManager.PlaySE("SE_DUNGEON_PLAYER_DISCOVERY_EQUIPMENT");
				}
				Cookware cookware = core.cookwareManager[this._panelCol, this._panelRow];
				if (cookware != null && !cookware.IsAppeared()) {
					cookware.SetVisible(true);
					SoundManager.PlaySE("SE_DUNGEON_PLAYER_DISCOVERY_EQUIPMENT");
				}
				Gold gold = core.goldManager[this._panelCol, this._panelRow];
				if (gold != null && !gold.IsAppeared()) {
					gold.SetVisible(true);
					SoundManager.PlaySE("SE_DUNGEON_PLAYER_DISCOVERY_GOLD");
					// Only gold queues a follow-up action. The set is added only when it is not
					// empty, so a square with no newly shown gold queues nothing.
					actionSetOther.Add(new GetGold(gold));
				}
				if (actionSetOther._actionList.Count > 0) {
					ActionManager.Add(actionSetOther);
				}
				this._state = State.TimingPanelOpenAfter;
				break;
				
			case State.TimingPanelOpenAfter:
				InterruptManager.Interrupt(this.GetInterruptSource(), MinoType.InterruptTiming.PanelOpenAfter, this);
				this._state = State.TimingAppearMonsterSkill;
				break;
				
			case State.TimingAppearMonsterSkill:
				// The monster is looked up and checked again, so the appearance-skill interrupt
				// fires only if a living monster is on the square at this point.
				this.targetMonster = core.monsterManager[this._panelCol, this._panelRow];
				if (this.targetMonster != null && this.targetMonster.IsAlive()) {
					InterruptManager.Interrupt(this.GetInterruptSource(), MinoType.InterruptTiming.AppearMonsterSkill, this);
				}
				this._state = State.End;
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
		/// 最初に開けたパネルかどうかを返す
		/// </summary>
		public bool IsFirstPanel()
		{
			// Returns the firstPanel flag exactly as given to the constructor, which is false by
			// default.
			return this._firstPanel;
		}
	}
}
