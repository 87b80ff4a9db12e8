/*
 * Builds a skill part that queues a single monster debuff and finishes on the next Update.
 * GetParameters puts the floored rate in slot 0, the floored duration in slot 1 and the
 * monster-target mode in slot 2. Update passes all three to AddMonstersDebuff together with the
 * buff ID listed in useBuffData and the first effect.
 */
namespace DungeonPlayScene
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>WB 盛衰の結界火属性弱点: 味方メンバーが最も多い属性弱点を[n]%アップ。</summary>
	public class CharaSkillParts_400060 : CharaSkillParts
	{
		public CharaSkillParts_400060(uint partsID, float[] parameters, Character owner)
		: base(partsID, parameters, owner)
		{
			this.Initialize();
		}

		public CharaSkillParts_400060(uint partsID, float[] parameters, uint owner)
		: base(partsID, parameters, owner)
		{
			this.Initialize();
		}

		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillTakingArmorbreak", 5),
		};

		private static readonly uint[] useBuffData = new uint[]
		{
			1400003,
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

			// Scales linearly with level; for example initial 10, levelMax 30, level 3 and
			// maxLevel 5 give 10 plus 20 times 2 over 4, which is 20.
			float elementWeaknessUpRate = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
			elementWeaknessUpRate += (parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * soulBoostNum / 50f;
			elementWeaknessUpRate = Mathf.Floor(elementWeaknessUpRate);
			parameters[0] = elementWeaknessUpRate;
			// Duration uses the same level and soul-boost formula on row 1; for example initial 2,
			// boostMax 4 and 25 boosts add 1.
			float duration = (parametersInfo[1]._levelMax.value - parametersInfo[1]._initial.value) * (level - 1) / Mathf.Max(maxLevel - 1, 1) + parametersInfo[1]._initial.value;
			duration += (parametersInfo[1]._boostMax.value - parametersInfo[1]._initial.value) * soulBoostNum / 50f;
			duration = Mathf.Floor(duration);
			parameters[1] = duration;
			// The target mode uses only the initial value, floored so that the cast in Update
			// yields a whole enum value.
			float target = parametersInfo[2]._initial.value;
			target = Mathf.Floor(target);
			parameters[2] = target;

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

		protected List<Monster> _targetMonsters = new List<Monster>();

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
				// The target mode and the duration are truncated to int here; the floored rate is
				// passed as a float.
				ActionManager.Add(new AddMonstersDebuff(this, (MinoType.MonsterTarget)(int)_parameters[2].value, (int)_parameters[1].value, 1400003, _parameters[0].value, effectFileInfos[0], true));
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
