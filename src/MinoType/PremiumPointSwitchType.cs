/*
 * Two switch periods, Monthly 0 and Dayly 1, so Max is 2.
 */
namespace MinoType
{
	public enum PremiumPointSwitchType
	{
		Monthly,
		Dayly,
		Max
	}
}
