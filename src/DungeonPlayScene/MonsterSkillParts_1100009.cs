/*
 * Plays a miss reaction for the player. It shows an attack effect at the player HP position and
 * plays the miss sound, then waits 0.04 seconds counted up by frame time. After the wait it calls
 * the player's Avoid and writes a situation log. Update returns false only during the wait.
 */
using UnityEngine;
using System;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
	/// <summary>
	/// 敵スキルパーツ：閃光弾で攻撃を外させる（1100009）
	/// </summary>
	public class MonsterSkillParts_1100009 : MonsterSkillParts
	{
		protected const float effectWaitDamage = 0.04f;
		
		
		protected State _state;
		protected EffectBase _attackEffect;
		protected float _effectWait;
		
		
		public MonsterSkillParts_1100009(uint partsID,float[] parameters,Monster monster) : base(partsID,parameters,monster)
		{
			_state = State.Mistake;
		}
		
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
		};
		
		private static readonly uint[] useBuffData = new uint[]{
		};
		
        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            return effectFileInfos;
        }
		
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}
		
		public override bool Update()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			
			switch(_state){
			case State.Mistake : {
				// The HP position from Defines is converted from the effect manager's local space
				// into world space.
				dungeonCore.effectManager.Play(
					EffectManager.EffectType.MonsterAttack,
					dungeonCore.effectManager.transform.TransformPoint(Defines.playerHPPosition),
					0.0f
				);
				
				// This wait counts up from zero instead of down.
				_effectWait = 0.0f;
				
				Evlalin.SoundManager.PlaySE("SE_DUNGEON_PLAYER_ATTACK_MISS",0.0f,-1);
				
				_state = State.MistakeEffectWait;
				} break;
			
			
			case State.MistakeEffectWait : {
				// The time is checked before frame time is added, so at least one call returns
				// false before Avoid runs.
				if(_effectWait >= effectWaitDamage){
					_state = State.Damage;
				}
				else{
					_effectWait += Time.deltaTime;
					
					return false;
				}
				} break;
			
			
			case State.Damage : {
				// Only Avoid is called here; no damage value is applied in this state.
				dungeonCore.player.Avoid();
				
				_state = State.Log;
				} break;
			
			case State.Log : {
				// 状況ログ
				PutSituationMessage(0);
				
				_state = State.End;
				} break;
			}
			
			return true;
		}
		
		public override bool IsEnd()
		{
			return (_state == State.End);
		}
		
		
		protected enum State
		{
			Mistake,
			MistakeEffectWait,
			Damage,
			Log,
			End,
		}
	}
}
