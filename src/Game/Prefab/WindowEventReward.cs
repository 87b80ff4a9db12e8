/*
 * Shows the reward table for an event ranking. SetParameter fills the rank and reward labels, sets
 * the detail label to fixed text, and stamps the current local date and time as the last update. A
 * local flag chooses between two layouts. The lucky layout hides the range markers, shows the
 * lucky mark and colours the top three ranks; the other layout shows paired rank numbers. The back
 * button closes the window through the manager with a ButtonKind code.
 */
using Evlalin;
using UnityEngine;

namespace Game.Prefab
{
    /// <summary>
    /// イベント交換画面
    /// </summary>
    public class WindowEventReward : Window
    {
        /// <summary>
        /// ボタン種別
        /// </summary>
        public enum ButtonKind
        {
            Close, //ばってん

            Max,
            None = -1
        }


        /// <summary>
        /// RewardMax sizes the default arrays, but Unity fills serialized arrays from the
        /// inspector, so their real lengths come from the prefab.
        /// </summary>
        private const int RewardMax = 6;
        [SerializeField]
        private UILabel[] _labelRewards = new UILabel[RewardMax];

        private const int RankingColorMax = 3;
        /// <summary>
        /// The loops below index this array from 0 to RankingFromMax - 1.
        /// </summary>
        [SerializeField]
        private UILabel[] _labelRankings = new UILabel[RewardMax];
        /// <summary>
        /// Only indexes 0 to 2 are used, and only in the lucky layout's colouring.
        /// </summary>
        [SerializeField]
        private UILabel[] _labelRankingUnits = new UILabel[RankingColorMax];

        [SerializeField]
        private GameObject[] _goFromNumbers = new GameObject[RewardMax];

        private const int RankingFromMax = 5;
        [SerializeField]
        private UILabel[] _labelRankingFroms = new UILabel[RankingFromMax];

        [SerializeField]
        private UILabel _labelDetail;

        [SerializeField]
        private UILabel _labelLastUpdateDate;

        [SerializeField]
        private UILabel _labelLastUpdateTime;

        [SerializeField]
        private UISprite _spriteRuckyMark;
        

        /// <summary>
        /// 初期化
        /// </summary>
        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// 更新
        /// </summary>
        protected override void Update()
        {
            base.Update();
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
            // Any name other than the back button leaves None, so CloseWindow gets -1.
            ButtonKind action = ButtonKind.None;
            switch(buttonName)
            {
                case "Sprite_Btn_Back":action = ButtonKind.Close;break;
            }

            _manager.CloseWindow((int)action);
        }

        public void SetParameter() {
            var bIsLucky = false;

            _labelDetail.text = "イベント詳細";

            // The date and the time come from two separate reads of DateTime.Now.
            _labelLastUpdateDate.text = System.DateTime.Now.ToString("yyyy/MM/dd");
            _labelLastUpdateTime.text = System.DateTime.Now.ToString("HH:mm");

            if (bIsLucky) {

                foreach (var goFromNumber in _goFromNumbers) {
                    goFromNumber.SetActive(false);
                }

                _spriteRuckyMark.gameObject.SetActive(true);

                Color[] colorUnits = {
                    new Color32(255, 219, 2, 255),
                    new Color32(138, 189, 255, 255),
                    new Color32(255, 194, 97, 255),
                };
                _labelRankings[0].gradientBottom = _labelRankingUnits[0].gradientBottom = colorUnits[0];
                _labelRankings[1].gradientBottom = _labelRankingUnits[1].gradientBottom = colorUnits[1];
                _labelRankings[2].gradientBottom = _labelRankingUnits[2].gradientBottom = colorUnits[2];

                // The lucky layout numbers the ranks one by one, 1 to 5.
                for (var i = 0; i < RankingFromMax; i++) {
                    _labelRankings[i].text = (i + 1).ToString();
                }
                for (var i = 0; i < _labelRewards.Length; i++) {
                    _labelRewards[i].text = "報酬";
                }
            }
            else {
                // The other layout shows pairs of ranks: i = 0 gives "1" and "2", and i = 4 gives
                // "9" and "10". Both arrays need at least five entries.
                for (var i = 0; i < RankingFromMax; i ++ ) {
                    _labelRankings[i].text = (2 * i + 1).ToString();
                    _labelRankingFroms[i].text = (2 * i + 2).ToString();
                }
                // Every reward label gets the same fixed text.
                for (var i = 0; i < _labelRewards.Length; i++) {
                    _labelRewards[i].text = "報酬";
                }

                _spriteRuckyMark.gameObject.SetActive(false);
            }
        }
    }
}
