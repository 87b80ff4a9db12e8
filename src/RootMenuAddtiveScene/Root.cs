/*
 * Runs a menu layer that persists over the game's scenes. Start builds a table from scene name to
 * title, keeps the menu object alive across scene loads, and prepares the window manager and two
 * mark tweens. Update then configures the menu once for the current scene: it lights buttons and
 * sets locks, badges, marks, the title and the currency labels from SceneManager, BackupData,
 * MenuData and the event table. ClearSceneSetting makes that setup run again. Scene buttons either
 * run a registered coroutine before they navigate or change scene at once. Scenes can override
 * Back and window-close behavior through delegates, and on Android the Escape key feeds the Back
 * handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Evlalin;
using PlayData;

namespace RootMenuAddtiveScene
{
	/// <summary>
	/// ルートメニュー用のクラス 各シーンでは基本的にCameraのタグをMainCameraにすることで各シーンでのメインカメラが決まり
	/// rootMenuCameraのUICamera設定でタッチ判定が可能かどうかが決まっています
	/// ルートメニューが表示されている場合のタッチ処理はRootMenuのCameraで判定され
	/// ルートメニューが非表示となっている場合、シーンのカメラでタッチが処理されます
	/// </summary>
	public class Root : MonoBehaviour
	{
		// Backボタンの処理
		// 1.タイトルに戻る
		// 2.Mainに戻る
		// 3.シーンスタックを戻る
		
		// シーン名定義
		private const int indexWindowShopWindow = 0;

		/// <summary>
		/// Scene names compared with SceneManager's current scene. Main, Dungeon, Restaurant,
		/// Gacha, Ranking and Menu are the root scenes that get an enabled Back button and a fixed
		/// Back route; Title is only a Back target.
		/// </summary>
		private const string sceneNameTitle = "TitleScene";
		private const string sceneNameMain = "MainScene";
		private const string sceneNameDungeon = "DungeonAreaSelectScene";
		private const string sceneNameRestaurant = "RestaurantTopScene";
		private const string sceneNameGacha = "OrderTopScene";
		private const string sceneNameRanking = "RankingTopScene";
		private const string sceneNameMenu = "MenuTopScene";

		// スプライト名定義
		private const string spriteNameBackOn = "Btn_back";
		private const string spriteNameBackOff = "Btn_back_off";

		private const string spriteNameMainOn = "btn_main_on";
		private const string spriteNameMainOff = "btn_main_off";

		private const string spriteNameDungeonOn = "btn_dungeon_on";
		private const string spriteNameDungeonOff = "btn_dungeon_off";

		private const string spriteNameRestaurantOn = "btn_restaurant_on";
		private const string spriteNameRestaurantOff = "btn_restaurant_off";

		private const string spriteNameGachaOn = "btn_gacha_on";
		private const string spriteNameGachaOff = "btn_gacha_off";

		private const string spriteNameRankingOn = "btn_group_on";
		private const string spriteNameRankingOff = "btn_group_off";

		// ルートメニューのゲームオブジェクト 
		public GameObject _rootObj;

		// ルートメニューのカメラ
		public GameObject _cameraObj;

		// ルートメニューの下ボタン
		public GameObject _barUpObj;
		public GameObject _barDownObj;
		public GameObject _obiObj;
		public GameObject _saleObj;

		/// <summary>
		/// Scene buttons. SetButtonLightState drives their UIToggle and ButtonSoundController, and
		/// each click handler switches off the button's UIPlayTween after it requests a scene load.
		/// </summary>
		public GameObject _buttonBack;
		public GameObject _buttonMain;
		public GameObject _buttonDungeon;
		public GameObject _buttonRestaurant;
		public GameObject _buttonGacha;
		public GameObject _buttonRanking;
		public GameObject _buttonMenu;
		public GameObject _buttonPlus;

		/// <summary>
		/// Lock overlays. SetupLockStateButton shows them while the matching tutorial flag is
		/// unset, and SetupRestaurantBadge reads the restaurant overlay's active state, so the lock
		/// setup has to run before the badge setup.
		/// </summary>
		public GameObject _lockRestaurant;
		public GameObject _lockRanking;

		/// <summary>
		/// Label objects whose UILabel text is written through the SetLabel methods; each setter
		/// does nothing when its object is unassigned.
		/// </summary>
		public GameObject _labelMainText;
        public GameObject _labelGoldText;
		public GameObject _labelGemText;

		public GameObject _badgeRestaurantButton;
		public GameObject _badgeGachaButton;

		/// <summary>
		/// SetupDungeonMarks first turns all seven dungeon-related marks off. It then turns on one
		/// collabo or gem mark, or else the ordinary set. The restaurant, gacha and ranking marks
		/// each have their own setup method.
		/// </summary>
		public GameObject _markRestaurantEvent;			// 食堂へのイベントマーク
		public GameObject _markDungeonEvent;			// ダンジョンへのイベントマーク
		public GameObject _markGemRewardEvent;			// 報酬ダンジョンイベントマーク
		public GameObject _markGachaSale;				// 召喚へのセールマーク
		public GameObject _markRankingNotice;			// ランキングへの「てんとう」マーク
		public GameObject _markOncedayDungeon;			// ダンジョンへのデイリーチャレンジダンジョンマーク
		public GameObject _markBasicChallengeDungeon;	// 通常ダンジョンへのチャレンジダンジョン報酬ダンジョンイベントマーク
		public GameObject _markBasicDungeonEvent;		// 通常ダンジョンへのダンジョンイベントマーク
		public GameObject _markBasicCollaboV113Chara1;	// 通常ダンジョンへのコラボダンジョンイベントマーク
		public GameObject _markBasicCollaboV113Chara2;	// 通常ダンジョンへのコラボダンジョンイベントマーク

		/// <summary>
		/// Initialized in Start and kept alive across scenes; the plus button opens its window at
		/// index 0.
		/// </summary>
		public WindowManager _windowManager;

		// ルートメニューボタンに登録する処理のデリゲート
		public delegate void BackButtonAction();
		/// <summary>
		/// When set, this replaces the built-in Back routing. It is also invoked after the
		/// down-button coroutine when Back is pressed while a coroutine is registered.
		/// </summary>
		private BackButtonAction _delegateBackButtonAction;

		public delegate IEnumerator DownButtonAction();
		/// <summary>
		/// When set, each scene button and Back first runs this coroutine to completion and only
		/// then navigates. For the scene buttons, a cancel raised during the coroutine suppresses
		/// the load.
		/// </summary>
		private DownButtonAction _coroutineDownButtonAction;

		public delegate void WindowCloseAction();
		/// <summary>
		/// Invoked by WindowClose after the gold and gem labels have been refreshed.
		/// </summary>
		private WindowCloseAction _delegateWindowCloseAction;

		// アニメーション
		private BundleTween _tweenEvent;
		/// <summary>
		/// Created in Start only when their marks are assigned. SetupDungeonMarks calls Play and
		/// Stop on them with no null check, so it relies on both marks being present.
		/// </summary>
		private BundleTween _tweenChallengeDungeon;


		// シーン名に対応する文言が格納された辞書
		private Dictionary<string, string> dicSceneName = new Dictionary<string, string>(20);

		// シーンセッティングが完了しているかどうか
		private bool _isSceneSetting;
		/// <summary>
		/// Set from outside through SetButtonActionCancel. DownButtonCoroutineHandler reads it
		/// after the coroutine finishes and resets it to false there.
		/// </summary>
		private bool _isButtonActionCancel = false;

		// シールド
		[SerializeField]
		private GameObject _collisionShield;

		/// <summary>
		/// CSV assets loaded into Localization, merged into the existing data, each time the plus
		/// button opens the shop window.
		/// </summary>
		public TextAsset[] _loadLayoutTexts;

		/// <summary>
		/// Supplies the titles, by index, for the scene-name table built in Start. It has to be
		/// assigned before Start runs.
		/// </summary>
		public ProgramText _programText;

		/// <summary>
		/// Server time and open-event list cached by the last scene setup, so that
		/// UpdateDungeonMarks can recompute the dungeon marks without fetching them again.
		/// </summary>
		private System.DateTime _nowTime;
		private List<uint> _eventList;


		/// <summary>
		/// 初期化処理
		/// </summary>
		void Awake()
		{

		}
		
		/// <summary>
		/// 開始時処理
		/// </summary>
		void Start()
		{
			// いままでのシーン名を手動定義してたコードに代わる辞書セットアップ

			dicSceneName.Clear();

			// Dictionary.Add throws on a duplicate key, so each scene name may appear only once.
			// Several scenes share a title: the party, sell and profile scenes all use text 1, and
			// every restaurant scene uses text 8.
			dicSceneName.Add(sceneNameMain, _programText.GetText(0));
			dicSceneName.Add("PartyFormScene", _programText.GetText(1));
			dicSceneName.Add("SellModeScene", _programText.GetText(1));
			dicSceneName.Add("ProfileFormScene", _programText.GetText(1));
			dicSceneName.Add("PremiumPointExchangeScene", _programText.GetText(2));
			dicSceneName.Add("FollowListTopScene", _programText.GetText(3));
			dicSceneName.Add("FollowListIDSearchScene", _programText.GetText(4));
			dicSceneName.Add("FollowSearchRealFriendTopScene", _programText.GetText(5));	// Line.Defines.LINE_FRIEND_SEARCH_WINDOW_TITLE と同じにしておく
			dicSceneName.Add("FollowSearchRealFriendListScene", _programText.GetText(5));	// Line.Defines.LINE_FRIEND_SEARCH_WINDOW_TITLE と同じにしておく
			dicSceneName.Add(sceneNameDungeon, _programText.GetText(6));
			dicSceneName.Add("DungeonEventSelectScene", _programText.GetText(7));
			dicSceneName.Add(sceneNameRestaurant,_programText.GetText(8));
			dicSceneName.Add("RestaurantChefFormScene", _programText.GetText(8));
			dicSceneName.Add("RestaurantChefSelectScene", _programText.GetText(8));
			dicSceneName.Add("RestaurantFoodSelectScene", _programText.GetText(8));
			dicSceneName.Add("RestaurantIngredientSelectScene", _programText.GetText(8));
			dicSceneName.Add("RestaurantIngredientStockpileScene", _programText.GetText(8));
			dicSceneName.Add("RestaurantShareScene", _programText.GetText(8));
			// This key includes the file extension, so it is distinct from
			// RestaurantFoodSelectScene and matches only if the current scene name carries the
			// extension.
			dicSceneName.Add("RestaurantFoodSelectScene.unity", _programText.GetText(8));
			dicSceneName.Add(sceneNameGacha, _programText.GetText(9));
			dicSceneName.Add(sceneNameRanking, _programText.GetText(10));
			dicSceneName.Add(sceneNameMenu, _programText.GetText(11));
			dicSceneName.Add("MenuHelpScene", _programText.GetText(12));
			dicSceneName.Add("MenuTipsScene", _programText.GetText(13));
			dicSceneName.Add("MenuConfigScene", _programText.GetText(14));
			dicSceneName.Add("MenuStoryScene", _programText.GetText(15));
			dicSceneName.Add("MenuPlayerNameChangeScene", _programText.GetText(16));
			dicSceneName.Add("MenuSolcheChangeScene", _programText.GetText(17));
			dicSceneName.Add("MenuPurchaseInfoScene", _programText.GetText(18));
			dicSceneName.Add("MenuOfficialInfoScene", _programText.GetText(19));

			// シーン間で共有したいオブジェクト群はDontDestroyする
			DontDestroyOnLoad(_rootObj);

			//WindowManagerの初期化
			_windowManager.Initialize();
			// ウィンドウオブジェクトを破棄しない
			_windowManager.DontDestroyTreeObject();

			// The event tween rests at 0.5 and the challenge tween at 0.0. SetupDungeonMarks stops
			// them at these same values when the two marks are not shown together.
			if( _markBasicDungeonEvent )
			{
				_tweenEvent = new BundleTween( _markBasicDungeonEvent );
				_tweenEvent.Stop(0.5f);
			}
			if( _markBasicChallengeDungeon )
			{
				_tweenChallengeDungeon = new BundleTween( _markBasicChallengeDungeon );
				_tweenChallengeDungeon.Stop(0.0f);
			}

			// シーンセッティングはまだセットする必要があるのでフラグの初期値はfalse
			_isSceneSetting = false;

			// Starts cleared; only DownButtonCoroutineHandler and SetButtonActionCancel change it
			// afterwards.
			_isButtonActionCancel = false;

			// The shield starts hidden; SetActiveCollisionShield ignores an unassigned shield.
			SetActiveCollisionShield( false );
		}

		/// <summary>
		/// フレームごとの更新
		/// </summary>
		void Update()
		{
			// シーンセッティング後にルートメニューのシーンごとの仕様に変更する
			if( _isSceneSetting == false )
			{
				// ベースレベルシーンの場合はメニューのシーンのみBackボタンが有効
				// シーンスタック中の戻るボタンは有効
				if (SceneManager.GetInstance().IsBaseLevel())
				{
					// On base level, Back is enabled only in the six root scenes, because
					// OnClickButtonBack routes only those to Title or Main. Any other base-level
					// scene gets a disabled Back button.
					string currentSceneName = SceneManager.GetInstance().GetCurrentSceneName();
					switch (currentSceneName)
					{
					case sceneNameMain:
					case sceneNameDungeon:
					case sceneNameGacha:
					case sceneNameRestaurant:
					case sceneNameRanking:
					case sceneNameMenu:
						SetBackButtonEnableFlag(true);
						break;
					default:
						SetBackButtonEnableFlag(false);
						break;
					}
				}
				else
				{
					// Inside a scene stack, Back releases the top scene, so it stays enabled
					// whatever the current scene is.
					SetBackButtonEnableFlag(true);
				}
				// Order matters. SetupLockStateButton has to come before SetupRestaurantBadge,
				// which checks the restaurant lock overlay. The server time and open events are
				// fetched once here and shared by the restaurant and dungeon setups.
				SetupDownButton();
				SetupLockStateButton();
				_nowTime = Game.GameNetworkManager.GetNowTime();
				_eventList = Table.EventTable.GetOpenedEventList(_nowTime);
				SetupRestaurantBadge(_nowTime);
				SetupRestaurantEventMark(_eventList);
				SetupGachaBadge();
				SetupGachaMarkSale();
				SetupDungeonMarks(_eventList, _nowTime);
				SetupRankingNoticeMark();
				
					
				// A scene that has no entry in dicSceneName keeps whatever title the label showed
				// before.
				string text;
				if (dicSceneName.TryGetValue(SceneManager.GetInstance().GetCurrentSceneName(), out text))
				{
					SetLabelMainText(text);
				}
				// The currency labels are filled only once MenuData is initialized; until then
				// they keep their previous text.
				if (MenuData.IsInitialize())
				{
					int gold = MenuData.userPropertyInfo.GetGold();
					SetLabelGoldText(gold.ToString());
					SetLabelGemText(MenuData.userPropertyInfo.GetGem().ToString());
				}
				SetupUpButton();

				SetSaleObjVisible(Game.Utility.ShopHelper.IsExistSaleGoods());

				// With the flag set, this block is skipped on later frames until ClearSceneSetting
				// resets it.
				_isSceneSetting = true;	// シーン設定後にフラグを立てる
			}

			// The hardware back key acts as the Back button only if all five checks pass: Back is
			// enabled, no scene fade is running, no window is open, the tutorial is not overriding
			// controls, and the menu's UICamera is enabled.
			if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
			{
				bool flag = true;
				if (!this._buttonBack.GetComponent<UIButton>().isEnabled)
				{
					flag = false;
				}
				if (SceneManager.GetInstance().IsSceneChangeFade())
				{
					flag = false;
				}
				if (WindowManager.GetOpenWindowCount() != 0)
				{
					flag = false;
				}
				if (Game.TutorialRoot.IsOverRideControll())
				{
					flag = false;
				}
				if (!this.GetUICameraEnableFlag())
				{
					flag = false;
				}
				if (flag)
				{
					this.OnClickButtonBack();
				}
			}
		}

		/// <summary>
		/// The first asset uses the caller's merge flag, and every later asset is loaded with merge
		/// set to true. The later assets therefore add to the data instead of replacing the assets
		/// before them.
		/// </summary>
		public void LoadLayoutText(TextAsset[] textAssets, bool merge = false)
		{
			foreach (TextAsset textAsset in textAssets)
			{
				Localization.LoadCSV(textAsset, merge);
				merge = true;
			}
		}

		/// <summary>
		/// ルートメニューのオン、オフ
		/// </summary>
		/// <param name="flg">true : アクティブ / false : 非アクティブ</param>
		public void SetRootMenuActive(bool flg)
		{
			_rootObj.SetActive(flg);
		}

		/// <summary>
		/// RootMenuがアクティブか
		/// </summary>
		/// <returns><c>true</c> アクティブ / <c>false</c> 非アクティブ.</returns>
		public bool IsRootMenuActive()
		{
			// Uses activeInHierarchy, so this also returns false when a parent of the menu object
			// is inactive.
			return _rootObj.activeInHierarchy;
		}

		//////////// ルートメニューボタンに張り付ける処理 ////////////
		
		/// <summary>
		/// Backボタンを押した
		/// </summary>
		public void OnClickButtonBack()
		{
			// A registered down-button coroutine takes priority. The click starts it, and the
			// delegate or the default routing runs only after the coroutine ends.
			if (_coroutineDownButtonAction != null)
			{
				StartCoroutine (DownButtonCoroutineHandlerForBackButton ());
			} 
			else
			{
				if( _delegateBackButtonAction != null )
				{
					// デリゲートが登録されていれば実行
					_delegateBackButtonAction.Invoke();
				}
				else
				{
					// デリゲートが登録されていなかったらシーンのスタック状態でbackボタンの処理を決める

					string sceneName = SceneManager.GetInstance ().GetCurrentSceneName ();

					// Default routing: Main goes to Title and the other five root scenes go to
					// Main, each after reserving the root menu release. Any other base-level
					// scene, or any stacked scene, is released with ReleaseRequest(true, true).
					if(SceneManager.GetInstance().IsBaseLevel())
					{
						if( sceneName == sceneNameMain )
						{
							// mainだったらタイトルに戻る
							SceneManager.GetInstance().SetRootMenuReleaseReserve(true);

							SceneManager.GetInstance().ChangeScene(sceneNameTitle);
						}
						else if (sceneName == sceneNameDungeon || sceneName == sceneNameGacha || sceneName == sceneNameRestaurant
							|| sceneName == sceneNameRanking || sceneName == sceneNameMenu)
						{
							// dungeonかorderかrestaurantかrankingかmenu状態でBackしたらMainに戻る
							SceneManager.GetInstance().SetRootMenuReleaseReserve(true);

							SceneManager.GetInstance().ChangeScene(sceneNameMain);
						}
						else
						{
							// それ以外だったら何もしないで普通にリリースすればよい
							SceneManager.GetInstance().ReleaseRequest(true, true);
						}
					}
					else
					{
						// シーンスタック中だったら普通にリリースすればよい

						SceneManager.GetInstance().ReleaseRequest(true, true);
					}
				}
			}
		}
		
		/// <summary>
		/// Mainボタンを押した
		/// </summary>
		public void OnClickButtonMain()
		{
			// With a coroutine registered, navigation waits for it and can be cancelled. Otherwise
			// the scene loads at once, unless it is already the current scene, in which case
			// nothing loads.
			if (_coroutineDownButtonAction != null)
			{
				StartCoroutine (DownButtonCoroutineHandler (sceneNameMain, _buttonMain));
			} 
			else
			{
				if (SceneManager.GetInstance().GetCurrentSceneName() != sceneNameMain)
				{
					SceneManager.GetInstance().LoadNewSceneOnBaseLevel(sceneNameMain);
					// The button's UIPlayTween stays off until SetupDownButton turns it back on
					// inside a scene stack.
					_buttonMain.GetComponent<UIPlayTween>().enabled = false;
				}
			}

			// Each scene-button click clears MenuData's jumpMainToPremiumPointScene flag, even
			// when no scene change happens.
			ResetJumpMainToPremiumPointSceneFlag();
		}
		
		/// <summary>
		/// Same flow as the Main button, targeting the dungeon area select scene.
		/// </summary>
		public void OnClickButtonDungeon()
		{
			if (_coroutineDownButtonAction != null)
			{
				StartCoroutine (DownButtonCoroutineHandler (sceneNameDungeon, _buttonDungeon));
			} 
			else
			{
				if (SceneManager.GetInstance().GetCurrentSceneName() != sceneNameDungeon)
				{
					SceneManager.GetInstance().LoadNewSceneOnBaseLevel(sceneNameDungeon);
					_buttonDungeon.GetComponent<UIPlayTween>().enabled = false;
				}
			}

			ResetJumpMainToPremiumPointSceneFlag();
		}
		
		/// <summary>
		/// Same flow as the Main button, targeting the restaurant top scene.
		/// </summary>
		public void OnClickButtonRestaurant()
		{
			if (_coroutineDownButtonAction != null)
			{
				StartCoroutine (DownButtonCoroutineHandler (sceneNameRestaurant, _buttonRestaurant));
			} 
			else
			{
				if (SceneManager.GetInstance().GetCurrentSceneName() != sceneNameRestaurant)
				{
					SceneManager.GetInstance().LoadNewSceneOnBaseLevel(sceneNameRestaurant);
					_buttonRestaurant.GetComponent<UIPlayTween>().enabled = false;
				}
			}

			ResetJumpMainToPremiumPointSceneFlag();
		}
		
		public void OnClickButtonGacha()
		{
			if (_coroutineDownButtonAction != null)
			{
				StartCoroutine (DownButtonCoroutineHandler (sceneNameGacha, _buttonGacha));
			} 
			else
			{
				if (SceneManager.GetInstance().GetCurrentSceneName() != sceneNameGacha)
				{
					SceneManager.GetInstance().LoadNewSceneOnBaseLevel(sceneNameGacha);
					_buttonGacha.GetComponent<UIPlayTween>().enabled = false;
				}
			}
			// Once the tutorial has reached GUILD_GACHA, the paid gacha badge flag is cleared. The
			// gacha info is fetched, changed and stored back with SetGachaInfo, whether or not a
			// scene load took place.
			if (Backup.BackupData.userInfo.GetTutorialProgress() >= MinoType.TutorialProgress.GUILD_GACHA)
			{
				MenuData.GachaInfo gachaInfo = MenuData.GetGachaInfo();
				gachaInfo.SetPaidGachaBadge(false);
				MenuData.SetGachaInfo(gachaInfo);
			}

			ResetJumpMainToPremiumPointSceneFlag();
		}
		
		/// <summary>
		/// Same flow as the Main button, targeting the ranking top scene.
		/// </summary>
		public void OnClickButtonGroup()
		{
			if (_coroutineDownButtonAction != null)
			{
				StartCoroutine (DownButtonCoroutineHandler (sceneNameRanking, _buttonRanking));
			} 
			else
			{
				if (SceneManager.GetInstance().GetCurrentSceneName() != sceneNameRanking)
				{
					SceneManager.GetInstance().LoadNewSceneOnBaseLevel(sceneNameRanking);
					_buttonRanking.GetComponent<UIPlayTween>().enabled = false;
				}
			}

			ResetJumpMainToPremiumPointSceneFlag();
		}
		
		/// <summary>
		/// Although it sits in the header, this button goes through the same down-button flow as
		/// the footer scene buttons.
		/// </summary>
		public void OnClickButtonMenu()
		{
			if (_coroutineDownButtonAction != null)
			{
				StartCoroutine (DownButtonCoroutineHandler (sceneNameMenu, _buttonMenu));
			} 
			else
			{
				if (SceneManager.GetInstance().GetCurrentSceneName() != sceneNameMenu)
				{
					SceneManager.GetInstance().LoadNewSceneOnBaseLevel(sceneNameMenu);
					_buttonMenu.GetComponent<UIPlayTween>().enabled = false;
				}
			}

			ResetJumpMainToPremiumPointSceneFlag();
		}
		
		/// <summary>
		/// プラスボタンを押した
		/// </summary>
		public void OnClickButtonPlus()
		{
			// Opens the window at index 0, then merges the layout texts into the current
			// localization data, if any are assigned.
			_windowManager.ShowWindow(indexWindowShopWindow);
			if (_loadLayoutTexts != null)
			{
				LoadLayoutText(_loadLayoutTexts, true);
			}
		}

		///<summary>
		///ウィンドウがクローズされた時の処理
		///</summary>
		public void WindowClose()
		{
			//Menu情報が初期化されていれば
			if (PlayData.MenuData.IsInitialize())
			{
				//情報の更新
				SetLabelGoldText(PlayData.MenuData.userPropertyInfo.GetGold().ToString());
				SetLabelGemText(PlayData.MenuData.userPropertyInfo.GetGem().ToString());
			}

			// The scene's close action runs after the currency labels have been refreshed from
			// MenuData.
			if( _delegateWindowCloseAction != null )
			{
				_delegateWindowCloseAction.Invoke();
			}
		}

		//////////// ルートメニューの処理に関連するメソッド一覧 ////////////
		
		/// <summary>
		/// ルートメニューのシーン設定用フラグをリセットする
		/// </summary>
		public void ClearSceneSetting()
		{
			// The next Update runs the whole scene setup again: buttons, locks, badges, marks,
			// title and currency labels.
			_isSceneSetting = false;
		}


		/// <summary>
		/// ルートメニューのシーン設定が完了しているか
		/// </summary>
		/// <returns><c>true</c> / <c>false</c>。</returns>
		public bool IsSceneSettingAvailable()
		{
			return _isSceneSetting;
		}

		public void SetSaleObjVisible( bool flg )
		{
			if( _saleObj != null )
			{
				_saleObj.SetActive(flg);
			}
		}

		/// <summary>
		/// フッターの「Back」ボタンの有効化フラグのセット
		/// </summary>
		/// <param name="flg">true / false</param>
		private void SetBackButtonEnableFlag(bool flg)
		{
			if( _buttonBack != null )
			{
				// A disabled Back button also makes the Android Escape check in Update skip the
				// Back action.
				_buttonBack.GetComponent<UIButton>().isEnabled = flg;
			}
		}
		/// <summary>
		/// メインの「テキスト」のセット
		/// </summary>
		/// <param name="text"> テキスト</param>
		public void SetLabelMainText(string text)
		{
			if (_labelMainText != null)
			{
				_labelMainText.GetComponent<UILabel>().text = text;
			}
		}

        /// <summary>
        /// ゴールドの「テキスト」のセット
        /// </summary>
        /// <param name="text"> テキスト</param>
        public void SetLabelGoldText(string text)
		{
			if (_labelGoldText != null)
			{
				_labelGoldText.GetComponent<UILabel>().text = text;
			}
		}
        
		/// <summary>
		/// ジェムの「テキスト」のセット
		/// </summary>
		/// <param name="text"> テキスト</param>
		public void SetLabelGemText(string text)
		{
			if (_labelGemText != null)
			{
				_labelGemText.GetComponent<UILabel>().text = text;
			}
		}

		/// <summary>
		/// フッターのボタンの状態を更新
		/// </summary>
		private void SetupDownButton()
		{
			string sceneName = SceneManager.GetInstance ().GetCurrentSceneName ();

			// On base level, a button lights only if its scene is the current one. In the Menu
			// scene, for example, none of the five footer buttons lights.
			if(SceneManager.GetInstance().IsBaseLevel())
			{
				// ベースレベルだったらそのベースレベルシーンに対応したボタンのみ点灯
				SetButtonLightState(Button.Main, (sceneName == sceneNameMain));
				SetButtonLightState(Button.Dungeon, (sceneName == sceneNameDungeon));
				SetButtonLightState(Button.Restaurant, (sceneName == sceneNameRestaurant));
				SetButtonLightState(Button.Gacha, (sceneName == sceneNameGacha));
				SetButtonLightState(Button.Ranking, (sceneName == sceneNameRanking));
			}
			else
			{
				// シーンスタック中だったらスタックにあるベースシーンのボタンを点灯する

				SetButtonLightState(Button.Main, IsExistBaseScene(sceneNameMain));
				SetButtonLightState(Button.Dungeon, IsExistBaseScene(sceneNameDungeon));
				SetButtonLightState(Button.Restaurant, IsExistBaseScene(sceneNameRestaurant));
				SetButtonLightState(Button.Gacha, IsExistBaseScene(sceneNameGacha));
				SetButtonLightState(Button.Ranking, IsExistBaseScene(sceneNameRanking));

				// In a stack, a button lights when its scene is anywhere in the stack. Turning the
				// tweens and sounds back on here also overrides the muting done by
				// SetButtonLightState, so a lit button keeps its click sound.
				_buttonMain.GetComponent<UIPlayTween>().enabled = true;
				_buttonDungeon.GetComponent<UIPlayTween>().enabled = true;
				_buttonRestaurant.GetComponent<UIPlayTween>().enabled = true;
				_buttonGacha.GetComponent<UIPlayTween>().enabled = true;
				_buttonRanking.GetComponent<UIPlayTween>().enabled = true;

				_buttonMain.GetComponent<ButtonSoundController>().enabled = true;
				_buttonDungeon.GetComponent<ButtonSoundController>().enabled = true;
				_buttonRestaurant.GetComponent<ButtonSoundController>().enabled = true;
				_buttonGacha.GetComponent<ButtonSoundController>().enabled = true;
				_buttonRanking.GetComponent<ButtonSoundController>().enabled = true;
				
			}
		}

		/// <summary>
		/// ヘッダーのボタンの状態を更新
		/// </summary>
		private void SetupUpButton()
		{
			string sceneName = SceneManager.GetInstance ().GetCurrentSceneName ();

			// The Menu button is not a toggle. Lighting it disables its UIButton, so it cannot be
			// pressed while the menu scene is current.
			SetButtonLightState(Button.Menu, (sceneName == sceneNameMenu));
        }

		/// <summary>
		/// ボタンの点灯状態をセット
		/// </summary>
		/// <param name="btnType"></param>
		/// <param name="isLight"></param>
		private void SetButtonLightState(Button btnType, bool isLight)
		{
			//btnTypeに応じて処理を変更
			switch (btnType)
			{
			// Back has no light state, and the call has no effect.
			case Button.Back:
				break;

			case Button.Main:
				// A lit button is toggled on and its click sound is muted; pressing it again loads
				// no scene, because its scene is already current.
				if (isLight)
				{
					_buttonMain.GetComponent<UIToggle>().Set(true);
					_buttonMain.GetComponent<ButtonSoundController>().enabled = false;
				}
				else
				{
					_buttonMain.GetComponent<UIToggle>().Set(false);
					_buttonMain.GetComponent<ButtonSoundController>().enabled = true;
				}
				break;

			case Button.Dungeon:
				if (isLight)
				{
					_buttonDungeon.GetComponent<UIToggle>().Set(true);
					_buttonDungeon.GetComponent<ButtonSoundController>().enabled = false;
				}
				else
				{
					_buttonDungeon.GetComponent<UIToggle>().Set(false);
					_buttonDungeon.GetComponent<ButtonSoundController>().enabled = true;
				}
				break;

			case Button.Restaurant:
				if (isLight)
				{
					_buttonRestaurant.GetComponent<UIToggle>().Set(true);
					_buttonRestaurant.GetComponent<ButtonSoundController>().enabled = false;
				}
				else
				{
					_buttonRestaurant.GetComponent<UIToggle>().Set(false);
					_buttonRestaurant.GetComponent<ButtonSoundController>().enabled = true;
				}
				break;

			case Button.Gacha:
				if (isLight)
				{
					_buttonGacha.GetComponent<UIToggle>().Set(true);
					_buttonGacha.GetComponent<ButtonSoundController>().enabled = false;
				}
				else
				{
					_buttonGacha.GetComponent<UIToggle>().Set(false);
					_buttonGacha.GetComponent<ButtonSoundController>().enabled = true;
				}
				break;

			case Button.Ranking:
				if (isLight)
				{
					_buttonRanking.GetComponent<UIToggle>().Set(true);
					_buttonRanking.GetComponent<ButtonSoundController>().enabled = false;
				}
				else
				{
					_buttonRanking.GetComponent<UIToggle>().Set(false);
					_buttonRanking.GetComponent<ButtonSoundController>().enabled = true;
				}
				break;

			case Button.Menu:
				if (isLight)
				{
					_buttonMenu.GetComponent<UIButton>().isEnabled = false;
				}
				else
				{
					_buttonMenu.GetComponent<UIButton>().isEnabled = true;
				}
				break;

			default:
				Evlalin.Debug.LogError("Button type invalid.");
				break;
			}
		}

		/// <summary>
		/// ウィンドウツリーを破棄する
		/// ※ルートメニューのメソッドではないがtestMenuのスクリプトにメソッドを書かないためここに作成
		/// </summary>
		public void DestroyWindowTree()
		{
			// Destroys the window tree that Start kept alive through DontDestroyTreeObject;
			// nothing happens when the reference is already null.
			if (_windowManager.windowTreeObject != null)
			{
				Destroy (_windowManager.windowTreeObject);
			}
		}

		/// <summary>
		/// Registering replaces the stored delegate, so one Back action and one close action are
		/// held at a time. The Clear methods set them back to null, which restores the default
		/// behavior.
		/// </summary>
		public void SetDelegateBackButtonAction(BackButtonAction method)
		{
			_delegateBackButtonAction = method;
		}

		public void SetDelegateWindowCloseAction(WindowCloseAction method)
		{
			_delegateWindowCloseAction = method;
		}

		public void SetUICameraEnableFlag(bool flg)
		{
			// The enabled state of the menu camera's UICamera decides whether the menu receives
			// touches. The Escape handling in Update also requires it to be enabled.
			_cameraObj.GetComponent<UICamera>().enabled = flg;
		}

		public bool GetUICameraEnableFlag()
		{
			return _cameraObj.GetComponent<UICamera>().enabled;
		}

		public void ClearDelegateBackButtonAction()
		{
			_delegateBackButtonAction = null;
		}

		public void ClearDelegateWindowCloseAction()
		{
			_delegateWindowCloseAction = null;
		}

		public bool IsDelegateBackButtonActionSet()
		{
			return (_delegateBackButtonAction != null) ? true : false; 
		}

		public bool IsDelegateWindowCloseActionSet()
		{
			return (_delegateWindowCloseAction != null) ? true : false;
		}

		/// <summary>
		/// The same single-slot rule applies: a new coroutine replaces the previous one, and
		/// clearing it makes the buttons navigate directly again.
		/// </summary>
		public void SetCoroutineDownButtonAction(DownButtonAction method)
		{
			_coroutineDownButtonAction = method;
		}

		public void ClearCoroutineDownButtonAction()
		{
			_coroutineDownButtonAction = null;
		}

		public bool IsCoroutineDownButtonActionSet()
		{
			return (_coroutineDownButtonAction != null) ? true : false; 
		}

		public void SetSceneDownButtonVisible(bool flg)
		{
			// Hides or shows the five footer scene buttons together; IsSceneDownButtonVisible
			// reads only the Main button.
			_buttonMain.SetActive (flg);
			_buttonDungeon.SetActive (flg);
			_buttonRestaurant.SetActive (flg);
			_buttonGacha.SetActive (flg);
			_buttonRanking.SetActive (flg);
		}

		public bool IsSceneDownButtonVisible()
		{
			return _buttonMain.activeSelf;
		}

		public void SetSceneUpButtonEnableFlag(bool flg)
		{
			// Plus and Menu are switched together; the getter reports only the Plus button's
			// state.
			_buttonPlus.GetComponent<UIButton> ().isEnabled = flg;
			_buttonMenu.GetComponent<UIButton> ().isEnabled = flg;
		}

		public bool GetSceneUpButtonEnableFlag()
		{
			return _buttonPlus.GetComponent<UIButton> ().isEnabled;
		}

		/// <summary>
		/// If the target scene is already current, nothing runs, not even the coroutine. Otherwise
		/// the registered coroutine is awaited. If SetButtonActionCancel(true) was called
		/// meanwhile, the flag is consumed and no load takes place.
		/// </summary>
		private IEnumerator DownButtonCoroutineHandler(string targetSceneName, GameObject buttonObject)
		{
			if (SceneManager.GetInstance().GetCurrentSceneName() != targetSceneName) 
			{
				yield return StartCoroutine (_coroutineDownButtonAction.Invoke ());

				if (_isButtonActionCancel) 
				{
					_isButtonActionCancel = false;
				} 
				else 
				{
					SceneManager.GetInstance ().LoadNewSceneOnBaseLevel (targetSceneName);
					buttonObject.GetComponent<UIPlayTween> ().enabled = false;
				}
			}
		}

		/// <summary>
		/// Back version of the coroutine handler: it runs the registered coroutine, then the Back
		/// delegate or the same default routing as OnClickButtonBack. The cancel flag is not
		/// consulted here.
		/// </summary>
		public IEnumerator DownButtonCoroutineHandlerForBackButton()
		{
			// Whether the delegate exists is decided before the coroutine starts; the branch taken
			// does not change if the delegate changes while the coroutine runs.
			if (_delegateBackButtonAction != null)
			{
				yield return StartCoroutine (_coroutineDownButtonAction.Invoke ());

				_delegateBackButtonAction.Invoke();
			}
			else
			{
				yield return StartCoroutine (_coroutineDownButtonAction.Invoke ());

				// デリゲートが登録されていなかったらシーンのスタック状態でbackボタンの処理を決める

				string sceneName = SceneManager.GetInstance ().GetCurrentSceneName ();

				if(SceneManager.GetInstance().IsBaseLevel())
				{
					if( sceneName == sceneNameMain )
					{
						// mainだったらタイトルに戻る
						SceneManager.GetInstance().SetRootMenuReleaseReserve(true);
						
						SceneManager.GetInstance().ChangeScene(sceneNameTitle);
					}
					else if (sceneName == sceneNameDungeon || sceneName == sceneNameGacha || sceneName == sceneNameRestaurant
					         || sceneName == sceneNameRanking || sceneName == sceneNameMenu)
					{
						// dungeonかorderかrestaurantかrankingかmenu状態でBackしたらMainに戻る
						SceneManager.GetInstance().SetRootMenuReleaseReserve(true);
						
						SceneManager.GetInstance().ChangeScene(sceneNameMain);
					}
					else
					{
						// それ以外だったら何もしないで普通にリリースすればよい
						SceneManager.GetInstance().ReleaseRequest(true, true);
					}
				}
				else
				{
					// シーンスタック中だったら普通にリリースすればよい
					
					SceneManager.GetInstance().ReleaseRequest(true, true);
				}
			}
		}

		/// <summary>
		/// True when the scene is present anywhere in SceneManager's stack, not only at the bottom.
		/// </summary>
		private bool IsExistBaseScene(string sceneName)
		{
			return SceneManager.GetInstance().IsExistSceneInStack(sceneName);
		}

		/// <summary>
		/// Only DownButtonCoroutineHandler reads this, after its coroutine ends; the flag stays set
		/// until it is consumed there.
		/// </summary>
		public void SetButtonActionCancel(bool flg)
		{
			_isButtonActionCancel = flg;
		}

		/// <summary>
		/// ロック状態のボタンをすべて設定する
		/// </summary>
		public void SetupLockStateButton()
		{
			// バックアップデータが初期化済みの場合
			if (Backup.BackupData.IsInitialize())
			{
				// 食堂が解放済みの場合
				if (Backup.BackupData.userInfo.tutorialEndFlag[1])
				{
					// 動作有効
					_buttonRestaurant.GetComponent<BoxCollider>().enabled = true;
					// Flag index 1 gates the restaurant and index 3 gates the ranking. A locked
					// button has its BoxCollider disabled, so taps are ignored while the overlay
					// is shown. Before BackupData is initialized, both buttons keep their previous
					// state.
					_lockRestaurant.SetActive(false);
				}
				else
				{
					// 動作無効
					_buttonRestaurant.GetComponent<BoxCollider>().enabled = false;
					_lockRestaurant.SetActive(true);
				}

				// ランキングが解放済みの場合
				if (Backup.BackupData.userInfo.tutorialEndFlag[3])
				{
					// 動作有効
					_buttonRanking.GetComponent<BoxCollider>().enabled = true;
					_lockRanking.SetActive(false);
				}
				else
				{
					// 動作無効
					_buttonRanking.GetComponent<BoxCollider>().enabled = false;
					_lockRanking.SetActive(true);
				}
			}

		}
		
		/// <summary>
		/// 食堂ボタンのバッジの設定
		/// </summary>
		public void SetupRestaurantBadge(System.DateTime nowTime)
		{
			// 食堂がロック中の場合食堂のバッジを消す
			if (_lockRestaurant.activeInHierarchy && _badgeRestaurantButton != null)
			{
				// The badge is hidden before any time check while the restaurant is locked, and
				// also while ranking (flag index 3) is locked.
				_badgeRestaurantButton.SetActive(false);
				return;
			}

			// ランキング未解放の場合食堂のバッジを消す
			if (!Backup.BackupData.userInfo.tutorialEndFlag[3] && _badgeRestaurantButton != null)
			{
				_badgeRestaurantButton.SetActive(false);
				return;
			}

			// The badge shows once either full time has been reached; a span of zero or less
			// counts as reached. Example: now 12:00 and ingredients full at 11:50 gives -10
			// minutes, so the badge turns on even if sales are still 30 minutes away.
			System.DateTime ingridentFullTime =  MenuData.GetRestaurantInfo().GetIngredientFullTime();
			System.DateTime salesFullTime =  MenuData.GetRestaurantInfo().GetSalesFullTime();

			System.TimeSpan nowIngridentTimeSpan = ingridentFullTime - nowTime;
			bool isIngridentTime = (nowIngridentTimeSpan > new System.TimeSpan(0,0,0,0)) ? false : true;
			System.TimeSpan nowSalesTimepan =  salesFullTime - nowTime;
			bool isSalesTime = (nowSalesTimepan > new System.TimeSpan(0,0,0,0)) ? false : true;

			if( _badgeRestaurantButton != null )
			{
				if (isIngridentTime || isSalesTime)
				{
					_badgeRestaurantButton.SetActive (true);
				}
				else
				{
					_badgeRestaurantButton.SetActive (false);
				}
			}


		}

		/// <summary>
		/// 開催中の食堂イベントに応じて、食堂のイベントマークを表示
		/// </summary>
		/// <param name="eventList">開催中のイベントID配列</param>
		private void SetupRestaurantEventMark(List<uint> eventList)
		{
			if(_markRestaurantEvent == null)
			{
				return;
			}

			// The mark is hidden before BackupData is ready or while the restaurant flag (index 1)
			// is unset. Otherwise it shows if at least one open event is a restaurant event.
			if( !Backup.BackupData.IsInitialize() || !Backup.BackupData.userInfo.tutorialEndFlag[1] )
			{
				_markRestaurantEvent.SetActive(false);
				return;
			}

			// 食堂タブのイベントセット
			bool blMarkFlg = false;
			foreach( uint eventId in eventList )
			{
				if( Table.EventTable.IsRestaurantEvent(eventId) == true ) 
				{
					blMarkFlg = true;
					break;
				}
			}
			_markRestaurantEvent.SetActive(blMarkFlg);
		}

		/// <summary>
		/// ガチャ上のバッジの設定
		/// </summary>
		public void SetupGachaBadge()
		{
			if( _badgeGachaButton == null )
			{
				return;
			}

			// The badge and the sale mark both depend on the daily limited gacha check. While it
			// shows, the sale mark is on and the badge is off; otherwise the badge follows the
			// paid gacha badge flag. Before GUILD_GACHA progress, both stay off.
			if( Backup.BackupData.userInfo.GetTutorialProgress() >= MinoType.TutorialProgress.GUILD_GACHA )
			{
				if (MenuData.GetGachaInfo().IsShowDailyLimitedGacha() == true)
				{
					_badgeGachaButton.SetActive(false);
				}
				else
				{
					if( MenuData.GetGachaInfo().IsShowPaidGachaBadge() == true )
					{
						_badgeGachaButton.SetActive(true);
					}
					else
					{
						_badgeGachaButton.SetActive(false );
					}
				}
			}
			else
			{
				_badgeGachaButton.SetActive(false );
			}
		}

		/// <summary>
		/// ガチャ上のセールマークの表示
		/// </summary>
		public void SetupGachaMarkSale()
		{
			if( _markGachaSale == null )
			{
				return;
			}

			if( Backup.BackupData.userInfo.GetTutorialProgress() >= MinoType.TutorialProgress.GUILD_GACHA )
			{
				if (MenuData.GetGachaInfo().IsShowDailyLimitedGacha() == true)
				{
					_markGachaSale.SetActive(true);
				}
				else
				{
					_markGachaSale.SetActive(false);
				}
			}
			else
			{
				_markGachaSale.SetActive(false );
			}
		}

		/// <summary>
		/// ダンジョンマークの更新
		/// </summary>
		public void UpdateDungeonMarks()
		{
			// Reuses the time and event list cached by the last Update setup. Before the first
			// setup the list is null, and SetupDungeonMarks returns right after turning the marks
			// off.
			SetupDungeonMarks(_eventList, _nowTime);
		}

		/// <summary>
		/// ダンジョンタブのイベントの設定と各ダンジョン挑戦ボーナス
		/// </summary>
		/// <param name="eventList">開催中のイベントID配列</param>
		/// <param name="nowTime">現在時刻</param>
		private void SetupDungeonMarks(List<uint> eventList, System.DateTime nowTime)
		{
			// Collabo 1 comes first, then the gem reward event, then collabo 2. Each is shown only
			// while its event is open and its score rewards are not all acquired. The ordinary
			// marks are considered only when none of these applies.
			bool blMarkDungeonFlg = false;

			// 非アクティブでリセット
			_markGemRewardEvent.SetActive(false);
			_markDungeonEvent.SetActive(false);
			_markOncedayDungeon.SetActive(false);
			_markBasicChallengeDungeon.SetActive(false);
			_markBasicDungeonEvent.SetActive(false);
			_markBasicCollaboV113Chara1.SetActive(false);
			_markBasicCollaboV113Chara2.SetActive(false);

			// A null list leaves all seven marks hidden and the tweens untouched.
			Evlalin.Debug.Assert( eventList != null );
			if( eventList == null ) return;

			// ダンジョンタブのイベントセット
			foreach( uint eventId in eventList )
			{
				if( Table.EventTable.IsDungeonEvent(eventId) )
				{
					blMarkDungeonFlg = true;
				}
			}

			// コラボダンジョン イベント開催時＆報酬未受け取りの場合：
			if(Table.EventTable.IsOpenEvent(Game.Defines.EventIDCollaboVer113Chara1, nowTime)
			   && !PlayData.EventData.IsReachScoreRewardAllAcquired(Game.Defines.EventIDCollaboVer113Chara1))
			{
				_markBasicCollaboV113Chara1.SetActive(true);
			}
			// ジェム報酬ダンジョン イベント開催時＆報酬未受け取りの場合：
			else if( Table.EventTable.IsOpenEvent(Game.Defines.EventIDGemRewardVer107, nowTime)
			   && PlayData.EventData.IsReachScoreRewardAllAcquired(Game.Defines.EventIDGemRewardVer107) == false)
			{
				_markGemRewardEvent.SetActive(true);
			}
			// コラボダンジョン イベント開催時＆報酬未受け取りの場合：
			else if( Table.EventTable.IsOpenEvent(Game.Defines.EventIDCollaboVer113Chara2, nowTime)
				&& !PlayData.EventData.IsReachScoreRewardAllAcquired(Game.Defines.EventIDCollaboVer113Chara2))
			{
				_markBasicCollaboV113Chara2.SetActive(true);
			}
			// 通常マーク表示：
			else
			{
				// 通常ダンジョンのイベントマーク
				if( blMarkDungeonFlg )
				{
					_markDungeonEvent.SetActive(true);
				}

				// 通常ダンジョンのデイリーチャレンジダンジョンのマーク
				if( !PlayData.MenuData.GetSelectAreaDungeon().IsOncedayDungeonPlay() )
				{
					_markOncedayDungeon.SetActive(true);
				}

				// 通常ダンジョンのチャレンジダンジョン報酬イベントマーク
				if( Table.EventTable.IsOpenEvent(Game.Defines.EventIDChallengeDungeonReward, nowTime)
				    && PlayData.EventData.IsReachScoreRewardAcquired(Game.Defines.EventIDChallengeDungeonReward, 0) == false)
				{
					_markBasicChallengeDungeon.SetActive(true);
				}

				// デイリーダンジョン＆ダンジョンイベントのいずれかが表示ならば、ダンジョンイベント枠を表示
				if(_markOncedayDungeon.activeSelf || _markDungeonEvent.activeSelf)
				{
					_markBasicDungeonEvent.SetActive(true);
				}
			}

			// ダンジョンイベント枠とチャレンジダンジョンが同時に表示ならば、ダンジョンイベント枠のアニメ
			if(_markBasicDungeonEvent.activeSelf && _markBasicChallengeDungeon.activeSelf)
			{
				_tweenEvent.Play();
				_tweenChallengeDungeon.Play();
			}
			// それ以外はアニメ停止（左寄せ表示を保証するため）
			else
			{
				_tweenChallengeDungeon.Stop(0.0f);	// 0.0ならアニメ無効。
				_tweenEvent.Stop(0.5f);
			}
		}

		/// <summary>
		/// ランキングのてんとう表示の更新
		/// </summary>
		public void SetupRankingNoticeMark()
		{
			if( _markRankingNotice == null )
			{
				return;
			}

			// The mark shows only when ranking is unlocked, the player has a group entry and the
			// group switching badge flag is set.
			if( !Backup.BackupData.userInfo.tutorialEndFlag[3] )
			{
				_markRankingNotice.SetActive(false);
			}
			else if(!Backup.BackupData.GetRankingInfo().IsGroupEntry())
			{
				_markRankingNotice.SetActive(false);
			}
			else if(Backup.BackupData.GetRankingInfo().IsGroupSwitchingBadge())
			{
				_markRankingNotice.SetActive(true);
			}
			else
			{
				_markRankingNotice.SetActive(false);
			}
		}

		public void SetActiveCollisionShield(bool bActive)
		{
			if (_collisionShield == null) {
				return;
			}
			_collisionShield.SetActive(bActive);
		}

		private void ResetJumpMainToPremiumPointSceneFlag()
		{
			// MainInfo is fetched, its flag is reset, and it is stored back with SetMainInfo.
			MenuData.MainInfo mainInfo = MenuData.GetMainInfo();
			mainInfo.jumpMainToPremiumPointScene = false; // フラグを初期値に戻す
			MenuData.SetMainInfo(mainInfo);
		}

		/// <summary>
		/// Identifies buttons for SetButtonLightState; Back is accepted but has no effect, and Menu
		/// disables its button instead of toggling it.
		/// </summary>
		private enum Button {
			Back,
			Main,
			Dungeon,
			Restaurant,
			Gacha,
			Ranking,
			Menu,
		}

	}
}
