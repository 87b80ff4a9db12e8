/*
 * Shows a confirmation that compares the food a restaurant is already sharing with the food about
 * to replace it, along with how long the current share still runs. SetInfo receives both foods in
 * one Info struct and hands each one to its own FoodInfo panel. It passes the window's ProgramText
 * so the panels can format their maximum counts. The remaining time is 48 hours after the old
 * share time minus the network clock. Yes or No closes the window with the matching
 * ReturnPushButton value, the back key acts as No, and a nested balloon manager shows skill
 * details.
 */
using UnityEngine;
using Evlalin;
using Table;
using Network;
using LitJson;
using Backup;
using MinoType;
using Game.Utility;
using Debug = Evlalin.Debug;

namespace Game.Prefab
{
    /// <summary>
    /// レストラン飯共有上書きPREFAB
    /// </summary>
    public class WindowRestaurantEatShareOverwrite : Window
    {
        /// <summary>
        /// One food panel; its UI references are serialized for the inspector, while ProgramText is
        /// left out and set on every SetInfo call.
        /// </summary>
        [System.Serializable]
        private class FoodInfo
        {
            [TooltipAttribute("エサ画像")]
            [SerializeField] public SpriteFood _componentFood = null;

            [TooltipAttribute("特技アイコン")]
            [SerializeField] private IconCharaAutoSkill _componentIconAutoSkill = null;

            /// <summary>
            /// Not serialized; filled from the owning window at the start of SetInfo, before the
            /// max count is formatted with its entry 0.
            /// </summary>
            [System.NonSerialized] public ProgramText _componentProgramText;

            [TooltipAttribute("売り切れ画像")]
            [SerializeField] public UISprite _spriteSoldOut = null;

            [TooltipAttribute("栄養素背景画像")]
            [SerializeField] public UISprite _spriteNutrientBase = null;

            [TooltipAttribute("栄養素数値")]
            [SerializeField] public UILabel _labelNutrientNum = null;

            [TooltipAttribute("食品名")]
            [SerializeField] public UILabel _labelFoodName = null;

            [TooltipAttribute("エサ単価表記")]
            [SerializeField] public UILabel _labelPrice = null;

            [TooltipAttribute("共有数")]
            [SerializeField] public UILabel _labelFoodNum = null;

            [TooltipAttribute("最大供給可能数値")]
            [SerializeField] public UILabel _labelFoodNumMax = null;

            /// <summary>
            /// Fills the panel from FoodTable in the same way as the single-food share window, plus
            /// the eaten count and an optional sold-out overlay.
            /// </summary>
            public void SetInfo(uint foodID, int nutrientNum, int eatNum, int foodNumMax, ProgramText programText, bool isSoldOut = false)
            {
                _componentProgramText = programText;

                if (_componentIconAutoSkill != null)
                {
                    // キャラ特技テーブルから取得。
                    uint charaAutoSkillID = FoodTable.GetCharaAutoSkill(foodID);

                    // 無効値参照時は替用キャラ特技で処理。
                    if (charaAutoSkillID == Defines.InvalidID)
                    {
                        // A food without a valid skill ID falls back to the first entry of
                        // CharaAutoSkillTable.
                        Debug.LogWarning("Invalid Chara Skill ID !! -> [" + charaAutoSkillID + "]");
                        charaAutoSkillID = CharaAutoSkillTable.GetID(0);
                    }

                    _componentIconAutoSkill.SetParamater(charaAutoSkillID);
                }

                _componentFood.SetSprite(foodID);
                _labelFoodName.text = FoodTable.GetName(foodID);
                _labelNutrientNum.text = nutrientNum.ToString();
                _labelPrice.text = FoodTable.GetCellPrice(foodID).ToString();

                _labelFoodNum.text = eatNum.ToString();
                _labelFoodNumMax.text = string.Format(_componentProgramText.GetText(0), foodNumMax);

                // 栄養種別情報
                switch (FoodTable.GetGoodNutrientType(foodID))
                {
                    // Other nutrient types leave the background sprite unchanged.
                    case MinoType.GoodNutrientType.Vegeta:
                        _spriteNutrientBase.spriteName = "List_Nutrient_Base_Vegeta";
                        break;

                    case MinoType.GoodNutrientType.Fish:
                        _spriteNutrientBase.spriteName = "List_Nutrient_Base_Fish";
                        break;

                    case MinoType.GoodNutrientType.Meat:
                        _spriteNutrientBase.spriteName = "List_Nutrient_Base_Meat";
                        break;

                    case MinoType.GoodNutrientType.Balance:
                        _spriteNutrientBase.spriteName = "List_Nutrient_Base_Balance";
                        break;
                }

                // The sold-out sprite is optional; when it is present, it is shown only for a
                // sold-out food.
                if(_spriteSoldOut != null)
                {
                    _spriteSoldOut.gameObject.SetActive(isSoldOut);
                }
            }
        }

        //--------------------------------------------
        // レストラン弁当列挙型

        /// <summary>
        /// レストラン弁当共有ウィンドウボタンID
        /// </summary>
        public enum ReturnPushButton
        {
            /// <summary>
            /// Passed to CloseWindow as the result: Yes is 0 and No is 1.
            /// </summary>
            Yes,
            No,

            Max,
        }

        /// <summary>
        /// Input for SetInfo: the last* fields describe the food shared now and when its share
        /// began, and the new* fields describe the food that would replace it.
        /// </summary>
        public struct Info
        {
            public uint lastFoodID;
            public int lastFoodNutrientNum;
            public int lastFoodEatNum;
            public int lastFoodNumMax;
            public bool isLastFoodSoldOut;
            /// <summary>
            /// Start of the current share; the share ends 48 hours later.
            /// </summary>
            public System.DateTime oldShareTime;

            public uint newFoodID;
            public int newFoodNutrientNum;
            public int newFoodNumMax;
        }

        //--------------------------------------------
        // シリアライズ変数

        [TooltipAttribute("テキストUI管理")]
        [SerializeField] private Evlalin.ProgramText _componentProgramText = null;

        [TooltipAttribute("テキストUI管理")]
        [SerializeField] private Evlalin.ProgramText _componentProgramTextDateDisplay = null;

        [TooltipAttribute("特技情報バルーンビューUI")]
        [SerializeField] public WindowManager _balloonManager = null;

        [TooltipAttribute("共有終了までLabel")]
        [SerializeField] public UILabel _labelShareTime = null;

        [TooltipAttribute("共有可能")]
        [SerializeField] public GameObject _objectShareTime = null;

        [TooltipAttribute("共有不可")]
        [SerializeField] public GameObject _objectShareEnd = null;

        // 前回食品情報。
        [SerializeField][HeaderAttribute("●Object Property")] private FoodInfo _infoSinceShare = new FoodInfo();

        // 今回食品情報。
        [SerializeField] private FoodInfo _infoNewShare = new FoodInfo();

		/// <summary>
		/// Back Keyを戻すか否か
		/// </summary>
		[System.NonSerialized] private bool _isEnableBackKey = true;

		/// <summary>
		/// キャラアイコン拡大情報を開く処理。
		/// </summary>
		public void OpenBalloonSkillInfo(IconBase.ParameterForBalloon param)
        {
            // Window 0 of the balloon manager is cast to BalloonCharaAutoSkill, placed at the
            // icon's world position, and given the table ID and the icon's level.
            var balloon = _balloonManager.ShowWindow(0) as BalloonCharaAutoSkill;

            // バルーンを指定座標に表示。
            balloon.SetPosition(param._worldPosX, param._worldPosY);

            // バルーンのパラメータを設定。
            balloon.SetParameter(param._tableID, IconCharaAutoSkill.Options.GetLevel(param._options));
        }

        /// <summary>
        /// キャラアイコン拡大情報を閉じる処理。
        /// </summary>
        public void CloseBalloonSkillInfo()
        {
            // バルーンを閉じる。
            _balloonManager.CloseWindow(0);
        }

        public void SetInfo(Info info)
        {

            // The old panel gets its real eaten count and sold-out flag; the new panel starts at 0
            // eaten and not sold out.
            _infoSinceShare.SetInfo(info.lastFoodID, info.lastFoodNutrientNum, info.lastFoodEatNum, info.lastFoodNumMax, _componentProgramText, info.isLastFoodSoldOut);

            _infoNewShare.SetInfo(info.newFoodID, info.newFoodNutrientNum, 0, info.newFoodNumMax, _componentProgramText, false);

            System.DateTime deadlineTime = info.oldShareTime.AddHours(48d);

            // The label text begins with entry 2 of the date display text, then gets a number and
            // a unit text appended.
            string text = _componentProgramTextDateDisplay.GetText(2);

            // After the deadline only the share-ended object is shown, and the time label is left
            // as it was.
            var isEnd = GameNetworkManager.GetNowTime() > deadlineTime;
            if(isEnd)
            {
                _objectShareTime.SetActive(false);
                _objectShareEnd.SetActive(true);
            }
            else
            {
                // Example: 47 h 30 min left shows 47 followed by entry 4; 45 min left shows 45
                // followed by entry 5; under a minute shows 0 minutes.
                var remainTime = deadlineTime - GameNetworkManager.GetNowTime();
                //残り1時間以上ある場合
                if(remainTime.TotalHours >= 1)
                {
                    // Whole hours are floored, so 1 h 59 min shows 1.
                    int h = Mathf.FloorToInt((float)remainTime.TotalHours);
                    text += h.ToString() + _componentProgramTextDateDisplay.GetText(4);
                }
                else if(remainTime.Minutes >= 0)
                {
                    // Minutes is the minute part of the span, which in this branch is under an
                    // hour and not negative.
                    text += remainTime.Minutes.ToString() + _componentProgramTextDateDisplay.GetText(5);
                }
                _labelShareTime.text = text;
            }
        }

        public void PushButtonYesCallback()
        {
            Debug.Log("PushButton[Yes]Callback");
            // 共有UIを閉じる。
            _manager.CloseWindow((int)ReturnPushButton.Yes);
        }
        public void PushButtonNoCallback()
        {
            Debug.Log("PushButton[No]Callback");
            // 共有UIを閉じる。
            _manager.CloseWindow((int)ReturnPushButton.No);
        }

		/// <summary>
		/// 端末Back Key処理。
		/// </summary>
		protected override void OnAndroidBackKey()
		{
			// The back key closes the window the same way as the No button.
			PushButtonNoCallback();
		}

		/// <summary>
		/// Back Keyの許可するか否か
		/// </summary>
		protected override bool IsEnableAndroidBackKeyExtention()
		{
			// The back key works only while both this flag and the base class allow it.
			return _isEnableBackKey && base.IsEnableAndroidBackKeyExtention();
		}

		/// <summary>
		/// 初期化処理。
		/// </summary>
		protected override void Start()
        {
            base.Start();

            // The balloon manager takes this window's scene root before it is initialized.
            _balloonManager._sceneRoot = _manager._sceneRoot;
            _balloonManager.Initialize();
        }

        /// <summary>
        /// 更新処理。
        /// </summary>
        protected override void Update()
        {
            base.Update();
        }
    }
}
