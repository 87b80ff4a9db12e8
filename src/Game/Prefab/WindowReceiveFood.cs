/*
 * Confirms feeding a food present to the restaurant's eating character. Initialize builds the
 * icons under their insert points, and SetParameter fills in the food and character views and sets
 * the step to Normal. Yes sends the eat request. Its response updates and saves the local
 * character data and loads RestaurantEatScene, or on failure closes with LostFood.
 * Change-character loads EatCharaFormScene and Close cancels. The calling WindowPresentBox is told
 * of each outcome through OnClickEatFood or OnClickChangeEatChara.
 */
using Backup;
using Evlalin;
using Game.Utility;
using static Network.NetworkCommand;
using PlayData;
using UnityEngine;
using Debug = Evlalin.Debug;

namespace Game.Prefab
{
	public class WindowReceiveFood : Window
	{
		public void OnClickButtonClose()
		{
			// Close later reports ButtonType.Cancel (0) to the manager.
			this._buttonType = ButtonType.Cancel;
			this._sequence = Sequence.Close;
		}

		public void OnClickButtonYes()
		{
			// Only sets the step; the request goes out on the next Update run in Wait.
			this._sequence = Sequence.StartNetworkReceive;
		}

		public void OnClickButtonChangeEatChara()
		{
			// The present box is notified before the window leaves for the character form scene.
			this._windowPresentBox.OnClickChangeEatChara();

			this._buttonType = ButtonType.ChangeEatChara;
			this._sequence = Sequence.Close;
		}

		public void ResponseReceivePresentFoodEatCallback(GameNetworkCommand.ResponseUserPresentBoxFoodEat present)
		{
			// A null response counts as a failed eat, so the present box is told false and the
			// window closes with LostFood.
			if (present == null)
			{
				this._windowPresentBox.OnClickEatFood(false);
				this._buttonType = ButtonType.LostFood;
			}
			else
			{
				Debug.Assert(present._presentID.value == this._targetUnit.networkData._presentID.value);

				// The same eating character ID sent in the request is used to find the local
				// character.
				uint eatCharaManagementID = BackupData.restaurantInfo.GetEatManagementCharaID();

				Backup.BackupData.MyCharaInfo.MyChara myChara;
				// The character may be missing from local data; that case is handled like a lost
				// food.
				bool isSuccess = BackupData.myCharaInfo.GetMyChara(eatCharaManagementID, out myChara);
				if (isSuccess)
				{
					//NOTE: 遷移シーンに渡す食品情報を設定しておく

					MenuData.RestaurantInfo menuInfo = MenuData.GetRestaurantInfo();
					uint preEatFoodID = present._presentID.value;
					// The total is the table value for the food plus the present's first state
					// value, the same sum SetParameter shows; for example, 20 + 5 gives 25.
					int totalFoodExp = Table.FoodTable.GetExp(preEatFoodID) + this._targetUnit.networkData._stateValues[0].value;

					// Stored in MenuData before the scene change so the eat scene can read the
					// food, experience, character and response.
					menuInfo.SetInfoForEatScene(preEatFoodID, totalFoodExp, eatCharaManagementID, present);
					MenuData.SetRestaurantInfo(menuInfo);

					// Level, nutrient values and the gained auto skill come from the server reply,
					// are written to local data and are then saved.
					BackupData.myCharaInfo.UpdateExperience(
						eatCharaManagementID,
						present._eatCharaData._level.value,
						present._eatCharaData._meat.value,
						present._eatCharaData._fish.value,
						present._eatCharaData._vegetable.value,
						present._eatCharaData._getAutoSkillID.value,
						(uint)present._eatCharaData._getAutoSkillLevel.value,
						(uint)present._eatCharaData._getAutoSkillSlotNumber.value);
					BackupData.myCharaInfo.Save();

					this._windowPresentBox.OnClickEatFood(true);
					this._buttonType = ButtonType.Cooking;
				}
				else
				{
					Debug.Log("ResponseReceivePresentFoodEatCallback:Lost Eat Chara\n");

					this._windowPresentBox.OnClickEatFood(false);
					this._buttonType = ButtonType.LostFood;
				}
			}

			// Every path ends in Close, which acts on _buttonType.
			this._sequence = Sequence.Close;
		}

		protected override void Update()
		{
			base.Update();

			if (this._state != WindowState.Wait)
			{
				return;
			}

			// Runs once, on the first Wait frame, when Initialize got isPlayOpenSE false, and
			// marks the forced open of the present box as ended.
			if (this._isCheckOpenEnd)
			{
				PlayData.MenuData.PresentBoxInfo presentBoxInfo = PlayData.MenuData.GetPresentBoxInfo();
				presentBoxInfo.SetEndForceOpenPresentBoxWindow(true);
				PlayData.MenuData.SetPresentBoxInfo(presentBoxInfo);

				this._isCheckOpenEnd = false;
			}

			switch (this._sequence)
			{
				case Sequence.Normal:
					{
						//NOP
					}
					break;
				
				case Sequence.StartNetworkReceive:
					{
						// The step is set before the request so that a callback run during the
						// call is not overwritten by this assignment.
						this._sequence = Sequence.WaitNetworkReceive;

						Network.NetworkCommand.RequestUserPresentBoxFoodEat request = new Network.NetworkCommand.RequestUserPresentBoxFoodEat();
						// The request names the targeted unit's master present ID.
						request.MPresentID = this._targetUnit.networkData._MPresentID.value;
						request.eatMCharaID = BackupData.restaurantInfo.GetEatManagementCharaID();

						GameNetworkRequestSet.ReceivePresentFoodEat(this.ResponseReceivePresentFoodEatCallback, request, GameNetworkManager.ConnectingWindowType.Mask);
					}
					break;

				case Sequence.WaitNetworkReceive:
					{
						//NOP
					}
					break;

				case Sequence.Close:
					{
						// ChangeEatChara and Cooking leave by loading a scene without calling
						// CloseWindow.
						if (this._buttonType == ButtonType.ChangeEatChara)
						{
							SceneManager.GetInstance().LoadNewScene("EatCharaFormScene", true, false);
						}
						else if (this._buttonType == ButtonType.Cooking)
						{
							// Cooking also reserves the root menu release before loading the eat
							// scene.
							SceneManager.GetInstance().SetRootMenuReleaseReserve(true);
							SceneManager.GetInstance().LoadNewScene("RestaurantEatScene", true, true);
						}
						else
						{
							// The enum order gives the close result, for example Cancel 0 and
							// LostFood 3.
							this._manager.CloseWindow((int)this._buttonType);
						}

						// Going back to Normal stops Close from repeating and turns the back key
						// on again.
						this._sequence = Sequence.Normal;
					}
					break;
			}
		}

		public void Initialize(bool isPlayOpenSE, WindowPresentBox windowPresentBox)
		{
			// The step stays at Max until SetParameter, so Update does nothing and the back key is
			// off.
			this._sequence = Sequence.Max;
			this._windowPresentBox = windowPresentBox;
			// The end check is armed only when the open sound is not played.
			this._isCheckOpenEnd = (isPlayOpenSE) ? false : true;

			this._targetUnit = null;

			GameObject localObj = null;

			// Each icon is cloned from a master prefab, parented under its insert point keeping
			// local values, and given the insert point's layer on every child.
			localObj = (GameObject)GameObject.Instantiate(this._masterCharaAutoSkillIcon);
			localObj.transform.SetParent(this._insertFoodCharaAutoSkill.transform, false);
			Evlalin.Utility.SetLayerChildrenAll(localObj, this._insertFoodCharaAutoSkill.layer);
			this._foodAutoSkillIcon = localObj.GetComponent<IconCharaAutoSkill>();
			// The message names refer to methods on this window that the icon calls to open and
			// close its balloon.
			this._foodAutoSkillIcon.SetMessageParameter(this.gameObject, "OpenBalloonAutoSkill", "CloseBalloonEquipment");
			this._foodAutoSkillIcon.SetOffsetToBalloon(WindowReceiveFood._offsetAutoSkillIcon);

			ReleaseButton releaseButton = null;

			localObj = (GameObject)GameObject.Instantiate(this._masterCharaIcon);
			localObj.transform.SetParent(this._insertEatCharaIcon.transform, false);
			Evlalin.Utility.SetLayerChildrenAll(localObj, this._insertEatCharaIcon.layer);
			this._eatCharaViewHelper._iconChara = localObj.GetComponent<IconChara>();
			// Tapping the character icon calls OpenWindowCharaInfo; no close message is set.
			this._eatCharaViewHelper._iconChara.SetMessageParameter(this.gameObject, "OpenWindowCharaInfo", string.Empty);

			// The release button sends its release message to the icon object itself.
			releaseButton = localObj.AddComponent<ReleaseButton>();
			releaseButton._messageSendObject = localObj;
			releaseButton._methodNameRelease = "ReactionReleaseButtonRelease";

			localObj = (GameObject)GameObject.Instantiate(this._masterRarityStar);
			localObj.transform.SetParent(this._insertEatCharaRarityStar.transform, false);
			Evlalin.Utility.SetLayerChildrenAll(localObj, this._insertEatCharaRarityStar.layer);
			this._eatCharaViewHelper._charaRarityStar = localObj.GetComponent<CharaRarityStar>();

			// One auto-skill icon is created per insert point and registered at index i with
			// InvalidID as its first skill.
			for (int i = 0; i < this._insertEatCharaAutoSkills.Length; i++)
			{
				GameObject target = this._insertEatCharaAutoSkills[i];

				localObj = (GameObject)GameObject.Instantiate(this._masterCharaAutoSkillIcon);
				// Like the other instances, this one is parented keeping its local position.
				localObj.transform.SetParent(target.transform, false);
				Evlalin.Utility.SetLayerChildrenAll(localObj, target.layer);

				IconCharaAutoSkill autoSkill = localObj.GetComponent<IconCharaAutoSkill>();
				this._eatCharaAutoSkills.SetIcon(i, Defines.InvalidID, autoSkill);

				autoSkill.SetOffsetToBalloon(WindowReceiveFood._offsetAutoSkillIcon);
				autoSkill.SetMessageParameter(this.gameObject, "OpenBalloonAutoSkill", "CloseBalloonEquipment");
			}
			
			localObj = (GameObject)GameObject.Instantiate(this._masterNutrientGraph);
			// The local position is zeroed, and SetParent with false keeps it at zero under the
			// new parent.
			localObj.transform.localPosition = Vector3.zero;
			localObj.transform.SetParent(this._insertEatCharaNutrientGraph.transform, false);
			Evlalin.Utility.SetLayerChildrenAll(localObj, this._insertEatCharaNutrientGraph.layer);
			this._eatCharaViewHelper._nutrientGraph = localObj.GetComponent<NutrientGraphController>();

			// The level base, title and fraction parts of the graph are hidden; the three number
			// groups stay, moved and scaled by 1.23.
			localObj.transform.FindChild("Sprite_Lv_Base").gameObject.SetActive(false);
			localObj.transform.FindChild("Sprite_Nutrient_Title_Base").gameObject.SetActive(false);

			localObj.transform.FindChild("Vegeta_Num/Label_Molecule").gameObject.SetActive(false);
			localObj.transform.FindChild("Vegeta_Num/Label_Denominator").gameObject.SetActive(false);
			localObj.transform.FindChild("Vegeta_Num/Sprite_Num_Partition").gameObject.SetActive(false);
			localObj.transform.FindChild("Meat_Num/Label_Molecule").gameObject.SetActive(false);
			localObj.transform.FindChild("Meat_Num/Label_Denominator").gameObject.SetActive(false);
			localObj.transform.FindChild("Meat_Num/Sprite_Num_Partition").gameObject.SetActive(false);
			localObj.transform.FindChild("Fish_Num/Label_Molecule").gameObject.SetActive(false);
			localObj.transform.FindChild("Fish_Num/Label_Denominator").gameObject.SetActive(false);
			localObj.transform.FindChild("Fish_Num/Sprite_Num_Partition").gameObject.SetActive(false);

			localObj.transform.FindChild("Vegeta_Num").localPosition = new Vector3(-146, -72, 0);
			localObj.transform.FindChild("Meat_Num").localPosition = new Vector3(48, 90, 0);
			localObj.transform.FindChild("Fish_Num").localPosition = new Vector3(39, -72, 0);
			localObj.transform.FindChild("Vegeta_Num").localScale = new Vector3(1.23f, 1.23f, 1);
			localObj.transform.FindChild("Meat_Num").localScale = new Vector3(1.23f, 1.23f, 1);
			localObj.transform.FindChild("Fish_Num").localScale = new Vector3(1.23f, 1.23f, 1);

			// Both managers are set up before any character info window or balloon can be opened.
			this.InitializePileUpManager(this._windowManager);
			this._balloonManager.Initialize(null);

			if (isPlayOpenSE)
			{
				SoundManager.PlaySE("SE_UICOMMON_WINDOW_OPEN");
			}
		}

		public void SetParameter(PresentBoxUnit unit)
		{
			this._sequence = Sequence.Normal;
			this._targetUnit = unit;

			// The present ID is used directly as the food ID.
			uint foodID = this._targetUnit.networkData._presentID.value;

			//NOTE: 食品データから、お礼のパラメータセット取得
			uint addCharaAutoSkillID = Table.FoodTable.GetCharaAutoSkill(foodID);
			int foodExp = Table.FoodTable.GetExp(foodID) + this._targetUnit.networkData._stateValues[0].value;

			//NOTE: 基本情報設定
			this._foodName.text = Table.FoodTable.GetName(foodID);
			this._spriteFood.SetSprite(foodID);
			// The sprite name is "Nutrient_" followed by the food's good nutrient type name.
			this._foodParameter.spriteName = string.Format("Nutrient_{0}", Table.FoodTable.GetGoodNutrientType(foodID).ToString());
			this._foodParameterValue.text = foodExp.ToString();

			// InvalidID means the food gives no auto skill, so that row is hidden.
			if (addCharaAutoSkillID == Defines.InvalidID)
			{
				this._foodAutoSkill.SetActive(false);
			}
			else
			{
				this._foodAutoSkill.SetActive(true);
				this._foodAutoSkillIcon.SetParamater(addCharaAutoSkillID, IconCharaAutoSkill.Options.Generate(0));
			}

			this._foodNewMark.SetActive(this._targetUnit.IsNew());

			//NOTE: 料理するキャラアイコン登録
			uint eatCharaManagementID = BackupData.restaurantInfo.GetEatManagementCharaID();
			// The character is built from the management ID with empty equipment.
			this._eatCharacter = Character.CreateFromManagementChara(eatCharaManagementID, CharaEquipments.CreateEmptyEquipmets());
			this._eatCharaViewHelper.Set(this._eatCharacter);
		}

		public void BalloonReactionFunction(int buttonIndex)
		{
			Debug.Log("call BalloonReactionFunction : buttonIndex" + buttonIndex);
		}

		public void BalloonCloseReactionFunction(int buttonIndex)
		{
			Debug.Log("call BalloonCloseReactionFunction : buttonIndex" + buttonIndex);
		}

		public void WindowReactionFunction(int buttonIndex)
		{
			Debug.Log("call WindowReactionFunction : buttonIndex" + buttonIndex);
		}

		public void WindowCloseReactionFunction(int buttonIndex)
		{
			Debug.Log("call WindowCloseReactionFunction : buttonIndex" + buttonIndex);
		}

		//NOTE: 料理するキャラアイコンを押したら、キャラクターステータスを表示
		private void OpenWindowCharaInfo(IconBase.ParameterForBalloon param)
		{
			// Only the eating character icon sends this message, so the IDs must match.
			Debug.Assert(this._eatCharacter.managementCharaID == param._managementID);

			CharaInfoController infoWindow = (CharaInfoController)this._windowManager.ShowWindow((int)WindowType.CharacterInfo);
			infoWindow.SetWindowCharaInfo(this._eatCharacter, false, false, false, false);
		}

		private void OpenBalloonAutoSkill(IconBase.ParameterForBalloon param)
		{
			Window window = this._balloonManager.ShowWindow((int)BalloonType.CharaAutoSkill);
			BalloonCharaAutoSkill autoSkill = window.GetComponent<BalloonCharaAutoSkill>();
			autoSkill.SetPosition(param._worldPosX, param._worldPosY);
			// The skill level is read back from the packed icon options.
			autoSkill.SetParameter(param._tableID, IconCharaAutoSkill.Options.GetLevel(param._options));
		}

		private void CloseBalloonEquipment()
		{
			// Closes the auto-skill balloon opened by OpenBalloonAutoSkill.
			this._balloonManager.CloseWindow((int)BalloonType.CharaAutoSkill);
		}

		protected override bool IsEnableAndroidBackKeyExtention()
		{
			// The back key works only in Normal, so it is ignored during the request and while
			// closing.
			if (this._sequence == Sequence.Normal)
			{
				return true;
			}

			return false;
		}

		protected override void OnAndroidBackKey()
		{
			// Back acts like the close button and reports Cancel.
			this.OnClickButtonClose();
		}

		private enum BalloonType
		{
			CharaAutoSkill,
			Max
		}

		/// <summary>
		/// These values are sent to CloseWindow as ints, in this order.
		/// </summary>
		public enum ButtonType
		{
			Cancel,
			Cooking,
			ChangeEatChara,
			LostFood,
			Max
		}

		private enum Sequence
		{
			Normal,
			StartNetworkReceive,
			WaitNetworkReceive,

			Close,
			Max
		}

		private enum WindowType
		{
			CharacterInfo,
			Max
		}

		[SerializeField]
		private GameObject _masterCharaIcon;
		[SerializeField]
		private GameObject _masterCharaAutoSkillIcon;
		[SerializeField]
		private GameObject _masterRarityStar;
		[SerializeField]
		private GameObject _masterNutrientGraph;

		[SerializeField]
		private WindowManager _windowManager;
		[SerializeField]
		private WindowManager _balloonManager;

		[SerializeField]
		private GameObject _insertFoodCharaAutoSkill;

		[SerializeField]
		private GameObject _insertEatCharaIcon;
		[SerializeField]
		private GameObject _insertEatCharaRarityStar;
		[SerializeField]
		private GameObject[] _insertEatCharaAutoSkills;
		[SerializeField]
		private GameObject _insertEatCharaNutrientGraph;
		[SerializeField]
		private RestaurantFoodSelectScene.EatCharaViewHelper _eatCharaViewHelper;
		[SerializeField]
		private Game.Utility.CharaAutoSkills _eatCharaAutoSkills;

		[SerializeField]
		private Game.Utility.SpriteFood _spriteFood;
		[SerializeField]
		private GameObject _foodNewMark;
		[SerializeField]
		private UILabel _foodName;
		[SerializeField]
		private UISprite _foodParameter;
		[SerializeField]
		private UILabel _foodParameterValue;
		[SerializeField]
		private GameObject _foodAutoSkill;

		/// <summary>
		/// The balloon offset shared by the food icon and every eating character skill icon.
		/// </summary>
		private const float _offsetAutoSkillIcon = 50.0f;
		private IconCharaAutoSkill _foodAutoSkillIcon;
		private Character _eatCharacter;
		private WindowPresentBox _windowPresentBox;

		private PresentBoxUnit _targetUnit;
		/// <summary>
		/// True until the end of the forced open has been recorded on the first Wait frame.
		/// </summary>
		private bool _isCheckOpenEnd;

		private WindowReceiveFood.Sequence _sequence = WindowReceiveFood.Sequence.Max;
		private WindowReceiveFood.ButtonType _buttonType = WindowReceiveFood.ButtonType.Max;
	}
}
