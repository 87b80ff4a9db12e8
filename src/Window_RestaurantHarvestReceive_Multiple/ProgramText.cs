/*
 * One text key at value 0, so Max is 1.
 */
namespace Window_RestaurantHarvestReceive_Multiple
{
	public enum ProgramText
	{
		Txt27015,
		Max
	}
}
