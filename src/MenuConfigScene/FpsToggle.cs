/*
 * Keeps a group of three toggles in step with the stored frame rate of 20, 30 or 60. Start
 * switches on the toggle that matches the user info, and OnChange writes the rate of the toggle
 * that was turned on back into the same user info object; nothing here saves it.
 */
using UnityEngine;

namespace MenuConfigScene
{
	// fps変更トグル
	public class FpsToggle : MonoBehaviour 
	{
		private enum Type 
		{
			Fps20,
			Fps30,
			Fps60,
			Max
		};
		/// <summary>
		/// Indexed by Type, so entry i belongs to _toggles[i].
		/// </summary>
		private readonly int[] framerateValues = new int[(int)Type.Max]
		{
			20,
			30,
			60
		};
		private Backup.BackupData.UserInfo _backupUserInfo = null;

		// セレクトトグル
		[SerializeField] private UIToggle[] _toggles = new UIToggle[(int)Type.Max];

		// スタート
		void Start()
		{
			//  現在どれが押されているか確認をかねて
			_backupUserInfo = Backup.BackupData.GetUserInfo();
			if( _backupUserInfo.framerate == framerateValues[0] )
			{
				_toggles[0].value = true;
			}
			else if( _backupUserInfo.framerate == framerateValues[1] )
			{
				_toggles[1].value = true;
			}
			else if( _backupUserInfo.framerate == framerateValues[2] )
			{
				_toggles[2].value = true;
			}
			// １度もユーザー情報が登録されてない場合
			else
			{
				// Any stored rate outside the three choices is replaced by 60 in the user info,
				// not only a missing one.
				_backupUserInfo.framerate = framerateValues[2];
				_toggles[2].value = true;
			}
		}

		// トグル変更
		public void OnChange()
		{
			// Toggles in a group also report being switched off; only the toggle turned on sets
			// the rate.
			if( UIToggle.current.value )
			{
				if( UIToggle.current.Equals( _toggles[0] ) )
				{
					Evlalin.Debug.Log("OnChange : Type.Fps20");
					_backupUserInfo.framerate = framerateValues[0];
				}
				else if( UIToggle.current.Equals( _toggles[1] ) )
				{
					Evlalin.Debug.Log("OnChange : Type.Fps30");
					_backupUserInfo.framerate = framerateValues[1];
				}
				else if( UIToggle.current.Equals( _toggles[2] ) )
				{
					Evlalin.Debug.Log("OnChange : Type.Fps60");
					_backupUserInfo.framerate = framerateValues[2];
				}
			}
		}
	}
}
