/*
 * Three text keys valued 0 to 2 by position; Max is 3.
 */
namespace Window_Notice_Detail
{
	public enum ProgramText
	{
		Txt05016,
		Txt05017,
		Txt05019,
		Max
	}
}
