/*
 * Single text key at value 0, so Max is 1.
 */
namespace Window_PremiumPointExchangeConfirmation
{
	public enum ProgramText
	{
		Txt03612,
		Max
	}
}
