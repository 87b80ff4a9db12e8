/*
 * Grants the party the buff 600003 through a three-state machine. The first Update queues an
 * AddPartyBuff action with ActionManager, passing _parameters[0].value and the whole effect list.
 * One more Update reaches End. If the party's buffs are already at their maximum, the part sets
 * success to false and ends at once. GetParameters turns table rows into the ten-slot array, and
 * only slot 0 is computed from the level and soul boosts.
 */
using System;
using UnityEngine;
using Table;

namespace DungeonPlayScene
{
	public class CharaSkillParts_400035 : CharaSkillParts
	{
		protected enum State
		{
			AddBuff,
			AddBuffWait,
			End,
		}
		protected State _state;

		public CharaSkillParts_400035(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}
		public CharaSkillParts_400035(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}

		// パーツで使用するエフェクトリソースのリスト
		private static readonly Action.EffectResourceData[] effectFileInfos = {
			new Action.EffectResourceData("SkillTakeAbsorption", 1),
		};
		// パーツで使用するバフの参照情報
		private static readonly uint[] useBuffData = {
			600003,		// 物理吸収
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
			// Linear in level: initial 20, levelMax 50, level 4 of 7 gives 30 * 3 / 6 + 20 = 35.
			// With maxLevel 1, the divisor is held at 1 and level 1 gives the initial value.
			float value = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
			value += (parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * soulBoostNum / 50.0f;
			value = Mathf.Floor(value);
			ret[0] = value;
			
			// Slots 1 to 9 stay 0 after clamping as long as each row's _boostMax is not negative,
			// and slot 0 can never exceed its own _boostMax.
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
				// This part checks IsBuffMax rather than IsDebuffMax, because it adds a buff to
				// the party rather than a debuff.
				if(!core.player.IsBuffMax())
				{
					// The whole effectFileInfos array is passed here, not only its first entry as
					// in the debuff parts.
					ActionManager.Add( new AddPartyBuff(	this, 
															600003,	// 物理吸収
															_parameters[0].value, 
															effectFileInfos, 
															true, GetInterruptSource() ) );
					_state = State.AddBuffWait;
				}
				else
				{
					success = false;
					_state = State.End;
				}
				break;
			// The single wait step means IsEnd turns true on the Update after the buff is queued.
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
