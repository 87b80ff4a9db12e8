/*
 * Runs the premium-point exchange screen. Start shows the current points and requests the prize
 * list, and the response callback stores it and sets _endConnect. Update then builds one row per
 * server prize and per standing prize, selects the Daily tab, starts the scene fade-in and moves
 * to Idol when the fade ends. A tab change shows only that tab's rows and reorders them. Rows call
 * back by message for exchanges and balloons; the windows report through CloseWindowReaction,
 * which after a completion lowers the row's remaining count, rechecks every button and refreshes
 * the point label.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace PremiumPointExchangeScene
{
    public class Root : Game.SceneRoot
    {
        /// <summary>
        /// Phases advance ConnectWait, FadeinWait, Idol in that order and never go back.
        /// </summary>
        private enum Phase
        {
            ConnectWait,
            FadeinWait,
            Idol,
        }

        /// <summary>
        /// These values are stored in ListItem.tabIndex: server prizes get 0 or 1 by their weekly
        /// flag, and standing prizes get 2.
        /// </summary>
        private enum TabType
        {
            Daily = 0,
            Weekly,
            Standing,
        }

        /// <summary>
        /// Values are cast and passed as window indexes to _balloonManager.ShowWindow, so their
        /// order decides which balloon opens.
        /// </summary>
        private enum BalloonType
        {
            CharaAutoSkill = 0,
            Cookingware,
            Equipment,
            Ingredient,
            Item,
        }

        private enum WindowType
        {
            Comfirm,
            Complete,
        }


        private Phase _phase;

        public UILabel _labelHavePoint;
        public UIScrollView _scrollView;
        public UIGrid _grid;
        public UITable _table;
        public GameObject _gameObjectListItemOriginal;
        public Evlalin.WindowManager _windowManager;
        public Evlalin.WindowManager _balloonManager;
        public Evlalin.ProgramText _programText;

        /// <summary>
        /// Records which window was shown last, so CloseWindowReaction can read the reaction code
        /// in the right context.
        /// </summary>
        private WindowType _showWindowType;


        // S->C プレミアムポイント交換リスト
        private Game.GameNetworkCommand.ResponseUserPremiumPointList _premiumPointList;
        // リストアイテム
        private List<GameObject> _listItemObjects;

        /// <summary>
        /// The row whose exchange button was pressed; it is set before the confirmation opens and
        /// used again by the completion window and after it closes.
        /// </summary>
        private ListItem _targetListItem;

        /// <summary>
        /// Set by the network callback; Update and ChangeTabReaction both wait for it before
        /// touching the list.
        /// </summary>
        private bool _endConnect;


        // Use this for initialization
        protected override void Start()
        {
            base.Start();

            _windowManager.Initialize(null);
            _balloonManager.Initialize(null);

            _phase = Phase.ConnectWait;

            _endConnect = false;

            // Shows the locally held point total at once, before the list arrives.
            SetPremiumPoint(PlayData.MenuData.userPropertyInfo.GetPremiumPoint());

            Game.GameNetworkRequestSet.GetPremiumPointPrizeList( new Game.GameNetworkHandler.ResponseGetPremiumPointPrizeListCallback( ResponseGetPremiumPointPrizeListCallback ), Game.GameNetworkManager.ConnectingWindowType.Mask, null );
        }
        
        // Update is called once per frame
        protected override void Update()
        {
            base.Update ();

            switch (_phase)
            {
                case Phase.ConnectWait:
                    if (_endConnect)
                    {
                        // Every row is active after this call; setting the Daily toggle next lets
                        // the tab filter act on the complete list.
                        CreateListItems();
                        
                        GameObject.Find("Tab_Daily").GetComponent<UIToggle>().value = true;

                        Evlalin.SceneManager.GetInstance().SetSceneFadeInStart();

                        _phase = Phase.FadeinWait;
                    }
                    break;

                case Phase.FadeinWait:
                    if (!Evlalin.SceneManager.GetInstance().IsSceneChangeFade())
                    {
                        _phase = Phase.Idol;
                    }
                    break;

                case Phase.Idol:
                    break;

                default:
                    break;
            }
        }


        /// <summary>
        /// Ignored until the list has arrived, since _listItemObjects does not exist before that.
        /// The active toggle of group 10 is matched by object name: Tab_Daily, Tab_Monthly (Weekly
        /// tab) and Tab_Special (Standing tab); any other name changes nothing.
        /// </summary>
        public void ChangeTabReaction()
        {
            if (_endConnect == false)
            {
                return;
            }

            UIToggle toggle = UIToggle.GetActiveToggle(10);

            if (toggle == null)
            {
                return;
            }

            switch (toggle.gameObject.name)
            {
                case "Tab_Daily":
                    SetTabType( TabType.Daily );
                    break;

                case "Tab_Monthly":
                    SetTabType( TabType.Weekly );
                    break;

                case "Tab_Special":
                    SetTabType( TabType.Standing );
                    break;
            }
        }

        private void CreateListItems()
        {
            // 同一オブジェクトの作成
            int totalNum = _premiumPointList._prizeDatas.Length + Table.PremiumPointStandingPrizeTable.GetSize();
            _listItemObjects = new List<GameObject>();
            for (int i = 0; i < totalNum; ++i)
            {
                GameObject listItemObject;
                if (i == 0)
                {
                    listItemObject = _gameObjectListItemOriginal;
                }
                else
                {
                    listItemObject = GameObject.Instantiate(_gameObjectListItemOriginal) as GameObject;
                }

                listItemObject.GetComponent<ListItem>().Initialize();

                listItemObject.transform.SetParent(_grid.transform);
                // SetParent keeps the world transform, so the local scale would be adjusted for
                // the grid's scale; resetting it keeps each row at scale 1 under the grid.
                listItemObject.transform.localScale = Vector3.one;  // これ必要です

                // Rows stay hidden until SetParameter has filled them in the loops below.
                listItemObject.SetActive(false);

                _listItemObjects.Add(listItemObject);
            }

            // 表示・情報設定
            int listItemIndex = 0;
            for (int i = 0; i < _premiumPointList._prizeDatas.Length; ++i)
            {
                Game.GameNetworkCommand.ResponseUserPremiumPointListPrizeData prizeData = _premiumPointList._prizeDatas[i];

                int tabIndex = 0;   // 日
                if (prizeData._weeklyFlag)
                {
                    tabIndex = 1;
                }

                // The item index is the position within its own source, so server rows and
                // standing rows each count from 0. Example: a server prize at position 2 with its
                // weekly flag set gets tab 1 and item index 2.
                _listItemObjects[listItemIndex].GetComponent<ListItem>().SetParameter(prizeData, tabIndex, i, _scrollView, _programText);
                _listItemObjects[listItemIndex].SetActive(true);
                ++listItemIndex;
            }
            for (int i = 0; i < Table.PremiumPointStandingPrizeTable.GetSize(); ++i)
            {
                _listItemObjects[listItemIndex].GetComponent<ListItem>().SetParameter(Table.PremiumPointStandingPrizeTable.GetID((uint)i), (int)TabType.Standing, i, _scrollView, _programText);
                _listItemObjects[listItemIndex].SetActive(true);
                ++listItemIndex;
            }
        }

        private void SetTabType(TabType tabType)
        {
            // 表示非表示
            for (int i = 0; i < _listItemObjects.Count; ++i)
            {
                // A row stays shown only when its tab index equals the selected tab.
                _listItemObjects[i].SetActive(_listItemObjects[i].GetComponent<ListItem>().tabIndex == (int)tabType);
            }

            // ソート
            List<Transform> childList = _grid.GetChildList();
            // Sorted order is active rows first, then by tab and item index. Moving each transform
            // to the last sibling in sorted order rebuilds the hierarchy in that order: for sorted
            // C, A, B, C goes last, then A, then B, leaving C, A, B.
            childList.Sort( new Comparison<Transform>(ListItemCompare) );
            foreach (Transform ts in childList)
            {                
                ts.SetSiblingIndex( (childList.Count - 1) );
            }

            // Repositioning comes after the hierarchy order changes, and the scroll view is reset
            // to its start.
            _grid.Reposition ();
            _table.Reposition ();
            _scrollView.ResetPosition();
        }

        private void SetPremiumPoint( int point )
        {
            // Program text 0 is a format string that receives the point count.
            _labelHavePoint.text = string.Format( _programText.GetText(0, false), point.ToString() );
        }

        /// <summary>
        /// 商品(PremiumItem)の交換ボタンの当たり判定を、所持ポイントに合わせて更新する
        /// </summary>
        public void ButtonReactionChange(PremiumItem item)
        {
            item.UpdateExchangeButton();
        }

        private void ExchangeButtonReaction(ListItem item)
        {
            // Reached through SendMessage from ListItem.ExchangeButtonReaction.
            _targetListItem = item;

            // 交換確認
            ShowWindow( WindowType.Comfirm );
        }

        private void ShowWindow( WindowType windowType )
        {
            _showWindowType = windowType;

            // Window index 0 is the confirmation and 1 the completion; both receive this object as
            // their reaction target and the chosen row's Info.
            switch( _showWindowType )
            {
                case WindowType.Comfirm:
                    {
                        Game.Prefab.WindowPremiumPointExchangeConfirmation window = _windowManager.ShowWindow( 0 ) as Game.Prefab.WindowPremiumPointExchangeConfirmation;
                        window.SetParameter( gameObject, _targetListItem.info );
                        window.SetupObjects();
                    }
                    break;

                case WindowType.Complete:
                    {
                        Game.Prefab.WindowPremiumPointExchangeCompletion window = _windowManager.ShowWindow( 1 ) as Game.Prefab.WindowPremiumPointExchangeCompletion;
                        window.SetParameter( gameObject, _targetListItem.info );
                        window.SetupObjects();
                    }
                    break;
            }
        }

        private void CloseWindowReaction( int reactionType )
        {
            // The meaning of reactionType depends on the window that was open: from the
            // confirmation, 0 moves to the completion window and 2 reloads this scene, and other
            // codes do nothing.
            switch ( _showWindowType )
            {
                case WindowType.Comfirm:
                    {
                        switch ( reactionType )
                        {
                            case 0:
                                {
                                    // 交換完了へ
                                    ShowWindow( WindowType.Complete );
                                }
                                break;

                            case 2:
                                {
                                    Evlalin.SceneManager.GetInstance().ChangeScene("PremiumPointExchangeScene", true, true);
                                }
                                break;
                        }
                    }
                    break;

                case WindowType.Complete:
                    {
                        // 交換可能数を減らす
                        _targetListItem.SubRestNum();

                        // 交換状態をチェックしなおし
                        for (int i = 0; i < _listItemObjects.Count; ++i)
                        {
                            // Every row is rechecked, not just the exchanged one, because a lower
                            // point total can disable other rows too. Rows are read as grid
                            // children, which hold all the list objects in their current sorted
                            // order.
                            _grid.transform.GetChild(i).gameObject.GetComponent<ListItem>().UpdateExchangeButton();
                        }

                        // 所持ポイント更新
                        SetPremiumPoint( PlayData.MenuData.userPropertyInfo.GetPremiumPoint() );
                    }
                    break;

                default:
                    break;
            }
        }

        private void ShowBalloon( Game.Prefab.IconBase.ParameterForBalloon param)
        {
            // The balloon is chosen by the type encoded in the table ID; types without a case show
            // nothing.
            MinoType.IDType idType = Table.ConvertID.GetIDType(param._tableID );
            switch (idType)
            {
                case MinoType.IDType.CharaAutoSkillID:
                    {
                        Game.Prefab.BalloonCharaAutoSkill balloon = _balloonManager.ShowWindow((int)BalloonType.CharaAutoSkill) as Game.Prefab.BalloonCharaAutoSkill;
                        // Only the skill and equipment balloons take a value from the icon
                        // options: the skill level and the equipment quality.
                        balloon.SetParameter(param._tableID, Game.Prefab.IconCharaAutoSkill.Options.GetLevel(param._options));
                        balloon.SetPosition(param._worldPosX, param._worldPosY);
                    }
                    break;

                case MinoType.IDType.CookwareID:
                    {
                        Game.Prefab.BalloonCookingware balloon = _balloonManager.ShowWindow((int)BalloonType.Cookingware) as Game.Prefab.BalloonCookingware;
                        balloon.SetParameter(param._tableID);
                        balloon.SetPosition(param._worldPosX, param._worldPosY);
                    }
                    break;

                case MinoType.IDType.EquipmentID:
                    {
                        Game.Prefab.BalloonEquipment balloon = _balloonManager.ShowWindow((int)BalloonType.Equipment) as Game.Prefab.BalloonEquipment;
                        balloon.SetParameter(param._tableID, Game.Prefab.IconEquipment.Options.GetQualityValue(param._options));
                        balloon.SetPosition(param._worldPosX, param._worldPosY);
                    }
                    break;

                case MinoType.IDType.IngredientID:
                    {
                        Game.Prefab.BalloonIngredientText balloon = _balloonManager.ShowWindow((int)BalloonType.Ingredient) as Game.Prefab.BalloonIngredientText;
                        balloon.SetParameter(param._tableID);
                        balloon.SetPosition(param._worldPosX, param._worldPosY);
                    }
                    break;

                case MinoType.IDType.ItemID:
                    {
                        Game.Prefab.BalloonItem balloon = _balloonManager.ShowWindow((int)BalloonType.Item) as Game.Prefab.BalloonItem;
                        balloon.SetParameter(param._tableID);
                        balloon.SetPosition(param._worldPosX, param._worldPosY);
                    }
                    break;
            }
        }

        private void CloseBalloon()
        {
            // Closes the open balloon, whatever its type; the number only goes to the reaction listeners.
            _balloonManager.CloseWindow((int)BalloonType.CharaAutoSkill);
        }

        private void ResponseGetPremiumPointPrizeListCallback( Game.GameNetworkCommand.ResponseUserPremiumPointList premiumPointList)
        {
            // Only stores the response; the rows are built later, from Update.
            _premiumPointList = premiumPointList;

            _endConnect = true;
        }

        /// <summary>
        /// Active rows sort before inactive ones, then the lower tab index, then the lower item
        /// index; the result is 0 only when all three match. Example: two active Daily rows with
        /// item indexes 3 and 1 sort as 1 then 3.
        /// </summary>
        private int ListItemCompare( Transform a, Transform b )
        {
            // Activeか
            if ( a.gameObject.activeInHierarchy != b.gameObject.activeInHierarchy )
            {
                if ( a.gameObject.activeInHierarchy )
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }

            // Tabだと
            if (a.gameObject.GetComponent<ListItem>().tabIndex < b.gameObject.GetComponent<ListItem>().tabIndex)
            {
                return -1;
            }
            else if (a.gameObject.GetComponent<ListItem>().tabIndex > b.gameObject.GetComponent<ListItem>().tabIndex )
            {
                return 1;
            }

            // 順番
            if (a.gameObject.GetComponent<ListItem>().itemIndex < b.gameObject.GetComponent<ListItem>().itemIndex)
            {
                return -1;
            }
            else if (a.gameObject.GetComponent<ListItem>().itemIndex > b.gameObject.GetComponent<ListItem>().itemIndex)
            {
                return 1;
            }

            return 0;
        }
    }
}
