/*
 * Five text keys valued 0 to 4 by position; Max is 5.
 */
namespace Window_Group_Reward
{
	public enum ProgramText
	{
		Txt40020,
		Txt40021,
		Txt40022,
		Txt40024,
		Txt40027,
		Max
	}
}
