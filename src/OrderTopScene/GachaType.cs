/*
 * Gacha kinds Star 0, Premium 1 and Event 2, so Max is 3.
 */
namespace OrderTopScene
{
	public enum GachaType
	{
		Star,
		Premium,
		Event,
		Max
	}
}
