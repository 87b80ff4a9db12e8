/*
 * Runs the gem purchase window. Start creates and initialises a store instance, and Update's state
 * machine waits for the item list, builds one row per product, then polls. A row button starts a
 * purchase and locks all input behind a mask. The purchase callback updates the stored gem counts,
 * plays the add animation and unlocks input, or opens an error dialog. Dialogs open through
 * OpenWindow on a child WindowManager. Update then waits in Wait_CloseWindow until the child
 * manager is closed and ReactionCloseWindowCallback has run, and _windowType decides whether the
 * age-limit dialog opens again.
 */
using System;
using Evlalin;
using UnityEngine;

namespace Game.Prefab
{
    public class WindowBuyGem : Window
    {
//------------------------------
// Serialize Property
//------------------------------
        [Header("●Button Property")]
        [SerializeField, Tooltip("")]
        private UIButton _buttonCode;
        [SerializeField, Tooltip("")]
        private BoxCollider _colliderCode;
        [SerializeField, Tooltip("")]
        private UIButton _buttonLimit;
        [SerializeField, Tooltip("")]
        private BoxCollider _colliderLimit;
        [SerializeField, Tooltip("")]
        private UIButton _buttonClose;
        [SerializeField, Tooltip("")]
        private BoxCollider _colliderClose;
//------------------------------
        [Header("●Object Property")]
        [SerializeField, Tooltip("")]
        private WindowManager _windowManager;
        [SerializeField, Tooltip("")]
        private GameObject _objectOriginalList;
        [SerializeField, Tooltip("")]
        private UILabel _labelGemNum;
        [SerializeField, Tooltip("")]
        private UIGrid _componentGrid;
        [SerializeField, Tooltip("")]
        private UIScrollView _componentScrollView;

        [SerializeField, Tooltip("")]
        private Game.Store.Assistant _componentShopAssistant;
        [SerializeField, Tooltip("")]
        private UIPanel _panelMask;

        [SerializeField, Tooltip("")]
        private Animator _animatorGemPlus;
//------------------------------
        public struct ReceiveGemInfo{
            public ValueUInt _gemID;
            public ValueUInt _displayGemNum;
            public ValueUInt _priceGem;
        }
//------------------------------
        [System.NonSerialized]
        private Game.Store.Item[] _itemListTable;
        [System.NonSerialized]
        private BuyGemHelper[] _gemHelperTable;
        /// <summary>
        /// Moves Boot to Wait_ReceiveData in Start, then to Polling once rows are built, to
        /// Wait_CloseWindow while a dialog is open, and back to Boot when this window's manager
        /// closes.
        /// </summary>
        [System.NonSerialized]
        private State _windowState = State.Boot;
        /// <summary>
        /// The dialog most recently opened; Max until the first dialog opens, and None after a
        /// plain close.
        /// </summary>
        [System.NonSerialized]
        private WindowType _windowType = WindowType.Max;
        /// <summary>
        /// Set by the store initialise callback and polled by Update; it stays false after a
        /// failure, so the list is never built.
        /// </summary>
        [System.NonSerialized]
        private bool _isReceiveGemList;

        /// <summary>
        /// False while a purchase is running, so the Android back key cannot close the window
        /// mid-purchase.
        /// </summary>
        [System.NonSerialized]
        private bool _isEnableBackKey = true;
        [System.NonSerialized]
        private int _indexBuyGemInfo;

        /// <summary>
        /// Cleared when a dialog opens and set by the close callback or a finished purchase;
        /// Wait_CloseWindow needs it together with the child manager being closed.
        /// </summary>
        [System.NonSerialized]
        private bool _isCheckReturnButton;
        [System.NonSerialized]
        private WindowShopManager.ProgramTextManager _programTextManager;
        [System.NonSerialized]
        private Game.Store.Base _componentShopBase;

        /// <summary>
        /// Raised when the add animation starts and cleared by Update once the animator's layer 0
        /// reaches its end.
        /// </summary>
        [System.NonSerialized]
        private bool _isPlayAnimeGemPlus;

        public enum ReturnButtonIndex
        {
            BuyGem,
            CheckLaw,
            AgeLimit,
            Close,
            Max
        }

        private enum State
        {
            Boot,
            Wait_ReceiveData,
            Polling,
            Wait_CloseWindow,
            Max
        }

        private enum WindowType
        {
            None = -1,
            CheckLaw,
            Check_LimitAge,
            Error_OverGem,
            Error_OverLimitAge,
            Error_BillingNotSupported,
            Error_ItemListFailed,
            Error_PurchaseFailed,
            Error_ConsumeFailed,
            Error_ItemDeferred,
            Max
        }

        /// <summary>
        /// _gemHelperTable exists only after CreateGemList has built a non-empty list; purchases
        /// can only start from those rows.
        /// </summary>
        public void SetAllButtonControllEnable(bool enable)
        {
            for(int i=0; i<this._gemHelperTable.Length; i++)
            {
                this._gemHelperTable[i].SetButtonEnable(enable);
            }
            this.SetButtonControllEnable(enable);
        }
        
        private void SetButtonControllEnable(bool enable)
        {
            this._buttonCode.enabled = enable;
            this._buttonLimit.enabled = enable;
            this._buttonClose.enabled = enable;

            this._colliderCode.enabled = enable;
            this._colliderLimit.enabled = enable;
            this._colliderClose.enabled = enable;
            // When re-enabling, the close button's color state is reset to Normal.
            if(enable)
            {
                this._buttonClose.SetState(UIButtonColor.State.Normal, true);
            }
        }

        public void ReactionComplatePurchaseCallback(bool isSuccess, ValueInt totalGem, ValueInt paidGem, ValueInt freeGem)
        {
            if(isSuccess)
            {
                Evlalin.Debug.Log(string.Format("Success Purchase Gem [totalGem={0}]", totalGem.value));
                var info = PlayData.MenuData.GetShopInfo();
                // The bought amount is the new total minus the previous total; going from 120 to
                // 620 stores 500.
                var preGem = (int)WindowShop.gemData._hasCoins.value;
                info.numBuyGem.value = (uint)(totalGem.value-preGem);
                WindowShop.gemData._hasCoins.value = totalGem.value;
                WindowShop.gemData._hasFreeCoins.value = freeGem.value;
                WindowShop.gemData._hasPaidCoins.value = paidGem.value;
                this._labelGemNum.text = WindowShop.gemData._hasCoins.value.ToString();

                PlayData.MenuData.userPropertyInfo.SetGem(freeGem.value, paidGem.value);

                PlayData.MenuData.SetShopInfo(info);

                _isPlayAnimeGemPlus = true;
                _animatorGemPlus.Play("Window_Buy_Gem_Anim_Add", 0);
                Evlalin.SoundManager.PlaySE("SE_DUNGEON_RESULT_MARK_JEM", 0.0f, -1);
            }
            else
            {
                // An error opens the dialog that matches the store's error code; UserCancel opens
                // nothing.
                ErrorHandling();
            }
            // This runs after ErrorHandling, so an error dialog opened there already has the flag
            // set, and Wait_CloseWindow only waits for the child manager to close.
            this._isCheckReturnButton = true;

            SetAllButtonControllEnable(true);

            _panelMask.gameObject.SetActive(false);
            _isEnableBackKey = true;
        }

        /// <summary>
        /// Store initialisation result. On failure the matching error dialog opens, and Update
        /// stays in Wait_ReceiveData.
        /// </summary>
        public void ReactionComplateInitializeStore(bool isSuccess)
        {
            this._isReceiveGemList = isSuccess;
            if(!isSuccess)
            {
                this.ErrorHandling();
            }
        }

        public void ReactionCloseWindowCallback(int buttonIndex)
        {
            switch(this._windowType)
            {
                case WindowType.CheckLaw:
                case WindowType.Check_LimitAge:
                case WindowType.Error_OverGem:
                case WindowType.Error_BillingNotSupported:
                case WindowType.Error_ItemListFailed:
                case WindowType.Error_PurchaseFailed:
                case WindowType.Error_ConsumeFailed:
                case WindowType.Error_ItemDeferred:
                    this._windowType = WindowType.None;
                    break;
                case WindowType.Error_OverLimitAge:
                    // On the over-limit dialog, button 0 switches the type to Check_LimitAge, so
                    // Update opens the age-limit dialog once it closes. Any other button ends the
                    // flow.
                    if(buttonIndex == 0)
                        this._windowType = WindowType.Check_LimitAge;
                    else
                        this._windowType = WindowType.None;
                    break;
            }
            this._isCheckReturnButton = true;
        }

        /// <summary>
        /// buttonIndex is the row position, which matches the index in _itemListTable because
        /// CreateGemList passes i to each row. Input is locked before the asynchronous purchase and
        /// unlocked in its callback.
        /// </summary>
        public void PushButtonBuyGemCallback(int buttonIndex)
        {
            _isEnableBackKey = false;
            this.SetAllButtonControllEnable(false);
            _panelMask.gameObject.SetActive(true);
            this._indexBuyGemInfo = buttonIndex;
            this._componentShopBase.PurchaseItem(this._itemListTable[buttonIndex]._chargeProductID, this.ReactionComplatePurchaseCallback, false);
        }

        /// <summary>
        /// The store instance is destroyed before the window closes with the Close return index.
        /// </summary>
        public void PushButtonCloseCallback()
        {
            this._componentShopBase.Destroy();
            this._manager.CloseWindow((int)ReturnButtonIndex.Close);
        }

        protected override bool IsEnableAndroidBackKeyExtention()
        {
            // The back key works only outside a purchase and when the base window allows it.
            bool isEnable = _isEnableBackKey && base.IsEnableAndroidBackKeyExtention();
            return isEnable;
        }

        protected override void OnAndroidBackKey()
        {
            PushButtonCloseCallback();
        }

        public void PushButtonCheckLawCallback()
        {
            this.OpenWindow(WindowType.CheckLaw);
        }

        public void PushButtonCheckLimitAgeCallback()
        {
            this.OpenWindow(WindowType.Check_LimitAge);
        }

        private void ErrorHandling()
        {
            // Codes not listed here leave the window state unchanged.
            switch(this._componentShopBase.GetErrorCode())
            {
                case Game.Store.Base.ErrorCode.BillingNotSupported:
                    this.OpenWindow(WindowType.Error_BillingNotSupported);
                    break;
                case Game.Store.Base.ErrorCode.ItemListFailed:
                    this.OpenWindow(WindowType.Error_ItemListFailed);
                    break;
                case Game.Store.Base.ErrorCode.PurchaseFailed:
                    this.OpenWindow(WindowType.Error_PurchaseFailed);
                    break;
                case Game.Store.Base.ErrorCode.ConsumeFailed:
                    this.OpenWindow(WindowType.Error_ConsumeFailed);
                    break;
                case Game.Store.Base.ErrorCode.GemPossessionLimit:
                    this.OpenWindow(WindowType.Error_OverGem);
                    break;
                case Game.Store.Base.ErrorCode.MoneyCESALimit:
                    this.OpenWindow(WindowType.Error_OverLimitAge);
                    break;
                case Game.Store.Base.ErrorCode.ItemDeferred:
                    this.OpenWindow(WindowType.Error_ItemDeferred);
                    break;
                case Game.Store.Base.ErrorCode.UserCancel:
                    break;
            }
        }

        private void OpenWindow(WindowType type)
        {
            // The WindowType value is passed to the child manager as its window index.
            Window window = this._windowManager.ShowWindow((int)type);
            this._windowType = type;
            // Update now waits for this dialog to close before doing anything else.
            this._windowState = State.Wait_CloseWindow;
            this._isCheckReturnButton = false;
            
            // CheckLaw and Error_OverLimitAge open without parameters; each other case casts the
            // shown window to its expected component.
            switch(type)
            {
                case WindowType.Error_BillingNotSupported:
                {
                    var w = window as WindowErrorCommon;
                    w.SetWindowParamater(this._programTextManager.GetProgramText(WindowShopManager.ProgramTextManager.Type.ErrorCommon , 9u),
                                         this._programTextManager.GetProgramText(WindowShopManager.ProgramTextManager.Type.ErrorCommon , 10u),
                                         WindowErrorCommon.WindowType.OK);
                    break;
                }
                case WindowType.Error_ItemListFailed:
                {
                    uint programId = 0;
                    programId = 13u;
                    var w = window as WindowErrorCommon;
                    w.SetWindowParamater(this._programTextManager.GetProgramText(WindowShopManager.ProgramTextManager.Type.ErrorCommon , 11u),
                                         this._programTextManager.GetProgramText(WindowShopManager.ProgramTextManager.Type.ErrorCommon , programId),
                                         WindowErrorCommon.WindowType.OK );
                    break;
                }
                case WindowType.Error_PurchaseFailed:
                case WindowType.Error_ConsumeFailed:
                {
                    // Purchase and consume failures share one text pair and use the None button
                    // layout, unlike the OK layout of the other errors.
                    var w = window as WindowErrorCommon;
                    w.SetWindowParamater(this._programTextManager.GetProgramText(WindowShopManager.ProgramTextManager.Type.ErrorCommon , 14u),
                                         this._programTextManager.GetProgramText(WindowShopManager.ProgramTextManager.Type.ErrorCommon , 15u),
                                         WindowErrorCommon.WindowType.None );
                    break;
                }
                case WindowType.Error_OverGem:
                {
                    var w = window as WindowErrorCommon;
                    w.SetWindowParamater(this._programTextManager.GetProgramText(WindowShopManager.ProgramTextManager.Type.ErrorCommon , 20u),
                                         this._programTextManager.GetProgramText(WindowShopManager.ProgramTextManager.Type.ErrorCommon , 21u),
                                         WindowErrorCommon.WindowType.OK );
                    break;
                }
                case WindowType.Error_ItemDeferred:
                {
                    var w = window as WindowErrorCommon;
                    w.SetWindowParamater(this._programTextManager.GetProgramText(WindowShopManager.ProgramTextManager.Type.ErrorCommon , 16u),
                                         this._programTextManager.GetProgramText(WindowShopManager.ProgramTextManager.Type.ErrorCommon , 17u),
                                         WindowErrorCommon.WindowType.OK);
                    break;
                }
                case WindowType.Check_LimitAge:
                {
                    var w = window as WindowLimit;
                    w.SetInfo(this._programTextManager);
                    break;
                }
            }
        }

        private void CreateGemList()
        {
            // With an empty list the template is hidden and no rows are built, so _gemHelperTable
            // stays null.
            this._itemListTable = this._componentShopBase.GetItemList();
            if(this._itemListTable.Length == 0)
            {
                this._objectOriginalList.SetActive(false);
                return;
            }
            this._objectOriginalList.SetActive(true);
            // The array is newly created, so every slot is filled: row 0 reuses the template, and
            // the others are clones under the same parent in list order.
            this._gemHelperTable = new BuyGemHelper[this._itemListTable.Length];
            for(int i=0; i<this._itemListTable.Length; i++)
            {
                if(this._gemHelperTable[i] == null)
                {
                    GameObject obj = null;
                    if(i == 0)
                    {
                        obj = this._objectOriginalList;
                    }
                    else
                    {
                        obj = Instantiate(this._objectOriginalList) as GameObject;
                        obj.transform.SetParent(this._objectOriginalList.transform.parent, false);
                    }
                    obj.SetActive(true);
                    obj.transform.SetSiblingIndex(i);
                    BuyGemHelper helper = obj.GetComponent<BuyGemHelper>();
                    this._gemHelperTable[i] = helper;
                }
                this._gemHelperTable[i].SetInfo(this._itemListTable[i], this._programTextManager, i);
                // Each row gets a reference back to this window.
                this._gemHelperTable[i]._rootScript = this;
            }
            // The grid is repositioned only after every row exists, and the scroll view returns to
            // its start.
            this._componentGrid.Reposition();
            this._componentScrollView.ResetPosition();
        }

        public void SetInfo(WindowShopManager.ProgramTextManager manager)
        {
            this._programTextManager = manager;
        }

        protected override void Awake()
        {
            base.Awake();
            // The template stays hidden until the item list arrives.
            this._objectOriginalList.SetActive(false);
        }

        protected override void Start()
        {
            base.Start();
            // The child dialog manager shares this window's scene root before it is registered for
            // stacking.
            this._windowManager._sceneRoot = this._manager._sceneRoot;
            base.InitializePileUpManager(this._windowManager);
            this._labelGemNum.text = WindowShop.gemData._hasCoins.value.ToString();
            this._windowState = State.Wait_ReceiveData;
            this._componentShopBase = this._componentShopAssistant.GetInstance();
            // The state is set before initialisation so that an immediate success is picked up by
            // the next Update.
            this._componentShopBase.Initialize(this.ReactionComplateInitializeStore, false);
        }

        protected override void Update()
        {
            base.Update();

            if(_isPlayAnimeGemPlus)
            { 

                // This reads layer 0 of _animator; a normalized time of 1.0 or more means the clip
                // has played through once.
                AnimatorStateInfo info = _animator.GetCurrentAnimatorStateInfo( 0 );

                if ( info.normalizedTime >= 1.0f )
                {
                    _isPlayAnimeGemPlus = false;
                    Evlalin.Debug.Log("[WindowBuyGem] play end anime");
                }

            }

            switch(_windowState)
            {
                case State.Boot:
                    break;

                case State.Wait_ReceiveData:
                    if(this._isReceiveGemList)
                    {
                        this.CreateGemList();
                        this._windowState = State.Polling;
                    }
                    break;

                // When this window's own manager reports closed, the list flag is cleared and the
                // machine returns to Boot.
                case State.Polling:
                    if(this._manager.IsCloseWindow())
                    {
                        _isReceiveGemList = false;

                        _windowState = State.Boot;
                    }
                    break;

                case State.Wait_CloseWindow:
                    if(this._windowManager.IsCloseWindow() && this._isCheckReturnButton)
                    {
                        // Reached after the over-limit dialog's button 0; a normal age-limit close
                        // sets None through the callback, so the state returns to Polling.
                        if(this._windowType == WindowType.Check_LimitAge)
                            this.OpenWindow(this._windowType);
                        else
                            this._windowState = State.Polling;
                    }
                    break;
            }
        }
    }
}
