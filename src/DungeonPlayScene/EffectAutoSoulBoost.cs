/*
 * A tween effect that deactivates itself once none of its counted tweens is still running.
 */
namespace DungeonPlayScene
{
	public class EffectAutoSoulBoost : TweenEffect
	{
		protected override void Update()
		{
			if (!IsPlaying())
			{
				SetEnable(false);
			}
		}
	}
}
