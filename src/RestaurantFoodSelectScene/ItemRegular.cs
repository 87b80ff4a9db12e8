/*
 * Fills one regular food list item: name, sprite, nutrient belt, exp, new mark, up to three
 * ingredient rows and an optional auto skill icon. Set enables both decision buttons right away
 * and only records in _bButtonEnabled whether every ingredient is owned in the needed amount.
 * SetButtonEnable applies that result, so it must run after Set for the buttons to reflect the
 * stock.
 */
using UnityEngine;

using Game;

namespace RestaurantFoodSelectScene
{
	public class ItemRegular : MonoBehaviour 
	{
		#region - Var -

		const int ingredientMax = 3;

		#endregion

		#region - SerializeFiled -

		[SerializeField]
		private UISprite _spriteIngredientBelt;
	
		[SerializeField]
		private Ingredient[] _ingredients = new Ingredient[ingredientMax];

		[SerializeField]
		private UILabel _labelExp;

		[SerializeField]
		private Game.Utility.SpriteFood _spriteFood;

		[SerializeField]
		private GameObject _newMark;

		[SerializeField]
		private UILabel _labelFoodName;

		[SerializeField]
		private GameObject _autoSkillRoot;

		[SerializeField]
		private Game.Prefab.IconCharaAutoSkill _autoSkill;

		[SerializeField]
		private UIButton _buttonDecesion;
		
		[SerializeField]
		private UIButton _buttonAutoDecesion;

		#endregion

		#region - Function -

		[System.NonSerialized]
		public uint _foodID = Defines.InvalidID;

		public void Set(uint foodID)
		{
			_foodID = foodID;
			Backup.BackupData.FoodInfo foodData = Backup.BackupData.foodInfo;

			_labelFoodName.text = Table.FoodTable.GetName(_foodID);

			_spriteFood._isDelay = true;
			_spriteFood.SetSprite(_foodID);
			_spriteIngredientBelt.spriteName = "List_Nutrient_Base_" + Table.FoodTable.GetGoodNutrientType(_foodID);

			_labelExp.text = Table.FoodTable.GetExp(_foodID).ToString();
			_newMark.SetActive(foodData.GetFoodNewMark(_foodID));
			_buttonDecesion.isEnabled = _buttonAutoDecesion.isEnabled = true;
			_bButtonEnabled = true;
			// レシピ
			int recipesNum = Table.FoodTable.GetRecipeNum(_foodID);
			for (int i = 0; i < _ingredients.Length; ++i)
			{
				// Rows beyond the recipe count are hidden. Slots 0 and 1 are underlined and slot 2
				// never is, whatever the recipe count. Example: a two-ingredient recipe shows
				// slots 0 and 1, both underlined.
				bool bActiveObject = i < recipesNum;
				_ingredients[i].gameObject.SetActive(bActiveObject);
				if( bActiveObject )
				{
					Table.FoodTable.RecipeInfo recipe = Table.FoodTable.GetRecipeInfo(_foodID, i);
					bool isSatisfied = _ingredients[i].Set(recipe._ingredientID.value, recipe._num.value, i < ingredientMax - 1);
					if( !isSatisfied )
					{
						// One short ingredient is enough to disable both buttons once
						// SetButtonEnable runs.
						_bButtonEnabled = false;
					}
				}
			}

			// チャーム
			uint charaAutoSkill = Table.FoodTable.GetCharaAutoSkill(_foodID);

			// The auto skill icon is shown only when the food's table entry holds a valid auto
			// skill ID.
			bool bMyFoodCharaAutoSkill = charaAutoSkill != Game.Defines.InvalidID;
			
			_autoSkillRoot.SetActive( bMyFoodCharaAutoSkill );
			if( bMyFoodCharaAutoSkill )
			{
				_autoSkill.SetParamater( charaAutoSkill, null );
			}
		}

		private bool _bButtonEnabled = true;
		public void SetButtonEnable()
		{
			bool isEnable = _bButtonEnabled;
			_buttonDecesion.isEnabled = isEnable;
			_buttonAutoDecesion.isEnabled = isEnable;
		}
		#endregion
	}
}
