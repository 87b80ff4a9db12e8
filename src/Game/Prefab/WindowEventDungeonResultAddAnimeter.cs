/*
 * Drives a count-up animation on a result screen: a point label climbs from a starting value to
 * that value plus a gain, while an optional second label counts the gain down to zero. The owner
 * calls Initialize, then Start, then Update once per frame until Update returns false. Update
 * first runs down a wait timer, then steps through phases: play the optional appear effects, wait
 * for their tweens to end, interpolate the count over a duration that grows with the gain, and
 * finish. Skip moves the count timer to its end, so the next Increment frame lands on the final
 * value.
 */
using System.Collections.Generic;
using UnityEngine;
using Evlalin;
using Game.Utility;


namespace Game.Prefab
{
    /// <summary>
    /// Eventリザルトで使う現在ポイントを加算処理するもの
    /// </summary>
    public class WindowEventDungeonResultAddAnimeter
    {
        /// <summary>
        /// Pairs an optional object, whose tween bundle is created stopped, with an optional sound
        /// label; a null object or an empty label skips that part, so an effect can be sound-only
        /// or visual-only.
        /// </summary>
        public class AppearEffect
        {
            private GameObject _gameObject;
            private BundleTween _bundleTween;
            private string _soundLabel = string.Empty;

            public AppearEffect(GameObject gameObject, string soundLabel)
            {
                _gameObject = gameObject;
                _soundLabel = soundLabel;

                if (_gameObject != null)
                {
                    _bundleTween = new BundleTween(_gameObject);
                    _bundleTween.Stop();
                }
            }

            public void Play()
            {
                if (_gameObject != null)
                {
                    _gameObject.SetActive(true);
                    _bundleTween.Play();
                }

                if (_soundLabel != string.Empty)
                {
                    Evlalin.SoundManager.PlaySE(_soundLabel);
                }
            }

            public void Stop()
            {
                if (_gameObject != null)
                {
                    _bundleTween.Stop();
                    _gameObject.gameObject.SetActive(false);
                }
            }

            /// <summary>
            /// A null object never counts as playing, so sound-only effects do not hold up the
            /// EffectWait phase.
            /// </summary>
            public bool IsPlaying()
            {
                if (_gameObject != null && _bundleTween.IsPlaying())
                {
                    return true;
                }
                return false;
            }
        }

        public float apperEffectWaitTime
        {
            get { return _apperEffectWaitTime; }
            set { _apperEffectWaitTime = value; }
        }

        /// <summary>
        /// Phases advance from Start to End; None is both the state before Start and the state
        /// after End, and IsActive reports false only in None.
        /// </summary>
        enum Phase
        { 
            Start,
            EffectWait,
            Increment,
            End,
            None,
        };
        private Phase _phase = Phase.None;

        /// <summary>
        /// Gains up to this value use one short sound per changed number instead of the looping
        /// counter sound.
        /// </summary>
        const int countSEOnceBorder = 42;
        enum CountSEType
        {
            Once,       // 1回だけ
            Continue,   // 鳴りやむまでずっと
        };
        private CountSEType _countSEType = CountSEType.Continue;

        private UILabel _labelPoint;
        private UILabel _labelPlus;
        private int _pointBefore;
        private int _pointAfter;
        private int _pointPlus;
        private int _pointCurrent;
        private float _waitTime;
        private float _waitTimer;
        private float _incrementTime;
        private float _incrementTimer;
        /// <summary>
        /// Pause in seconds between the appear effects ending and the count-up starting.
        /// </summary>
        private float _apperEffectWaitTime = 0.2f;
        private int _countSEOncePlayPoint;

        /// <summary>
        /// Empty by default, so EffectWait passes on its first frame when no effects are given.
        /// </summary>
        private List<AppearEffect> _apperEffects = new List<AppearEffect>();

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize(int pointBefore, int pointPlus, UILabel labelPoint, UILabel labelPlus, List<AppearEffect> appearEffects = null)
        {
            _labelPoint = labelPoint;
            _labelPlus = labelPlus;
            if (appearEffects != null)
            {
                _apperEffects = appearEffects;
            }

            _pointBefore = pointBefore;
            _pointAfter = pointBefore + pointPlus;
            _pointCurrent = pointBefore;
            _pointPlus = pointPlus;
            // Duration eases from 0.3 s toward 3.0 s as the gain rises: a gain of 0 gives 0.3 s, 1
            // gives 0.3 + 2.7 × 0.125 ≈ 0.64 s, and 10 gives 0.3 + 2.7 × (1 − 0.263) ≈ 2.29 s.
            _incrementTime = 0.3f + 2.7f * (1 - Mathf.Pow(0.875f, _pointPlus));
            _incrementTimer = 0f;

            // A gain of 42 selects the one-shot sound while 43 keeps the looping one; the last
            // played value starts at the before value, so frames where the count has not moved yet
            // stay silent.
            if (_pointPlus <= countSEOnceBorder)
            {
                _countSEType = CountSEType.Once;
                _countSEOncePlayPoint = _pointBefore;
            }     
        }

        /// <summary>
        /// 更新
        /// </summary>
        public bool Update()
        {
            // A pending wait takes the whole frame, so the phase logic runs only after it has
            // elapsed, and Update reports true during it whatever the phase.
            if (_waitTimer < _waitTime)
            {
                _waitTimer += Time.deltaTime;
                return true;
            }

            switch (_phase)
            {
                case Phase.Start:
                {
                    // エフェクト演出を開始
                    SetPoint(_pointCurrent, _pointPlus);

                    foreach (AppearEffect appearEffect in _apperEffects)
                    {
                        appearEffect.Play();
                    }

                    _phase = Phase.EffectWait;
                } break;
                case Phase.EffectWait:
                {
                    // エフェクト終了待ち
                    bool isEnd = true;
                    foreach (AppearEffect appearEffect in _apperEffects)
                    {
                        if (appearEffect.IsPlaying())
                        {
                            isEnd = false;
                            break;
                        }
                    }
                    if (isEnd)
                    {
                        _waitTime = _apperEffectWaitTime;
                        _waitTimer = 0f;

                        _phase = Phase.Increment;
                    }      
                } break;
                case Phase.Increment:
                {
                    // カウントアップ演出
                    if (_incrementTimer == 0f && _countSEType == CountSEType.Continue)
                    {
                        SoundManager.PlaySE("SE_UICOMMON_COUNTER_01", 0f, -1);
                    }

                    _incrementTimer += Time.deltaTime;

                    int nextValue;
                    int nextValuePlus;
                    if (_incrementTimer <= _incrementTime)
                    {
                        // Elapsed share of the gain, truncated toward zero: a gain of 10 over
                        // about 2.29 s at 1.0 s gives 10 × 0.437 → 4, showing before + 4 and +6.
                        int valueChange = (int)((float)_pointPlus * (_incrementTimer / _incrementTime));
                        nextValue = _pointBefore + valueChange;
                        nextValuePlus = _pointPlus - valueChange;
                    }
                    else
                    {
                        // Past the duration the labels snap to the exact final values, so
                        // truncation never leaves the count short.
                        nextValue = _pointAfter;
                        nextValuePlus = 0;

                        if (_countSEType == CountSEType.Continue)
                        {
                            SoundManager.StopSE("SE_UICOMMON_COUNTER_01");
                        }

                        foreach (AppearEffect appearEffect in _apperEffects)
                        {
                            appearEffect.Stop();
                        }

                        // Adds a 0.1 s wait before the End frame, during which Update still
                        // returns true.
                        _waitTime = 0.1f;
                        _waitTimer = 0f;

                        _phase = Phase.End;
                    }
                    SetPoint(nextValue, nextValuePlus);

                    // SE再生
                    if (_countSEType == CountSEType.Once)
                    {
                        // Plays only on frames where the shown value changed, so at most one tick
                        // per frame however far the value jumped.
                        if (_countSEOncePlayPoint != nextValue)
                        {
                            SoundManager.PlaySE("SE_TOWN_RESTAURANT_COUNTER_01");
                            _countSEOncePlayPoint = nextValue;
                        }
                    }
                } break;
                // Setting None here makes IsActive, and so this same Update call, return false.
                case Phase.End:
                {
                    _phase = Phase.None;
                } break;
                case Phase.None:
                {

                } break;
            }

            return IsActive();
        }

        /// <summary>
        /// 演出開始
        /// </summary>
        public void Start()
        {
            _waitTime = 0f;
            _waitTimer = 0f;

            _phase = Phase.Start;
        }

        /// <summary>
        /// スキップ
        /// </summary>
        public void Skip()
        {
            // Any positive frame time then pushes the timer past the duration, so the next
            // Increment frame takes the final branch; called before Increment, it makes the first
            // Increment frame finish at once.
            _incrementTimer = _incrementTime;
        }

        /// <summary>
        /// 現在の値を取得
        /// </summary>
        public int GetPoint()
        {
            return _pointCurrent;
        }

        /// <summary>
        /// 動作中チェック
        /// </summary>
        public bool IsActive()
        {
            return _phase != Phase.None;
        }

        /// <summary>
        /// ポイント設定
        /// </summary>
        private void SetPoint(int point, int pointPlus)
        {
            _pointCurrent = point;
            _labelPoint.text = NumberText.GetText(_pointCurrent);

            if (_labelPlus != null)
            {
                _labelPlus.text = "+" + NumberText.GetText(pointPlus);
            }
        }
    }
}
