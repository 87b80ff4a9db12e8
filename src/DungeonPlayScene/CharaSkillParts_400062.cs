/*
 * Builds a skill part that hands all ten of its parameters to a CheckParty action and finishes on
 * the next Update. GetParameters copies every row's initial value, floors it and clamps it, so all
 * ten slots are whole numbers between 0 and that row's boostMax. Level and soul boost are ignored.
 */
namespace DungeonPlayScene
{
	using UnityEngine;

	/// <summary>DB: メンバー試行</summary>
	public class CharaSkillParts_400062 : CharaSkillParts
	{
		public CharaSkillParts_400062(uint partsID, float[] parameters, Character owner)
		: base(partsID, parameters, owner)
		{
			this.Initialize();
		}

		public CharaSkillParts_400062(uint partsID, float[] parameters, uint owner)
		: base(partsID, parameters, owner)
		{
			this.Initialize();
		}

		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
		};

		private static readonly uint[] useBuffData = new uint[]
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
		/// <summary>
		/// parametersInfo must hold at least ten rows, because every index from 0 to 9 is read.
		/// </summary>
		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			var parameters = new float[10];

			{
			    // Each block floors one row; for example an initial value of 3.9 becomes 3.
			    var pi = parametersInfo[0];
			    parameters[0] = Mathf.Floor(pi._initial.value);
			}
			{
			    var pi = parametersInfo[1];
			    parameters[1] = Mathf.Floor(pi._initial.value);
			}
			{
			    var pi = parametersInfo[2];
			    parameters[2] = Mathf.Floor(pi._initial.value);
			}
			{
			    var pi = parametersInfo[3];
			    parameters[3] = Mathf.Floor(pi._initial.value);
			}
			{
			    var pi = parametersInfo[4];
			    parameters[4] = Mathf.Floor(pi._initial.value);
			}
			{
			    var pi = parametersInfo[5];
			    parameters[5] = Mathf.Floor(pi._initial.value);
			}
			{
			    var pi = parametersInfo[6];
			    parameters[6] = Mathf.Floor(pi._initial.value);
			}
			{
			    var pi = parametersInfo[7];
			    parameters[7] = Mathf.Floor(pi._initial.value);
			}
			{
			    var pi = parametersInfo[8];
			    parameters[8] = Mathf.Floor(pi._initial.value);
			}
			{
			    var pi = parametersInfo[9];
			    parameters[9] = Mathf.Floor(pi._initial.value);
			}

			// The clamp runs after flooring, so a floored 3 with boostMax 2 ends as 2, and a
			// negative value ends as 0.
			for (int i = 0; i < 10; i++)
			{
				parameters[i] = Mathf.Clamp(parameters[i], 0.0f, parametersInfo[i]._boostMax.value);
			}

			return parameters;
		}


		protected enum State
		{
			Try,
			TryWait,
			End,
		}
		protected State _state;

		private void Initialize()
		{
			this._state = State.Try;
		}

		public override bool Update()
		{
			switch (_state)
			{
			case State.Try:
			{
				// The whole parameter array is passed through, so CheckParty sees all ten slots.
				ActionManager.Add(new CheckParty(this, _parameters));
				_state = State.TryWait;
				break;
			}
			// One Update of delay after queuing, so IsEnd turns true on the second call.
			case State.TryWait:
				_state = State.End;
				break;
			}
			return true;
		}

		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}
}
