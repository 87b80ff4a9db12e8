/*
 * Ten text keys valued 0 to 9 by position; Max is 10.
 */
namespace SuffixCategory
{
	public enum ProgramText
	{
		Txt85000,
		Txt85001,
		Txt85002,
		Txt85003,
		Txt85004,
		Txt85005,
		Txt85006,
		Txt85007,
		Txt85008,
		Txt85009,
		Max
	}
}
