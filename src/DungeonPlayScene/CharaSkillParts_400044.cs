/*
 * Runs a one-shot skill step: the first Update hands one AddMonstersDebuff action to
 * ActionManager, the second sets End, and IsEnd then reports true. The static GetParameters turns
 * table rows, level and soul boost count into a ten-slot value array, scaling slots 0 and 1 and
 * copying slot 2 unscaled.
 */
namespace DungeonPlayScene
{
	using UnityEngine;

	public class CharaSkillParts_400044 : CharaSkillParts
	{
		protected enum State
		{
			AddBuff,
			AddBuffWait,
			End,
		}

		protected CharaSkillParts_400044.State _state;

		/// <summary>
		/// Shared by all instances; GetEffectResourceData returns this same array, so editing an
		/// element affects every caller.
		/// </summary>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillTakingBlackout", 5)
		};

		private static readonly uint[] useBuffData = new uint[] { 1400001 };

		public CharaSkillParts_400044(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner, null)
		{
			this.Initialize();
		}

		public CharaSkillParts_400044(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner, null)
		{
			this.Initialize();
		}

		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return CharaSkillParts_400044.effectFileInfos;
		}

		public static uint[] GetUseBuffData()
		{
			return CharaSkillParts_400044.useBuffData;
		}

		/// <summary>
		/// The clamp loop reads _boostMax from entries 0 through 9, so parametersInfo needs at
		/// least ten entries or this throws.
		/// </summary>
		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			float[] array = new float[10];
			// Linear interpolation from initial at level 1 to levelMax at maxLevel; e.g. initial
			// 10, levelMax 30, level 3 of 5 gives 20. A maxLevel of 1 gives the initial value.
			float value = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (float)(level - 1) / (float)Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
			// At 50 soul boosts this adds the whole gap between boostMax and initial; e.g. initial
			// 10, levelMax 30, boostMax 40 at level 5 of 5 with boost 25 gives 30 + 15 = 45, which
			// the clamp below cuts to 40.
			value += (parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * (float)soulBoostNum / 50f;
			value = Mathf.Floor(value);
			array[0] = value;
			float value2 = (parametersInfo[1]._levelMax.value - parametersInfo[1]._initial.value) * (float)(level - 1) / (float)Mathf.Max(maxLevel - 1, 1) + parametersInfo[1]._initial.value;
			value2 += (parametersInfo[1]._boostMax.value - parametersInfo[1]._initial.value) * (float)soulBoostNum / 50f;
			value2 = Mathf.Floor(value2);
			array[1] = value2;
			float value3 = parametersInfo[2]._initial.value;
			value3 = Mathf.Floor(value3);
			array[2] = value3;
			for (int i = 0; i < 10; i++)
			{
				array[i] = Mathf.Clamp(array[i], 0f, parametersInfo[i]._boostMax.value);
			}
			return array;
		}

		private void Initialize()
		{
			this._state = CharaSkillParts_400044.State.AddBuff;
		}

		public override bool Update()
		{
			switch (this._state)
			{
			// monster's status update
			case CharaSkillParts_400044.State.AddBuff:
				// Slot 2 is cast to MinoType.MonsterTarget, slot 1 is truncated to int, and slot 0
				// is passed as is.
				ActionManager.Add(new AddMonstersDebuff(this, (MinoType.MonsterTarget)this._parameters[2].value, (int)this._parameters[1].value, CharaSkillParts_400044.useBuffData[0], this._parameters[0].value, CharaSkillParts_400044.effectFileInfos[0], true, false, false, false));
				this._state = CharaSkillParts_400044.State.AddBuffWait;
				break;
			case CharaSkillParts_400044.State.AddBuffWait:
				// state 終了
				this._state = CharaSkillParts_400044.State.End;
				break;
			}
			return true;
		}

		public override bool IsEnd()
		{
			return this._state == CharaSkillParts_400044.State.End;
		}
	}
}
