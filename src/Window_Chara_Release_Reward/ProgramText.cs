/*
 * Single text key at value 0, so Max is 1.
 */
namespace Window_Chara_Release_Reward
{
	public enum ProgramText
	{
		Txt29537,
		Max
	}
}
