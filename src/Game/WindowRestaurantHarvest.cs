/*
 * Runs the restaurant harvest window: a grid of six pooled ingredient slots filled from the
 * server's harvest list, plus a queue for the entries that do not fit. When Update sees the window
 * start opening, it requests the list. The reply works out the minutes left and the time all slots
 * will be full, and SetInfo fills the slots. Tapping a slot or the receive-all button opens a
 * stacked popup through _pileUpManager and records the slot numbers taken; the popup's OK calls
 * CloseSingle or CloseMultiple, which refill the freed slots from the queue. Closing sends the
 * recorded slot numbers in one reward request, and Update waits for the close animation and for
 * _initialized to drop before it polls again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Evlalin;

namespace Game
{
    namespace Prefab
    {
        public class WindowRestaurantHarvest : Window
        {
            /// <summary>
            /// Number of pooled slots in the grid and the most entries shown at once. Valid entries
            /// past this count wait in _receiveIngredientInfoArray until a slot frees up.
            /// </summary>
            private const int buttonNumMax = 6;

            /// <summary>
            /// Template slot, which is also slot 0; the other five slots are clones parented beside
            /// it. Start hides it, and SetInfo shows it only when there is at least one valid
            /// entry.
            /// </summary>
            [HeaderAttribute("●Object Property")]
            [SerializeField]
            [TooltipAttribute("")]
            private GameObject _objectOriginal = null;

            [SerializeField]
            [TooltipAttribute("")]
            private UIGrid _gridIngredientList = null;

            /// <summary>
            /// CheckEnableButtonReceiveAll shows this label only when no slot is visible.
            /// </summary>
            [SerializeField]
            [TooltipAttribute("")]
            private UILabel _labelNoneText = null;
			
			/// <summary>
			/// Supplies the words placed around the minute count in NextReceiveTime.SetRestMin.
			/// </summary>
			[SerializeField]
			[TooltipAttribute("")]
			private ProgramText _programText = null;

			/// <summary>
			/// The six slot components, at indexes 0 to 5. CloseSingle sorts it with
			/// SiblingCompare, which puts visible slots first in grid order, and
			/// PushButtonReceiveAllCallback walks it in that order.
			/// </summary>
			[NonSerialized]
            private ArrayList _harvestIngredientInfoTable = null;

            [SerializeField]
            [TooltipAttribute("")]
            private NextReceiveTime _nextReceiveTimeInfo = new NextReceiveTime();

            [SerializeField]
            [TooltipAttribute("")]
            private ReceiveButtonInfo _buttonReceiveAllInfo = new ReceiveButtonInfo();

            /// <summary>
            /// First-in-first-out queue of valid harvest entries not yet on screen. SetInfo
            /// rebuilds it and removes the entries it displays, and CloseSingle and CloseMultiple
            /// take entries from its front.
            /// </summary>
            [NonSerialized]
            private ArrayList _receiveIngredientInfoArray = null;

            /// <summary>
            /// Slot numbers the user has taken since the last SetInfo. PushButtonCloseCallback
            /// sends them all in one reward request.
            /// </summary>
            [NonSerialized]
            private List<int> _complateReceiveIngredientList = null;

            /// <summary>
            /// Count of slots currently shown. Zero disables receive-all and shows the empty label.
            /// </summary>
            [NonSerialized]
            private int _buttonDrawNum = 0;

            /// <summary>
            /// Number of empty slots in the last list reply, minus one, so it is -1 when no slot is
            /// empty. When it is above zero, the full time lies that many hours after the next
            /// harvest.
            /// </summary>
            [NonSerialized]
            private int _numAddHours = 0;

            /// <summary>
            /// Expected time at which all slots are full. ReceiveHarvestIngredientCallback moves it
            /// and schedules a local notification for it.
            /// </summary>
            [NonSerialized]
            private DateTime _timeFullIngredient = new DateTime();

            /// <summary>
            /// SetInfo sets it. It is cleared when closing starts with nothing to send, or when the
            /// reward reply arrives. Update waits for true to finish opening and for false to
            /// finish closing.
            /// </summary>
            private bool _initialized = false;
            /// <summary>
            /// Set on the first reply that shows zero minutes left. Nothing in this class clears
            /// it, so each instance makes only one such retry.
            /// </summary>
            private bool _isRetryGetList = false;

            /// <summary>
            /// False until the list reply arrives and while a popup is open; while false,
            /// IsEnableAndroidBackKeyExtention blocks the Android back key.
            /// </summary>
            [NonSerialized]
            private bool _isEnableBackKey = false;

            /// <summary>
            /// 重ねて開くウィンドウ(_pileUpManager の番号)
            /// </summary>
            private enum WindowType
            {
                /// <summary>
                /// Cast to int and passed to _pileUpManager.ShowWindow: the single popup is number
                /// 0 and the multiple popup is number 1.
                /// </summary>
                WindowType_RestaurantHarvestReceiveSingle = 0,
                WindowType_RestaurantHarvestReceiveMultiple,
            }

            /// <summary>
            /// Phases that Update steps through. Polling waits for opening to begin, WaitOpen waits
            /// for the list and the open animation, and WaitClose waits for the close and the
            /// reward reply.
            /// </summary>
            private enum ContorollState
            {
                WaitOpen,
                Polling,
                WaitClose,

                Max,
            }

            /// <summary>
            /// Starts in Polling, so the first opening triggers the list request.
            /// </summary>
            private ContorollState _controllState = ContorollState.Polling;

            /// <summary>
            /// Handles the harvest list reply. It works out the minutes left and the time all slots
            /// will be full, then hands the entries to SetInfo and re-enables the back key. On the
            /// first zero-minute reply it issues a fresh request instead and is called again with
            /// that reply.
            /// </summary>
            private void GetHarvestIngredientListCallback(GameNetworkCommand.ResponseUserIngredientHarvestUpdate list)
            {
                int restMin = 0;

                TimeSpan diff_time = list._nextHarvestTime - GameNetworkManager.GetNowTime();
                // Only the Minutes component of the difference is used, and a negative value is
                // clamped to 0. For example, 1 h 5 min left gives 5, and a time already past gives
                // 0.
                restMin = (diff_time.Minutes < 0) ? 0 : diff_time.Minutes;

                // The cache is cleared and the list requested again, with this method as the
                // callback. The return skips SetInfo for the current reply.
                if (restMin == 0 && _isRetryGetList == false)
                {
                    _isRetryGetList = true;
                    GameNetworkCacheData.ClearReceiveHarvestIngredientRelationCache();
                    GameNetworkRequestSet.GetHarvestIngredientList(new GameNetworkHandler.ResponseGetHarvestIngredientListCallback(GetHarvestIngredientListCallback));
                    return;
                }

                _timeFullIngredient = list._nextHarvestTime;
                _numAddHours = 0;
                // Counts the entries whose ingredient id is invalid, that is the empty slots.
                for (int index = 0; index < list._ingredientDatas.Length; ++index)
                {
                    if (list._ingredientDatas[index]._ingredientID.value == Defines.InvalidID)
                    {
                        // Counted afresh for each reply.
                        ++_numAddHours;
                    }
                }
                // Example: six entries with three empty give 3, then 2 after the decrement, so the
                // full time becomes two hours after _nextHarvestTime. With no empty entry the
                // count ends at -1 and no hours are added.
                --_numAddHours;
                if (_numAddHours > 0)
                {
                    _timeFullIngredient = _timeFullIngredient.AddHours(_numAddHours);
                }

                Evlalin.Debug.Log(string.Format("ingredientNum -> {0}, restMin -> {1}", list._ingredientDatas.Length, restMin));
                SetInfo(list._ingredientDatas, restMin);
                // The back key is allowed only once the list is shown.
                _isEnableBackKey = true;
            }

            /// <summary>
            /// Handles the reward reply to the request sent from PushButtonCloseCallback. It
            /// applies and saves the rewards, clears _initialized so Update can finish closing, and
            /// refreshes the restaurant badge.
            /// </summary>
            void ReceiveHarvestIngredientCallback(GameNetworkCommand.ResponseUserIngredientHarvestReward harvestReward)
            {
                // 追加された時間分だけ管理時間のずらす
                if( _numAddHours > 0 )
                {
                    // The full time moves one hour later for each harvest entry in the reply; for
                    // example, full at T with two entries received becomes T + 2 h, and the
                    // notification is set for that time. This happens only when the last list
                    // reply had more than one empty slot.
                    _timeFullIngredient = _timeFullIngredient.AddHours( harvestReward._harvestDatas.Length );
                    // ローカルPUSH通知を登録
                    Game.Utility.Plugin.SetLocalNotification( MinoType.LocalNotificationType.ChargedRestaurantHarvest, _timeFullIngredient );
                }

				// The reward is applied to the local ingredient data, and both backups are saved
				// before _initialized is cleared.
				Backup.BackupData.GetMyIngredientInfo().UpdateMyIngredientFromResponseHarvestReward( harvestReward );
				Backup.BackupData.GetMyIngredientInfo().Save();
                Backup.BackupData.recordInfo.Save();
                // Lets Update leave WaitClose once the close animation has ended.
                _initialized = false;

                RootMenu rootMenu = RootMenu.GetInstance();
                rootMenu.SetupRestaurantBadge();
            }
            
            /// <summary>
            /// When any slot is shown, enables the receive-all button, its collider and its normal
            /// colour. Otherwise it disables them, tints the sprite with _disableColor and shows
            /// the empty label. Call it after each change to _buttonDrawNum.
            /// </summary>
            private void CheckEnableButtonReceiveAll()
            {
                if (_buttonDrawNum > 0)
                {
                    _buttonReceiveAllInfo._button.enabled = true;
                    _buttonReceiveAllInfo._collider.enabled = true;
                    _buttonReceiveAllInfo._sprite.color = new Color(1f, 1f, 1f, 1f);
                    _labelNoneText.gameObject.SetActive(false);
                }
                else
                {
                    _buttonReceiveAllInfo._button.enabled = false;
                    _buttonReceiveAllInfo._collider.enabled = false;
                    _buttonReceiveAllInfo._sprite.color = _buttonReceiveAllInfo._disableColor;
                    _labelNoneText.gameObject.SetActive(true);
                }
            }

            // 各項目をタップしたとき 
            public void PushButtonReceiveSingleCallback(HarvestIngredientInfo info)
            {
                // Blocks the back key until CloseSingle runs, opens the single popup for the
                // tapped slot and links the popup back to this window.
                _isEnableBackKey = false;
                WindowRestaurantHarvestReceiveSingle newWindow = _pileUpManager.ShowWindow((int)WindowType.WindowType_RestaurantHarvestReceiveSingle) as WindowRestaurantHarvestReceiveSingle;
                newWindow._windowRestaurantHarvest = this;
                newWindow.SetInfo(info);
                // The slot number is recorded now, but it reaches the server only when this window
                // closes, in PushButtonCloseCallback.
                _complateReceiveIngredientList.Add(info._ingredientInfo._slotNumber.value);

                SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
            }
            // まとめて受け取るボタンを押したとき 
            public void PushButtonReceiveAllCallback()
            {
                // Blocks the back key until CloseMultiple runs. The popup is opened before its
                // data is set.
                _isEnableBackKey = false;

                WindowRestaurantHarvestReceiveMultiple newWindow = _pileUpManager.ShowWindow((int)WindowType.WindowType_RestaurantHarvestReceiveMultiple) as WindowRestaurantHarvestReceiveMultiple;
                newWindow._windowRestaurantHarvest = this;

                GameNetworkCommand.ResponseUserIngredientHarvestUpdateHarvestIngredientData[] setResponseArray = null;

                int infoNum = 0;
				// Counts the visible slots. The table holds six entries, so the count is at most
				// six.
				foreach (HarvestIngredientInfo info in _harvestIngredientInfoTable)
				{
					if (info.gameObject.activeSelf)
					{
						infoNum++;
					}
				}

                setResponseArray = new GameNetworkCommand.ResponseUserIngredientHarvestUpdateHarvestIngredientData[infoNum];

                // 一列数に制限する
                if (infoNum > buttonNumMax)
                {
                    infoNum = buttonNumMax;
                }

                setResponseArray = new GameNetworkCommand.ResponseUserIngredientHarvestUpdateHarvestIngredientData[infoNum];

                // Walks the pool in table order. It copies each visible slot's entry into the next
                // array position and records its slot number; index counts the copied entries and
                // stops the loop at infoNum. Example: with slots 0, 1 and 3 visible, the array
                // gets three entries from those slots in that order.
                for (int index = 0, poolingIndex = 0; poolingIndex < buttonNumMax; ++poolingIndex)
                {
                    if (index >= infoNum)
                    {
                        break;
                    }

                    HarvestIngredientInfo info = (HarvestIngredientInfo)_harvestIngredientInfoTable[poolingIndex];
                    if (info.gameObject.activeSelf)
                    {
                        setResponseArray[index] = info._ingredientInfo;
                        _complateReceiveIngredientList.Add(info._ingredientInfo._slotNumber.value);
                        ++index;
                    }
                }

                newWindow.SetInfo(setResponseArray);

                SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
            }

            /// <summary>
            /// Called by the single popup's OK. It closes the popup and then refills the tapped
            /// slot with the next queued entry, moving it to the end of the grid, or hides the slot
            /// when the queue is empty. In both cases the table is re-sorted so its order follows
            /// the grid again.
            /// </summary>
            public void CloseSingle(HarvestIngredientInfo info)
            {
                SiblingCompare comparer = new SiblingCompare();

                _pileUpManager.CloseWindow(0);

                if (_receiveIngredientInfoArray.Count > 0)
                {
                    GameNetworkCommand.ResponseUserIngredientHarvestUpdateHarvestIngredientData responseData = (GameNetworkCommand.ResponseUserIngredientHarvestUpdateHarvestIngredientData)_receiveIngredientInfoArray[0];

                    info._spriteIngredient.SetSprite(responseData._ingredientID.value);
                    info._labelIngredientName.text = Table.IngredientTable.GetName(responseData._ingredientID.value);
                    info._labelIngredientNum.text = responseData._quantity.ToString();
                    // Refilled entries never show the new icon, unlike the entries placed by
                    // SetInfo.
                    info._objectNewIcon.SetActive(false);
                    info._ingredientInfo = responseData;
                    _receiveIngredientInfoArray.RemoveAt(0);

                    // The refilled slot moves to sibling index 5, the last place, so the slots
                    // after it shift up one; the sort then puts the table in the same order.
                    for (int index = 0; index < buttonNumMax; ++index)
                    {
                        HarvestIngredientInfo harvestInfo = (HarvestIngredientInfo)_harvestIngredientInfoTable[index];

                        if (harvestInfo == info)
                        {
                            harvestInfo.gameObject.transform.SetSiblingIndex(buttonNumMax - 1);
                            break;
                        }
                    }

                    _harvestIngredientInfoTable.Sort(comparer);
                }
                else
                {
                    // Hiding the slot before sorting sends it to the end of the table, because
                    // SiblingCompare puts hidden slots after visible ones.
                    info.gameObject.SetActive(false);

                    _harvestIngredientInfoTable.Sort(comparer);

                    --_buttonDrawNum;
                }

                CheckEnableButtonReceiveAll();

                _gridIngredientList.enabled = true;
                
                // The popup is gone, so the back key works again.
                _isEnableBackKey = true;
            }

            /// <summary>
            /// Called by the multiple popup's OK. It closes the popup, refills the slots in table
            /// order from the front of the queue and hides the slots left over. Example: with two
            /// queued entries, slots 0 and 1 show them, slots 2 to 5 are hidden and the queue ends
            /// empty.
            /// </summary>
            public void CloseMultiple()
            {
                _pileUpManager.CloseWindow(0);

                int fillNum = 0;
                int receiveInfoNum = _receiveIngredientInfoArray.Count;

                for (int index = 0; index < buttonNumMax; ++index)
                {
                    HarvestIngredientInfo info = (HarvestIngredientInfo)_harvestIngredientInfoTable[index];

                    if (fillNum < receiveInfoNum)
                    {
                        GameNetworkCommand.ResponseUserIngredientHarvestUpdateHarvestIngredientData responseData = (GameNetworkCommand.ResponseUserIngredientHarvestUpdateHarvestIngredientData)_receiveIngredientInfoArray[0];

                        info.gameObject.SetActive(true);
                        info._spriteIngredient.SetSprite(responseData._ingredientID.value);
                        info._labelIngredientName.text = Table.IngredientTable.GetName(responseData._ingredientID.value);
                        info._labelIngredientNum.text = responseData._quantity.ToString();
                        info._objectNewIcon.SetActive(false);
                        info._ingredientInfo = responseData;

                        _receiveIngredientInfoArray.RemoveAt(0);

                        fillNum++;
                    }
                    else
                    {
                        info.gameObject.SetActive(false);
                    }
                }

                // Taken from the queue length read before refilling, not from the number of slots
                // filled.
                _buttonDrawNum = receiveInfoNum;

                CheckEnableButtonReceiveAll();
                _gridIngredientList.enabled = true;
                
                _isEnableBackKey = true;
            }

            /// <summary>
            /// Handles the close button and the Android back key. It sends the taken slot numbers
            /// in one reward request, or clears _initialized at once when none were taken, then
            /// starts the close and switches Update to WaitClose.
            /// </summary>
            public void PushButtonCloseCallback()
            {
                if (_complateReceiveIngredientList != null && _complateReceiveIngredientList.Count > 0)
                {
                    Network.NetworkCommand.RequestUserIngredientHarvestReward requestData = new Network.NetworkCommand.RequestUserIngredientHarvestReward();
                    requestData.slotNumbers = _complateReceiveIngredientList.ToArray();
                    // ReceiveHarvestIngredientCallback clears _initialized when the reply comes,
                    // so closing does not finish before the reply arrives.
                    GameNetworkRequestSet.ReceiveHarvestIngredient(new GameNetworkHandler.ResponseReceiveHarvestIngredientCallback(ReceiveHarvestIngredientCallback), requestData);
                }
                else
                {
                    _initialized = false;
                }

                // Stays 0 if no entries have been queued yet. Otherwise it is the visible slots
                // minus the entries still queued; for example, 4 shown with 1 queued gives 3.
                int closeIngredientNum = 0;

                if (_receiveIngredientInfoArray != null)
                {
                    closeIngredientNum = _buttonDrawNum - _receiveIngredientInfoArray.Count;
                }

                Evlalin.Debug.Log("Ingredient Rest Num -> " +closeIngredientNum);

                // This count is what gets passed to the owning manager's CloseWindow.
                _manager.CloseWindow(closeIngredientNum);
            
                _controllState = ContorollState.WaitClose;
                
                SoundManager.PlaySE("SE_UICOMMON_CANCEL_01");
            }

            protected override bool IsEnableAndroidBackKeyExtention()
            {
                // The back key works only when this window allows it and the base check also
                // passes.
                bool result = _isEnableBackKey && base.IsEnableAndroidBackKeyExtention();

                return result;
            }
        
            protected override void OnAndroidBackKey()
            {
                PushButtonCloseCallback();
            }

            /// <summary>
            /// Fills the pool from a list reply. It keeps the entries with a valid id and non-zero
            /// quantity, shows up to six of them and queues the rest. The header shows either the
            /// full label or the minutes left. It also resets the taken slot numbers and sets
            /// _initialized, which lets Update finish opening.
            /// </summary>
            public void SetInfo(GameNetworkCommand.ResponseUserIngredientHarvestUpdateHarvestIngredientData[] infoTable, int restMin)
            {
                List<int> infoTableIndexArray = new List<int>();

                for (int index = 0; index < infoTable.Length; ++index)
                {
                    GameNetworkCommand.ResponseUserIngredientHarvestUpdateHarvestIngredientData responseData = infoTable[index];

                    // Entries with an invalid id or zero quantity are dropped; the indexes of the
                    // others are kept in order.
                    if (responseData._ingredientID.value != Defines.InvalidID && responseData._quantity.value != 0)
                    {
                        infoTableIndexArray.Add(index);
                    }
                }

                // A list with no valid entry is handled like no list: the template is hidden and
                // the minutes left are shown.
                if (infoTableIndexArray.Count == 0)
                {
                    infoTable = null;
                }

                if (infoTable != null)
                {
                    _objectOriginal.SetActive(true);
                    
                    // The queue is built again from each new list.
                    if (infoTableIndexArray.Count > 0)
                    {
                        _receiveIngredientInfoArray = new ArrayList();
                        
                        for (int index = 0; index < infoTableIndexArray.Count; ++index)
                        {
                            GameNetworkCommand.ResponseUserIngredientHarvestUpdateHarvestIngredientData responseData = new GameNetworkCommand.ResponseUserIngredientHarvestUpdateHarvestIngredientData();
                            
                            responseData = infoTable[(int)infoTableIndexArray[index]];

                            _receiveIngredientInfoArray.Add(responseData);
                        }
                    }

                    int receiveInfoCount = infoTableIndexArray.Count;
                    // Example: eight valid entries give 6, show the full label and leave two
                    // entries in the queue. Three valid entries give 3 and show restMin instead.
                    int arrayMax = (receiveInfoCount < buttonNumMax) ? receiveInfoCount : buttonNumMax;

                    if (arrayMax == buttonNumMax)
                    {
                        _nextReceiveTimeInfo.SetEnableFull(true);
                    }
                    else
                    {
                        _nextReceiveTimeInfo.SetEnableFull(false);
                        _nextReceiveTimeInfo.SetRestMin(restMin, _programText);
                    }
                    
                    // The pool list is made once and kept across calls.
                    if (_harvestIngredientInfoTable == null)
                    {
                        _harvestIngredientInfoTable = new ArrayList(buttonNumMax);
                    }

                    if (_complateReceiveIngredientList == null)
                    {
                        _complateReceiveIngredientList = new List<int>();
                    }
                    else
                    {
                        _complateReceiveIngredientList.Clear();
                    }

                    // Slot 0 is the prefab object itself and the other five are clones; they are
                    // created on the first call and reused on later calls.
                    for (int index = 0; index < buttonNumMax; ++index)
                    {
                        HarvestIngredientInfo harvestIngredientInfo;

                        if (index < _harvestIngredientInfoTable.Count)
                        {
                            harvestIngredientInfo = (HarvestIngredientInfo)_harvestIngredientInfoTable[index];
                        }
                        else if (index > 0)
                        {
                            _harvestIngredientInfoTable.Add(((GameObject)GameObject.Instantiate(_objectOriginal)).GetComponent<HarvestIngredientInfo>());

                            harvestIngredientInfo = (HarvestIngredientInfo)_harvestIngredientInfoTable[index];
                            harvestIngredientInfo.gameObject.transform.SetParent(_objectOriginal.transform.parent, false);
                            harvestIngredientInfo.gameObject.name = _objectOriginal + index.ToString();
                        }
                        else
                        {
                            HarvestIngredientInfo harvestInfo = _objectOriginal.GetComponent<HarvestIngredientInfo>();
                            _harvestIngredientInfoTable.Add(harvestInfo);
                            harvestIngredientInfo = (HarvestIngredientInfo)_harvestIngredientInfoTable[index];
                        }

                        // Resets grid order to table order, undoing the moves made by CloseSingle.
                        harvestIngredientInfo.gameObject.transform.SetSiblingIndex(index);

                        if (index < arrayMax)
                        {
                            GameNetworkCommand.ResponseUserIngredientHarvestUpdateHarvestIngredientData responseData = (GameNetworkCommand.ResponseUserIngredientHarvestUpdateHarvestIngredientData)_receiveIngredientInfoArray[index];

                            harvestIngredientInfo.gameObject.SetActive(true);
                            harvestIngredientInfo._spriteIngredient.SetSprite(responseData._ingredientID.value);
                            harvestIngredientInfo._labelIngredientName.text = Table.IngredientTable.GetName(responseData._ingredientID.value);
                            harvestIngredientInfo._labelIngredientNum.text = responseData._quantity.value.ToString();
                            // The new icon shows for ingredients that the save data has not
                            // recorded as obtained.
                            harvestIngredientInfo._objectNewIcon.SetActive(!Backup.BackupData.recordInfo.IsGetIngredientID(responseData._ingredientID.value));
                            harvestIngredientInfo._ingredientInfo = responseData;
                        }
                        else
                        {
                            harvestIngredientInfo.gameObject.SetActive(false);
                        }
                    }

                    // Shown entries leave the queue; only the overflow stays for CloseSingle and
                    // CloseMultiple.
                    _receiveIngredientInfoArray.RemoveRange(0, arrayMax);

                    _buttonDrawNum = arrayMax;

                    _gridIngredientList.enabled = true;
                }
                else
                {
                    _objectOriginal.SetActive(false);

                    _buttonDrawNum = 0;

                    _nextReceiveTimeInfo.SetEnableFull(false);
                    _nextReceiveTimeInfo.SetRestMin(restMin, _programText);
                }

                CheckEnableButtonReceiveAll();

                _initialized = true;
            }

            [Serializable]
            private struct NextReceiveTime
            {
                public UILabel _labelNextTimeTitle;
                public UILabel _labelNextTimeNum;
                public UILabel _labelComplate;

                /// <summary>
                /// Shows either the complete label or the title and number pair, never both.
                /// </summary>
                public void SetEnableFull(bool enable)
                {
                    _labelComplate.gameObject.SetActive(enable);
                    _labelNextTimeTitle.gameObject.SetActive(!enable);
                    _labelNextTimeNum.gameObject.SetActive(!enable);
                }

                /// <summary>
                /// Builds the text as program text 2, then the minute count, then program text 5.
                /// </summary>
                public void SetRestMin(int min, ProgramText programText)
                {
                    string textHour = programText.GetText(2);
                    string textMin = programText.GetText(5);

                    _labelNextTimeNum.text = textHour + min.ToString() + textMin;
                }
            }

            [Serializable]
            private struct ReceiveButtonInfo
            {
                public UIButton _button;
                public BoxCollider _collider;
                public UISprite _sprite;

                [ColorUsageAttribute(true)]
                public Color _disableColor;
            }

            // Use this for initialization
            protected override void Start()
            {
                // Uses the WindowManager on this object to stack the popups, gives it the scene
                // root of this window's own manager, and hides the template until a list arrives.
                base.Start();

                _pileUpManager = GetComponent<WindowManager>();
                _pileUpManager._sceneRoot = _manager._sceneRoot;

                _objectOriginal.SetActive(false);

                InitializePileUpManager(_pileUpManager);
            }

            // Update is called once per frame
            protected override void Update()
            {
                base.Update();

                // Polling starts the list request when opening begins. WaitOpen ends once the
                // window is fully open and SetInfo has run. WaitClose ends once the window is
                // closed and _initialized has been cleared.
                switch (_controllState)
                {
                    case ContorollState.WaitOpen:
                        {
                            if (IsOpen() && _initialized == true)
                            {
                                _controllState = ContorollState.Polling;
                                
                                Evlalin.Debug.Log("ComplateOpen");
                            }
                        }
                        break;
                    case ContorollState.Polling:
                        {
                            if (IsOpening())
                            {
                                _controllState = ContorollState.WaitOpen;

                                // The reply arrives in GetHarvestIngredientListCallback, which
                                // ends by calling SetInfo, and SetInfo sets _initialized.
                                GameNetworkRequestSet.GetHarvestIngredientList(new GameNetworkHandler.ResponseGetHarvestIngredientListCallback(GetHarvestIngredientListCallback));
                                
                                Evlalin.Debug.Log("StartOpen");
                            }
                        }
                        break;
                    case ContorollState.WaitClose:
                        {
                            // Waits for the close animation and for _initialized to be cleared, by
                            // the reward reply when one was sent.
                            if (IsClose() && _initialized == false)
                            {
                                _controllState = ContorollState.Polling;
                                _initialized = false;

                                Evlalin.Debug.Log("ComplateClose");
                            }
                        }
                        break;
                }
            }


            /// <summary>
            /// Orders visible slots before hidden ones, and then by sibling index.
            /// </summary>
            private class SiblingCompare : IComparer
            {
                /// <summary>
                /// All slots share the template's parent, so their sibling indexes are distinct and
                /// two different slots never compare equal.
                /// </summary>
                public int Compare(System.Object x, System.Object y)
                {
                    HarvestIngredientInfo info1 = (HarvestIngredientInfo)x;
                    HarvestIngredientInfo info2 = (HarvestIngredientInfo)y;

                    int index1 = info1.gameObject.transform.GetSiblingIndex();
                    int index2 = info2.gameObject.transform.GetSiblingIndex();

                    if (info1.gameObject.activeSelf != info2.gameObject.activeSelf)
                    {
                        return info1.gameObject.activeSelf ? -1 : 1;
                    }

                    if (index1 < index2)
                    {
                        return -1;
                    }

                    if (index1 > index2)
                    {
                        return 1;
                    }

                    return 0;
                }
            }
        }
    }
}
