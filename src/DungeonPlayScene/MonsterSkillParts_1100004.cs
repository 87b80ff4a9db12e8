/*
 * Summons reinforcement monsters by queuing one SummonMonster action built from the part's
 * parameters, then ends on the next Update call.
 */
using UnityEngine;
using System;

namespace DungeonPlayScene
{
	/// <summary>
	/// 敵スキルパーツ：モンスターの増援（1100004）
	/// [個別項目]
	/// ・増援するモンスターID
	/// ・レベル増減
	/// ・出現数
	/// ・行動ターン
	/// </summary>
	public class MonsterSkillParts_1100004 : MonsterSkillParts
	{
		protected State _state;
		
		
		public MonsterSkillParts_1100004(uint partsID,float[] parameters,Monster monster) : base(partsID,parameters,monster)
		{
			_state = State.Summon;
		}
		
		
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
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
			switch(_state){
			// Parameter 0 is the monster ID. Parameter 1 is a level offset added to the owner's
			// level before truncation, so level 10 with offset -2.5 gives 7. Parameters 2 and 3
			// are passed as ints further down, and the remaining arguments are fixed.
			case State.Summon : {
				// 増援
				ActionManager.Add(
					new DungeonPlayScene.SummonMonster(
						this,
						(uint)(_parameters[0].value),
						(int)(ownerMonster.level + _parameters[1].value),
						false,
						100,
						Game.Defines.InvalidID,
						0.0f,
						Game.Defines.InvalidID,
						0.0f,
						(int)(_parameters[2].value),
						(int)(_parameters[3].value),
						true,
						0,
						1
					)
				);
				
				_state = State.SummonWait;
				} break;
			
			
			// 増援時演出
			case State.SummonWait : {
				// Passes to End without waiting for the summon action.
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
			Summon,
			SummonWait,
			End,
		}
	}
}
