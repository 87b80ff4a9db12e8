/*
 * Two tweak modes, Basic 0 and Complex 1, with no Max.
 */
namespace UnityStandardAssets.ImageEffects
{
	public enum TweakMode34
	{
		Basic,
		Complex
	}
}
