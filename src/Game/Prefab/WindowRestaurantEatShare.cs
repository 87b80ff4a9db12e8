/*
 * Shows one food item offered for sharing in a restaurant and returns the player's Yes or No
 * choice to the window manager. SetInfo fills the food sprite, name, nutrient value, price and
 * nutrient background from FoodTable. A nested balloon manager, set up in Start with this window's
 * scene root, shows skill details when the icon asks for them.
 */
using UnityEngine;
using Evlalin;
using Table;
using Network;
using LitJson;
using Backup;
using MinoType;
using Game.Utility;
using Debug = Evlalin.Debug;

namespace Game.Prefab
{
	/// <summary>
	/// レストラン飯共有PREFAB
	/// </summary>
	public class WindowRestaurantEatShare : Window
	{
		//--------------------------------------------
		// レストラン弁当列挙型

		/// <summary>
		/// レストラン弁当共有ウィンドウボタンID
		/// </summary>
		public enum ReturnPushButton
		{
			/// <summary>
			/// The enum value is passed to CloseWindow as the close result: Yes is 0 and No is 1.
			/// </summary>
			Yes,
			No,

			Max , 
		}

		//--------------------------------------------
		// シリアライズ変数

		[TooltipAttribute ("エサ画像")]
		[SerializeField][HeaderAttribute("●Object Property")] public SpriteFood _componentFood = null;

		[TooltipAttribute ("特技アイコン")]
		[SerializeField] private IconCharaAutoSkill _componentIconAutoSkill = null;

		[TooltipAttribute("テキストUI管理")]
		[SerializeField] private Evlalin.ProgramText _componentProgramText = null;

		[TooltipAttribute ("栄養素背景画像")]
		[SerializeField] public UISprite _spriteNutrientBase = null;

		[TooltipAttribute("栄養素数値")]
		[SerializeField] public UILabel _labelNutrientNum = null;

		[TooltipAttribute("志度数名")]
		[SerializeField] public UILabel _labelFoodName = null;

		[TooltipAttribute("エサ単価表記")]
		[SerializeField] public UILabel _labelPrice = null;

		[TooltipAttribute("LVビューUI")]
		[SerializeField] public UILabel _labelFoodNum = null;

		[TooltipAttribute("最大供給可能数値")]
		[SerializeField] public UILabel _labelFoodNumMax = null;

		[TooltipAttribute("特技情報バルーンビューUI")]
		[SerializeField] public WindowManager _balloonManager = null;

		/// <summary>
		/// キャラアイコン拡大情報を開く処理。
		/// </summary>
		public void OpenBalloonSkillInfo(IconBase.ParameterForBalloon param)
		{
			// Window 0 of the balloon manager is cast to BalloonCharaAutoSkill, placed at the
			// icon's world position, and given the table ID and the level read from the icon
			// options.
			var balloon = _balloonManager.ShowWindow(0) as BalloonCharaAutoSkill;

			// バルーンを指定座標に表示。
			balloon.SetPosition(param._worldPosX, param._worldPosY);

			// バルーンのパラメータを設定。
			balloon.SetParameter(param._tableID , IconCharaAutoSkill.Options.GetLevel(param._options));
		}

		/// <summary>
		/// キャラアイコン拡大情報を閉じる処理。
		/// </summary>
		public void CloseBalloonSkillInfo()
		{
			// バルーンを閉じる。
			_balloonManager.CloseWindow(0);
		}

		/// <summary>
		/// The shared count always starts at 0 here; foodNumMax is formatted using ProgramText
		/// entry 0 as the format string.
		/// </summary>
		public void SetInfo(uint foodID, int nutrientNum, int foodNumMax)
		{
			if(_componentIconAutoSkill != null)
			{
				// キャラ特技テーブルから取得。
				uint charaAutoSkillID = FoodTable.GetCharaAutoSkill(foodID);

				// 無効値参照時は替用キャラ特技で処理。
				if(charaAutoSkillID == Defines.InvalidID)
				{
					// A food without a valid skill ID gets the first skill of CharaAutoSkillTable
					// after a warning.
					Debug.LogWarning("Invalid Chara Skill ID !! -> [" + charaAutoSkillID + "]");
					charaAutoSkillID = CharaAutoSkillTable.GetID(0);
				}

				_componentIconAutoSkill.SetParamater(charaAutoSkillID);
			}

			_componentFood.SetSprite(foodID);
			_labelFoodName.text = FoodTable.GetName(foodID);
			_labelNutrientNum.text = nutrientNum.ToString();
			_labelPrice.text = FoodTable.GetCellPrice(foodID).ToString();

			_labelFoodNum.text = 0.ToString();
			_labelFoodNumMax.text = string.Format(_componentProgramText.GetText(0), foodNumMax);

			// 栄養種別情報
			switch(FoodTable.GetGoodNutrientType(foodID))
			{
			// Nutrient types not listed keep whatever sprite name the background already has.
			case MinoType.GoodNutrientType.Vegeta:
				_spriteNutrientBase.spriteName = "List_Nutrient_Base_Vegeta";
				break;

			case MinoType.GoodNutrientType.Fish:
				_spriteNutrientBase.spriteName = "List_Nutrient_Base_Fish";
				break;

			case MinoType.GoodNutrientType.Meat:
				_spriteNutrientBase.spriteName = "List_Nutrient_Base_Meat";
				break;

			case MinoType.GoodNutrientType.Balance:
				_spriteNutrientBase.spriteName = "List_Nutrient_Base_Balance";
				break;
			}
		}

		public void PushButtonYesCallback()
		{
			Debug.Log("PushButton[Yes]Callback");
			// 共有UIを閉じる。
			_manager.CloseWindow((int)ReturnPushButton.Yes);
		}
		public void PushButtonNoCallback()
		{
			Debug.Log("PushButton[No]Callback");
			// 共有UIを閉じる。
			_manager.CloseWindow((int)ReturnPushButton.No);
		}

		/// <summary>
		/// 初期化処理。
		/// </summary>
		protected override void Start()
		{
			base.Start();

			// The balloon manager must share this window's scene root before Initialize, so this
			// happens in Start after base.Start.
			_balloonManager._sceneRoot = _manager._sceneRoot;
			_balloonManager.Initialize();
		}

		/// <summary>
		/// 更新処理。
		/// </summary>
		protected override void Update()
		{
			base.Update();
		}
	}
}
