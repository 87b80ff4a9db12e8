/*
 * Turns one table-defined character auto skill into a party buff. The constructor stores the level
 * and host and registers the skill's cast and end interrupts from CharaAutoSkillTable. PlayBuff,
 * when auto skills are enabled in the dungeon core, builds the part IDs and each part's
 * level-specific parameters and hands them to PlayParts. The static helpers resolve the same part
 * IDs without an instance, to look up effect resources and granted buff IDs.
 */
using System.Collections.Generic;
using UnityEngine;
using Table;

namespace DungeonPlayScene
{
	/// <summary>
	/// キャラ自動スキル. Made by the dungeon Character for each learned auto skill; its part
	/// parameters are the table values of the skill's level (1 to CharaAutoSkillTable.maxLevel).
	/// </summary>
	public class CharaAutoSkill : PartyBuffBase
	{
		protected int	_level;

		public CharaAutoSkill(uint autoSkillID, int level, Character host)
			: base(autoSkillID, 0, 2)
		{
			_level = level;
			hostCharacter = host;
			// The table is queried by index for each interrupt. Cast interrupts are registered
			// first and end interrupts second, each keeping the table's source, timing and
			// conditions.
			for (int i = 0; i < CharaAutoSkillTable.GetInvokeInterruptNum(autoSkillID); i++) {
				CharaAutoSkillTable.InterruptInfo	info = CharaAutoSkillTable.GetInvokeInterruptInfo(autoSkillID, i);
				AddInterrupt(InterruptKind.Cast, info._interruptSource, info._interruptTiming, info._interruptConditions);
			}
			for (int i = 0; i < CharaAutoSkillTable.GetEndInterruptNum(autoSkillID); i++) {
				CharaAutoSkillTable.InterruptInfo	info = CharaAutoSkillTable.GetEndInterruptInfo(autoSkillID, i);
				AddInterrupt(InterruptKind.End, info._interruptSource, info._interruptTiming, info._interruptConditions);
			}
		}

		public override bool	PlayBuff(Action interruptedAction)
		{
			// When auto skills are disabled, the method returns false without building parameters
			// or playing any part.
			if (!DungeonCore.Instance.charaAutoSkillEnable)
				return false;
			int			num = CharaAutoSkillTable.GetBuffPartsNum(buffID);
			uint[]		partsIDs = new uint[num];
			float[][]	parameters = new float[num][];
			for (int i = 0; i < num; i++) {
				CharaAutoSkillTable.BuffPartsInfo	info = CharaAutoSkillTable.GetBuffPartsInfo(buffID, i);
				partsIDs[i] = info._partyBuffPartsID.value;
				parameters[i] = new float[info._parameters.Length];
				// Each parameter row holds one value per level, so _level - 1 picks the column.
				// Level 3 reads column 2; level 0 would read index -1 and throw.
				for (int j = 0; j < info._parameters.Length; j++)
					parameters[i][j] = info._parameters[j][_level - 1].value;
			}
			return PlayParts(new CommonCharaAutoSkillBefore(this), partsIDs, parameters, new CommonCharaAutoSkillAfter(this), interruptedAction);
		}

		/// <summary>
		/// Builds the same part-ID list that PlayBuff builds, without the level parameters, so that
		/// no instance is needed.
		/// </summary>
		private static uint[]	GetPartsIDs(uint autoSkillID)
		{
			uint[]	partsIDs = new uint[CharaAutoSkillTable.GetBuffPartsNum(autoSkillID)];
			for (int i = 0; i < partsIDs.Length; i++)
				partsIDs[i] = CharaAutoSkillTable.GetBuffPartsInfo(autoSkillID, i)._partyBuffPartsID.value;
			return partsIDs;
		}

		/// <summary>
		/// スキルが使うエフェクトリソース
		/// </summary>
		public static Action.EffectResourceData[]	GetSkillEffectResourceData(uint autoSkillID)
		{
			return GetPartsEffectResourceData(GetPartsIDs(autoSkillID));
		}

		/// <summary>
		/// スキルが付与するバフID
		/// </summary>
		public static uint[]	GetUseBuffData(uint autoSkillID)
		{
			return GetPartsUseBuffData(GetPartsIDs(autoSkillID));
		}
	}
}
