/*
 * Builds a party debuff from PartyDebuffTable with a given strength and duration. Its constructor
 * registers the row's cast, count-down and end interrupts. PlayBuff wraps the row's parts between
 * the debuff's before and after actions and queues them through PartyBuffBase.PlayParts. Like
 * PartyBuff, it has no host character. GetSkillEffectResourceData collects effect resources for
 * the same parts from an ID alone.
 */
using System.Collections.Generic;
using UnityEngine;
using Table;

namespace DungeonPlayScene
{
	/// <summary>
	/// パーティデバフ
	/// Interrupts, parts and parameters come from PartyDebuffTable; a part parameter whose flag is set
	/// takes the buff's own parameter (its force value) instead of the table value.
	/// </summary>
	public class PartyDebuff : PartyBuffBase
	{
		/// <summary>
		/// parameter replaces flagged part values. endCount is passed on to BuffBase unchanged.
		/// </summary>
		public PartyDebuff(uint buffID, float parameter, int endCount)
			: base(buffID, parameter, endCount)
		{
			for (int i = 0; i < PartyDebuffTable.GetInvokeInterruptNum(buffID); i++) {
				PartyDebuffTable.InterruptInfo	info = PartyDebuffTable.GetInvokeInterruptInfo(buffID, i);
				AddInterrupt(InterruptKind.Cast, info._interruptSource, info._interruptTiming, info._interruptConditions);
			}
			for (int i = 0; i < PartyDebuffTable.GetCountDecInterruptNum(buffID); i++) {
				PartyDebuffTable.InterruptInfo	info = PartyDebuffTable.GetCountDecInterruptInfo(buffID, i);
				AddInterrupt(InterruptKind.CountDown, info._interruptSource, info._interruptTiming, info._interruptConditions);
			}
			for (int i = 0; i < PartyDebuffTable.GetEndInterruptNum(buffID); i++) {
				PartyDebuffTable.InterruptInfo	info = PartyDebuffTable.GetEndInterruptInfo(buffID, i);
				AddInterrupt(InterruptKind.End, info._interruptSource, info._interruptTiming, info._interruptConditions);
			}
		}

		public override bool	PlayBuff(Action interruptedAction)
		{
			int			num = PartyDebuffTable.GetBuffPartsNum(buffID);
			uint[]		partsIDs = new uint[num];
			float[][]	parameters = new float[num][];
			for (int i = 0; i < num; i++) {
				PartyDebuffTable.BuffPartsInfo	info = PartyDebuffTable.GetBuffPartsInfo(buffID, i);
				partsIDs[i] = info._partyBuffPartsID.value;
				parameters[i] = new float[info._parameters.Length];
				for (int j = 0; j < info._parameters.Length; j++)
					parameters[i][j] = info._parameters[j]._parameterFlag ? parameter : info._parameters[j]._value.value;
			}
			return PlayParts(new CommonPartyDebuffBefore(this), partsIDs, parameters, new CommonPartyDebuffAfter(this), interruptedAction);
		}

		/// <summary>
		/// バフが使うエフェクトリソース
		/// </summary>
		public static Action.EffectResourceData[]	GetSkillEffectResourceData(uint buffID)
		{
			// Part IDs are taken in table order, as in PlayBuff.
			uint[]	partsIDs = new uint[PartyDebuffTable.GetBuffPartsNum(buffID)];
			for (int i = 0; i < partsIDs.Length; i++)
				partsIDs[i] = PartyDebuffTable.GetBuffPartsInfo(buffID, i)._partyBuffPartsID.value;
			return GetPartsEffectResourceData(partsIDs);
		}
	}
}
