/*
 * Builds a monster-side auto skill from MonsterAutoSkillTable, for either a monster or a monument.
 * The constructor registers the row's cast and end interrupts. PlayBuff turns the row's parts into
 * one action set through MonsterBuffBase.PlayParts. The static helpers expose the same parts'
 * effect resources and applied buff IDs without creating an instance.
 */
using System.Collections.Generic;
using UnityEngine;
using Table;

namespace DungeonPlayScene
{
	/// <summary>
	/// モンスター自動スキル（モンスター、モニュメントが持つ）
	/// </summary>
	public class MonsterAutoSkill : MonsterBuffBase
	{
		/// <summary>
		/// 付いているモニュメント（モニュメントのスキルのみ）
		/// </summary>
		public Monument	hostMonument	{ get; set; }

		/// <summary>
		/// Every auto skill starts with parameter 0 and end count 2. No count-down interrupts are
		/// read from this table.
		/// </summary>
		public MonsterAutoSkill(uint autoSkillID)
			: base(autoSkillID, 0, 2)
		{
			for (int i = 0; i < MonsterAutoSkillTable.GetInvokeInterruptNum(autoSkillID); i++) {
				MonsterAutoSkillTable.InterruptInfo	info = MonsterAutoSkillTable.GetInvokeInterruptInfo(autoSkillID, i);
				AddInterrupt(InterruptKind.Cast, info._interruptSource, info._interruptTiming, info._interruptConditions);
			}
			for (int i = 0; i < MonsterAutoSkillTable.GetEndInterruptNum(autoSkillID); i++) {
				MonsterAutoSkillTable.InterruptInfo	info = MonsterAutoSkillTable.GetEndInterruptInfo(autoSkillID, i);
				AddInterrupt(InterruptKind.End, info._interruptSource, info._interruptTiming, info._interruptConditions);
			}
		}

		/// <summary>
		/// モニュメント用. Monument passes whether the monument always appears; nothing in the
		/// scene reads either flag, so both only select this constructor.
		/// </summary>
		public MonsterAutoSkill(uint autoSkillID, bool alwaysAppear, bool unused)
			: this(autoSkillID)
		{
		}

		/// <summary>
		/// Unlike EquipmentForce, this has no scene-wide switch, so the parts are always queued and
		/// PlayParts returns true.
		/// </summary>
		public override bool	PlayBuff(Action interruptedAction)
		{
			int			num = MonsterAutoSkillTable.GetBuffPartsNum(buffID);
			uint[]		partsIDs = new uint[num];
			float[][]	parameters = new float[num][];
			for (int i = 0; i < num; i++) {
				MonsterAutoSkillTable.BuffPartsInfo	info = MonsterAutoSkillTable.GetBuffPartsInfo(buffID, i);
				partsIDs[i] = info._monsterBuffPartsID.value;
				parameters[i] = new float[info._parameters.Length];
				// Table values are used as they are. This row type has no per-parameter flag for
				// swapping in the buff's parameter.
				for (int j = 0; j < info._parameters.Length; j++)
					parameters[i][j] = info._parameters[j].value;
			}
			return PlayParts(new CommonMonsterAutoSkillBefore(this), partsIDs, parameters, new CommonMonsterAutoSkillAfter(this), interruptedAction);
		}

		/// <summary>
		/// Reads the part IDs in the same order as PlayBuff, so both static lookups match what
		/// actually plays.
		/// </summary>
		private static uint[]	GetPartsIDs(uint autoSkillID)
		{
			uint[]	partsIDs = new uint[MonsterAutoSkillTable.GetBuffPartsNum(autoSkillID)];
			for (int i = 0; i < partsIDs.Length; i++)
				partsIDs[i] = MonsterAutoSkillTable.GetBuffPartsInfo(autoSkillID, i)._monsterBuffPartsID.value;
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
