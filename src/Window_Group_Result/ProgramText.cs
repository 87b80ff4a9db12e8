/*
 * Single text key at value 0, so Max is 1.
 */
namespace Window_Group_Result
{
	public enum ProgramText
	{
		Txt40051,
		Max
	}
}
