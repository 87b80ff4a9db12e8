/*
 * Runs the ingredient stock screen. It lists owned ingredients as icons in a scrolling grid, opens
 * a sale window for a chosen icon, shows a completion window after a sale, and leaves for another
 * scene. Start creates a pool of icon objects under the grid. Update's state machine waits for the
 * root menu, builds the list, fades the scene in and then idles in Main. Sale results come back
 * through SetSaleResult and are read when the sale window closes, which rebuilds the list from the
 * pool and keeps the scroll position. Leaving the scene, or the root menu's down button, clears
 * and saves every new mark.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game;
using Game.Prefab;
using RestaurantIngredientStockpileScene;
using Evlalin;
using Network;

namespace RestaurantIngredientStockpileScene
{
  /// <summary>
  /// 在庫管理のルート.
  /// </summary>
  public class Root : RootMenuSceneRoot
  {
    /// <summary>
    /// ステート
    /// </summary>
    private enum State
    {
      Setup,    //!<ローカル初期化・処理待機
      /// <summary>
      /// This state passes straight to InitializeScene on the next frame and makes no request.
      /// </summary>
      GetNetworkData,
      InitializeScene,  //!<シーン初期化
      Main,     //!<メインループ(key入力受付にて次のステート定義)
      BackupSave,    //!<Menuシーンに遷移.
      ChangeScene,    //!<Menuシーンに遷移.
      Exit,           //!<終了待機.
      WaitNetworkData,
      EndNetworkData,
    };

    /// <summary>
    /// The values are passed as indices to WindowManager.ShowWindow, so their order must match the
    /// window manager's list.
    /// </summary>
    public enum WindowType : int
    {
      SaleSetting = 0,
      SaleCompetion,

      Max,
    }

    [SerializeField][Tooltip("")]
    private WindowManager           _windowManager;
    [SerializeField][Tooltip("")]
    private GameObject              _masterIngredient;

      [SerializeField]
    private UIScrollView        _listScrollView;
      [SerializeField]
    private UIScrollBar         _listScrollBar;
      [SerializeField]
    private UIGrid      _listGrid;
      [SerializeField]
    private UILabel     _labelEmptyMessage;

    [SerializeField]
    private Evlalin.ProgramText _programText;

    [SerializeField]
    private int _debugIngredientNum;

    private State               _state;
    private UICamera _menuCamera;
    private WindowType          _currentWindowType;
    private bool _isStartedCoroutine;
    private List<Transform> _gridChildList;
    /// <summary>
    /// The number of grid rows the list needs, used to convert the scroll bar value into a row
    /// offset and back.
    /// </summary>
    private int _activeIngredientCount;
    /// <summary>
    /// Set through SetSaleResult by the sale window and reset by ClearSaleResult. A sale count
    /// above 0 means a sale happened.
    /// </summary>
    private int _resultPrice;
    private int _resultSaleCount;

    /// <summary>
    /// If this is empty, ChangeSceneCoroutine loads nothing and only ends in Exit.
    /// </summary>
    private string _nextSceneName = string.Empty;

    protected override void Awake()
    {
      Evlalin.Debug.Assert(_windowManager != null);
      Evlalin.Debug.Assert(_masterIngredient != null);
      Evlalin.Debug.Assert(_listScrollView != null);
      Evlalin.Debug.Assert(_listScrollBar != null);
      Evlalin.Debug.Assert(_listGrid != null);
      base.Awake();
    }
    protected override void Start()
    {
      TextureLoader<IconTextureLoader>.SetDelayLoadingMax( 10 );

      base.Start();
      _windowManager.Initialize(null);

      _menuCamera = null;

      // The master is only a template and stays hidden. Clones are parented under the grid without
      // keeping their world position.
      _masterIngredient.SetActive(false);
      uint[] haveIngredientIDs = Backup.BackupData.myIngredientInfo.GetMyIngredientIDList();
      // Each ingredient can need two icons, one for normal stock and one for high-quality stock,
      // so 5 owned ingredients give a pool of 10. The pool is created only here, and later
      // rebuilds reuse it.
      int iconCount = haveIngredientIDs.Length * 2;
      for (int i = 0; i < iconCount; i++)
      {
        GameObject obj = GameObject.Instantiate(_masterIngredient) as GameObject;
        obj.transform.SetParent(_listGrid.gameObject.transform, false);
      }
      _gridChildList = _listGrid.GetChildList();

      _activeIngredientCount = 0;

      // Registers the new-mark clearing coroutine with the root menu. It is removed again before
      // the scene change.
      RootMenu.GetInstance().SetDownButtonCoroutine( RootMenuDownButtonCoroutine );
      _state = State.Setup;
    }

    protected override void Update()
    {
      // Runs before base.Update so the window manager gets the menu camera as soon as RootMenu
      // provides one.
      SetMenuCameraForWindowManager();
      base.Update();

      {
        switch (_state)
        {
          case State.Setup://おまちしています.
            if (RootMenu.GetInstance().IsSceneSettingAvailable() == true)
            {
              _state = State.GetNetworkData;
            }
            break;
          case State.GetNetworkData:
            _state = State.InitializeScene;
            break;
          case State.InitializeScene:
            // The list is built only after the root menu is ready, and before the fade-in starts.
            SetupIngredientList();
            SceneManager.GetInstance().SetSceneFadeInStart();
            _state = State.Main;
            break;
          case State.Main:
            break;
          case State.BackupSave:
            // The registration is cleared because ChangeSceneCoroutine runs the same coroutine
            // itself. The state moves on before the coroutine starts, so this branch runs only
            // once.
            RootMenu.GetInstance().ClearDownButtonCoroutine();
            _state = State.ChangeScene;
            StartCoroutine(ChangeSceneCoroutine());
            break;
          case State.ChangeScene://おまちしています.
            break;
          case State.Exit://おまちしています.
            break;
          case State.WaitNetworkData:
            break;
          case State.EndNetworkData:
            break;
        }
      }
    }

    private void SetMenuCameraForWindowManager()
    {
      // Retried each frame until a camera is returned, then handed to the window manager once.
      if (_menuCamera == null)
      {
        _menuCamera = RootMenu.GetInstance().GetUICamera();
        if (_menuCamera != null)
        {
          _windowManager.SetRootMenuCamera(_menuCamera);
        }
      }
    }

    //以下処理
    private void AddIngredientIcon(int index, uint ingredientID, int num, bool isSpecial, bool isNew)
    {
      GameObject obj = _gridChildList[index].gameObject;
      obj.SetActive(true);
      IconIngredient icon = obj.GetComponent<IconIngredient>();
      // The grid index is stored as user option 0 so that a later click can find this icon's
      // object again.
      int[] options = IconIngredient.Options.Generate(num, isSpecial, true, isNew, false, new int[] { index });
      icon.SetParamater(ingredientID, options);
    }
    //リストのセット. Gridを使い、ScrollViewのひも付けを行う.
    //IconIngredientPrefabをScrollViewに入れて、.
    private void SetupIngredientList()
    {
      uint[] haveIngredientIDs = Backup.BackupData.myIngredientInfo.GetMyIngredientIDList();
      List<uint> ingredientIDList = new List<uint>(haveIngredientIDs);
      // Sorted by ID so the list order does not depend on the order in storage.
      ingredientIDList.Sort();

      // Rounds up to whole rows: 7 ingredients with 4 per line give (7 + 3) / 4 = 2. This counts
      // ingredient IDs, not icons.
      _activeIngredientCount = (ingredientIDList.Count + (_listGrid.maxPerLine - 1)) / _listGrid.maxPerLine;

      if (ingredientIDList.Count == 0)
      {
        _labelEmptyMessage.gameObject.SetActive(true);
      }
      else
      {
        //適切なプレハブを取得し、child構成します.
        int ingredientCount = ingredientIDList.Count;
        int iconIndex = 0;

        _labelEmptyMessage.gameObject.SetActive(false);

        for (int i = 0; i < ingredientCount; i++)
        {
          uint ingredientID = ingredientIDList[i];

          int normalIconNum = Backup.BackupData.myIngredientInfo.GetMyIngredientNumNormal(ingredientID);
          int highQualityIconNum = Backup.BackupData.myIngredientInfo.GetMyIngredientNumHQ(ingredientID);
          bool isNew = Backup.BackupData.myIngredientInfo.GetMyIngredientNewMark(ingredientID);
          // The normal icon goes first and the high-quality icon second, so a pair from one
          // ingredient sits at index and index + 1. OpenWindowIngredientSale relies on this order
          // to find the sibling.
          if (normalIconNum > 0)
          {
            AddIngredientIcon(iconIndex, ingredientID, normalIconNum, false, isNew);
            ++iconIndex;
          }
          if (highQualityIconNum > 0)
          {
            AddIngredientIcon(iconIndex, ingredientID, highQualityIconNum, true, isNew);
            ++iconIndex;
          }
        }

        // Re-lays the grid after the activation changes, then returns the scroll view to its
        // start.
        _listGrid.Reposition();
        _listScrollView.ResetPosition();
      }
    }

    //リストの破棄.
    private void ReleaseIngredientList()
    {
      // Deactivates every pooled child, so the next SetupIngredientList shows only the icons it
      // turns back on.
      List<Transform> children = _listGrid.GetChildList();
      for (int i = 0; i < children.Count; i++)
      {
        Transform child = children[i];
        child.gameObject.SetActive(false);
      }
    }

    //こいつが、ウィンドウ内のボタン押下イベント.
    public void WindowReactionFunction(int buttonIndex)
    {
      Evlalin.Debug.Log("call WindowReactionFunction : buttonIndex" + buttonIndex);
    }

    public void WindowCloseReactionFunction(int buttonIndex)
    {
      Evlalin.Debug.Log("call WindowCloseReactionFunction : buttonIndex" + buttonIndex);
      if (_currentWindowType == WindowType.SaleSetting)//売却セットウィンドウ
      {
        // Button 0 discards any stored result and does not refresh the list.
        if(buttonIndex == 0)
        {
          ClearSaleResult();
          return;
        }

        if(_resultSaleCount > 0)
        {
          // Keeps the scroll position in rows across the rebuild. At 10 rows and a value of 0.5
          // the offset is 5; if 8 rows remain, the new value is 5 / 8 = 0.625.
          float around = _listScrollBar.value == 0 ? 0 : (float)_activeIngredientCount * _listScrollBar.value;
          ReleaseIngredientList();
          SetupIngredientList();
          _listScrollBar.value = _activeIngredientCount == 0 ? 0 : around / (float)_activeIngredientCount;

          // The completion window shows the price stored by SetSaleResult. The result is cleared
          // when that window closes.
          _currentWindowType = WindowType.SaleCompetion;
          WindowRestaurantIngredientSaleCompletion window = (WindowRestaurantIngredientSaleCompletion)_windowManager.ShowWindow((int)_currentWindowType);
          window.Initialize();
          window.SetParameter(_resultPrice);
        }
        else
        {
          ClearSaleResult();
          return;
        }
      }
      else if(_currentWindowType == WindowType.SaleCompetion)
      {
        ClearSaleResult();
      }
    }
    private void OpenWindowIngredientSale(IconBase.ParameterForBalloon param)
    {
      // Reads back the grid index that AddIngredientIcon stored.
      int index = IconIngredient.Options.GetUserOption(param._options, 0);
      GameObject targetObj = _gridChildList[index].gameObject;

      if (IconIngredient.Options.IsNew(param._options))
      {
        IconIngredient targetIcon = targetObj.GetComponent<IconIngredient>();

        IconIngredient.Options.SetNew(param._options, false);
        targetIcon.SetParamater(param._tableID, param._options);

        GameObject targetSubObj = null;
        // A high-quality icon follows its normal icon, so its sibling is at index - 1, and a
        // normal icon's possible sibling is at index + 1. The table ID check rejects a neighbour
        // that belongs to another ingredient.
        if(IconIngredient.Options.IsSpecial(param._options))
        {
          if(index > 0)
              targetSubObj = _gridChildList[index-1].gameObject;
        }
        else
        {
          if(index + 1 < _gridChildList.Count)
              targetSubObj = _gridChildList[index+1].gameObject;
        }
        if(targetSubObj != null)
        {
          IconIngredient targetSubIcon = targetSubObj.GetComponent<IconIngredient>();
          var subParam = targetSubIcon.GetParameter();
          if(subParam._tableID == param._tableID)
          {
            IconIngredient.Options.SetNew(subParam._options, false);
            targetSubIcon.SetParamater(subParam._tableID, subParam._options);
          }
        }

        // The new mark is stored per ingredient. Both icons are updated on screen, and the saved
        // flag is cleared once.
        Backup.BackupData.myIngredientInfo.SetMyIngredientNewMark(param._tableID, false);
        Backup.BackupData.myIngredientInfo.Save();
      }
      _currentWindowType = WindowType.SaleSetting;
      WindowRestaurantIngredientSale window = (WindowRestaurantIngredientSale)_windowManager.ShowWindow((int)_currentWindowType);
      window.Initialize();
      // SetSaleResult is passed as the callback through which the window reports the price and
      // count.
      window.SetParameter(param, targetObj, _programText, SetSaleResult);
    }

    //画面遷移
    protected void ChangeScene(string sceneName)
    {
      _nextSceneName = sceneName;
      // Only records the request; Update carries it out on the next frame through BackupSave.
      _state = State.BackupSave;
    }
    protected virtual IEnumerator ChangeSceneCoroutine()
    {
      // Clears the new marks and saves them before the next scene is loaded.
      yield return StartCoroutine(RootMenuDownButtonCoroutine());

      if (_nextSceneName.Length > 0)
      {
        SceneManager.GetInstance().LoadNewScene(_nextSceneName, true, true);
      }
      _state = State.Exit;
    }

    protected virtual IEnumerator RootMenuDownButtonCoroutine()
    {
      // A second start while one run is in progress ends at once.
      if (_isStartedCoroutine) { yield break; }
      _isStartedCoroutine = true;

      bool bUpdate = false;
      uint[] haveIngredientIDs = Backup.BackupData.myIngredientInfo.GetMyIngredientIDList();
      foreach(uint ingredientID in haveIngredientIDs)
      {
        if(Backup.BackupData.myIngredientInfo.GetMyIngredientNewMark(ingredientID))
        {
          Backup.BackupData.myIngredientInfo.SetMyIngredientNewMark(ingredientID, false);
          bUpdate = true;
        }
      }
      // Saves only when at least one mark changed.
      if(bUpdate)
      {
        Backup.BackupData.myIngredientInfo.Save();
      }

      _isStartedCoroutine = false;
    }

    public void SetSaleResult(int price, int count)
    {
      _resultPrice = price;
      _resultSaleCount = count;
    }
    public void ClearSaleResult()
    {
      _resultPrice = 0;
      _resultSaleCount = 0;
    }
  }
}
