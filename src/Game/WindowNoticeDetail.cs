/*
 * Shows one notice in a window, with an extra event-points panel when the notice is tied to a
 * points event. SetInfoParameter resolves the event and sets the step to Network_Start. Update
 * then sends the detail request once the window is in its Wait state.
 * ResponseGetInfoDetailCallback gets the user's event points from the PlayData cache or the
 * network, and ResponseGetEventDataCallback fills the UI through SettingObject and moves to Main.
 * Links inside the web view that point at another notice push the current ID onto a stack and
 * reload in place, Back pops that stack, and Close clears it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Evlalin;
using Debug = Evlalin.Debug;

namespace Game
{
    namespace Prefab
    {
        public class WindowNoticeDetail : Evlalin.Window
        {
            /// <summary>
            /// Two layout roots: index 0 is the one-line-title layout and index 1 the two-line
            /// layout. The other per-layout arrays below are indexed the same way, by
            /// (int)_lineType.
            /// </summary>
            public GameObject[] _gameObjectBases;
            public WebViewCtrlJALSATO[] _gameObjectWebViewNormal;
            public WebViewCtrlJALSATO[] _gameObjectWebViewEvent;
            public UISprite[] _spriteWebViewBaseNormal;
            public UISprite[] _spriteWebViewBaseEvent;
            public GameObject _gameObjectEventPoint;
            public UILabel _labelPointName;
            public UILabel _labelPointHead;
            public UILabel _labelPointNum;
            public UILabel _labelPointUnit;
            public GameObject _gameObjectNextRoot;
            public UILabel _labelNext;
            public UILabel _labelPointNextHead;
            public UILabel _labelPointNextNum;
            public UILabel _labelPointNextUnit;
            public UILabel _labelCompleted;
            public GameObject _buttonClose;
            public GameObject _buttonReturn;
            public ProgramText _programTextWindow;
            public ProgramText _programTextSuffix;
            public ProgramText _programTextDateDisplay;

            private int _infoID;
            private uint _eventID;
            private UISprite _spriteCategory;
            private UILabel _labelTitle;
            private UILabel _labelDate;

            /// <summary>
            /// Notice IDs left behind by in-window link navigation. TouchWebViewURLCallback pushes
            /// to it, ButtonReactionBack pops from it, and ButtonReactionClose clears it.
            /// </summary>
            private Stack<int> _infoIDStack = new Stack<int>();

            /// <summary>
            /// Cast to int to index the paired arrays: _1 is 0 and _2 is 1.
            /// </summary>
            private LineType _lineType;

            private EventType _eventType;

            private Step _step;

            private GameNetworkCommand.ResponseInfoDetail _detailData;

            private GameNetworkCommand.ResponseUserEventList _eventData;
            private int _eventPoint;

            /// <summary>
            /// Static, so it is shared by every instance. SetInfoParameter sets it,
            /// ButtonReactionClose nulls it, and the link callback refuses links while it is null.
            /// </summary>
            private static GameObject windowObject;

            private enum EventType
            {
                NotEvent,
                ReachPoint,
                CompetitionScore,
            }

            private enum LineType
            {
                _1,
                _2,
            }

            private enum Step
            {
                Network_Start,
                Network_Connecting,
                Main,
            }

            //=============================================================================
            // Protected member functions of the Window class (Override)
            //=============================================================================.
            protected override void Start()
            {
                base.Start();
            }

            protected override void Update()
            {
                base.Update();

                // Nothing below runs until the base Window reports the Wait state.
                switch (_state)
                {
                    case Window.WindowState.Wait:
                        break;
                    default:
                        return;
                }

                switch (_step)
                {
                    case Step.Network_Start:
                        // The step moves on before the request is sent, so later frames do not
                        // send it again while the response is pending.
                        _step = Step.Network_Connecting;

                        Network.NetworkCommand.RequestInfoDetail requestGetInfoDetail = new Network.NetworkCommand.RequestInfoDetail();
                        requestGetInfoDetail.infoId = _infoID;
                        GameNetworkRequestSet.GetInfoDetail(ResponseGetInfoDetailCallback, requestGetInfoDetail, GameNetworkManager.ConnectingWindowType.Mask, null);

                        break;

                    case Step.Network_Connecting:
                        break;

                    case Step.Main:
                        break;
                }
            }
            //=============================================================================
            // Public member function
            //=============================================================================.
            /// <summary>
            /// 外部からお知らせIDを設定する関数
            /// </summary>
            public void SetInfoParameter(int infoID, uint eventID, bool isReturnButton = false)
            {
                Debug.Log("WindowNoticeDetail.cs : SetInfoParameter");
                // If either button is unassigned, the method returns before touching any state, so
                // _step is not reset and no request follows.
                if ((_buttonReturn == null) || (_buttonClose == null))
                {
                    Debug.Log("WindowNoticeDetail.cs : _buttonReturn = null");
                    Debug.Log("WindowNoticeDetail.cs : _buttonClose = null");
                    return;
                }
                Debug.LogFormat("WindowNoticeDetail.cs : _infoID = {0}", infoID);
                _infoID = infoID;

                //イベントID変換
                _eventID = eventID;
                // 引数イベントIDが取得できなかった場合
                if (false == Table.ConvertID.IsValid(_eventID))
                {
                    // お知らせIDから変換を試みる
                    Table.BannerTable.GetRelationIDByBridgeNoticeID(_infoID, out _eventID);
                }
                // 複数イベントIDの紐付け存在する場合は、お知らせを通常動作させる
                if (Table.BannerTable.IsBridgeNoticeIDWithMultipleEventID(_infoID))
                {
                    _eventID = Defines.InvalidID;
                }

                // The notice only counts as an event when the resolved ID is valid and of the
                // EventID type. It is a ReachPoint event if the event has a valid reach-score ID,
                // otherwise a CompetitionScore event if it has a valid competition-score ID.
                if ((Table.ConvertID.IsValid(_eventID)) && (Table.ConvertID.IsIDType(_eventID, MinoType.IDType.EventID)))
                {
                    if (Table.ConvertID.IsValid(Table.EventTable.GetEventReachScoreID(_eventID)))
                    {
                        _eventType = EventType.ReachPoint;
                    }
                    else if (Table.ConvertID.IsValid(Table.EventTable.GetEventCompetitionScoreID(_eventID)))
                    {
                        _eventType = EventType.CompetitionScore;
                    }
                    else
                    {
                        _eventType = EventType.NotEvent;
                    }
                }
                else
                {
                    _eventID = Defines.InvalidID;
                    _eventType = EventType.NotEvent;
                }

                windowObject = gameObject;

                // The callbacks are assigned rather than added, so calling this again for each
                // navigation does not stack handlers.
                for (int i = 0; i < _gameObjectWebViewEvent.Length; i++)
                {
                    _gameObjectWebViewEvent[i].touchLinkCallback = TouchWebViewURLCallback;
                }
                for (int i = 0; i < _gameObjectWebViewNormal.Length; i++)
                {
                    _gameObjectWebViewNormal[i].touchLinkCallback = TouchWebViewURLCallback;
                }

                // First open with isReturnButton false shows only Close. A followed link passes
                // true with a non-empty stack, so both buttons show. Popping back to the first
                // notice passes true with an empty stack, so only Return shows.
                _buttonReturn.SetActive(isReturnButton);
                _buttonClose.SetActive(!isReturnButton || _infoIDStack.Count > 0);
                // Restarts the load: the next Update in the Wait state requests the detail for the
                // new _infoID.
                _step = Step.Network_Start;
            }

            //ボタン反応：閉じる
            public void ButtonReactionClose()
            {
                // Ignored while loading, because _lineType and the visible web view are only
                // settled once SettingObject has run.
                if (Step.Main != _step) { return; }

                if (_eventType != EventType.NotEvent)
                {
                    // Hides the web view that SettingObject made visible for the current event
                    // type and layout.
                    _gameObjectWebViewEvent[(int)_lineType].SetVisible(false);
                }
                else
                {
                    _gameObjectWebViewNormal[(int)_lineType].SetVisible(false);
                }

                _infoIDStack.Clear();
                Debug.LogFormat("_infoIDStack.Clear()");

                windowObject = null;

                _manager.CloseWindow(0);
            }

            //ボタン反応：戻る
            public void ButtonReactionBack()
            {
                if (Step.Main != _step) { return; }

                if (_infoIDStack.Count > 0)
                {
                    // Reloads the previous notice with an invalid event ID, so its event is
                    // resolved again from the banner table. Passing true keeps the Return button.
                    int value = _infoIDStack.Pop();
                    SetInfoParameter(value, Defines.InvalidID, true);
                    Debug.LogFormat("_infoIDStack.Pop() : {0}", value);
                }
                else
                {
                    ButtonReactionClose();
                }
            }

            // 反応：Androidバックキー
            protected override void OnAndroidBackKey()
            {
                // The hardware back key closes the whole window instead of stepping back through
                // the stack.
                ButtonReactionClose();
            }

            //ネットワークのレスポンス
            public void ResponseGetInfoDetailCallback(GameNetworkCommand.ResponseInfoDetail infoDetail)
            {
                _detailData = infoDetail;

                // For event notices, cached points skip the network: a one-entry response is built
                // holding the cached value and fed straight to ResponseGetEventDataCallback.
                // Non-event notices pass null, which keeps them NotEvent.
                if (_eventType != EventType.NotEvent)
                {
                    //ここでポイントデータを取得してなかったら取得する
                    if (PlayData.EventData.IsContainPoint(_eventID))
                    {
                        var dummyEventData = new GameNetworkCommand.ResponseUserEventList();
                        dummyEventData._eventDatas = new GameNetworkCommand.ResponseUserEventListEventData[1] {new GameNetworkCommand.ResponseUserEventListEventData()};
                        dummyEventData._eventDatas[0]._point.value = PlayData.EventData.GetPoint(_eventID);
                        ResponseGetEventDataCallback(dummyEventData);
                    }
                    else
                    {
                        Network.NetworkCommand.RequestUserEventList requestUserEventList = new Network.NetworkCommand.RequestUserEventList();
                        requestUserEventList.eventID = new uint[] { _eventID };
                        GameNetworkRequestSet.GetEventData(ResponseGetEventDataCallback, requestUserEventList, GameNetworkManager.ConnectingWindowType.Mask, null);
                    }
                }
                else
                {
                    ResponseGetEventDataCallback(null);
                }
            }

            public void ResponseGetEventDataCallback(GameNetworkCommand.ResponseUserEventList eventData)
            {
                _eventData = eventData;

                // No data, no entries, or a negative point value downgrades the notice to a normal
                // one, so the points panel is not shown.
                if ((_eventData == null) || _eventData._eventDatas.Length < 1 || _eventData._eventDatas[0]._point.value < 0)
                {
                    _eventType = EventType.NotEvent;
                }
                else
                {
                    _eventPoint = _eventData._eventDatas[0]._point.value;
                }

                // Writes to the cache only when nothing is cached for this event, so the
                // synthesized response built from the cache never writes back. A negative value
                // received from the network is also stored here.
                if (_eventData != null && _eventData._eventDatas.Length > 0 && !PlayData.EventData.IsContainPoint(_eventID))
                {
                    // ポイントデータを更新する
                    PlayData.EventData.SetPoint(_eventID, _eventData._eventDatas[0]._point.value);
                }

                // The UI is filled before the step becomes Main, so the buttons start responding
                // only after the layout and web view are set.
                SettingObject();
                _step = Step.Main;
            }

            //---------------------------------------------------------------
            // Update the text on the objects.
            //---------------------------------------------------------------.
            public void SettingObject()
            {
                if (_detailData == null)
                {
                    return;
                }

                // A title that measures exactly one line uses layout 0. Any other count, including
                // 0, uses the two-line layout 1.
                if (GetTextLineNum(_detailData._infoTitle) == 1)
                {
                    _lineType = LineType._1;
                    _gameObjectBases[0].SetActive(true);
                    _gameObjectBases[1].SetActive(false);
                }
                else
                {
                    _lineType = LineType._2;
                    _gameObjectBases[0].SetActive(false);
                    _gameObjectBases[1].SetActive(true);
                }

                {
                    // Children are found by name inside the chosen layout. If a child is missing,
                    // the field keeps whatever it held from an earlier call.
                    var findObject = _gameObjectBases[(int)_lineType].transform.Find("Sprite_CategoryPlate");
                    if (findObject != null)
                    {
                        _spriteCategory = findObject.GetComponent<UISprite>();
                    }
                }

                {
                    {
                        var findObject = _gameObjectBases[(int)_lineType].transform.Find("Label_NewsTitle");
                        if (findObject != null)
                        {
                            _labelTitle = findObject.GetComponent<UILabel>();
                        }
                    }

                    {
                        var findObject = _gameObjectBases[(int)_lineType].transform.Find("Label_Date");
                        if (findObject != null)
                        {
                            _labelDate = findObject.GetComponent<UILabel>();
                        }
                    }
                }


                if (_spriteCategory != null)
                {
                    // Category 6 gets the campaign plate, category 8 the event plate, and every
                    // other category the operation plate.
                    switch (_detailData._infoCategoryId.value)
                    {
                        case 6:
                            {
                                _spriteCategory.spriteName = "Window_Notice_CategoryPlateCampaign";
                                break;
                            }

                        case 8:
                            {
                                _spriteCategory.spriteName = "Window_Notice_CategoryPlateEvent";
                                break;
                            }

                        default:
                            {
                                _spriteCategory.spriteName = "Window_Notice_CategoryPlateOperation";
                                break;
                            }
                    }
                }

                if (_labelTitle != null)
                {
                    _labelTitle.text = Evlalin.Utility.ActivateLineCode(_detailData._infoTitle);
                }

                if (_labelDate != null)
                {
                    var dateTime = DateTime.Parse(_detailData._startAt);

                    // Month and day are not padded, while hour and minute are padded to two
                    // digits, so 9 hours 5 minutes shows as 09:05.
                    _labelDate.text = string.Format("{0}/{1}/{2} {3}:{4}", dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour.ToString("D2"), dateTime.Minute.ToString("D2"));
                }

                if (_eventType != EventType.NotEvent)
                {
                    // Shows the points panel and the event web view for the current layout, and
                    // hides the normal web view and its base for that layout.
                    _gameObjectEventPoint.SetActive(true);
                    _gameObjectWebViewEvent[(int)_lineType].gameObject.SetActive(true);
                    _spriteWebViewBaseEvent[(int)_lineType].gameObject.SetActive(true);
                    _gameObjectWebViewEvent[(int)_lineType].SetURL(GetInfoURL());
                    _gameObjectWebViewEvent[(int)_lineType].SetVisible(true);
                    _gameObjectWebViewNormal[(int)_lineType].gameObject.SetActive(false);
                    _spriteWebViewBaseNormal[(int)_lineType].gameObject.SetActive(false);

                    // The event counts as ended once the server's current time is past the event's
                    // end time table value. The ended text (program text 2) is set here, and the
                    // branches below can only replace it while the event is running.
                    bool isEnd = GameNetworkManager.GetNowTime() > Table.EventTable.GetEndTime(_eventID);
                    if (isEnd)
                    {
                        //終了時の初期化処理
                        _gameObjectNextRoot.SetActive(false);
                        _labelCompleted.gameObject.SetActive(true);
                        _labelCompleted.text = _programTextWindow.GetText(2u, false);
                    }

                    //ポイント
                    _labelPointNum.text = Game.Utility.NumberText.GetText(_eventPoint);

                    if (_eventType == EventType.ReachPoint)
                    {
                        //累計ポイントの場合
                        uint reachScoreID = Table.EventTable.GetEventReachScoreID(_eventID);

                        _labelPointHead.text = SuffixTextID.GetHeadText(_programTextSuffix, Table.EventReachScoreTable.GetSuffixType(reachScoreID));
                        _labelPointUnit.text = SuffixTextID.GetBottomText(_programTextSuffix, Table.EventReachScoreTable.GetSuffixType(reachScoreID));

                        if (!isEnd)
                        {
                            //次のご褒美までのポイント
                            Table.EventReachScoreTable.RewardInfo nextRewardInfo = Table.EventReachScoreTable.GetNextRewardInfo(reachScoreID, _eventPoint);

                            if (nextRewardInfo != null)
                            {
                                _gameObjectNextRoot.SetActive(true);
                                _labelCompleted.gameObject.SetActive(false);
                                int toNextPoint = nextRewardInfo._goalPoint.value - _eventPoint;
                                _labelPointNextNum.text = Game.Utility.NumberText.GetText(toNextPoint);
                                _labelPointNextHead.text = SuffixTextID.GetHeadText(_programTextSuffix, Table.EventReachScoreTable.GetSuffixType(reachScoreID));
                                _labelPointNextUnit.text = SuffixTextID.GetBottomText(_programTextSuffix, Table.EventReachScoreTable.GetSuffixType(reachScoreID));
                            }
                            else
                            {
                                _gameObjectNextRoot.SetActive(false);
                                _labelCompleted.gameObject.SetActive(true);
                                _labelCompleted.text = _programTextWindow.GetText(0u, false);
                            }
                        }
                    }
                    else
                    {
                        //競争率の場合

                        uint competitionScoreID = Table.EventTable.GetEventCompetitionScoreID(_eventID);

                        _labelPointHead.text = SuffixTextID.GetHeadText(_programTextSuffix, Table.EventCompetitionScoreTable.GetSuffixType(competitionScoreID));
                        _labelPointUnit.text = SuffixTextID.GetBottomText(_programTextSuffix, Table.EventCompetitionScoreTable.GetSuffixType(competitionScoreID));

                        // Competition events have no next goal, so while running the completed
                        // label shows program text 1 in place of the next-goal row.
                        if (!isEnd)
                        {
                            _gameObjectNextRoot.SetActive(false);
                            _labelCompleted.gameObject.SetActive(true);
                            _labelCompleted.text = _programTextWindow.GetText(1u, false);
                        }
                    }

                    //イベント名
                    {
                        // 累計ポイントイベントが無い場合だけ（クリアランクなどがない場合だけ）半透明にする
                        if (!Table.ConvertID.IsValid(Table.EventTable.GetEventReachScoreID(_eventID)) && (Table.EventTable.IsOverwriteCountCompeEvent(_eventID)))
                        {
                            _labelPointName.gradientBottom = new Color32(189, 185, 182, 255);
                            _labelPointName.effectColor = new Color32(48, 43, 35, 255);
                        }
                        else
                        {
                            _labelPointName.gradientBottom = new Color32(255, 227, 89, 255);
                            _labelPointName.effectColor = new Color32(71, 28, 0, 255);
                        }
                        // カウンターがあるなら敵名を出す
                        string eventName = string.Empty;
                        uint counterID = Table.EventTable.GetEventCounterID(_eventID);
                        // The name stays empty unless the event has a valid counter ID.
                        if( Table.ConvertID.IsValid(counterID) ){ eventName = Table.EventCounterTable.GetName(counterID); }
                        _labelPointName.text = eventName;
                    }
                }
                else
                {
                    // Non-event notices mirror the event branch: the points panel is hidden and
                    // only the normal web view and base for the current layout are shown.
                    _gameObjectEventPoint.SetActive(false);
                    _gameObjectWebViewNormal[(int)_lineType].gameObject.SetActive(true);
                    _spriteWebViewBaseNormal[(int)_lineType].gameObject.SetActive(true);
                    _gameObjectWebViewNormal[(int)_lineType].SetURL(GetInfoURL());
                    _gameObjectWebViewNormal[(int)_lineType].SetVisible(true);
                    _gameObjectWebViewEvent[(int)_lineType].gameObject.SetActive(false);
                    _spriteWebViewBaseEvent[(int)_lineType].gameObject.SetActive(false);
                }

            }

            //Info表示用のURLを取得
            public string GetInfoURL()
            {
                // isCheckGacha becomes true when the banner has a relation, when the relation ID
                // is invalid, or when it is a gacha ID. It stays false only for a valid non-gacha
                // relation ID with no relation found. The result of MakeHTMLFile is what
                // SettingObject passes to SetURL.
                bool isCheckGacha = false;
                uint bannerID;
                Table.BannerTable.GetIDByNoticeID(_infoID, out bannerID);
                uint relationID;
                bool isContain = Table.BannerTable.GetRelationID(bannerID, out relationID);

                if ((isContain) || (!Table.ConvertID.IsValid(relationID)) || Table.ConvertID.IsIDType(relationID, MinoType.IDType.GachaID))
                {
                    isCheckGacha = true;
                }

                return FileAccess.MakeHTMLFile("/Info", _detailData._infoId.value.ToString(), _detailData._infoBody, isCheckGacha);
            }

            //行数取得
            private int GetTextLineNum(string text)
            {
                int lineNum = 0;

                // Always measures with the title label of layout 0, whichever layout is current,
                // so both layouts are chosen from the same width.
                GameObject labelObject = _gameObjectBases[0].transform.Find("Label_NewsTitle").gameObject;

                if (labelObject != null)
                {
                    lineNum = Evlalin.Utility.GetLabelLineNum(labelObject.GetComponent<UILabel>(), text);
                }

                return lineNum;
            }

            //---------------------------------------------------------------
            // On the web view was touched
            //---------------------------------------------------------------.
            private bool TouchWebViewURLCallback(string url)
            {
                Debug.Log("WindowNoticeDetail.cs : TouchWebViewInnerLinkCallback");
                Debug.LogFormat("WindowNoticeDetail.cs : url = {0}", url);

                // Returns false, leaving the link unhandled, when no notice window is open, when
                // the URL lacks the fixed information-page marker, or when the text after the
                // marker is not a plain integer. For example, a bare "123" passes, but "123?x=1"
                // fails the parse.
                if (windowObject == null)
                {
                    return false;
                }

                //URL解析
                int idStartIndex = url.IndexOf("notice-portal.example/guest/information/");
                if (idStartIndex == -1)
                {
                    return false;
                }
                string idStr = url.Substring(idStartIndex + "notice-portal.example/guest/information/".Length);
                {
                    int infoID;
                    if (!int.TryParse(idStr, out infoID))
                    {
                        //お知らせ内リンクは対象外
                        return false;
                    }
                }

                //現在のInfoIDをスタックに記憶
                windowObject.GetComponent<WindowNoticeDetail>()._infoIDStack.Push(windowObject.GetComponent<WindowNoticeDetail>()._infoID);
                Debug.LogFormat("_infoIDStack.Push() : {0}", windowObject.GetComponent<WindowNoticeDetail>()._infoID);

                //更新して返す
                windowObject.GetComponent<WindowNoticeDetail>().SetInfoParameter(int.Parse(idStr), Defines.InvalidID, true);
                return true;
            }
        }
    }
}
