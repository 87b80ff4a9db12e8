/*
 * Plays the boss-appearance animation with the same boss sprite on the main and effect sprites.
 * Play activates the object and restarts the BossAppeared_In state. Update deactivates the object
 * once the animator stops, and a click dismisses it early. IsPlaying therefore reports whether the
 * object is still active.
 */
using UnityEngine;

using Evlalin.Extensions;

namespace DungeonPlayScene
{
	public class EffectAppearBoss : MonoBehaviour
	{
		public Animator _animator;
		public UISprite _monsterSprite;
		public UISprite _monsterSpriteEffect;

		private void Update()
		{
			if (!_animator.IsPlaying())
			{
				gameObject.SetActive(false);
			}
		}

		public void Play(UIAtlas atlas, string spriteName)
		{
			SetTexture(atlas, spriteName);
			Play();
		}

		public void Play()
		{
			gameObject.SetActive(true);
			_animator.gameObject.SetActive(true);
			// Layer -1 with normalized time 0 restarts the state from its start even when it is
			// already playing.
			_animator.Play("BossAppeared_In", -1, 0.0f);
		}

		public bool IsPlaying()
		{
			return gameObject.activeSelf;
		}

		protected void SetTexture(UIAtlas atlas, string spriteName)
		{
			_monsterSprite.atlas = atlas;
			_monsterSprite.spriteName = spriteName;
			_monsterSpriteEffect.atlas = atlas;
			_monsterSpriteEffect.spriteName = spriteName;
		}

		public void OnClick()
		{
			gameObject.SetActive(false);
		}
	}
}
