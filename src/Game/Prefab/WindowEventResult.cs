/*
 * Shows a player's final result for an event. SetParameter looks up the event name, ranking name,
 * period, score prefix and unit in the tables, colours the rank by placement and sets up a banner.
 * Update plays a celebration sound once the base window reaches its Wait state, if SetParameter
 * asked for it. Buttons and the back key close the window with a ButtonKind code. Clicking the
 * banner opens a notice detail window through _windowManager, which Start prepares with
 * InitializePileUpManager.
 */
using Evlalin;
using Game.Utility;
using System;
using MinoType;
using UnityEngine;

namespace Game.Prefab
{
    /// <summary>
    /// イベント報酬画面
    /// </summary>
    public class WindowEventResult : Window
    {
        /// <summary>
        /// ボタン種別
        /// </summary>
        public enum ButtonKind
        {
            Info, //けってい

            Close, //ばってん

            Max,
            /// <summary>
            /// CloseWindow receives this -1 when OnClickButton gets a button name it does not know.
            /// </summary>
            None = -1
        }

        /// <summary>
        /// ウインドウ種別
        /// </summary>
        public enum WindowType
        {
            /// <summary>
            /// Notice (0) is the index handed to _windowManager.ShowWindow when the banner is
            /// clicked.
            /// </summary>
            Notice, // お知らせ詳細
        }

        [SerializeField]
        private UILabel _labelEventName;

        [SerializeField]
        private UILabel _labelRankingName;

        [SerializeField]
        private UILabel _labelDate;

        [SerializeField]
        private UISprite _spriteEventType;

        [SerializeField]
        private UILabel _labelRanking;

        [SerializeField]
        private UILabel _labelRankingUnit;

        [SerializeField]
        private UILabel _labelScorePre;

        [SerializeField]
        private UILabel _labelScore;

        [SerializeField]
        private UILabel _labelScoreUnit;

        [SerializeField]
        private BannerItem _banner;

        [SerializeField]
        private WindowManager _windowManager;

        [SerializeField]
        private ProgramText _programText;

        /// <summary>
        /// SetParameter sets this, and Update clears it after playing, so the sound plays once per
        /// SetParameter call.
        /// </summary>
        private bool _bPlaySE;
        private readonly string SeName = "SE_TOWN_COMMON_NOTICE_HAPPY";

        /// <summary>
        /// 初期化
        /// </summary>
        protected override void Start()
        {
            base.Start();

            // _windowManager is passed to the base class here, and OnClickBanner later opens the
            // notice window through this same manager.
            InitializePileUpManager(_windowManager);
        }

        /// <summary>
        /// 更新
        /// </summary>
        protected override void Update()
        {
            base.Update();

            // The sound waits until the base state is Wait, so it does not play in the states
            // before that.
            if (_state == WindowState.Wait)
            {
                if (_bPlaySE) {
                    SoundManager.PlaySE(SeName);
                    _bPlaySE = false;
                }
            }
        }

        protected override void OnOpen()
        {

		}

		protected override void OnClose()
        {

		}

        /// <summary>
        /// ボタン押下
        /// </summary>
        /// <param name="buttonName">ボタン名</param>
        public void OnClickButton(string buttonName)
        {
            // Unmatched names leave None, so the window still closes, with -1 as the result.
            ButtonKind action = ButtonKind.None;
            switch(buttonName)
            {
                case "Sprite_Btn_Info":action = ButtonKind.Info;break;
                case "Sprite_Btn_Back":action = ButtonKind.Close;break;
            }

            _manager.CloseWindow((int)action);
        }

        public void OnClickBanner(uint  bannerID)
        {
            int bridgeNoticeID;
            // A banner with no bridge notice ID does nothing when clicked.
            if (!Table.BannerTable.GetBridgeNoticeID(bannerID, out bridgeNoticeID))
            {
                return;
            }

            uint noticeID = Table.BannerTable.GetRelationID(bannerID);

            // The cast expects the window at the Notice index to be a WindowNoticeDetail; any
            // other type throws InvalidCastException.
            WindowNoticeDetail window = (WindowNoticeDetail)_windowManager.ShowWindow((int)WindowType.Notice);
            window.SetInfoParameter(bridgeNoticeID, noticeID, true);
        }

        protected override void OnAndroidBackKey()
        {
            this.OnClickButton("Sprite_Btn_Back");
        }

        public void SetParameter(uint eventID, int rank, int score, bool bPlaySE=true)
        {
            var eventScoreID = Table.EventTable.GetEventCompetitionScoreID(eventID);
            _bPlaySE = bPlaySE;

            _labelEventName.text = Table.EventTable.GetName(eventID);
            _labelRankingName.text = Table.EventCompetitionScoreTable.GetName(eventScoreID);
            var startTime = Table.EventTable.GetStartTime(eventID);
            // One second is taken off the end time, so an end at 00:00:00 is shown as the previous
            // day.
            var endTime = Table.EventTable.GetEndTime(eventID) - TimeSpan.FromSeconds(1);
            _labelDate.text = startTime.ToString("yyyy/MM/dd") + " ~ " + endTime.ToString("yyyy/MM/dd");

            _spriteEventType.spriteName = "EventMark_All";
            // The sprite name is assigned, but the sprite is then hidden.
            _spriteEventType.gameObject.SetActive(false);

            _labelRanking.text = rank.ToString();
            Color color = new Color32(255, 255, 255, 255);
            // This blue-grey is the bottom gradient for every rank other than 1, 2 or 3, including
            // 0 or negative values.
            Color colorUnit = new Color32(186, 214, 212, 255);
            if (rank == 1) {
                colorUnit = new Color32(255, 219, 2, 255);
            }
            else if (rank == 2) {
                colorUnit = new Color32(138, 189, 255, 255);
            }
            else if (rank == 3) {
                colorUnit = new Color32(255, 164, 67, 255);
            }
            // The top gradient is always white; only the bottom colour depends on the rank.
            _labelRanking.gradientTop = _labelRankingUnit.gradientTop = color;
            _labelRanking.gradientBottom = _labelRankingUnit.gradientBottom = colorUnit;

            _labelScore.text = score.ToString();
            // This is the same lookup as the one at the top of the method, giving the same ID.
            var competitionScoreID = Table.EventTable.GetEventCompetitionScoreID(eventID);
            var suffixType = Table.EventCompetitionScoreTable.GetSuffixType(competitionScoreID);
            // Only Floor scores get a prefix (program text 2); every other suffix type clears the
            // prefix label.
            switch (suffixType) {
            case SuffixType.Floor:
                _labelScorePre.text = _programText.GetText(2);
                break;
            default:
                _labelScorePre.text = string.Empty;
                break;
            }
            // RankingTopScene.Root.SuffixTypeToProgramTextNo maps the suffix type to the program
            // text shown as the unit.
            _labelScoreUnit.text = _programText.GetText(RankingTopScene.Root.SuffixTypeToProgramTextNo(suffixType));

            uint bannerID;
            // If the event has no banner, the banner keeps whatever parameters it had before.
            if (Table.BannerTable.GetIDByRelationID(eventID, out bannerID))
                _banner.SetParamater(bannerID);
        }
    }
}
