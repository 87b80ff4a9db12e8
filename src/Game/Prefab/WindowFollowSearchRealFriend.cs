/*
 * Waiting window that starts a connecting sound on its first open frame and stops it when the
 * window closes or the quit button is pressed.
 */
using UnityEngine;
using Evlalin;

namespace Game.Prefab
{
	public class WindowFollowSearchRealFriend : Window
	{
		private bool				_isPlaySE = false;
		private string				_nameSE = "SE_UICOMMON_CONNECTING";
	
		protected override void OnClose()
		{
			base.OnClose();

			SoundManager.StopSE( _nameSE );
		}

		public void PushButtonQuitCallback()
		{
			// Closes with result 1; the sound is stopped here as well as in OnClose.
			_manager.CloseWindow(1);
			SoundManager.StopSE( _nameSE );
		}

		protected override void Start()
		{
			base.Start();
		}
		
		protected override void Update()
		{
			base.Update();

			if( _isPlaySE == false && IsOpen() )
			{
				// Started once with the extra arguments 0.0f and -1, and kept playing until it is
				// stopped by name.
				SoundManager.PlaySE( _nameSE , 0.0f , -1 );
				_isPlaySE = true;
			}
		}
		
	}
}
