/*
 * Raises the damage multiplier of the interrupted action for a monster action buff, then puts out
 * a situation message. Each Update call moves a small state machine one step: apply the
 * multiplier, wait on _effectWait, log, then End, which IsEnd reports.
 */
using System;
using UnityEngine;

namespace DungeonPlayScene {
////──────────────────────────────
//// モンスターの行動バフ // SKILL 敵専用 - 行動バフカード使用時のアクション
//// monster action buff
////──────────────────────────────
	/// @ingroup Action
	/// <summary>
	/// 攻撃力
	/// 
	/// パラ0、倍率（％）
	/// パラ1、倍率（獲得値）
	/// 
	/// ダメージ倍率計算結果に対して上記値を掛け合わせた結果が最終倍率になる
	/// パラ0 * パラ1 / 100 が補正値になる
	/// 
	/// </summary>
	public class MonsterBuffParts_1500042 : BuffPartsBase
	{
		// STEP
		protected enum State {
			SkillPartsEffect,
			SkillPartsEffectWait,
			Log,
			End,
		}
		// 終了
		protected State _state;
		// スキル再生
		protected EffectBase _skillEffect;
		// 演出のウエイトカウンタ
		protected float _effectWait;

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

		public MonsterBuffParts_1500042( uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner ) 
		: base( partsID, parameters, interruptedAction, owner ) {
			_state = State.SkillPartsEffect;
			// targetMonster is taken from the owner's host monster here, before any Update runs.
			targetMonster = owner.hostMonster;
		}

		// 処理本体
		protected const float effectWait = 0.2f;
		/// <summary>
		/// 演出
		/// </summary>
		/// <returns>The update.</returns>
		public override bool Update() {
			switch(_state){
				case State.SkillPartsEffect:
					// The factor is 1 plus parameter 0 times parameter 1 over 100, multiplied into
					// whatever damageMultiMulti already holds; parameters 20 and 3 give 1.6. It is
					// applied once, because the state moves on right after.
					_interruptedAction.damage.damageMultiMulti *= 1f + _parameters[0].value * _parameters[1].value / 100f ;
					_state = State.SkillPartsEffectWait;
				break;
				
				case State.SkillPartsEffectWait:
					if( _effectWait <= 0f ){
		                _state = State.Log;
					}
					else{
		                _effectWait -= Time.deltaTime;
						// Only this branch returns false, while time is left on the counter; every
						// other call returns true.
						return false;
					}
				break;
				
		        case State.Log:
		            PutSituationMessage(0);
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
