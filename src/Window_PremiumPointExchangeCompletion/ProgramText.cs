/*
 * One text key at value 0, so Max is 1.
 */
namespace Window_PremiumPointExchangeCompletion
{
	public enum ProgramText
	{
		Txt03616,
		Max
	}
}
