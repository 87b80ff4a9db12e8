/*
 * Three modes, Auto 0, On 1 and Off 2, with no Max.
 */
namespace UnityStandardAssets.ImageEffects
{
	public enum HDRBloomMode
	{
		Auto,
		On,
		Off
	}
}
