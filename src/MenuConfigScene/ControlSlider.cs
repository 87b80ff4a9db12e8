/*
 * Drives one volume slider in the config menu. Set picks the sound category and loads the stored
 * level, and the plus and minus buttons step the slider by one percent. OnValueChange shows the
 * truncated percentage, applies it to the sound manager and writes it back into the user info. A
 * click sound plays only for drag changes, because button presses and the first change are
 * silenced through two flags.
 */
using UnityEngine;
using Backup;
using Evlalin;

namespace MenuConfigScene
{
	// ボリューム調整クラス
	public class ControlSlider : MonoBehaviour 
	{
		/// <summary>
		/// Max is the unset value; while _volumeType is Max, OnValueChange updates only the label
		/// and touches no volume or user info.
		/// </summary>
		public enum VolumeType
		{
			BGM,
			SE,
			VOICE,
			Max,
		};

		private Backup.BackupData.UserInfo _userInfo = null;
		private VolumeType _volumeType = VolumeType.Max;

		[SerializeField] private UISlider _slider = null;
		[SerializeField] private UILabel _labelPercent = null;

		// 増減量
		private readonly float AddVolume = 0.01f;
		private bool _bPushBtn = false;

		// 初期化中
		private bool _bInitialize = true;

		// [+]ボタン押し
		public void OnClickPlus()
		{
			// Below one step the slider jumps to 0.011 rather than 0.01, so the truncated percent
			// reads 1: 0.011 * 100 = 1.1, shown as 1.
			_slider.value = _slider.value < AddVolume ? AddVolume + 0.001f : _slider.value + AddVolume;

			// １００％を上限にする
			if( _slider.value > 1.0f )
				_slider.value = 1.0f;
			
			// Tells the next OnValueChange not to play the click sound for this button-driven
			// change.
			_bPushBtn = true;
		}

		// [-]ボタン押し
		public void OnClickMinus()
		{
			_slider.value = _slider.value - AddVolume;

			// Anything under one step snaps to zero, e.g. 0.015 - 0.01 = 0.005 becomes 0.0.
			if( _slider.value < AddVolume )
				_slider.value = 0.0f;

			_bPushBtn = true;
		}

		// 値の変化
		public void OnValueChange()
		{
			// Truncates rather than rounds, so 0.499 shows as 49.
			string strPercent = ((int)(_slider.value * 100.0f)).ToString();

			// 値が変化している、ボタン押しでないとき
			if( strPercent != _labelPercent.text && !_bPushBtn && !_bInitialize  )
				SoundManager.PlaySE ("SE_TOWN_RESTAURANT_COUNTER_01");

			// Both flags are one-shot: each silences only the single change that follows it.
			_bPushBtn = false;
			_bInitialize = false;

			_labelPercent.text = strPercent;

			// 種別毎進行
			switch( _volumeType )
			{
			case VolumeType.BGM:
				// ボリュームを設定
				SoundManager.SetCategoryVolumeForSetting( SoundType.BGM, _slider.value );
				// The BGM slider also sets the ME category, so both share one level, but only
				// volumeBGM is stored.
				SoundManager.SetCategoryVolumeForSetting( SoundType.ME, _slider.value );
				_userInfo.volumeBGM = _slider.value;
				break;

			case VolumeType.SE:
				// ボリュームを設定
				SoundManager.SetCategoryVolumeForSetting( SoundType.SE, _slider.value );
				_userInfo.volumeSE = _slider.value;
				break;

			case VolumeType.VOICE:
				// ボリュームを設定
				SoundManager.SetCategoryVolumeForSetting( SoundType.VOICE, _slider.value );
				_userInfo.volumeVoice = _slider.value;
				break;
			}
		}

		// 音量種別を指定
		public void Set( VolumeType type )
		{
			_volumeType = type;

			// 現在ユーザー情報
			_userInfo = BackupData.GetUserInfo();

			// 指定タイプに合わせて設定変更
			switch( type )
			{
			case VolumeType.BGM:	_slider.value = _userInfo.volumeBGM;	break;
			case VolumeType.SE:		_slider.value = _userInfo.volumeSE;		break;
			case VolumeType.VOICE:	_slider.value = _userInfo.volumeVoice;	break;
			}
		}
	}
}
