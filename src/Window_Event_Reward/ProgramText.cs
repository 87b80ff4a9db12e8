/*
 * Single text key at value 0, so Max is 1.
 */
namespace Window_Event_Reward
{
	public enum ProgramText
	{
		Txt40044,
		Max
	}
}
