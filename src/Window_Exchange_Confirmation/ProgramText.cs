/*
 * One text key at value 0, so Max is 1.
 */
namespace Window_Exchange_Confirmation
{
	public enum ProgramText
	{
		Txt07244,
		Max
	}
}
