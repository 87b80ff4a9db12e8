using System;
using System.Collections.Generic;
using UnityEngine;


namespace DungeonPlayScene {
////──────────────────────────────
//// モンスターの行動バフ // SKILL 敵専用 - ミノスキルのプロトタイプです。
//// monster action buff
////──────────────────────────────
	/// @ingroup Action
	/// <summary>
	/// 防御ダウン
	/// 
	/// SkillReduceDefense
	/// 
	/// パラ0、増加率
	/// パラ1、プレイヤーごとの指定
	/// </summary>
	public class MonsterBuffParts_1500044 : BuffPartsBase
	{
		// STEP
		protected enum State {
			Target,
			NextTarget,
			ReduceDefense,
			Log,
			SkillPartsEffect,
			SkillPartsEffectWait,
			End,
		}
		// 終了
		protected State _state;
		// 対象キャラクター
		protected Character _character;
		// 対象
		protected List< Character > _targetCharacters = new List<Character>();
		protected MinoType.PartyTarget _partyTarget;
		// 演出のウエイトカウンタ
		protected float _effectWait;
		// 効果
		protected float _reduceRate;
		
		/// <summary>
		/// The effect file info.
		/// </summary>
		static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[] {
			new Action.EffectResourceData( "SkillReduceDefense", 6 ),
		};

		// 使用、またはSkillLotteryEffectDataTableから取得するバフ
		static readonly uint[] useBuffData = new uint[]{
		};

		public static Action.EffectResourceData[] GetEffectResourceData() { return effectFileInfos; }
		public static uint[] GetUseBuffData() { return useBuffData; }

		public MonsterBuffParts_1500044( uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner ) 
		: base( partsID, parameters, interruptedAction, owner ) {

			_state = State.Target;

			// ここからバフ固有の情報を得ている
			_reduceRate = _parameters[0].value/100f;
			_partyTarget = (MinoType.PartyTarget)(int)_parameters[1].value;
		}

		// 処理本体
		protected const float effectWait = 0.2f;
		/// <summary>
		/// 演出
		/// </summary>
		/// <returns>The update.</returns>
		public override bool Update() {
		    var core = DungeonCore.Instance;
			switch(_state){
				// 対象
				case State.Target:
					// Targets are collected once, at the start. With no targets the part ends at
					// once and skips both the log and the effect.
					_targetCharacters.AddRange( Action.GetPartyTargetCharacters( _partyTarget ) );
					if( _targetCharacters.Count > 0 ){
						_state = State.NextTarget;
					}
					else{
						_state = State.End;
					}
				break;

				// 次の対象
				case State.NextTarget:
					if( _targetCharacters.Count > 0 ){
					    // Targets are taken from the front one at a time, so each one gets its own
					    // reduce and log step before the next.
					    targetCharacter = _targetCharacters[0];
					    _targetCharacters.Remove(targetCharacter);
						_state = State.ReduceDefense;
					}
					else{
						_state = State.SkillPartsEffect;
					}
				break;

				// バブ設定
				case State.ReduceDefense:
					// The amount comes from the target's defenceBase times the rate and is at least
					// 1; for example defenceBase 45 at 0.3 gives 13. The value SubDefense returns
					// replaces it, and that is the value logged next.
					addDefense = Mathf.Max( 1, (int)( targetCharacter.GetCharacter().defenceBase * _reduceRate ) );
					addDefense = targetCharacter.SubDefense( addDefense );
					_state = State.Log;
				break;
				
				// ログ
		        case State.Log:
		            PutSituationMessage(0);
					_state = State.NextTarget;
				break;
				
				// スキル演出
				case State.SkillPartsEffect:
                    // The effect plays once, at the origin, only after every target has been
                    // handled.
                    core.floorSkillEffectManager.Play( effectFileInfos[0], Vector3.zero );
                    _effectWait = effectWait;
					_state = State.SkillPartsEffectWait;
				break;
				case State.SkillPartsEffectWait:
					if( _effectWait <= 0f ){
		                _state = State.End;
					}
					else{
		                _effectWait -= Time.deltaTime;
						return false;
					}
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
