/*
 * Turns one equipment force row into a party-side buff, owned by a dungeon Character and tied to
 * the equipment that carries it. The constructor registers the row's cast and end interrupts.
 * PlayBuff builds the parts list from the same table and hands it to PartyBuffBase.PlayParts. The
 * static helpers read the same part IDs, so effect resources and the buffs a force applies can be
 * looked up without an instance.
 */
using System.Collections.Generic;
using UnityEngine;
using Table;

namespace DungeonPlayScene
{
	/// <summary>
	/// 装備効果. Made by the dungeon Character for each force of each equipment it wears.
	/// </summary>
	public class EquipmentForce : PartyBuffBase
	{
		/// <summary>
		/// Parameter 0 and end count 2 are passed for every force. Unlike PartyBuff, no count-down
		/// interrupts are registered.
		/// </summary>
		public EquipmentForce(uint equipForceID, Character host, uint equipmentID)
			: base(equipForceID, 0, 2)
		{
			hostCharacter = host;
			hostEquipmentID = equipmentID;
			for (int i = 0; i < EquipmentForceTable.GetInvokeInterruptNum(equipForceID); i++) {
				EquipmentForceTable.InterruptInfo	info = EquipmentForceTable.GetInvokeInterruptInfo(equipForceID, i);
				AddInterrupt(InterruptKind.Cast, info._interruptSource, info._interruptTiming, info._interruptConditions);
			}
			for (int i = 0; i < EquipmentForceTable.GetEndInterruptNum(equipForceID); i++) {
				EquipmentForceTable.InterruptInfo	info = EquipmentForceTable.GetEndInterruptInfo(equipForceID, i);
				AddInterrupt(InterruptKind.End, info._interruptSource, info._interruptTiming, info._interruptConditions);
			}
		}

		public override bool	PlayBuff(Action interruptedAction)
		{
			// A scene-wide switch turns all equipment forces off. Returning false means no actions
			// are queued.
			if (!DungeonCore.Instance.equipmentForceEnable)
				return false;
			int			num = EquipmentForceTable.GetBuffPartsNum(buffID);
			uint[]		partsIDs = new uint[num];
			float[][]	parameters = new float[num][];
			for (int i = 0; i < num; i++) {
				EquipmentForceTable.BuffPartsInfo	info = EquipmentForceTable.GetBuffPartsInfo(buffID, i);
				partsIDs[i] = info._partyBuffPartsID.value;
				parameters[i] = new float[info._parameters.Length];
				// Parameter values come straight from the table. No flag is read that would swap
				// in the buff's own parameter.
				for (int j = 0; j < info._parameters.Length; j++)
					parameters[i][j] = info._parameters[j]._value.value;
			}
			return PlayParts(new CommonEquipmentForceBefore(this), partsIDs, parameters, new CommonEquipmentForceAfter(this), interruptedAction);
		}

		/// <summary>
		/// Shared by both static lookups, so they see the parts in the same order PlayBuff uses.
		/// </summary>
		private static uint[]	GetPartsIDs(uint equipForceID)
		{
			uint[]	partsIDs = new uint[EquipmentForceTable.GetBuffPartsNum(equipForceID)];
			for (int i = 0; i < partsIDs.Length; i++)
				partsIDs[i] = EquipmentForceTable.GetBuffPartsInfo(equipForceID, i)._partyBuffPartsID.value;
			return partsIDs;
		}

		/// <summary>
		/// スキルが使うエフェクトリソース
		/// </summary>
		public static Action.EffectResourceData[]	GetSkillEffectResourceData(uint equipForceID)
		{
			return GetPartsEffectResourceData(GetPartsIDs(equipForceID));
		}

		/// <summary>
		/// スキルが付与するバフID
		/// </summary>
		public static uint[]	GetUseBuffData(uint equipForceID)
		{
			return GetPartsUseBuffData(GetPartsIDs(equipForceID));
		}
	}
}
