/*
 * Two text keys valued 0 and 1; Max is 2.
 */
namespace Window_EventDungeon_Reward
{
	public enum ProgramText
	{
		Txt16017,
		Txt16018,
		Max
	}
}
