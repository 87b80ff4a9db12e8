/*
 * Puts the frostbite debuff (ID 700002) on the player party through a three-state machine. The
 * first Update queues an AddPartyDebuff action with ActionManager, passing _parameters[0].value
 * and the single effect entry. The next Update moves to End. If the party's debuffs are already at
 * their maximum, nothing is queued, success is set to false and the part ends on the first Update.
 * The static GetParameters builds a ten-slot array from table rows, and the other static getters
 * return the effect and buff lists this part uses.
 */
using System;
using UnityEngine;
using Table;

namespace DungeonPlayScene
{
	public class CharaSkillParts_400034 : CharaSkillParts
	{
		protected enum State
		{
			AddBuff,
			AddBuffWait,
			End,
		}
		protected State _state;

		public CharaSkillParts_400034(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}
		public CharaSkillParts_400034(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}

		// パーツで使用するエフェクトリソースのリスト
		private static readonly Action.EffectResourceData[] effectFileInfos = {
			new Action.EffectResourceData("SkillTakeFrostbite", 1),
		};
		// パーツで使用するバフの参照情報
		private static readonly uint[] useBuffData = {
			700002,		// 凍傷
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
			// Level scaling is linear from _initial at level 1 to _levelMax at maxLevel. For
			// example, initial 10, levelMax 30, level 3 of 5 gives 20 / 4 * 2 + 10 = 20. A
			// maxLevel of 1 gives the initial value.
			float value = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
			// Each soul boost adds a fiftieth of (_boostMax - _initial) before flooring. For
			// example, initial 10, boostMax 60 and 5 boosts add 50 * 5 / 50 = 5.
			value += (parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * soulBoostNum / 50.0f;
			// Flooring happens after both the level term and the boost term are added, so their
			// fractions can combine: 4.6 + 0.6 gives 5, not 4.
			value = Mathf.Floor(value);
			ret[0] = value;
			
			// Every slot is clamped to [0, its row's _boostMax], including the nine that stay 0
			// here, so parametersInfo must have at least ten rows or this loop throws. A value
			// such as 70 with a boostMax of 60 is cut to 60.
			for(int i = 0; i < 10; i++)
			{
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
				// IsDebuffMax is checked once, before queuing, so the debuff is only requested
				// when the party has room for another debuff.
				if(!core.player.IsDebuffMax())
				{
					// This only queues the debuff; this part does not wait for the queued action
					// to finish before moving on.
					ActionManager.Add( new AddPartyDebuff(	this, 
															700002,	// 凍傷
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
			// AddBuffWait adds exactly one more Update before End, so IsEnd becomes true on the
			// second call.
			case State.AddBuffWait:
				_state = State.End;
				break;
			}
			// Update returns true in every state; completion is reported only through IsEnd.
			return true;
		}

		public override bool IsEnd()
		{
			return (_state == State.End);
		}
	}
}
