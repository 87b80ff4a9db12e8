/*
 * Heals monsters chosen by a target rule from parameter 2, each by a percentage of its maximum HP,
 * for the number of rounds in parameter 1. After a short start delay, each round fetches the
 * target list and heals every target once in random order. Each heal plays an effect, waits, and
 * fires interrupts around a queued HealMonster action before logging. When a round's list is
 * empty, the round counter drops and the next round fetches targets again. Update returns false
 * only while a wait runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DungeonPlayScene
{
	/// <summary>
	/// 敵スキルパーツ：モンスターの回復（1100005）
    /// [個別項目]
    /// ・回復率（パラメータ0：最大HPの1～100％）
    /// ・回復回数（パラメータ1：1～3回）
    /// ・対象（パラメータ 2：モンスターリンク参照）
	/// </summary>
	public class MonsterSkillParts_1100005 : MonsterSkillParts
	{
		/// <summary>
		/// Delay before the first round begins.
		/// </summary>
		protected const float startWait = 0.16f;
		protected const float healEffectWait = 0.2f;
		
		
		protected State _state;
		protected List<Monster> _targetMonsters = new List<Monster>();
		protected int _healCount;
		protected int _healPercentage;
		protected EffectBase _healEffect;
		protected float _effectWait;
		
		
		public MonsterSkillParts_1100005(uint partsID,float[] parameters,Monster monster) : base(partsID,parameters,monster)
		{
			_state = State.Wait;
			_effectWait = startWait;
			
			_healPercentage = (int)(_parameters[0].value);
			_healCount = (int)(_parameters[1].value);
		}
		
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
			new Action.EffectResourceData("SkillRecoverHpRandom",5),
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
			
			//-------------------
			// 敵スキル
			
			
			switch(_state){
			case State.Wait : {
				// Counts startWait down by frame time and moves on only once it reaches zero or
				// below.
				if(_effectWait <= 0.0f){
					_state = State.Target;
				}
				else{
					_effectWait -= Time.deltaTime;
					
					return false;
				}
				} break;
			
			
			case State.Target : {
				// A round count of zero or less from parameter 1 ends the skill without healing
				// anyone.
				if(_healCount > 0){
					// 対象の取得
					_targetMonsters.AddRange(GetMonsterTargets((MinoType.MonsterTarget)(int)_parameters[2].value,null));
					
					_state = State.NextTarget;
				}
				else{
					_state = State.End;
				}
				} break;
				
				
			case State.NextTarget : {
				if(_targetMonsters.Count > 0){
					targetMonster = _targetMonsters[UnityEngine.Random.Range(0,_targetMonsters.Count)];
					
					// モンスターリストから削除する
					_targetMonsters.Remove(targetMonster);
					
					_state = State.SkillPartsEffect;
				}
				else{
					// A round ends when its list is exhausted, including rounds that found no
					// targets, so the loop finishes after parameter 1 rounds.
					_healCount -= 1;
					
					_state = State.Target;
				}
				} break;
			
			
			case State.SkillPartsEffect : {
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
				// Takes a percentage of the target's maximum HP, so maxHP 250 at 10 gives 25. A
				// result under 1, such as maxHP 5 at 10, is raised to 1 so every heal restores
				// something.
				healPoint = (targetMonster.maxHP * _healPercentage) / 100;
				if(healPoint < 1){
					healPoint = 1;
				}
				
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
				
				// Returns to NextTarget to heal the next target of this round.
				_state = State.NextTarget;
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
			Wait,
			Target,
			NextTarget,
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
