/*
 * Single text key at value 0, so Max is 1.
 */
namespace Window_LoginBonus
{
	public enum ProgramText
	{
		Txt07001,
		Max
	}
}
