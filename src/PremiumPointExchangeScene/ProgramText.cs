/*
 * Two text keys valued 0 and 1; Max is 2.
 */
namespace PremiumPointExchangeScene
{
	public enum ProgramText
	{
		Txt03602,
		Txt03621,
		Max
	}
}
