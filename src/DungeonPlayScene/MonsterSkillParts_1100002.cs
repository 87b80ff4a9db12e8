/*
 * Deals boosted damage from the owning monster to the player. If the owner is alive, Update plays
 * an effect, waits 0.2 seconds, and computes damage from the owner's attack against the player's
 * defense. It scales that damage by parameter 0, then fires DamageBefore and DamageAfter
 * interrupts around applying damage.lastDamage to the player, and logs. Update returns false only
 * during the wait, and IsEnd is true once End is reached.
 */
using UnityEngine;
using System;

namespace DungeonPlayScene
{
	/// <summary>
	/// 敵スキルパーツ：ダメージ増加（1100002）
    /// [個別項目]
    /// ・倍率（パラメータ 0：１～１００％）
    /// ・効果演出（パラメータ 1 ：今回は未設計）
	/// </summary>
	public class MonsterSkillParts_1100002 : MonsterSkillParts
	{
		protected const float effectWait = 0.2f;
		
		
		protected State _state;
		protected int _damageRate;
		protected EffectBase _attackEffect;
		protected EffectBase _damageEffect;
		protected float _effectWait;
		
		
		public MonsterSkillParts_1100002(uint partsID,float[] parameters,Monster monster) : base(partsID,parameters,monster)
		{
			_state = State.Target;
			
			// Parameter 0 is truncated to int, so 2.9 becomes 2 before it multiplies the damage
			// multiplier.
			_damageRate = (int)(_parameters[0].value);
		}
		
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
			new Action.EffectResourceData("SkillDamageMultiplying",4),
		};
		
        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            return effectFileInfos;
        }
		
		private static readonly uint[] useBuffData = new uint[]{
		};
		
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}
		
		public override bool Update()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			
			//-------------------
			// 敵スキル
			
			
			switch(_state){
			case State.Target : {
				// 対象の取得
				if(ownerMonster.IsAlive()){
					_state = State.SkillPartsEffect;
				}
				else{
					_state = State.End;
				}
				} break;
			
			
			case State.SkillPartsEffect : {
				// 攻撃
				_attackEffect = dungeonCore.floorSkillEffectManager.Play(effectFileInfos[0],Vector3.zero);
				
				_effectWait = effectWait;
				
				_state = State.SkillPartsEffectWait;
				} break;
			
			
			case State.SkillPartsEffectWait : {
				_effectWait -= Time.deltaTime;
				if(_effectWait < 0.0f){
					_state = State.TimingDamageBefore;
				}
				else{
					return false;
				}
				} break;
				
				
			case State.TimingDamageBefore : {
				// ダメージ
				damage.SetDamage(ownerMonster.GetAttackDamage(dungeonCore.player.GetDefense()),MinoType.ElementType.None);
				
				// The rate is applied before the DamageBefore interrupt, so interrupt handlers see
				// the already scaled damage.
				damage.damageMultiMulti *= _damageRate;
				
				// タイミング：ダメージ前
				InterruptManager.Interrupt(MinoType.InterruptSource.MonsterSkill,MinoType.InterruptTiming.DamageBefore,this);
				
				_state = State.Damage;
				} break;
			
			
			case State.Damage : {
				// ダメージ
				damage.GetDamage(false,9999);
				
				// GetDamage resolves the damage first, and then the player takes the resulting
				// lastDamage.
				dungeonCore.player.Damage(damage.lastDamage);
				
				_state = State.TimingDamageAfter;
				} break;
				
				
			case State.TimingDamageAfter : {
				// タイミング：ダメージ後
				InterruptManager.Interrupt(MinoType.InterruptSource.MonsterSkill,MinoType.InterruptTiming.DamageAfter,this);
				
				_state = State.Log;
				} break;
				
				
			case State.Log : {
				// 状況ログ
				PutSituationMessage(0);
				
				_state = State.PlayerDieJudge;
				} break;
				
				
			// プレイヤーが死んだら
			case State.PlayerDieJudge : {
				// This state and TimingPlayerAlive only pass control along, one Update call each,
				// before End.
				_state = State.TimingPlayerAlive;
				} break;
			
			
			case State.TimingPlayerAlive : {
				_state = State.End;
				} break;
			}
			
			return true;
		}
		
		public override bool IsEnd()
		{
			return (_state == State.End);
		}
		
		private static bool IsDead(Monster monster)
		{
			return !monster.IsAlive();
		}
		
		
		protected enum State
		{
			Target,
			SkillPartsEffect,
			SkillPartsEffectWait,
			TimingDamageBefore,
			Damage,
			TimingDamageAfter,
			Log,
			PlayerDieJudge,
			TimingPlayerAlive,
			End,
		}
	}
}
