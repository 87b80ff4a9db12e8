/*
 * One text key at value 0, so Max is 1.
 */
namespace Window_Limit
{
	public enum ProgramText
	{
		Txt07250,
		Max
	}
}
