/*
 * An effect that may span many child objects. Awake collects every Animator, ParticleSystem and
 * UITweener below it, and Play restarts them all together. IsPlaying stays true while any of them
 * is still running. Tweens listed in _excludePlayingTweens still play but do not keep the effect
 * counted as playing.
 */
using System.Collections.Generic;
using UnityEngine;

using Evlalin;

namespace DungeonPlayScene
{
	/* ダメージ表示、他のエフェクトなどGameObjectが広範囲に渡る可能性が出た際に使ってください */
	public class MultiEffect : EffectBase
	{
		public string _animationStateName;
		private Animator[] _animators;
		private ParticleSystem[] _particles;
		private UITweener[] _tweens;
		public List<UITweener> _excludePlayingTweens;

		protected override void Awake()
		{
			// Children are gathered before base.Awake deactivates the object;
			// GetComponentsInChildren skips children that are already inactive, so those are never
			// driven.
			_animators = GetComponentsInChildren<Animator>();
			_particles = GetComponentsInChildren<ParticleSystem>();
			_tweens = GetComponentsInChildren<UITweener>();
			
			base.Awake();
		}

		protected override void Start()
		{
		}

		protected override void Play()
		{
			base.Play();

			if (_animators != null)
			{
				foreach (Animator animator in _animators)
				{
					// Every animator jumps to the same state name, so each child animator needs a
					// state with that name.
					animator.Play(_animationStateName);
				}
			}
			if (_particles != null)
			{
				foreach (ParticleSystem particle in _particles)
				{
					// Stop and Clear drop leftover particles so each Play starts a fresh burst.
					particle.Stop();
					particle.Clear();
					particle.Play();
				}
			}
			if (_tweens != null)
			{
				foreach (UITweener tween in _tweens)
				{
					tween.PlayForward();
					tween.ResetToBeginning();
					tween.PlayForward();
				}
			}
		}

		public override bool IsPlaying()
		{
			if (!IsEnable())
			{
				return false;
			}
			
			if (_animators != null)
			{
				foreach (Animator animator in _animators)
				{
					if (Evlalin.Utility.AnimatorIsPlaying(animator))
					{
						return true;
					}
				}
			}
			if (_particles != null)
			{
				foreach (ParticleSystem particle in _particles)
				{
					if (particle.isPlaying)
					{
						return true;
					}
				}
			}
			if (_tweens != null)
			{
				foreach (UITweener tween in _tweens)
				{
					// _excludePlayingTweens must not be null here, or Contains throws
					// NullReferenceException.
					if (tween.enabled && !_excludePlayingTweens.Contains(tween))
					{
						return true;
					}
				}
			}

			return false;
		}
	}
}
