/*
 * Builds a skill part that adds one party buff, with a rate scaled by level and soul boost, and
 * finishes on the next Update. GetParameters fills only slot 0 with that floored rate, and Update
 * passes it to AddPartyBuff with the buff ID also listed in useBuffData.
 */
namespace DungeonPlayScene
{
	using UnityEngine;

	/// <summary>DB 熱き憤怒: 自分がターン開始時に受けるHPダメージと、DFが減少しているモンスターに受けるダメージを[n]%減少。(0%で永続)</summary>
	public class CharaSkillParts_400058 : CharaSkillParts
	{
		public CharaSkillParts_400058(uint partsID, float[] parameters, Character owner)
		: base(partsID, parameters, owner)
		{
			this.Initialize();
		}

		public CharaSkillParts_400058(uint partsID, float[] parameters, uint owner)
		: base(partsID, parameters, owner)
		{
			this.Initialize();
		}

		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillTakeIndignation", 1),
		};

		private static readonly uint[] useBuffData = new uint[]
		{
			600011,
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
			var parameters = new float[10];

			// Scales linearly from initial at level 1 to levelMax at maxLevel; Mathf.Max keeps the
			// divisor at least 1 when maxLevel is 1.
			float downRate = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
			// Example: initial 5, boostMax 25 and 10 soul boosts add 4, since the gap of 20 is
			// split into fifty steps.
			downRate += (parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * soulBoostNum / 50f;
			downRate = Mathf.Floor(downRate);
			parameters[0] = downRate;

			for (int i = 0; i < 10; i++)
			{
				parameters[i] = Mathf.Clamp(parameters[i], 0.0f, parametersInfo[i]._boostMax.value);
			}

			return parameters;
		}


		protected enum State
		{
			AddBuff,
			AddBuffWait,
			End,
		}
		protected State _state;

		private void Initialize()
		{
			this._state = State.AddBuff;
		}

		public override bool Update()
		{
			switch (_state)
			{
			case State.AddBuff:
			{
				// Any slot other than 0 is left at 0 and is not read here.
				ActionManager.Add(new AddPartyBuff(this, 600011, _parameters[0].value, effectFileInfos, true, GetInterruptSource()));
				_state = State.AddBuffWait;
				break;
			}
			case State.AddBuffWait:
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
