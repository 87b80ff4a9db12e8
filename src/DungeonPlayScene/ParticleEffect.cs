/*
 * An effect made only of particle systems. Play clears and restarts every child system, and
 * IsPlaying is true while the object is active and any system reports isPlaying.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	public class ParticleEffect : EffectBase
	{
		private ParticleSystem[] _particles;

		protected override void Awake()
		{
			// Systems are collected before base.Awake deactivates the object, so children already
			// inactive are not included.
			_particles = GetComponentsInChildren<ParticleSystem>();
			
			base.Awake();
		}

		protected override void Start()
		{
		}

		protected override void Play()
		{
			base.Play();
			foreach (ParticleSystem particle in _particles)
			{
				particle.Stop();
				particle.Clear();
				particle.Play();
			}
		}

		public override bool IsPlaying()
		{
			if (!IsEnable())
			{
				return false;
			}
			
			foreach (ParticleSystem particle in _particles)
			{
				if (particle.isPlaying)
				{
					return true;
				}
			}

			return false;
		}
	}
}
