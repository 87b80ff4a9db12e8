/*
 * An effect driven by its child UITweeners. Play restarts each tween forward. IsPlaying is true
 * while the object is active and any tween not in _excludePlayingTweens is still enabled, since
 * NGUI disables a tween when it finishes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DungeonPlayScene
{
	public class TweenEffect : EffectBase
	{
		private UITweener[]	_tweens;
		public List<UITweener> _excludePlayingTweens;

		protected override void Awake()
		{
			// Tweens are gathered before base.Awake deactivates the object, and children already
			// inactive are not included.
			_tweens = GetComponentsInChildren<UITweener>();
			
			base.Awake();
		}

		protected override void Play()
		{
			base.Play();
			foreach (UITweener tween in _tweens)
			{
				tween.PlayForward();
				tween.ResetToBeginning();
				tween.PlayForward();
			}
		}

		public override bool IsPlaying()
		{
			if (!IsEnable())
			{
				return false;
			}
			foreach (UITweener tween in _tweens)
			{
				if (tween.enabled && !_excludePlayingTweens.Contains(tween))
				{
					return true;
				}
			}

			return false;
		}
	}
}
