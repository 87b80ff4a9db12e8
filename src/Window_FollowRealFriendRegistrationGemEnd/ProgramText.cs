/*
 * One text key at value 0, so Max is 1.
 */
namespace Window_FollowRealFriendRegistrationGemEnd
{
	public enum ProgramText
	{
		Txt42087,
		Max
	}
}
