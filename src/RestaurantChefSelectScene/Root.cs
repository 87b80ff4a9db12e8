/*
 * Drives the restaurant's chef select screen: it shows the selected food and the current cook
 * management character, and opens a character info window on request. Update steps through a state
 * machine that waits for the root menu, registers its back button, optionally prepares the
 * tutorial, and then fades in and enables input. Scene changes disable input first. The
 * SceneChange and End states then restore the root menu camera and save the chosen character's ID.
 */
using UnityEngine;
using System;
using Evlalin;
using Table;
using MinoType;
using Game;
using Game.Prefab;
using RootMenuAddtiveScene;

namespace RestaurantChefSelectScene
{
	//-------------------------------------------------------------
	//
	//SceneRoot
	//
	//-------------------------------------------------------------
	public class Root : Game.RootMenuSceneRoot
	{
        //------------------------------------------
        //
        //public
        //
        //------------------------------------------

        //------------------------------------------

        //private

        //定数(enum)
        enum State
		{
			/// <summary>
			/// Update mostly advances by incrementing, so this order matters: LoadTutorial leads to
			/// ReceiveData, ReceiveData to Polling, SceneChange to End, and End to Max.
			/// </summary>
			Boot = 0,
            LoadTutorial,
			ReceiveData,
			Polling,
			SceneChange,
			End,
			Max
		};
		//変数(SerializeField)
		[SerializeField]
		private UICamera			_uiCamera;
		[SerializeField]
		private SelectCharaHelper 	_componentSelectCharaHelper;
		[SerializeField]
		private ListFoodHelper 		_componentListFoodHelper;
		[SerializeField]
		private WindowManager 		_componentWindowManager;

		//  SceneAdditiveの取得用。2014.11.25
		[SerializeField] public	Evlalin.ProgramText		_componentProgramText;
		[SerializeField] public Evlalin.ProgramText		_componentProgramTextGoodNutrient; // 料理結果の得意栄養素詳細説明
		[SerializeField] public	Tutorial		_componentTutorial; // チュートリアル

        /// <summary>
        /// Awake overwrites this inspector value from save data.
        /// </summary>
        [Tooltip("チュートリアルを確認したい場合はチェックを入れてください。UnityEditor上以外では強制的にOFFになります。")]
        [Header("●Test Property")]
        [SerializeField]
        private bool _isTutorial;
		//変数(NonSerialized)
		[System.NonSerialized]
		private State 			_state;
		[System.NonSerialized]
		private GameObject 		_objUiRootMenu;
		[System.NonSerialized]
		private RootMenuAddtiveScene.Root 			_componentRootMenu;

		//------------------------------------------
		//
		//関数
		//
		//------------------------------------------

		public void OpenCharaInfoWindow(Character character)
		{
			// Window index 0 is the character info window, and the result is cast with as.
			Game.Prefab.CharaInfoController info = _componentWindowManager.ShowWindow(0) as Game.Prefab.CharaInfoController;
		
			info.SetWindowCharaInfo(character, false, false, false, false);
		}

		public void CloseCharaInfoWindow()
		{
			_componentWindowManager.CloseWindow(0);
		}

		//RootMenuのバックボタンメソッド。処理をシーン遷移に置換。
		public void PushBackButtonCallback()
		{
			//シーン遷移の準備
			_state = State.SceneChange;
			// Input is disabled and the state set to SceneChange before the back action is handed
			// to the root menu.
			SetEnableControl(false);

			// The registered delegate is cleared before OnClickButtonBack is called.
			_componentRootMenu.ClearDelegateBackButtonAction();
			_componentRootMenu.OnClickButtonBack();                   
		}

		#region 挙動不審原因調査
		/// <summary>
		/// Switches every input source of this scene's camera together with the root menu's camera
		/// flag.
		/// </summary>
		private void SetEnableControl(bool enable)
		{
			_uiCamera.useKeyboard = enable;
			_uiCamera.useMouse = enable;
			_uiCamera.useTouch = enable;
			_uiCamera.useController = enable;

			_componentRootMenu.SetUICameraEnableFlag(enable);
		}
		#endregion

		public void ChangeSceneRestaurantIngredientSelect()
		{
			SetEnableControl(false);

			// The state is changed after the load request. The tutorial step advances only on this
			// transition, not on the chef form one.
			SceneManager.GetInstance().LoadNewScene("RestaurantIngredientSelectScene", true, true);
			_state = State.SceneChange;

            if (_isTutorial == true)
            {
                _componentTutorial.AdvanceStep();
            }

        }
		public void ChangeSceneRestaurantChefForm()
		{
			SetEnableControl(false);

			SceneManager.GetInstance().LoadNewScene("RestaurantChefFormScene", true, true);
			_state = State.SceneChange;
		}

        protected override void Awake()
		{
			base.Awake();

            _isTutorial = false;

            // Tutorial mode is on while the RestaurantBasic tutorial is not yet finished.
            _isTutorial = Backup.BackupData.GetUserInfo().IsTutorialEnd(MinoType.TutorialType.RestaurantBasic) ? false : true;
            if (_isTutorial)
            {
                _componentTutorial.LoadScene(true, 0);
            }
        }

		//------------------------------------------
		//
		//overrode
		//
		//------------------------------------------
		protected override void Start()
		{
			base.Start();
			
			_componentWindowManager.Initialize(null);

			// Empties the character slot before the helper is initialised and possibly filled.
			_componentSelectCharaHelper.SetEmpty();

			{
				//食べる料理選択ボタンメソッドによって生成された料理UIを表示
				{
					ListFoodHelper food = _componentListFoodHelper;

					PlayData.MenuData.RestaurantInfo restaurantInfo = PlayData.MenuData.GetRestaurantInfo();
					// The food comes from the restaurant info that was selected earlier in play
					// data.
					food.SetFood(restaurantInfo.selectFoodID.value);
				}

				_componentSelectCharaHelper.Initialize();

				uint cookManagementCharaID = Backup.BackupData.restaurantInfo.GetCookManagementCharaID();
				//クッキング管理キャラが存在する場合
				if (cookManagementCharaID != Defines.InvalidID)
				{
					// Set only when a cook management character exists; otherwise the slot stays
					// empty.
					_componentSelectCharaHelper.SetCharacter(Character.CreateFromManagementChara(cookManagementCharaID));
				}
			}
		}



		//更新
		override protected void Update()
		{
			base.Update();
			switch (_state)
			{
			case State.Boot:
				// The first Boot frame only fetches the root menu object; because of the else-if,
				// the component lookup happens on a later frame. That lookup, and disabling
				// control, repeat every frame until the settings are available.
				if (_objUiRootMenu == null)
				{
					//ルートメニューの参照を取ろうにもUpdate()始点でここを通ることもある。
					//そのため、ルートメニューが生成されるまで更新してみることにする。
					
					//貴重なUpdate()始点を待たなくていい。せっかくなので情報を取り出しちゃおうぜ。
					_objUiRootMenu = RootMenu.GetInstance().GetRootMenuObject();
				}
				else if (_objUiRootMenu != null)
				{
					//ルートメニューの参照を取得。
					//ただし参照を取ってくるだけで動きとかは勝手に登録できないので、なんらかの動作を起こさないとフィードバックが得られない。
					_componentRootMenu = _objUiRootMenu.GetComponentInChildren<RootMenuAddtiveScene.Root>();

					//ルートメニューのセッティングが終わるまでは操作を無効にする
					SetEnableControl(false);
				}

				if (_componentRootMenu != null)
				{
					// Once the root menu is ready, the back callback is registered and the state
					// goes to LoadTutorial in tutorial mode, or to ReceiveData otherwise.
					if (_componentRootMenu.IsSceneSettingAvailable() == true)
					{
                        //ルートメニューのバックボタン登録。シーン遷移実行
                        _componentRootMenu.SetDelegateBackButtonAction(new RootMenuAddtiveScene.Root.BackButtonAction(PushBackButtonCallback));
                        if (_isTutorial)
                        {
						    _state = State.LoadTutorial;
                            _componentTutorial.Setup(true);
                        }
                        else
                        {
                            _state = State.ReceiveData;
                        }
                        
					}
				}

				break;

            case State.LoadTutorial:
                // Setup is retried every frame until the tutorial reports it is set up, and then
                // the state moves on to ReceiveData.
                if (_componentTutorial.IsSetuped())
                {
                    _state++;
                }
                else
                {
                    _componentTutorial.Setup(true);
                }
                break;

			case State.ReceiveData:
				// Incrementing to Polling makes this block run once: the fade starts, input is
				// enabled, and the tutorial starts if it is on.
				_state++;

				SceneManager.GetInstance().SetSceneFadeInStart();

				SetEnableControl(true);

                if (_isTutorial)
                {
                    _componentTutorial.StartTutorial();
                }
                break;

			case State.Polling:
				break;

			case State.SceneChange:
				// Waits one frame before the End work runs.
				_state++;
				break;

			case State.End:
				// Restores the root menu camera and saves the character ID, then moves to Max, for
				// which no case runs.
				_componentRootMenu.SetUICameraEnableFlag(true);

				//管理キャラクターID退避
				_componentSelectCharaHelper.SaveCookCharaManageID();
				_state++;
				break;
			}
		}

    }
}
