/*
 * Two text keys valued 0 and 1; Max is 2.
 */
namespace Window_DungeonStageSelect_Reward
{
	public enum ProgramText
	{
		Txt12102,
		Txt12103,
		Max
	}
}
