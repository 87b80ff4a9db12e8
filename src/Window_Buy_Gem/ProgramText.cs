/*
 * One text key at value 0, so Max is 1.
 */
namespace Window_Buy_Gem
{
	public enum ProgramText
	{
		Txt07208,
		Max
	}
}
