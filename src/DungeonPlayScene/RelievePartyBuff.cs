/*
 * Removes up to a set total amount from the player's party buffs that share one buff ID. It is a
 * state machine that moves one step on each Update call. The Target step picks matching buffs
 * newest first until their summed parameters cover the amount. Effects then play over each chosen
 * buff's icon, a timed wait runs, and the amount is taken from the same buffs in the same order,
 * deleting any that reach zero. When no buff matches, success is cleared and the action ends at
 * once; Update returns false only while the wait counts down.
 */
using System;
using System.Collections.Generic;
using Evlalin;
using Game;
using UnityEngine;

namespace DungeonPlayScene
{
	public class RelievePartyBuff : UtilityActionBase
	{
		protected enum State
		{
			Target,
			SkillPartsEffect,
			SkillPartsEffectWait,
			RelieveBuff,
			Log,
			End
		}

		protected State _state;
		protected uint _partyBuffID;
		protected EffectBase _skillEffect;
		protected Action.EffectResourceData _effectFileInfo;
		protected float _effectWaitMax;
		protected bool _charaEffect;
		protected float _effectWait;
		/// <summary>
		/// Buffs chosen in the Target step, newest first; the effect and relieve steps walk this
		/// same list, so they touch the same buffs in the same order.
		/// </summary>
		protected List<BuffBase> _targetBuffs = new List<BuffBase>();
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public RelievePartyBuff(Action action, uint partyBuffID, int relieveParameter, Action.EffectResourceData effectFileInfo, float effectWait, bool charaEffect)
		: base(action)
		{
			this._state = State.Target;
			this._partyBuffID = partyBuffID;
			this._effectFileInfo = effectFileInfo;
			this._effectWaitMax = effectWait;
			this._charaEffect = charaEffect;
			this.relieveBuffParamater = relieveParameter;
		}

		/// <summary>
		/// アクションの更新
		/// </summary>
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;
			
			switch (this._state) {
			case State.Target:
				List<BuffBase> buffList = core.player.buffList;
				int parameter = this.relieveBuffParamater;
				// Walks from the end of the list. For example, an amount of 5 with matching buffs
				// of 3 and 4 picks both, since the budget is still 2 after the first.
				for (int index = buffList.Count - 1; index >= 0; --index) {
					BuffBase buff = buffList[index];
					if (buff.buffID == this._partyBuffID) {
						this._targetBuffs.Add(buff);
						parameter -= (int)buff.parameter;
						if (parameter <= 0) {
							break;
						}
					}
				}
				if (this._targetBuffs.Count > 0) {
					core.statusView.buffViewer.Refresh(this._targetBuffs[0]);
					this._state = State.SkillPartsEffect;
				} else {
					this.success = false;
					this._state = State.End;
				}
				break;
				
			case State.SkillPartsEffect:
				foreach (BuffBase buff in this._targetBuffs) {
					this.targetBuff = buff;
					BuffIcon buffIcon = core.statusView.buffViewer.GetBuffIcon(this.targetBuff);
					if (buffIcon != null) {
						if (this._charaEffect) {
							this._skillEffect = core.charaSkillEffectManager.Play(this._effectFileInfo, buffIcon.transform.position);
						} else {
							this._skillEffect = core.floorSkillEffectManager.Play(this._effectFileInfo, buffIcon.transform.position);
						}
						// If no chosen buff has an icon, _effectWait keeps its earlier value,
						// which starts at zero, so the wait step passes straight through on its
						// next call.
						this._effectWait = _effectWaitMax;
					}
				}
				this._state = State.SkillPartsEffectWait;
				break;
				
			case State.SkillPartsEffectWait:
				if (this._effectWait <= 0f) {
					this._state = State.RelieveBuff;
				} else {
					this._effectWait -= Time.deltaTime;
					return false;
				}
				break;
				
			case State.RelieveBuff:
				int parameter2 = this.relieveBuffParamater;
				foreach (BuffBase buff in this._targetBuffs) {
					this.targetBuff = buff;
					// relieveBuffParamater is rewritten for each buff to the share taken from that
					// buff, so after the loop it holds the last buff's share rather than the
					// original amount.
					this.relieveBuffParamater = parameter2;
					// Each buff gives at most its own parameter. With 5 to relieve and buffs of 3
					// then 4, the first loses 3 and is deleted, and the second loses 2 and keeps
					// 2.
					if (this.relieveBuffParamater > this.targetBuff.parameter) {
						this.relieveBuffParamater = (int)this.targetBuff.parameter;
					}
					this.PutSituationMessage(0);
					this.targetBuff.parameter -= this.relieveBuffParamater;
					if (this.targetBuff.parameter <= 0f) {
						this.targetBuff.Delete(true);
					}
					
					parameter2 -= this.relieveBuffParamater;
					if (parameter2 <= 0) {
						break;
					}
				}
				this._state = State.Log;
				break;
				
			case State.Log:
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
	}
}
