/*
 * Single text key at value 0, so Max is 1.
 */
namespace Window_FollowRealFriendRegistrationGem
{
	public enum ProgramText
	{
		Txt42081,
		Max
	}
}
