/*
 * Heals randomly chosen monsters a set number of times, and Update advances a state machine by one
 * step per call. Targets are taken once from the monster manager. The living ones form a draw
 * pool, and each heal removes its target, so no monster is healed twice until the pool runs out
 * and is refilled. Each heal plays an effect, waits, then fires interrupts before and after a
 * queued HealMonster action, and logs. Update returns false only while the effect wait runs and
 * true on every other step, and IsEnd reports when End is reached.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DungeonPlayScene
{
	/// <summary>
	/// 敵スキルパーツ：ランダムにモンスターを回復（1100000）
    /// [個別項目]
    /// ・回復率（パラメータ 0：１～１００％）
    /// ・回復回数（パラメータ 1 ：１～１３回）
    /// ・効果演出（パラメータ 2 ：今回は未設計）
	/// </summary>
	public class MonsterSkillParts_1100000 : MonsterSkillParts
	{
		/// <summary>
		/// Seconds between starting the heal effect and applying the heal.
		/// </summary>
		protected const float healEffectWait = 0.2f;
		
		
		protected State _state;
		protected List<Monster> _targetMonsters = new List<Monster>();
		protected List<Monster> _monsters;
		protected int _healCount;
		protected EffectBase _healEffect;
		protected EffectBase _hitEffect;
		protected EffectBase _damageEffect;
		protected float _effectWait;
		
		
		public MonsterSkillParts_1100000(uint partsID,float[] parameters,Monster monster) : base(partsID,parameters,monster)
		{
			_state = State.Target;
			
			// Parameter 0 is truncated to int and used as the heal amount handed to HealMonster;
			// parameter 1, also truncated, is the number of heals.
			healPoint = (int)(_parameters[0].value);
			_healCount = (int)(_parameters[1].value);
		}
		
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
			new Action.EffectResourceData("SkillRecoverHpRandom",5),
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
				_targetMonsters.AddRange(dungeonCore.monsterManager.GetLocatableTargetObjects(null));
				
				if(_targetMonsters.Count > 0){
					// モンスターリストを作る
					_monsters = new List<Monster>(_targetMonsters);
					// Dead monsters leave the pool; if all targets are dead, the SkillPartsEffect
					// step finds the pool empty and ends the part.
					_monsters.RemoveAll(IsDead);
					
					_state = State.SkillPartsEffect;
				}
				else{
					_state = State.End;
				}
				} break;
			
			
			case State.SkillPartsEffect : {
				if(_monsters.Count <= 0){
					_state = State.End;
					break;
				}
				targetMonster = _monsters[UnityEngine.Random.Range(0,_monsters.Count)];
				
				// 回復
				_healEffect = dungeonCore.floorSkillEffectManager.Play(effectFileInfos[0],targetMonster.transform.position);
				
				_effectWait = healEffectWait;
				
				_state = State.SkillPartsEffectWait;
				} break;
			
			
			case State.SkillPartsEffectWait : {
				_effectWait -= Time.deltaTime;
				if(_effectWait < 0.0f){
					_state = State.TimingHealBefore;
				}
				else{
					return false;
				}
				} break;
				
				
			case State.TimingHealBefore : {
				// タイミング：回復前
				InterruptManager.Interrupt(MinoType.InterruptSource.MonsterSkill,MinoType.InterruptTiming.HealBefore,this);
				
				_state = State.Heal;
				} break;
			
			
			case State.Heal : {
				// 回復
				ActionManager.Add(
					new DungeonPlayScene.HealMonster(this,healPoint)
				);
				
				_state = State.TimingHealAfter;
				} break;
			
			
			case State.TimingHealAfter : {
				// タイミング：回復後
				InterruptManager.Interrupt(MinoType.InterruptSource.MonsterSkill,MinoType.InterruptTiming.HealAfter,this);
				
				_state = State.Log;
				} break;
				
				
			case State.Log : {
				// 状況ログ
				PutSituationMessage(0);
				
				_healCount -= 1;
				
				_monsters.Remove(targetMonster);
				// Refills when heals remain but every living target was already healed in this
				// cycle. For example, with 3 heals and 2 living monsters, the first two heals go
				// to different monsters and the third is drawn from a refilled pool. If nobody is
				// alive, the count is zeroed so the part ends.
				if(_healCount > 0 && _monsters.Count <= 0){
					// モンスターリストを作る
					_monsters = new List<Monster>(_targetMonsters);
					_monsters.RemoveAll(IsDead);
				
					if(_monsters.Count <= 0){
						_healCount = 0;
					}
				}
				
				if(_healCount > 0){
					_state = State.SkillPartsEffect;
				}
				else{
					_state = State.End;
				}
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
			TimingHealBefore,
			Heal,
			TimingHealAfter,
			Log,
			End,
		}
	}
}
