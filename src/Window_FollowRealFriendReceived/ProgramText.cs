/*
 * Single text key at value 0, so Max is 1.
 */
namespace Window_FollowRealFriendReceived
{
	public enum ProgramText
	{
		Txt42094,
		Max
	}
}
