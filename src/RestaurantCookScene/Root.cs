/*
 * Runs the restaurant cooking presentation: Start reads the selected food, cook count, bonus items
 * and per-cook results from play data, then builds the UI, the material objects and the cook
 * order, and requests the food and character images and voice. Update drives a scene state machine
 * from Setup to FadeIn to Main, with ChangeScene and Exit reached only through the Eat button. In
 * Main, CookingDemo first advances the animated total counter and then runs the Demo method for
 * the current Phase. Each Demo method keeps its own progress in _step and _count, which NextPhase
 * and SetPhase reset. Each cook rebuilds _directionList, and the score rows, _windowLine and
 * _scoresValue are filled from that list. The public button handlers jump between phases, replay
 * the end state of skipped phases at once, or start the scene change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Evlalin;

namespace RestaurantCookScene
{
	/// <summary>
	/// レストラン調理決定部分ルートクラス
	/// </summary>
	public class Root : Game.SceneRoot
	{
		/// <summary>
		/// 調理回数最大
		/// </summary>
		private const int cookingMax = 10;

		/// <summary>
		/// 素材最大数
		/// </summary>
		private const int materialMax = 8;

		/// <summary>
		/// 食材最大数
		/// </summary>
		private const int ingredientMax = 3;

		/// <summary>
		/// 調理演出状態
		/// </summary>
		private enum State : int
		{
			/// <summary>
			/// Update moves through these in declaration order as loading and fading finish, except
			/// ChangeScene, which only OnClickButtonEat sets; ChangeScene runs a single frame
			/// before Exit, and Exit does nothing more.
			/// </summary>
			Setup = 0,				///< 開始前準備
			FadeIn,					///< FadeIn
			Main,					///< メイン
			ChangeScene,			///< シーン変更待機
			Exit,					///< 処理終了
		}

		/// <summary>
		/// 演出フェーズ
		/// </summary>
		private enum Phase : int
		{
			/// <summary>
			/// NextPhase adds one to the numeric value, so this declaration order is the default
			/// play order; the skip handlers compare phases with &lt;, so reordering also changes
			/// when skipping is allowed. Wait is entered only through NextPhase or SetPhase with a
			/// positive wait time, and because it is last, skip presses made during a wait are
			/// ignored.
			/// </summary>
			CharactorIn = 0,					///< キャラクターIn
			LetsCooking,						///< レッツクッキングIn
			WindowIn,							///< ウィンドウ初期状態表示
			MaterialIn,							///< 素材追加
			AggregateMaterial,					///< 素材寄せ演出
			CookingEffect,						///< 調理演出
			OriginalityCutIn,					///< オリジナリティカットイン演出
			FinishFlash,						///< フィニッシュフラッシュ演出
			CookingComplete,					///< 調理完了演出
			BeforeLoop,							///< 調理ループ直前
			BeforeTotal,						///< 調理結果直前
			TotalNutrient,						///< 総合栄養演出
			Wait,								///< 待機演出
		}

		/// <summary>
		/// 演出ルート要素
		/// </summary>
		private enum RootType : int
		{
			/// <summary>
			/// Each value indexes both _rootObjects and _animations, and Max sizes those arrays, so
			/// a new element must go before Max and be assigned in both inspector arrays.
			/// </summary>
			Chara = 0,							///< キャラクター画像
			Belt,								///< ボタン類（ベルトコンベア部分）
			Foodname,							///< 料理名（調理中テキスト）
			Nutrient,							///< 栄養成分説明窓
			Ingredient,							///< 素材送り
			Cooking,							///< 調理演出
			CutIn,								///< カットイン演出
			CookingComplete,					///< 調理完了窓
			TotalWindow,						///< 合計結果窓
			CharaBonus,							///< キャラクターボーナス演出
			CookingBack,						///< 調理演出背景パーティクル
			GradeMark,							///< グレードマーク
			Balloon,							///< キャラ台詞
			Max,
		}

		/// <summary>
		/// ボタン種別
		/// </summary>
		public enum ButtonType : int
		{
			/// <summary>
			/// Indexes _goButtons. SetActiveButton treats Skip on its own and hides every value
			/// from SkipAll up to Max before it shows one of them.
			/// </summary>
			Skip = 0,			///< スキップ
			SkipAll,			///< 全てスキップ
			Next,				///< 次の調理を行う
			Result,				///< 調理終了
			Eat,				///< 食べに移行
			Max,
		}

		/// <summary>
		/// スコア種別
		/// </summary>
		public enum ScoreType : int
		{
			/// <summary>
			/// Indexes _scoresValue and tags each Direction entry. SpicesBonus and Originality hold
			/// percentages (100 means ×1.0) that SetScore overwrites, while the other types add up.
			/// </summary>
			FoodNutrient = 0,		///< レシピ成分（基礎栄養小計）
			HQFoodBonus,			///< 高級食材補正
			SpicesBonus,			///< 香辛料補正
			CookwareBonus,			///< 加熱調理器具補正
			CharaBonus,				///< シェフボーナス
			Originality,			///< オリジナリティー
			Max,
		}

		/// <summary>
		/// 次シーン種別
		/// </summary>
		private enum NextScene : int
		{
			/// <summary>
			/// ChangeScene asserts on None, so a value must be set before State.ChangeScene is
			/// entered.
			/// </summary>
			FoodSelect = 0,				///< 食材選択シーンへ
			FoodEat,					///< 料理を食べるシーンへ
			None,						///< 無効
		}

		/// <summary>
		/// 栄養成分のスプライト
		/// </summary>
		private readonly string[] NutrientSpriteName = new string[5]{ "Nutrient_Meet_Base", "Nutrient_Fish_Base", "Nutrient_Vegeta_Base", "Nutrient_Balance_Base", "Nutrient_Release_Base" };

		/// <summary>
		/// 栄養成分計窓 栄養成分スプライト
		/// </summary>
		private readonly string[] CompWindowNutrientSpriteName = new string[4] { "CookCompWindow_Nutrient_Meet_Base", "CookCompWindow_Nutrient_Fish_Base", "CookCompWindow_Nutrient_Vegeta_Base", "CookCompWindow_Nutrient_Balance_Base" };

		/// <summary>
		/// 栄養成分計窓 見出しスプライト
		/// </summary>
		private readonly string[] CompWindowTitleSpriteName = new string[4] { "CookCompWindow_Nutrient_Meet_Headline", "CookCompWindow_Nutrient_Fish_Headline", "CookCompWindow_Nutrient_Vegeta_Headline", "CookCompWindow_Nutrient_Balance_Headline" };

		/// <summary>
		/// 栄養成分計窓背景タイル色
		/// </summary>
		private readonly Color32[] CompWindowBases = new Color32[4] { new Color32(215, 0, 81, 128), new Color32(91, 179, 255, 128), new Color32(164, 255, 94, 128), new Color32(255, 255, 94, 128) };

		/// <summary>
		/// 栄養成分計窓ラベル縁取り色
		/// </summary>
		private readonly Color32[] CompWindowLabelEffects = new Color32[4] { new Color32(72, 0, 0, 255), new Color32(0, 21, 83, 255), new Color32(0, 43, 73, 255), new Color32(66, 46, 1, 255) };

		/// <summary>
		/// 栄養成分計窓スコアラベル縁取り色
		/// </summary>
		private readonly Color32[] CompWindowLabelScoreEffects = new Color32[4] { new Color32(70, 0, 0, 255), new Color32(0, 48, 114, 255), new Color32(0, 43, 0, 255), new Color32(55, 42, 18, 255) };

		/// <summary>
		/// 調理演出エフェクトb踏む指定用色
		/// </summary>
		private readonly Color32[] CookingEffectBs = new Color32[6] { new Color32(255, 75, 59, 255), new Color32(70, 255, 215, 255), new Color32(143, 255, 70, 255), new Color32(255, 181, 57, 255), new Color32(70, 158, 255, 255), new Color32(197, 98, 255, 255) };

		/// <summary>
		/// 調理優先順位
		/// </summary>
		private readonly MinoType.CookCategory[] CookPrioritys = new MinoType.CookCategory[6]{ MinoType.CookCategory.Boil, MinoType.CookCategory.Bake, MinoType.CookCategory.Simmer, MinoType.CookCategory.Fry, MinoType.CookCategory.Mix, MinoType.CookCategory.Setout };

		/// <summary>
		/// Indexed by (int) of a _cookOrder entry in DemoCookingEffect, the same as
		/// CookingEffectBs, so each position must match the numeric value of a CookCategory and not
		/// its place in CookPrioritys.
		/// </summary>
		private readonly string[] CookingEffectSEs = new string[6]
		{
			"SE_TOWN_COOKING_TYPE_GRILE",
			"SE_TOWN_COOKING_TYPE_SIMMER",
			"SE_TOWN_COOKING_TYPE_FILL",
			"SE_TOWN_COOKING_TYPE_FRY",
			"SE_TOWN_COOKING_TYPE_BOIL",
			"SE_TOWN_COOKING_TYPE_MIX",
		};

		/// <summary>
		/// スコア増加時間
		/// </summary>
		private const float ScoreUpTime = 0.5f;	///< 秒

		/// <summary>
		/// 解放料理演出
		/// </summary>
		[Tooltip("解放料理演出")]
		public bool _isReleaseFood = false;

		/// <summary>
		/// UI用カメラ
		/// </summary>
		[SerializeField]
		private UICamera _camera = null;

		/// <summary>
		/// シーン用のプログラムテキスト
		/// </summary>
		[SerializeField]
		private Evlalin.ProgramText _programTextScene = null;

		/// <summary>
		/// 共通のプログラムテキスト
		/// </summary>
		[SerializeField]
		private Evlalin.ProgramText _programTextCommon = null;

		/// <summary>
		/// ルートゲームオブジェクト
		/// </summary>
		[SerializeField]
		private GameObject[] _rootObjects = new GameObject[(int)RootType.Max];

		/// <summary>
		/// ルートアニメーション
		/// </summary>
		[SerializeField]
		private Animator[] _animations = new Animator[(int)RootType.Max];

		/// <summary>
		/// ボタンオブジェクト群
		/// </summary>
		[SerializeField]
		private GameObject[] _goButtons = new GameObject[(int)ButtonType.Max];

		/// <summary>
		/// 料理画像
		/// </summary>
		[SerializeField]
		private UISprite[] _spriteFoods = null;

		/// <summary>
		/// キャラクター画像
		/// </summary>
		[SerializeField]
		private UISprite _spriteChara = null;

		/// <summary>
		/// カットインキャラクター画像
		/// </summary>
		[SerializeField]
		private UISprite _spriteCharaCutIn = null;

		/// <summary>
		/// 栄養成分計窓 背景タイル
		/// </summary>
		[SerializeField]
		private UISprite[] _spriteCompWindowBases = null;

		/// <summary>
		/// 調理演出エフェクト B撫で
		/// </summary>
		[SerializeField]
		private UISprite[] _spriteRecipeEffectsB = null;

		/// <summary>
		/// 調理演出エフェクト パーティクルシステム
		/// </summary>
		[SerializeField]
		private ParticleSystem _particleEffect = null;

		/// <summary>
		/// 合計スコアーオブジェクト群
		/// </summary>
		[SerializeField]
		private GameObject[] _goTotalWindowScores = new GameObject[cookingMax];

		/// <summary>
		/// 合計スコアーラベル群
		/// </summary>
		[SerializeField]
		private UILabel[] _labelTotalWindowScores = new UILabel[cookingMax];

		/// <summary>
		/// 食材スコア用スコア群
		/// </summary>
		[SerializeField]
		private Score[] _scores = new Score[(int)ScoreType.Max];

		/// <summary>
		/// 追加効果用スコア
		/// </summary>
		[SerializeField]
		private Score _scoreExt = null;

		/// <summary>
		/// 合計スコアラベル
		/// </summary>
		[SerializeField]
		private UILabel _labelTotalScore = null;

		/// <summary>
		/// 料理名用ルートゲームオブジェクト
		/// </summary>
		[SerializeField]
		private GameObject _goRootFoodname = null;

		/// <summary>
		/// 素材用ゲームオブジェクト
		/// </summary>
		[SerializeField]
		private GameObject _goIngredient = null;

		/// <summary>
		/// 栄養成分スプライト
		/// </summary>
		[SerializeField]
		private UISprite _spriteNutrient = null;

		/// <summary>
		/// 栄養成分計窓 栄養成分スプライト
		/// </summary>
		[SerializeField]
		private UISprite _spriteCompWindowNutrient = null;

		/// <summary>
		/// 栄養成分窓見出しスプライト
		/// </summary>
		[SerializeField]
		private UISprite _spriteCompWindowTitle = null;

		/// <summary>
		/// 栄養成分窓調理記載ラベル
		/// </summary>
		[SerializeField]
		private UILabel _labelCompWindowComp = null;

		/// <summary>
		/// 栄養成分計窓 栄養成分スコアラベル
		/// </summary>
		[SerializeField]
		private UILabel _labelCompWindowTotalScore = null;

		/// <summary>
		/// 栄養成分計窓分母
		/// </summary>
		[SerializeField]
		private UILabel _labelCompWindowCookingCountMax = null;

		/// <summary>
		/// 分子料理回数ラベル
		/// </summary>
		[SerializeField]
		private UILabel _labelCookingCount = null;

		/// <summary>
		/// 分母料理回数ラベル
		/// </summary>
		[SerializeField]
		private UILabel _labelCookingCountMax = null;

		/// <summary>
		/// 料理品質アイコン
		/// </summary>
		[SerializeField]
		private QualityIcon _qualityIcon = null;

		/// <summary>
		/// セリフバルーンラベル
		/// </summary>
		[SerializeField]
		private UILabel _labelBalloon = null;

		/// <summary>
		/// Starts at Setup, so nothing animates until the images and voice have loaded.
		/// </summary>
		private State _state = State.Setup;						///< 状態
		/// <summary>
		/// OnClickButtonEat sets this to FoodEat, and ChangeScene reads it on the next Update.
		/// </summary>
		private NextScene _nextScene = NextScene.None;			///< 次シーン

		/// <summary>
		/// Filled in Start from _goIngredient plus seven clones. BuildDirection uses only the first
		/// materialCount objects, and object i always shows _directionList[i].
		/// </summary>
		private MaterialObj[] _materialObjs = new MaterialObj[materialMax];	///< 素材用オブジェクト管理
		/// <summary>
		/// 出力用データリスト
		/// </summary>
		private List<Direction> _directionList = new List<Direction>();

		/// <summary>
		/// While _phase is Wait, _nextPhase holds the phase to resume; DemoWait copies it back when
		/// the timer runs out.
		/// </summary>
		private Phase _phase = Phase.CharactorIn;			///< 演出フェーズ
		private Phase _nextPhase = Phase.CharactorIn;		///< 演出フェーズ
		/// <summary>
		/// Sub-step of the current phase. NextPhase and SetPhase reset it to 0, so every Demo
		/// method starts again from its case 0.
		/// </summary>
		private int _step = 0;								///< 演出段階
		/// <summary>
		/// Second per-phase counter, also reset on each phase change. DemoMaterialIn uses it as the
		/// index into _directionList, DemoCookingEffect uses it as the index into _cookOrder, and
		/// DemoCookingComplete and DemoBeforeLoop use it as a separate button-animation step.
		/// </summary>
		private int _count = 0;								///< 演出カウント
		/// <summary>
		/// Seconds left in Phase.Wait. DemoWait subtracts the frame time each frame.
		/// </summary>
		private float _waitTime = 0;						///< 待機時間
		/// <summary>
		/// Count of score rows shown in the nutrient window. The row being written is _windowLine -
		/// 1 (minus _setSpicesBonus while the spice row is set aside), and the window's resize
		/// animation names are built from this count, such as "NutrientInfoWindow_In_3lines".
		/// </summary>
		private int _windowLine = 0;						///< 栄養成分窓ライン数

		/// <summary>
		/// ワークメモリ演出スコア
		/// </summary>
		private int[] _scoresValue = new int[(int)ScoreType.Max];

		/// <summary>
		/// 調理回数優先順位
		/// </summary>
		private MinoType.CookCategory[] _cookOrder = new MinoType.CookCategory[ingredientMax + 1]{
			MinoType.CookCategory.None, MinoType.CookCategory.None, MinoType.CookCategory.None, MinoType.CookCategory.None
		};

		/// <summary>
		/// 解放料理用
		/// </summary>
		private bool _bReleaseFood = false;

		/// <summary>
		/// バルーン使用
		/// </summary>
		private bool _bBalloonActive = false;

		/// <summary>
		/// 使用済みの高級食材の個数
		/// </summary>
		private int[] _hqIngredientCounts = new int[ingredientMax];

		/// <summary>
		/// 合計完了回数
		/// </summary>
		private int _totalCookingCount = 0;

		/// <summary>
		/// 香辛料反映
		/// </summary>
		private int _setSpicesBonus = 0;

		/// <summary>
		/// 香辛料反映インデックス
		/// </summary>
		private int _spicesBonusIndex = 0;

		/// <summary>
		/// 演出スコア
		/// </summary>
		private float _totalScoreTarget = 0;
		/// <summary>
		/// Counter animation state: the label moves from _totalScoreStart to _totalScoreTarget
		/// while _totalScoreUpTime climbs to ScoreUpTime. A value equal to ScoreUpTime means the
		/// counter is idle.
		/// </summary>
		private float _totalScoreStart = 0;
		private float _totalScoreUpTime = ScoreUpTime;

		/// <summary>
		/// 調理人データ
		/// </summary>
		private Game.Character _cookChara = null;

		/// <summary>
		/// 料理画像
		/// </summary>
		private UIAtlas _atlasFood = null;

		/// <summary>
		/// キャラクター画像
		/// </summary>
		private UIAtlas _atlasChara = null;

		/// <summary>
		/// キャラクター画像（カットイン）
		/// </summary>
		private UIAtlas _atlasCharaCutIn = null;

		/// <summary>
		/// 続行不可能レベルのスコア種別
		/// </summary>
		private ScoreType _drawScoreType = ScoreType.FoodNutrient;


		/// <summary>
		/// レシピ情報
		/// </summary>
		private Evlalin.ValueUInt _foodID;
		/// <summary>
		/// 調理道具アイテム
		/// </summary>
		private Evlalin.ValueUInt _cookwareID;

		/// <summary>
		/// 使用数
		/// </summary>
		private int _spicesCount = 0;
		/// <summary>
		/// _spicesCount and _cookwareCount start at the number of items used and go down by one for
		/// each cook BuildDirection builds, so only the first that many cooks get those bonuses.
		/// _cookingCount is the total number of cooks and never changes after Start.
		/// </summary>
		private int _cookwareCount = 0;
		private int _cookingCount = 0;
		/// <summary>
		/// Read once in Start. foodDatas is indexed by _totalCookingCount, so it must have at least
		/// _cookingCount entries.
		/// </summary>
		private PlayData.MenuData.RestaurantInfo _restaurantInfo;

		/// <summary>
		/// One-element tables that Update passes to ChangeBGMVolume every frame. They stay null
		/// until Start has finished.
		/// </summary>
		private uint[] _tableVoiceCharacterID = null;
		private Game.Utility.CharaVoice.VoiceType[] _tableVoiceType = null;

		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Start()
		{
			// Everything the presentation shows comes from this snapshot. The counters copied here
			// are changed locally and are never written back.
			_restaurantInfo = PlayData.MenuData.GetRestaurantInfo();
			_foodID = _restaurantInfo.selectFoodID;
			_cookwareID = _restaurantInfo.selectCookingWareID;
			_cookwareCount = _restaurantInfo.useCookingWareNum.value;
			_spicesCount = _restaurantInfo.useSpicesNum.value;
			_cookingCount = _restaurantInfo.cookingFoodNum.value;

			// For each recipe slot i, copies the stock of the high-quality ingredient whose ID
			// matches that slot's ingredient. When more than one entry matches, the last one wins.
			// _hqIngredientCounts has ingredientMax entries, so a recipe with more slots than that
			// would index past it.
			for (int i = 0; i < Table.FoodTable.GetRecipeNum(_foodID.value); i++)
			{
				Table.FoodTable.RecipeInfo recipeInfo = Table.FoodTable.GetRecipeInfo(_foodID.value, i);
				for (int j = 0; j < _restaurantInfo.hqIngredients.Length; j++)
				{
					if (recipeInfo._ingredientID.value == _restaurantInfo.hqIngredients[j].ingredientID.value)
					{
						_hqIngredientCounts[i] = _restaurantInfo.hqIngredients[j].num.value;
					}
				}
			}


			// Runs after the play data has been read, so everything below can rely on
			// _restaurantInfo and _foodID.
			base.Start();

			// Input stays off until the fade-in ends; the FadeIn state turns it back on.
			SetEnableControl(false);

			// 食材オブジェクト作成
			for (int i = 0; i < materialMax; i++)
			{
				// Slot 0 reuses the object placed in the scene and slots 1 to 7 are clones under
				// the same parent. All start hidden until MaterialObj.Set and DemoMaterialIn show
				// them.
				GameObject go = (i == 0) ? _goIngredient : CloneObject(_goIngredient);
				_materialObjs[i] = go.GetComponent<MaterialObj>();
				_materialObjs[i].SetActive(false);
			}

			// データクリア
			_directionList.Clear();
			// Sets the counter label to 0 so that the first SetScore call counts up from zero.
			ResetTotalScoreUpdate();

			// 料理名
			foreach (UILabel label in _goRootFoodname.GetComponentsInChildren<UILabel>())
			{
				// Every label under the food name root gets the same name, including any shadow or
				// outline copies.
				label.text = Table.FoodTable.GetName(_foodID.value);
			}

			

			// Food from this check always uses the Release nutrient sprite, the fifth entry of
			// NutrientSpriteName. It skips all summary-window setup, because the summary colour
			// and sprite arrays have only four entries, one for each ordinary nutrient type.
			_bReleaseFood = Table.FoodTable.IsPermitFood(_foodID.value);
			MinoType.GoodNutrientType type = _bReleaseFood ? MinoType.GoodNutrientType.Release : Table.FoodTable.GetGoodNutrientType(_foodID.value);
			// 栄養成分を表示
			_spriteNutrient.spriteName = NutrientSpriteName[(int)type];
			// 解放料理専用の背景
			if (_bReleaseFood == false)
			{

				// 栄養成分計背景タイル
				int num = (int)type;
				// The GoodNutrientType value picks one matching entry from each of the
				// four-element colour and sprite arrays, so the tiles, sprites and label outlines
				// of the summary window all share one nutrient theme.
				foreach (var sprite in _spriteCompWindowBases)
				{
					sprite.color = CompWindowBases[num];
				}

				// 栄養成分計窓の栄養成分を表示
				_spriteCompWindowNutrient.spriteName = CompWindowNutrientSpriteName[num];
				// 栄養成分計窓の見出しを表示
				_spriteCompWindowTitle.spriteName = CompWindowTitleSpriteName[num];

				// 栄養成分計窓のラベルの縁取りを行う
				_labelCompWindowComp.effectColor = CompWindowLabelEffects[num];
				_labelCompWindowTotalScore.effectColor = CompWindowLabelScoreEffects[num];

				// 栄養成分計窓に調理回数をセット
				_labelCompWindowCookingCountMax.text = _cookingCount.ToString();
				// エフェクトの色
				_labelTotalScore.effectColor = CompWindowLabelScoreEffects[(int)type];

				// 調理方式を探す
				int cookCategoryNum = Table.FoodTable.GetCookCategoryNum(_foodID.value);
				// Rewrites the food's cook categories into CookPrioritys order, one entry for each
				// priority at most. For example, a food listing Fry then Boil gives _cookOrder =
				// Boil, Fry, None, None. DemoCookingEffect stops at the first None.
				int workIndex = 0;
				// 調理方式の並びを規定に変換
				for (int priority = 0; priority < 6; priority++)
				{
					for (int num2 = 0; num2 < cookCategoryNum; num2++)
					{
						MinoType.CookCategory cookCategory = Table.FoodTable.GetCookCategory(_foodID.value, num2);
						if( cookCategory == CookPrioritys[priority])
						{
							_cookOrder[workIndex++] = cookCategory;
							break;
						}
					}
				}

				// 料理回数
				_labelCookingCount.text = (_totalCookingCount + 1).ToString();
				_labelCookingCountMax.text = _cookingCount.ToString();
				// Fills the summary rows up front from the recorded quality of each cook and hides
				// the unused rows. With 3 cooks of quality 40, 55 and 60, three rows show those
				// values and the total reads 155. This is why the All Skip path can open the
				// summary without running the remaining cooks.
				int score = 0;
				for (int i = 0; i < _goTotalWindowScores.Length; i++ )
				{
					_goTotalWindowScores[i].SetActive(i < _cookingCount);
					if (i < _cookingCount)
					{
						score += _restaurantInfo.foodDatas[i]._quality.value;
						_labelTotalWindowScores[i].text = _restaurantInfo.foodDatas[i]._quality.value.ToString();
					}
				}
				_labelCompWindowTotalScore.text = score.ToString();
			}
			else
			{
				// 料理回数
				string num = "1";
				_labelCompWindowCookingCountMax.text = num;
				_labelCookingCountMax.text = num;
				_labelCookingCount.text = num;
			}

			// キャラクタ生成
			_cookChara = _bReleaseFood ? Game.Character.CreateFromTable(_restaurantInfo.beforeReleaseCharaID.value) : Game.Character.CreateFromManagementChara(Backup.BackupData.restaurantInfo.cookManagementCharaID.value);
			Game.Utility.CharaVoice.Load(_cookChara.charaID, Game.Utility.CharaVoice.VoiceType.Cook);

			// 料理画像ロード
			_atlasFood = Game.TextureLoader<Game.FoodTextureLoader>.GetTexture(_foodID.value, SetFoodTexture);
			if (_atlasFood)
			{
				SetFoodTexture(_atlasFood, _foodID.value);
			}

			// キャラ画像ロード
			uint charaID = Table.CharaTable.GetCharaGraphicID(_cookChara.charaID);
			_atlasChara = Game.TextureLoader<Game.BodyTextureLoader>.GetTexture(charaID, SetCharaTexture);
			if (_atlasChara)
			{
				SetCharaTexture(_atlasChara, charaID);
			}

			// キャラ画像（カットイン用）ロード
			_atlasCharaCutIn = Game.TextureLoader<Game.IconSTextureLoader>.GetTexture(charaID, SetCharaCutInTexture);
			if (_atlasCharaCutIn)
			{
				SetCharaCutInTexture(_atlasCharaCutIn, charaID);
			}

			// グレードマークOFF
			RootGameObjectSetActive(RootType.GradeMark, false);

			// バルーンOFF
			RootGameObjectSetActive(RootType.Balloon, false);
			// The speech balloon is only used when the table has a cooking line for this
			// character. DemoCharactorIn shows it and plays the cook voice together.
			_bBalloonActive = Table.CharaTable.IsEnableWordCook(_cookChara.charaID);
			if (_bBalloonActive)
			{
				_labelBalloon.text = Table.CharaTable.GetWordCook(_cookChara.charaID);
			}

			_tableVoiceCharacterID = new uint[]{_cookChara.charaID};
			_tableVoiceType = new Game.Utility.CharaVoice.VoiceType[]{Game.Utility.CharaVoice.VoiceType.Cook};
		}

		/// <summary>
		/// 更新
		/// </summary>
		protected override void Update()
		{
			base.Update();

			// 状態進行
			switch (_state)
			{
			case State.Setup:
				{
					// インスタンス確認
					bool initCheck = (_atlasFood != null && _atlasChara != null && _atlasCharaCutIn != null);
					initCheck &= Game.Utility.CharaVoice.IsLoading() == false;
					if (initCheck == true)
					{
						SceneManager.GetInstance().SetSceneFadeInStart();

						// レストランの見た目を元に戻す処理
						if (_restaurantInfo.finalRank.value != 0)
						{
							int rank = _restaurantInfo.rank.value;
							int actualRank = Backup.BackupData.restaurantInfo.GetRank();
							uint restaurantBGID = Table.RestaurantRankTable.GetRestaurantBGID(rank, 0);
							uint actualRestaurantBGID = Table.RestaurantRankTable.GetRestaurantBGID(actualRank, 0);
							if (restaurantBGID != actualRestaurantBGID)
							{
								// バックアップデータのランクを仮のランクに設定して、アセットバンドルをアンロードする
								Backup.BackupData.restaurantInfo.SetRank(rank);
								Game.Utility.DynamicInitializeAssetBundleLoad.UnloadAssetBundlesRestaurant();
								// アセットバンドルアンロードが終わったらバックアップデータのランクを戻してアセットバンドルをロードする
								Backup.BackupData.restaurantInfo.SetRank(actualRank);
								Game.Utility.DynamicInitializeAssetBundleLoad.LoadAssetBundles();
							}
						}

						_state = State.FadeIn;
					}
					break;
				}
			case State.FadeIn:
				// Input is re-enabled only after the scene fade has finished, so buttons cannot be
				// pressed mid-fade.
				if (SceneManager.GetInstance().IsSceneChangeFade() == false)
				{
					SetEnableControl(true);
					_state = State.Main;
				}
				break;
			case State.Main:	// 調理演出
				CookingDemo();
				break;
			// The scene change is requested once and the state moves straight on to Exit. A cook
			// voice still playing is stopped so it does not carry into the next scene.
			case State.ChangeScene:	// シーン変更待機
				ChangeScene();
				if (Game.Utility.CharaVoice.IsPlay(_cookChara.charaID, Game.Utility.CharaVoice.VoiceType.Cook))
				{
					Game.Utility.CharaVoice.Stop(_cookChara.charaID, Game.Utility.CharaVoice.VoiceType.Cook);
				}
				_state = State.Exit;
				break;
			case State.Exit:
				break;
			}

			// Runs every frame in every state, so the BGM volume follows the cook's voice even
			// during loading and after Exit.
			Game.Utility.CharaVoice.ChangeBGMVolume(_tableVoiceCharacterID, _tableVoiceType);
		}

		/// <summary>
		/// シーン変更処理
		/// </summary>
		private void ChangeScene()
		{
			// 今回のシーン種別によって処理にわける
			switch (_nextScene)
			{
			case NextScene.FoodSelect:
				// Goes back through the scene stack to the food select scene entry and asks for
				// this scene to be released, instead of loading a new scene.
				int sceneIndex = SceneManager.GetInstance().GetSceneStackNum("RestaurantFoodSelectScene");
				SceneManager.GetInstance().BackSceneStack(sceneIndex);
				SceneManager.GetInstance().ReleaseRequest(true, true);
				break;
			case NextScene.FoodEat:
				SceneManager.GetInstance().LoadNewScene("RestaurantEatScene", true, true);
				break;
			case NextScene.None:
				Evlalin.Debug.Assert(false);
				break;
			}
		}

		/// <summary>
		/// 操作の有効無効設定
		/// </summary>
		/// <param name="enable"></param>
		private void SetEnableControl(bool enable)
		{
			// Turns all four UI camera input sources on or off together, which blocks every button
			// in this scene at once.
			_camera.useMouse = enable;
			_camera.useTouch = enable;
			_camera.useKeyboard = enable;
			_camera.useController = enable;
		}


		/// <summary>
		/// 指定オブジェクトをクローンする
		/// </summary>
		/// <param name="go"></param>
		/// <returns></returns>
		private GameObject CloneObject(GameObject go)
		{
            // The clone keeps the source's parent, local position and scale, so all material
            // objects start at the same spot.
            GameObject newGo = UnityEngine.Object.Instantiate(go) as GameObject;
			newGo.transform.parent = go.transform.parent;
			newGo.transform.localPosition = go.transform.localPosition;
			newGo.transform.localScale = go.transform.localScale;
			return newGo;
		}

		/// <summary>
		/// 次のフェーズへ
		/// </summary>
		/// <param name="waitTime"></param>
		private void NextPhase(float waitTime = 0)
		{
			// Relies on Phase order. With a positive waitTime the new phase is saved in _nextPhase
			// and Wait runs first. With a zero or negative value the new phase starts on the next
			// frame.
			_phase = (Phase)((int)_phase + 1);
			_step = 0;
			_count = 0;
			_waitTime = waitTime;
			// 待機
			if (_waitTime > 0)
			{
				_nextPhase = _phase;
				_phase = Phase.Wait;
			}
		}

		/// <summary>
		/// 指定フェーズへ
		/// </summary>
		/// <param name="phase"></param>
		/// <param name="waitTime"></param>
		private void SetPhase(Phase phase, float waitTime = 0)
		{
			// Same as NextPhase, but jumps to any phase. The button handlers and the skip methods
			// use it to leave the normal order.
			_phase = phase;
			_step = 0;
			_count = 0;
			_waitTime = waitTime;
			// 待機
			if (_waitTime > 0)
			{
				_nextPhase = _phase;
				_phase = Phase.Wait;
			}
		}

		/// <summary>
		/// ルート関係
		/// </summary>
		/// <param name="rootGameObject"></param>
		/// <param name="bActive"></param>
		private void RootGameObjectSetActive(RootType rootGameObject, bool bActive)
		{
			// Indexes _rootObjects by RootType, so each enum value needs its object assigned in
			// the inspector.
			_rootObjects[(int)rootGameObject].SetActive(bActive);
		}

		/// <summary>
		/// 演出ルート種別にアニメを適応
		/// </summary>
		/// <param name="anime"></param>
		/// <param name="animeName"></param>
		private void PlayAnimation(RootType anime, string animeName)
		{
			// Play takes effect on the animator's next update, so the Demo methods start an
			// animation in one step and poll IsPlay in a later step or frame.
			_animations[(int)anime].Play(animeName);
		}

		/// <summary>
		/// 演出ルート種別がアニメ後生なら
		/// </summary>
		/// <param name="anime"></param>
		/// <returns></returns>
		private bool IsPlay(RootType anime)
		{
			// Checks only layer 0 and treats a normalized time below 1 as still playing. A looping
			// state therefore counts as finished once its first cycle ends.
			return _animations[(int)anime].GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f;
		}

		/// <summary>
		/// 料理画像のセットを行う
		/// </summary>
		/// <param name="atlas"></param>
		/// <param name="foodID"></param>
		private void SetFoodTexture(UIAtlas atlas, uint foodID)
		{
			// Every food sprite shares the atlas and uses the food ID string as its sprite name.
			// Storing the atlas is what ends the wait in Setup.
			foreach (var uiSprite in _spriteFoods)
			{
				uiSprite.atlas = atlas;
				uiSprite.spriteName = Table.ConvertID.ToString(foodID);
			}
			_atlasFood = atlas;
		}

		/// <summary>
		/// キャラ画像のセットを行う
		/// </summary>
		/// <param name="atlas"></param>
		/// <param name="charaID"></param>
		private void SetCharaTexture(UIAtlas atlas, uint charaID)
		{
			_spriteChara.atlas = atlas;
			// The body sprite name is the ID string with "body" appended; this also marks the
			// atlas as ready for Setup.
			_spriteChara.spriteName = Table.ConvertID.ToString(charaID) + "body";
			_atlasChara = atlas;
		}

		private void SetCharaCutInTexture(UIAtlas atlas, uint charaID)
		{
			_spriteCharaCutIn.atlas = atlas;
			// The cut-in sprite uses the "iconS" suffix and the small-icon atlas; this also marks
			// the cut-in atlas as ready for Setup.
			_spriteCharaCutIn.spriteName = Table.ConvertID.ToString(charaID) + "iconS";
			_atlasCharaCutIn = atlas;
		}

		/// <summary>
		/// ボタンの切り替え
		/// </summary>
		/// <param name="bActive"></param>
		private void SetActiveButton(ButtonType type, bool bActive)
		{
			// スキップ以外を有効にする場合
			if (type != ButtonType.Skip && bActive)
			{
				// 全ボタン停止
				for (ButtonType buttonType = ButtonType.SkipAll; buttonType < ButtonType.Max; ++buttonType)
				{
					_goButtons[(int)buttonType].SetActive(false);
				}
			}
			// 指定のボタンを表示/非表示
			_goButtons[(int)type].SetActive(bActive);
		}

		/// <summary>
		/// ワークメモリ演出スコア
		/// </summary>
		private void WorkMemoryClear()
		{
			// スコアクリア
			for (int i = 0; i < _scoresValue.Length; i++)
			{
				_scoresValue[i] = 0;
			}
			// The two percentage scores start at 100, which is ×1.0 in SetScore's total formula,
			// so a cook with no spice or originality entry is not scaled.
			_scoresValue[(int)ScoreType.Originality] = 100;
			_scoresValue[(int)ScoreType.SpicesBonus] = 100;

			_drawScoreType = ScoreType.FoodNutrient;
			_setSpicesBonus = 0;
			_spicesBonusIndex = 0;
			_scoreExt.gameObject.SetActive(false);

			ResetTotalScoreUpdate();
		}

		/// <summary>
		/// 工程作成
		/// </summary>
		private void BuildDirection()
		{
			// 表示素材数
			int materialCount = 0;
			// サンプル用食材ID
			ValueUInt sampleIngredientId = new ValueUInt();
			// Entries that are not ingredients carry this invalid ID. Bonus entries that come
			// after the material objects are never shown as one.
			sampleIngredientId.value = Game.Defines.InvalidID;

			// 料理データ更新
			_directionList.Clear();
			// Splits each recipe slot into a normal entry and a high-quality entry, and takes the
			// HQ part from the remaining stock. For example, a slot needing 3 with stock 5 gives 3
			// HQ on the first cook (stock 2), then 1 normal plus 2 HQ on the second (stock 0).
			// Because the stock is used up here, calling this twice in one cook would use it
			// twice.
			for (int index = 0, recipeNum = Table.FoodTable.GetRecipeNum(_foodID.value); index < recipeNum; index++)
			{
				Table.FoodTable.RecipeInfo recipeInfo = Table.FoodTable.GetRecipeInfo(_foodID.value, index);
				int hqNum = 0;
				int num = recipeInfo._num.value;
				// 高級食材使用
				if( _hqIngredientCounts[index] != 0 )
				{
					// 使用する個数
					hqNum = ( _hqIngredientCounts[index] >= num ) ? num : _hqIngredientCounts[index];
					num -= hqNum;
				}
				// 標準
				if (num > 0)
				{
					// Entries are added per slot as normal then HQ, then spice, cookware, chef
					// bonus and originality. materialCount counts only the entries before the chef
					// bonus, so object i and _directionList[i] line up.
					_directionList.Add(new Direction(ScoreType.FoodNutrient, recipeInfo._ingredientID, 0, num));
					++materialCount;
				}
				// 高級食材
				if (hqNum > 0)
				{
					// The bonus value is the one recorded for this cook, read by
					// _totalCookingCount, together with this recipe slot's HQ bonus.
					_directionList.Add(new Direction(ScoreType.HQFoodBonus, recipeInfo._ingredientID, _restaurantInfo.foodDatas[_totalCookingCount]._specialIngredientBonus[index].value, hqNum));
					_hqIngredientCounts[index] -= hqNum;
					++materialCount;
				}
			}
			// 香辛料を使用している場合
			if (_spicesCount > 0)
			{
				// データ更新
				_directionList.Add(new Direction(ScoreType.SpicesBonus, sampleIngredientId, _restaurantInfo.foodDatas[_totalCookingCount]._spiceBonus.value, 0));
				_spicesCount--;
				++materialCount;
			}

			// 調理器具を使用している場合
			if (_cookwareCount > 0)
			{
				// データ更新
				_directionList.Add(new Direction(ScoreType.CookwareBonus, _cookwareID, _restaurantInfo.foodDatas[_totalCookingCount]._cookwareBonus.value, 0));
				_cookwareCount--;
				++materialCount;
			}

			// 解放料理はボーナスなし
			if (_bReleaseFood == false)
			{
				_directionList.Add(new Direction(ScoreType.CharaBonus, sampleIngredientId, _restaurantInfo.foodDatas[_totalCookingCount]._chefBonus.value, 0));
				_directionList.Add(new Direction(ScoreType.Originality, sampleIngredientId, _restaurantInfo.foodDatas[_totalCookingCount]._originalityBonus.value, 0));
			}

			// 素材オブジェクトリセット
			foreach (var mat in _materialObjs)
			{
				mat.SetActive(false);
			}
			// 内容に合わせて素材オブジェクトを作る
			for (int i = 0; i < materialCount; i++)
			{
				// Spreads the visible materials evenly around a circle using integer degrees; with
				// 5 materials the angles are 0, 72, 144, 216 and 288. With none, no object is set.
				_materialObjs[i].Set(_directionList[i]._ID, _directionList[i]._count, 360 / materialCount * i);
			}
		}

		/// <summary>
		/// スコアを設定する行番号
		/// </summary>
		/// <param name="num"></param>
		/// <param name="lineUp">改行してスコアを出すかどうか（効果が違うとき</param>
		private void SetScore(int index, int windowLine, bool bLineUp, bool bAnime = true, string seName = null)
		{
			// Index -1 stands for the base nutrient subtotal from play data; any other index reads
			// type and value from _directionList. windowLine picks the _scores row to draw, and
			// the caller works out the row offset.
			int bonusValue = 0;
			ScoreType type = ScoreType.Max;
			// 基礎栄養小計
			if (index == -1)
			{
				type = ScoreType.FoodNutrient;
				bonusValue = _restaurantInfo.baseNutrient.value;
			}
			else
			{
				type = _directionList[index]._type;
				bonusValue = _directionList[index]._bonusValue;
			}
			// スコアを変換
			if (type == ScoreType.SpicesBonus || type == ScoreType.Originality)
			{
				_scoresValue[(int)type] = bonusValue;
			}
			else
			{
				_scoresValue[(int)type] += bonusValue;
			}

			// 表示 (最大6行を三行ずつループ
			_scores[windowLine].Set(type, _scoresValue[(int)type], bLineUp, _programTextScene, bAnime);
			// The spice value is also copied to _scoreExt. DemoMaterialIn shows that copy while
			// the spice row itself is hidden and moved to the bottom.
			if (type == ScoreType.SpicesBonus)
			{
				_scoreExt.Set(type, _scoresValue[(int)type], false, _programTextScene, false);
			}

			//トータルスコア情報更新
			{
				// トータルスコアの計算式 | （(基礎栄養+高級食材BP+シェフBP+加熱調理器具BP）×香辛料BP?）×オリジナリティBP?）

				float foodInfo = _scoresValue[(int)ScoreType.FoodNutrient] +
								 _scoresValue[(int)ScoreType.HQFoodBonus] +
								 _scoresValue[(int)ScoreType.CharaBonus] +
								 _scoresValue[(int)ScoreType.CookwareBonus];

				// Percentages become multipliers; for example 120 becomes 1.2.
				float spicesBonus = _scoresValue[(int)ScoreType.SpicesBonus] / 100.0f;
				float originalityBonus = _scoresValue[(int)ScoreType.Originality] / 100.0f;

				// Only the spice product is floored, and the originality product is truncated by
				// the int cast. For example, base 100, HQ 20, chef 10 and cookware 15 make 145;
				// ×1.2 gives 174; ×1.1 gives 191.4, shown as 191.
				int total = (int)(Mathf.Floor(foodInfo* spicesBonus) * originalityBonus);
				SetTotalScoreUpdate(total, seName);
			}

			// Callers compare the next entry's type with this to decide whether to open a new
			// window row, so consecutive entries of one type share a row.
			_drawScoreType = type;
		}


		/// <summary>
		/// ジャックポット演出初期化
		/// </summary>
		private void ResetTotalScoreUpdate()
		{
			// Leaves _totalScoreUpTime at ScoreUpTime, so TotalScoreUpdate stays idle until the
			// next change.
			_totalScoreStart = _totalScoreTarget = 0;
			_totalScoreUpTime = ScoreUpTime;
			_labelTotalScore.text = 0.ToString();
		}

		/// <summary>
		/// ジャックポット演出のセット
		/// </summary>
		/// <param name="target"></param>
		private void SetTotalScoreUpdate(int target, string seName)
		{
			// The count always starts from the previous target and not from the value on screen,
			// so a new target set mid-count makes the label jump to the old target first. An
			// unchanged total starts no count and plays no sound.
			_totalScoreStart = _totalScoreTarget;
			_totalScoreTarget = target;

			// 変わるなら開始時間リセット
			if (_totalScoreStart != _totalScoreTarget)
			{
				_totalScoreUpTime = 0.0f;

				// サウンド
				if (seName != null && seName != string.Empty)
				{
					SoundManager.PlaySE(seName);
				}
			}
		}

		/// <summary>
		/// ジャックポットを演出通りに更新
		/// </summary>
		private void TotalScoreUpdate()
		{
			// Moves the label linearly over ScoreUpTime seconds. From 100 to 150, 0.25 s in, it
			// shows 125. When the count ends, both counter sounds are stopped.
			if (_totalScoreUpTime >= ScoreUpTime)
			{
				return;
			}
			float diff = _totalScoreTarget - _totalScoreStart;
			_totalScoreUpTime += Time.deltaTime;
			if (_totalScoreUpTime > ScoreUpTime)
			{
				_totalScoreUpTime = ScoreUpTime;

				// サウンド
				SoundManager.StopSE("SE_UICOMMON_COUNTER_01", false);
				SoundManager.StopSE("SE_TOWN_COOKING_BONUS_COUNTER", false);
			}

			_labelTotalScore.text = ((int)(_totalScoreStart + diff * (_totalScoreUpTime / ScoreUpTime))).ToString();
		}

		/// <summary>
		/// 調理演出
		/// </summary>
		private void CookingDemo()
		{
			// ジャックポット演出工程
			TotalScoreUpdate();

			// 調理演出工程
			switch (_phase)
			{
			case Phase.CharactorIn:
				DemoCharactorIn();
				break;
			case Phase.LetsCooking:
				DemoLetsCooking();
				break;
			case Phase.WindowIn:
				DemoWindowIn();
				break;
			case Phase.MaterialIn:
				DemoMaterialIn();
				break;
			case Phase.AggregateMaterial:
				DemoAggregateMaterial();
				break;
			case Phase.CookingEffect:
				DemoCookingEffect();
				break;
			case Phase.OriginalityCutIn:
				DemoOriginalityCutIn();
				break;
			case Phase.FinishFlash:
				DemoFinishFlash();
				break;
			case Phase.CookingComplete:
				DemoCookingComplete();
				break;
			case Phase.BeforeLoop:
				DemoBeforeLoop();
				break;
			case Phase.BeforeTotal:
				DemoBeforeTotal();
				break;
			case Phase.TotalNutrient:
				DemoTotalNutrient();
				break;
			case Phase.Wait:
				DemoWait();
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// デモ演出：キャラクターのIn演出終了待ち
		/// </summary>
		private void DemoCharactorIn()
		{
			switch (_step)
			{
			case 0:
				// キャラクターオブジェクトON
				RootGameObjectSetActive(RootType.Chara, true);
				RootGameObjectSetActive(RootType.Belt, true);

				// キャラクターIn演出
				PlayAnimation(RootType.Chara, "Chara_In");
				PlayAnimation(RootType.Belt, "Belt_In");

				// ボタン演出
				SetActiveButton(ButtonType.SkipAll, true);

				// バルーン演出
				if (_bBalloonActive)
				{
					RootGameObjectSetActive(RootType.Balloon, true);
					PlayAnimation(RootType.Balloon, "Dialogue_In");
					Game.Utility.CharaVoice.Play(_cookChara.charaID, Game.Utility.CharaVoice.VoiceType.Cook);
				}

				++_step;
				break;

			case 1:
				// キャラクター In終了待ち
				if ((IsPlay(RootType.Chara) == false) && (IsPlay(RootType.Belt) == false) && Game.Utility.CharaVoice.IsPlay(_cookChara.charaID, Game.Utility.CharaVoice.VoiceType.Cook) == false)
				{
					NextPhase();
				}
				break;
			}
		}

		/// <summary>
		/// デモ演出：レッツクッキングIn演出
		/// </summary>
		private void DemoLetsCooking()
		{
			// レッツクッキング演出
			RootType rootType = RootType.Foodname;
			switch (_step)
			{
			case 0:
				// レッツクッキングオブジェクトON
				RootGameObjectSetActive(RootType.Foodname, true);
				// レッツクッキングIn演出
				PlayAnimation(rootType, (_totalCookingCount == 0) ? "FoodName_In" : "FoodName_In_Multiple");

				// サウンド
				SoundManager.PlaySE("SE_TOWN_COOKING_START");

				++_step;
				break;

			case 1:
				// レッツクッキング終了待ち
				if (IsPlay(rootType) == false)
				{
					NextPhase();
				}
				break;
			}
		}

		/// <summary>
		/// デモ演出：栄養ウィンドウIn演出
		/// </summary>
		private void DemoWindowIn()
		{
			switch (_step)
			{
			case 0:
				// 栄養成分ウィンドウオブジェクトON
				RootGameObjectSetActive(RootType.Nutrient, true);

				// 栄養成分ウィンドウ非表示演出
				PlayAnimation(RootType.Nutrient, "NutrientInfoWindow_Hidden");

				++_step;
				break;

			case 1:
				// 料理名ミニ演出
				PlayAnimation(RootType.Foodname, (_totalCookingCount == 0) ? "FoodName_Move" : "FoodName_Move_Multiple");
				// 栄養成分ウィンドウ表示演出
				PlayAnimation(RootType.Nutrient, (_bReleaseFood == false) ? "NutrientInfoWindow_In" : "NutrientInfoWindow_In_Release");

				// バルーン演出
				if (_bBalloonActive && _totalCookingCount == 0)
				{
					PlayAnimation(RootType.Balloon, "Dialogue_Out");
				}

				//ご指定の情報取得
				WorkMemoryClear();
				// 工程の追加
				BuildDirection();

				// まずは食材が出る
				_windowLine = 0;
				// 料理正常スコア
				++_windowLine;
				// Row 0 is always the base nutrient row, so _windowLine is 1 before any bonus.
				// Release foods leave that row unscored.
				if (_bReleaseFood == false)
				{
					SetScore(-1, 0, false, true, "SE_UICOMMON_COUNTER_01");
				}

				++_step;
				break;

			case 2:
				// 料理ミニ演出終了待ち
				// 栄養成分ウィンドウ表示演出終了待ち
				if ((IsPlay(RootType.Foodname) == false) && (IsPlay(RootType.Nutrient) == false))
				{
					// バルーンオブジェクトOFF
					RootGameObjectSetActive(RootType.Balloon, false);

					NextPhase();
				}
				break;
			}
		}

		/// <summary>
		/// デモ演出：素材追加
		/// </summary>
		private void DemoMaterialIn()
		{
			switch (_step)
			{
			// Case 0 only advances, so the first material object appears one frame after the phase
			// starts.
			case 0:
				++_step;
				break;

			case 1:
				// 素材オブジェクトをON
				RootGameObjectSetActive(RootType.Ingredient, true);
				// Shows material object _count and plays its entrance. The sound depends on the
				// entry type; chef bonus and originality entries have no object and never reach
				// this step.
				_materialObjs[_count].SetActive(true);

				// いくつ登場するか
				_materialObjs[_count].PlayAnimation("Ingredient_In");

				// サウンド
				switch (_directionList[_count]._type)
				{
				case ScoreType.FoodNutrient:
					SoundManager.PlaySE("SE_TOWN_COOKING_FOODSTUFF_ENTRY_01");
					break;
				case ScoreType.HQFoodBonus:
				case ScoreType.SpicesBonus:
				case ScoreType.CookwareBonus:
					SoundManager.PlaySE("SE_TOWN_COOKING_FOODSTUFF_ENTRY_02");
					break;
				}

				++_step;
				break;

			case 2:
				// 食材追加終了待ち
				if (_materialObjs[_count].IsPlay() == false)
				{
					++_step;
				}
				break;

			// Base ingredients skip the score steps and go to step 5. For a release food, the
			// first base ingredient ends the phase. Bonus entries open a new row when their type
			// differs from the last row drawn, and are written _setSpicesBonus rows higher once
			// the spice row has been set aside.
			case 3:
				// いくつあるか
				_materialObjs[_count].PlayAnimation((_directionList[_count]._type == ScoreType.HQFoodBonus) ? "Ingredient_Fixing_Kira" : "Ingredient_Fixing");

				// 基礎食材以外はスコア更新
				if (_directionList[_count]._type != ScoreType.FoodNutrient)
				{
					// 表示行を切り替えるか
					if (_drawScoreType != _directionList[_count]._type)
					{
						// 演出内スコアの更新
						++_windowLine;
						PlayAnimation(RootType.Nutrient, "NutrientInfoWindow_In_" + _windowLine.ToString() + "lines");
					}
					// スコアのみ更新
					SetScore(_count, _windowLine - 1 - _setSpicesBonus, (_drawScoreType != _directionList[_count]._type), true, "SE_TOWN_COOKING_BONUS_COUNTER");
					++_step;
				}
				else if (_bReleaseFood)
				{
					// 解放料理なら終わる
					NextPhase();
				}
				else
				{
					_step = 5;
				}
				break;

			// When the spice row's count has finished, the row is hidden and its value shown in
			// _scoreExt instead. Later rows are written one slot higher so they reuse the spice
			// row's slot, and step 8 writes the spice value back into the last row.
			case 4:
				if (_scores[_windowLine - 1 - _setSpicesBonus].IsPlay() == false)
				{
					// 香辛料なら
					if (_directionList[_count]._type == ScoreType.SpicesBonus)
					{
						_setSpicesBonus = 1;
						_spicesBonusIndex = _count;
						_scoreExt.gameObject.SetActive(true);
						_scoreExt.PlayAnimation("Bonus_Wait");
						_scores[_windowLine - 1].PlayAnimation("Bonus_Hidden");
					}
					++_step;
				}
				break;

			case 5:
				// Moves to the next entry. When it is the chef bonus, the cut-in steps 6 to 8 run
				// instead of another material entrance. This relies on a chef bonus entry
				// following the materials.
				++_count;

				_step = (_directionList[_count]._type == ScoreType.CharaBonus) ? 6 : 1;
				break;

			case 6:
				// もてなしの心演出
				PlayAnimation(RootType.CharaBonus, "CharaBonus_In");
				SoundManager.PlaySE("SE_TOWN_COOKING_CHARA_BONUS");
				++_step;
				break;

			// After the chef bonus animation, opens one more row for the chef bonus and starts the
			// window's resize animation, then closes the chef bonus effect.
			case 7:
				if (IsPlay(RootType.CharaBonus) == false)
				{
					// 演出内スコアの更新
					++_windowLine;
					PlayAnimation(RootType.Nutrient, "NutrientInfoWindow_In_" + _windowLine.ToString() + "lines");
					// スコアのみ更新
					SetScore(_count, _windowLine - 1 - _setSpicesBonus, true, true, "SE_TOWN_COOKING_BONUS_COUNTER");

					PlayAnimation(RootType.CharaBonus, "CharaBonus_Out");
					++_step;
				}
				break;

			// Example: base row 0, spice in row 1 and then set aside, cookware in row 1, chef
			// bonus in row 2, then spice moved into row 3. Writing the spice again leaves the
			// total unchanged, so no count or sound plays.
			case 8:
				if (_scores[_windowLine - 1 - _setSpicesBonus].IsPlay() == false)
				{
					if (_setSpicesBonus > 0)
					{
						_setSpicesBonus = 0;
						SetScore(_spicesBonusIndex, _windowLine - 1, false, false);
						_scores[_windowLine - 1].PlayAnimation("Bonus_Wait");
						++_step;
					}
					else 
					{
						// 演出終了
						NextPhase();
					}
				}
				break;
			
			// _scoreExt is hidden one step after the spice returns to the last row, so both are
			// not shown together.
			case 9:
				//栄養表示
				_scoreExt.gameObject.SetActive(false);
				// 演出終了
				NextPhase();
				break;
			}
		}

		/// <summary>
		/// デモ演出：素材追加寄せ演出（素材オブジェクトを調理に送ります）
		/// </summary>
		private void DemoAggregateMaterial()
		{
			switch (_step)
			{
			// Sends every entry before the chef bonus into the pot; HQ entries use the sparkle
			// version. Release foods have no chef bonus, so all their entries are sent.
			case 0:
				// 素材オブジェクトに動作させる（途中から高級食材の場合は金キラエフェクト再生
				for (int i = 0; i < _directionList.Count; i++)
				{
					if (_directionList[i]._type == ScoreType.CharaBonus)
					{
						break;
					}
					_materialObjs[i].OnAction();
					_materialObjs[i].PlayAnimation((_directionList[i]._type == ScoreType.HQFoodBonus) ? "Ingredient_Set_Kira" : "Ingredient_Set");
				}

				// サウンド
				SoundManager.PlaySE("SE_TOWN_COOKING_FOODSTUFF_ASSEMBLE");

				++_step;
				break;

			case 1:
				// 素材オブジェクト送り待ち
				bool bFinish = true;
				foreach (var mat in _materialObjs)
				{
					if (mat.IsAction())
					{
						bFinish = false;
					}
				}
				// 演出終了
				if (bFinish)
				{
					// 素材オブジェクトをOFF
					RootGameObjectSetActive(RootType.Ingredient, false);

					NextPhase();
				}
				break;
			}
		}

		/// <summary>
		/// デモ演出：調理演出
		/// </summary>
		private void DemoCookingEffect()
		{
			// ・調理演出エフェクトRoの素材に対応した画像の表示・定位置流し演出
			switch (_step)
			{
			// Loops _count over _cookOrder, playing one cooking effect per category until a None
			// entry, then moves to OriginalityCutIn. A release food plays one release effect and
			// goes straight to FinishFlash, skipping the cut-in.
			case 0:
				// 解放料理
				if (_bReleaseFood)
				{
					if(_count == 0)
					{
						// 調理演出オブジェクトON
						RootGameObjectSetActive(RootType.Cooking, true);

						// 調理演出In演出
						PlayAnimation(RootType.Cooking, "Cooking_In_Release");

						// サウンド
						SoundManager.PlaySE("SE_TOWN_COOKING_TYPE_RELEASE");

						++_step;
					}
					else
					{
						SetPhase(Phase.FinishFlash);
					}
				}
				// 通常
				else if (_cookOrder[_count] != MinoType.CookCategory.None)
				{
					// 調理演出オブジェクトON
					RootGameObjectSetActive(RootType.Cooking, true);

					// 調理演出In演出
					PlayAnimation(RootType.Cooking, "Cooking_In");

					// 調理演出背景オブジェクトON
					if (_count == 0)
					{
						// The cooking background appears only with the first category. Later
						// categories keep it and only retint the effect sprites and particles.
						RootGameObjectSetActive(RootType.CookingBack, true);
						PlayAnimation(RootType.CookingBack, "CookingBack_In");
					}

					// エフェクト用スプライトの色の決定
					foreach (var uiSprite in _spriteRecipeEffectsB)
					{
						// Effect colour and sound are both chosen by the numeric CookCategory
						// value, so one category always looks and sounds the same whatever its
						// place in the order.
						uiSprite.color = CookingEffectBs[(int)_cookOrder[_count]];
					}

					// パーティクルエフェクトの色
					_particleEffect.startColor = CookingEffectBs[(int)_cookOrder[_count]];

					// サウンド
					SoundManager.PlaySE(CookingEffectSEs[(int)_cookOrder[_count]]);

					++_step;
				}
				else
				{
					NextPhase();
				}
				break;

			case 1:
				// アニメ終了待ち
				if (IsPlay(RootType.Cooking) == false)
				{
					// After the first In animation, each next category plays the Connect animation
					// before case 0 starts the next In.
					PlayAnimation(RootType.Cooking, "Cooking_Connect");
					++_count;
					_step = 0;
				}
				break;
			}
		}

		/// <summary>
		/// デモ演出：オリジナリティカットイン演出
		/// </summary>
		private void DemoOriginalityCutIn()
		{
			// カットイン演出
			switch (_step)
			{
			case 0:
				// カットインオブジェクトON
				RootGameObjectSetActive(RootType.CutIn, true);

				PlayAnimation(RootType.CutIn, "CutIn_In");

				// サウンド
				SoundManager.PlaySE("SE_TOWN_COOKING_CUT_IN");

				++_step;
				break;

			case 1:
				// カットイン演出終了待ち
				if (IsPlay(RootType.CutIn) == false)
				{
					// 演出内スコアの更新
					++_windowLine;
					// Opens the final row for originality. For ordinary foods the last entry of
					// _directionList is always originality, which is why it is read by Count - 1.
					PlayAnimation(RootType.Nutrient, "NutrientInfoWindow_In_" + _windowLine.ToString() + "lines");
					// スコアのみ更新
					SetScore(_directionList.Count - 1, _windowLine - 1, true, true, "SE_TOWN_COOKING_BONUS_COUNTER");

					++_step;
				}
				break;

			case 2:
				if( _scores[_windowLine - 1].IsPlay() == false )
				{
					NextPhase();
				}
				break;
			}
		}

		/// <summary>
		/// デモ演出：フィニッシュフラッシュ演出
		/// </summary>
		private void DemoFinishFlash()
		{
			switch (_step)
			{
			case 0:
				// 調理演出オブジェクトON
				RootGameObjectSetActive(RootType.Cooking, true);

				// Also sets the cooking root active, because the release path reaches this phase
				// straight from DemoCookingEffect.
				PlayAnimation(RootType.Cooking, "Cooking_Out");
				PlayAnimation(RootType.CookingBack, "CookingBack_Out");

				// サウンド
				SoundManager.PlaySE("SE_TOWN_COOKING_CONVERGENCE");

				++_step;
				break;

			case 1:
				if (IsPlay(RootType.Cooking) == false)
				{
					// 食事完成演出に移る
					NextPhase();
				}
				break;
			}
		}

		/// <summary>
		/// デモ演出：料理完成演出
		/// </summary>
		private void DemoCookingComplete()
		{
			// Two tracks run side by side: _step plays the completion animation and _count swaps
			// the belt buttons. Step 1 leaves the phase waiting, and only a button handler moves
			// it on.
			switch (_step)
			{
			case 0:
				// 調理完了オブジェクトON
				RootGameObjectSetActive(RootType.CookingComplete, true);
				// 調理完了演出
				{
					MinoType.FoodTemperature foodTemperature = Table.FoodTable.GetFoodTemperature(_foodID.value);
					PlayAnimation(RootType.CookingComplete, (foodTemperature == MinoType.FoodTemperature.Hot) ? "CookComp_In_Hot" : "CookComp_In_Cold");
				}

				// サウンド
				SoundManager.PlaySE((_bReleaseFood) ? "SE_TOWN_COOKING_FINISH_RELEASE" : "SE_TOWN_COOKING_FINISH_NORMAL");

				++_step;
				break;

			case 1:
				// 調理完了演出
				if ((IsPlay(RootType.CookingComplete) == false) && _count == 2)
				{
				}
				break;
			}

			// 決定ボタンの表示
			switch (_count)
			{
			case 0:
				PlayAnimation(RootType.Belt, "Belt_Buttun_Out");
				++_count;
				break;

			case 1:
				if (IsPlay(RootType.Belt) == false)
				{
					// Release foods get Eat. Ordinary foods get Next while cooks remain and Result
					// on the last one; with 3 cooks, cooks 0 and 1 show Next and cook 2 shows
					// Result.
					SetActiveButton((_bReleaseFood) ? ButtonType.Eat : (_totalCookingCount < (_cookingCount - 1)) ? ButtonType.Next : ButtonType.Result, true);
					PlayAnimation(RootType.Belt, "Belt_Buttun_In");
					++_count;
				}
				break;

			case 2:
				break;
			}
		}

		/// <summary>
		/// デモ演出：ループ演出
		/// </summary>
		private void DemoBeforeLoop()
		{
			// 決定ボタンの表示
			switch (_count)
			{
			// The belt swaps the Next button back to SkipAll while the finished dish and the
			// window are put away.
			case 0:
				PlayAnimation(RootType.Belt, "Belt_Buttun_Out");
				++_count;
				break;

			case 1:
				if (IsPlay(RootType.Belt) == false)
				{
					SetActiveButton(ButtonType.SkipAll, true);
					PlayAnimation(RootType.Belt, "Belt_Buttun_In");
					++_count;
				}
				break;

			case 2:
				break;
			}

			//アニメはこの工程で遷移
			switch (_step)
			{
			case 0:
				// 調理回数を加算
				++_totalCookingCount;
				_labelCookingCount.text = (_totalCookingCount+1).ToString();

				// レシピをリセット
				_directionList.Clear();

				//演出
				// 調理完了アニメを仕舞う
				{
					MinoType.FoodTemperature foodTemperature = Table.FoodTable.GetFoodTemperature(_foodID.value);
					PlayAnimation(RootType.CookingComplete, (foodTemperature == MinoType.FoodTemperature.Hot) ? "CookComp_Out_Hot" : "CookComp_Out_Cold");

				}
				// 栄養成分ウィンドウの縦幅を戻す
				PlayAnimation(RootType.Nutrient, "NutrientInfoWindow_Out_" + _windowLine.ToString() + "lines");
				// スコアを戻す
				foreach (var score in _scores)
				{
					score.PlayAnimation("Bonus_Hidden");
				}

				++_step;
				break;
			case 1:
				// Returns to LetsCooking only when both close animations and the button swap have
				// ended; the character and belt stay on screen for the next cook.
				if (IsPlay(RootType.CookingComplete) == false && IsPlay(RootType.Nutrient) == false && _count == 2)
				{
					// メニューに戻す
					SetPhase(Phase.LetsCooking);
				}
				break;
			}
		}

		/// <summary>
		/// デモ演出：合計結果表示直前演出
		/// </summary>
		private void DemoBeforeTotal()
		{
			// まずは次へ移る演出
			// シェフのお辞儀と吹き出しを一緒に仕舞う
			// 決定ボタンを仕舞う
			switch (_step)
			{
			case 0:
				PlayAnimation(RootType.Chara, "Chara_Out");
				// 栄養成分ウィンドウの縦幅を戻す
				PlayAnimation(RootType.Nutrient, "NutrientInfoWindow_Out_" + _windowLine.ToString() + "lines");
				// ボタンを仕舞う
				PlayAnimation(RootType.Belt, "Belt_Buttun_Out");
				// 調理完了アニメを仕舞う
				{
					MinoType.FoodTemperature foodTemperature = Table.FoodTable.GetFoodTemperature(_foodID.value);
					PlayAnimation(RootType.CookingComplete, (foodTemperature == MinoType.FoodTemperature.Hot) ? "CookComp_Out_Hot" : "CookComp_Out_Cold");
				}

				++_step;
				break;
			case 1:
				// Waits for the window, dish and belt to close. The character's Out animation is
				// not waited for.
				if (IsPlay(RootType.Nutrient) == false
				 && IsPlay(RootType.CookingComplete) == false
				 && IsPlay(RootType.Belt) == false)
				{
					SetPhase(Phase.TotalNutrient);
				}
				break;
			}
		}

		/// <summary>
		/// デモ演出：総合栄養演出
		/// </summary>
		private void DemoTotalNutrient()
		{
			switch (_step)
			{
			// Opens the summary filled in by Start and shows only Eat. This phase then stays idle
			// until Eat is pressed.
			case 0:
				RootGameObjectSetActive(RootType.TotalWindow, true);
				PlayAnimation(RootType.TotalWindow, "CookCompWindow_Open");

				// 食べるボタンのみ表示
				SetActiveButton(ButtonType.Eat, true);
				PlayAnimation(RootType.Belt, "Belt_Buttun_In");

				// サウンド
				SoundManager.PlaySE("SE_UICOMMON_WINDOW_OPEN");

				++_step;
				break;

			case 1:
				// 栄養成分ウィンドウ総合演出終了待ち
				if (IsPlay(RootType.TotalWindow) == false)
				{
					// グレードは表示
					RootGameObjectSetActive(RootType.GradeMark, true);
					// 料理画像のグレード表示
					_qualityIcon.Set(_foodID.value);
					++_step;
				}
				break;

			case 2:
				break;
			}
		}

		/// <summary>
		/// デモ演出：待機
		/// </summary>
		private void DemoWait()
		{
			// Counts down by frame time and then resumes the saved phase with _step and _count
			// already reset by NextPhase or SetPhase.
			_waitTime -= Time.deltaTime;
			if (_waitTime <= 0)
			{
				_phase = _nextPhase;
				_waitTime = 0;
				return;
			}
		}

		/// <summary>
		/// スキップ演出：オリジナリティカットイン
		/// </summary>
		private void DemoSkipOriginalityCutIn()
		{
			// シェフキャラ
			RootGameObjectSetActive(RootType.Chara, true);
			// Puts every element into its resting state at once, then replays the score rows
			// without animation so the window matches what DemoMaterialIn would have shown before
			// the originality cut-in.
			PlayAnimation(RootType.Chara, "Chara_Wait");

			// バルーン非表示
			RootGameObjectSetActive(RootType.Balloon, false);

			// 料理回数
			RootGameObjectSetActive(RootType.Belt, true);
			PlayAnimation(RootType.Belt, "Belt_Wait");

			// 料理名
			RootGameObjectSetActive(RootType.Foodname, true);
			PlayAnimation(RootType.Foodname, "FoodName_Wait");

			// 栄養成分表
			RootGameObjectSetActive(RootType.Nutrient, true);

			//ご指定の情報取得
			WorkMemoryClear();
			// 工程の追加
			if (_directionList.Count == 0)
			{
				BuildDirection();
			}

			// スコアとウィンドウを共通
			_windowLine = 0;
			// 料理正常スコア
			++_windowLine;

			// Row 0 is the base nutrient row, as in DemoWindowIn. Row numbering below follows the
			// same rules as DemoMaterialIn.
			SetScore(-1, 0, false);

			// 演出と同じ工程を作る
			for (int i = 0; i < _directionList.Count; i++)
			{
				// オリジナリティは後にやる
				ScoreType type = _directionList[i]._type;
				// Originality is left for the OriginalityCutIn phase this method jumps to, and
				// base ingredients add no score.
				if (type == ScoreType.Originality)
				{
					continue;
				}
				if (type == ScoreType.FoodNutrient)
				{
					continue;
				}

				if (type != _drawScoreType)
				{
					++_windowLine;
				}
				// Uses the same row offset and spice set-aside as DemoMaterialIn steps 3 and 4,
				// but without animation, so the rows end in the same places.
				SetScore(i, _windowLine - 1 - _setSpicesBonus, false, false);
				_scores[_windowLine - 1 - _setSpicesBonus].PlayAnimation("Bonus_Wait");

				// 香辛料なら
				if (type == ScoreType.SpicesBonus)
				{
					_setSpicesBonus = 1;
					_spicesBonusIndex = i;
				}
			}

			// Moves the spice value into the last row, as DemoMaterialIn step 8 does.
			if (_setSpicesBonus != 0)
			{
				SetScore(_spicesBonusIndex, _windowLine - 1, false, false);
				_scores[_windowLine - 1].PlayAnimation("Bonus_Wait");
			}
			// スコアを見えるように
			PlayAnimation(RootType.Nutrient, "NutrientInfoWindow_Wait_" + _windowLine.ToString() + "lines");

			// ボーナス素材を非表示にする
			RootGameObjectSetActive(RootType.Ingredient, false);

			// シェフボーナス
			RootGameObjectSetActive(RootType.CharaBonus, true);
			PlayAnimation(RootType.CharaBonus, "CharaBonus_Hidden");

			// 調理機を見えるように
			RootGameObjectSetActive(RootType.Cooking, true);
			PlayAnimation(RootType.Cooking, "Cooking_Wait");
			RootGameObjectSetActive(RootType.CookingBack, true);
			PlayAnimation(RootType.CookingBack, "CookingBack_Wait");

			// 調理完了オブジェクトOFF
			RootGameObjectSetActive(RootType.CookingComplete, false);

			// グレードマーク
			RootGameObjectSetActive(RootType.GradeMark, false);

			// 合計窓を消す
			RootGameObjectSetActive(RootType.TotalWindow, false);

			SetPhase(Phase.OriginalityCutIn);
		}

		/// <summary>
		/// スキップ演出：総合栄養まで
		/// </summary>
		private void DemoSkipTotalNutrient()
		{
			// シェフキャラ
			RootGameObjectSetActive(RootType.Chara, false);

			// バルーン非表示
			RootGameObjectSetActive(RootType.Balloon, false);

			// 料理回数
			RootGameObjectSetActive(RootType.Belt, true);
			PlayAnimation(RootType.Belt, "Belt_Buttun_Hidden");

			// 料理名
			RootGameObjectSetActive(RootType.Foodname, true);
			PlayAnimation(RootType.Foodname, "FoodName_Wait");

			// 料理回数上限に
			_totalCookingCount = _cookingCount;
			_labelCookingCount.text = _totalCookingCount.ToString();

			// 栄養成分表非表示
			RootGameObjectSetActive(RootType.Nutrient, false);

			// ボーナス素材を非表示にする
			RootGameObjectSetActive(RootType.Ingredient, false);

			// シェフボーナス
			RootGameObjectSetActive(RootType.CharaBonus, false);

			// 調理機を非表示
			RootGameObjectSetActive(RootType.Cooking, false);
			RootGameObjectSetActive(RootType.CookingBack, false);

			// カットイン
			RootGameObjectSetActive(RootType.CutIn, false);
			PlayAnimation(RootType.CutIn, "CutIn_Hidden");

			// 調理完了オブジェクトOFF
			RootGameObjectSetActive(RootType.CookingComplete, false);

			// グレードマーク
			RootGameObjectSetActive(RootType.GradeMark, false);

			// 合計窓
			RootGameObjectSetActive(RootType.TotalWindow, false);

			// Goes straight to the summary. The spice, HQ and cookware stock of the skipped cooks
			// is never used up here.
			SetPhase(Phase.TotalNutrient, 0);
		}

		/// <summary>
		/// スキップ演出：解放料理
		/// </summary>
		private void DemoSkipReleaseFood()
		{
			// シェフキャラ
			RootGameObjectSetActive(RootType.Chara, true);
			PlayAnimation(RootType.Chara, "Chara_Wait");

			// バルーン非表示
			RootGameObjectSetActive(RootType.Balloon, false);

			// 料理回数
			RootGameObjectSetActive(RootType.Belt, true);
			PlayAnimation(RootType.Belt, "Belt_Buttun_Hidden");

			// 料理名
			RootGameObjectSetActive(RootType.Foodname, true);
			PlayAnimation(RootType.Foodname, "FoodName_Wait");

			// 料理回数上限に
			_totalCookingCount = _cookingCount;
			_labelCookingCount.text = _totalCookingCount.ToString();

			// 栄養成分表
			RootGameObjectSetActive(RootType.Nutrient, true);
			// Shows the window in its release layout and ends at CookingComplete, which then shows
			// the Eat button.
			PlayAnimation(RootType.Nutrient, "NutrientInfoWindow_In_Release");

			// ボーナス素材を非表示にする
			RootGameObjectSetActive(RootType.Ingredient, false);

			// シェフボーナス
			RootGameObjectSetActive(RootType.CharaBonus, true);
			PlayAnimation(RootType.CharaBonus, "CharaBonus_Hidden");

			// 調理機を非表示
			RootGameObjectSetActive(RootType.Cooking, false);

			// 調理完了オブジェクトOFF
			RootGameObjectSetActive(RootType.CookingComplete, false);

			// グレードマーク
			RootGameObjectSetActive(RootType.GradeMark, false);

			// 合計窓
			RootGameObjectSetActive(RootType.TotalWindow, false);


			SetPhase(Phase.CookingComplete);
		}

		/// <summary>
		/// ボタン：調理を続行するを押したとき
		/// </summary>
		public void OnClickButtonNext()
		{
			// Each button that changes phase stops the looping and counter sounds first, so none
			// keeps playing into the next phase.
			StopLoopSE();

			SetPhase(Phase.BeforeLoop);
		}

		/// <summary>
		/// ボタン：調理結果を見るを押したとき
		/// </summary>
		public void OnClickButtonResult()
		{
			StopLoopSE();

			// Goes to the put-away animations before the summary, not to the summary directly.
			SetPhase(Phase.BeforeTotal);
		}

		/// <summary>
		/// ボタン：スキップを押したとき
		/// </summary>
		public void OnClickButtonSkip()
		{
			StopLoopSE();

			// Skip only acts before the point it jumps to: CookingComplete for release foods,
			// OriginalityCutIn for the rest. Presses later in the cook, or during Wait, are
			// ignored.
			if (_bReleaseFood)
			{
				if (_phase < Phase.CookingComplete)
				{
					DemoSkipReleaseFood();
				}
			}
			else
			{
				if (_phase < Phase.OriginalityCutIn)
				{
					DemoSkipOriginalityCutIn();
				}
			}
		}

		/// <summary>
		/// ボタン：全てスキップを押したとき
		/// </summary>
		public void OnClickButtonAllSkip()
		{
			StopLoopSE();

			// All Skip acts up to BeforeTotal for ordinary foods, so it also works during a
			// BeforeLoop between cooks. For release foods it does the same as Skip.
			if (_bReleaseFood)
			{
				if (_phase < Phase.CookingComplete)
				{
					DemoSkipReleaseFood();
				}
			}
			else
			{
				if (_phase < Phase.BeforeTotal)
				{
					DemoSkipTotalNutrient();
				}
			}
		}

		/// <summary>
		/// ボタン：食事するを押したとき
		/// </summary>
		public void OnClickButtonEat()
		{
			// Input goes off at once so no other button can change the phase. The scene change
			// itself runs on the next Update.
			SetEnableControl(false);
			_state = State.ChangeScene;
			_nextScene = NextScene.FoodEat;
		}

		/// <summary>
		/// ループSEを停止する
		/// </summary>
		public void StopLoopSE()
		{
			// Stops the two cooking loop sounds and the two counter sounds that TotalScoreUpdate
			// would otherwise stop when a count finishes.
			SoundManager.StopSE("SE_TOWN_COOKING_ROOP_STEAM", false);
			SoundManager.StopSE("SE_TOWN_COOKING_ROOP_CHILL", false);

			SoundManager.StopSE("SE_UICOMMON_COUNTER_01", false);
			SoundManager.StopSE("SE_TOWN_COOKING_BONUS_COUNTER", false);
		}
	}
}
