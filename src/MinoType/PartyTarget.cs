/*
 * Party target choices, SkillPlayer 0 through PlayerLeftPlayer 6, so Max is 7.
 */
namespace MinoType
{
	public enum PartyTarget
	{
		SkillPlayer,
		ExceptPlayer,
		PlayerSidePlayer,
		RundomOne,
		All,
		PlayerRightPlayer,
		PlayerLeftPlayer,
		Max
	}
}
