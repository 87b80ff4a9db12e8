/*
 * Puts the blindness debuff (ID 700003) on the player party with a three-state machine. The first
 * Update queues an AddPartyDebuff through ActionManager, using _parameters[0].value and effect
 * entry 0. The next Update reaches End. When the party's debuffs are full, nothing is queued,
 * success becomes false and the part ends on that first Update. Static getters return the effect
 * and buff lists, and GetParameters derives slot 0 from the table row, the level and the soul
 * boosts.
 */
using System;
using UnityEngine;
using Table;

namespace DungeonPlayScene
{
	public class CharaSkillParts_400036 : CharaSkillParts
	{
		protected enum State
		{
			AddBuff,
			AddBuffWait,
			End,
		}
		protected State _state;

		public CharaSkillParts_400036(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}
		public CharaSkillParts_400036(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}

		// パーツで使用するエフェクトリソースのリスト
		private static readonly Action.EffectResourceData[] effectFileInfos = {
			new Action.EffectResourceData("SkillTakeBlackout", 1),
		};
		// パーツで使用するバフの参照情報
		private static readonly uint[] useBuffData = {
			700003,		// 暗闇
		};

		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		public static float[] GetParameters(CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			float[] ret = new float[10];
			// A maxLevel of 1 gives the initial value. At level == maxLevel with no boosts, the value is
			// floor(_levelMax).
			float value = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
			// Each soul boost adds (_boostMax - _initial) / 50. For example, initial 5, boostMax
			// 15 and 10 boosts add 10 * 10 / 50 = 2.
			value += (parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * soulBoostNum / 50.0f;
			// Flooring to a whole number comes before the clamp, so a floored value above
			// _boostMax is still cut back to _boostMax.
			value = Mathf.Floor(value);
			ret[0] = value;
			
			for(int i = 0; i < 10; i++)
			{
				// Each of the ten rows is read here, so a table with fewer rows throws even though
				// only slot 0 carries a value.
				ret[i] = Mathf.Clamp(ret[i], 0.0f, parametersInfo[i]._boostMax.value);
			}
			
			return ret;
		}

		private void Initialize()
		{
			_state = State.AddBuff;
		}
		public override bool Update()
		{
			var core = DungeonCore.Instance;
			switch(_state)
			{
			case State.AddBuff:
				// A full debuff list on the party is the only failure case here; in that case
				// success is set to false with no effect played.
				if(!core.player.IsDebuffMax())
				{
					// Only the first effect entry is handed to the debuff action.
					ActionManager.Add( new AddPartyDebuff(	this, 
															700003,	// 暗闇
															_parameters[0].value, 
															effectFileInfos[0], 
															true, GetInterruptSource() ) );
					_state = State.AddBuffWait;
				}
				else
				{
					success = false;
					_state = State.End;
				}
				break;
			// One extra Update passes between queuing and End.
			case State.AddBuffWait:
				_state = State.End;
				break;
			}
			return true;
		}

		public override bool IsEnd()
		{
			return (_state == State.End);
		}
	}
}
