/*
 * Shows the total nutrient value expected for the current restaurant cooking choices and passes
 * the full calculation to the character panel. Initialize picks the base sprite for a nutrient
 * type and runs CalculateNutrient. That method reads the selected food and cookware from play data
 * and the counts from the sibling helpers and the root, stores the result in LastExpResult, and
 * writes its display total to the label.
 */
using UnityEngine;

namespace RestaurantIngredientSelectScene
{
    public class AcpuisitionNutrientHelper : MonoBehaviour
    {
		public enum IngredientType
		{
			Vegeta,
			Fish,
			Meat,
			Balance,

			Max
		}

		[SerializeField]
		[Tooltip("ルートスクリプト")]
		private Root _rootScript;

		[SerializeField]
		[Tooltip("")]
		private CookingCountHelper _componentCookingCount;

		[SerializeField]
		[Tooltip("")]
		private SpiceSelectHelper _componentSpiceSelect;

		[SerializeField]
		[Tooltip("")]
		private CharaSelectHelper _componentCharaSelect;

		[SerializeField]
		[Tooltip("")]
		private CookingWareSelectHelper _componentCookingWareSelect;

		[SerializeField]
		[Tooltip("")]
		private MaxTextHelper _componentMaxText;
    
		[Header("●Object Property")]
		[SerializeField]
		[Tooltip("スプライト名のベース")]
		private string _nameSpriteBase="Nutrient_Base_";

		[SerializeField]
		[Tooltip("スプライト")]
		private UISprite _spriteBase;

		[SerializeField]
		[Tooltip("総栄養素値ラベル")]
		private UILabel _labelNum;
    
		[System.NonSerialized]
		private string[ ] _nameFormatTable=null;

		private MinoType.GoodNutrientType _nutrintType=MinoType.GoodNutrientType.Max;

		private int _nutrientNum;

		public Game.Utility.RestaurantCalculate.FinaleNutrientExperience LastExpResult
        {
		    get; set;
		}

		public void Initialize( MinoType.GoodNutrientType type ,int nutrientNum  )
		{
			_nutrintType = type;
			_nutrientNum =	nutrientNum;
			if( _nameFormatTable ==null )
			{
				// Built once and indexed by the numeric nutrient type, so with the default base
				// name, value 0 gives Nutrient_Base_Meat; the order of entries here decides the
				// sprite, not the IngredientType order.
				_nameFormatTable=new string[(int)IngredientType.Max]
				{
					"Meat"
					,"Fish"
					,"Vegeta"
					,"Balance"
				};
			}
	        _spriteBase.spriteName = _nameSpriteBase+ _nameFormatTable[(int)_nutrintType];
			// The nutrientNum argument is replaced right away by the calculated total through
			// SetNutrientNum.
			CalculateNutrient();
		}

		public void CalculateNutrient()
		{
			Backup.BackupData.MyCookwareInfo myCookwareInfo = Backup.BackupData.myCookwareInfo;
			
			Backup.BackupData.MyCookwareInfo.MyCookware cookwareDataInfo;
			PlayData.MenuData.RestaurantInfo restaurantInfo = PlayData.MenuData.GetRestaurantInfo();
			// If the selected cookware is not owned, a placeholder with InvalidID and count 0 is
			// passed instead.
			if( myCookwareInfo.IsExistCookwareID( restaurantInfo.selectCookingWareID.value ) )
			{
				cookwareDataInfo = Backup.BackupData.myCookwareInfo.slots[PlayData.MenuData.GetRestaurantInfo().selectCookingWareID];
			}
			else
			{
				 cookwareDataInfo = new Backup.BackupData.MyCookwareInfo.MyCookware();
				cookwareDataInfo.cookwareID.value = Game.Defines.InvalidID;
				cookwareDataInfo.number.value = 0;
			}

			// The inputs are the cook character, the selected food, the cooking count, the normal
			// and HQ ingredient totals, the cookware, the cookware count and the spice count.
			LastExpResult =Game.Utility.RestaurantCalculate.CalclateGetNutrient(
                Backup.BackupData.restaurantInfo.cookManagementCharaID
                , PlayData.MenuData.GetRestaurantInfo().selectFoodID
			    , _componentCookingCount.CookingNum
			    , _rootScript.GetUseTotalNumIngredient()
				, _rootScript.GetUseTotalNumIngredientHQ()
				, cookwareDataInfo
				,  _componentCookingWareSelect.SelectUseWareNum
			    , _componentSpiceSelect.SelectSpiceNum
				);

			int totalPerfectNutrient = LastExpResult._displayAllNutrient;
			SetNutrientNum( totalPerfectNutrient );
			// The eating character is built from its management ID and passed, with the same
			// result, to the character panel.
			_componentCharaSelect.SetCharacter(
				Game.Character.CreateFromManagementChara(
					Backup.BackupData.restaurantInfo.eatManagementCharaID.value, null)
				, LastExpResult
			);
           
		}

		public void SetNutrientNum( int nutrientNum )
		{
			_nutrientNum = nutrientNum;
			// Plain decimal text, e.g. 1234 shows as 1234.
			_labelNum.text = string.Format("{0}",_nutrientNum);
		}

        // Use this for initialization
        void Start()
        {
			// Gives LastExpResult a newly constructed value before any calculation runs.
			LastExpResult = new Game.Utility.RestaurantCalculate.FinaleNutrientExperience();
          
        }
    
        // Update is called once per frame
        void Update()
        {
        }

    }
}
