/*
 * Builds a skill part that adds one party buff, whose strength is a rate scaled by skill level and
 * soul boost, and then finishes. GetParameters computes that rate into slot 0 of a ten-slot array.
 * On the first Update the part queues an AddPartyBuff with the buff ID also listed in useBuffData;
 * on the second Update it moves to End.
 */
namespace DungeonPlayScene
{
	using UnityEngine;

	/// <summary>WB 蝕む結界空気の毒: 全メンバー攻撃を[n]%上昇。自分が被るダメージ上昇[追加効果]。</summary>
	public class CharaSkillParts_400055 : CharaSkillParts
	{
		public CharaSkillParts_400055(uint partsID, float[] parameters, Character owner)
		: base(partsID, parameters, owner)
		{
			this.Initialize();
		}

		public CharaSkillParts_400055(uint partsID, float[] parameters, uint owner)
		: base(partsID, parameters, owner)
		{
			this.Initialize();
		}

		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillTakeAir", 1),
			new Action.EffectResourceData("SkillAddAir", 1),
		};

		private static readonly uint[] useBuffData = new uint[]
		{
			600010,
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

			// Linear from initial at level 1 to levelMax at maxLevel. Example: initial 10,
			// levelMax 30, level 5, maxLevel 9 gives 20. A maxLevel of 1 gives the initial value.
			float rate = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
			// Soul boost adds the gap between boostMax and initial in fifty equal steps; for
			// example initial 10, boostMax 40 and 25 boosts add 15, and 50 boosts add the whole
			// gap.
			rate += (parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * soulBoostNum / 50f;
			// The sum is floored before clamping, so 20.9 becomes 20; the clamp then caps it at
			// boostMax and raises a negative sum to 0.
			rate = Mathf.Floor(rate);
			parameters[0] = rate;

			// Only slot 0 is filled, so every other slot stays 0; parametersInfo still needs ten
			// rows for this loop.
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
				// The buff ID matches the one in useBuffData, which keeps the two lists
				// consistent.
				ActionManager.Add(new AddPartyBuff(this, 600010, _parameters[0].value, effectFileInfos, true, GetInterruptSource()));
				_state = State.AddBuffWait;
				break;
			}
			// A one-Update pause, so IsEnd reports true only on the second Update.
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
