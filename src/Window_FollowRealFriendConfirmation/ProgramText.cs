/*
 * One text key at value 0, so Max is 1.
 */
namespace Window_FollowRealFriendConfirmation
{
	public enum ProgramText
	{
		Txt42070,
		Max
	}
}
