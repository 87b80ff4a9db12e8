/*
 * Lowers Unity's target frame rate while the screen goes untouched and restores it on the next
 * touch, with a forced rate that can override both. Update runs a small state machine between
 * NormalRate and LowRate, but only while variable mode is enabled. ForceRate freezes that machine
 * and keeps the requested low rate so it can be applied when forcing ends. The static entry points
 * forward to the singleton instance and do nothing until Initialize has run. Every rate change
 * goes through SetApplicationFrameRate.
 */
using UnityEngine;

namespace Evlalin
{
    public class FrameRateController : SingletonMonoBehaviour<FrameRateController>
    {
        public const int defNormalFrameRate = 60;
        public const int defLowFrameRate = 20;
        public const float defNotInputTime = 5.0f;

        /// <summary>
        /// Max is never a resting state: EnableForceFrameRate assigns it briefly so the ForceRate
        /// guards let the release through, and the called method then sets NormalRate or LowRate.
        /// </summary>
        private enum State
        {
            NormalRate,
            LowRate,
            ForceRate,

            Max
        };

        /// <summary>
        /// Static, so a second instance skips InitializeInstance; OnDestroy clears it so a later
        /// instance can initialize again.
        /// </summary>
        private static bool s_bInitialize = false;

        protected override void OnDestroy()
        {
            s_bInitialize = false;
            base.OnDestroy();
            // Restores the default rate so a low or forced rate does not outlive the controller.
            SetApplicationFrameRate(defNormalFrameRate, "OnDestroy");
        }

        private State _state = State.NormalRate;

        /// <summary>
        /// Gates Update; while false the rate changes only through explicit calls.
        /// </summary>
        private bool _isEnableVariable = false;
        /// <summary>
        /// Seconds of continuous no-touch spent in NormalRate; reset by a touch and by every
        /// SetLowFrameRate call.
        /// </summary>
        private float _notInputTime = 0.0f;

        private int _normalFrameRateConfig = defNormalFrameRate;
        private int _lowFrameRateConfig = defLowFrameRate;
        private float _notInputTimeConfig = defNotInputTime;
        /// <summary>
        /// Rate handed to SetVariableFrameRateCore when forcing ends; set from the low rate on
        /// entering ForceRate and overwritten by any variable request made while forced.
        /// </summary>
        private int _reserveRateFromForce;


        public void Update()
        {              
            if (!_isEnableVariable) {
                return;
            }
            
            // Only touches count as input; mouse or key input does not reset the idle timer.
            bool bInput = (Input.touchCount > 0);

            switch (_state)
            {
                case State.NormalRate:
                    if (bInput) {
                        _notInputTime = 0.0f;
                    } else {
                        // Example: at 60 fps deltaTime is about 0.0167, so with the 5.0 default
                        // the drop to the low rate comes after about 300 untouched frames.
                        _notInputTime += Time.deltaTime;

                        if (_notInputTime >= _notInputTimeConfig) {
                            this.SetLowFrameRate(true);
                        }
                    }
                    break;
                case State.LowRate:
                    if (bInput) {
                        this.SetLowFrameRate(false);
                    }
                    break;
                case State.ForceRate:
                    break;
            }
        }

        private void InitializeInstance()
        {
            if (s_bInitialize)
            {
                return;
            }

            // Keeps the controller alive across scene loads; variable mode starts off, so the rate
            // stays at 60 until a scene asks otherwise.
            DontDestroyOnLoad(gameObject);

            this.ResetParameter();
            _isEnableVariable = false;
            SetApplicationFrameRate(defNormalFrameRate, "InitializeInstance");


            s_bInitialize = true;
        }

        private void ResetParameter()
        {
            _notInputTime = 0.0f;

            // The normal rate comes from saved user info once the backup data reports itself
            // initialized, otherwise 60; the low rate and idle time always return to their
            // defaults.
            if (Backup.BackupData.IsInitialize())
            {
                _normalFrameRateConfig = Backup.BackupData.userInfo.framerate;
            }
            else
            {
                _normalFrameRateConfig = defNormalFrameRate;
            }

            _lowFrameRateConfig = defLowFrameRate;
            _notInputTimeConfig = defNotInputTime;
        }

        private void SetLowFrameRate(bool bLow)
        {
            // While forced, idle and touch transitions must not overwrite the forced rate.
            if (_state == State.ForceRate)
            {
                return;
            }

            if (bLow)
            {
                SetApplicationFrameRate(_lowFrameRateConfig,"SetLowFrameRate");
                _state = State.LowRate;
            }
            else
            {
                SetApplicationFrameRate(_normalFrameRateConfig, "SetLowFrameRate");                
                _state = State.NormalRate;
            }

            // After any switch, a full idle period must pass before the next drop.
            _notInputTime = 0.0f;
        }

        private void SetVariableFrameRateCore(int frameRate, bool bLowStart)
        {
            if (_state == State.ForceRate)
            {
                // The request is remembered rather than applied, so it takes effect on release.
                _reserveRateFromForce = frameRate;
                return;
            }

            // Example: with normal 60, a request of 30 enables variable mode, sets low to 30 and,
            // with bLowStart true, drops to 30 at once; a request of 60 or more makes low equal
            // normal and disables variable mode, which restores 60.
            if (frameRate < _normalFrameRateConfig)
            {
                EnableVariableFrameRate(true);

                _lowFrameRateConfig = frameRate;
                this.SetLowFrameRate(bLowStart);

            }
            else 
            {
                _lowFrameRateConfig = _normalFrameRateConfig;
                EnableVariableFrameRate(false);
            }           
        }

        private void SetForceFrameRateCore(int frameRate)
        {
            _state = State.ForceRate;
            // Saving the current low rate lets the release restore it, unless a variable request
            // made while forced replaces it.
            _reserveRateFromForce = _lowFrameRateConfig;
            SetApplicationFrameRate(frameRate,"SetForceFrameRateCore");
        }

        public static void Initialize()
        {
            SingletonMonoBehaviour<FrameRateController>.Instance.InitializeInstance();
        }

        public static bool IsInitialize()
        {
            return s_bInitialize;
        }

        public static bool IsEnableVariableFrameRate()
        {
            if(IsInitialize())
            {
                return SingletonMonoBehaviour<FrameRateController>.Instance._isEnableVariable;
            }
            return false;
        }

        public static void EnableVariableFrameRate(bool enabled)
        {
            if (IsInitialize())
            {
                SingletonMonoBehaviour<FrameRateController>.Instance._isEnableVariable = enabled;

                // Disabling also returns to the normal rate, except in ForceRate, where
                // SetLowFrameRate returns without change.
                if (!SingletonMonoBehaviour<FrameRateController>.Instance._isEnableVariable)
                {
                    SingletonMonoBehaviour<FrameRateController>.Instance.SetLowFrameRate(false);
                }
            }
        }

        public static void SetSceneStartParameter(int lowFrameRate)
        {
            if (IsInitialize())
            {
                EnableVariableFrameRate(true);
                SingletonMonoBehaviour<FrameRateController>.Instance.ResetParameter();

                // A positive value becomes the scene's low rate but the scene starts at the normal
                // rate (bLowStart false); zero or less disables variable mode and returns to the
                // normal rate.
                if (lowFrameRate > 0)
                {
                    SingletonMonoBehaviour<FrameRateController>.Instance.SetVariableFrameRateCore(lowFrameRate,false);

                }
                else
                {
                    EnableVariableFrameRate(false);
                }
            }
        }

        public static void SetVariableFrameRate(int frameRate)
        {
            if (IsInitialize())
            {
                SingletonMonoBehaviour<FrameRateController>.Instance.SetVariableFrameRateCore(frameRate, true);
            }
        }

        public static void EnableForceFrameRate(bool enabled,int frameRate)
        {
            if (IsInitialize())
            {
                if (enabled)
                {
                    SingletonMonoBehaviour<FrameRateController>.Instance.SetForceFrameRateCore(frameRate);
                }
                else
                {
                    // On release, variable mode reapplies the reserved rate and drops low at once
                    // if it is below normal; otherwise the normal rate comes back.
                    if (IsEnableVariableFrameRate())
                    {
                        SingletonMonoBehaviour<FrameRateController>.Instance._state = State.Max;
                        SingletonMonoBehaviour<FrameRateController>.Instance.SetVariableFrameRateCore(SingletonMonoBehaviour<FrameRateController>.Instance._reserveRateFromForce,true);
                    }
                    else
                    {
                        SingletonMonoBehaviour<FrameRateController>.Instance._state = State.Max;
                        SingletonMonoBehaviour<FrameRateController>.Instance.SetLowFrameRate(false);
                    }
                }
            }
        }

        private static bool IsDebagSetting(ref int frameRate)
        {
            return false;
        }

        public static void SetApplicationFrameRate(int frameRate, string calledFunction = "")
        {
            Application.targetFrameRate = frameRate;
            // Logs the value read back from Application.targetFrameRate together with the caller
            // label.
            Debug.Log(string.Format("Update:FrameRate={0}:at {1}", UnityEngine.Application.targetFrameRate, calledFunction) );
        }

        public static int GetApplicationFrameRate()
        {
            return Application.targetFrameRate;
        }

    }

}
