/*
 * Single text key at value 0, so Max is 1.
 */
namespace Window_RestaurantHarvest
{
	public enum ProgramText
	{
		Txt26002,
		Max
	}
}
