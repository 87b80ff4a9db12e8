/*
 * Drives the restaurant screen where the player picks how many of the chosen food to cook, how
 * many high-quality ingredients, cookware and spices to use, and who eats it. Start loads the
 * recipe and owned stock into the helper components and replays any saved selection. Update runs a
 * state machine that waits for the root menu, fades in, and later walks the tutorial's server
 * calls. Pressing cook builds the request in SendCookInfo; its two response callbacks store the
 * result, deduct the used stock, save backup data and move on to the cook scene. Dialog results
 * come back through ReactionCloseWindow, keyed by _windowType.
 */
using Evlalin;
using Game;
using static Game.Counter;
using Game.Prefab;
using Game.Utility;
using MinoType;
using static Network.NetworkCommand;
using PlayData;
using System;
using UnityEngine;
using Table;

namespace RestaurantIngredientSelectScene
{
	public class Root : Game.RootMenuSceneRoot
	{
		/// <summary>
		/// Snapshot of the selected food's recipe; as a struct held in a field, Initialize and
		/// SetRecipe change the field in place. Initialize must run before SetRecipe because it
		/// allocates the three-slot table.
		/// </summary>
		public struct DummyRecipe
		{
			/// <summary>
			/// One ingredient requirement of the recipe: which ingredient and how many a single
			/// dish needs.
			/// </summary>
			public struct DummyNeedIngredient
			{
				public uint ingredientID;

				public int needNum;

				public void Initialize()
				{
					ingredientID = 0u;
					needNum = 0;
				}
			}

			public uint foodID;

			public int ingredientNum;

			public DummyNeedIngredient[] ingredientTbl;

			public void Initialize()
			{
				foodID = 0u;
				ingredientNum = 0;
				// The table always has three slots, matching the three IngredientElement rows;
				// unused slots keep ingredientID 0 and needNum 0.
				ingredientTbl = new DummyNeedIngredient[3];
				DummyNeedIngredient[] array = ingredientTbl;
				for (int i = 0; i < array.Length; i++)
				{
					array[i].Initialize();
				}
			}

			/// <summary>
			/// Copies the table's recipe rows into ingredientTbl in order; ingredientNum is the
			/// live row count and bounds every later loop over the recipe, while slots past it stay
			/// as Initialize left them.
			/// </summary>
			public void SetRecipe(uint foodID)
			{
				this.foodID = foodID;
				ingredientNum = Table.FoodTable.GetRecipeNum(foodID);
				for (int i = 0; i < ingredientNum; i++)
				{
					Table.FoodTable.RecipeInfo recipeInfo = Table.FoodTable.GetRecipeInfo(foodID, i);
					ingredientTbl[i].ingredientID = recipeInfo._ingredientID.value;
					ingredientTbl[i].needNum = recipeInfo._num.value;
				}
			}
		}

		/// <summary>
		/// Owned stock of one ingredient, split into normal and high-quality counts, as found by
		/// SearchGetMyIngredientInfo.
		/// </summary>
		public struct HaveIngredient
		{
			public uint ingredientID;

			public int normalNum;

			public int highQualityNum;

			public void Initialize()
			{
				ingredientID = 0u;
				normalNum = 0;
				highQualityNum = 0;
			}
		}

		/// <summary>
		/// Declaration order matters: Update advances with _state++, so LoadTutorial leads to
		/// ReceiveData, ReceiveData to Polling, and SceneChange to End.
		/// </summary>
		private enum State
		{
			Boot,
			LoadTutorial,
			ReceiveData,
			Polling,
			SendData,
			SceneChange,
			End,
			Send_TutorialInfo,
			Send_SetBaseTime,
			OpenShopWindow,
			CloseShopWindow,
			Max
		}

		/// <summary>
		/// Records which dialog is open so ReactionCloseWindow knows how to treat the closing
		/// button.
		/// </summary>
		private enum WindowType
		{
			None = -1,
			CharaInfo,
			CheckUseSpice,
			CheckUseIngredientHQ,
			CookWare,
			Shop,
			Max
		}

		[SerializeField]
		private UICamera _uiCamera;

		[Header("●Object Property")]
		[SerializeField]
		[Tooltip("調理数カウント制御コンポーネント")]
		private CookingCountHelper _componentCookingCountHelper;

		[SerializeField]
		[Tooltip("総獲得栄養素制御コンポーネント")]
		private AcpuisitionNutrientHelper _componentAcpuisitionNutrientHelper;

		[SerializeField]
		[Tooltip("料理を食べるキャラを選択するコンポーネント")]
		private CharaSelectHelper _componentCharaSelectHelper;

		[SerializeField]
		[Tooltip("調理器具選択コンポーネント")]
		private CookingWareSelectHelper _componentCookingWareSelectHelper;

		[SerializeField]
		[Tooltip("食材項目コンポーネント")]
		private IngredientElement[] _componentIngredientElement;

		[SerializeField]
		[Tooltip("食材数選択コンポーネント")]
		private IngredientSelectHelper _componentIngredientSelectHelper;

		[SerializeField]
		[Tooltip("獲得栄養素の警告コンポーネント")]
		private MaxTextHelper _componentMaxTextHelper;

		[SerializeField]
		[Tooltip("スパイス数選択コンポーネント")]
		private SpiceSelectHelper _componentSpiceSelectHelper;

		[SerializeField]
		[Tooltip("ウィンドウマネージャ")]
		private Evlalin.WindowManager _componentWindowManager;

		[SerializeField]
		[Tooltip("調理ボタン")]
		private UIButton _componentButtonCooking;

		[SerializeField]
		public Evlalin.ProgramText _componentProgramText;

		[SerializeField]
		public Evlalin.ProgramText _componentErrorText;

		[SerializeField]
		[Tooltip("チュートリアルコンポーネント")]
		private Tutorial _componentTutorial;

		/// <summary>
		/// Awake overwrites this value from the saved tutorial progress, so whatever is set here
		/// does not survive into play.
		/// </summary>
		[Tooltip("チュートリアルを確認したい場合はチェックを入れてください。UnityEditor上以外では強制的にOFFになります。")]
		[Header("●Test Property")]
		[SerializeField]
		private bool _isTutorial;

		[NonSerialized]
		private BoxCollider _componentButtonCollider;

		[NonSerialized]
		private UISprite _componentButtonSprite;

		/// <summary>
		/// Owned ingredient counts from backup data, fetched in Start; read again after cooking to
		/// compute the reduced stock.
		/// </summary>
		[NonSerialized]
		private Backup.BackupData.MyIngredientInfo _ingredientInfo;

		[NonSerialized]
		private DummyRecipe _dummyRecipe = default(DummyRecipe);

		/// <summary>
		/// Three slots parallel to the recipe table, filled by SearchGetMyIngredientInfo.
		/// </summary>
		[NonSerialized]
		private HaveIngredient[] _haveIngredientInfoTbl;

		[NonSerialized]
		private GameObject _objUiRootMenu;

		[NonSerialized]
		private RootMenuAddtiveScene.Root _componentRootMenu;

		[NonSerialized]
		private State _state;

		[NonSerialized]
		private WindowType _windowType = WindowType.None;

		/// <summary>
		/// Reused request object; SendCookInfo overwrites every field it sends each time.
		/// </summary>
		[NonSerialized]
		private RequestUserRestaurantFoodEat _sendData = new RequestUserRestaurantFoodEat();

		/// <summary>
		/// Set by the server response callback and read later by
		/// ResponseCookingNormalFoodCallbackEnd.
		/// </summary>
		[NonSerialized]
		private Game.GameNetworkCommand.ResponseUserRestaurantFoodEat _resvData;

		/// <summary>
		/// Stays false on a failed send, so the Send_TutorialInfo state keeps waiting.
		/// </summary>
		[NonSerialized]
		private bool _isComplateSendTutorial;

		[NonSerialized]
		private bool _isComplateSendBaseTime;

		public void ResponseIsSuccessSendTutorialCallback(bool success)
		{
			_isComplateSendTutorial = success;
		}

		public void ResponseIsSuccessSendBaseTimeCallback(bool success)
		{
			_isComplateSendBaseTime = success;
		}

		/// <summary>
		/// First half of the cook response pair: only stores the result, and the End callback then
		/// applies it.
		/// </summary>
		public void ResponseCookingNormalFoodCallback(Game.GameNetworkCommand.ResponseUserRestaurantFoodEat eatResult)
		{
			_resvData = eatResult;
		}

		/// <summary>
		/// Runs after the cook request finishes: fills the restaurant info for the eat scene,
		/// deducts the used stock, saves backup data, then either sends tutorial data or changes
		/// scene.
		/// </summary>
		public void ResponseCookingNormalFoodCallbackEnd()
		{
			MenuData.RestaurantInfo restaurantInfo = MenuData.GetRestaurantInfo();
			restaurantInfo.SetInfoForEatScene(Backup.BackupData.restaurantInfo.eatManagementCharaID.value, _resvData);
			restaurantInfo.cookingFoodNum.value = _componentCookingCountHelper.CookingNum;
			restaurantInfo.useCookingWareNum.value = _componentCookingWareSelectHelper.SelectUseWareNum;
			restaurantInfo.useSpicesNum.value = _componentSpiceSelectHelper.SelectSpiceNum;
			for (int i = 0; i < _dummyRecipe.ingredientTbl.Length; i++)
			{
				uint ingredientID = _dummyRecipe.ingredientTbl[i].ingredientID;
				restaurantInfo.hqIngredients[i].ingredientID.value = ingredientID;
				restaurantInfo.hqIngredients[i].num.value = _componentIngredientElement[i].SelectKiraNum;
				// New stock is owned minus selected: owning 5 normal and selecting 2 leaves 3; the
				// high-quality count is reduced the same way.
				int num = _ingredientInfo.GetMyIngredientNumNormal(ingredientID) - _componentIngredientElement[i].SelectNormalNum;
				int num2 = _ingredientInfo.GetMyIngredientNumHQ(ingredientID) - _componentIngredientElement[i].SelectKiraNum;
				Backup.BackupData.GetMyIngredientInfo().SetMyIngredientNumNormal(ingredientID, num);
				Backup.BackupData.GetMyIngredientInfo().SetMyIngredientNumHQ(ingredientID, num2);
			}
			int num3 = MenuData.userPropertyInfo.GetSpices() - _componentSpiceSelectHelper.SelectSpiceNum;
			MenuData.userPropertyInfo.SetSpices(num3);
			// Cookware stock is reduced only when a cookware ID is selected.
			if (restaurantInfo.selectCookingWareID.value != Game.Defines.InvalidID)
			{
				int num4 = Backup.BackupData.myCookwareInfo.GetMyCookwareNum(restaurantInfo.selectCookingWareID.value) - _componentCookingWareSelectHelper.SelectUseWareNum;
				Backup.BackupData.myCookwareInfo.SetMyCookwareNum(restaurantInfo.selectCookingWareID.value, num4);
			}
			restaurantInfo.selectIngredientInfo.Reset();
			restaurantInfo.eatPreSceneType = MenuData.RestaurantInfo.EatPreSceneType.Ingredient;
			restaurantInfo.isEnableNutrientDoubleFromLuckyBonus = Table.LuckyBonusTable.GetLuckyBonusType(MenuData.GetMainInfo().luckyBonus) == MinoType.LuckyBonusType.CookingFoodNutrient;
			MenuData.SetRestaurantInfo(restaurantInfo);
			// Finishing this flow for the first time completes the RestaurantBasic tutorial, so
			// the flag is set before the user info is saved below.
			if (_isTutorial)
			{
				Backup.BackupData.GetUserInfo().SetTutorialEnd(MinoType.TutorialType.RestaurantBasic, true);
			}
			Backup.BackupData.GetMyCharaInfo().Save();
			Backup.BackupData.GetUserInfo().Save();
			Backup.BackupData.restaurantInfo.Save();
			Backup.BackupData.GetMyIngredientInfo().Save();
			Backup.BackupData.myCookwareInfo.Save();
			// In the tutorial the scene change waits for the server: the tutorial flag is sent
			// here, then Update sends StartRestaurant and changes scene once both callbacks report
			// success.
			if (_isTutorial)
			{
				Game.Utility.Plugin.RemoveLocalNotification(MinoType.LocalNotificationType.UnCooked);
				Game.Utility.Plugin.SetLocalNotification(MinoType.LocalNotificationType.UnEatShareFood);
				Game.Utility.Plugin.SetLocalNotification(MinoType.LocalNotificationType.UnEntryRanking);
				Game.Utility.Plugin.SetLocalNotification(MinoType.LocalNotificationType.ChargedRestaurantEarnings, Game.Utility.RestaurantCalculate.GetLocalPushDateTime());
				System.DateTime dateTime = System.DateTime.Now;
				// The harvest notification is scheduled six hours from now.
				Game.Utility.Plugin.SetLocalNotification(MinoType.LocalNotificationType.ChargedRestaurantHarvest, dateTime.AddHours(6.0));
				RequestUserTutorialEndflagUpdate body = new RequestUserTutorialEndflagUpdate
				{
					tutorialEndFlag = Backup.BackupData.GetUserInfo().GetTutorialEndBitFlag()
				};
				Game.GameNetworkRequestSet.UpdateTutorialEndflag(ResponseIsSuccessSendTutorialCallback, body, Game.GameNetworkManager.ConnectingWindowType.Mask, null);
				_state = State.Send_TutorialInfo;
			}
			else
			{
				ChangeSceneRestaurantCookScene();
			}
		}

		public void SendSolcheRequest()
		{
			SolcheRequestData.GetRequestUserRestaurantFoodEatSolcheRequestData();
		}

		/// <summary>
		/// Reserves release of the root menu before loading the cook scene; Update then goes from
		/// SceneChange to End.
		/// </summary>
		public void ChangeSceneRestaurantCookScene()
		{
			Evlalin.SceneManager.GetInstance().SetRootMenuReleaseReserve(true);
			Evlalin.SceneManager.GetInstance().LoadNewScene("RestaurantCookScene", true, true);
			_state = State.SceneChange;
		}

		/// <summary>
		/// Sum of needNum across the recipe for a single dish, not multiplied by the cook count:
		/// needs of 2 and 1 give 3.
		/// </summary>
		public int GetUseTotalNumIngredient()
		{
			int num = 0;
			for (int i = 0; i < _dummyRecipe.ingredientNum; i++)
			{
				num += _dummyRecipe.ingredientTbl[i].needNum;
			}
			return num;
		}

		/// <summary>
		/// Sum of the high-quality amounts currently selected in each recipe row.
		/// </summary>
		public int GetUseTotalNumIngredientHQ()
		{
			int num = 0;
			for (int i = 0; i < _dummyRecipe.ingredientNum; i++)
			{
				num += _componentIngredientElement[i].SelectKiraNum;
			}
			return num;
		}

		public CookCategory[] GetCookCategoryOfFood()
		{
			int cookCategoryNum = Table.FoodTable.GetCookCategoryNum(_dummyRecipe.foodID);
			CookCategory[] array = new CookCategory[cookCategoryNum];
			for (int i = 0; i < cookCategoryNum; i++)
			{
				array[i] = Table.FoodTable.GetCookCategory(_dummyRecipe.foodID, i);
			}
			return array;
		}

		/// <summary>
		/// Shows window index 1 as a WindowCommon with Yes/No buttons; the answer comes back
		/// through ReactionCloseWindow.
		/// </summary>
		private void OpenCommonWindow(string textTitle, string textMain, string buttonYes, string buttonNo)
		{
			WindowCommon windowCommon = _componentWindowManager.ShowWindow(1) as WindowCommon;
			windowCommon.SetWindowParamater(WindowCommon.ButtonSetType.YesNo, textTitle, textMain);
		}

		public void OpenCheckUseSpiceWindow()
		{
			// Opens only when no window is open and this prompt is not already showing.
			if (!_componentWindowManager.IsOpenWindow() && _windowType != WindowType.CheckUseSpice)
			{
				OpenCommonWindow(_componentErrorText.GetText(28u), _componentErrorText.GetText(29u), string.Empty, string.Empty);
				_windowType = WindowType.CheckUseSpice;
			}
		}

		public void OpenCheckUseIngredientHQ()
		{
			OpenCommonWindow(_componentErrorText.GetText(30u), _componentErrorText.GetText(31u), string.Empty, string.Empty);
			_windowType = WindowType.CheckUseIngredientHQ;
		}

		public void OpenSelectCookWareWindow()
		{
			_componentWindowManager.ShowWindow(2);
			_windowType = WindowType.CookWare;
			Evlalin.SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
		}

		private void CloseWindowShopCallbackAdd()
		{
			_componentSpiceSelectHelper.UpdateHaveSpiceNum(MenuData.userPropertyInfo.GetSpices());
			MenuData.ShopInfo shopInfo = MenuData.GetShopInfo();
			if (shopInfo.numBuySpice.value > 0)
			{
				_componentSpiceSelectHelper.PushButtonPlusCallback();
			}
		}

		private void CloseWindowShopCallback()
		{
			_componentSpiceSelectHelper.UpdateHaveSpiceNum(MenuData.userPropertyInfo.GetSpices());
		}

		/// <summary>
		/// Dispatches a dialog close on the _windowType set by the method that opened the dialog.
		/// </summary>
		public void ReactionCloseWindow(WindowCommon.ButtonKind btnIndex)
		{
			switch (_windowType)
			{
			case WindowType.CheckUseSpice:
				// Yes does not open the shop here; Update's OpenShopWindow state waits for this
				// dialog to close first, and setting Shop now makes the shop's own close land in
				// the Shop case.
				if (btnIndex == WindowCommon.ButtonKind.Yes)
				{
					Evlalin.Debug.Log("CheckUseSpice:Yes");
					_state = State.OpenShopWindow;
					_windowType = WindowType.Shop;
				}
				else
				{
					Evlalin.Debug.Log("CheckUseSpice:No");
					_windowType = WindowType.None;
				}
				break;
			case WindowType.CheckUseIngredientHQ:
				if (btnIndex == WindowCommon.ButtonKind.Yes)
				{
					Evlalin.Debug.Log("CheckUseIngredientHQ:Yes");
					SendCookInfo();
				}
				else
				{
					// Declining restores the cook button that PushCookButtonCallback disabled.
					Evlalin.Debug.Log("CheckUseIngredientHQ:No");
					_componentButtonCooking.enabled = true;
					_componentButtonCollider.enabled = true;
					_componentButtonCooking.state = UIButtonColor.State.Normal;
				}
				break;
			case WindowType.CookWare:
				// Refreshes the cookware display after its window closes, then recomputes
				// nutrients, which depend on the cookware.
				_componentCookingWareSelectHelper.SetInfo();
				_componentAcpuisitionNutrientHelper.CalculateNutrient();
				break;
			case WindowType.Shop:
				CloseWindowShopCallbackAdd();
				break;
			}
		}

		public void OpenCharaInfoWindow(Game.Character character)
		{
			Game.Prefab.CharaInfoController charaInfoController = _componentWindowManager.ShowWindow(0) as Game.Prefab.CharaInfoController;
			charaInfoController.SetWindowCharaInfo(character);
			_windowType = WindowType.CharaInfo;
		}

		public void CloseCharaInfoWindow()
		{
			_componentWindowManager.CloseWindow(0);
		}

		/// <summary>
		/// The button and its collider are disabled first so a second press cannot send twice; a
		/// confirmation is asked only if any row has high-quality ingredients selected.
		/// </summary>
		public void PushCookButtonCallback()
		{
			_componentButtonCooking.enabled = false;
			_componentButtonCollider.enabled = false;
			// Reads all three rows regardless of ingredientNum, so _componentIngredientElement
			// needs at least three entries.
			if (_componentIngredientElement[0].SelectKiraNum > 0 || _componentIngredientElement[1].SelectKiraNum > 0 || _componentIngredientElement[2].SelectKiraNum > 0)
			{
				OpenCheckUseIngredientHQ();
			}
			else
			{
				SendCookInfo();
			}
			Evlalin.SoundManager.PlaySE("SE_UICOMMON_ENTER_02");
			if (_isTutorial)
			{
				_componentTutorial.AdvanceStep();
			}
		}

		/// <summary>
		/// Stores the current choices so Start can replay them on return; Start discards them if
		/// the selected food has changed.
		/// </summary>
		public void SaveSelectInfo()
		{
			MenuData.RestaurantInfo restaurantInfo = MenuData.GetRestaurantInfo();
			restaurantInfo.selectIngredientInfo.saveFoodID.value = restaurantInfo.selectFoodID.value;
			restaurantInfo.selectIngredientInfo.saveCookNum.value = _componentCookingCountHelper.CookingNum;
			restaurantInfo.selectIngredientInfo.saveCookwareNum.value = _componentCookingWareSelectHelper.SelectUseWareNum;
			restaurantInfo.selectIngredientInfo.saveSpiceNum.value = _componentSpiceSelectHelper.SelectSpiceNum;
			for (int i = 0; i < 3; i++)
			{
				restaurantInfo.selectIngredientInfo.saveIngredientNumHQ[i].value = _componentIngredientElement[i].SelectKiraNum;
			}
			MenuData.SetRestaurantInfo(restaurantInfo);
		}

		/// <summary>
		/// Sets SceneChange and blocks input before saving and handing the back action to the root
		/// menu.
		/// </summary>
		public void PushBackButtonCallback()
		{
			_state = State.SceneChange;
			SetEnableControl(false);
			SaveSelectInfo();
			_componentRootMenu.ClearDelegateBackButtonAction();
			_componentRootMenu.OnClickButtonBack();
		}

		/// <summary>
		/// Turns every kind of UI camera input on or off together; Boot keeps it off until the
		/// fade-in in ReceiveData.
		/// </summary>
		private void SetEnableControl(bool enable)
		{
			_uiCamera.useKeyboard = enable;
			_uiCamera.useMouse = enable;
			_uiCamera.useTouch = enable;
			_uiCamera.useController = enable;
		}

		/// <summary>
		/// Builds the cook request from the current selections, records one FoodEatData per dish,
		/// then sends; the response reaches the two ResponseCookingNormalFood callbacks.
		/// </summary>
		public void SendCookInfo()
		{
			SetEnableControl(false);
			_sendData.foodID = MenuData.GetRestaurantInfo().selectFoodID.value;
			_sendData.cookingNum = _componentCookingCountHelper.CookingNum;
			_sendData.cookMCharaID = Backup.BackupData.restaurantInfo.cookManagementCharaID.value;
			_sendData.eatMCharaID = Backup.BackupData.restaurantInfo.eatManagementCharaID.value;
			uint value = MenuData.GetRestaurantInfo().selectCookingWareID.value;
			int selectUseWareNum = _componentCookingWareSelectHelper.SelectUseWareNum;
			// Cookware is sent only when an ID is selected and at least one is used; otherwise
			// both fields are cleared.
			if (value != Game.Defines.InvalidID && selectUseWareNum > 0)
			{
				_sendData.useCookwareID = value;
				_sendData.useCookwareNum = selectUseWareNum;
			}
			else
			{
				_sendData.useCookwareID = Game.Defines.InvalidID;
				_sendData.useCookwareNum = 0;
			}
			if (_componentSpiceSelectHelper.SelectSpiceNum > 0)
			{
				_sendData.useTasteSpiceID = MenuData.userPropertyInfo.goodsSpicesID.value;
				_sendData.useTasteSpiceNum = _componentSpiceSelectHelper.SelectSpiceNum;
			}
			else
			{
				_sendData.useTasteSpiceID = Game.Defines.InvalidID;
				_sendData.useTasteSpiceNum = 0;
			}
			_sendData.ingredientDatas = new RequestUserRestaurantFoodEatIngredientData[_dummyRecipe.ingredientNum];
			for (int i = 0; i < _dummyRecipe.ingredientNum; i++)
			{
				uint ingredientID = _dummyRecipe.ingredientTbl[i].ingredientID;
				_sendData.ingredientDatas[i] = new RequestUserRestaurantFoodEatIngredientData();
				_sendData.ingredientDatas[i].ingredientID = ingredientID;
				_sendData.ingredientDatas[i].useSpecialIngredientNum = _componentIngredientElement[i].SelectKiraNum;
			}
			uint foodID = _sendData.foodID;
			int recipeNum = Table.FoodTable.GetRecipeNum(foodID);
			int num = _sendData.useCookwareNum;
			// Working copy of each row's selected high-quality amount, drawn down dish by dish.
			int[] array = new int[recipeNum];
			for (int j = 0; j < recipeNum; j++)
			{
				array[j] = _componentIngredientElement[j].SelectKiraNum;
			}
			// Worked case: needNum 2, 3 HQ selected, 2 dishes. Dish 1: 2-3 is not positive, so
			// only HQ is used and the pool drops to 1. Dish 2: 2-1 is positive, so normal is also
			// used, HQ is used too and the pool clamps to 0.
			for (int k = 0; k < _sendData.cookingNum; k++)
			{
				FoodEatData foodEatData = new FoodEatData();
				foodEatData.foodID = MenuData.GetRestaurantInfo().selectFoodID.value;
				foodEatData.cookManagementCharaID = Backup.BackupData.restaurantInfo.cookManagementCharaID.value;
				foodEatData.eatManagementCharaID = Backup.BackupData.restaurantInfo.eatManagementCharaID.value;
				// num counts down once per dish, so cookware applies to the first useCookwareNum
				// dishes only.
				foodEatData.useCookwareID = ((num <= 0) ? Game.Defines.InvalidID : MenuData.GetRestaurantInfo().selectCookingWareID.value);
				for (int l = 0; l < _dummyRecipe.ingredientTbl.Length; l++)
				{
					if (_dummyRecipe.ingredientTbl[l].ingredientID != Game.Defines.InvalidID)
					{
						int needNum = _dummyRecipe.ingredientTbl[l].needNum;
						int num2 = array[l];
						if (needNum - num2 > 0)
						{
							foodEatData.useIngredientIDs.Add(_dummyRecipe.ingredientTbl[l].ingredientID);
						}
						if (num2 > 0)
						{
							foodEatData.useHQIngredientIDs.Add(_dummyRecipe.ingredientTbl[l].ingredientID);
							array[l] -= needNum;
							if (array[l] < 0)
							{
								array[l] = 0;
							}
						}
					}
				}
				SolcheRequestData.SetCounterData(foodEatData);
				if (num > 0)
				{
					num--;
				}
			}
			_sendData.solcheRequestDatas = SolcheRequestData.GetRequestUserRestaurantFoodEatSolcheRequestData();
			Game.GameNetworkRequestSet.CookingNormalFood(ResponseCookingNormalFoodCallback, _sendData, Game.GameNetworkManager.ConnectingWindowType.Mask, ResponseCookingNormalFoodCallbackEnd);
		}

		/// <summary>
		/// Saves the choices before leaving so they are restored after choosing a character;
		/// SendData has no case in Update, so the state machine idles.
		/// </summary>
		public void ChangeSceneEatCharaForm()
		{
			SetEnableControl(false);
			SaveSelectInfo();
			Evlalin.SceneManager.GetInstance().LoadNewScene("EatCharaFormScene", true, true);
			_state = State.SendData;
			Evlalin.SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
		}

		/// <summary>
		/// Clears the slot and then searches the owned list; if the ingredient is not owned, the
		/// slot stays zeroed, so both counts read 0.
		/// </summary>
		private void SearchGetMyIngredientInfo(int index, DummyRecipe.DummyNeedIngredient needIngredientInfo)
		{
			_haveIngredientInfoTbl[index].Initialize();
			uint[] myIngredientIDList = _ingredientInfo.GetMyIngredientIDList();
			foreach (uint num in myIngredientIDList)
			{
				if (needIngredientInfo.ingredientID == num)
				{
					_haveIngredientInfoTbl[index].ingredientID = num;
					int myIngredientNumHQ = _ingredientInfo.GetMyIngredientNumHQ(num);
					int myIngredientNumNormal = _ingredientInfo.GetMyIngredientNumNormal(num);
					_haveIngredientInfoTbl[index].highQualityNum = myIngredientNumHQ;
					_haveIngredientInfoTbl[index].normalNum = myIngredientNumNormal;
					break;
				}
			}
		}

		/// <summary>
		/// Returns prevCookCount unchanged when the count did not change or when any recipe row
		/// cannot cover the new count; otherwise every row adds a dish and nutrients are
		/// recomputed.
		/// </summary>
		public int AddCookingCount(int prevCookCount)
		{
			if (prevCookCount == _componentCookingCountHelper.CookingNum)
			{
				return prevCookCount;
			}
			for (int i = 0; i < _dummyRecipe.ingredientNum; i++)
			{
				if (!_componentIngredientElement[i].IsCanCook(_componentCookingCountHelper.CookingNum))
				{
					return prevCookCount;
				}
			}
			for (int j = 0; j < _dummyRecipe.ingredientNum; j++)
			{
				_componentIngredientElement[j].AddCookingCount();
			}
			_componentAcpuisitionNutrientHelper.CalculateNutrient();
			return _componentCookingCountHelper.CookingNum;
		}

		/// <summary>
		/// Removes a dish from every recipe row, then recomputes nutrients.
		/// </summary>
		public void ReduceCookingCount()
		{
			for (int i = 0; i < _dummyRecipe.ingredientNum; i++)
			{
				_componentIngredientElement[i].ReduceCookingCount();
			}
			_componentAcpuisitionNutrientHelper.CalculateNutrient();
		}

		protected override void Awake()
		{
			base.Awake();
			_isTutorial = false;
			// The tutorial runs whenever RestaurantBasic is not yet ended.
			_isTutorial = ((!Backup.BackupData.GetUserInfo().IsTutorialEnd(MinoType.TutorialType.RestaurantBasic)) ? true : false);
			if (_isTutorial)
			{
				_componentTutorial.LoadScene(true);
			}
		}

		protected override void Start()
		{
			base.Start();
			MenuData.RestaurantInfo restaurantInfo = MenuData.GetRestaurantInfo();
			// A saved selection belongs to one food; choosing another food discards it.
			if (restaurantInfo.selectIngredientInfo.saveFoodID.value != restaurantInfo.selectFoodID.value)
			{
				restaurantInfo.selectIngredientInfo.Reset();
				MenuData.SetRestaurantInfo(restaurantInfo);
			}
			uint value = MenuData.GetRestaurantInfo().selectFoodID.value;
			_componentWindowManager.Initialize(null);
			_componentMaxTextHelper.Initialize();
			// A saved cookware is dropped when its category matches none of the food's cook
			// categories, along with its saved amount.
			if (restaurantInfo.selectCookingWareID.value != Game.Defines.InvalidID)
			{
				bool flag = false;
				int cookCategoryNum = Table.FoodTable.GetCookCategoryNum(value);
				for (int i = 0; i < cookCategoryNum; i++)
				{
					CookCategory cookwareCategory = Table.CookwareTable.GetCookwareCategory(restaurantInfo.selectCookingWareID.value);
					CookCategory cookCategory = Table.FoodTable.GetCookCategory(value, i);
					if (cookwareCategory == cookCategory)
					{
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					restaurantInfo.selectCookingWareID.value = 0;
					restaurantInfo.selectIngredientInfo.saveCookwareNum.value = 0;
					MenuData.SetRestaurantInfo(restaurantInfo);
					restaurantInfo = MenuData.GetRestaurantInfo();
				}
			}
			_componentCookingWareSelectHelper.SetInfo();
			_componentButtonCollider = _componentButtonCooking.GetComponent<BoxCollider>();
			_componentButtonSprite = _componentButtonCooking.GetComponent<UISprite>();
			_ingredientInfo = Backup.BackupData.GetMyIngredientInfo();
			_componentIngredientSelectHelper.SetFood(value);
			_haveIngredientInfoTbl = new HaveIngredient[3];
			_dummyRecipe.Initialize();
			_dummyRecipe.SetRecipe(value);
			// Rows up to ingredientNum show recipe data and owned stock; remaining rows are set
			// empty.
			int num = 0;
			IngredientElement[] componentIngredientElement = _componentIngredientElement;
			foreach (IngredientElement ingredientElement in componentIngredientElement)
			{
				if (num < _dummyRecipe.ingredientNum)
				{
					SearchGetMyIngredientInfo(num, _dummyRecipe.ingredientTbl[num]);
					ingredientElement.gameObject.SetActive(true);
					ingredientElement.SetIngredientInfo(_dummyRecipe.ingredientTbl[num], _haveIngredientInfoTbl[num]);
				}
				else
				{
					ingredientElement.SetEmpty();
				}
				num++;
			}
			_componentCookingCountHelper.Initialize(_dummyRecipe, _haveIngredientInfoTbl);
			_componentSpiceSelectHelper.UpdateHaveSpiceNum(MenuData.userPropertyInfo.GetSpices());
			uint eatManagementCharaID = Backup.BackupData.restaurantInfo.GetEatManagementCharaID();
			_componentCharaSelectHelper.SetEmpty();
			// Without an eating character the cook button is greyed and disabled.
			if (eatManagementCharaID != Game.Defines.InvalidID)
			{
				_componentCharaSelectHelper.SetCharacter(Game.Character.CreateFromManagementChara(eatManagementCharaID, null));
			}
			else
			{
				_componentButtonSprite.color = new Color(0.5f, 0.5f, 0.5f, 1f);
				_componentButtonCooking.enabled = false;
				_componentButtonCollider.enabled = false;
			}
			_componentAcpuisitionNutrientHelper.Initialize(Table.FoodTable.GetGoodNutrientType(value), Table.FoodTable.GetExp(value));
			// Replays the saved cook count: the loop starts at 1, so a saved 3 makes two plus
			// presses, after which AddCookingCount(1) syncs the rows.
			for (int j = 1; j < restaurantInfo.selectIngredientInfo.saveCookNum.value; j++)
			{
				_componentCookingCountHelper.CommonProcessPlus();
			}
			AddCookingCount(1);
			for (int k = 0; k < _dummyRecipe.ingredientNum; k++)
			{
				for (int l = 0; l < restaurantInfo.selectIngredientInfo.saveIngredientNumHQ[k].value; l++)
				{
					_componentIngredientElement[k].CommonProcessPlus();
				}
			}
			// Makes one fewer plus press than the saved cookware amount, so a saved 2 gives one
			// press.
			for (int m = 0; m < restaurantInfo.selectIngredientInfo.saveCookwareNum.value - 1; m++)
			{
				_componentCookingWareSelectHelper.CommonProcessPlus();
			}
			for (int n = 0; n < restaurantInfo.selectIngredientInfo.saveSpiceNum.value; n++)
			{
				_componentSpiceSelectHelper.CommonProcessPlus();
			}
			// Recomputes once after every saved value has been replayed.
			_componentAcpuisitionNutrientHelper.CalculateNutrient();
		}

		protected override void Update()
		{
			base.Update();
			switch (_state)
			{
			// The root menu object is fetched on one frame and its component on a later one; the
			// state advances only once the root menu reports its settings available.
			case State.Boot:
				if (_objUiRootMenu == null)
				{
					_objUiRootMenu = Game.RootMenu.GetInstance().GetRootMenuObject();
				}
				else if (_objUiRootMenu != null)
				{
					_componentRootMenu = _objUiRootMenu.GetComponentInChildren<RootMenuAddtiveScene.Root>();
					SetEnableControl(false);
				}
				if (!(_componentRootMenu != null) || !_componentRootMenu.IsSceneSettingAvailable())
				{
					break;
				}
				// Back and window-close actions are routed to this scene before input is enabled.
				_componentRootMenu.SetDelegateBackButtonAction(PushBackButtonCallback);
				_componentRootMenu.SetDelegateWindowCloseAction(CloseWindowShopCallback);
				if (_isTutorial)
				{
					_componentTutorial.Setup(true);
					_state = State.LoadTutorial;
				}
				else
				{
					_state = State.ReceiveData;
				}
				break;
			// Calls Setup again each frame until the tutorial reports it is set up.
			case State.LoadTutorial:
				if (_componentTutorial.IsSetuped())
				{
					_state++;
				}
				else
				{
					_componentTutorial.Setup(true);
				}
				break;
			// Runs for one frame: starts the fade-in, enables input and, in the tutorial, starts
			// it.
			case State.ReceiveData:
				_state++;
				Evlalin.SceneManager.GetInstance().SetSceneFadeInStart();
				SetEnableControl(true);
				if (_isTutorial)
				{
					_componentTutorial.StartTutorial();
				}
				break;
			case State.Polling:
				break;
			case State.SceneChange:
				_state++;
				break;
			case State.End:
				_state = State.Polling;
				break;
			// Sends StartRestaurant only after the tutorial flag send reported success.
			case State.Send_TutorialInfo:
				if (_isComplateSendTutorial)
				{
					Game.GameNetworkRequestSet.StartRestaurant(ResponseIsSuccessSendBaseTimeCallback, Game.GameNetworkManager.ConnectingWindowType.Mask);
					_state = State.Send_SetBaseTime;
				}
				break;
			case State.Send_SetBaseTime:
				if (_isComplateSendBaseTime)
				{
					ChangeSceneRestaurantCookScene();
				}
				break;
			// Waits for the confirmation dialog to close, then opens window index 3 as a
			// WindowShopManager on its spice tab.
			case State.OpenShopWindow:
				if (_componentWindowManager.IsCloseWindow())
				{
					WindowShopManager windowShopManager = _componentWindowManager.ShowWindow(3) as WindowShopManager;
					windowShopManager.SetTypeFirstOpenTabForBuyGoods(WindowBuyGoods.ReceiveGoodsInfo.TmpGoodsType.Spice);
					_state = State.CloseShopWindow;
				}
				break;
			// Returns to idle once the shop closes; its after-close handling runs in
			// ReactionCloseWindow.
			case State.CloseShopWindow:
				if (_componentWindowManager.IsCloseWindow())
				{
					_state = State.Polling;
				}
				break;
			}
		}
	}
}
