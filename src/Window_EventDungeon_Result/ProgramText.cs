/*
 * One text key at value 0, so Max is 1.
 */
namespace Window_EventDungeon_Result
{
	public enum ProgramText
	{
		Txt16077,
		Max
	}
}
