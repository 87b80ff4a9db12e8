/*
 * Three text keys valued 0 to 2 by position; Max is 3.
 */
namespace ProfileFormScene
{
	public enum ProgramText
	{
		Txt03200,
		Txt03204,
		Txt03205,
		Max
	}
}
