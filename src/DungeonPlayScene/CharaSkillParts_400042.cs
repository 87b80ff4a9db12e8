/*
 * Puts the sleep debuff (ID 700001) on the player party with a three-state machine. The first
 * Update queues an AddPartyDebuff through ActionManager, using _parameters[0].value and effect
 * entry 0, and the next Update reaches End. When the party's debuffs are at their maximum, nothing
 * is queued, success becomes false and the part ends at once. GetParameters derives slot 0 from
 * the level and soul boosts, and the static getters return the lists of resources and buffs this
 * part uses.
 */
using System;
using UnityEngine;
using Table;

namespace DungeonPlayScene
{
	public class CharaSkillParts_400042 : CharaSkillParts
	{
		protected enum State
		{
			AddBuff,
			AddBuffWait,
			End,
		}
		protected State _state;

		public CharaSkillParts_400042(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}
		public CharaSkillParts_400042(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}

		// パーツで使用するエフェクトリソースのリスト
		private static readonly Action.EffectResourceData[] effectFileInfos = {
			new Action.EffectResourceData("SkillTakeSleep", 1),
		};
		// パーツで使用するバフの参照情報
		private static readonly uint[] useBuffData = {
			700001,		// 睡眠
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
			// Linear between levels: initial 2, levelMax 8, level 3 of 4 gives 6 * 2 / 3 + 2 = 6.
			float value = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
			// A maxLevel of 1 gives the initial value. Boosts add (_boostMax - _initial) / 50 each before
			// flooring.
			value += (parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * soulBoostNum / 50.0f;
			// Flooring makes the value whole; a total of 6.8 becomes 6.
			value = Mathf.Floor(value);
			ret[0] = value;
			
			// All ten rows are read, and slot 0 is held to at most its row's _boostMax.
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
				// Only a full debuff list blocks the sleep debuff; in that case no action is
				// queued.
				if(!core.player.IsDebuffMax())
				{
					// The value from slot 0 is passed unchanged, already floored and clamped by
					// GetParameters.
					ActionManager.Add( new AddPartyDebuff(	this, 
															700001,	// 睡眠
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
			// The wait step makes IsEnd turn true on the Update after queuing.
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
