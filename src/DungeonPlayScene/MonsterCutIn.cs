/*
 * Plays a monster attack cut-in and reports its attack moment back to the caller. PlayAttack
 * restarts the Attack animation at startSpeed and stores a callback. The animation event
 * component, given this object as its listener in Start, calls OnCutInAttackEffect, which runs
 * that callback. Update deactivates the object once the animator stops, which ends IsPlaying.
 */
using UnityEngine;

using Evlalin;

namespace DungeonPlayScene
{
	public class MonsterCutIn : MonoBehaviour, MonsterCutInAnimationEvent.IAnimationEventListener
	{
		public Animator _cutInAnimator;
		public MonsterCutInAnimationEvent _cutInAnimationEvent;
		public UISprite _monsterSprite;

		public delegate void AttackEffectEventHandler();
		private AttackEffectEventHandler _attackEffectCallback;
		private float _startSpeed = 1.0f;
		public float startSpeed
		{
			set{	_startSpeed = value;}
			get{	return _startSpeed;	}
		}
		
		private void Awake()
		{
		}

		private void Start()
		{
			_cutInAnimationEvent.SetEventListener(this);
		}

		private void Update()
		{
			if (!Evlalin.Utility.AnimatorIsPlaying(_cutInAnimator))
			{
				gameObject.SetActive(false);
			}
		}

		public void PlayAttack(UIAtlas atlas, string spriteName, AttackEffectEventHandler attackEffectCallback)
		{
			SetTexture(atlas, spriteName);
			PlayAttack(attackEffectCallback);
		}
		
		public void PlayAttack( AttackEffectEventHandler attackEffectCallback)
		{
			//一度非アクティブにすることで、このスクリプトのUpdate感覚を早くする
			gameObject.SetActive(false);
			gameObject.SetActive(true);
			// The callback is replaced on every call, so only the latest caller is notified.
			_attackEffectCallback = attackEffectCallback;
			_cutInAnimator.gameObject.SetActive(true);
			_cutInAnimator.Play("Attack", -1, 0);
			// startSpeed is read on each call, so changing it affects the next PlayAttack rather
			// than one already running.
			_cutInAnimator.speed = startSpeed;
		}

		public bool IsPlaying()
		{
			return gameObject.activeSelf;
		}

		public void SetTexture(UIAtlas atlas, string spriteName)
		{
			_monsterSprite.atlas = atlas;
			_monsterSprite.spriteName = spriteName;
		}

		public void OnCutInAttackEffect()
		{
			if (_attackEffectCallback != null)
			{
				_attackEffectCallback();
			}
		}
	}
}
