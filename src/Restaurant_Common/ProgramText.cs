/*
 * Four text keys valued 0 to 3 by position; Max is 4.
 */
namespace Restaurant_Common
{
	public enum ProgramText
	{
		Txt64404,
		Txt64405,
		Txt64406,
		Txt64407,
		Max
	}
}
