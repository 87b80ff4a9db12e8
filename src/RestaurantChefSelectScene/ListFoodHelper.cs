/*
 * Fills one food's display on the chef select screen: name, nutrient total, nutrient belt, food
 * sprite and up to RecipeMax cooking-method marks. SetFood reads the food tables and computes the
 * nutrient gain through RestaurantCalculate using the restaurant's cook management character. It
 * colours that value by comparing it with the food's experience entry. The cooking methods are
 * first copied into CookRecipe's fixed-length table, and that table then decides which mark
 * sprites are shown and what they display.
 */
using UnityEngine;
using Table;
using MinoType;
using PlayData;
using Evlalin;
using Game;

//-------------------------------------------------------------
//
//ListFoodHelper
//
//-------------------------------------------------------------
namespace RestaurantChefSelectScene
{
    public class ListFoodHelper : MonoBehaviour
    {
        //------------------------------------------
        //
        //public
        //
        //------------------------------------------

        //定数(const)
        public const int RecipeMax = 3;

        //構造体
        public struct CookRecipe
        {
            [System.NonSerialized]
            public MinoType.CookCategory[] typeTbl;

            /// <summary>
            /// Allocates a fresh array of RecipeMax entries, each holding the enum's zero value, so
            /// entries from a previous food never carry over. It must run before typeTbl is
            /// written.
            /// </summary>
            public void Initialize()
            {
                this.typeTbl = new MinoType.CookCategory[RecipeMax];
            }
        }

        //------------------------------------------

        //private

        //構造体

        [System.Serializable]
        struct FoodProperty
        {
            [SerializeField]
            [Tooltip("料理名ラベル")]
            public UILabel labelFoodName;

            [Tooltip("獲得栄養素値ラベル")]
            [SerializeField]
            public UILabel labelExperienceNum;

            [Tooltip("料理スプライト")]
            [SerializeField]
            public Game.Utility.SpriteFood spriteFood;

            /// <summary>
            /// Needs at least RecipeMax entries, because SetFood indexes one sprite per table slot.
            /// </summary>
            [Tooltip("調理法スプライト")]
            [SerializeField]
            public UISprite[] spriteRecipe;

            [Tooltip("栄養素ベルト")]
            [SerializeField]
            public UISprite spriteBelt;

            [Space(5.0f)]
            [Tooltip("レベル最大時の表示ベース色")]
            [SerializeField]
            [ColorUsage(true)]
            public Color _colorBaseBoost;

            [Tooltip("レベル最大時の表示上端色")]
            [SerializeField]
            [ColorUsage(true)]
            public Color _colorGradientTopBoost;

            [Tooltip("レベル最大時の表示下端色")]
            [SerializeField]
            [ColorUsage(true)]
            public Color _colorGradientBottomBoost;

            [Tooltip("レベル最大時の表示エフェクト色")]
            [SerializeField]
            [ColorUsage(true)]
            public Color _colorEffectBoost;
        }

        //変数(SerializeField)
        [ColorUsage(true)] [SerializeField] public Color _colorBaseNutrientEqual;
        [ColorUsage(true)] [SerializeField] public Color _colorEffectNutrientEqual;

        /// <summary>
        /// The Upper pair colours a nutrient total at or above the food's experience value, and the
        /// Equal pair colours anything below it.
        /// </summary>
        [ColorUsage(true)] [SerializeField] public Color _colorBaseNutrientUpper;
        [ColorUsage(true)] [SerializeField] public Color _colorEffectNutrientUpper;





        //変数(private)
        [SerializeField]
        private Root _rootScript;
        [SerializeField]
        private FoodProperty _foodProperty;


        //変数(NonSerialized)
        [System.NonSerialized] public CookRecipe _cookRecipe;

        //------------------------------------------
        //
        //関数
        //
        //------------------------------------------

        //------------------------------------------
        //
        //overrode
        //
        //------------------------------------------

        public void SetFood(uint foodID)
        {
            // Reset first; the loop below then writes every slot.
            _cookRecipe.Initialize();
            // An invalid ID falls back to the table's first food, so the labels and sprites below
            // always get a real entry.
            if (foodID == Defines.InvalidID)
            {
                Evlalin.Debug.LogWarning("This FoodID is Invalid ID!!");
                foodID = FoodTable.GetID(0);
            }
            _foodProperty.labelFoodName.text = FoodTable.GetName(foodID);

            //材料を投入料理の材料リストから抜き取る。
            int foodLength = 0;

            FoodTable.RecipeInfo recipe = null;

            // foodLength is the sum of ingredient counts over all recipe entries. For example,
            // entries of 2 and 3 give 5.
            for (int i = 0, e = FoodTable.GetRecipeNum(foodID); i < e; i++)
            {
                recipe = FoodTable.GetRecipeInfo(foodID, i);
                foodLength += recipe._num.value;
            }

            //料理の栄養素を取得
            Backup.BackupData.MyCookwareInfo.MyCookware cookware = new Backup.BackupData.MyCookwareInfo.MyCookware();
            // The calculation gets a cookware entry with an invalid ID and a count of 0, a food
            // count of 1, and zero for the remaining numeric arguments.
            cookware.cookwareID.value = Defines.InvalidID;
            cookware.number.value = 0;
            Game.Utility.RestaurantCalculate.FinaleNutrientExperience finale;
            finale = Game.Utility.RestaurantCalculate.CalclateGetNutrient(Backup.BackupData.restaurantInfo.cookManagementCharaID, new Evlalin.ValueUInt(foodID), 1, foodLength, 0, cookware, 0, 0);

            _foodProperty.labelExperienceNum.text = finale._totalNutrientNum.ToString();
            // The comparison includes equality, so a total that exactly meets the food's
            // experience entry uses the upper colours.
            if (finale._totalNutrientNum >= FoodTable.GetExp(foodID))
            {
                _foodProperty.labelExperienceNum.color = _colorBaseNutrientUpper;
                _foodProperty.labelExperienceNum.effectColor = _colorEffectNutrientUpper;
            }
            else
            {
                _foodProperty.labelExperienceNum.color = _colorBaseNutrientEqual;
                _foodProperty.labelExperienceNum.effectColor = _colorEffectNutrientEqual;
            }

            MinoType.GoodNutrientType goodNutrient = FoodTable.GetGoodNutrientType(foodID);
            // A nutrient type not listed here keeps the belt's previous sprite name.
            switch (goodNutrient)
            {
                case MinoType.GoodNutrientType.Vegeta:
                    _foodProperty.spriteBelt.spriteName = "List_Nutrient_Base_Vegeta";
                    break;

                case MinoType.GoodNutrientType.Fish:
                    _foodProperty.spriteBelt.spriteName = "List_Nutrient_Base_Fish";
                    break;

                case MinoType.GoodNutrientType.Meat:
                    _foodProperty.spriteBelt.spriteName = "List_Nutrient_Base_Meat";
                    break;

                case MinoType.GoodNutrientType.Balance:
                    _foodProperty.spriteBelt.spriteName = "List_Nutrient_Base_Balance";
                    break;
            }


            //参照先調理法リストを取得
            int cookCategoryLen = FoodTable.GetCookCategoryNum(foodID);
            // Slots beyond the food's category count become None. For example, two categories fill
            // slots 0 and 1 and set slot 2 to None.
            for (int i = 0; i < RecipeMax; i++)
            {
                if (i >= cookCategoryLen)
                {
                    _cookRecipe.typeTbl[i] = MinoType.CookCategory.None;
                    continue;
                }
                _cookRecipe.typeTbl[i] = FoodTable.GetCookCategory(foodID, i);
            }

            //料理を生成
            _foodProperty.spriteFood.SetSprite(foodID);

            //スプライトの配置...
            int arrayCnt = 0;

            //調理法の種類によってマークを変化させる
            foreach (MinoType.CookCategory index in _cookRecipe.typeTbl)
            {
                // arrayCnt follows the table slot, so mark i shows category i. None hides that
                // mark, while a category missing from the switch leaves it visible with its
                // previous sprite.
                if (index != MinoType.CookCategory.None)
                {
                    _foodProperty.spriteRecipe[arrayCnt].gameObject.SetActive(true);
                    switch (index)
                    {
                        case MinoType.CookCategory.Bake:
                            _foodProperty.spriteRecipe[arrayCnt].spriteName = "Mark_Bake";
                            break;
                        case MinoType.CookCategory.Boil:
                            _foodProperty.spriteRecipe[arrayCnt].spriteName = "Mark_Boil";
                            break;
                        case MinoType.CookCategory.Mix:
                            _foodProperty.spriteRecipe[arrayCnt].spriteName = "Mark_Mix";
                            break;
                        case MinoType.CookCategory.Fry:
                            _foodProperty.spriteRecipe[arrayCnt].spriteName = "Mark_Fly";
                            break;
                        case MinoType.CookCategory.Setout:
                            _foodProperty.spriteRecipe[arrayCnt].spriteName = "Mark_Setout";
                            break;
                        case MinoType.CookCategory.Simmer:
                            _foodProperty.spriteRecipe[arrayCnt].spriteName = "Mark_Simmer";
                            break;
                    }
                }
                else
                {
                    _foodProperty.spriteRecipe[arrayCnt].gameObject.SetActive(false);
                }
                arrayCnt++;

            }

        }

        // Use this for initialization
        void Start()
        {
        }


        // Update is called once per frame
        void Update()
        {
        }
    }
}
