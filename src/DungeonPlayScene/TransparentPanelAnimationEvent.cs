/*
 * Passes the transparent panel animation's single event to the listener stored by
 * SetEventListener; Unity animation events can call TransparentEvent by name, and it does nothing
 * while no listener is set.
 */
using UnityEngine;
namespace DungeonPlayScene
{
	public class TransparentPanelAnimationEvent : MonoBehaviour {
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
		
		public void TransparentEvent()
		{
			if( _animeEventListener != null )
			{
				_animeEventListener.OnTransparent();
			}
		}
		
		public interface IAnimationEventListener
		{
			void OnTransparent();
		}
	}
}
