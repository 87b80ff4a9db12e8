/*
 * Single text key at value 0, so Max is 1.
 */
namespace Window_First_Clear_Reward
{
	public enum ProgramText
	{
		Txt16011,
		Max
	}
}
