/*
 * Plays a charging effect on the owning monster, waits 0.2 seconds, writes a situation log and
 * ends; Update returns false only during the wait.
 */
using UnityEngine;
using System;

namespace DungeonPlayScene
{
	/// <summary>
	/// 敵スキルパーツ：次のターンに強力攻撃（1100003）
	/// [個別項目]
	/// ・効果演出
	/// </summary>
	public class MonsterSkillParts_1100003 : MonsterSkillParts
	{
		protected const float effectWait = 0.2f;
		
		
		protected State _state;
		protected EffectBase _skillEffect;
		protected EffectBase _damageEffect;
		protected float _effectWait;
		
		
		public MonsterSkillParts_1100003(uint partsID,float[] parameters,Monster monster) : base(partsID,parameters,monster)
		{
			// Starts at the effect step directly, with no target or alive check before it.
			_state = State.SkillPartsEffect;
		}
		
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
			new Action.EffectResourceData("SkillAccumulate",4),
		};
		
		private static readonly uint[] useBuffData = new uint[]{
		};
		
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}
		
        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            return effectFileInfos;
        }
		
		public override bool Update()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			
			switch(_state){
			case State.SkillPartsEffect : {
				_skillEffect = dungeonCore.floorSkillEffectManager.Play(
					effectFileInfos[0],
					ownerMonster.transform.position
				);
				
				_effectWait = effectWait;
				
				_state = State.SkillPartsEffectWait;
				} break;
			
			
			case State.SkillPartsEffectWait : {
				_effectWait -= Time.deltaTime;
				// The wait counts down from 0.2 by frame time and ends once it drops below zero,
				// so it lasts at least 0.2 seconds of frames.
				if(_effectWait < 0.0f){
					_state = State.Accumulate;
				}
				else{
					return false;
				}
				} break;
			
			
			// Does no work of its own: it only moves on to Log, which costs one extra Update call.
			case State.Accumulate : {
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
			SkillPartsEffect,
			SkillPartsEffectWait,
			Accumulate,
			Log,
			End,
		}
	}
}
