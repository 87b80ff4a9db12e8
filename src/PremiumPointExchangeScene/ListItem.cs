/*
 * Shows one premium-point prize row: the reward icon, how many the player already owns, the
 * remaining exchange count and the point cost. The exchange button is enabled only when the row
 * can be exchanged. Root calls Initialize so icon long-presses reach its ShowBalloon and
 * CloseBalloon, then one SetParameter overload, which wraps server data or a standing prize ID in
 * an Info and fills the labels. Pressing exchange sends the row to Root, which after a completed
 * exchange calls SubRestNum and UpdateExchangeButton. The stored tab and item indexes let Root
 * filter and sort rows.
 */
using UnityEngine;

namespace PremiumPointExchangeScene
{
    public class ListItem : MonoBehaviour
    {
        public Root _root;
        public Game.Utility.ViewPresent _viewPresent;
        public Game.Prefab.IconCharaAutoSkill _iconCharaAutoSkill;
        public UILabel _labelRestNum;
        public UILabel _labelHaveNum;
        public UILabel _labelNeedPoint;
        public UIButton _buttonExchange;
        public GameObject _gameObjectSoldout;

        private Info _info;
        private int _tabIndex;
        private int _itemIndex;
        private Evlalin.ProgramText _programText;


        /// <summary>
        /// Exchange data for one row: an _exchangeNum of 0 means sold out, a positive value counts
        /// down with each exchange, and a negative value is shown as text instead of a number and
        /// is never counted down.
        /// </summary>
        public class Info
        {
            public uint _premiumPointPrizeID;
            public uint _rewardID;
            public int _exchangeNum;   //補充前 -1
            public int _exchangePoint;

            public Info( Game.GameNetworkCommand.ResponseUserPremiumPointListPrizeData data )
            {
                _premiumPointPrizeID = data._premiumPointPrizeID.value;
                _rewardID = data._rewardID.value;
                _exchangeNum = data._exchangeNum.value;
                _exchangePoint = data._exchangePoint.value;
            }

            /// <summary>
            /// Builds a standing prize entry from tables instead of server data, with _exchangeNum
            /// fixed at -1, so the row shows the text label and never becomes sold out.
            /// </summary>
            public Info( uint premiumPointStandingPrizeID )
            {
                _premiumPointPrizeID = premiumPointStandingPrizeID;
                _rewardID = Table.PremiumPointStandingPrizeTable.GetRewardID( premiumPointStandingPrizeID );
                _exchangeNum = -1;
                _exchangePoint = Table.PremiumPointStandingPrizeTable.GetNeedPoint( premiumPointStandingPrizeID );
            }
        }

        public int tabIndex
        {
            get { return _tabIndex; }
            set { _tabIndex = value; }
        }

        public int itemIndex
        {
            get { return _itemIndex; }
            set { _itemIndex = value; }
        }

        public Info info
        {
            get { return _info; }
            set { _info = value; }
        }


        // Use this for initialization
        void Start()
        {
        }


        /// <summary>
        /// The row's state is stored first because UpdateRestNum, called at the end, reads both
        /// _info and _programText.
        /// </summary>
        public void SetParameter(Info info, int tabIndex, int itemIndex, UIScrollView scrollTarget, Evlalin.ProgramText programText )
        {
            _info = info;
            _tabIndex = tabIndex;
            _itemIndex = itemIndex;
            _programText = programText;

            uint id = Table.RewardTable.GetTargetID( _info._rewardID );
            MinoType.IDType idType = Table.ConvertID.GetIDType(id);
            int num = Table.RewardTable.GetNum( _info._rewardID );
            int[] options = null;; 
            // Only ingredients with more than one unit carry that count in an options array; for
            // every other reward options stays null.
            if (idType == MinoType.IDType.IngredientID && num > 1)
            {
                options = Game.Prefab.IconIngredient.Options.GenerateViewPresent();
                Game.Prefab.IconIngredient.Options.SetNum(options, num);
            }

            _viewPresent.SetPresentParamater(id, 1, scrollTarget, options);

            // Both icons get the same 0.25-second long-press threshold when they carry a LongPress
            // component; icons without one are left unchanged.
            Evlalin.LongPress lp = _viewPresent.iconGameObject.GetComponent<Evlalin.LongPress>();
            if (lp != null)
            {
                lp._pressTimeActionSecond = 0.25f;
            }

            lp = _iconCharaAutoSkill.GetComponent<Evlalin.LongPress>();
            if (lp != null)
            {
                lp._pressTimeActionSecond = 0.25f;
            }

            UIPanel panel = _viewPresent._gameObjectIconParentIngredient.transform.GetComponentInChildren<UIPanel>();
            if (panel != null)
            {
                panel.depth = 2;
            }

            // Food rewards hide the owned-count label, since GetHaveNum has no food case; every
            // other type shows the count it returns.
            if (idType != MinoType.IDType.FoodID)
            {
                _labelHaveNum.text = GetHaveNum(id).ToString ();
            }
            else
            {
                _labelHaveNum.gameObject.SetActive (false);
            }

            // The skill icon starts hidden on every call and is shown only for food whose table
            // entry holds a valid auto-skill ID.
            _iconCharaAutoSkill.gameObject.SetActive (false);
            if (idType == MinoType.IDType.FoodID)
            {
                uint charaAutoSkillID = Table.FoodTable.GetCharaAutoSkill(id);
                if (Table.ConvertID.IsValid(charaAutoSkillID))
                {
                    _iconCharaAutoSkill.SetParamater(charaAutoSkillID, null);
                    _iconCharaAutoSkill.gameObject.SetActive (true);
                }
            }

            _labelNeedPoint.text = _info._exchangePoint.ToString();

            UpdateRestNum ();
            UpdateExchangeButton ();
        }

        public void SetParameter(Game.GameNetworkCommand.ResponseUserPremiumPointListPrizeData data, int tabIndex, int itemIndex, UIScrollView scrollTarget, Evlalin.ProgramText programText )
        {
            SetParameter( new Info(data), tabIndex, itemIndex, scrollTarget, programText );
        }

        public void SetParameter(uint premiumPointStandingPrizeID, int tabIndex, int itemIndex, UIScrollView scrollTarget, Evlalin.ProgramText programText )
        {
            SetParameter( new Info(premiumPointStandingPrizeID), tabIndex, itemIndex, scrollTarget, programText );
        }

        /// <summary>
        /// Both icons report long-press open and close to the root object's ShowBalloon and
        /// CloseBalloon by method name, so renaming those Root methods silently breaks the
        /// balloons.
        /// </summary>
        public void Initialize()
        {
            _iconCharaAutoSkill.SetMessageParameter(_root.gameObject, "ShowBalloon", "CloseBalloon" );
            _iconCharaAutoSkill.SetOffsetToBalloon(46.0f);

            _viewPresent.SetMessageParameter( 64.0f, _root.gameObject, "ShowBalloon", "CloseBalloon" );
        }

        public void ExchangeButtonReaction()
        {
            // SendMessage reaches Root's private ExchangeButtonReaction by name and passes this
            // row, so Root knows which prize was chosen.
            _root.SendMessage ("ExchangeButtonReaction", this);
        }

        public void SubRestNum()
        {
            if (_info == null)
            {
                return;
            }

            // Only positive counts are lowered: 0 stays sold out and negative counts stay as they
            // are. Example: 1 becomes 0, and UpdateExchangeButton then disables the button and
            // shows the sold-out marker.
            if (_info._exchangeNum > 0)
            {
                _info._exchangeNum--;

                // 交換ボタンの状態を更新する
                UpdateRestNum();
                UpdateExchangeButton();
            }
        }

        public void UpdateExchangeButton()
        {
            if (_info == null)
            {
                return;
            }

            bool bExchangeButton = true;
            bool bSoldout = false;

            // Only a count of exactly 0 marks the row sold out; otherwise the button is disabled
            // when the player's points are below the cost. Example: with 500 points and a cost of
            // 800, the collider goes off and the button shows as disabled, but the sold-out marker
            // stays hidden.
            if( _info._exchangeNum == 0 )
            {
                // 交換不可・SOLD OUT
                bExchangeButton = false;
                bSoldout = true;
            }
            else
            {
                // 所持プレミアムポイント > 必要交換ポイント → 何もしない ： 交換不可
                if( PlayData.MenuData.userPropertyInfo.GetPremiumPoint() < _info._exchangePoint )
                {
                    // 交換不可
                    bExchangeButton = false;
                }
            }

            // 交換ボタンのコリジョンを更新
            _buttonExchange.GetComponent<BoxCollider>().enabled = bExchangeButton;
            // Turning off the collider stops presses; SetState only changes how the button looks.
            if (bExchangeButton)
            {
                _buttonExchange.SetState(UIButtonColor.State.Normal, false);
            }
            else
            {
                _buttonExchange.SetState(UIButtonColor.State.Disabled, false);
            }
            _gameObjectSoldout.SetActive(bSoldout);
        }

        private void UpdateRestNum()
        {
            // Unlike the public methods there is no null check here; both callers reach it only
            // after _info is set.
            int num = _info._exchangeNum;

            if (num >= 0)
            {
                _labelRestNum.text = num.ToString();
            }
            else
            {
                // Negative counts show program text 1 instead of a number.
                _labelRestNum.text = _programText.GetText (1, false);
            }
        }

        private int GetHaveNum(uint rewardTargetID)
        {
            int haveNum = 0;

            MinoType.IDType idType = Table.ConvertID.GetIDType(rewardTargetID);
            switch (idType)
            {
                case MinoType.IDType.CookwareID:
                    {
                        haveNum = Backup.BackupData.myCookwareInfo.GetMyCookwareNum(rewardTargetID);
                    }
                    break;

                case MinoType.IDType.EquipmentID:
                    {
                        uint[] managementIDs = Backup.BackupData.myEquipmentInfo.GetMyEquipmentManagementIDList();
                        Backup.BackupData.MyEquipmentInfo.MyEquipment equipment;
                        // Equipment is counted by scanning every owned entry, so each owned piece
                        // with a matching equipment ID adds one.
                        for (int i = 0; i < managementIDs.Length; ++i)
                        {
                            Backup.BackupData.myEquipmentInfo.GetMyEquipment(managementIDs[i], out equipment);
                            if (rewardTargetID == equipment.equipmentID.value)
                            {
                                ++haveNum;
                            }
                        }
                    }
                    break;

                case MinoType.IDType.GoodsID:
                    {
                        haveNum = PlayData.MenuData.userPropertyInfo.GetGoodsNum(rewardTargetID);
                    }
                    break;

                case MinoType.IDType.IngredientID:
                    {
                        // Ingredients add normal and HQ stock together.
                        haveNum = Backup.BackupData.myIngredientInfo.GetMyIngredientNumNormal(rewardTargetID) + Backup.BackupData.myIngredientInfo.GetMyIngredientNumHQ(rewardTargetID);
                    }
                    break;

                default:
                    {
                        // Any other type trips the debug assertion and reports 0.
                        Evlalin.Debug.Assert(false);
                    }
                    break;
            }

            return haveNum;
        }
    }
}
