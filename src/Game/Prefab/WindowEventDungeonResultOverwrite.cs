/*
 * Shows this run's competition score counting up from 0 beside the best score, and marks a new
 * record once counting ends. SetInfo fills the labels, remaining time and banner, and sets the
 * counting length, the sound mode and the record flag. Update then steps through phases: it waits
 * for the window to open, pauses 0.5 s, counts the score up over the counting length, then stops.
 * StartIncrement and FinisheIncrement swap the OK and skip buttons and start or stop the
 * continuous sound. The skip button only moves the timer forward, so the next Update frame does
 * the finishing.
 */
using Evlalin;
using Game.Utility;
using UnityEngine;

namespace Game.Prefab
{
    public class WindowEventDungeonResultOverwrite : Window
    {
        [System.Serializable]
        public struct Score
        {
            public UILabel labelValue;
            public UILabel labelSuffixH;
            public UILabel labelSuffixB;
        }

        private enum WindowType
        {
            Notice,
        }

        private enum CountSEType
        {
            Once,
            Continue,
        }

        private enum Phase
        {
            WindowAnimationWait,
            FrameWait,
            IncrementWait,
            None,
        }

        /// <summary>
        /// Scores up to this value play a short sound on each change of the shown number; higher
        /// scores use one continuous sound.
        /// </summary>
        private const int countSEOnceBorder = 42;

        public Score _scoreThisTime;
        public Score _scoreBest;
        public UILabel _labelScoreName;
        public GameObject _gameObjectNewRecord;
        public GameObject _gameObjectLeftTime;
        public GameObject _gameObjectTimeUp;
        public BannerItem _banner;
        public BoxCollider _colliderOk;
        public BoxCollider _colliderSkip;
        public WindowManager _windowManager;
        public ProgramText _programTextSuffix;
        public ProgramText _programTextDateDisplay;
        public ProgramText _programTextWindow;

        private int _pointThisTime;
        private CountSEType _countSEType;
        private int _countSEOncePlayPoint;
        /// <summary>
        /// SetInfo does not set this, so a new instance starts at WindowAnimationWait, the enum's
        /// first value.
        /// </summary>
        private Phase _phase;
        private float _waitTime;
        private float _waitTimer;
        private float _incrementTime;
        private float _incrementTimer;
        private bool _newRecord;

        protected override void Start()
        {
            //オブジェクトの初期化
            base.Start();

            InitializePileUpManager(_windowManager);
        }
        
        public void SetInfo(uint eventID, int pointBest, int pointThisTime)
        {
            _pointThisTime = pointThisTime;

            // Same curve as the dungeon result window. A score of 5 gives 0.3 + 2.7 × (1 − 0.875^5
            // ≈ 0.513) ≈ 1.62 s, and large scores approach 3 s.
            _incrementTime = 0.3f + 2.7f * (1.0f - Mathf.Pow(0.875f, (float)_pointThisTime));
            _incrementTimer = 0.0f;
            _waitTime = 0.5f;
            _waitTimer = 0.0f;

            if (_pointThisTime <= countSEOnceBorder)
            {
                _countSEType = CountSEType.Once;
                // Starts at 0 to match the counter's starting value, so the first sound plays only
                // when the shown score moves off 0.
                _countSEOncePlayPoint = 0;
            }
            else
            {
                _countSEType = CountSEType.Continue;
            }

            _labelScoreName.text = Table.EventCounterTable.GetName(Table.EventTable.GetEventCounterID(eventID));

            //残時間表示
            bool isValid = Table.EventTable.IsOpenEvent(eventID, GameNetworkManager.GetNowTime());
            _gameObjectLeftTime.SetActive(isValid);
            _gameObjectTimeUp.SetActive(!isValid);
            if (isValid)
            {
                string strDate;//年月日
                string strDay;//日数
                string strReuse;//再使用時間
                DateTimeToString.GetFutureRelativeString(GameNetworkManager.GetNowTime(), Table.EventTable.GetEndTime(eventID),
                    _programTextDateDisplay, out strDate, out strDay, out strReuse);
                // The child objects must carry these exact names; if Find returns null,
                // GetComponent throws.
                _gameObjectLeftTime.transform.Find("Labe_After").GetComponent<UILabel>().text = strDate;
                _gameObjectLeftTime.transform.Find("Label_Day").GetComponent<UILabel>().text = strDay + strReuse;
            }

            //バナー
            uint bannerID;
            if (Table.BannerTable.GetIDByRelationID(eventID, out bannerID))
            {
                _banner.SetParamater(bannerID);
            }
                        
            uint competitionScoreID = Table.EventTable.GetEventCompetitionScoreID(eventID);
            _scoreBest.labelValue.text = pointBest.ToString();
            // This run's value starts at 0 and is raised by Update. Its suffixes copy the best
            // score's, since both come from the same competition score entry.
            _scoreThisTime.labelValue.text = 0.ToString();
            _scoreBest.labelSuffixH.text = SuffixTextID.GetHeadText(_programTextSuffix, Table.EventCompetitionScoreTable.GetSuffixType(competitionScoreID));
            _scoreThisTime.labelSuffixH.text = _scoreBest.labelSuffixH.text;
            _scoreBest.labelSuffixB.text = SuffixTextID.GetBottomText(_programTextSuffix, Table.EventCompetitionScoreTable.GetSuffixType(competitionScoreID));
            _scoreThisTime.labelSuffixB.text = _scoreBest.labelSuffixB.text;

            // The comparison is strictly greater, so tying the best is not a new record. The
            // marker stays hidden until FinisheIncrement.
            _newRecord = _pointThisTime > pointBest;
            _gameObjectNewRecord.SetActive(false);
        }

        protected override void Update()
        {
            base.Update();

            switch (_phase)
            {
                case Phase.WindowAnimationWait:
                    if (!IsOpen())
                    {
                        break;
                    }
                    _phase = Phase.FrameWait;
                    break;

                case Phase.FrameWait:
                    if (_waitTimer < _waitTime)
                    {
                        _waitTimer += Time.deltaTime;
                        break;
                    }
                    StartIncrement();
                    _phase = Phase.IncrementWait;
                    break;

                case Phase.IncrementWait:
                    _incrementTimer += Time.deltaTime;
                    int score;
                    // Linear share of the score, truncated: a score of 10 counted over 2 s shows 5
                    // after 1 s. The timer is advanced before the check, so a skip that sets it to
                    // exactly the length still finishes on the next frame.
                    if (_incrementTimer <= _incrementTime)
                    {
                        score = (int)(_pointThisTime * (_incrementTimer / _incrementTime));
                    }
                    else
                    {
                        // 加算完了
                        FinisheIncrement();
                        score = _pointThisTime;
                        _phase = Phase.None;
                    }
                    _scoreThisTime.labelValue.text = NumberText.GetText(score);

                    // In Once mode the sound plays on each change of the shown score, including
                    // the final frame if the value changes then.
                    if (_countSEType == CountSEType.Once
                        && _countSEOncePlayPoint != score)
                    {
                        SoundManager.PlaySE("SE_TOWN_RESTAURANT_COUNTER_01");
                        _countSEOncePlayPoint = score;
                    }
                    break;

                case Phase.None:
                    break;
            }
        }

        public void StartIncrement()
        {
            _colliderOk.enabled = false;
            _colliderSkip.enabled = true;
            if (_countSEType == CountSEType.Continue)
            {
                SoundManager.PlaySE("SE_UICOMMON_COUNTER_01");
            }
        }

        public void FinisheIncrement()
        {
            _colliderOk.enabled = true;
            _colliderSkip.enabled = false;
            if (_countSEType == CountSEType.Continue)
            {
                SoundManager.StopSE("SE_UICOMMON_COUNTER_01");
            }

            // Plays tweens on the marker and on its three named children, which must exist under
            // these names.
            if (_newRecord == true)
            {
                _gameObjectNewRecord.SetActive(true);
                var bundle = new BundleTween(_gameObjectNewRecord);
                bundle.Play();
                bundle = new BundleTween(_gameObjectNewRecord.transform.Find("Sprite_NewRecordFlash").gameObject);
                bundle.Play();
                bundle = new BundleTween(_gameObjectNewRecord.transform.Find("Sprite_NewRecordEffe1").gameObject);
                bundle.Play();
                bundle = new BundleTween(_gameObjectNewRecord.transform.Find("Sprite_NewRecordEffe2").gameObject);
                bundle.Play();

                Evlalin.SoundManager.PlaySE("SE_TOWN_GACHA_NEW_FIT", 0.2f);
            }
        }

        /// <summary>
        /// Sets the timer to the full length; the next IncrementWait frame passes that length and
        /// runs FinisheIncrement.
        /// </summary>
        public void OnClickButtonSkip()
        {
            _incrementTimer = _incrementTime;
        }

        public void OnClickButtonOK()
        {
            _manager.CloseWindow(0);
        }

        /// <summary>
        /// Opens the notice window only for banners linked to a notice, passing the banner's
        /// relation ID with the notice ID.
        /// </summary>
        public void OnClickBanner(uint bannerID)
        {
            int noticeID = 0;
            if (!Table.BannerTable.GetBridgeNoticeID(bannerID, out noticeID))
            {
                return;
            }
            uint workID = Table.BannerTable.GetRelationID(bannerID);
            WindowNoticeDetail windowNoticeDetail = (WindowNoticeDetail)_windowManager.ShowWindow((int)WindowType.Notice);
            windowNoticeDetail.SetInfoParameter(noticeID, workID, true);
        }
    }
}
