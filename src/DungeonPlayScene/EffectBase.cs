/*
 * Base for pooled visual effects. Objects start inactive. Play moves an effect to a world
 * position, activates it and schedules its sound effects. Subclasses override IsPlaying so a pool
 * can tell when to reclaim an instance.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	public class EffectBase : MonoBehaviour
	{
		[System.Serializable]
		public class PlaySEInfo
		{
			public string seLabel;
			public float delay;
		}
		public PlaySEInfo[] _playSEInfos;

		protected virtual void Awake()
		{
			SetEnable(false);
		}

		protected virtual void Start()
		{
		}

		protected virtual void Update()
		{
		}

		public virtual void Play(Vector3 position)
		{
			transform.position = position;
			Play();
		}

		protected virtual void Play()
		{
			gameObject.SetActive(true);
			foreach (PlaySEInfo info in _playSEInfos)
			{
				// Entries with a null or empty label are skipped; each delay is passed on as that
				// sound's frame delay.
				if (info.seLabel != null && info.seLabel != string.Empty)
				{
					Evlalin.SoundManager.PlaySEFrameDelay(info.seLabel, info.delay);
				}
			}
		}

		public virtual bool IsPlaying()
		{
			// The base has nothing to wait on, so a plain EffectBase counts as finished right
			// after Play.
			return false;
		}

		public void SetEnable(bool enable)
		{
			gameObject.SetActive(enable);
		}

		public bool IsEnable()
		{
			return gameObject.activeSelf;
		}
	}
}
