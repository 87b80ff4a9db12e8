/*
 * Shakes this object sideways, with the swing shrinking over time, and runs zoom tweens on the
 * camera. StartShake arms a timer that Update advances each frame until _shakeTime runs out. Both
 * tweens are disabled in Start and are turned on only by StartZoomIn. Reset returns the position
 * and orthographic size to their rest values and stops both tweens.
 */
using UnityEngine;

namespace DungeonPlayScene
{
    public class DungeonCamera : MonoBehaviour
    {
        public Camera _camera;
        public UICamera _uiCamera;
        public TweenOrthoSize _tweenOrthoSize;
        public TweenPosition _tweenPosition;
        public int _shakeXRange;
        public float _shakeTime;
        public float _shakeTimeStep;


        #region unity
        void Start()
        {
            _bShake = false;
            _shakeTimeCount = 0.0f;
            _tweenOrthoSize.enabled = false;
            _tweenPosition.enabled = false;
        }

        void Update()
        {
            if (_bShake)
            {
                // Elapsed time is checked before the offset is computed, so a zero _shakeTime
                // stops at once and never divides by zero.
                if (_shakeTimeCount >= _shakeTime)
                {
                    transform.localPosition = Vector3.zero;
                    _bShake = false;
                }
                else
                {
                    Vector3 curPos = Vector3.zero;

                    float leftTime = _shakeTime - _shakeTimeCount;
                    // The ratio falls from 1 to 0 as the shake runs out: with _shakeTime 0.5 and
                    // 0.2 elapsed, ratio is 0.6, so a range of 10 gives an offset of 6.
                    float ratio = leftTime / _shakeTime;

                    // The side flips once per step: with step 0.05, elapsed 0.12 gives step 2
                    // (left) and 0.17 gives step 3 (right).
                    if (((int)(_shakeTimeCount / _shakeTimeStep) & 1) == 1)
                    {
                        curPos.x = curPos.x + _shakeXRange * ratio;
                        transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    }
                    else
                    {
                        curPos.x = curPos.x - _shakeXRange * ratio;
                        transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
                    }

                    transform.localPosition = curPos;
                }

                // The time is added after the offset is placed, so the first frame swings at full
                // range.
                _shakeTimeCount += Time.deltaTime;
            }
        }
        #endregion

        #region shake
        private bool _bShake;
        private float _shakeTimeCount;

        public void StartShake() { _bShake = true; _shakeTimeCount = 0.0f; }
        public bool IsShaking() { return _bShake; }
        #endregion

        public void StartZoomIn(Vector3 pos)
        {
            _tweenOrthoSize.enabled = true;
            // Rewinding before playing makes each call start the tween from its beginning.
            _tweenOrthoSize.ResetToBeginning();
            _tweenOrthoSize.PlayForward();

            _tweenPosition.enabled = true;
            _tweenPosition.ResetToBeginning();
            _tweenPosition.PlayForward();
        }

        public void Reset()
        {
            transform.localPosition = Vector3.zero;
            _camera.orthographicSize = 1.0f;

            _tweenOrthoSize.ResetToBeginning();
            _tweenOrthoSize.enabled = false;

            _tweenPosition.ResetToBeginning();
            _tweenPosition.enabled = false;
        }
    }
}
