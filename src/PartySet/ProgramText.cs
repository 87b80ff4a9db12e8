/*
 * One text key at value 0, so Max is 1.
 */
namespace PartySet
{
	public enum ProgramText
	{
		Txt67001,
		Max
	}
}
