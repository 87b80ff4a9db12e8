/*
 * Lowers the application's target frame rate after a period without touch input and restores it as
 * soon as a touch arrives. Update must be called every frame, and it moves between two states
 * through SetLowFrameRate, which applies the configured rate and resets the idle timer. Disabling
 * the switch or calling OnDestroy returns the game to the normal rate.
 */
using UnityEngine;

namespace Evlalin
{
	internal class VariableFrameRate
	{
		public const int defNormalFrameRate = 60;
		public const int defLowFrameRate = 20;
		public const float defNotInputTime = 5f;

		/// <summary>
		/// Seconds of continuous no-touch time accumulated while in the normal state.
		/// </summary>
		private float _notInputTime;

		private State _state;
		private bool _enabled;

		public int normalFrameRateConfig
		{
			get;
			set;
		}

		public int lowFrameRateConfig
		{
			get;
			set;
		}

		public float notInputTimeConfig
		{
			get;
			set;
		}

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				_enabled = value;
				if (!value)
				{
					SetLowFrameRate(false);
				}
			}
		}
		
		private enum State
		{
			NormalRate,
			LowRate,
			Max
		}

		public  VariableFrameRate()
		{
			// Assigning true through the setter leaves the frame rate untouched; only false
			// restores the normal rate.
			enabled = true;
			
			_notInputTime = 0.0f;
			_state = State.NormalRate;

			ResetConfig();
		}

		public void Update()
		{
			if (!_enabled) return;
			
			// Only touches count as input, so mouse or keyboard activity does not keep the normal
			// rate.
			bool bInput = (Input.touchCount > 0);

			switch (_state)
			{
				case State.NormalRate:
					if (bInput)
					{
						_notInputTime = 0.0f;
					}
					else
					{
						// With the default 5 seconds at 60 fps, about 300 untouched frames trigger
						// the switch.
						_notInputTime += Time.deltaTime;
						if (_notInputTime >= notInputTimeConfig)
						{
							SetLowFrameRate(true);
						}
					}
					break;
				case State.LowRate:
					if (bInput)
					{
						SetLowFrameRate(false);
					}
					break;
			}
		}

		public void OnDestroy()
		{
			if (_enabled)
			{
				SetLowFrameRate(false);
			}
		}
		
		public void ResetConfig()
		{
			_notInputTime = 0.0f;

			if(Backup.BackupData.IsInitialize())
			{
				// The normal rate follows the user's saved setting when backup data is ready,
				// otherwise it falls back to 60.
				normalFrameRateConfig = Backup.BackupData.userInfo.framerate;
			}
			else
			{
				normalFrameRateConfig = defNormalFrameRate;
			}

			lowFrameRateConfig = defLowFrameRate;
			notInputTimeConfig = defNotInputTime;
		}

		public void SetLowFrameRate(bool bLow)
		{
			if (bLow)
			{
				Application.targetFrameRate = lowFrameRateConfig;
				_state = State.LowRate;
			}
			else
			{
				Application.targetFrameRate = normalFrameRateConfig;
				_state = State.NormalRate;
			}
			Debug.Log("Update:FrameRate=" + Application.targetFrameRate);

			// Clearing the timer means the idle countdown restarts from zero after each switch.
			_notInputTime = 0.0f;
		}
	}
}
