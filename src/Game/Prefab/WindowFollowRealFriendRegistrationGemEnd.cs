/*
 * Final notice window that shows a user name and a gem count, then adds that count to the player's
 * gems. SetInfo must run before the window opens, because on the first open frame Update plays a
 * sound and adds _addGemNum one time, using 0 if SetInfo has not run.
 */
using UnityEngine;
using Evlalin;

namespace Game.Prefab
{
	public class WindowFollowRealFriendRegistrationGemEnd : Window
	{
		[SerializeField][Header("●Object Property")][Tooltip("テキスト")]		private UILabel          	_labelText;
		[SerializeField][Tooltip("ジェム")]			private UILabel          	_labelGem;
	
		[SerializeField] public ProgramText                                     _componentProgramText;
	
		private bool				_isPlaySE = false;
		private int _addGemNum = 0;

		public enum ReturnButtonIndex
		{
			OK,
			Max
		}

		public void PushButtonOKCallback()
		{
			_manager.CloseWindow((int)ReturnButtonIndex.OK);
		}

		public void SetInfo( string userName , int displayGemNum )
		{
			_labelText.text = string.Format( _componentProgramText.GetText(0) , userName );
			_labelGem.text = displayGemNum.ToString();
			// The same number is both shown and later added, so the label matches the gems
			// granted.
			_addGemNum = displayGemNum;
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
				Evlalin.SoundManager.PlaySE("SE_TOWN_COMMON_NOTICE_HAPPY");
				_isPlaySE = true;
				// The gems are added here, not in SetInfo, and only once because the flag is set
				// first.
				PlayData.MenuData.userPropertyInfo.AddGem( _addGemNum , 0 );
			}
		}
		
	}
}
