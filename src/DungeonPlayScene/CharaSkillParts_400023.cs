/*
 * Adds a party buff using the floored, clamped percentage in slot 0, provided the player is not at
 * the buff limit. At the limit, success is cleared and the part ends without queuing anything.
 * Otherwise the first Update queues an AddPartyBuff action with the buff ID and effect list, and
 * the second call only moves to End.
 */
using Game.Utility;
using System;

namespace DungeonPlayScene
{
	public class CharaSkillParts_400023 : CharaSkillParts
	{
		protected enum State
		{
			AddBuff,
			AddBuffWait,
			End
		}
		protected State _state;

		private static readonly Action.EffectResourceData[] effectFileInfos =
		{
			new Action.EffectResourceData("SkillTakeShock", 1)
		};

		private static readonly uint[] useBuffData =
		{
			600004
		};

		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		/// <summary>
		/// The percentage is interpolated by level and soul boost, then floored; for example
		/// initial 10, level max 20, at level 10 of 10 with no boost, gives 20. A maxLevel of 1
		/// gives the initial value.
		/// </summary>
		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			float[] parameters = new float[10];

			float percent = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / UnityEngine.Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
			percent += (parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * (soulBoostNum / 50.0f);
			percent = UnityEngine.Mathf.Floor(percent);
			parameters[0] = percent;

			for (int i = 0; i < parameters.Length; ++i)
			{
				// Slot 0 cannot exceed _boostMax. With initial 10, level max 20 and boost max 30,
				// level 10 of 10 with 25 boosts gives 20 + 10 = 30, and any further boosts stay at
				// 30.
				parameters[i] = UnityEngine.Mathf.Clamp(parameters[i], 0, parametersInfo[i]._boostMax.value);
			}
			return parameters;
		}

		public CharaSkillParts_400023(uint partsID, float[] parameters, Character owner)
			: base(partsID, parameters, owner)
		{
			Initialize();
		}

		public CharaSkillParts_400023(uint partsID, float[] parameters, uint owner)
			: base(partsID, parameters, owner)
		{
			Initialize();
		}

		private void Initialize()
		{
			_state = State.AddBuff;
		}

		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;

			switch (_state)
			{
				case State.AddBuff:
					{
						if (!core.player.IsBuffMax())
						{
							// The buff ID here matches the single entry of useBuffData. The
							// percentage is passed as a float, as it came from GetParameters.
							ActionManager.Add(new AddPartyBuff(this, 600004, _parameters[0].value, effectFileInfos, true, GetInterruptSource()));
							_state = State.AddBuffWait;
						}
						else
						{
							success = false;
							_state = State.End;
						}
					}
					break;
				case State.AddBuffWait:
					{
						// This state only spends one more Update call before End; the queued
						// action does its work separately.
						_state = State.End;
					}
					break;
			}

			return true;
		}

		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}
}//namespace DungeonPlayScene
