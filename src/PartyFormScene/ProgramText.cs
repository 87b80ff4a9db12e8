/*
 * Three text keys valued 0 to 2 by position; Max is 3.
 */
namespace PartyFormScene
{
	public enum ProgramText
	{
		Txt03005,
		Txt03006,
		Txt03014,
		Max
	}
}
