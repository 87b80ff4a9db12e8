/*
 * Shows the point gain from an event dungeon run and animates a counter from the earlier point
 * total up to the current one. SetInfo classifies the event as reach-point or competition-score
 * and points a shared set of private label references at one of two layouts. It then fills titles,
 * suffixes, remaining time and banner. Update waits for the window to open and for SetInfo, starts
 * the count through StartIndent, pauses half a second, then interpolates the shown total while
 * shrinking the "+N" label. Counting ends in FinisheIndent, either when its time runs out or
 * through SkipFinished. For reach-point events, GetNextTarget and SetNextLabel keep the next
 * reward goal and the remaining distance to it in step with the counter.
 */
using Evlalin;
using Evlalin.Extensions;
using Game.Utility;
using UnityEngine;

namespace Game.Prefab
{
    public class WindowEventDungeonResult : Window
    {
        public GameObject _gameObjectResult1;
        public UILabel _labelCounter1;
        public UILabel _labelP1;
        public UILabel _labelB1;
        public UILabel _labelPlus1;
        public UILabel _labelWhatNext;
        public UILabel _labelCounterNext;
        public UILabel _labelPNext;
        public UILabel _labelBNext;
        public UILabel _labelCompleted;
        public GameObject _gameObjectResult2;
        public UILabel _labelCounter2;
        public UILabel _labelP2;
        public UILabel _labelB2;
        public UILabel _labelPlus2;
        public BoxCollider _colliderOk;
        public BoxCollider _colliderSkip;
        public UILabel _labelEventTitle1;
        public UILabel _labelBaseTitle1;
        public BannerItem _banner1;
        public UILabel _labelEventTitle2;
        public UILabel _labelBaseTitle2;
        public BannerItem _banner2;
        public ProgramText _programTextSuffix;
        public WindowManager _windowManager;
        public GameObject _gameObjectLeftTime1;
        public GameObject _gameObjectEnd1;
        public UILabel _labelNextReward1;
        public GameObject _gameObjectLeftTime2;
        public GameObject _gameObjectEnd2;
        public ProgramText _programTextDateDisplay;
        public ProgramText _programTextWindow;

        /// <summary>
        /// Gains up to and including this many points play a short sound each time the shown total
        /// changes. Larger gains play one sound for the whole count, started in Update and stopped
        /// in FinisheIndent.
        /// </summary>
        private const int countSESingleBorder = 42;

        /// <summary>
        /// Aliases that SetInfo takes from either the layout-1 or the layout-2 fields, so the rest
        /// of the class works on one layout without branching. _labelNextReward stays null for
        /// competition-score events.
        /// </summary>
        private UILabel _labelCounter;
        private UILabel _labelP;
        private UILabel _labelB;
        private UILabel _labelPlus;
        private UILabel _labelEventTitle;
        private UILabel _labelBaseTitle;
        private GameObject _gameObjectLeftTime;
        private GameObject _gameObjectEnd;
        private UILabel _labelNextReward;
        private BannerItem _banner;
        /// <summary>
        /// Tween on the "+N" label. SetInfo holds it at its start, StartIndent plays it, a timed
        /// finish reverses it, and a skip stops it outright.
        /// </summary>
        private BundleTween _bundleTweenPlus;
        /// <summary>
        /// _indentIsStart flips once, when counting begins. _indentIsActive stays true only while
        /// counting, so Update goes idle after FinisheIndent.
        /// </summary>
        private bool _indentIsStart;
        private bool _indentIsActive;
        /// <summary>
        /// _pointStart begins as the caller's earlier total and is moved to _pointEnd when counting
        /// finishes; _pointPlus is the gain between them.
        /// </summary>
        private int _pointStart;
        private int _pointPlus;
        private int _pointEnd;
        private int _pointNext;
        private string _rewardNameNext;
        /// <summary>
        /// Counting length and the fixed pause before it, each paired with an elapsed-time
        /// accumulator advanced by Time.deltaTime.
        /// </summary>
        private float _pointAddTime;
        private float _pointAddTimer;
        private float _pointWaitTime;
        private float _pointWaitTimer;
        private bool _isExistNext;
        private bool _useCountSESingle;
        private bool _playCountSE;
        /// <summary>
        /// Last total for which the per-step sound played, so the sound plays once per change of
        /// the shown value.
        /// </summary>
        private int _pointOld;
        private bool _isInitialize;

        private uint _eventID = Defines.InvalidID;
        private EventType _eventType;

        private enum EventType
        {
            NotEvent,
            ReachPoint,
            CompetitionScore
        }

        public enum WindowType
        {
            Notice
        }

        public enum TypeResult
        {
            None = -1,
            DungeonClear,
            Cook,
            EatShareFood,
            Max
        }

        /// <summary>
        /// Runs the base setup, then hands _windowManager to InitializePileUpManager; OnClickBanner
        /// shows the notice window through that same manager.
        /// </summary>
        protected override void Start()
        {
            //オブジェクトの初期化
            base.Start();

            InitializePileUpManager(_windowManager);
        }

        /// <summary>
        /// Must run before counting can start, since Update waits for _isInitialize. The current
        /// total is read from PlayData and the gain is the difference from beforePoint, so the
        /// stored total must already include this run.
        /// </summary>
        public void SetInfo(uint eventID, int beforePoint)
        {
            _eventID = eventID;

            // An event of neither kind leaves _eventType at NotEvent, and the switch below would set
            // no labels. The code after it reads _labelBaseTitle and _labelPlus, so the method
            // returns early in that case.
            if (Table.ConvertID.IsValid(eventID))
            {
                if (Table.ConvertID.IsValid(Table.EventTable.GetEventReachScoreID(eventID)))
                {
                    _eventType = EventType.ReachPoint;
                }
                else if (Table.ConvertID.IsValid(Table.EventTable.GetEventCompetitionScoreID(eventID)))
                {
                    _eventType = EventType.CompetitionScore;
                }
                else
                {
                    Evlalin.Debug.LogFormat("<color=red>[WindowEventDungeonResult] Event not PointEvent.</color>");
                }
            }
            else
            {
                Evlalin.Debug.LogFormat("<color=red>[WindowEventDungeonResult] Event not PointEvent.</color>");
            }

            if (_eventType == EventType.NotEvent)
            {
                return;
            }

            //インデント
            _pointStart = beforePoint;
            _pointEnd = PlayData.EventData.GetPoint(eventID);
            _pointPlus = _pointEnd - beforePoint;
            // Counting length grows with the gain toward a 3-second cap. A gain of 0 gives 0.3 s;
            // a gain of 8 gives 0.3 + 2.7 × (1 − 0.875^8 ≈ 0.344) ≈ 2.07 s; gains in the hundreds
            // come out at nearly 3 s.
            _pointAddTime = 0.3f + 2.7f * (1.0f - Mathf.Pow(0.875f, (float)_pointPlus));
            _pointAddTimer = 0.0f;
            _pointWaitTime = 0.5f;
            _pointWaitTimer = 0.0f;

            // Zero and negative gains also take this branch, so they never start the continuous
            // sound.
            if (_pointPlus <= countSESingleBorder)
            {
                _useCountSESingle = true;
                _pointOld = _pointStart;
            }

            switch (_eventType)
            {
                // Reach-point events use layout 1, which also shows the next reward goal. The goal
                // is looked up from the starting total before SetNextLabel reads it.
                case EventType.ReachPoint:

                    //次の報酬の情報セット
                    GetNextTarget(_pointStart);

                    //メインオブジェクト、サブオブジェクト、共通オブジェクトの初期化
                    _gameObjectResult1.SetActive(true);
                    _gameObjectResult2.SetActive(false);
                    _labelCounter = _labelCounter1;
                    _labelP = _labelP1;
                    _labelB = _labelB1;
                    _labelPlus = _labelPlus1;
                    _labelEventTitle = _labelEventTitle1;
                    _labelBaseTitle = _labelBaseTitle1;
                    _gameObjectLeftTime = _gameObjectLeftTime1;
                    _gameObjectEnd = _gameObjectEnd1;
                    _labelNextReward = _labelNextReward1;
                    _banner = _banner1;
                    SetNextLabel(_pointStart);

                    uint reachScoreID = Table.EventTable.GetEventReachScoreID(_eventID);
                    // One suffix type supplies the head and bottom text for both the main counter
                    // and the next-goal counter.
                    _labelB.text = SuffixTextID.GetHeadText(_programTextSuffix, Table.EventReachScoreTable.GetSuffixType(reachScoreID));
                    _labelBNext.text = SuffixTextID.GetHeadText(_programTextSuffix, Table.EventReachScoreTable.GetSuffixType(reachScoreID));
                    _labelP.text = SuffixTextID.GetBottomText(_programTextSuffix, Table.EventReachScoreTable.GetSuffixType(reachScoreID));
                    _labelPNext.text = SuffixTextID.GetBottomText(_programTextSuffix, Table.EventReachScoreTable.GetSuffixType(reachScoreID));

                    break;

                // Competition-score events use layout 2, which has no next-reward display.
                // _labelNextReward is therefore cleared, and the next-goal code runs only for
                // reach-point events.
                case EventType.CompetitionScore:
                  
                    //メインオブジェクト、サブオブジェクト、共通オブジェクトの初期化
                    _gameObjectResult1.SetActive(false);
                    _gameObjectResult2.SetActive(true);
                    _labelCounter = _labelCounter2;
                    _labelP = _labelP2;
                    _labelB = _labelB2;
                    _labelPlus = _labelPlus2;
                    _labelEventTitle = _labelEventTitle2;
                    _labelBaseTitle = _labelBaseTitle2;
                    _gameObjectLeftTime = _gameObjectLeftTime2;
                    _gameObjectEnd = _gameObjectEnd2;
                    _labelNextReward = null;
                    _banner = _banner2;

                    uint competitionScoreID = Table.EventTable.GetEventCompetitionScoreID(_eventID);
                    _labelB.text = SuffixTextID.GetHeadText(_programTextSuffix, Table.EventCompetitionScoreTable.GetSuffixType(competitionScoreID));
                    _labelP.text = SuffixTextID.GetBottomText(_programTextSuffix, Table.EventCompetitionScoreTable.GetSuffixType(competitionScoreID));

                    break;
            }

            _labelBaseTitle.text = Table.EventCounterTable.GetName(Table.EventTable.GetEventCounterID(_eventID));
            _labelEventTitle.text = Table.EventTable.GetName(eventID);

            //残時間表示
            bool isValid = Table.EventTable.IsOpenEvent(_eventID, GameNetworkManager.GetNowTime());
            // Exactly one of the remaining-time and ended indicators is shown.
            _gameObjectLeftTime.SetActive(isValid);
            _gameObjectEnd.SetActive(!isValid);
            if (isValid)
            {
                string strDate;//年月日
                string strDay;//日数
                string strReuse;//再使用時間
                DateTimeToString.GetFutureRelativeString(GameNetworkManager.GetNowTime(), Table.EventTable.GetEndTime(_eventID),
                    _programTextDateDisplay, out strDate, out strDay, out strReuse);
                // The child objects must carry these exact names; if Find returns null,
                // GetComponent throws. strDay and strReuse are joined into one label.
                _gameObjectLeftTime.transform.Find("Labe_After").GetComponent<UILabel>().text = strDate;
                _gameObjectLeftTime.transform.Find("Label_Day").GetComponent<UILabel>().text = strDay + strReuse;
            }

            //バナー
            uint bannerID;
            // With no banner entry for the event, the banner is left unchanged.
            if (Table.BannerTable.GetIDByRelationID(eventID, out bannerID))
            {
                _banner.SetParamater(bannerID);
            }

            // Built after the alias switch because it targets the chosen layout's plus label.
            // Stopping it at time 0 holds it in its start state until StartIndent.
            _bundleTweenPlus = new BundleTween(_labelPlus.gameObject);
            _bundleTweenPlus.Stop(0.0f);
            _labelCounter.text = NumberText.GetText(_pointStart);
            _labelPlus.text = "+" + _pointPlus.ToString();
            _isInitialize = true;
        }

        /// <summary>
        /// Each frame does nothing until the window is open and SetInfo has run. Then StartIndent
        /// runs once, a 0.5 s pause passes, and counting continues while _indentIsActive holds.
        /// </summary>
        protected override void Update()
        {
            base.Update();

            if (!_indentIsStart)
            {
                if (!IsOpen() || !_isInitialize)
                {
                    return;
                }
                StartIndent();
            }

            if (_pointWaitTimer < _pointWaitTime)
            {
                _pointWaitTimer += Time.deltaTime;
                return;
            }

            if (!_indentIsActive)
            {
                return;
            }

            // The continuous sound starts on the first counting frame, and only for gains over the
            // border; _playCountSE keeps it from restarting.
            if (_pointPlus != 0 && !_useCountSESingle && !_playCountSE)
            {
                SoundManager.PlaySE("SE_UICOMMON_COUNTER_01");
                _playCountSE = true;
            }

            _pointAddTimer += Time.deltaTime;

            int addpt, newPoint, nextPoint;
            // Once the counting length is passed, the total snaps to _pointEnd and the plus label
            // to +0. This frame's labels are still written after FinisheIndent, so the counter
            // ends in NumberText form.
            if (_pointAddTimer > _pointAddTime)
            {
                newPoint = _pointEnd;
                nextPoint = 0;
                FinisheIndent();
                _bundleTweenPlus.PlayReverse();
            }
            else
            {
                // Linear share of the gain. With a gain of 10, a length of 2 s and 1 s elapsed,
                // addpt is 5, so the counter shows start + 5 and the plus label +5. The cast
                // truncates, so the full total appears only on the finishing frame.
                addpt = (int)(_pointPlus * (_pointAddTimer / _pointAddTime));
                newPoint = _pointStart + addpt;
                nextPoint = _pointPlus - addpt;
            }

            if (_useCountSESingle && newPoint != _pointOld)
            {
                _pointOld = newPoint;
                SoundManager.PlaySE("SE_TOWN_RESTAURANT_COUNTER_01");
            }

            if (_eventType == EventType.ReachPoint)
            {
                //次の報酬情報更新の判定
                if (_isExistNext == true && newPoint >= _pointNext)
                {
                    GetNextTarget(newPoint);
                }

                SetNextLabel(newPoint);
            }
            _labelPlus.text = "+" + nextPoint.ToString();
            _labelCounter.text = NumberText.GetText(newPoint);
        }

        /// <summary>
        /// Called from Update once the window is open. It swaps the buttons so that only skip can
        /// be clicked during counting, and starts the plus-label tween.
        /// </summary>
        public void StartIndent()
        {
            _indentIsActive = true;
            _indentIsStart = true;
            _colliderOk.enabled = false;
            _colliderSkip.enabled = true;
            _bundleTweenPlus.Play();
        }

        /// <summary>
        /// Moves the start total to the end and clears _indentIsActive, so Update stops counting.
        /// It then re-enables OK instead of skip and stops the continuous sound. For reach-point
        /// events it also refreshes the goal and distance from the final total.
        /// </summary>
        public void FinisheIndent()
        {
            _pointStart = _pointEnd;
            _indentIsActive = false;
            _labelCounter.text = _pointEnd.ToString();
            _colliderOk.enabled = true;
            _colliderSkip.enabled = false;
            SoundManager.StopSE("SE_UICOMMON_COUNTER_01");
            if (_eventType == EventType.ReachPoint)
            {
                GetNextTarget(_pointEnd);
                SetNextLabel(_pointEnd);
            }
        }

        /// <summary>
        /// Skip handler: finishes at once and stops the plus-label tween at time 0 rather than
        /// reversing it.
        /// </summary>
        public void SkipFinished()
        {
            FinisheIndent();
            _bundleTweenPlus.Stop(0.0f);
        }

        public void OnClickButton()
        {
            _manager.CloseWindow(0);
        }

        /// <summary>
        /// Opens the notice window only for banners linked to a notice, passing the banner's
        /// relation ID with the notice ID. The cast expects the window at the Notice index to be a
        /// WindowNoticeDetail.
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


        /// <summary>
        /// Looks up the next reach-score reward for pointNow. A null result means no goal is left,
        /// so the goal is cleared and _isExistNext turns off.
        /// </summary>
        public void GetNextTarget(int pointNow)
        {
            uint reachScoreID = Table.EventTable.GetEventReachScoreID(_eventID);
            Table.EventReachScoreTable.RewardInfo reachRewardInfo = Table.EventReachScoreTable.GetNextRewardInfo(reachScoreID, pointNow);

            if (reachRewardInfo != null)
            {
                _isExistNext = true;
                _pointNext = reachRewardInfo._goalPoint.value;
                _rewardNameNext = GetRewardName(reachRewardInfo);
            }
            else
            {
                _isExistNext = false;
                _pointNext = 0;
                _rewardNameNext = string.Empty;
            }
        }

        /// <summary>
        /// With a goal, shows the distance to it (goal 100 at total 80 shows 20) plus the reward
        /// name when the layout has that label. Without a goal, hides every next-goal label and
        /// shows the completed label.
        /// </summary>
        public void SetNextLabel(int pointNow)
        {
            if (_isExistNext == true)
            {
                int step = _pointNext - pointNow;
                _labelCounterNext.text = NumberText.GetText(step);

                if (_labelNextReward != null)
                {
                    _labelNextReward.gameObject.SetActive(true);
                    _labelNextReward.text = _rewardNameNext;
                }
            }
            else
            {
                _labelWhatNext.gameObject.SetActive(false);
                _labelCounterNext.gameObject.SetActive(false);
                _labelPNext.gameObject.SetActive(false);
                _labelBNext.gameObject.SetActive(false);
                if (_labelNextReward != null)
                {
                    _labelNextReward.gameObject.SetActive(false);
                }
                _labelCompleted.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Builds a display name from the package's first reward ID, so _rewardIDs must hold at
        /// least one entry. Entries with other IDs are skipped. The name comes from the table that
        /// matches the target ID's type and is empty for an unknown type.
        /// </summary>
        private string GetRewardName(Table.EventReachScoreTable.RewardInfo reachRewardInfo)
        {
            uint rewardID = reachRewardInfo._rewardIDs[0].value;
            uint targetID = Table.RewardTable.GetTargetID(rewardID);
            string rewardName = string.Empty;
            int rewardNum = 0;

            for (int iii = 0; iii < reachRewardInfo._rewardIDs.Count; iii++)
            {
                if (rewardID != reachRewardInfo._rewardIDs[iii].value)
                {
                    continue;
                }

                targetID = Table.RewardTable.GetTargetID(rewardID);

                switch (Table.ConvertID.GetIDType(targetID))
                {
                    case MinoType.IDType.CharaID:
                        rewardName = Table.CharaTable.GetName(targetID);
                        break;
                    case MinoType.IDType.EquipmentID:
                        rewardName = Table.EquipmentTable.GetName(targetID);
                        break;
                    case MinoType.IDType.FoodID:
                        rewardName = Table.FoodTable.GetName(targetID);
                        break;
                    case MinoType.IDType.IngredientID:
                        rewardName = Table.IngredientTable.GetName(targetID);
                        break;
                    case MinoType.IDType.CookwareID:
                        rewardName = Table.CookwareTable.GetName(targetID);
                        break;
                    case MinoType.IDType.GoodsID:
                        rewardName = Table.GoodsTable.GetName(targetID);
                        break;

                    default:
                        Evlalin.Debug.LogFormat("{0} Illigal TargetID {1}" ,
                            "WindowEventDungeonResult.GetRewardName()" , targetID);

                        rewardName = string.Empty;
                        break;
                }
                
                // rewardNum ends up as the count of the last matching entry.
                rewardNum = Table.RewardTable.GetNum(rewardID);
            }

            // Counts above 1 go through the window text at the DungeonClear index (0), with the
            // name and count; a count of 1 returns the bare name.
            if (rewardNum > 1)
            {
                return _programTextWindow.GetText((uint)TypeResult.DungeonClear , false , rewardName , rewardNum);
            }

            return rewardName;
        }
    }
}
