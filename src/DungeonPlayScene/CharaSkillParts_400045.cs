/*
 * Runs a one-shot skill step: the first Update hands one AddMonstersBuff action to ActionManager,
 * the second sets End, and IsEnd then reports true. GetParameters scales slots 0 and 1 by level
 * and soul boost and copies slot 2 unscaled.
 */
namespace DungeonPlayScene
{
	using UnityEngine;

	public class CharaSkillParts_400045 : CharaSkillParts
	{
		protected enum State
		{
			AddBuff,
			AddBuffWait,
			End,
		}

		protected CharaSkillParts_400045.State _state;

		/// <summary>
		/// Shared by all instances and returned as is by GetEffectResourceData; Update passes only
		/// element 0 to the action.
		/// </summary>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillTakingIndignation", 5)
		};

		private static readonly uint[] useBuffData = new uint[] { 1300001 };

		public CharaSkillParts_400045(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner, null)
		{
			this.Initialize();
		}

		public CharaSkillParts_400045(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner, null)
		{
			this.Initialize();
		}

		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return CharaSkillParts_400045.effectFileInfos;
		}

		public static uint[] GetUseBuffData()
		{
			return CharaSkillParts_400045.useBuffData;
		}

		/// <summary>
		/// The clamp loop reads _boostMax from entries 0 through 9, so parametersInfo needs at
		/// least ten entries.
		/// </summary>
		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			float[] array = new float[10];
			// Linear in level, from initial at level 1 to levelMax at maxLevel; Mathf.Max keeps
			// the divisor at least 1, so a maxLevel of 1 yields the initial value plus any boost.
			float value = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (float)(level - 1) / (float)Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
			value += (parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * (float)soulBoostNum / 50f;
			value = Mathf.Floor(value);
			array[0] = value;
			float value2 = (parametersInfo[1]._levelMax.value - parametersInfo[1]._initial.value) * (float)(level - 1) / (float)Mathf.Max(maxLevel - 1, 1) + parametersInfo[1]._initial.value;
			value2 += (parametersInfo[1]._boostMax.value - parametersInfo[1]._initial.value) * (float)soulBoostNum / 50f;
			value2 = Mathf.Floor(value2);
			array[1] = value2;
			// Slot 2 ignores level and soul boost: only the initial value, floored.
			float value3 = parametersInfo[2]._initial.value;
			value3 = Mathf.Floor(value3);
			array[2] = value3;
			// Clamps every slot into 0 to boostMax after flooring; slots never written start at 0.
			for (int i = 0; i < 10; i++)
			{
				array[i] = Mathf.Clamp(array[i], 0f, parametersInfo[i]._boostMax.value);
			}
			return array;
		}

		private void Initialize()
		{
			this._state = CharaSkillParts_400045.State.AddBuff;
		}

		public override bool Update()
		{
			switch (this._state)
			{
			case CharaSkillParts_400045.State.AddBuff:
				ActionManager.Add(new AddMonstersBuff(this, (MinoType.MonsterTarget)this._parameters[2].value, (int)this._parameters[1].value, CharaSkillParts_400045.useBuffData[0], this._parameters[0].value, CharaSkillParts_400045.effectFileInfos[0], true, false, false, false));
				this._state = CharaSkillParts_400045.State.AddBuffWait;
				break;
			// Spends one extra Update call before End, so IsEnd turns true only on the call after
			// the action is added.
			case CharaSkillParts_400045.State.AddBuffWait:
				// state 終了
				this._state = CharaSkillParts_400045.State.End;
				break;
			}
			return true;
		}

		public override bool IsEnd()
		{
			return this._state == CharaSkillParts_400045.State.End;
		}
	}
}
