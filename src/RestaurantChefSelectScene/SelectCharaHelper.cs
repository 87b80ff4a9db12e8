/*
 * Drives the chef panel of the chef-select scene. SetEmpty blanks every label and disables the
 * adopt button, and SetCharacter fills the panel from the character tables and the character's
 * cooking arts, then enables the button. The button callbacks pass scene changes on to Root. The
 * "leave" callback gets a new cook management ID for the selected food, rebuilds and shows that
 * character, saves the ID to backup and refreshes the food list. Start, which also runs from
 * Awake, caches the level colours, the button collider and sprite, and the nutrient text source
 * that SetCharacter reads.
 */
using UnityEngine;
using Evlalin;
using Backup;
using PlayData;
using Table;
using MinoType;

namespace RestaurantChefSelectScene
{
#pragma warning disable 0168		// 変数宣言の警告非表示
#pragma warning disable 0219		// 変数代入の警告非表示
#pragma warning disable 0414		// 変数使用の警告非表示

public class SelectCharaHelper : MonoBehaviour
{
	#region フィールド
	[SerializeField] private Root _rootScript;									// + シーントップ
	[SerializeField] private ListFoodHelper _componentListFoodHelper;			// + 料理リストへの参照
	[SerializeField] private Game.Character _characterSetSelect = null;			// + 現在選択中のキャラクター情報
	[SerializeField] private BaseProperty _propertyBase = new BaseProperty();	// + 基本情報の参照
	[SerializeField] private CharaProperty _propertyChara = new CharaProperty();				// + キャラ情報の参照
	[SerializeField] private CookStatusProperty _propertyCookStatus = new CookStatusProperty();				// + 料理情報の参照
	[SerializeField] private AbilityParameterProperty _propertyAbilityParameter = new AbilityParameterProperty();	// + 能力情報の参照
	/// <summary>
	/// Starts as InvalidID and is set only by PressButtonLeaveCallback; while it stays invalid,
	/// SaveCookCharaManageID writes nothing.
	/// </summary>
	[SerializeField] private uint _newCookCharaManageID = Game.Defines.InvalidID;				// + 新規の料理時に使用する料理キャラの管理ID
	/// <summary>
	/// Indexed by (int)_goodNutrientType in SetCharacter, so entry i must match the enum value i.
	/// </summary>
	private string[] _nameSpriteNutrientIcon={"Nutrient_Meat","Nutrient_Fish","Nutrient_Vegeta","Nutrient_Balance"};	// + 栄養アイコンのスプライト名
	/// <summary>
	/// Assigned in Start from Root's good-nutrient text; GetText(0) to GetText(3) give the Meat,
	/// Fish, Vegeta and Balance labels.
	/// </summary>
	[System.NonSerialized] private Evlalin.ProgramText _componentProgramText;
	#endregion



	#region データ保存
	/**
	 *	@brief 料理を行う料理キャラクター管理IDの保存
	 */
	public void SaveCookCharaManageID()
	{
		// 新しく割り当てた料理キャラ管理IDがあるなら保存
		if(this._newCookCharaManageID != Game.Defines.InvalidID)
		{
			// Runs only after a new ID has been generated, so entering and leaving the scene
			// without pressing "leave" keeps the stored cook ID unchanged.
			Backup.BackupData.restaurantInfo.SetCookManagementCharaID(this._newCookCharaManageID);
			Evlalin.Debug.Log("Save New Cook Character Management ID");
		}
	}
	#endregion


	#region UI機能
	/*
	 * @brief   キャラ情報ウィンドウの表示
	 */
	public void OpenCharaInfoWindow ()
	{
		// Also the target of the icon's click message set in SetCharacter; before any character is
		// chosen the click does nothing.
		if (this._characterSetSelect != null)
		{
			this._rootScript.OpenCharaInfoWindow(this._characterSetSelect);
		}
	}
	
	/*
	 * @brief   キャラ情報ウィンドウの非表示
	 */
	public void CloseCharaInfoWindow ()
	{
		this._rootScript.CloseCharaInfoWindow();
	}
	#endregion

	#region 表示更新用コールバック
	/**
	 * @brief 引数の数字をラベルの文字列に割り当てる
	 * @param label  文字列を設定するラベル
	 * @param num  ラベルに設定する数値
	 */
	private void SetNumForUILabel(UILabel label, int num)
	{
		label.text = num.ToString();
	}

	#endregion





	#region システム
	/**
	 * @brief 表示初期化
	 */
	public void SetEmpty ()
	{
		// Clearing the selection here also makes OpenCharaInfoWindow ignore icon clicks until
		// SetCharacter runs again.
		this._characterSetSelect = null;

		// キャラ錬成アイコン
		this._propertyChara.componentCharaIcon.SetEmptyForCharaIcon();
		this._propertyChara.componentCharaRerityStar.gameObject.SetActive(false);
		this._propertyChara.spriteNutrientIcon.gameObject.SetActive(false);
		
		// 基本
		this._propertyBase.labelLevelNum.text = "-";
		this._propertyBase.labelLevelMaxNum.text = "-";

		// ステータス情報
		this._propertyCookStatus.labelAbilityNum.text = "-";
		this._propertyCookStatus.labelOriginalityNum.text = "-";
		
		// 能力値情報
		this._propertyAbilityParameter.labelBakeNum.text = "-";
		this._propertyAbilityParameter.labelBoilNum.text = "-";
		this._propertyAbilityParameter.labelFlyNum.text = "-";
		this._propertyAbilityParameter.labelMixNum.text = "-";
		this._propertyAbilityParameter.labelSetoutNum.text = "-";
		this._propertyAbilityParameter.labelSimmerNum.text = "-";
		// Shows Root's text 0 as it is; SetCharacter uses the same text as a format string with
		// the cooking count.
		this._propertyAbilityParameter.labelCookingNum.text = this._rootScript._componentProgramText.GetText(0);


		// 「このコックを採用」ボタン
		this._propertyBase.colliderButton.enabled = false;
		// The collider and the UIButton are both turned off so the adopt button ignores taps, and
		// its sprite is greyed to half brightness; SetCharacter turns all three back on and
		// restores white.
		this._propertyBase.buttonOK.enabled = false;
		this._propertyBase.spriteButton.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
	}

	/**
	 * @brief キャラクターの再設定
	 */
	public void SetCharacter (Game.Character character)
	{
	    // The stored character is what OpenCharaInfoWindow passes to Root when the icon is
	    // clicked.
	    this._characterSetSelect = character;

		// キャラ錬成アイコン
		this._propertyChara.componentCharaIcon._spriteFrame.gameObject.SetActive(true);
		this._propertyChara.componentCharaIcon._spriteBG.gameObject.SetActive(true);
		this._propertyChara.componentCharaRerityStar.gameObject.SetActive(true);
		this._propertyChara.spriteNutrientIcon.gameObject.SetActive(true);
		Table.CharaTable.CookParameter charaTable;
		charaTable=Table.CharaTable.GetCookParameter(character.charaID);
		// Both this icon and the good-nutrient icon below take their sprite from the table's
		// _goodNutrientType.
		this._propertyChara.spriteNutrientIcon.spriteName=this._nameSpriteNutrientIcon[(int)charaTable._goodNutrientType];

		// 料理ステータス情報
		switch(Table.CharaTable.GetCookParameter(character.charaID)._goodNutrientType)
		{
		case GoodNutrientType.Meat:
			this._propertyCookStatus.spriteGoodNutrinetIcon.spriteName="Nutrient_Meat";
			this._propertyCookStatus.labelGoodNutrient.text = this._componentProgramText.GetText(0);
			break;
		case GoodNutrientType.Fish:
			this._propertyCookStatus.spriteGoodNutrinetIcon.spriteName="Nutrient_Fish";
			this._propertyCookStatus.labelGoodNutrient.text = this._componentProgramText.GetText(1);
			break;
		case GoodNutrientType.Vegeta:
			this._propertyCookStatus.spriteGoodNutrinetIcon.spriteName="Nutrient_Vegeta";
			this._propertyCookStatus.labelGoodNutrient.text = this._componentProgramText.GetText(2);
			break;
		case GoodNutrientType.Balance:
			this._propertyCookStatus.spriteGoodNutrinetIcon.spriteName="Nutrient_Balance";
			this._propertyCookStatus.labelGoodNutrient.text = this._componentProgramText.GetText(3);
			break;
		}

		// キャラ
		this._propertyChara.componentCharaIcon.SetChara(character.charaID, Game.Prefab.IconChara.Options.Generate(false, null));
		this._propertyChara.componentCharaRerityStar.SetRarity(Table.CharaTable.GetCharaRarity(character.charaID), Game.Prefab.CharaRarityStar.Pivot.Center);

		// 基本
		int level = character.level;
		int maxLevel = Table.CharaTable.GetMaxLevel(character.charaID);
		// A level above the table maximum is shown clamped, e.g. level 12 with maximum 10 shows 10
		// over 10.
		if (level >= maxLevel)
		{
			level = maxLevel;
			
			// レベル最大時は表示色を設定
			this._propertyBase.labelLevel.color = this._propertyBase.labelLevel.color;
			this._propertyBase.labelLevel.effectColor = this._propertyBase.labelLevel.effectColor;
			this._propertyBase.labelLevel.gradientBottom = this._propertyBase.labelLevel.gradientBottom;
			this._propertyBase.labelLevel.gradientTop = this._propertyBase.labelLevel.gradientTop;
		}
		this._propertyBase.labelLevelNum.text = level.ToString();
		this._propertyBase.labelLevelMaxNum.text = maxLevel.ToString();
	
		// ステータス情報
		Backup.BackupData.MyCharaInfo.MyChara.CookingArtsInfo cookingInfo = character.cookingArtsInfo;
       
		// The ability total is the sum of the six arts, e.g. bake 10, boil 20, fly 5, mix 0,
		// setout 15, simmer 10 gives 60; originality is shown apart and not added.
		int ability = ( cookingInfo.bake.value + cookingInfo.boil.value + cookingInfo.fly.value
		+ cookingInfo.mix.value + cookingInfo.setout.value + cookingInfo.simmer.value);
		this.SetNumForUILabel(this._propertyCookStatus.labelAbilityNum, ability);
		this.SetNumForUILabel(this._propertyCookStatus.labelOriginalityNum, cookingInfo.originality.value);

		// 能力値情報
		this.SetNumForUILabel(this._propertyAbilityParameter.labelBakeNum, cookingInfo.bake.value);
		this.SetNumForUILabel(this._propertyAbilityParameter.labelBoilNum, cookingInfo.boil.value);
		this.SetNumForUILabel(this._propertyAbilityParameter.labelFlyNum, cookingInfo.fly.value);
		this.SetNumForUILabel(this._propertyAbilityParameter.labelMixNum, cookingInfo.mix.value);
		this.SetNumForUILabel(this._propertyAbilityParameter.labelSetoutNum, cookingInfo.setout.value);
		this.SetNumForUILabel(this._propertyAbilityParameter.labelSimmerNum, cookingInfo.simmer.value);
		// The cooking count is filled into Root's text 0 as a format argument.
		this._propertyAbilityParameter.labelCookingNum.text = string.Format(this._rootScript._componentProgramText.GetText(0), cookingInfo.cookingCount.value);

		// Every category frame is hidden first, so frames from a previously shown recipe do not
		// remain.
		foreach(UISprite cateSprite in _propertyAbilityParameter.spriteFrameTable)
		{
			cateSprite.gameObject.SetActive(false);
		}
		// Only categories in the current recipe's type table are shown; the category value is the
		// index into spriteFrameTable, and None is skipped.
		foreach(CookCategory cateType in this._componentListFoodHelper._cookRecipe.typeTbl)
		{
			if(cateType!=CookCategory.None)
				this._propertyAbilityParameter.spriteFrameTable[(int)cateType].gameObject.SetActive(true);
		}

		// コールバック
		this._propertyChara.componentCharaIcon.SetMessageParameter(this.gameObject, "OpenCharaInfoWindow", string.Empty);

		// 「このコックを採用」ボタン
		this._propertyBase.colliderButton.enabled = true;
		// Re-enables what SetEmpty disabled and restores the sprite to full white.
		this._propertyBase.buttonOK.enabled = true;
		this._propertyBase.spriteButton.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	}
	#endregion



	#region コールバック
	/**
	 * @brief 「こだわり」ボタンを押した際に呼ばれる
	 */
	public void PressButtonConfigChangeCallback()
	{
		this._rootScript.ChangeSceneRestaurantChefForm();

		// サウンド再生
		SoundManager.PlaySE("SE_UICOMMON_ENTER_01", 0.0f);
	}

	/**
	 * @brief 「ながめる」ボタンを押した際に呼ばれる
	 */
	public void PressButtonLeaveCallback()
	{
		// 新しいキャラ管理IDを生成
		PlayData.MenuData.RestaurantInfo restaurantInfo = PlayData.MenuData.GetRestaurantInfo();
		uint foodID = restaurantInfo.selectFoodID.value;
		// The field is set before SaveCookCharaManageID runs, because that method only saves a
		// valid ID; the character is rebuilt from this ID with no further options.
		this._newCookCharaManageID = Game.Utility.RestaurantCalculate.GetCookCharaManagementID(foodID);


		// 料理キャラを生成しなおし
		this.SetCharacter(Game.Character.CreateFromManagementChara(this._newCookCharaManageID , null));

		// 生成したキャラを保存する
		this.SaveCookCharaManageID();

		
		// 再度表示
		this._componentListFoodHelper.SetFood(foodID);
		
		// サウンド再生
		SoundManager.PlaySE("SE_UICOMMON_ENTER_01", 0.0f);
	}

	/**
	 * @brief 「このコックを採用する」ボタンを押した際に呼ばれる
	 */
	public void PressButtonOKCallback()
	{
		// Goes on with the chef currently shown; the saved cook ID is not touched here.
		this._rootScript.ChangeSceneRestaurantIngredientSelect();
		
		// サウンド再生
		SoundManager.PlaySE("SE_UICOMMON_ENTER_01", 0.0f);
	}
	
	#endregion





	#region Unity組込み処理
	// Use this for initialization
	public void Initialize ()
	{
		// Hides every category frame, as SetCharacter does before it shows the current recipe's
		// categories.
		foreach(UISprite cateSprite in _propertyAbilityParameter.spriteFrameTable)
		{
			cateSprite.gameObject.SetActive(false);
		}
	}

	void Awake ()
	{
		// Start is called here so the cached references exist before any other component calls
		// into this one; Unity then calls Start again, which only repeats the same lookups.
		this.Start();
	}

    void Start ()
	{
		// レベルのテキストの色を取得しておく
		this._propertyBase.colorBaseLevel = this._propertyBase.labelLevel.color;
		this._propertyBase.colorEffectLevel = this._propertyBase.labelLevel.effectColor;
		this._propertyBase.colorGradientBottomLevel = this._propertyBase.labelLevel.gradientBottom;
		this._propertyBase.colorGradientTopLevel = this._propertyBase.labelLevel.gradientTop;
		
		// ボタンのコライダを保持
		this._propertyBase.colliderButton = this._propertyBase.buttonOK.GetComponent<BoxCollider>();
		// The collider and sprite are looked up on the OK button so SetEmpty and SetCharacter can
		// toggle and tint it.
		this._propertyBase.spriteButton = this._propertyBase.buttonOK.GetComponent<UISprite>();
		
		// SetCharacter reads this reference for the good-nutrient label, so Start must have run
		// first.
		this._componentProgramText=this._rootScript._componentProgramTextGoodNutrient;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	#endregion


	#region 構造体などの型宣言
	/**
	 * @brief 基本情報の参照構造体
	 */
	[System.Serializable]
	private struct BaseProperty
	{
		[Tooltip("「こだわり」ボタンの文字ラベル")] [SerializeField] public UILabel labelButtonSetting;
		[Tooltip("「ながめる」ボタンの文字ラベル")] [SerializeField] public UILabel labelButtonLeave;
		[Tooltip("「こだわり」ボタン")] [SerializeField] public UIButton buttonConfigChange;
		[Tooltip("「ながめる」ボタン")] [SerializeField] public UIButton buttonLeave;
		[Tooltip("「これでいっきまーす」ボタン")] [SerializeField] public UIButton buttonOK;
		[Tooltip("「レベルのラベル")] [SerializeField] public UILabel labelLevel;
		[Tooltip("レベルの数値ラベル")] [SerializeField] public UILabel labelLevelNum;
		[Tooltip("レベルの最大数値ラベル")] [SerializeField] public UILabel labelLevelMaxNum;
		/// <summary>
		/// The non-serialized fields are filled at runtime by Start rather than in the inspector.
		/// </summary>
		[System.NonSerialized] public BoxCollider colliderButton;
		[System.NonSerialized] public UISprite spriteButton;
		[System.NonSerialized] public Color colorBaseLevel;
		[System.NonSerialized] public Color colorGradientTopLevel;
		[System.NonSerialized] public Color colorGradientBottomLevel;
		[System.NonSerialized] public Color colorEffectLevel;
		/// <summary>
		/// The colours for the maximum level are set in the inspector, with HDR enabled by
		/// ColorUsage(true).
		/// </summary>
		[Tooltip("レベル最大時の表示ベース色")]
		[Space(5)]
		[ColorUsageAttribute(true)] [SerializeField] public Color colorBaseLevelMax;
		[Tooltip("レベル最大時の表示上端色")]
		[ColorUsageAttribute(true)] [SerializeField] public Color colorGradientTopLevelMax;
		[Tooltip("レベル最大時の表示下端色")]
		[ColorUsageAttribute(true)] [SerializeField] public Color colorGradientBottomLevelMax;
		[Tooltip("レベル最大時の表示エフェクト色")]
		[ColorUsageAttribute(true)] [SerializeField] public Color colorEffectLevelMax;
	};

	/**
	 * @brief キャラ情報の参照構造体
	 */
	[System.Serializable]
	private struct CharaProperty
	{
		[Tooltip("キャラアイコンコンポーネント")] [SerializeField] public Game.Prefab.IconChara componentCharaIcon;
		[Tooltip("キャラの星色")] [SerializeField] public Game.Prefab.CharaRarityStar componentCharaRerityStar;
		[Tooltip("栄養アイコンのスプライト") ] [SerializeField] public UISprite spriteNutrientIcon;
	};

	/**
	 * @brief 料理情報の参照構造体
	 */
	[System.Serializable]
	private struct CookStatusProperty
	{
		[Tooltip("料理能力の数値")] [SerializeField] public UILabel labelAbilityNum;
		[Tooltip("玄人度数値")] [SerializeField] public UILabel labelConnoisseurNum;
		[Tooltip("独創性の数値")] [SerializeField] public UILabel labelOriginalityNum;
		[Tooltip("好物栄養のアイコン")] [SerializeField] public UISprite spriteGoodNutrinetIcon;
		[Tooltip("好物の文字")] [SerializeField] public UILabel labelGoodNutrient;
	};

	/**
	 * @brief 能力値情報の参照構造体
	 */
	[System.Serializable]
	private struct AbilityParameterProperty
	{
		[Tooltip("焼：数値")] [SerializeField] public UILabel labelBakeNum;
		[Tooltip("茹：数値")] [SerializeField] public UILabel labelSetoutNum;
		[Tooltip("揚：数値")] [SerializeField] public UILabel labelBoilNum;
		[Tooltip("込：数値")] [SerializeField] public UILabel labelSimmerNum;
		[Tooltip("蒸：数値")] [SerializeField] public UILabel labelFlyNum;
		[Tooltip("和：数値")] [SerializeField] public UILabel labelMixNum;
		[Tooltip("料理：数値")] [SerializeField] public UILabel labelCookingNum;
		/// <summary>
		/// Indexed by (int)CookCategory, so it needs one frame for every category value the recipe
		/// can hold.
		/// </summary>
		[Tooltip("背景")] [SerializeField] public UISprite[] spriteFrameTable;
	};
	#endregion
}
}
