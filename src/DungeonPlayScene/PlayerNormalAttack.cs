/*
 * Runs the player's normal attack on one monster as a state machine stepped by Update. It sets the
 * damage from the player's attack and calls the interrupt manager at the hit-check and damage
 * timings. It rolls hit and critical and plays attack and hit effects with sounds. It then queues
 * a DamageMonster action and writes a log message. Effects and the damage limit vary with two
 * player buffs found at construction, and passes that wait on effects return false.
 */
using System;
using Evlalin;
using UnityEngine;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
	/// <summary>
	/// プレイヤーの通常攻撃
	/// </summary>
	public class PlayerNormalAttack : UtilityActionBase
	{
		/// <summary>行動の状態</summary>
		protected enum State
		{
			/// <summary>ターゲットの洗い出し</summary>
			Target,
			/// <summary>命中判定前タイミング</summary>
			TimingHitCheckBefore,
			/// <summary>命中判定</summary>
			HitCheck,
			/// <summary>命中判定後タイミング</summary>
			TimingHitCheckAfter,
			/// <summary>攻撃演出</summary>
			AttackEffect,
			/// <summary>被弾演出</summary>
			HitEffect,
			/// <summary>ダメージ演出</summary>
			DamageEffect,
			/// <summary>ダメージ前タイミング</summary>
			TimingDamageBefore,
			/// <summary>ダメージ</summary>
			Damage,
			/// <summary>ログ</summary>
			Log,
			/// <summary>ダメージ後タイミング</summary>
			TimingDamageAfter,
			/// <summary>対象モンスター死亡判定</summary>
			MonsterDieJudge,
			/// <summary>対象モンスター生存タイミング</summary>
			TimingMonsterAlive,
			/// <summary>終了</summary>
			End,
		}

		/// <summary>行動の状態</summary>
		protected State _state;

		/// <summary>ダメージが通らず、被ダメージ行動からキャンセルの場合はtrue</summary>
		protected bool _miss;

		/// <summary>クリティカル</summary>
		protected bool _criticalHit;

		/// <summary>演出行動の演出時間</summary> 
		protected float _effectWait;

		/// <summary>被弾演出時間</summary> 
		protected const float effectWaitHit = 0.03f;

		/// <summary>ダメージ演出時間</summary> 
		protected const float effectWaitDamage = 0.06f;

		/// <summary>ドラゴナイズされた状態</summary>
		protected bool _dragonization;

		/// <summary>ナイトメアされた状態</summary>
		protected bool _nightmare;

		/// <summary>初期設定を行う。</summary>
		public PlayerNormalAttack(Action action, Monster monster) : base (action)
		{
			DungeonCore core = DungeonCore.Instance;
			_state = State.Target;

			// _dragonization is true when the player holds a buff with buffID 600014, and
			// _nightmare for 600017. Both are read only here, so buff changes during the attack do
			// not alter its effects or limit.
			_dragonization = (core.player.buffList.Find(buff => buff.buffID == 600014u) != null);
			_nightmare = (core.player.buffList.Find(buff => buff.buffID == 600017u) != null);

			targetMonster = monster;
		}

		/// <summary>更新処理</summary> 
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;

			switch( _state )
			{
			case State.Target :		///< 対象の洗い出し
				
				// A dead target ends the action at once, with no interrupt, effect, damage or log.
				if( targetMonster.IsAlive() )
				{
					_state = State.TimingHitCheckBefore;
				}else{
					// 対象が死亡中の場合は行動を終了する
					_state = State.End;
				}
				break;
			
			case State.TimingHitCheckBefore :	///< 命中判定前のタイミング
				
				// The damage is set before the interrupt call, so handlers given this action see
				// the player's attack with element None against the target.
				damage.SetDamage( DungeonCore.Instance.player.GetAttack(), MinoType.ElementType.None, targetMonster );
				InterruptManager.Interrupt(MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.HitCheckBefore, this);
				
				_state = State.HitCheck;
				break;
			
			case State.HitCheck :		///< 命中判定
				
				// In the tutorial both rolls are skipped, so the attack always hits and never
				// crits. Otherwise a miss needs the target's CanAvoid to be true and IsHit to fail
				// against attackHitRate and the target's avoidance, and the critical roll is made
				// only on a hit.
				bool forTutorial = core.IsTutorial();		// チュートリアル中は無条件で攻撃を当てる。
				//攻撃命中判定
				if(!forTutorial && targetMonster.CanAvoid() && (!damage.IsHit(core.parameter.attackHitRate, targetMonster.GetAvoidance())))
				{
					// 被ダメージ行動は行わない
					_miss = true;
					
				}
				else
				{
					// クリティカル命中判定
					if(!forTutorial && damage.IsCritical(core.parameter.attackCriticalRate))
					{
						_criticalHit = true;
						
					} 
					
				}
				
				_state = State.TimingHitCheckAfter;
				break;
			
			case State.TimingHitCheckAfter :		///< 命中判定後のタイミング
				InterruptManager.Interrupt(MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.HitCheckAfter, this);
				
				_state = State.AttackEffect;
				break;
			
			case State.AttackEffect :	///< 攻撃演出
				// A miss reuses the normal attack effect with the miss sound. When both buffs are
				// held, the attack effect takes the dragon variant, while the hit effect below
				// takes the nightmare one.
				if(_miss){	// 回避時演出

					if (_dragonization) {
						core.effectManager.Play(EffectManager.EffectType.PlayerAttackDragon, targetMonster.transform.position, 0.0f);
					} else if (_nightmare) {
						core.effectManager.Play(EffectManager.EffectType.PlayerAttackNightmare, targetMonster.transform.position, 0.0f);
					} else {
						core.effectManager.Play(EffectManager.EffectType.PlayerAttack, targetMonster.transform.position, 0.0f);
					}

					Evlalin.SoundManager.PlaySE("SE_DUNGEON_PLAYER_ATTACK_MISS");
					
				}else if(_criticalHit){		// クリティカル時演出

					if (_dragonization) {
						core.effectManager.Play(EffectManager.EffectType.PlayerCriticalAttackDragon, targetMonster.transform.position, 0.0f);
					} else if (_nightmare) {
						core.effectManager.Play(EffectManager.EffectType.PlayerCriticalAttackNightmare, targetMonster.transform.position, 0.0f);
					} else {
						core.effectManager.Play(EffectManager.EffectType.PlayerCriticalAttack, targetMonster.transform.position, 0.0f);
					}
					Evlalin.SoundManager.PlaySE("SE_DUNGEON_PLAYER_ATTACK_CRITICAL");
					
				}else{						// 通常演出

					if (_dragonization) {
						core.effectManager.Play(EffectManager.EffectType.PlayerAttackDragon, targetMonster.transform.position, 0.0f);
						Evlalin.SoundManager.PlaySE("SE_DUNGEON_PLAYER_ATTACK_DRAGON");
					} else if (_nightmare) {
						core.effectManager.Play(EffectManager.EffectType.PlayerAttackNightmare, targetMonster.transform.position, 0.0f);
						Evlalin.SoundManager.PlaySE("SE_DUNGEON_PLAYER_ATTACK_COMMON");
					} else {
						core.effectManager.Play(EffectManager.EffectType.PlayerAttack, targetMonster.transform.position, 0.0f);
						Evlalin.SoundManager.PlaySE("SE_DUNGEON_PLAYER_ATTACK_COMMON");
					}
					
				}
				
				// The counter restarts at zero and counts up, and this pass returns false. The hit
				// effect fires once at least 0.03 s has passed, and the damage step starts once
				// the same counter reaches 0.06 s, about 0.03 s later.
				_effectWait = 0.0f;
				_state = State.HitEffect;
				
				return false;
			
			case State.HitEffect :		///< 被弾演出
				if(_effectWait >= effectWaitHit){
					
					if(_miss){				// 回避時演出
						targetMonster.Avoid();
						
					}else if(_criticalHit){		// クリティカル時演出

						if (_nightmare) {
							core.effectManager.Play(EffectManager.EffectType.PlayerCriticalHitNightmare, targetMonster.transform.position, 0.0f);
						} else if (_dragonization) {
							core.effectManager.Play(EffectManager.EffectType.PlayerCriticalHitDragon, targetMonster.transform.position, 0.0f);
						} else {
							core.effectManager.Play(EffectManager.EffectType.PlayerCriticalHit, targetMonster.transform.position, 0.0f);
						}
						
					}else{					// 通常演出

						if (_nightmare) {
							core.effectManager.Play(EffectManager.EffectType.PlayerHitNightmare, targetMonster.transform.position, 0.0f);
						} else if (_dragonization) {
							core.effectManager.Play(EffectManager.EffectType.PlayerHitDragon, targetMonster.transform.position, 0.0f);
						} else {
							core.effectManager.Play(EffectManager.EffectType.PlayerHit, targetMonster.transform.position, 0.0f);
						}
						
					}
					
					_state = State.DamageEffect;
					
				}else{	// 待ち時間中
					_effectWait += Time.deltaTime;
					
					return false;
				}
				break;
			
			case State.DamageEffect :	///< ダメージ演出
				if(_effectWait >= effectWaitDamage){
					
					// A miss skips the DamageBefore interrupt but still goes to Damage, where
					// DamageMonster is queued with hit set to false.
					if(_miss){
						_state = State.Damage;
						
					}else{
						_state = State.TimingDamageBefore;
						
					}

				}else{
					_effectWait += Time.deltaTime;
					
					return false;
				}
				break;
			
			case State.TimingDamageBefore :		///< ダメージ前のタイミング
				InterruptManager.Interrupt(MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.DamageBefore, this); 
				
				_state = State.Damage;
				break;
			
			case State.Damage :			///< ダメージ
				// The limit passed to DamageMonster is 9999, or 29999 under the dragonization
				// buff.
				int limit = 9999;
				if (_dragonization) {
					limit = 29999;
				}
				ActionManager.Add(new DamageMonster(this, !_miss, _criticalHit, Defines.DamageType.NormalAttack, limit));
				
				_state = State.Log;
				break;
			
			case State.Log :			///< ログ
				
				// A miss writes Txt90005. Otherwise the checks run in order: elementResist above
				// 1, below 1, a non-None attack element, then the plain message. attackElementType
				// was set to None at the hit-check timing, so the third message appears only if it
				// has changed since.
				if(_miss){
					PutSituationMessage(CommonProgramText.LogMessage.Txt90005);
				}
				else
				{
					if(damage.elementResist > 1.0f){
						PutSituationMessage(CommonProgramText.LogMessage.Txt90050);
						
					}else if(damage.elementResist < 1.0f){
						PutSituationMessage(CommonProgramText.LogMessage.Txt90051);
						
					}else if(damage.attackElementType != MinoType.ElementType.None ){
						PutSituationMessage(CommonProgramText.LogMessage.Txt90049);
						
					}else{
						PutSituationMessage(CommonProgramText.LogMessage.Txt90004);
						
					}
				}

				// A miss also skips the DamageAfter interrupt.
				if(_miss){
					
					_state = State.MonsterDieJudge;
					
				}else{
					_state = State.TimingDamageAfter;
					
				}
				break;
			
			case State.TimingDamageAfter :		///< ダメージ後のタイミング
				InterruptManager.Interrupt(MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.DamageAfter, this);
				
				_state = State.MonsterDieJudge;
				break;
			
			// MonsterDieJudge and TimingMonsterAlive only pass control on toward End.
			case State.MonsterDieJudge :		///< 対象モンスター死亡判定
				
				_state = State.TimingMonsterAlive;
				break;
			
			case State.TimingMonsterAlive :		///< 対象モンスター生存タイミング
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
