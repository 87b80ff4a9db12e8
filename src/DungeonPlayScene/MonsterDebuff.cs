/*
 * Builds a monster debuff from MonsterDebuffTable with a given strength and duration. Cast,
 * count-down and end interrupts from the row are registered in the constructor. PlayBuff wraps the
 * row's parts between the debuff's own before and after actions and queues them through
 * MonsterBuffBase.PlayParts. GetSkillEffectResourceData reads the same part IDs, so effect
 * resources can be gathered from an ID alone.
 */
using System.Collections.Generic;
using UnityEngine;
using Table;

namespace DungeonPlayScene
{
	/// <summary>
	/// モンスターデバフ
	/// Interrupts, parts and parameters come from MonsterDebuffTable; a part parameter whose flag is set
	/// takes the buff's own parameter (its force value) instead of the table value.
	/// </summary>
	public class MonsterDebuff : MonsterBuffBase
	{
		/// <summary>
		/// parameter feeds flagged part parameters. endCount goes to BuffBase as it is.
		/// </summary>
		public MonsterDebuff(uint buffID, float parameter, int endCount)
			: base(buffID, parameter, endCount)
		{
			for (int i = 0; i < MonsterDebuffTable.GetInvokeInterruptInfoNum(buffID); i++) {
				MonsterDebuffTable.InterruptInfo	info = MonsterDebuffTable.GetInvokeInterruptInfo(buffID, i);
				AddInterrupt(InterruptKind.Cast, info._interruptSource, info._interruptTiming, info._interruptConditions);
			}
			// Count-down interrupts are registered as well, as in MonsterBuff.
			for (int i = 0; i < MonsterDebuffTable.GetCountDecInterruptNum(buffID); i++) {
				MonsterDebuffTable.InterruptInfo	info = MonsterDebuffTable.GetCountDecInterruptInfo(buffID, i);
				AddInterrupt(InterruptKind.CountDown, info._interruptSource, info._interruptTiming, info._interruptConditions);
			}
			for (int i = 0; i < MonsterDebuffTable.GetEndInterruptNum(buffID); i++) {
				MonsterDebuffTable.InterruptInfo	info = MonsterDebuffTable.GetEndInterruptInfo(buffID, i);
				AddInterrupt(InterruptKind.End, info._interruptSource, info._interruptTiming, info._interruptConditions);
			}
		}

		public override bool	PlayBuff(Action interruptedAction)
		{
			int			num = MonsterDebuffTable.GetBuffPartsNum(buffID);
			uint[]		partsIDs = new uint[num];
			float[][]	parameters = new float[num][];
			for (int i = 0; i < num; i++) {
				MonsterDebuffTable.BuffPartsInfo	info = MonsterDebuffTable.GetBuffPartsInfo(buffID, i);
				partsIDs[i] = info._monsterBuffPartsID.value;
				parameters[i] = new float[info._parameters.Length];
				for (int j = 0; j < info._parameters.Length; j++)
					parameters[i][j] = info._parameters[j]._parameterFlag ? parameter : info._parameters[j]._value.value;
			}
			return PlayParts(new CommonMonsterDebuffBefore(this), partsIDs, parameters, new CommonMonsterDebuffAfter(this), interruptedAction);
		}

		/// <summary>
		/// バフが使うエフェクトリソース
		/// </summary>
		public static Action.EffectResourceData[]	GetSkillEffectResourceData(uint buffID)
		{
			// Part IDs are gathered in table order, matching PlayBuff.
			uint[]	partsIDs = new uint[MonsterDebuffTable.GetBuffPartsNum(buffID)];
			for (int i = 0; i < partsIDs.Length; i++)
				partsIDs[i] = MonsterDebuffTable.GetBuffPartsInfo(buffID, i)._monsterBuffPartsID.value;
			return GetPartsEffectResourceData(partsIDs);
		}
	}
}
