/*
 * Drives the restaurant food selection screen. It sorts each food the player may cook into
 * category lists and shows the chosen list in one of two scroll views. It then either moves to
 * chef selection or sends the chosen dish to the server before moving on. Awake picks a tutorial
 * mode, and Start builds the lists. Update runs a state machine that waits for setup, fetches
 * party data, fades in, then idles in Main until a button handler or window callback moves it to a
 * send-wait or ChangeScene state. Network callbacks raise flags that Update polls, and the scroll
 * position and last list are saved for the next visit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RestaurantFoodSelectScene
{
	public class Root : Game.RootMenuSceneRoot
	{
		/// <summary>
		/// Number of fixed lists built before any event list. Entries 0 to 5 of _foodIDList follow
		/// PopupListType Meat through Challenge, so this must match that enum and the length of
		/// recipeNameIndexTable.
		/// </summary>
		private const int defaultRecipeMax = 6;

		/// <summary>
		/// Current step of the per-frame machine in Update. The usual flow is Setup,
		/// SetScrollValue, GetData, FadeIn, Main, then a send-wait state or ChangeScene, ending in
		/// Exit.
		/// </summary>
		private State _state = State.Setup;
		/// <summary>
		/// Sub-step of ReceiveMessage. It only moves forward, so the party data request goes out
		/// once per scene.
		/// </summary>
		private ReceiveState _receiveState = ReceiveState.PartyDataSet;
		/// <summary>
		/// Scene to load when ChangeScene is reached; None at that point hits the assert in
		/// ChangeScene.
		/// </summary>
		private NextScene _nextScene = NextScene.None;
		private PlayData.MenuData.RestaurantInfo _restaurantInfo;

		[SerializeField]
		private UIScrollView _scrollViewRegular;
		[SerializeField]
		private UIScrollView _scrollViewRelease;
		[SerializeField]
		private UnityEngine.GameObject _listRegular;
		[SerializeField]
		private UnityEngine.GameObject _listRelease;
		[SerializeField]
		private UILabel _labelSelectList;
		[SerializeField]
		private UISprite _spriteSelectListIcon;
		[SerializeField]
		private UICamera _camera;
		[SerializeField]
		private Evlalin.WindowManager _windowManager;
		[SerializeField]
		private Evlalin.WindowManager _balloonManager;
		[SerializeField]
		private Evlalin.WindowManager _tutorialWindowManager;
		[SerializeField]
		private PopupListCustom _popupList;
		/// <summary>
		/// One entry per popup item. Indices 0 to 5 are the fixed lists in PopupListType order, and
		/// index 6 onward holds one list per cookable event, in the order GetCanCookEventList
		/// returns them.
		/// </summary>
		private List<FoodList> _foodIDList = new List<FoodList>();
		/// <summary>
		/// Index into _foodIDList of the list on screen; it stays -1 until BuildPopupList restores
		/// the last choice.
		/// </summary>
		private int _selectFoodIDListIndex = -1;
		[SerializeField]
		private EatCharaViewHelper _eatCharaViewHelper;
		/// <summary>
		/// Food chosen through the auto-cook or release buttons; PermitFoodCallback copies this
		/// object into _restaurantInfo.selectFoodID.
		/// </summary>
		private Evlalin.ValueUInt _selectFoodID;

		[SerializeField]
		private Game.Utility.Badge _badgeTotal;

		/// <summary>
		/// Set by PartyDataCallback and cleared again by ReceiveMessage once it has been seen.
		/// </summary>
		private bool _bReceiveSuccess = false;
		/// <summary>
		/// Set by the cooking response callbacks; Update leaves a send-wait state only when this
		/// and _bConnectEnd are both true.
		/// </summary>
		private bool _bSendSuccess = false;
		private Game.GameNetworkCommand.ResponseUserPartyList _partyData;
		private Network.NetworkCommand.RequestUserRestaurantFoodEat _requestFoodEat;

		/// <summary>
		/// Set by ConnectEndCallback when the network layer reports the connection finished.
		/// </summary>
		private bool _bConnectEnd = false;

		/// <summary>
		/// Window this screen opened last; CloseReactionWindow uses it to tell which window's
		/// button value it received.
		/// </summary>
		private WindowType _openWindowType = WindowType.None;

		private enum State
		{
			Setup = 0,
			SetScrollValue,
			GetData,
			FadeIn,
			Main,
			SendParmitFoodWait,
			SendAutoFoodWait,
			SendTutorial,
			WaitSendTutorial,
			ChangeScene,

			Exit,
		}

		private enum NextScene
		{
			ChefSelect = 0,
			Cooking,
			EatCharaSelect,

			None,
		}

		private enum BalloonType
		{
			BalloonCharaAutoSkill = 0,

			Max,
		}

		private enum ReceiveState
		{
			PartyDataSet = 0,
			PartyDataWait,
			End,
		}

		private enum WindowType
		{
			WindowErrorNotSelectChara = 0,
			WindowCharaInfo,
			WindowConfirmation,
			WindowIsAutoFood,

			None,
		}

		[SerializeField]
		private Evlalin.ProgramText _programTextRecipe;

		/// <summary>
		/// Values double as indices into _foodIDList. Event (6) is also the index of the first
		/// event list, because event lists start right after the six fixed ones.
		/// </summary>
		private enum PopupListType
		{
			Meat = 0,
			Fish = 1,
			Vegeta = 2,
			Balance = 3,
			Release = 4,
			Challenge = 5,
			Event = 6,

			Max = 7,
		}

		/// <summary>
		/// Text indices for the six fixed list names, in PopupListType order. Index 5 is skipped
		/// because BuildPopupList uses that text, with an event name argument, for event lists.
		/// </summary>
		private readonly uint[] recipeNameIndexTable = new uint[] { 0U, 1U, 2U, 3U, 4U, 6U };

		// チュートリアル
		[SerializeField]
		private Tutorial _tutorial;
		private bool _bTutorial;
		private Tutorial.Mode _tutorialMode;

		private bool _isUseIngredientHQ = false;
		private bool _isUseCookware = false;
		private bool _isUseSpice = false;
		private bool _isCreateSingle = false;
		/// <summary>
		/// Lets SelectList skip the selection sound the first time it runs.
		/// </summary>
		private bool bSelectFirst = true;
		/// <summary>
		/// Set by the tutorial-flag response whether or not it succeeded; the WaitSendTutorial
		/// state waits on it.
		/// </summary>
		private bool _isComplateSendData = false;

		[SerializeField]
		public Evlalin.ProgramText _programTextDateTime;

		/// <summary>
		/// Release-list item components in the same order as the shown list's food IDs, so
		/// OnClickChangeEatCharacter can pair item i with food i.
		/// </summary>
		private List<ItemRelease> _itemReleaseList = new List<ItemRelease>();

		/// <summary>
		/// Scroll view now on screen. It is assigned only in BuildScrollView and read by the
		/// SetScrollValue state and SaveScrollValue.
		/// </summary>
		private UIScrollView _selectView = null;

		protected override void Awake()
		{
			base.Awake();

			bool bSceneFadeIn = false;
			PlayData.MenuData.ProgressInfo progressInfo = PlayData.MenuData.GetProgressInfo();
			// At most one tutorial applies, checked in priority order. First comes the basic
			// tutorial if it is unfinished, then the second basic tutorial if the progress flag is
			// set, then the release tutorial if that one is unfinished.
			if ( ! Backup.BackupData.GetUserInfo().IsTutorialEnd( MinoType.TutorialType.RestaurantBasic ) )
			{
				// Only the first basic tutorial asks the tutorial to load with a scene fade-in.
				bSceneFadeIn = true;
				// 初回チュートリアル（料理）
				_bTutorial = true;

				// Forcing the saved category to Balance makes BuildPopupList open the Balance list
				// for this tutorial.
				_tutorialMode = Tutorial.Mode.BaseFirst;
				// リストの強制ローカルに変更する
				Backup.BackupData.restaurantInfo.SetLastSelectFoodCategory((int)PopupListType.Balance);
			}
			else if ( progressInfo.isRestaurantBaseTutorial )
			{
				// ２回目チュートリアル（料理）
				_bTutorial = true;

				_tutorialMode = Tutorial.Mode.BaseSecond;

				// The progress flag is cleared at once, so the second basic tutorial is chosen on
				// this visit only.
				progressInfo.isRestaurantBaseTutorial = false;
				PlayData.MenuData.SetProgressInfo(progressInfo);
			}
			else if ( ! Backup.BackupData.GetUserInfo().IsTutorialEnd( MinoType.TutorialType.RestaurantAwakening ) )
			{
				// リストが表示されていないので、チュートリアル文言を変更
				_bTutorial = true;
				_tutorialMode = Tutorial.Mode.Release;
			}
			// Runs even when no tutorial applies; the tutorial is then set inactive through
			// _bTutorial being false.
			_tutorial.SetActive( _bTutorial );
			_tutorial.LoadScene( bSceneFadeIn, (int)_tutorialMode );
			_tutorial.SetCallbackAdvancedStep( AdvancedTutorialStepReaction );
		}

		// Use this for initialization
		protected override void Start()
		{
			base.Start();

			_restaurantInfo = PlayData.MenuData.GetRestaurantInfo();
			// Clears any earlier choice, so later scenes see only a food picked on this visit.
			_restaurantInfo.selectFoodID.value = Game.Defines.InvalidID;

			// Auto-cook options start from the saved restaurant info; they are handed to the
			// auto-cook window and updated by CallbackCloseWindowCookAuto.
			_isUseIngredientHQ = _restaurantInfo.IsAutoCookingUseIngredientHQ;
			_isUseCookware = _restaurantInfo.IsAutoCookingUseCookware;
			_isUseSpice = _restaurantInfo.IsAutoCookingUseSpice;
			if ( _bTutorial && (int)_tutorialMode == (int)Tutorial.Mode.BaseFirst )	// 基本チュートリアル初回のみ_isCreateSingleを強制的にはいにする
			{
				_isCreateSingle = true;
			}
			else
			{
				_isCreateSingle = _restaurantInfo.IsCreateSingle;
			}

			//----------------------------------
			// ランクアップ情報をアタッチする
			_restaurantInfo.rank.value = Backup.BackupData.restaurantInfo.rank.value;

			// The rank copied from backup just above is stored before BuildPopupList runs, because
			// BuildPopupList reads the rank from PlayData to filter foods.
			PlayData.MenuData.SetRestaurantInfo( _restaurantInfo );

			_windowManager.Initialize(null);
			_windowManager.SetRootMenuCamera( _camera );

			_balloonManager.Initialize(null);

			// The tutorial window manager is given _windowManager when it is initialized.
			_tutorialWindowManager.Initialize(_windowManager);

			//------------------------------------
			BuildPopupList();
			// Input stays off until the FadeIn state sees the scene fade finish.
			SetEnableControl(false);

			// Registers a coroutine that saves the scroll position and ends at once, as the root
			// menu's down-button coroutine.
			Game.RootMenu.GetInstance().SetDownButtonCoroutine( RootMenuDownButtonCoroutine );
		}

		// Update is called once per frame
		protected override void Update()
		{
			base.Update();

			// Asks the tutorial to set up on every frame until it reports done. This stops once
			// the scene change is under way.
			if( !_tutorial.IsSetuped() && _state != State.ChangeScene )
			{
				_tutorial.Setup(false);

			}

			switch( _state )
			{
			case State.Setup:
				// Setup waits for both the root menu and the tutorial, then moves dialogs to the
				// root menu's UI camera.
				if( Game.RootMenu.GetInstance().IsSceneSettingAvailable() && _tutorial.IsSetuped() )
				{
					_windowManager.SetRootMenuCamera( Game.RootMenu.GetInstance().GetUICamera() );
					this._state = State.SetScrollValue;
				}
				break;
			case State.SetScrollValue:
				PlayData.MenuData.RestaurantInfo restaurantInfo = PlayData.MenuData.GetRestaurantInfo();
				// Restores the saved scroll position. This relies on _selectView having been set
				// by BuildScrollView through SelectList.
				_selectView.verticalScrollBar.value = restaurantInfo._foodSelectScrollValue.value;
				_state = State.GetData;
				break;
			case State.GetData:
				// ReceiveMessage returns true only after the party data round trip, so this state
				// lasts several frames.
				if( ReceiveMessage() )
				{
					Evlalin.SceneManager.GetInstance().SetSceneFadeInStart();

					// A Release-mode tutorial is not started here; SelectList starts it when the
					// Release list is chosen.
					if( _tutorialMode != Tutorial.Mode.Release )
					{
						_tutorial.StartTutorial();
					}

					_state = State.FadeIn;
				}
				break;
			case State.FadeIn:
				// Input is enabled only after the scene fade ends.
				if( ! Evlalin.SceneManager.GetInstance().IsSceneChangeFade() )
				{
					SetEnableControl(true);
					_state = State.Main;
				}
				break;
			case State.Main:
				// Main does nothing by itself; button handlers and window callbacks move the state
				// on.
				break;
			case State.SendParmitFoodWait:
			case State.SendAutoFoodWait:
				// Both flags are needed, and they may arrive in either order: the response
				// callback sets _bSendSuccess and ConnectEndCallback sets _bConnectEnd.
				if( _bConnectEnd && _bSendSuccess )
				{
					// Only the first basic tutorial inserts the tutorial-end upload before going
					// to cooking.
					if( _bTutorial && (int)_tutorialMode == (int)Tutorial.Mode.BaseFirst )	// 基本チュートリアル初回のみ実行
					{
						_state = State.SendTutorial;
					}
					else
					{
						_state = State.ChangeScene;
						_nextScene = NextScene.Cooking;
					}
				}

				break;
			case State.SendTutorial:

				// The state is moved on first, so the notifications and the request below run only
				// once.
				_state = State.WaitSendTutorial;

				// Removes the uncooked reminder and schedules reminders for the later restaurant
				// steps.
				Game.Utility.Plugin.RemoveLocalNotification( MinoType.LocalNotificationType.UnCooked );
				Game.Utility.Plugin.SetLocalNotification( MinoType.LocalNotificationType.UnEatShareFood );
				Game.Utility.Plugin.SetLocalNotification( MinoType.LocalNotificationType.UnEntryRanking );
				Game.Utility.Plugin.SetLocalNotification( MinoType.LocalNotificationType.ChargedRestaurantEarnings, Game.Utility.RestaurantCalculate.GetLocalPushDateTime(0) );

				{
					System.DateTime nowDateTime = System.DateTime.Now;
					// The harvest reminder fires six hours after the device's local time now.
					Game.Utility.Plugin.SetLocalNotification( MinoType.LocalNotificationType.ChargedRestaurantHarvest, nowDateTime.AddHours( 6 ) );
				}

				Network.NetworkCommand.RequestUserTutorialEndflagUpdate reqeust = new Network.NetworkCommand.RequestUserTutorialEndflagUpdate();
				// Sends the whole tutorial-end bit flag set held in backup user info.
				reqeust.tutorialEndFlag = Backup.BackupData.GetUserInfo().GetTutorialEndBitFlag();
				Game.GameNetworkRequestSet.UpdateTutorialEndflag( ResponseIsSuccessSendTutorialCallback, reqeust, Game.GameNetworkManager.ConnectingWindowType.Mask );
				break;
			case State.WaitSendTutorial:
				// ResponseIsSuccessSendTutorialCallback sets this even on failure, so the scene
				// change happens either way.
				if( _isComplateSendData )
				{
					_state = State.ChangeScene;
					_nextScene = NextScene.Cooking;
				}
				break;
			case State.ChangeScene:
				// Exit follows, so ChangeScene runs once.
				ChangeScene();
				_state = State.Exit;
				break;
			case State.Exit:
				break;
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		private void ChangeScene()
		{
			switch(_nextScene)
			{
				case NextScene.ChefSelect:
					Evlalin.SceneManager.GetInstance().LoadNewScene( "RestaurantChefSelectScene", true, true );
					break;
				case NextScene.Cooking:
					// Only the cooking scene asks for the root menu to be released when it loads.
					Evlalin.SceneManager.GetInstance().SetRootMenuReleaseReserve( true );
					Evlalin.SceneManager.GetInstance().LoadNewScene( "RestaurantCookScene", true, true );
					if( _bTutorial && (int)_tutorialMode == (int)Tutorial.Mode.BaseFirst )
					{
					}
					break;
				case NextScene.EatCharaSelect:
					Evlalin.SceneManager.GetInstance().LoadNewScene( "EatCharaFormScene", true, true );
					break;

				case NextScene.None:
					// Reaching None means the state moved to ChangeScene without a target being
					// set.
					Evlalin.Debug.Assert(false);
					break;
			}
		}

		// コントロール操作の有効 / 無効　設定
		private void SetEnableControl(bool enable)
		{
			// Turns all four UICamera input kinds on or off together, blocking the whole screen's
			// input during fades and sends.
			_camera.useMouse = enable;
			_camera.useTouch = enable;
			_camera.useKeyboard = enable;
			_camera.useController = enable;
		}

		private GameObject CloneObject(GameObject go)
		{
			// The clone gets the same parent, local position and scale as the template; callers
			// then set each row's position.
			GameObject cloneObject = (GameObject)Object.Instantiate(go);
			cloneObject.transform.parent = go.transform.parent;							// 親を同じにする
			cloneObject.transform.localPosition = go.transform.localPosition;			// ローカルポジションを同じにする
			cloneObject.transform.localScale = go.transform.localScale;					// スケールを同じにする
			return cloneObject;
		}

		// 料理の決定
		public void OnClickDecideButton(GameObject go)
		{
			// Manual cooking path. It stores the tapped regular item's food ID and heads for chef
			// selection, disabling input so no second tap changes the state.
			ItemRegular itemRegular = go.GetComponent<ItemRegular>();
			_restaurantInfo.selectFoodID.value = itemRegular._foodID;
			PlayData.MenuData.SetRestaurantInfo( _restaurantInfo );
			SaveScrollValue();
			_state = State.ChangeScene;
			_nextScene = NextScene.ChefSelect;
			SetEnableControl(false);
		}

		public void ResponseIsSuccessSendTutorialCallback(bool success)
		{
			if( success )
			{
				// Only on success is the basic tutorial marked finished and saved locally.
				Backup.BackupData.GetUserInfo().SetTutorialEnd( MinoType.TutorialType.RestaurantBasic, true );
				Backup.BackupData.GetUserInfo().Save();
			}
			_isComplateSendData = true;
		}

		private void CallbackCloseWindowCookAuto( bool isUseIngredientHQ, bool isUseCookware, bool isUseSpice, bool createSingle )
		{
			// The fields keep the options for this visit. The copies in _restaurantInfo are what
			// later SetRestaurantInfo calls store.
			_isUseIngredientHQ = isUseIngredientHQ;
			_isUseCookware = isUseCookware;
			_isUseSpice = isUseSpice;
			_isCreateSingle = createSingle;

			// お店情報に値を保存
			_restaurantInfo.IsAutoCookingUseIngredientHQ = isUseIngredientHQ;
			_restaurantInfo.IsAutoCookingUseCookware = isUseCookware;
			_restaurantInfo.IsAutoCookingUseSpice = isUseSpice;
			_restaurantInfo.IsCreateSingle = createSingle;
		}

		// 料理の決定
		public void OnClickAutoDecideButton(GameObject go)
		{
			ItemRegular itemRegular = go.GetComponent<ItemRegular>();
			// Opens the auto-cook confirmation prefilled with the current options. The Yes or No
			// answer arrives in CloseReactionWindow under WindowIsAutoFood, and option changes
			// arrive in CallbackCloseWindowCookAuto.
			_selectFoodID.value = itemRegular._foodID;

			// ウインドウを開く
			_openWindowType = WindowType.WindowIsAutoFood;

			Game.Prefab.WindowCookAutoConfirmation windowCookAuto = _windowManager.ShowWindow( (int)_openWindowType ) as Game.Prefab.WindowCookAutoConfirmation;
			windowCookAuto._callback = CallbackCloseWindowCookAuto;
			windowCookAuto.SetInfo( _selectFoodID.value, _isUseIngredientHQ, _isUseCookware, _isUseSpice, _isCreateSingle );
			if( _bTutorial && (int)_tutorialMode == (int)Tutorial.Mode.BaseFirst )
			{
				// Tells the tutorial that the auto-cook window is open, for the first basic
				// tutorial only.
				_tutorial._bIsOpenWindowAutoCook = true;
			}
		}


		// レシピリリース　→　決定
		public void OnClickCookButton(GameObject go)
		{
			ItemRelease itemRelease = go.GetComponent<ItemRelease>();
			// Release recipe path. It stores the food ID and opens the cook confirmation; the
			// request itself is sent from CloseReactionWindow.
			_selectFoodID.value = itemRelease._foodID;

			// ウインドウを開く
			_openWindowType = WindowType.WindowConfirmation;
			_windowManager.ShowWindow( (int)_openWindowType );

		}

		public void OnClickEatCharaSelectButton()
		{
			// The scroll position is saved first so the list is restored on return.
			SaveScrollValue();
			_state = State.ChangeScene;
			_nextScene = NextScene.EatCharaSelect;
			SetEnableControl( false );
		}

		public void OnClickChangeEatCharacter(string btnName)
		{
			// Any button name other than "Btn_Arrow_R" steps back to the previous character.
			if(btnName == "Btn_Arrow_R") {
				_eatCharaViewHelper.SetNextChara();
			} else {
				_eatCharaViewHelper.SetBeforeChara();
			}

  			// The choice is saved to backup at once, so PartyDataCallback restores it on the next
  			// visit.
  			Backup.BackupData.restaurantInfo.SetEatManagementCharaID( _eatCharaViewHelper.GetSelectChara().managementCharaID );
			Backup.BackupData.restaurantInfo.Save();

			// Release items show data that depends on the eating character, so only that list is
			// refreshed. Item i is given food i of the same list, then its button state is
			// updated.
			if(_selectFoodIDListIndex == (int)PopupListType.Release) {
				for(int i = 0; i < _itemReleaseList.Count; ++i) {
					_itemReleaseList[i].Set(_foodIDList[_selectFoodIDListIndex]._foodIdList[i], _eatCharaViewHelper.GetSelectChara());
				}

				foreach(Transform child in _listRelease.transform)
				{
					child.GetComponent<ItemRelease>().SetButtonEnable();
				} 
			}
		}
		public void CloseReactionWindow( int value )
		{
			// value is a button kind of the window recorded in _openWindowType; other windows and
			// other buttons do nothing.
			switch( _openWindowType )
			{
				case WindowType.WindowConfirmation:
				{
					if( value == (int)Game.Prefab.WindowCookConfirmation.ButtonKind.Cook )
					{
						// The permit request carries the chosen food and the eating character's
						// management ID.
						Network.NetworkCommand.RequestUserRestaurantPermitfoodEat reqeust = new Network.NetworkCommand.RequestUserRestaurantPermitfoodEat();
						reqeust.foodID = _selectFoodID.value;
						reqeust.eatMCharaID = _eatCharaViewHelper.GetSelectChara().managementCharaID;

						//---------------------------------------------------
						Game.Counter.FoodEatData counterData = new Game.Counter.FoodEatData();
						{
							counterData.foodID = _selectFoodID.value;
							counterData.eatManagementCharaID = _eatCharaViewHelper.GetSelectChara().managementCharaID;
							// The same management ID is recorded as both eater and cook on this
							// path.
							counterData.cookManagementCharaID = _eatCharaViewHelper.GetSelectChara().managementCharaID;
							
							// The counter data lists each recipe ingredient ID in recipe order;
							// for example, a recipe with three entries adds three IDs.
							for( int index = 0; index < Table.FoodTable.GetRecipeNum( _selectFoodID.value ); ++index )
							{
								Table.FoodTable.RecipeInfo recipeInfo = Table.FoodTable.GetRecipeInfo( _selectFoodID.value, index );
								counterData.useIngredientIDs.Add( recipeInfo._ingredientID.value );
							}
						}
						PlayData.SolcheRequestData.SetCounterData( counterData );
						reqeust.solcheRequestDatas = PlayData.SolcheRequestData.GetRequestUserRestaurantPermitfoodEatSolcheRequestData();
						//---------------------------------------------------

						Game.GameNetworkRequestSet.CookingPermitFood( PermitFoodCallback, reqeust, Game.GameNetworkManager.ConnectingWindowType.Mask, ConnectEndCallback );
						// Update continues from SendParmitFoodWait once both PermitFoodCallback
						// and ConnectEndCallback have run.
						_state = State.SendParmitFoodWait;
						
						SetEnableControl( false );
					}
					break;
				}
				case WindowType.WindowIsAutoFood:
				{
					if( value == (int)Game.Prefab.WindowCookAutoConfirmation.ButtonKind.Yes )
					{
						SaveScrollValue();
						// 次の画面の為に、料理IDを保存
						_restaurantInfo.selectFoodID.value = _selectFoodID.value;
						PlayData.MenuData.SetRestaurantInfo( _restaurantInfo );

						// The request is kept in _requestFoodEat because
						// ResponseCookingNormalFoodCallback passes it along with the response.
						_requestFoodEat = Game.Utility.RestaurantCalculate.CreateSendCookDataForMostResult( _selectFoodID.value,
																											_isUseIngredientHQ,
																											_isUseCookware,
																											_isUseSpice,
																											_isCreateSingle );
						Game.GameNetworkRequestSet.CookingNormalFood( ResponseCookingNormalFoodCallback, _requestFoodEat, Game.GameNetworkManager.ConnectingWindowType.Mask, ConnectEndCallback );
						// Cleared before waiting, so only this request's callback lets Update
						// leave SendAutoFoodWait.
						_bSendSuccess = false;
						_state = State.SendAutoFoodWait;
						
						SetEnableControl( false );

						if( _bTutorial && (int)_tutorialMode == (int)Tutorial.Mode.BaseFirst )
						{
							// Tells the tutorial the auto-cook window was confirmed, for the first
							// basic tutorial only.
							_tutorial._bIsCloseWindowAutoCook = true;
						}
					}
					break;
				}

				default:
					break;
			}
		}
		
		private void OpenBalloonCharaAutoSkill(Game.Prefab.IconBase.ParameterForBalloon param)
		{
			// The skill level is read from the icon's options, and the balloon is placed at the
			// icon's world position.
			int level = Game.Prefab.IconCharaAutoSkill.Options.GetLevel(param._options);
			Evlalin.Window window = _balloonManager.ShowWindow((int)BalloonType.BalloonCharaAutoSkill);
			Game.Prefab.BalloonCharaAutoSkill balloon = window.GetComponent<Game.Prefab.BalloonCharaAutoSkill>();
			balloon.SetPosition(param._worldPosX, param._worldPosY);
			balloon.SetParameter(param._tableID, level);
		}

		private void CloseBalloonCharaAutoSkill()
		{
			_balloonManager.CloseWindow((int)BalloonType.BalloonCharaAutoSkill);
		}

		private void ReleaseIconChara()
		{
			// ウインドウを開く
			_openWindowType = WindowType.WindowCharaInfo;
			// Opens character info for the current eating character, with the four false flags
			// passed as they stand.
			Evlalin.Window window = _windowManager.ShowWindow( (int)_openWindowType );
			Game.Prefab.CharaInfoController windowRecipeInfo = window.GetComponent<Game.Prefab.CharaInfoController>();
			windowRecipeInfo.SetWindowCharaInfo( _eatCharaViewHelper.GetSelectChara(), false, false, false, false );
		}

		//------------------------------------------------
		private void BuildPopupList()
		{
			// Index in _foodIDList where the event lists begin. It is set on the first event and
			// is then 6, since six fixed lists come first.
			int eventListStartIndex = 0;

			for( int colleCatgoryIndex = 0; colleCatgoryIndex < defaultRecipeMax; ++colleCatgoryIndex )
			{
				FoodList foodList = new FoodList();
				foodList._name = _programTextRecipe.GetText( recipeNameIndexTable[colleCatgoryIndex], false );
				// Fixed lists carry InvalidID as their event ID; the scroll reset check below
				// treats that as a non-event list.
				foodList._eventID = Game.Defines.InvalidID;
				_foodIDList.Add(foodList);
			}

			List<uint> canCookEventList = PlayData.EventData.GetCanCookEventList();
			for(int eventIndex = 0; eventIndex < canCookEventList.Count; ++eventIndex)
			{
				FoodList foodList = new FoodList();
				//「イベント(イベント名)」
				foodList._name = _programTextRecipe.GetText( 5, false, new object[]{ Table.EventTable.GetName( canCookEventList[eventIndex] ) } );
				foodList._eventID = canCookEventList[eventIndex];
				_foodIDList.Add(foodList);
				if(eventIndex == 0)
				{
					eventListStartIndex = _foodIDList.Count - 1;
				}
			}

			PlayData.MenuData.RestaurantInfo restaurantInfo = PlayData.MenuData.GetRestaurantInfo();
			int restaurantRank = restaurantInfo.rank.value;
			Backup.BackupData.FoodInfo foodInfo = Backup.BackupData.foodInfo;

			//各イベントに対してイベントの料理一覧を保持
			List<uint>[] eventFoodList = new List<uint>[canCookEventList.Count];
			for(int evenIndex = 0; evenIndex < eventFoodList.Length; ++evenIndex)
			{
				eventFoodList[evenIndex] = PlayData.EventData.GetEventFoodList(canCookEventList[evenIndex]);
			}

			// Walks the whole food table once. A food goes to at most one fixed list, or to every
			// event list that contains it.
			for( int tableIndex = 0; tableIndex < Table.FoodTable.GetSize(); ++tableIndex )
			{
				uint foodID = Table.FoodTable.GetID( (uint)tableIndex );

				int rank = Table.FoodTable.GetRestaurantRank( foodID );

				// Foods needing a higher rank than the restaurant's are left out; for example, a
				// rank 4 food is skipped at restaurant rank 3.
				if( rank > restaurantRank )
				{
					continue;
				}

				MinoType.FoodCategory foodCategory = Table.FoodTable.GetFoodCategory( foodID );
				
				// Premium point exchange foods are never listed.
				if( foodCategory == MinoType.FoodCategory.ExchangePremiumPoint ) 
				{
					continue;
				}

				switch( foodCategory )
				{
				case MinoType.FoodCategory.Event:
					{
						bool isEvent = foodCategory == MinoType.FoodCategory.Event;
						if( isEvent ){
							//(一応)時間チェックは済ませているが、イベントがすでに終了している可能性があるため
							for(int evenListIndex = 0; evenListIndex < canCookEventList.Count; evenListIndex++)
							{
								for(int evenFoodListID = 0; evenFoodListID < eventFoodList[evenListIndex].Count; ++evenFoodListID)
								{
									int selectEventListIndex = eventListStartIndex + evenListIndex;
									if(eventFoodList[evenListIndex][evenFoodListID] == foodID)
									{
										//消えていた場合のチェック
										if( foodInfo.IsExistFoodID( foodID ) )
										{
											_foodIDList[ selectEventListIndex ]._foodIdList.Add( foodID );

											if( foodInfo.GetFoodNewMark( foodID ) )
											{
												_foodIDList[ selectEventListIndex ]._badgeNum++;
											}
										}
									}
								}

							}
						}
					}	
					break;
					//週替わりクエスト
				case MinoType.FoodCategory.ChallengeDungeon2:
					{
						//もし消えていた場合のチェック
						if( !foodInfo.IsExistFoodID( foodID ) )
						{
							break;
						}

						_foodIDList[ (int)PopupListType.Challenge ]._foodIdList.Add( foodID );

						if( foodInfo.GetFoodNewMark( foodID ) )
						{
							_foodIDList[ (int)PopupListType.Challenge ]._badgeNum++;
						}
					}
					break;
				default:
					{
						// 消えていた場合のチェック
						if( foodInfo.IsExistFoodID( foodID ) )
						{
							MinoType.GoodNutrientType goodNutrientType = Table.FoodTable.GetGoodNutrientType( foodID );

							// Limit-break foods go to Release whatever their nutrient type. Other
							// foods go to the list matching their nutrient type, and a type
							// outside the four listed adds to none.
							bool isRelease = foodCategory == MinoType.FoodCategory.LimitBreak;
							if( isRelease )
							{
								_foodIDList[ (int)PopupListType.Release ]._foodIdList.Add( foodID );
								goodNutrientType = MinoType.GoodNutrientType.Max;
							}
							else
							{
								switch( goodNutrientType )
								{
								case MinoType.GoodNutrientType.Meat:
									_foodIDList[ (int)PopupListType.Meat ]._foodIdList.Add( foodID );
								break;
								case MinoType.GoodNutrientType.Fish:
									_foodIDList[ (int)PopupListType.Fish ]._foodIdList.Add( foodID );
								break;
								case MinoType.GoodNutrientType.Vegeta:
									_foodIDList[ (int)PopupListType.Vegeta ]._foodIdList.Add( foodID );
								break;
								case MinoType.GoodNutrientType.Balance:
									_foodIDList[ (int)PopupListType.Balance ]._foodIdList.Add( foodID );
								break;
								}
							}

							// A new mark adds a badge to the list at the index given by
							// goodNutrientType.
							if( foodInfo.GetFoodNewMark( foodID ) )
							{
								_foodIDList[ (int)goodNutrientType ]._badgeNum++;
							}
						}
					}
					break;
				}
			}

			//スプライト名関連
			for( int index = 0; index < _foodIDList.Count; ++index )
			{
				string nutrient = "Nutrient_";
				string title = "Recipe_Title_";
				string list = "Recipe_List_";
				// Indices 0 to 5 map to their own type, and every index from 6 up maps to Event.
				// All event lists therefore share the event sprite names and get the date-time
				// text.
				PopupListType type = (PopupListType)( index < (int)PopupListType.Max - 1 ? index : (int)PopupListType.Max - 1 );

				switch( type )
				{
					case PopupListType.Meat:
					case PopupListType.Fish:
					case PopupListType.Vegeta:
					case PopupListType.Balance:
					{
						// For example, Meat gives "Nutrient_Meat" for both sprites, while
						// Challenge gives "Recipe_Title_Challenge" and "Recipe_List_Challenge".
						_foodIDList[ index ]._spriteTitleIconName = nutrient + type.ToString();
						_foodIDList[ index ]._spriteListIconName = nutrient + type.ToString();
						break;
					}
					default:
					{
						_foodIDList[ index ]._spriteTitleIconName = title + type.ToString();
						_foodIDList[ index ]._spriteListIconName = list + type.ToString();
						_foodIDList[ index ]._programTextDateTime = _programTextDateTime;
						break;
					}
				}
			}


			for( int index = 0; index < _foodIDList.Count; ++index )
			{
				FoodList foodList = _foodIDList[ index ];
				// Only index 6, the first event list, sorts by nutrient type and then ID; every
				// other list sorts by rank.
				if(index == (int)PopupListType.Event){
					foodList._foodIdList.Sort( FoodRankSortFuncByCategory );
				}else{
					foodList._foodIdList.Sort( FoodRankSortFunc );
				}
			}

			_popupList.Clear();
			foreach(FoodList foodList in _foodIDList)
			{
				_popupList.AddItem(foodList._name,foodList);
			}

			// 最後に選択していたリストを設定
			int selectListIndex = (int)Backup.BackupData.restaurantInfo.GetLastSelectFoodCategory();
			if( selectListIndex >= _foodIDList.Count )
			{
				selectListIndex = (int)PopupListType.Meat;
			}
			_selectFoodIDListIndex = selectListIndex;
			
			uint nowSelectEventID = _restaurantInfo._foodSelectEventID.value;
			uint inMenseSelectEventID = _foodIDList[_selectFoodIDListIndex]._eventID;
			// The saved scroll is zeroed in two cases: the restored list is an event list for a
			// different event than last time, or the restaurant rank changed since the scroll was
			// saved.
			if(((inMenseSelectEventID != Game.Defines.InvalidID) && ( inMenseSelectEventID != nowSelectEventID ))
			  ||(_restaurantInfo._foodSelectRestaurantRank.value != _restaurantInfo.rank.value)){
				_restaurantInfo._foodSelectScrollValue.value = 0.0f;
			}
			_restaurantInfo._foodSelectRestaurantRank.value = _restaurantInfo.rank.value;
			PlayData.MenuData.SetRestaurantInfo( _restaurantInfo );

			// Sets the popup's shown value to the restored list's name.
			_popupList.value = _foodIDList[ _selectFoodIDListIndex ]._name;

			if( _bTutorial && (int)_tutorialMode == (int)Tutorial.Mode.BaseFirst )
			{
				// The first basic tutorial freezes scrolling of the regular list.
				_scrollViewRegular.enabled = false;
				_scrollViewRegular.verticalScrollBar.enabled = false;
			}
		}

		public void SelectList(string selectName)
		{
			// With no lists there is nothing to show. Otherwise the list is matched by display
			// name, and if no name matches, the previous index stays.
			if(_foodIDList.Count == 0) { return; }

			// The first call is silent; each later call plays the selection sound.
			if(bSelectFirst)
			{
				bSelectFirst = false;
			}
			else
			{
				Evlalin.SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
			}

			for( int index = 0; index < _foodIDList.Count; ++index)
			{
				if( _foodIDList[ index ]._name == selectName )
				{
					_selectFoodIDListIndex = index;
					break;
				}
			}

			_labelSelectList.text = selectName;
			_spriteSelectListIcon.spriteName = _foodIDList[ _selectFoodIDListIndex ]._spriteTitleIconName;
			BuildScrollView();
			// Saves the chosen category to backup so BuildPopupList restores it on the next visit.
			Backup.BackupData.restaurantInfo.SetLastSelectFoodCategory( _selectFoodIDListIndex );

			// The release tutorial starts the first time the Release list is picked; clearing
			// _bTutorial keeps it from starting again.
			if( _bTutorial && _tutorialMode == Tutorial.Mode.Release && _selectFoodIDListIndex == (int)PopupListType.Release )
			{
				_bTutorial = false;
				_tutorial.StartTutorial();
			}
		}
		private void BuildScrollView()
		{
			// Both views' parents are activated so their template rows can be used; the unused
			// view is hidden again at the end.
			_scrollViewRegular.gameObject.transform.parent.gameObject.SetActive(true);
			_scrollViewRelease.gameObject.transform.parent.gameObject.SetActive(true);

			GameObject itemRegular = null;
			// The first child of each list is kept as the row template, and every other child is
			// destroyed.
			foreach(Transform child in _listRegular.transform)
			{
				if(itemRegular == null)
				{
					itemRegular = child.gameObject;
				}
				else
				{
					Object.Destroy(child.gameObject);
				}
			}

			GameObject itemRelease = null;
			foreach(Transform child in _listRelease.transform)
			{
				if(itemRelease == null)
				{
					itemRelease = child.gameObject;
				}
				else
				{
					Object.Destroy(child.gameObject);
				}
			}

			// Templates are reactivated because an earlier empty list may have hidden them.
			itemRegular.SetActive(true);
			itemRelease.SetActive(true);

			// アイテム生成
			int foodIDNum = _foodIDList[_selectFoodIDListIndex]._foodIdList.Count;

			// 表示する料理が存在する
			if(_selectFoodIDListIndex == (int)PopupListType.Release) {
				// リリースレシピ

				Game.Character chara = (_eatCharaViewHelper.GetSelectChara() != null) ? _eatCharaViewHelper.GetSelectChara() 
					: Game.Character.CreateFromManagementChara(Backup.BackupData.restaurantInfo.GetEatManagementCharaID());
				
				_itemReleaseList.Clear();
				UIGrid grid = _listRelease.GetComponent<UIGrid>();
				float spaceY = -grid.cellHeight;
				for(int itemIndex = 0; itemIndex < foodIDNum; ++itemIndex)
				{
					GameObject tmpItem = (itemIndex == 0) ? itemRelease : CloneObject(itemRelease);
					ItemRelease tmpItemRelease = tmpItem.GetComponent<ItemRelease>();
					tmpItemRelease.Set(_foodIDList[_selectFoodIDListIndex]._foodIdList[itemIndex], chara);
					_itemReleaseList.Add(tmpItemRelease);
					// Row i sits at y = -cellHeight × i; with a cellHeight of 120, the third row
					// sits at -240.
					tmpItem.transform.localPosition = new Vector3(0.0f, spaceY * itemIndex);
				}

				// 生成後にボタン操作有効設定
				foreach(Transform child in _listRelease.transform)
				{
					child.GetComponent<ItemRelease>().SetButtonEnable();
				}

				if( foodIDNum == 0 )
				{
					// With no foods, the template row is hidden instead of removed, so it remains
					// for the next build.
					itemRelease.SetActive(false);
				}

				grid.enabled = true;
				_scrollViewRelease.ResetPosition();
				_selectView = _scrollViewRelease;
				_scrollViewRegular.gameObject.transform.parent.gameObject.SetActive(false);
			} else {
				// 通常のスクロールビュー
				UIGrid grid = _listRegular.GetComponent<UIGrid>();
				float spaceY = -grid.cellHeight;
				for(int itemIndex = 0; itemIndex < foodIDNum; ++itemIndex)
				{
					GameObject tmpItem = (itemIndex == 0) ? itemRegular : CloneObject(itemRegular);
					ItemRegular tmpItemRegular = tmpItem.GetComponent<ItemRegular>();
					tmpItemRegular.Set(_foodIDList[_selectFoodIDListIndex]._foodIdList[itemIndex]);
					tmpItem.transform.localPosition = new Vector3(0.0f, spaceY * itemIndex);
				}

				// 生成後にボタン操作有効設定
				foreach(Transform child in _listRegular.transform)
				{
					child.GetComponent<ItemRegular>().SetButtonEnable();
				}

				if( foodIDNum == 0 )
				{
					itemRegular.SetActive(false);
				}

				grid.enabled = true;

				
				_scrollViewRegular.ResetPosition();
				_selectView = _scrollViewRegular;
				_scrollViewRelease.gameObject.transform.parent.gameObject.SetActive(false);
			}

			// リストボタンの未閲覧分のお知らせバッジを消す
			if( _foodIDList[_selectFoodIDListIndex]._badgeNum != 0 )
			{
				_foodIDList[_selectFoodIDListIndex]._badgeNum = 0;
				DownBackupFoodNewFlags();
				Backup.BackupData.foodInfo.Save();
			}

			// バッチ表示
			int total = 0;
			// The total badge sums the counts left over all lists.
			for( int index = 0; index < _foodIDList.Count; ++index )
			{
				total += _foodIDList[ index ]._badgeNum;
			}
			_badgeTotal.Set( total );

			//現在の料理のカテゴリーをアタッチする
			_restaurantInfo._foodSelectEventID.value = _foodIDList[_selectFoodIDListIndex]._eventID;
			PlayData.MenuData.SetRestaurantInfo( _restaurantInfo );
		}

		private void DownBackupFoodNewFlags()
		{
			Backup.BackupData.FoodInfo foodInfo = Backup.BackupData.foodInfo;

			// すべての未閲覧フラグを下げる
			foreach( FoodList foodList in _foodIDList )
			{
				// Clears new marks for every list whose badge count is zero, not only the list
				// just opened.
				if( foodList._badgeNum == 0 ) // 見忘れ、取りこぼしを防ぐため全部下げ切る
				{
					foreach( uint foodID in foodList._foodIdList )
					{
						foodInfo.SetFoodNewMark( foodID, false );
					}
				}
			}
		}

		// 料理作成許可申請
		private void PermitFoodCallback( Game.GameNetworkCommand.ResponseUserRestaurantPermitfoodEat eatResult )
		{
			// A null result is logged and returns without setting _bSendSuccess, so Update stays
			// in SendParmitFoodWait.
			if( eatResult == null )
			{
				Evlalin.Debug.Log( "PermitFoodCallbak is return null" );
				return;
			}

			_bSendSuccess = true;
			// Prepares the cooking data: one dish, pre-scene FoodSelect, and a release character
			// that is the limit-break next ID of the eating character.
			_restaurantInfo.ResetCookingReciveData( true );
			_restaurantInfo.selectFoodID = _selectFoodID;
			_restaurantInfo.cookingFoodNum.value = 1;
			_restaurantInfo.beforeReleaseCharaID.value = _eatCharaViewHelper.GetSelectChara().charaID;
			_restaurantInfo.releaseCharaID.value = Table.CharaTable.GetLimitBleakNextCharaID( _eatCharaViewHelper.GetSelectChara().charaID );
			_restaurantInfo.eatPreSceneType = PlayData.MenuData.RestaurantInfo.EatPreSceneType.FoodSelect;
			PlayData.MenuData.SetRestaurantInfo( _restaurantInfo );
			
			// レシピ消費
			Backup.BackupData.MyIngredientInfo myIngredientInfo = Backup.BackupData.GetMyIngredientInfo();

			int recipeNum = Table.FoodTable.GetRecipeNum( _selectFoodID.value );
			for( int roop = 0; roop < recipeNum; ++roop )
			{
				Table.FoodTable.RecipeInfo recipeInfo = Table.FoodTable.GetRecipeInfo( _selectFoodID.value, roop );
				// Subtracts each recipe amount from normal stock; for example, 5 held and 2 needed
				// leaves 3.
				int sub = myIngredientInfo.GetMyIngredientNumNormal( recipeInfo._ingredientID.value ) - recipeInfo._num.value;
				myIngredientInfo.SetMyIngredientNumNormal( recipeInfo._ingredientID.value, sub );
			}
			myIngredientInfo.Save();
			
			// キャラ　
			uint managementCharaID= _eatCharaViewHelper.GetSelectChara().managementCharaID;
			Backup.BackupData.MyCharaInfo.MyChara myCharaInfo;
			Backup.BackupData.GetMyCharaInfo().GetMyChara( managementCharaID, out myCharaInfo );
 			// The eating character's record becomes the released character, with all three
 			// nutrient values reset to 0.
 			myCharaInfo.charaID = _restaurantInfo.releaseCharaID;
			myCharaInfo.nutrientInfo.meat.value = 0;
			myCharaInfo.nutrientInfo.fish.value = 0;
			myCharaInfo.nutrientInfo.vegetable.value = 0;
			
			Table.CharaTable.CookParameter cookParameter = Table.CharaTable.GetCookParameter( _restaurantInfo.releaseCharaID.value );

 			// Cooking count divided by 100 gives a fraction; for example, a count of 50 gives 0.5.
 			float cookingCountAdapalam = (float)myCharaInfo.cookingArtsInfo.cookingCount.value / 100f;
			
			int[] artsNunnus = new int[ (int)MinoType.CookingActionType.Max ];
			for( int index = 0; index < (int)MinoType.CookingActionType.Max; ++index )
			{
				// Per cooking action, the gap between the released character's max and base
				// deftness.
				artsNunnus[ index ] = cookParameter._maxDeftnesss[ index ].value - cookParameter._deftnesss[ index ].value;
			}
			
			int[] associatedPointKailist = new int[ (int)MinoType.CookingActionType.Max ];
			for( int index = 0; index < (int)MinoType.CookingActionType.Max; ++index )
			{
				// The bonus is the fraction times the gap, passed through MinMax with bounds 0 and
				// the gap, then truncated to int. For example, 0.5 with a gap of 40 gives 20.
				associatedPointKailist[ index ] = (int)Evlalin.Parameter.MinMax( cookingCountAdapalam * artsNunnus[ index ], 0, artsNunnus[ index ] );
			}
			
			// Each art is the base plus the bonus; with a base of 40 and a bonus of 20, bake
			// becomes 60.
			myCharaInfo.cookingArtsInfo.bake.value = cookParameter._deftnesss[ (int)MinoType.CookingActionType.Bake   ].value + associatedPointKailist[ (int)MinoType.CookingActionType.Bake   ];
			myCharaInfo.cookingArtsInfo.boil.value = cookParameter._deftnesss[ (int)MinoType.CookingActionType.Boil   ].value + associatedPointKailist[ (int)MinoType.CookingActionType.Boil   ];
			myCharaInfo.cookingArtsInfo.fly.value = cookParameter._deftnesss[ (int)MinoType.CookingActionType.Fly    ].value + associatedPointKailist[ (int)MinoType.CookingActionType.Fly    ];
			myCharaInfo.cookingArtsInfo.mix.value = cookParameter._deftnesss[ (int)MinoType.CookingActionType.Mix    ].value + associatedPointKailist[ (int)MinoType.CookingActionType.Mix    ];
			myCharaInfo.cookingArtsInfo.setout.value = cookParameter._deftnesss[ (int)MinoType.CookingActionType.Setout ].value + associatedPointKailist[ (int)MinoType.CookingActionType.Setout ];
			myCharaInfo.cookingArtsInfo.simmer.value = cookParameter._deftnesss[ (int)MinoType.CookingActionType.Simmer ].value + associatedPointKailist[ (int)MinoType.CookingActionType.Simmer ];
			
			Backup.BackupData.GetMyCharaInfo().SetMyChara( managementCharaID, myCharaInfo );

 			Backup.BackupData.GetMyCharaInfo().Save();

			// 図鑑情報保存
			if( ! Backup.BackupData.recordInfo.IsGetCharacterID( _restaurantInfo.releaseCharaID.value ) )
			{
				Backup.BackupData.recordInfo.AddCharacterID( _restaurantInfo.releaseCharaID.value );
				Backup.BackupData.recordInfo.Save();
			}
		}

		// 自動調理許可申請
		private void ResponseCookingNormalFoodCallback( Game.GameNetworkCommand.ResponseUserRestaurantFoodEat eatResult )
		{
			// The response and the stored request go to the shared update helper, and the success
			// flag is set afterwards.
			Game.Utility.RestaurantCalculate.ResponseSuccessAfterUpdate( eatResult, _requestFoodEat );
			_bSendSuccess = true;
		}

		private void ConnectEndCallback()
		{
			_bConnectEnd = true;
		}

		private bool ReceiveMessage()
		{
			// Needs at least three calls: the first sends the request, the next ones wait for
			// PartyDataCallback, and the one after that returns true.
			switch(_receiveState)
			{
				case ReceiveState.PartyDataSet:
					Game.GameNetworkRequestSet.GetPartyData( PartyDataCallback, Game.GameNetworkManager.ConnectingWindowType.Plane );
					_receiveState++;
					break;
				case ReceiveState.PartyDataWait:
					if(_bReceiveSuccess)
					{
						_receiveState++;
						_bReceiveSuccess = false;
					}
					break;
				case ReceiveState.End:	return true;
			}

			return false;
		}

		private void PartyDataCallback(Game.GameNetworkCommand.ResponseUserPartyList partyData)
		{
			_partyData = partyData;
			uint eatCharaManagementCharaID = Backup.BackupData.restaurantInfo.GetEatManagementCharaID();
			// Sets up the eating-character helper with the saved eating character and the party
			// set at the last selected party index.
			_eatCharaViewHelper.Set(eatCharaManagementCharaID, partyData._partySetDatas[ Backup.BackupData.partyInfo.GetLastSelectPartyIndex() ]);

			_bReceiveSuccess = true;
		}

		private void AdvancedTutorialStepReaction( int mode, int step )
		{
			// The tutorial step is only logged here.
			Evlalin.Debug.Log( "Step=" + step );
		}

		private int FoodRankSortFunc(uint IDa, uint IDb)
		{
			int rankA = Table.FoodTable.GetRestaurantRank(IDa);
			int rankB = Table.FoodTable.GetRestaurantRank(IDb);

			// Higher rank comes first; for ranks 3 and 5, this returns 5 − 3 = 2, so B is placed
			// before A.
			if((rankB - rankA) != 0)
			{
				return rankB - rankA;
			}

			// Ties sort by ascending ID. The unsigned subtraction wraps, and the cast back gives a
			// negative value when IDa is smaller, as long as the IDs differ by less than 2^31; for
			// example, 10 and 12 give -2.
			return (int)(IDa - IDb);
		}

		private int FoodRankSortFuncByCategory(uint IDa, uint IDb)
		{
			MinoType.GoodNutrientType categoryA = Table.FoodTable.GetGoodNutrientType(IDa);
			MinoType.GoodNutrientType categoryB = Table.FoodTable.GetGoodNutrientType(IDb);

			// Sorts by ascending nutrient type value, then by ascending ID.
			if(((int)categoryA - (int)categoryB) != 0)
			{
				return (int)categoryA - (int)categoryB;
			}

			return (int)(IDa - IDb);
		}

		private IEnumerator RootMenuDownButtonCoroutine()
		{
			// Saves the scroll position and ends at once.
			SaveScrollValue();
			yield break;
		}
		
		private void SaveScrollValue()
		{
			// Reads the shown view's scroll bar, which needs _selectView to have been set by
			// BuildScrollView.
			_restaurantInfo._foodSelectScrollValue.value = _selectView.verticalScrollBar.value;
			PlayData.MenuData.SetRestaurantInfo( _restaurantInfo );
		}
	}
}
