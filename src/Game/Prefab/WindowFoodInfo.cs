/*
 * Shows the details of one food picked from a list and lets the player swipe through that list.
 * Awake builds three ingredient icons and one auto-skill icon from prefabs. SetInfo stores the
 * list and index and starts CommonProcessSetInfo, which waits for those icons and then fills the
 * name, sprite, nutrient, auto skill, cook categories, ingredients and cutlery from
 * Table.FoodTable. Update steps through _sequense: once the window is open and the fill has
 * finished, swiping is turned on, but only when there is more than one food. In Polling, swiping
 * loses focus while a balloon is open. Long presses on icons open balloons through
 * _balloonManager, and releasing an icon closes them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Evlalin;
using Debug = Evlalin.Debug;

namespace Game.Prefab
{
	public class WindowFoodInfo : Window
	{
		/// <summary>
		/// 吹き出しの種類(_balloonManager のウィンドウ番号)と、吹き出しを閉じる時の番号
		/// </summary>
		public enum BalloonKind
		{
			IngredientText,
			Skill,
			Release,
		}

		/// <summary>
		/// ウィンドウを閉じたボタン
		/// </summary>
		public enum ButtonKind
		{
			/// <summary>
			/// Passed as an int to _manager.CloseWindow by ResponsePushButtonClose, which both the
			/// close button and the Android back key use.
			/// </summary>
			ButtonClose,
		}

		[SerializeField, Header("●Object Property")]
		private UILabel _labelFoodName = null;
		[SerializeField]
		private UISprite _spriteFood = null;
		[SerializeField]
		private UISprite _spriteNutrientIcon = null;
		[SerializeField]
		private UILabel _labelNutrient = null;
		[SerializeField]
		private UIGrid _gridIconIngredient = null;
		[SerializeField]
		private GameObject _rootIconIngredient = null;
		[SerializeField]
		private UILabel _labelNoneIngredient = null;
		[SerializeField]
		private UIGrid _gridCookCategory = null;
		[SerializeField]
		private UISprite[] _spriteCookCategory = null;
		[SerializeField]
		private UILabel _labelNoneCookCategory = null;
		[SerializeField]
		private GameObject _rootIconAutoSkill = null;
		[SerializeField]
		private UISprite[] _spriteCutlery = null;

		[SerializeField]
		private GameObject _prefabIconAutoSkill = null;
		[SerializeField]
		private GameObject _prefabIconIngredient = null;
		[SerializeField]
		private ProgramText _programTextCommon = null;

		[SerializeField]
		private WindowUtility.SwipeChanger _swipeChanger = new WindowUtility.SwipeChanger();

		[SerializeField]
		private WindowManager _balloonManager = null;

		/// <summary>
		/// Food currently shown; GetAtlasFoodCallback compares against it to drop atlas loads for a
		/// food already swiped away from, and ResponseGetAtlasCutlery reads cutlery for it.
		/// </summary>
		private uint _foodID = Defines.InvalidID;
		/// <summary>
		/// Set true only at the end of CommonProcessSetInfo and cleared when a swipe starts;
		/// Update's WaitOpen step will not enable swiping until it is true.
		/// </summary>
		private bool _setInfoComplate = false;

		private Sequense _sequense = Sequense.Boot;
		/// <summary>
		/// Update moves Boot to WaitOpen to Polling, and WaitClose to End; nothing assigns Max, and
		/// End has no case so Update does nothing there.
		/// </summary>
		private enum Sequense
		{
			Boot = 0,
			WaitOpen,
			Polling,

			WaitClose,
			End,

			Max,
		}

		/// <summary>
		/// Indexed by (int)MinoType.GoodNutrientType, including GoodNutrientType.Release for permit
		/// foods; entries must stay in the same order as _indexProgramTextNutrient so icon and
		/// label match.
		/// </summary>
		private readonly string[] _spriteNameIconNutrientTable = new string[]
		{
			"Nutrient_Meat",
			"Nutrient_Fish",
			"Nutrient_Vegeta",
			"Nutrient_Balance",
			"Release",
		};
		private readonly CommonProgramText.RecipeCategory[] _indexProgramTextNutrient = new CommonProgramText.RecipeCategory[]
		{
			CommonProgramText.RecipeCategory.Txt83000,
			CommonProgramText.RecipeCategory.Txt83001,
			CommonProgramText.RecipeCategory.Txt83002,
			CommonProgramText.RecipeCategory.Txt83003,
			CommonProgramText.RecipeCategory.Txt83004,
		};

		/// <summary>
		/// Indexed by the value of Table.FoodTable.GetCookCategory, so its six entries must follow
		/// that enum's order.
		/// </summary>
		private readonly string[] _spriteNameCookCategoryTable = new string[]
		{
			"Mark_Bake",
			"Mark_Simmer",
			"Mark_Setout",
			"Mark_Fly",
			"Mark_Boil",
			"Mark_Mix",
		};

		protected override void OnAndroidBackKey()
		{
			ResponsePushButtonClose();
		}

		//==============================================================
		// セットアップ
		//==============================================================
		private List<uint> _listFoodID = null;
		/// <summary>
		/// Position of the shown food in _listFoodID; swipes wrap it around both ends.
		/// </summary>
		private int _referIndex = 0;
		private IconIngredient[] _iconIngredient = null;
		private IconCharaAutoSkill _iconAutoSkill = null;
		/// <summary>
		/// Precondition: index must be inside listFoodID (asserted). The list is kept and reused by
		/// the swipe handlers, which read its Count on every swipe.
		/// </summary>
		public void SetInfo(List<uint> listFoodID, int index)
		{
			Debug.Assert(index >= 0 && index < listFoodID.Count, "[WindowTest.SetInfo] Out Of Range");

			_listFoodID = listFoodID;
			_referIndex = index;
			StartCoroutine(CommonProcessSetInfo(listFoodID[index]));
		}

		/// <summary>
		/// Loops one frame at a time until Awake has created the icons, since everything below
		/// writes into them.
		/// </summary>
		private IEnumerator CommonProcessSetInfo(uint foodID)
		{
			// 初期化待ち
			while (_iconIngredient == null || _iconAutoSkill == null) { yield return null; }

			_foodID = foodID;

			// GetTexture may return the atlas at once or deliver it later through the callback;
			// when it returns one, the callback is invoked here so the sprite is set in both
			// cases.
			_atlasFood = TextureLoader<FoodTextureLoader>.GetTexture(foodID, GetAtlasFoodCallback);
			if (_atlasFood != null) { GetAtlasFoodCallback(_atlasFood, foodID); }
			_labelFoodName.text = Table.FoodTable.GetName(foodID);

			// Permit foods show the Release label and icon in place of their own nutrient type.
			if (Table.FoodTable.IsPermitFood(foodID))
			{
				_labelNutrient.text = _programTextCommon.GetText((uint)_indexProgramTextNutrient[(int)MinoType.GoodNutrientType.Release]);
				_spriteNutrientIcon.spriteName = _spriteNameIconNutrientTable[(int)MinoType.GoodNutrientType.Release];
			}
			else
			{
				var nutrientType = Table.FoodTable.GetGoodNutrientType(foodID);
				_labelNutrient.text = _programTextCommon.GetText((uint)_indexProgramTextNutrient[(int)nutrientType]);
				_spriteNutrientIcon.spriteName = _spriteNameIconNutrientTable[(int)nutrientType];
			}

			// 自動スキル
			var autoSkillID = Table.FoodTable.GetCharaAutoSkill(foodID);
			// No auto skill hides its icon instead of showing an empty one.
			if (autoSkillID == Defines.InvalidID)
			{
				_iconAutoSkill.gameObject.SetActive(false);
			}
			else
			{
				_iconAutoSkill.gameObject.SetActive(true);
				_iconAutoSkill.SetParamater(autoSkillID, IconCharaAutoSkill.Options.Generate(0));
			}

			// 調理カテゴリ
			var categoryNum = Table.FoodTable.GetCookCategoryNum(foodID);
			// Three fixed slots, so _spriteCookCategory needs at least three elements. With
			// categoryNum 2, slots 0 and 1 are shown, slot 2 is hidden and the none label is
			// hidden; with 0, all are hidden and the none label is shown.
			for (int i = 0; i < 3; ++i)
			{
				if (i < categoryNum)
				{
					_spriteCookCategory[i].gameObject.SetActive(true);
					_spriteCookCategory[i].spriteName = _spriteNameCookCategoryTable[(int)Table.FoodTable.GetCookCategory(foodID, i)];
				}
				else
				{
					_spriteCookCategory[i].gameObject.SetActive(false);
				}
			}
			// Re-lays out the grid after slot visibility changed above.
			_gridCookCategory.Reposition();
			_labelNoneCookCategory.gameObject.SetActive(categoryNum <= 0 ? true : false);

			var recipeNum = Table.FoodTable.GetRecipeNum(foodID);
			// Same three-slot pattern for ingredients: each shown icon gets the ingredient ID and
			// the quantity from info._num.
			for (int i = 0; i < 3; ++i)
			{
				if (i < recipeNum)
				{
					var info = Table.FoodTable.GetRecipeInfo(foodID, i);

					bool isRecord = true;
					int num = info._num.value;

					_iconIngredient[i].gameObject.SetActive(true);
					var option = IconIngredient.Options.Generate(num, false, isRecord, false, false, null);
					_iconIngredient[i].SetParamater(info._ingredientID.value, option);
				}
				else
				{
					_iconIngredient[i].gameObject.SetActive(false);
				}
			}
			_gridIconIngredient.Reposition();
			_labelNoneIngredient.gameObject.SetActive(recipeNum <= 0 ? true : false);

			// The cutlery atlas is requested with ID 0; ResponseGetAtlasCutlery ignores the ID it
			// receives and reads cutlery for _foodID.
			_atlasCutlery = TextureLoader<CutleryTextureLoader>.GetTexture(0, ResponseGetAtlasCutlery);
			if (_atlasCutlery != null) { ResponseGetAtlasCutlery(_atlasCutlery, 0); }

			_setInfoComplate = true;

			yield return true;
		}

		private void SetActiveFood(bool enable)
		{
			_spriteFood.gameObject.SetActive(enable);
		}

		private UIAtlas _atlasFood;
		public void GetAtlasFoodCallback(UIAtlas atlas, uint tableID)
		{
			Debug.Assert(atlas != null);
			// Drops callbacks for a food that is no longer shown, so a slow load cannot overwrite
			// the current sprite.
			if (tableID != _foodID) { return; }

			_atlasFood = atlas;
			_spriteFood.atlas = atlas;
			_spriteFood.spriteName = Table.ConvertID.ToString(tableID);
		}

		private UIAtlas _atlasCutlery;
		private void SetActiveCutlery(bool enable)
		{
			foreach (var sprite in _spriteCutlery)
			{
				sprite.transform.parent.gameObject.SetActive(enable);
			}
		}

		/// <summary>
		/// For each of three slots, looks up the food's cutlery ID: 0 hides that slot, and any
		/// other value shows it with that sprite. SystemSeal1 hides every slot, shows only the Fork
		/// slot with the seal sprite, and returns so later slots are not processed.
		/// </summary>
		private void ResponseGetAtlasCutlery(UIAtlas atlas, uint tableID)
		{
			for (var i = 0; i < 3; ++i)
			{
				uint cutleryID = Table.FoodTable.GetCutleryID(_foodID, i);

				switch (cutleryID)
				{
				case 0:
					_spriteCutlery[i].transform.parent.gameObject.SetActive(false);
					break;

				// 封じる
				case (uint)CutleryTextureLoader.SpecialType.SystemSeal1:
					{
						foreach (var wk_sprite in _spriteCutlery)
						{
							wk_sprite.transform.parent.gameObject.SetActive(false);
						}

						var wk_index = (int)Defines.FoodCookConstant.EquipType.Fork;
						_spriteCutlery[wk_index].transform.parent.gameObject.SetActive(true);
						_spriteCutlery[wk_index].atlas = atlas;
						_spriteCutlery[wk_index].spriteName = Table.ConvertID.ToString(cutleryID);
					}

					return;

				default:
					_spriteCutlery[i].transform.parent.gameObject.SetActive(true);
					_spriteCutlery[i].atlas = atlas;
					_spriteCutlery[i].spriteName = Table.ConvertID.ToString(cutleryID);
					break;
				}
			}
		}

		//==============================================================
		// イベントリスナー
		//==============================================================
		public void ResponsePushButtonClose()
		{
			// The state is set before closing so Update's WaitClose step can move to End once the
			// manager reports the window closed.
			_sequense = Sequense.WaitClose;
			_manager.CloseWindow((int)ButtonKind.ButtonClose);
		}

		public void ResponseSwipeFoward()
		{
			_setInfoComplate = false;

			Debug.Log("[WindowTest.ResponseSwipeFoward]");
			// Wraps forward: with three foods, index 2 goes to 0.
			_referIndex++;
			if (_referIndex >= _listFoodID.Count){ _referIndex = 0; }
			StartCoroutine(CommonProcessSetInfo(_listFoodID[_referIndex]));
			Evlalin.SoundManager.PlaySE("SE_UICOMMON_SLIDE_01");
		}

		public void ResponseSwipeReverse()
		{
			_setInfoComplate = false;

			Debug.Log("[WindowTest.ResponseSwipeReverse]");
			_referIndex--;
			// Wraps backward: with three foods, index 0 goes to 2.
			if (_referIndex < 0) { _referIndex = _listFoodID.Count - 1; }
			StartCoroutine(CommonProcessSetInfo(_listFoodID[_referIndex]));
			Evlalin.SoundManager.PlaySE("SE_UICOMMON_SLIDE_01");
		}

		public void ResponseLongPressIngredient(IconBase.ParameterForBalloon param)
		{
			// The balloon is placed at the pressed icon's world position, taken from param.
			var balloon = _balloonManager.ShowWindow((int)BalloonKind.IngredientText) as BalloonIngredientText;
			balloon.SetParameter(param._tableID);
			balloon.SetPosition(param._worldPosX, param._worldPosY);
		}

		public void ResponseLongPressAutoSkill(IconBase.ParameterForBalloon param)
		{
			var balloon = _balloonManager.ShowWindow((int)BalloonKind.Skill) as BalloonCharaAutoSkill;
			balloon.SetParameter(param._tableID);
			balloon.SetPosition(param._worldPosX, param._worldPosY);
		}

		public void ResponseReleaseIcon()
		{
			// A single close number serves every balloon kind, so any open balloon closes on
			// release.
			_balloonManager.CloseWindow((int)BalloonKind.Release);
		}

		//==============================================================
		// 継承
		//==============================================================
		protected override void Awake()
		{
			base.Awake();
			_swipeChanger.Initialize(ResponseSwipeFoward, ResponseSwipeReverse);
			// Swiping stays off until Update sees the window open and the info filled.
			_swipeChanger.SetEnable(false);

			// Food系アイコン作成
			_iconIngredient = new IconIngredient[3];
			for (int i = 0; i < 3; i++)
			{
				var go_iconIngredient = Instantiate(_prefabIconIngredient);
				go_iconIngredient.transform.SetParent(_rootIconIngredient.transform);
				_iconIngredient[i] = go_iconIngredient.GetComponent<IconIngredient>();
				// These method names must match ResponseLongPressIngredient and
				// ResponseReleaseIcon, since the icon reaches this GameObject by name.
				_iconIngredient[i].SetMessageParameter(gameObject, "ResponseLongPressIngredient", "ResponseReleaseIcon");
			}
			var go_iconAutoSkill = Instantiate(_prefabIconAutoSkill);
			// Passes false so the icon keeps its local transform under the root, unlike the
			// ingredient icons above.
			go_iconAutoSkill.transform.SetParent(_rootIconAutoSkill.transform, false);
			_iconAutoSkill = go_iconAutoSkill.GetComponent<IconCharaAutoSkill>();
			_iconAutoSkill.SetMessageParameter(gameObject, "ResponseLongPressAutoSkill", "ResponseReleaseIcon");
			_iconAutoSkill.SetOffsetToBalloon(46.0f);
		}

		protected override void Start()
		{
			base.Start();
			_balloonManager.Initialize();
		}

		protected override void Update()
		{
			base.Update();

			switch (_sequense)
			{
			case Sequense.Boot:
				{
					_sequense = Sequense.WaitOpen;
				}
				break;

			case Sequense.WaitOpen:
				{
					// Needs both the opening to finish and the info to be filled before input is
					// allowed.
					if (_manager.IsOpenWindow() && _setInfoComplate)
					{
						if (_listFoodID.Count > 1)
						{
							_swipeChanger.SetEnable(true);
						}

						_sequense = Sequense.Polling;
						_swipeChanger.SetFocus(true);
					}
				}
				break;

			case Sequense.Polling:
				{
					// Any balloon not fully closed removes swipe focus, so the shown food cannot
					// change while a balloon is up.
					var deny = !_balloonManager.IsCloseWindow();
					_swipeChanger.SetFocus(!deny);
					_swipeChanger.Update();
				}
				break;

			case Sequense.WaitClose:
				{
					if (_manager.IsCloseWindow())
					{
						_sequense = Sequense.End;
					}
				}
				break;
			}
		}
	}
}
