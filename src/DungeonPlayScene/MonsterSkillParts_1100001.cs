/*
 * Inflicts a debuff on the party: the first step queues an AddPartyDebuff action with buff 700001,
 * parameter 0's value and the sleep effect, and the next step ends the part.
 */
using UnityEngine;
using System;

namespace DungeonPlayScene
{
	/// <summary>
	/// 敵スキルパーツ：予測眠り（1100001）
	/// [個別項目]
	/// ・継続ターン数
	/// ・効果演出
	/// </summary>
	public class MonsterSkillParts_1100001 : MonsterSkillParts
	{
		protected State _state;
		
		
		public MonsterSkillParts_1100001(uint partsID,float[] parameters,Monster owner) : base(partsID,parameters,owner)
		{
			_state = State.AddBuff;
		}
		
		
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
			new Action.EffectResourceData("SkillTakeSleep",1),
		};
		
		/// <summary>
		/// Lists the same buff ID that the AddBuff step applies, so GetUseBuffData reports what
		/// this part uses.
		/// </summary>
		private static readonly uint[] useBuffData = new uint[]{
			700001,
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
			case State.AddBuff : {
				ActionManager.Add(
					new AddPartyDebuff(this,700001,_parameters[0].value,effectFileInfos[0],false,MinoType.InterruptSource.MonsterSkill)
				);
				
				_state = State.AddBuffWait;
				} break;
			
			
			// Passes straight to End one call after the action is queued; nothing here waits on
			// that action.
			case State.AddBuffWait : {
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
			AddBuff,
			AddBuffWait,
			End,
		}
	}
}
