/*
 * One text key at value 0, so Max is 1.
 */
namespace Window_FollowRealFriendRegistered
{
	public enum ProgramText
	{
		Txt42097,
		Max
	}
}
