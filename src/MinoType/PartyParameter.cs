/*
 * Enumerates party values and flags, from HP and stats to any-one and all-member checks on
 * characters, equipment, auto skills, buffs and debuffs.
 */
namespace MinoType
{
	public enum PartyParameter
	{
		HP,
		MaxHP,
		HPPercentage,
		Attack,
		Defence,
		ComboBonus,
		NotDistributeSoul,
		BuffCount,
		DebuffCount,
		AcquiredTacticalBonusFlag,
		AcquiredFloorCompleteBonusFlag,
		PossessingItemFlag,
		PossessingItemID,
		PartyCharacterAnyOne,
		PartyCharacterAll,
		PartyEquipmentAnyOne,
		PartyEquipmentAll,
		PartyAutoSkillAnyOne,
		PartyAutoSkillAll,
		PartyBuffAnyOne,
		PartyBuffAll,
		PartyDebuffAnyOne,
		PartyDebuffAll,
		/// <summary>
		/// Twenty-three members come before it, HP at 0 through PartyDebuffAll at 22, so Max is 23.
		/// </summary>
		Max
	}
}
