/*
 * Drives the escape ring UI. Start sets the finish time to the last use time plus the recast
 * duration. Update compares that finish time with GameNetworkManager's current time each frame,
 * showing the wait object and a countdown until time runs out. It then shows the ready object and
 * stops checking.
 */
using UnityEngine;
using PlayData;

using System;

namespace Game
{
	public class EscapeRingRecastTime : MonoBehaviour
	{
		public GameObject _gameObjectReady;
		public GameObject _gameObjectWait;
		public UILabel _labelLeftTime;
		private DateTime _recastFinishTime;
		private bool _active = true;

		private void Awake()
		{
		}

		private void Start()
		{
			_recastFinishTime = MenuData.GetMainInfo().escapeRingLastUseTime + Defines.EscapeRingRecastTime;
		}

		private void Update()
		{
			if (_active)
			{
				TimeSpan timeSpan = _recastFinishTime - GameNetworkManager.GetNowTime();
				// Once remaining time reaches zero, _active stays false, so this component never
				// switches back to waiting.
				_active = timeSpan > new TimeSpan(0, 0, 0, 0);
				_gameObjectReady.SetActive(!_active);
				_gameObjectWait.SetActive(_active);
				if (_active)
				{
					SetLeftTime(timeSpan);
				}
			}
		}

		private void SetLeftTime(TimeSpan leftTime)
		{
			if (!(leftTime <= new TimeSpan(0, 0, 0, 0)))
			{
				string text = leftTime.ToString();
				// Cuts fractional seconds from TimeSpan.ToString, turning "01:02:03.4560000" into
				// "01:02:03".
				int num = text.IndexOf(".");
				if (num >= 0)
				{
					text = text.Substring(0, num);
				}
				if (_labelLeftTime.text != text)
				{
					_labelLeftTime.text = text;
				}
			}
		}
	}
}
