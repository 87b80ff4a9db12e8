/*
 * Lists food shared by other players, lets the player feed one dish to the chosen eating character
 * or feed a batch of dishes, and shows a result window after eating. Root runs a per-frame state
 * machine. Setup waits for the root menu. GetData chains three requests (follow list, shared food
 * list, party data) through ReceiveMessage, with each callback raising one shared success flag; it
 * then builds one list row per ItemData and fades in. ItemData derives freshness, exp, price and
 * an exp-per-gold efficiency, and the list is sorted by that efficiency. A batch alternates
 * ShareEatMultiple_Check and ShareEatMultiple_SendData, sending one request per index that
 * CheckAvailEatShareFood reserved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Evlalin;
using RequestUserShareFoodEat = Network.NetworkCommand.RequestUserShareFoodEat;
using Game;
using Game.GameNetworkCommand;
using Game.Prefab;
using RestaurantFoodSelectScene;
using RootMenuAddtiveScene;
using Debug = Evlalin.Debug;

namespace RestaurantShareScene
{
	/// <summary>
	/// Holds one shared dish from the server together with the values derived from it for one list
	/// row.
	/// </summary>
	public class ItemData
	{
		/// <summary>
		/// Server record for the dish; the derived fields below are computed from it.
		/// </summary>
		public ResponseUserShareFoodListShareFoodData _data;
		public ValueInt _exp;
		public ValueInt _price;
		public float _expEfficiency;
		public bool _bSouldOut;
		public bool _bAlreadyEat;
		public bool _bHalfPrice;
		public bool _bGuest;
		public bool _bFlesh;
		public bool _bFollow;
		public bool _bFriend;

		/// <summary>
		/// Starts true and is recomputed by UpdateEnoughMoney against the current gold.
		/// </summary>
		public bool _bEnoughMoney = true;

		public ItemData()
		{
		}

		/// <summary>
		/// Scans the whole follow list for this dish's player ID, so a later matching entry
		/// overwrites the friend flag of an earlier one. The follow list must already have been
		/// received, because its _userDatas array is read here. The player counts as a guest only
		/// when they are neither friend, followed, nor flagged by the group flag. All derived
		/// values are then filled in through UpdateFromRelation.
		/// </summary>
		public ItemData(ResponseUserShareFoodListShareFoodData data, ResponseUserFollowList followList)
		{
			_data = data;
			for(int i=0; i<followList._userDatas.Length; i++)
			{
				if(_data._playerID.value == followList._userDatas[i]._playerID.value)
				{
					_bFollow = true;
					_bFriend = followList._userDatas[i]._realFriendFlag;
				}
			}

			_bGuest = !(_bFriend || data._groupFlag || _bFollow);

			UpdateFromRelation();
		}

		/// <summary>
		/// 鮮度を更新します。
		/// 鮮度の閾値はServer先生の疎通環境を考慮して客観時間で3秒伸ばしています。
		/// </summary>
		static readonly System.TimeSpan fleshAddTime = new System.TimeSpan(0, 0, 3);
		/// <summary>
		/// Measures age against server time plus the 3-second margin and counts the dish as fresh
		/// when it is under one hour old. For example, a dish published 59m58s ago counts as 60m01s
		/// old, so it is stale. Reads the server time that OtherShareFoodListCallback stores.
		/// </summary>
		public bool UpdateFlesh()
		{
			System.TimeSpan timeSpan = PlayData.MenuData.GetRestaurantInfo().GetServerCurrentTime() - _data._publicTime + fleshAddTime;
			_bFlesh = timeSpan.TotalHours < 1;
			return _bFlesh;
		}

		// 経験値を更新します。
		public void UpdateExp()
		{
			// Exp starts from the quality value; this relies on UpdateFlesh having run first. For
			// example, quality 55 on a stale dish gives 44.
			float exp = _data._quality.value;
			if(!_bFlesh)
			{
				// 鮮度が落ちているなら20%EXP減
				exp *= 0.8f;
			}
			
			// Truncates toward zero, so 44.8 becomes 44.
			_exp.value = (int)exp;
		}

		// 値段を更新します。
		public void UpdateEnoughMoney()
		{
			// Compares against the gold held at call time; the value is not refreshed when gold
			// changes later.
			int needMoney = _price.value;
			int currentMoney = PlayData.MenuData.userPropertyInfo.GetGold();
			_bEnoughMoney = needMoney <= currentMoney;
		}

		// 共有者との関係で要素を更新します。
		public void UpdateFromRelation()
		{
			// 半額か検索します。
			_bHalfPrice = _bFriend;

			// SoldOutか検索します。
			_bSouldOut = _data._eatNum.value == 50;

			// 自分が食べてるか検索します。
			_bAlreadyEat = (_data._MShareFoodID.value == Defines.InvalidID);

			// 鮮度を更新します。
			UpdateFlesh();

			// 経験値を更新します。
			UpdateExp();

			// 値段を更新します。
			uint foodTableID = _data._foodID.value;
			// Base price comes from the food table; every halving below is applied to this float
			// before it is truncated.
			float fPrice = Table.FoodTable.GetCellPrice(foodTableID);

			// おごりご飯の判定です。
			uint luckyBonusID = PlayData.MenuData.GetMainInfo().luckyBonus;
			// The active lucky bonus halves the price only when it is a valid ID of the lucky
			// bonus type and its bonus type is ShareFoodPrice.
			if(Table.ConvertID.IsValid(luckyBonusID) 
			   && (Table.ConvertID.GetIDType(luckyBonusID) == MinoType.IDType.LuckyBonusID)) 
			{
				MinoType.LuckyBonusType lbt = Table.LuckyBonusTable.GetLuckyBonusType(luckyBonusID);
				if(MinoType.LuckyBonusType.ShareFoodPrice == lbt) 
				{
					fPrice = fPrice / 2f;
				}
			}
			
			// Friend halving stacks with the lucky-bonus halving. For example, 1000 becomes 500
			// and then 250.
			if(_bHalfPrice)
			{
				// 半額処理を行うのじゃ。
				fPrice = fPrice / 2;
			}
			
			// The stored price is truncated; for example, 250.5 becomes 250.
			_price.value = (int)fPrice;

			// 値段がプレイヤーのGoldよりも高く買えません。		
			UpdateEnoughMoney();

			// 期待値を更新します。
			var gnt = Table.FoodTable.GetGoodNutrientType(foodTableID);
			// Balance dishes triple the exp, matching the full quality they add to all three
			// nutrients in CheckAvailEatShareFood. Other dishes use exp + exp/5*2, dividing first.
			// For example, exp 44 gives 44/5=8, 8*2=16, 60 in total, while Balance gives 132.
			int expValue = _exp.value;
			_expEfficiency = (gnt == MinoType.GoodNutrientType.Balance)? expValue * 3 : expValue + expValue / 5 * 2;
			// Divides by the untruncated float price, so the sort order follows exp gained per
			// gold.
			_expEfficiency /= fPrice;
		}
	}

	/// <summary>
	/// Scene controller that drives loading, the list, single and batch eating, and the windows
	/// through the Update state machine.
	/// </summary>
	public class Root : RootMenuSceneRoot
	{
		enum BalloonType
		{
			/// <summary>
			/// Values are used as window indexes for _balloonManager.
			/// </summary>
			BalloonCharaAutoSkill,
			Max
		};
		
		/// <summary>
		/// ウィンドウのタイプです。
		/// </summary>
		enum WindowType
		{
			/// <summary>
			/// Values are passed as window indexes to _windowManager.ShowWindow;
			/// CloseReactionWindow switches on the one last opened, and Max means that no window
			/// has been opened yet.
			/// </summary>
			WindowErrorNotSelectChara = 0,
			WindowPlayerInfo,
			WindowShareEat,
			WindowCharaInfo,
			WindowShareResult,
			WindowShareEatMultiple,
			Max,
		}

		enum NextScene
		{
			/// <summary>
			/// Chosen before entering State.ChangeScene; ChangeScene asserts on None.
			/// </summary>
			Eat = 0,
			EatCharaSelect,
			None,
		}

		enum State
		{
			/// <summary>
			/// Advanced only by Update, by the eat-related UI handlers and by the network
			/// callbacks.
			/// </summary>
			Setup,
			GetData,
			FadeIn,
			Main,
			ShareEatMultiple_Check,
			ShareEatMultiple_SendData,
			SendData,
			ChangeScene,
			Exit,
		};

		enum ReceiveState
		{
			/// <summary>
			/// Each Set state fires one request and each Wait state waits for its callback, and
			/// ReceiveMessage steps through them with ++, so the declaration order is the request
			/// order.
			/// </summary>
			FollowListSet = 0,
			FollowListWait,
			ShareFoodListSet,
			ShareFoodListWait,
			PartyDataSet,
			PartyDataWait,
			End
		};

		const int ThresholdCookIndex = 3;

		State _state = State.Setup;
		ReceiveState _receiveState = ReceiveState.FollowListSet;
		List<ItemData> _itemList = new List<ItemData>();
		List<ItemShareFood> _itemShareFood = new List<ItemShareFood>();
		WindowType _openWindowType = WindowType.Max;
		/// <summary>
		/// Raised by whichever data callback finishes and cleared by ReceiveMessage when it leaves
		/// the matching Wait state.
		/// </summary>
		bool _bReceiveSuccess = false;
		bool _bReceiveData = false;
		/// <summary>
		/// Indexes both _itemList and _itemShareFood; both lists are built in the same order, so a
		/// row and its data share one index.
		/// </summary>
		int _selectItemIndex;
		int _selectUserIndex;
		bool _bTutorial;
		[System.NonSerialized]
		bool _isComplateSendData;
		NextScene _nextScene = NextScene.None;
		
		ResponseUserShareFoodList _responseUserShareFoodList = null;
		ResponseUserFollowList _followList;
		ResponseUserPartyList _partyData;

		public UIButton _buttonEatAll;
		public BoxCollider _colliderButtonEatAll;

		// Parameter
		[SerializeField] UIScrollView _scrollView;
		[SerializeField] BoxCollider _colliderScrollView;
		[SerializeField] ItemShareFood _item;
		[SerializeField] UICamera _camera;
		[SerializeField] WindowManager _windowManager;
		[SerializeField] WindowManager _balloonManager;
		[SerializeField] GameObject _goNoneItem;
		[SerializeField] EatCharaViewHelper _eatCharaViewHelper;
		[SerializeField] Evlalin.ProgramText _programTextScene;
		[SerializeField] Evlalin.ProgramText _programTextCommon;
		[SerializeField] Tutorial _tutorial;

		[System.NonSerialized]
		bool _isSelectMeat = true;
		[System.NonSerialized]
		bool _isSelectFish = true;
		[System.NonSerialized]
		bool _isSelectVegeta = true;
		[System.NonSerialized]
		bool _isSelectBalance = true;

		/// <summary>
		/// Cursor into _listReserveEatFoodIndex for the running batch; it is reset to 0 once the
		/// batch runs out.
		/// </summary>
		int _referListIndex = 0;
		GameObject _objUiRootMenu;
		RootMenuAddtiveScene.Root _componentRootMenu;
		[System.NonSerialized]
		bool _isComplateEatAll;
		/// <summary>
		/// Scroll-bar fraction per row, computed once the list is built.
		/// </summary>
		float _valueAddScroll = 1f;
		/// <summary>
		/// Indexes of _itemList picked by CheckAvailEatShareFood, in list order, for the batch to
		/// eat.
		/// </summary>
		List<int> _listReserveEatFoodIndex = new List<int>();

		/// <summary>
		/// Turns the tutorial on only when the share-eat tutorial has not been finished, and
		/// registers the step callback before Start runs.
		/// </summary>
		protected override void Awake()
		{
			base.Awake ();

			_bTutorial = !Backup.BackupData.GetUserInfo().IsTutorialEnd(MinoType.TutorialType.RestaurantEatShare);

			_tutorial.SetActive(_bTutorial);
			_tutorial.LoadScene(false, 0);
			_tutorial.SetCallbackAdvancedStep(AdvancedTutorialStepReaction);
		}
			 
		/// <summary>
		/// Input stays off and the list stays hidden until data has loaded and the fade-in is done.
		/// The category filters are seeded from the saved restaurant info.
		/// </summary>
		protected override void Start()
		{
			base.Start ();
			
			_windowManager.Initialize(null);
			_windowManager.SetRootMenuCamera (_camera);
			_balloonManager.Initialize(null);
			SetEnableControl (false);
			SetActiveScrollView (false);

			Debug.Log (Game.Utility.RestaurantCalculate.CheckNutrientMax(Backup.BackupData.restaurantInfo.eatManagementCharaID.value).ToString());

			PlayData.MenuData.RestaurantInfo restaurantInfo = PlayData.MenuData.GetRestaurantInfo();
			_eatCharaViewHelper._eventPushButtonNext = CallbackPushButtonSelectEatChara;
			_eatCharaViewHelper._eventPushButtonBefore = CallbackPushButtonSelectEatChara;

			_isSelectMeat = restaurantInfo.IsEatShareFoodMeat;
			_isSelectFish = restaurantInfo.IsEatShareFoodFish;
			_isSelectVegeta = restaurantInfo.IsEatShareFoodVegetable;
			_isSelectBalance = restaurantInfo.IsEatShareFoodBalance;
 		}

		protected override void Update()
		{
			base.Update ();

			// Retries tutorial setup every frame until it succeeds, except once a scene change has
			// begun; GetData waits on this as well.
			if ((!_tutorial.IsSetuped()) && (_state != State.ChangeScene)) {
				_tutorial.Setup(true);
			}

			switch (_state) {
			case State.Setup:
				// Clears any earlier rows only once the root menu accepts scene settings.
				if (Game.RootMenu.GetInstance().IsSceneSettingAvailable()) {
					_windowManager.SetRootMenuCamera (Game.RootMenu.GetInstance().GetUICamera());
					_itemList.Clear();
					_itemShareFood.Clear();
					
				_state = State.GetData;
				}
				break;
			case State.GetData:
				// Finds the root menu component over two frames: the object is fetched first and
				// searched on a later frame.
				if( _componentRootMenu == null )
				{
					if( _objUiRootMenu == null )
					{
						_objUiRootMenu = Game.RootMenu.GetInstance().GetRootMenuObject();
					}
					else if( _objUiRootMenu != null )
					{
						_componentRootMenu = _objUiRootMenu.GetComponentInChildren<RootMenuAddtiveScene.Root>();
					}
				}
				// Builds the list only after all three responses and the tutorial are ready, and
				// after the root menu component has been found.
				if (ReceiveMessage () && _tutorial.IsSetuped() ) 
				{
					if( _componentRootMenu != null )
					{
						SetActiveScrollView (true);
						
						// With no dishes, the template row is hidden and the empty indicator is
						// shown instead.
						if (_itemList.Count == 0) {
							_item.gameObject.SetActive (false);
							_goNoneItem.SetActive (true);
						} else {
							// Each row beyond four adds this much scroll; for example, 9 rows give
							// 1/5 = 0.2 per row.
							_valueAddScroll = 1f / (_itemList.Count - 4);
							
							for (int i = 0; i < _itemList.Count; i++) {
								// The first row reuses the template; the others are cloned under
								// the same parent. Passing i to Set keeps each row aligned with
								// _itemList.
								GameObject go = (i == 0) ? _item.gameObject : CloneObject (_item.gameObject);
								ItemShareFood item = go.GetComponent<ItemShareFood> ();
								item.Set (i, _itemList [i]);
								_itemShareFood.Add (item);
							}
						}
						
						_scrollView.ResetPosition ();
						_tutorial.StartTutorial();
						SceneManager.GetInstance().SetSceneFadeInStart ();
						_state = State.FadeIn;
					}
				}
				break;
			case State.FadeIn:
				if( ! SceneManager.GetInstance().IsSceneChangeFade () )
				{
					SetEnableControl (true);
					_state = State.Main;
				}
				break;
			case State.Main:
				break;
			case State.ShareEatMultiple_Check:
				// Runs once for each reserved dish. It hooks the root menu's down button for the
				// batch, builds the eat request for the current index, and moves straight to
				// SendData.
				_isComplateEatAll = false;
				if( !_componentRootMenu.IsCoroutineDownButtonActionSet() )
				{
					_componentRootMenu.SetCoroutineDownButtonAction(EventRootMenuDownButtonForEatAll);
				}
				
				RequestUserShareFoodEat _requestUserShareFoodEatMultiple = new RequestUserShareFoodEat();
				_requestUserShareFoodEatMultiple.eatMCharaID = Backup.BackupData.restaurantInfo.eatManagementCharaID.value;
				_requestUserShareFoodEatMultiple.MShareFoodID = _itemList[_selectItemIndex]._data._MShareFoodID.value;
				_requestUserShareFoodEatMultiple.playerID = _itemList[_selectItemIndex]._data._playerID.value;
				PlayData.SolcheRequestData.SetCounterData(new Game.Counter.ShareFoodEatData(){
					foodID = _itemList[_selectItemIndex]._data._foodID.value,
					eatManagementCharaID = _requestUserShareFoodEatMultiple.eatMCharaID,
				});
				_requestUserShareFoodEatMultiple.solcheRequestDatas = PlayData.SolcheRequestData.GetRequestUserShareFoodEatSolcheRequestData();
				// Cleared before sending, so SendData waits for this dish's callback and not for
				// an earlier one.
				_isComplateSendData = false;
				_state = State.ShareEatMultiple_SendData;
				SetEnableScrollView(false);
				GameNetworkRequestSet.EatShareFood (EatShareFoodMultipleCallback, _requestUserShareFoodEatMultiple );
				break;
			case State.ShareEatMultiple_SendData:
				// Once the callback has set the flag, moves to the next reserved index, or shows
				// the result window when none remain.
				if (_isComplateSendData) 
				{
					// data送信中はEatAllボタンを押させない
					SetEnableScrollView(false);
					
					// 残りのfoodの処理
					bool isRemainData = UpdateSelectEatFoodMultiple();

					if(isRemainData)
					{
						_isComplateSendData = false;
						_state = State.ShareEatMultiple_Check;
					}
					else
					{
						// ウィンドウを表示して進化判定を促す。
						_openWindowType = WindowType.WindowShareResult;
						// The single result window is shown once for the whole batch, with the
						// same character ID as a single eat.
						Window window = _windowManager.ShowWindow((int)_openWindowType);
						WindowRestaurantShareEatResultManager wrser = window.GetComponent<WindowRestaurantShareEatResultManager> ();
						wrser.SetInfo (Backup.BackupData.restaurantInfo.eatManagementCharaID.value);
						// Lets EventRootMenuDownButtonForEatAll finish without waiting.
						_isComplateEatAll = true;
						_state = State.Main;
					}
				}
				break;
			case State.ChangeScene:
				ChangeScene ();
				_state = State.Exit;
				break;
			case State.Exit:
				break;
			}
		}

		void ChangeScene()
		{
			// EatCharaSelect and Eat are the only targets; Eat also reserves the root menu's
			// release before loading.
			switch (_nextScene) {
			case NextScene.EatCharaSelect:
				SceneManager.GetInstance().LoadNewScene ("EatCharaFormScene");
				break;
			case NextScene.Eat:
				SceneManager.GetInstance().SetRootMenuReleaseReserve(true);
				SceneManager.GetInstance().LoadNewScene ("RestaurantEatScene");
				break;
			case NextScene.None:
				Debug.Assert (false);
				break;
			}
		}
		
		void SetEnableControl(bool enable)
		{
			// Turns every input channel of the scene camera on or off together.
			_camera.useMouse = enable;
			_camera.useTouch = enable;
			_camera.useKeyboard = enable;
			_camera.useController = enable;
		}

		void SetActiveScrollView(bool active)
		{
			// Hides or shows the scroll bar together with the view.
			_scrollView.gameObject.SetActive (active);
			_scrollView.verticalScrollBar.gameObject.SetActive (active);
		}

		void EventRootMenuBackButton()
		{
		}
		
		IEnumerator EventRootMenuDownButtonForEatAll()
		{
			// Ends at once after a batch has finished; otherwise it yields a single false value.
			if( _isComplateEatAll )
			{
				Debug.Log("[ShareScene] complate eat all");
				yield break;
			}
			Debug.Log("[ShareScene] wait eat all");
			yield return false;
		}
		
		void SetEnableScrollView(bool enable)
		{
			// The root menu's collision shield is raised whenever the list is disabled, but only
			// once the root menu component exists.
			_scrollView.enabled = enable;
			_colliderScrollView.enabled = enable;
			if (_componentRootMenu) 
			{
				Game.RootMenu.GetInstance().SetActiveCollisionShield(!enable);
			}
		}

		GameObject CloneObject(GameObject go)
		{
			// The clone takes the original's parent, local position and scale, so rows start on
			// top of the template until the list lays them out.
			GameObject clone = Instantiate(go) as GameObject;
			clone.transform.parent = go.transform.parent;
			clone.transform.localPosition = go.transform.localPosition;
			clone.transform.localScale = go.transform.localScale;
			return clone;
		}

		public void OnClickEatCharaSelectButton()
		{
			// Update performs the scene load on its next frame and then parks in Exit; input is
			// cut now.
			_state = State.ChangeScene;
			_nextScene = NextScene.EatCharaSelect;
			SetEnableControl (false);
		}

		public void OnClickEatButton(int index)
		{
			_openWindowType = WindowType.WindowShareEat;
			// Shows the confirm window with the price. The chosen index is kept so that
			// CloseReactionWindow can send the request when value 0 comes back.
			Window window = _windowManager.ShowWindow((int)_openWindowType);
			WindowRestaurantShareEat windowEat = window.GetComponent<WindowRestaurantShareEat> ();
			windowEat.SetWindowParamater (_itemList[index]._price.value);
			_selectItemIndex = index;
		}

		public void OnClickChangeEatCharacter(string btnName)
		{
			// Any button name other than "Btn_Arrow_R" moves to the previous character. The choice
			// is saved straight away.
			if (btnName == "Btn_Arrow_R") {
				_eatCharaViewHelper.SetNextChara();
			} else {
				_eatCharaViewHelper.SetBeforeChara();
			}

			Backup.BackupData.restaurantInfo.SetEatManagementCharaID (_eatCharaViewHelper.GetSelectChara ().managementCharaID);
			Backup.BackupData.restaurantInfo.Save ();
		}

		void CallbackPushButtonSelectEatChara()
		{
			// Called after the character changes and after party data arrives, so the eat-all
			// button follows the current character.
			bool isAvail = IsAvailUseEatAllShareFood ();
			_buttonEatAll.state = isAvail ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
			_colliderButtonEatAll.enabled = isAvail;
		}

		bool IsAvailUseEatAllShareFood()
		{
			Character character = _eatCharaViewHelper.GetSelectChara ();
			int maxLevel = Table.CharaTable.GetMaxLevel (character.charaID);
			// Eat-all is allowed only below max level and with at least one dish listed.
			return (character.level < maxLevel) && (_itemList.Count > 0);
		}

		/// <summary>
		/// Simulates a batch without sending anything. It walks the sorted list once, skips dishes
		/// that are eaten, sold out, filtered out by the given category flags or unaffordable, and
		/// applies each kept dish's quality to the nutrients. It reserves each kept index, returns
		/// how many were kept and outputs the gold left afterwards.
		/// </summary>
		public int CheckAvailEatShareFood(out int afterGold,
		                                  bool isEatMeat,
		                                  bool isEatFish,
		                                  bool isEatVegeta,
		                                  bool isEatBalance)
		{
			_listReserveEatFoodIndex.Clear();

			// エサに必要な情報を取得する
			int gold = PlayData.MenuData.userPropertyInfo.GetGold ();
			// Counts the dishes kept in the reserve list.
			int eatScore = 0;
			
			var characterInfo = Character.CreateFromManagementChara(_eatCharaViewHelper.GetSelectChara().managementCharaID);
			Backup.BackupData.NutrientInfo nutrientInfo = characterInfo.nutrientInfo; 
			var growthType = Table.CharaTable.GetCharaGrowthType(characterInfo.charaID);
			int charaLevel = characterInfo.level;
			int limitLevel = Table.CharaTable.GetMaxLevel(characterInfo.charaID);
			int eatCountForEvolution = Table.CharaGrowthTypeExpTable.GetTotalEXP(growthType, characterInfo.level);
			int eatCountForMax = Table.CharaGrowthTypeExpTable.GetTotalEXP (growthType, limitLevel - 1);
			int nutrientMax = Game.Utility.RestaurantCalculate.CheckNutrientMax (characterInfo);

			// When CheckNutrientMax reports 7 before any dish, nothing is reserved and afterGold
			// equals the current gold.
			if(nutrientMax == 7)
			{
				afterGold = gold;
				return 0;
			}

			for(int i = 0; i < _itemList.Count; i++)
			{
				// 事前処理で食べれない料理はチェックしない
				if(charaLevel >= limitLevel)
					continue;
				if(_itemList[i]._bAlreadyEat)
					continue;
				if(_itemList[i]._bSouldOut)
					continue;

				// 食べれる料理を判定
				MinoType.GoodNutrientType gnt = Table.FoodTable.GetGoodNutrientType(_itemList[i]._data._foodID.value);
				// Only the four listed types are filtered; any other type passes through.
				switch(gnt)
				{
				case MinoType.GoodNutrientType.Meat:
					if(!isEatMeat) continue;
					break;
				case MinoType.GoodNutrientType.Fish:
					if(!isEatFish) continue;
					break;
				case MinoType.GoodNutrientType.Vegeta:
					if(!isEatVegeta) continue;
					break;
				case MinoType.GoodNutrientType.Balance:
					if(!isEatBalance) continue;
					break;
				}

				int havingGold = gold;
				int priceGold = _itemList[i]._price.value;
				// Gold is a running balance, so later dishes see what earlier picks left. For
				// example, with 500 gold and prices 300, 300 and 150, the first and third are kept
				// and afterGold is 50.
				if(havingGold >= priceGold)
				{
					// Re-checks against the total exp for max level after each eaten dish; a
					// result of 7 ends the whole scan.
					nutrientMax = Game.Utility.RestaurantCalculate.CheckNutrientMax (ref nutrientInfo, eatCountForMax);
					if(nutrientMax == 7)
						break;

					MinoType.GoodNutrientType goodNutrientType = Table.FoodTable.GetGoodNutrientType(_itemList[i]._data._foodID.value);
					int qualityValue = _itemList[i]._data._quality.value;
					// Non-Balance dishes add full quality to their own nutrient and a fifth to the
					// other two; for example, quality 44 adds 44 and 8 to each of the other two.
					int qualityLittle = qualityValue / 5;
					switch(goodNutrientType)
					{
					case MinoType.GoodNutrientType.Meat:
						// Skips the dish when IsRaiseFlag reports its main nutrient for the
						// current result.
						if(Game.Utility.RestaurantCalculate.IsRaiseFlag(nutrientMax, Game.Utility.RestaurantCalculate.FlagNutrientMaxCheck.Meat))
							continue;
						nutrientInfo.meat.value += qualityValue;
						nutrientInfo.fish.value += qualityLittle;
						nutrientInfo.vegetable.value += qualityLittle;
						break;
					case MinoType.GoodNutrientType.Fish:
						if(Game.Utility.RestaurantCalculate.IsRaiseFlag(nutrientMax, Game.Utility.RestaurantCalculate.FlagNutrientMaxCheck.Fish))
							continue;
						nutrientInfo.fish.value += qualityValue;
						nutrientInfo.meat.value += qualityLittle;
						nutrientInfo.vegetable.value += qualityLittle;
						break;
					case MinoType.GoodNutrientType.Vegeta:
						if(Game.Utility.RestaurantCalculate.IsRaiseFlag(nutrientMax, Game.Utility.RestaurantCalculate.FlagNutrientMaxCheck.Vegetable))
							continue;
						nutrientInfo.vegetable.value += qualityValue;
						nutrientInfo.meat.value += qualityLittle;
						nutrientInfo.fish.value += qualityLittle;
						break;
					case MinoType.GoodNutrientType.Balance:
						// Balance adds full quality to all three nutrients and is never skipped by
						// the flag check.
						nutrientInfo.meat.value += qualityValue;
						nutrientInfo.fish.value += qualityValue;
						nutrientInfo.vegetable.value += qualityValue;
						break;
					}
					
					eatScore++;
					gold -= priceGold;
					
					// level up check
					while( nutrientInfo.meat.value >= eatCountForEvolution &&
					       nutrientInfo.fish.value >= eatCountForEvolution &&
					       nutrientInfo.vegetable.value >= eatCountForEvolution &&
					      charaLevel < limitLevel)
					{
						// Raises the level while all three nutrients reach the total exp for the
						// current level, re-reading the threshold each time, so one dish can give
						// several levels until the limit.
						charaLevel++;
						eatCountForEvolution = Table.CharaGrowthTypeExpTable.GetTotalEXP(growthType, charaLevel);
					}

					_listReserveEatFoodIndex.Add(i);
				}
			}
			afterGold = gold;
			
			return eatScore;
		}

		void ProcessListScroll()
		{
			// Rows after index 3 move the scroll bar; for example, index 5 with a 0.2 step sets it
			// to 0.4.
			if(_selectItemIndex > 3)
			{
				_scrollView.verticalScrollBar.value = _valueAddScroll * (_selectItemIndex - 3);
			}
		}

		public bool UpdateSelectEatFoodMultiple()
		{
			// 残りが存在するかどうか
			if(_referListIndex < _listReserveEatFoodIndex.Count)
			{
				// Takes the next reserved index and advances the cursor. When none remain it
				// resets the cursor and the selection to 0 and returns false.
				_selectItemIndex = _listReserveEatFoodIndex[_referListIndex++];
				ProcessListScroll();
				return true;
			}
			else
			{
				_referListIndex = 0;
				_selectItemIndex = 0;
				return false;
			}
		}

		public void CloseReactionWindow(int value)
		{
			// Handles the button value from the window that was opened last; value 0 confirms in
			// both eat windows.
			switch (_openWindowType) 
			{
			case WindowType.WindowShareEat:
				if (value == 0) 
				{
					// Builds the request for the dish stored by OnClickEatButton and records
					// counter data for it before asking for the request data.
					RequestUserShareFoodEat request = new RequestUserShareFoodEat ();
					request.eatMCharaID = Backup.BackupData.restaurantInfo.eatManagementCharaID.value;
					request.MShareFoodID = _itemList [_selectItemIndex]._data._MShareFoodID.value;
					request.playerID = _itemList [_selectItemIndex]._data._playerID.value;
					PlayData.SolcheRequestData.SetCounterData(new Game.Counter.ShareFoodEatData(){
						foodID = _itemList[_selectItemIndex]._data._foodID.value,
						eatManagementCharaID = request.eatMCharaID,
					});
					request.solcheRequestDatas = PlayData.SolcheRequestData.GetRequestUserShareFoodEatSolcheRequestData();
					GameNetworkRequestSet.EatShareFood(EatShareFoodCallback, request );
					// Update has no work in SendData, so the scene waits until
					// EatShareFoodCallback sets Main.
					_state = State.SendData;
				}
				break;
			case WindowType.WindowPlayerInfo:
				// The window's button value is cast directly to a relationship for the chosen row.
				_itemShareFood [_selectUserIndex].ChangeRelation ((WindowPlayerInfo.Relationship)value);
				break;
			case WindowType.WindowShareResult:
				// 戻るに設定した時には値の更新。
				_eatCharaViewHelper.Reflesh ();
				// After a result, the eat-all button, the list and the down-button hook are
				// restored.
				CallbackPushButtonSelectEatChara ();
				SetEnableScrollView (true);
				_componentRootMenu.ClearCoroutineDownButtonAction ();
				break;
			case WindowType.WindowErrorNotSelectChara:
			case WindowType.WindowCharaInfo:
				break;
			case WindowType.WindowShareEatMultiple:
				if(value == 0)
				{
					// Reloads the filters, which the window may have changed, and stores the
					// character data before the first request. The first reserved index is popped
					// so that Check sends it.
					PlayData.MenuData.RestaurantInfo restaurantInfo = PlayData.MenuData.GetRestaurantInfo();
					_isSelectMeat = restaurantInfo.IsEatShareFoodMeat;
					_isSelectFish = restaurantInfo.IsEatShareFoodFish;
					_isSelectVegeta = restaurantInfo.IsEatShareFoodVegetable;
					_isSelectBalance = restaurantInfo.IsEatShareFoodBalance;
					restaurantInfo.SetCharacterDataForShareEatMulti(Backup.BackupData.restaurantInfo.eatManagementCharaID.value);
					_selectItemIndex = 0;
					UpdateSelectEatFoodMultiple();
					Debug.Assert(_selectItemIndex >= 0);
					_state = State.ShareEatMultiple_Check;
					PlayData.MenuData.SetRestaurantInfo(restaurantInfo);
				}
				else
				{
					// On cancel, only the eat-all button state is refreshed.
					CallbackPushButtonSelectEatChara();
				}
				
				break;
			}
		}

		void OpenBalloonCharaAutoSkill(IconBase.ParameterForBalloon param)
		{
			// Shows the skill balloon at the given world position with the skill's level.
			int level = IconCharaAutoSkill.Options.GetLevel(param._options);
			Window window = _balloonManager.ShowWindow ((int)BalloonType.BalloonCharaAutoSkill);
			BalloonCharaAutoSkill balloon = window.GetComponent<BalloonCharaAutoSkill> ();
			balloon.SetPosition (param._worldPosX, param._worldPosY);
			balloon.SetParameter (param._tableID, level);
		}

		void CloseBalloonCharaAutoSkill()
		{
			_balloonManager.CloseWindow ((int)BalloonType.BalloonCharaAutoSkill);
		}

		void ReleaseIconChara()
		{
			// Shows the info window for the currently selected eating character.
			_openWindowType = WindowType.WindowCharaInfo;
			Window window = _windowManager.ShowWindow((int)_openWindowType);
			Game.Prefab.CharaInfoController controller = window.GetComponent<Game.Prefab.CharaInfoController> ();
			controller.SetWindowCharaInfo (_eatCharaViewHelper.GetSelectChara ());
		}

		public void PushShareFoodUserButton(int index)
		{
			// The index is kept so that closing the window can change that row's relationship.
			_openWindowType = WindowType.WindowPlayerInfo;
			Window window = _windowManager.ShowWindow((int)_openWindowType);

			var playerInfoController = window.GetComponent<WindowPlayerInfoConnect> ();

			//友達プロフィール ウィンドウ
			playerInfoController.SetParameter (WindowPlayerInfoConnect.Mode.NativeInfo, _itemList [index]._data._playerID.value);
			_selectUserIndex = index;
		}

		public void PushEatAllButton()
		{
			// Opens the eat-all window and hands it this scene.
			_openWindowType = WindowType.WindowShareEatMultiple;
			WindowRestaurantShareEatAll windows = (_windowManager.ShowWindow((int)_openWindowType) as WindowRestaurantShareEatAll);
			// 自分に伝搬する為のインターフェイスを送出
			windows.SetInfo (this);
		}

		bool ReceiveMessage()
		{
			// Takes one step per call and returns true only in End. The follow list comes before
			// the shared list because ItemData reads it.
			switch (_receiveState) 
			{
			// フレンド情報取得
			case ReceiveState.FollowListSet:
				GameNetworkRequestSet.GetFollowList (ResponseGetFollowListCallback);
				_receiveState++;
				break;
			// シェア食料取得
			case ReceiveState.ShareFoodListSet:
				GameNetworkRequestSet.GetOtherShareFoodList (OtherShareFoodListCallback);
				_receiveState++;
				break;
			case ReceiveState.PartyDataSet:
				GameNetworkRequestSet.GetPartyData (PartyDataCallback, GameNetworkManager.ConnectingWindowType.Plane );
				_receiveState++;
				break;
			// 待ち
			case ReceiveState.FollowListWait:
			case ReceiveState.ShareFoodListWait:
			case ReceiveState.PartyDataWait:
				if (_bReceiveSuccess) 
				{
					_receiveState++;
					_bReceiveSuccess = false;
				}
				break;
			case ReceiveState.End:
				return true;
			}

			return false;
		}
		
		public void ResponseGetFollowListCallback(ResponseUserFollowList followList)
		{
			// Stores the list for the ItemData constructor and signals the waiting state.
			_followList = followList;
			_bReceiveSuccess = true;
		}
		
		void OtherShareFoodListCallback(ResponseUserShareFoodList list)
		{
			// Server time is stored before building items, because UpdateFlesh reads it during
			// construction. The rows are then sorted by efficiency.
			_responseUserShareFoodList = list;
			
			PlayData.MenuData.RestaurantInfo restaurantInfo = PlayData.MenuData.GetRestaurantInfo();
			restaurantInfo.SetServerCurrentTime(list._currentTime);
			PlayData.MenuData.SetRestaurantInfo(restaurantInfo);
			
			foreach(var data in list._shareFoodDatas)
			{
				ItemData item = new ItemData(data, _followList);
				_itemList.Add (item);
			}
			
			_itemList.Sort (ItemDataListSortFunc);
			
			_bReceiveSuccess = true;
		}

		void PartyDataCallback(ResponseUserPartyList partyData)
		{
			_partyData = partyData;
			uint id = Backup.BackupData.restaurantInfo.GetEatManagementCharaID ();
			// Shows the saved eating character from the last selected party, then updates the
			// eat-all button.
			_eatCharaViewHelper.Set (id, partyData._partySetDatas[Backup.BackupData.partyInfo.GetLastSelectPartyIndex()]);
			_bReceiveSuccess = true;

			CallbackPushButtonSelectEatChara ();
		}

		int ItemDataListSortFunc(ItemData a, ItemData b)
		{
			// Sorts in descending order of efficiency; for example, a=2.0 and b=3.0 returns 1, so
			// b comes first.
			if (a._expEfficiency == b._expEfficiency)
			{
				return 0;
			}
			return (b._expEfficiency - a._expEfficiency > 0) ? 1 : -1;
		}

		void EatShareFoodMultipleCallback(ResponseUserShareFoodEat foodEatData)
		{
			// A null response means the request failed. The batch stops in Main, the reserve
			// cursor is reset, and the hook and the scroll view are released.
			if (foodEatData == null) 
			{
				_referListIndex = 0;
				_selectItemIndex = 0;
				_isComplateEatAll = true;
				SetEnableScrollView(true);
				_componentRootMenu.ClearCoroutineDownButtonAction ();
				_state = State.Main;
				return;
			}
			
			// Keeps the list locked while the batch continues.
			SetEnableScrollView(false);

			PlayData.MenuData.userPropertyInfo.UpdateGoldFromRestaurantShareFoodEat (foodEatData);

			PlayData.MenuData.RestaurantInfo restaurantInfo = PlayData.MenuData.GetRestaurantInfo();
			// Applies this dish's exp and the server result to the restaurant info for the batch
			// and saves the character info.
			restaurantInfo.SetInfoForShareEatMulti(_itemList[_selectItemIndex]._data._foodID.value, _itemList[_selectItemIndex]._exp.value, Backup.BackupData.restaurantInfo.eatManagementCharaID.value, foodEatData);

			Backup.BackupData.GetMyCharaInfo().Save ();

			// Marks the dish as eaten locally by the same rules ItemData uses (an invalid ID means
			// already eaten) and counts one more eater. The cached shared list is then edited with
			// the stored response.
			_itemList [_selectItemIndex]._data._MShareFoodID.value = Defines.InvalidID;
			_itemList [_selectItemIndex]._data._eatNum.value++;
			GameNetworkCacheData._getOtherShareFoodListCache.Edit(_responseUserShareFoodList);

			PlayData.MenuData.SetRestaurantInfo(restaurantInfo);

			// Plays the eat animation on the row, then lets every row refresh.
			_itemShareFood [_selectItemIndex].Eat ();

			for (int i = 0; i < _itemShareFood.Count; i++) 
			{
				_itemShareFood [i].UpdateEat ();
			}

			// Lets ShareEatMultiple_SendData move on to the next reserved dish.
			_isComplateSendData = true;
		}

		void EatShareFoodCallback(ResponseUserShareFoodEat foodEatData)
		{
			// A null response returns to Main without changes.
			if (foodEatData == null) 
			{
				_state = State.Main;
				return;
			}

			PlayData.MenuData.userPropertyInfo.UpdateGoldFromRestaurantShareFoodEat (foodEatData);

			PlayData.MenuData.RestaurantInfo restaurantInfo = PlayData.MenuData.GetRestaurantInfo();
			// Same update as the batch callback, but stored for the eat scene; afterwards the
			// result window is shown right away and the scene returns to Main.
			restaurantInfo.SetInfoForEatScene(_itemList[_selectItemIndex]._data._foodID.value, _itemList[_selectItemIndex]._exp.value, Backup.BackupData.restaurantInfo.eatManagementCharaID.value, foodEatData);

			Backup.BackupData.GetMyCharaInfo().Save ();

			_itemList [_selectItemIndex]._data._MShareFoodID.value = Defines.InvalidID;
			_itemList [_selectItemIndex]._data._eatNum.value++;
			GameNetworkCacheData._getOtherShareFoodListCache.Edit(_responseUserShareFoodList);

			PlayData.MenuData.SetRestaurantInfo(restaurantInfo);

			// ウィンドウを表示して進化判定を促す。
			_openWindowType = WindowType.WindowShareResult;
			Window window = _windowManager.ShowWindow((int)_openWindowType);
			WindowRestaurantShareEatResultManager wrser = window.GetComponent<WindowRestaurantShareEatResultManager> ();
			wrser.SetInfo (Backup.BackupData.restaurantInfo.eatManagementCharaID.value);
			
			_itemShareFood [_selectItemIndex].Eat ();

			for (int i = 0; i < _itemShareFood.Count; i++) 
			{
				_itemShareFood [i].UpdateEat ();
			}

			_state = State.Main;
		}

		void AdvancedTutorialStepReaction(int mode, int step)
		{
			// Only logs the tutorial step.
			Debug.Log ("Step=" + step);
		}
	}
}
