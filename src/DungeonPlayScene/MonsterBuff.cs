/*
 * Builds a monster buff from MonsterBuffTable with a given strength and duration. The constructor
 * registers the three interrupt kinds the row lists: cast, count-down and end. PlayBuff later
 * turns the row's parts into actions through MonsterBuffBase.PlayParts. GetSkillEffectResourceData
 * reads the same part IDs for effect resources without needing an instance.
 */
using System.Collections.Generic;
using UnityEngine;
using Table;

namespace DungeonPlayScene
{
	/// <summary>
	/// モンスターバフ
	/// Interrupts, parts and parameters come from MonsterBuffTable; a part parameter whose flag is set
	/// takes the buff's own parameter (its force value) instead of the table value.
	/// </summary>
	public class MonsterBuff : MonsterBuffBase
	{
		/// <summary>
		/// parameter is the value substituted into flagged part parameters. endCount is passed on
		/// to BuffBase unchanged.
		/// </summary>
		public MonsterBuff(uint buffID, float parameter, int endCount)
			: base(buffID, parameter, endCount)
		{
			for (int i = 0; i < MonsterBuffTable.GetInvokeInterruptNum(buffID); i++) {
				MonsterBuffTable.InterruptInfo	info = MonsterBuffTable.GetInvokeInterruptInfo(buffID, i);
				AddInterrupt(InterruptKind.Cast, info._interruptSource, info._interruptTiming, info._interruptConditions);
			}
			// Registered under CountDown, a kind that the auto skills and equipment forces do not
			// register.
			for (int i = 0; i < MonsterBuffTable.GetCountDecInterruptNum(buffID); i++) {
				MonsterBuffTable.InterruptInfo	info = MonsterBuffTable.GetCountDecInterruptInfo(buffID, i);
				AddInterrupt(InterruptKind.CountDown, info._interruptSource, info._interruptTiming, info._interruptConditions);
			}
			for (int i = 0; i < MonsterBuffTable.GetEndInterruptNum(buffID); i++) {
				MonsterBuffTable.InterruptInfo	info = MonsterBuffTable.GetEndInterruptInfo(buffID, i);
				AddInterrupt(InterruptKind.End, info._interruptSource, info._interruptTiming, info._interruptConditions);
			}
		}

		public override bool	PlayBuff(Action interruptedAction)
		{
			int			num = MonsterBuffTable.GetBuffPartsNum(buffID);
			uint[]		partsIDs = new uint[num];
			float[][]	parameters = new float[num][];
			for (int i = 0; i < num; i++) {
				MonsterBuffTable.BuffPartsInfo	info = MonsterBuffTable.GetBuffPartsInfo(buffID, i);
				partsIDs[i] = info._monsterBuffPartsID.value;
				parameters[i] = new float[info._parameters.Length];
				for (int j = 0; j < info._parameters.Length; j++)
					parameters[i][j] = info._parameters[j]._parameterFlag ? parameter : info._parameters[j]._value.value;
			}
			return PlayParts(new CommonMonsterBuffBefore(this), partsIDs, parameters, new CommonMonsterBuffAfter(this), interruptedAction);
		}

		/// <summary>
		/// バフが使うエフェクトリソース
		/// </summary>
		public static Action.EffectResourceData[]	GetSkillEffectResourceData(uint buffID)
		{
			// Part IDs are listed in table order, the same order PlayBuff uses.
			uint[]	partsIDs = new uint[MonsterBuffTable.GetBuffPartsNum(buffID)];
			for (int i = 0; i < partsIDs.Length; i++)
				partsIDs[i] = MonsterBuffTable.GetBuffPartsInfo(buffID, i)._monsterBuffPartsID.value;
			return GetPartsEffectResourceData(partsIDs);
		}
	}
}
