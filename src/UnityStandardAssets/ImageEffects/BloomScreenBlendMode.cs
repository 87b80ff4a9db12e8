/*
 * Two blend modes, Screen 0 and Add 1, with no Max member.
 */
namespace UnityStandardAssets.ImageEffects
{
	public enum BloomScreenBlendMode
	{
		Screen,
		Add
	}
}
