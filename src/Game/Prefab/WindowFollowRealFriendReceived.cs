/*
 * Notice window that fills text 0 of its ProgramText with a name and closes with OK as the result.
 * Update plays a notice sound once, on the first frame the window is open; the flag is never
 * reset, so each instance plays it only one time.
 */
using UnityEngine;
using System;
using Evlalin;

namespace Game.Prefab
{
	public class WindowFollowRealFriendReceived : Window
	{
		[SerializeField][Header("●Object Property")][Tooltip("テキスト")]		private UILabel          	_labelText;

		[SerializeField] public ProgramText                                     _componentProgramText;

		private bool				_isPlaySE = false;

		public enum ReturnButtonIndex
		{
			OK,
			Max
		}

		public void PushButtonOKCallback()
		{
			_manager.CloseWindow((int)ReturnButtonIndex.OK);
		}

        public void SetRealFriendName( string name )
        {
            // The label is optional; without it the name is not shown.
            if( _labelText )
                _labelText.text = string.Format( _componentProgramText.GetText(0) , name );

        }

		protected override void Start()
		{
			base.Start();
		}
		
		protected override void Update()
		{
			base.Update();

			// Runs on the first frame IsOpen is true, and the flag stops it from running again.
			if( _isPlaySE == false && IsOpen() )
			{
				Evlalin.SoundManager.PlaySE("SE_TOWN_COMMON_NOTICE_HAPPY");
				_isPlaySE = true;
			}
		}
		
	}
}
