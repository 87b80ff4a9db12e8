/*
 * Four text keys valued 0 to 3 by position; Max is 4.
 */
namespace NutrientGraph
{
	public enum ProgramText
	{
		Txt64201,
		Txt64202,
		Txt64205,
		Txt64206,
		Max
	}
}
