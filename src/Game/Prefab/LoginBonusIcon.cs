/*
 * Shows one day of the login bonus. It hides itself when the reward count is zero; otherwise it
 * shows the reward and day label, sets the stamp animation to stamped or hidden, and can play and
 * poll the stamp-in animation.
 */
using UnityEngine;
using Game.Utility;

namespace Game.Prefab
{
	public class LoginBonusIcon : MonoBehaviour {

		public Animator _animator;
		public ViewPresent _viewPresent;
		public UILabel _labelDay;

		public void SetPresentParamater( uint ID, int num, bool stamped, string dayText )
		{
			// A count of zero means no reward for this day, so the icon is hidden and the rest is
			// skipped.
			if( num == 0 )
			{
				gameObject.SetActive( false );
				return;
			}

			gameObject.SetActive( true );

			_viewPresent.SetPresentParamater( ID, num );
			_labelDay.text = dayText;

			if( stamped ) _animator.Play( "Stamp_Wait" );
			else _animator.Play( "Stamp_Hidden" );
		}

		public void PlayInStamp()
		{
			_animator.Play( "Stamp_In" );
		}

		public bool IsPlayingInStamp()
		{
			return Evlalin.Utility.AnimatorIsPlaying( _animator, "Stamp_In" );
		}
	}
}
