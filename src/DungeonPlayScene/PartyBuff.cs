/*
 * Builds a party buff from PartyBuffTable with a given strength and duration. The constructor
 * registers the cast, count-down and end interrupts the row lists. PlayBuff turns the row's parts
 * into actions through PartyBuffBase.PlayParts. Because no host is set, hostCharacter stays unset
 * and hostEquipmentID stays InvalidID. GetSkillEffectResourceData looks up effect resources from
 * an ID alone.
 */
using System.Collections.Generic;
using UnityEngine;
using Table;

namespace DungeonPlayScene
{
	/// <summary>
	/// パーティバフ
	/// Interrupts, parts and parameters come from PartyBuffTable; a part parameter whose flag is set
	/// takes the buff's own parameter (its force value) instead of the table value.
	/// </summary>
	public class PartyBuff : PartyBuffBase
	{
		/// <summary>
		/// parameter replaces flagged part values in PlayBuff. endCount is handed to BuffBase
		/// unchanged.
		/// </summary>
		public PartyBuff(uint buffID, float parameter, int endCount)
			: base(buffID, parameter, endCount)
		{
			for (int i = 0; i < PartyBuffTable.GetInvokeInterruptNum(buffID); i++) {
				PartyBuffTable.InterruptInfo	info = PartyBuffTable.GetInvokeInterruptInfo(buffID, i);
				AddInterrupt(InterruptKind.Cast, info._interruptSource, info._interruptTiming, info._interruptConditions);
			}
			for (int i = 0; i < PartyBuffTable.GetCountDecInterruptNum(buffID); i++) {
				PartyBuffTable.InterruptInfo	info = PartyBuffTable.GetCountDecInterruptInfo(buffID, i);
				AddInterrupt(InterruptKind.CountDown, info._interruptSource, info._interruptTiming, info._interruptConditions);
			}
			for (int i = 0; i < PartyBuffTable.GetEndInterruptNum(buffID); i++) {
				PartyBuffTable.InterruptInfo	info = PartyBuffTable.GetEndInterruptInfo(buffID, i);
				AddInterrupt(InterruptKind.End, info._interruptSource, info._interruptTiming, info._interruptConditions);
			}
		}

		public override bool	PlayBuff(Action interruptedAction)
		{
			int			num = PartyBuffTable.GetBuffPartsNum(buffID);
			uint[]		partsIDs = new uint[num];
			float[][]	parameters = new float[num][];
			for (int i = 0; i < num; i++) {
				PartyBuffTable.BuffPartsInfo	info = PartyBuffTable.GetBuffPartsInfo(buffID, i);
				partsIDs[i] = info._partyBuffPartsID.value;
				parameters[i] = new float[info._parameters.Length];
				for (int j = 0; j < info._parameters.Length; j++)
					parameters[i][j] = info._parameters[j]._parameterFlag ? parameter : info._parameters[j]._value.value;
			}
			return PlayParts(new CommonPartyBuffBefore(this), partsIDs, parameters, new CommonPartyBuffAfter(this), interruptedAction);
		}

		/// <summary>
		/// バフが使うエフェクトリソース
		/// </summary>
		public static Action.EffectResourceData[]	GetSkillEffectResourceData(uint buffID)
		{
			// Uses table order, the same order PlayBuff generates the parts in.
			uint[]	partsIDs = new uint[PartyBuffTable.GetBuffPartsNum(buffID)];
			for (int i = 0; i < partsIDs.Length; i++)
				partsIDs[i] = PartyBuffTable.GetBuffPartsInfo(buffID, i)._partyBuffPartsID.value;
			return GetPartsEffectResourceData(partsIDs);
		}
	}
}
