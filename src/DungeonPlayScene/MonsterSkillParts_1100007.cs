/*
 * Adds skill charge to party characters selected by a target rule from parameter 1. It gathers the
 * targets once, plays an effect on each, and waits 0.2 seconds. Then it calls ReduceSkillCharge on
 * each character with the amount from parameter 0 and logs once per character. No targets ends the
 * part at once, and Update returns false only during the wait.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DungeonPlayScene
{
	/// <summary>
	/// 敵スキルパーツ：スキルのチャージタイムを増やす（1100007）
	/// [個別項目]
    /// ・増加率（パラメータ 0：上昇値）
    /// ・対象（パラメータ 1：モンスターリンク参照）
	/// </summary>
	public class MonsterSkillParts_1100007 : MonsterSkillParts
	{
		protected const float effectWait = 0.2f;
		
		
		protected State _state;
		protected List<Character> _targetCharacters = new List<Character>();
		protected Character _character;
		protected MinoType.PartyTarget _partyTarget;
		protected float _effectWait;
		
		
		public MonsterSkillParts_1100007(uint partsID,float[] parameters,Monster monster) : base(partsID,parameters,monster)
		{
			_state = State.Target;
			
			// Parameter 0 is truncated to int for the charge amount, and parameter 1 is truncated
			// before being cast to the party target rule, so 1.8 becomes 1.
			addSkillCharge = (int)(_parameters[0].value);
			_partyTarget = (MinoType.PartyTarget)(int)(_parameters[1].value);
		}
		
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
			new Action.EffectResourceData("SkillReduceCharge",6),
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
			
			
			switch(_state){
			case State.Target : {
				// 対象の取得
				_targetCharacters.AddRange(Action.GetPartyTargetCharacters(_partyTarget,null,null,true));
				
				// An empty target list skips all effects and charge changes.
				if(_targetCharacters.Count > 0){
					_state = State.SkillPartsEffect;
				}
				else{
					_state = State.End;
				}
				} break;
			
			
			case State.SkillPartsEffect : {
				// スキルチャージ短縮
				foreach(Character character in _targetCharacters){
					// The effects for all characters start on the same step and share a single
					// wait.
					dungeonCore.floorSkillEffectManager.Play(
						effectFileInfos[0],
						character.transform.position
					);
				}
				
				_effectWait = effectWait;
				
				_state = State.SkillPartsEffectWait;
				} break;
			
			
			case State.SkillPartsEffectWait : {
				_effectWait -= Time.deltaTime;
				if(_effectWait < 0.0f){
					// スキルチャージを増やす
					_state = State.ReduceCharge;
				}
				else{
					return false;
				}
				} break;
			
			
			case State.ReduceCharge : {
				foreach(Character character in _targetCharacters){
					// The shared target field is updated before each change and log, so each pass
					// of the loop acts on its own character.
					targetCharacter = character;
					
					targetCharacter.ReduceSkillCharge(addSkillCharge);
					
					// 状況ログ
					PutSituationMessage(0);
				}
				
				_state = State.Log;
				} break;
				
				
			case State.Log : {
				// Only passes to End, since logging already happened per character.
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
			Target,
			SkillPartsEffect,
			SkillPartsEffectWait,
			ReduceCharge,
			Log,
			End,
		}
	}
}
