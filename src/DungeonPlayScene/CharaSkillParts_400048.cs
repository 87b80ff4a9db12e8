/*
 * Runs a skill step that adds one party buff only while the player is under the buff limit. The
 * first Update either hands an AddPartyBuff action to ActionManager and moves to a one-call wait,
 * or sets success to false and moves to End directly; IsEnd reports End. GetParameters fills only
 * slot 0, scaled by level and soul boost.
 */
namespace DungeonPlayScene
{
	using UnityEngine;

	public class CharaSkillParts_400048 : CharaSkillParts
	{
		protected enum State
		{
			AddBuff,
			AddBuffWait,
			End,
		}

		protected CharaSkillParts_400048.State _state;

		/// <summary>
		/// Shared by all instances; the whole array is passed to AddPartyBuff.
		/// </summary>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillTakeEnhancementIce", 1)
		};

		private static readonly uint[] useBuffData = new uint[] { 600008 };

		public CharaSkillParts_400048(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner, null)
		{
			this.Initialize();
		}

		public CharaSkillParts_400048(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner, null)
		{
			this.Initialize();
		}

		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return CharaSkillParts_400048.effectFileInfos;
		}

		public static uint[] GetUseBuffData()
		{
			return CharaSkillParts_400048.useBuffData;
		}

		/// <summary>
		/// Needs at least ten parametersInfo entries, since the clamp loop reads every one; slots 1
		/// to 9 stay 0 before clamping.
		/// </summary>
		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			float[] array = new float[10];
			float value = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (float)(level - 1) / (float)Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
			value += (parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * (float)soulBoostNum / 50f;
			value = Mathf.Floor(value);
			array[0] = value;
			for (int i = 0; i < 10; i++)
			{
				array[i] = Mathf.Clamp(array[i], 0f, parametersInfo[i]._boostMax.value);
			}
			return array;
		}

		private void Initialize()
		{
			this._state = CharaSkillParts_400048.State.AddBuff;
		}

		public override bool Update()
		{
			// Read on each Update, so the buff-limit check sees the player's current state.
			DungeonCore dungeonCore = DungeonCore.Instance;
			switch (this._state)
			{
			// player's status update
			case CharaSkillParts_400048.State.AddBuff:
				// if player's status is under buffmax
				if (!dungeonCore.player.IsBuffMax())
				{
					// Buff id from useBuffData, strength from slot 0, and the interrupt source
					// from the base class.
					ActionManager.Add(new AddPartyBuff(this, CharaSkillParts_400048.useBuffData[0], this._parameters[0].value, CharaSkillParts_400048.effectFileInfos, true, this.GetInterruptSource()));
					this._state = CharaSkillParts_400048.State.AddBuffWait;
				}
				else
				{
					// Skips AddBuffWait, so End is reached on this same call and the caller sees
					// success as false.
					this.success = false;
				
					this._state = CharaSkillParts_400048.State.End;
				}
				break;
			case CharaSkillParts_400048.State.AddBuffWait:
				// state 終了
				this._state = CharaSkillParts_400048.State.End;
				break;
			}
			return true;
		}

		public override bool IsEnd()
		{
			return this._state == CharaSkillParts_400048.State.End;
		}
	}
}
