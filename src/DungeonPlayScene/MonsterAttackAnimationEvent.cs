/*
 * Relays a monster attack animation's two events, hit effect and damage, to the listener stored by
 * SetEventListener. Each public method can be called by a Unity animation event and does nothing
 * while no listener is set.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	public class MonsterAttackAnimationEvent : MonoBehaviour {
		private IAnimationEventListener _animeEventListener;
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}
		
		public void SetEventListener(IAnimationEventListener listener)
		{
			_animeEventListener = listener;
		}
		
		public void HitEffectEvent()
		{
			if( _animeEventListener != null )
			{
				_animeEventListener.OnHitMonsterAttack();
			}
		}
		public void DamageEvent()
		{
			if( _animeEventListener != null )
			{
				_animeEventListener.OnDamageMonsterAttack();
			}
		}
		
		
		public interface IAnimationEventListener
		{
			void OnHitMonsterAttack();	
			void OnDamageMonsterAttack();
		}
	}
}
