/*
 * Limits how many other actions of the same action type in the current action set go ahead. It
 * keeps the number given by slot 0 and cancels the rest, chosen through RandomTable. All counting
 * and cancelling happen in one Update call, and an optional message follows on the next call.
 */
using Game.Utility;
using System;

namespace DungeonPlayScene
{
	public class CharaSkillParts_400025 : CharaSkillParts
	{
		protected enum State
		{
			ExecuteAny,
			Log,
			End
		}
		protected State _state;

		private static readonly Action.EffectResourceData[] effectFileInfos =
		{
		};

		private static readonly uint[] useBuffData =
		{
		};

		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			float[] parameters = new float[10];

			// Both slots are floored, so fractional table values are cut down before clamping.
			float skillNum = parametersInfo[0]._initial.value;
			skillNum = UnityEngine.Mathf.Floor(skillNum);
			parameters[0] = skillNum;

			float logOn = parametersInfo[1]._initial.value;
			logOn = UnityEngine.Mathf.Floor(logOn);
			parameters[1] = logOn;

			for (int i = 0; i < parameters.Length; ++i)
			{
				parameters[i] = UnityEngine.Mathf.Clamp(parameters[i], 0, parametersInfo[i]._boostMax.value);
			}
			return parameters;
		}

		public CharaSkillParts_400025(uint partsID, float[] parameters, Character owner)
			: base(partsID, parameters, owner)
		{
			Initialize();
		}

		public CharaSkillParts_400025(uint partsID, float[] parameters, uint owner)
			: base(partsID, parameters, owner)
		{
			Initialize();
		}

		private void Initialize()
		{
			_state = State.ExecuteAny;
		}

		public override bool Update()
		{
			switch (_state)
			{
				case State.ExecuteAny:
					{
						// success is cleared on every run, before any counting.
						success = false;

						int matchCount = 0;
						foreach (Action action in actionSet._actionList)
						{
							if (action.actionType == this.actionType && action != this)
							{
								matchCount++;
							}
						}

						// This part itself is excluded from the count, and the kept number is
						// capped at the count. For example, 5 matches and a parameter of 2 cancel
						// 3 actions, and a parameter of 0 cancels all 5.
						int matchNum = (int)_parameters[0].value;
						if (matchNum > matchCount)
						{
							matchNum = matchCount;
						}

						int skipNum = matchCount - matchNum;
						int[] skipTable = RandomTable.Create(matchCount);
						for (int i = 0; i < skipNum; ++i)
						{
							int idx = 0;
							// Each pass recounts the matching actions in list order, cancels the
							// one at position skipTable[i] and stops scanning.
							foreach (Action action in actionSet._actionList)
							{
								if (action.actionType == this.actionType && action != this)
								{
									if (idx == skipTable[i])
									{
										action.RequestCancel();
										break;
									}
									idx++;
								}
							}
						}

						_state = State.Log;
					}
					break;
				case State.Log:
					{
						// Slot 1 acts as a switch: any nonzero value writes message 0.
						if (_parameters[1].value != 0)
						{
							PutSituationMessage(0);
						}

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
