/*
 * Makes a one-time random roll and, on a pass, cancels the other actions of the same action type
 * in its action set. The single Trying state rolls, decides success and moves straight to End.
 * GetParameters scales slot 0 by level and soul boosts, while slot 1 is the floored initial value
 * of row 1 with no scaling.
 */
using System;
using UnityEngine;
using Table;

namespace DungeonPlayScene
{
	public class CharaSkillParts_400038 : CharaSkillParts
	{
		protected enum State
		{
			Trying,
			End,
		}
		protected State _state;

		public CharaSkillParts_400038(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}
		public CharaSkillParts_400038(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}

		// パーツで使用するエフェクトリソースのリスト
		private static readonly Action.EffectResourceData[] effectFileInfos = {
		};
		// パーツで使用するバフの参照情報
		private static readonly uint[] useBuffData = {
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
			float value = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
			value += (parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * soulBoostNum / 50.0f;
			value = Mathf.Floor(value);
            ret[0] = value;

            // Slot 1 ignores level and soul boosts; it is a flag-like value whose zero or nonzero
            // state Update later checks.
            var value2 = parametersInfo[1]._initial.value;
            value2 = Mathf.Floor(value2);
            ret[1] = value2;
			
			// The clamp also limits slot 1 to row 1's _boostMax.
			for(int i = 0; i < 10; i++)
			{
				ret[i] = Mathf.Clamp(ret[i], 0.0f, parametersInfo[i]._boostMax.value);
			}
			
			return ret;
		}

		private void Initialize()
		{
			_state = State.Trying;
		}
		public override bool Update()
		{
			switch(_state)
			{
			case State.Trying:
				// Random.Range(0, 10000) yields 0 to 9999, and the pass needs a roll of at least
				// _parameters[0] * 100. For example, a value of 30 gives a threshold of 3000, so
				// 7000 of the 10000 rolls pass (70%).
				if(UnityEngine.Random.Range(0,10000) >= (int)(_parameters[0].value * 100.0f) )
				{
					// Cancels every action in the set with the same actionType, apart from this
					// part itself; the cancel is only requested here.
					foreach(var action in actionSet._actionList )
					{
						if(action.actionType == actionType && action != (Action)this)
						{
							action.RequestCancel();
						}
					}
                    // The cancels above are already requested whatever slot 1 holds; slot 1 only
                    // decides between issuing the message and reporting success as false.
                    if(_parameters[1].value != 0.0f)
                    {
					    PutSituationMessage();
                    }
                    else
                    {
                        success = false;
                    }
				}else
				{
					// A failed roll cancels nothing.
					success = false;
				}
				// Both outcomes reach End on the first Update, so this part always finishes in one
				// call.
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
