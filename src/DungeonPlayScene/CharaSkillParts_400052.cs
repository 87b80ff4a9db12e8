/*
 * Runs a skill step that hands one LocatPanels action to ActionManager on the first Update and
 * sets End on the second, after which IsEnd reports true. GetParameters copies slots 0 and 1
 * straight from the initial values, with no level or soul boost scaling and no flooring.
 */
namespace DungeonPlayScene
{
	using UnityEngine;

	public class CharaSkillParts_400052 : CharaSkillParts
	{
		protected enum State
		{
			SetPanel,
			SetPanelWait,
			End,
		}

		protected CharaSkillParts_400052.State _state;

		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillSealMonsterByPanel", 5)
		};

		/// <summary>
		/// Empty, so GetUseBuffData returns a zero-length array.
		/// </summary>
		private static readonly uint[] useBuffData = new uint[0];

		public CharaSkillParts_400052(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner, null)
		{
			this.Initialize();
		}

		public CharaSkillParts_400052(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner, null)
		{
			this.Initialize();
		}

		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return CharaSkillParts_400052.effectFileInfos;
		}

		public static uint[] GetUseBuffData()
		{
			return CharaSkillParts_400052.useBuffData;
		}

		/// <summary>
		/// The clamp loop reads all ten parametersInfo entries, so fewer than ten throws.
		/// </summary>
		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			float[] array = new float[10];
			float value = parametersInfo[0]._initial.value;
			array[0] = value;
			float value2 = parametersInfo[1]._initial.value;
			array[1] = value2;
			for (int i = 0; i < 10; i++)
			{
				array[i] = Mathf.Clamp(array[i], 0f, parametersInfo[i]._boostMax.value);
			}
			return array;
		}

		private void Initialize()
		{
			this._state = CharaSkillParts_400052.State.SetPanel;
			// The cast truncates toward zero, since slot 0 is not floored here; e.g. 2.7 becomes
			// 2.
			this.loopCount = (int)this._parameters[0].value;
		}

		public override bool Update()
		{
			switch (this._state)
			{
			case CharaSkillParts_400052.State.SetPanel:
				// Takes loopCount from slot 0, and slot 1 cast to MinoType.SquareTarget.
				ActionManager.Add(new LocatPanels(this, this.loopCount, (MinoType.SquareTarget)this._parameters[1].value, CharaSkillParts_400052.effectFileInfos[0], true, false));
				this._state = CharaSkillParts_400052.State.SetPanelWait;
				break;
			// state 終了
			case CharaSkillParts_400052.State.SetPanelWait:
				this._state = CharaSkillParts_400052.State.End;
				break;
			}
			return true;
		}

		public override bool IsEnd()
		{
			return this._state == CharaSkillParts_400052.State.End;
		}

		/// <summary>
		/// True when IsAlive returns false; a null monster throws here.
		/// </summary>
		private static bool IsDead(Monster monster)
		{
			return !monster.IsAlive();
		}
	}
}
