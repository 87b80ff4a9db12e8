/*
 * Gives one shared access point to the root menu that lives in an additive scene and passes UI
 * requests on to that scene's Root component. LoadRootMenu starts the scene load through a
 * SceneLoader and sets the loading flag. SetupRootMenu then receives the loaded object, registers
 * it and its Root component, clears the flag and applies any main text requested in the meantime.
 * The object and component references are static fields, while the loading flag and the pending
 * text belong to the single instance. Most other methods first check that the component is
 * registered; if it is not, they log a warning and return false or null.
 */
using UnityEngine;
using Evlalin;

namespace Game {
// RootMenu referance's class.
public class RootMenu {
	// scene name
	private const string RootMenuSceneName = "RootMenuAdditiveScene";

    // RootMenu object.
	private static GameObject _rootMenuObj = null;
	// RootMenu's class(RootMenu.cs)
	private static RootMenuAddtiveScene.Root _rootMenuClass = null;
    /// 現在ローディング中のフラグ
    private bool _isLoading;
    // null不許可クラス
    private static RootMenu _instance = new RootMenu();
    /// <summary>
    /// Holds main text requested while no Root component is registered, so that SetupRootMenu can
    /// apply it later. Only the latest request is kept: SetMainText("A") then SetMainText("B")
    /// before loading finishes leaves "B".
    /// </summary>
    private string _mainTextReserve;

    // コンストラクタ
    private RootMenu() { }
	
	//////////////////////////////////////////////////////////////
	// classのインスタンスを返す
	public static RootMenu GetInstance() {
		// The instance is created by the static initializer and the constructor is private, so
		// every caller shares this one object.
		return _instance;
	}

    //////////////////////////////////////////////////////////////
    // RootMenuの存在確認
	public bool IsExist() {
		// Looks only at the GameObject, so this can be true while the forwarding methods still
		// warn, if that object has no Root component.
		if (_rootMenuObj == null) {
			return false;
		}
		return true;
	}


	////////////////////////////////////////////////////////////////
	// 非同期読み込み
	public void LoadRootMenu() {
		// スピナー表示
        _isLoading = true;

        // シーンの非同期読み込み
        var parameterObj = new GameObject("sceneLoader");
        // The SceneLoader component on the new "sceneLoader" object performs the load, so this
        // method returns at once. _isLoading stays true until SetupRootMenu is called.
        var sceneLoader = parameterObj.AddComponent<SceneLoader>();
        sceneLoader.SetParameter(RootMenuSceneName, true);
	}

	////////////////////////////////////////////////////////////////
	// RootMenuの取得
	public GameObject GetRootMenuObject() {
		return _rootMenuObj;
	}

	////////////////////////////////////////////////////////////////
	// RootMenu削除: ウィンドウツリーを破棄、インスタンスをnullに戻す
	public void ClearRootMenu() {
		// Acts only when the Root component is registered, and leaves the additive scene loaded,
		// unlike UnloadRootMenu.
		if (_rootMenuClass != null) {
			// The window tree is destroyed through the component before both references are
			// dropped, because afterwards nothing here can reach it.
			_rootMenuClass.DestroyWindowTree();
			_rootMenuObj = null;
			_rootMenuClass = null;
		}
	}

    /// <summary>
    /// Unloads the additive scene by name and drops both references whether or not they were set.
    /// _isLoading and any reserved main text are left unchanged.
    /// </summary>
    public void UnloadRootMenu() {
        UnityEngine.SceneManagement.SceneManager.UnloadScene(RootMenuSceneName);
        _rootMenuObj = null;
        _rootMenuClass = null;
    }

	////////////////////////////////////////////////////////////////
	// 非同期読み込み完了
	public void SetupRootMenu(GameObject obj) {
		
        // スピナー表示を抑止
        _isLoading = false;

		// インスタンスを登録
		_rootMenuObj = obj;
		// If the passed object has no Root component, this stays null, and every forwarding method
		// below logs a warning instead of acting.
		_rootMenuClass = _rootMenuObj.GetComponent<RootMenuAddtiveScene.Root> ();
        // もしロード中にテキスト更新のリクエストがあったら
        if (_mainTextReserve != null)
        {
            // The replay goes through SetMainText, which now takes the registered branch and
            // clears the reserve.
            SetMainText(_mainTextReserve);
        }
	}

    /////////////////////////////////////////////////////////////////
    // RootMenu更新完了待ちのチェック
    public bool IsLoading() {

        // True from LoadRootMenu until SetupRootMenu. Nothing else resets it, so a load that never
        // reaches SetupRootMenu leaves it true.
        return _isLoading;
    }

	////////////////////////////////////////////////////////////////
	// RootMenuの再設定
	public void RefreshRootMenu() {
		// Resets the per-scene state. It clears the scene settings and the back, window-close and
		// down-button handlers, then re-applies the lock state, shows the sale object according to
		// the shop helper, and re-enables UI input.
		if (_rootMenuClass != null) {
			_rootMenuClass.ClearSceneSetting();
			_rootMenuClass.ClearDelegateBackButtonAction();
			_rootMenuClass.ClearDelegateWindowCloseAction();
			_rootMenuClass.ClearCoroutineDownButtonAction();
			_rootMenuClass.SetupLockStateButton();
			_rootMenuClass.SetSaleObjVisible(Utility.ShopHelper.IsExistSaleGoods());
			// Goes through SetControlFlag, which turns the menu's UI camera back on.
			SetControlFlag(true);
		} else {
			Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
		}
	}

	////////////////////////////////////////////////////////////////
	// RootMenu表示切り替え
	public bool IsActive(bool flag) {
		// Reports the Root component's current active state. With no component registered, it logs
		// a warning and answers false.
		if (_rootMenuClass != null) {
			return _rootMenuClass.IsRootMenuActive();
		} else {
			Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
		}
		return false;
	}
    public void SetActive(bool flag) {
        if (_rootMenuClass != null) {
            _rootMenuClass.SetRootMenuActive(flag);
        } else {
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
    }

    ////////////////////////////////////////////////////////////////
    // 所持GOLD数値設定
    public void SetGoldText(string gold) {
        if (_rootMenuClass != null) {
            _rootMenuClass.SetLabelGoldText(gold);
        } else {
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
    }

    ////////////////////////////////////////////////////////////////
    // 所持GEM数値設定
    public void SetGemText(string gem) {
        if (_rootMenuClass != null) {
            _rootMenuClass.SetLabelGemText(gem);
        } else {
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
    }

    ////////////////////////////////////////////////////////////////
    // メインテキスト設定
    public void SetMainText(string text) {
        if (_rootMenuClass != null) {
            // Clears the reserve so that a later SetupRootMenu cannot overwrite this text with an
            // older request.
            _mainTextReserve = null;
            _rootMenuClass.SetLabelMainText(text);
        } else {
            // The text is stored, not dropped; SetupRootMenu applies it once the component is
            // registered.
            _mainTextReserve = text;
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
    }

    ////////////////////////////////////////////////////////////////
    // UI入力許可・不許可設定
    public void SetControlFlag(bool flg) {
        if (_rootMenuClass != null) {
            // UI input permission is carried by the enable flag of the menu's UI camera.
            _rootMenuClass.SetUICameraEnableFlag(flg);
        } else {
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
    }

    ////////////////////////////////////////////////////////////////
    // UI入力許可・不許可取得
    public bool GetControlFlag() {
        if (_rootMenuClass != null) {
            // Returns false both when input is disabled and when no menu is registered; the
            // warning is the only difference between the two.
            return _rootMenuClass.GetUICameraEnableFlag();
        } else {
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
        return false;
    }

    ////////////////////////////////////////////////////////////////
    // Back Buttonのイベント設定
    public void SetBackButtonDelegate(RootMenuAddtiveScene.Root.BackButtonAction methodName) {
        if (_rootMenuClass != null) {
            // The handler is stored on the Root component, and RefreshRootMenu clears it, so a
            // scene has to set it again after each refresh.
            _rootMenuClass.SetDelegateBackButtonAction(methodName);
        } else {
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
    }

    ////////////////////////////////////////////////////////////////
    // Back Buttonのイベント解除
    public void ClearBackButtonDelegate() {
        if (_rootMenuClass != null) {
            _rootMenuClass.ClearDelegateBackButtonAction();
        } else {
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
    }

    ////////////////////////////////////////////////////////////////
    // Back Buttonのイベント有無
    public bool IsBackButtonDelegate() {
        if (_rootMenuClass != null) {
            return _rootMenuClass.IsDelegateBackButtonActionSet();
        } else {
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
        return false;
    }
    ////////////////////////////////////////////////////////////////
    // 子画面クローズボタンのイベント設定
    public void SetWindowCloseDelegate(RootMenuAddtiveScene.Root.WindowCloseAction methodName) {
        if (_rootMenuClass != null) {
            // Like the back-button handler, this is cleared by RefreshRootMenu.
            _rootMenuClass.SetDelegateWindowCloseAction(methodName);
        } else {
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
    }

    ////////////////////////////////////////////////////////////////
    // 子画面クローズボタンのイベント解除
    public void ClearWindowCloseDelegate() {
        if (_rootMenuClass != null) {
            _rootMenuClass.ClearDelegateWindowCloseAction();
        } else {
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
    }

    ////////////////////////////////////////////////////////////////
    // 子画面クローズボタンのイベント有無
    public bool IsWindowCloseDelegate() {
        if (_rootMenuClass != null) {
            return _rootMenuClass.IsDelegateWindowCloseActionSet();
        } else {
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
        return false;
    }

    ////////////////////////////////////////////////////////////////
    // Enter/Pause Buttonのイベント設定
    public void SetDownButtonCoroutine(RootMenuAddtiveScene.Root.DownButtonAction methodName) {
        if (_rootMenuClass != null) {
            // The down-button coroutine is also among the handlers that RefreshRootMenu clears.
            _rootMenuClass.SetCoroutineDownButtonAction(methodName);
        } else {
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
    }

    ////////////////////////////////////////////////////////////////
    // Enter/Pause Buttonのイベント解除
    public void ClearDownButtonCoroutine() {
        if (_rootMenuClass != null) {
            _rootMenuClass.ClearCoroutineDownButtonAction();
        } else {
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
    }

    ////////////////////////////////////////////////////////////////
    // Enter/Pause Buttonのイベント有無
    public bool IsDownButtonCoroutine() {
        if (_rootMenuClass != null) {
            return _rootMenuClass.IsCoroutineDownButtonActionSet();
        } else {
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
        return false;
    }

    ////////////////////////////////////////////////////////////////
    // Enter/Pause Buttonのイベントキャンセル
    public void DownButtonActionCancelFromCoroutine() {
        if (_rootMenuClass != null) {
            // Only raises the cancel flag on the Root component; how a running down-button action
            // reacts to it is decided there.
            _rootMenuClass.SetButtonActionCancel(true);
        } else {
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
    }

    ////////////////////////////////////////////////////////////////
    // Enter/Pause Buttonの表示切り替え
    public void SetSceneDownButtonVisible(bool flg) {
		if (_rootMenuClass != null) {
			_rootMenuClass.SetSceneDownButtonVisible(flg);
		} else {
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
    }

    ////////////////////////////////////////////////////////////////
    // Enter/Pause Buttonの表示有無
    public bool IsSceneDownButtonVisible() {
        if (_rootMenuClass != null) {
            return _rootMenuClass.IsSceneDownButtonVisible();
        } else {
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
        return false;
    }

    ////////////////////////////////////////////////////////////////
    // Upper Buttonの入力有効状態設定
    public void SetSceneUpButtonEnableFlag(bool flg) {
        if (_rootMenuClass != null) {
            _rootMenuClass.SetSceneUpButtonEnableFlag(flg);
        } else {
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
    }

    ////////////////////////////////////////////////////////////////
    // Up ButtonのｼｰﾝUp状態取得
    public bool IsSceneUpButtonEnable() {
        if (_rootMenuClass != null) {
            return _rootMenuClass.GetSceneUpButtonEnableFlag();
        } else {
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
        return false;
    }

    ////////////////////////////////////////////////////////////////
    // About Restaurant Badge
    public void SetupRestaurantBadge() {
        if (_rootMenuClass != null) {
            // 現在時刻でバッジを更新する
            var time = GameNetworkManager.GetNowTime();
            _rootMenuClass.SetupRestaurantBadge(time);
        } else {
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
    }

    ////////////////////////////////////////////////////////////////
    // About Gacha Badge
    public void SetupGachaBadge() {
        if (_rootMenuClass != null) {
            // Refreshes the gacha badge first and then the gacha sale mark.
            _rootMenuClass.SetupGachaBadge();
            _rootMenuClass.SetupGachaMarkSale();
        } else {
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
    }

    ////////////////////////////////////////////////////////////////
    // About Dungeon Badge
    public void SetupDungeonBadge() {
        if (_rootMenuClass != null) {
            _rootMenuClass.UpdateDungeonMarks();
        } else {
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
    }

    ////////////////////////////////////////////////////////////////
    // ランキングバッチクラス
    public void SetupRankingBadge() {
        if (_rootMenuClass != null) {
            _rootMenuClass.SetupRankingNoticeMark();
        }
        else {
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
    }

    ////////////////////////////////////////////////////////////////
    // シーンごとの設定が可能か
    public bool IsSceneSettingAvailable() {
        if(_rootMenuClass != null) {
            return _rootMenuClass.IsSceneSettingAvailable();
        }else {
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
        return false;
    }

    public UICamera GetUICamera(){
        if(_rootMenuClass != null){
            // Reads the component's camera object field directly. The result is null when that
            // object has no UICamera, as well as when no menu is registered.
            return _rootMenuClass._cameraObj.GetComponent<UICamera>();
        }else{
            Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        }
        return null;
    }

    /**
	 * @brief	衝突シールドのアクティブ設定をする
	 */
    public bool SetActiveCollisionShield(bool bActive)
    {
        if(_rootMenuClass != null){
            _rootMenuClass.SetActiveCollisionShield(bActive);
            // Unlike the other setters, this reports whether the call was passed on: true when the
            // component exists, false with a warning otherwise.
            return true;
        }
        Evlalin.Debug.LogWarning("Root Menu doesn't Exist.");
        return false;
    }
}

} // Game
