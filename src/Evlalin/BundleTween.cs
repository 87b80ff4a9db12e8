/*
 * Controls all UITweener components attached directly to one GameObject as a single group, so they
 * can be played forward or back, paused, checked and stopped together.
 */
using UnityEngine;

namespace Evlalin
{
    public class BundleTween
	{
		public BundleTween(GameObject obj)
		{
			_tweens = obj.GetComponents<UITweener>();
		}

		public void Play()
		{
			foreach (var tween in _tweens)
			{
				// The first PlayForward sets the direction, so ResetToBeginning rewinds to the
				// forward start. The second call then restarts the tween from there; PlayReverse
				// below does the same in reverse.
				tween.PlayForward();
				tween.ResetToBeginning();
				tween.PlayForward();
			}
		}

		public void PlayReverse()
		{
			foreach (var tween in _tweens)
			{
				tween.PlayReverse();
				tween.ResetToBeginning();
				tween.PlayReverse();
			}
		}

		/// <summary>
		/// An enabled tweener is counted as still playing.
		/// </summary>
		public bool IsPlaying()
		{
			foreach (var tween in _tweens)
			{
				if (tween.enabled)
				{
					return true;
				}
			}

			return false;
		}

		public void SetPause(bool set)
		{
			foreach (var tween in _tweens)
			{
				tween.enabled = set;
			}
		}

		/// <summary>
		/// Jumps every tweener to factor and disables it; the default of 1 means the end state.
		/// </summary>
		public void Stop(float factor = 1f)
		{
			foreach (var tween in _tweens)
			{
				tween.Sample(factor, true);
				tween.enabled = false;
			}
		}

		private UITweener[] _tweens;
	}
}
