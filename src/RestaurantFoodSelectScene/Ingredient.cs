/*
 * Fills one recipe row with an ingredient's name, nutrient icon, owned count and required count,
 * colouring the owned count by whether it covers the need.
 */
using UnityEngine;

namespace RestaurantFoodSelectScene
{
	public class Ingredient : MonoBehaviour 
	{
		#region - SerializeFiled -

		[SerializeField]
		private UISprite _spriteIcon;

		[SerializeField]
		private UILabel _labelIngredientName;
	
		[SerializeField]
		private UILabel _labelHaveNum;

		[SerializeField]
		private UILabel _labelNeedNum;

		[SerializeField]
		private GameObject _underLineRoot;

		[SerializeField]
		private Evlalin.ProgramText _programText = null;

		#endregion

		#region - Static -

		private readonly Color colorOK = new Color32(71, 38, 17, 255);
		private readonly Color colorErr = new Color32(214, 0, 0, 255);

		#endregion

		#region - Function -

		public bool Set( uint ingredientID, int needCount, bool bUnderLine )
		{
			_labelIngredientName.text = Table.IngredientTable.GetName( ingredientID );
			_spriteIcon.spriteName = "Nutrient_" + Table.IngredientTable.GetGoodNutrientType( ingredientID );
			int haveNum = GetNum( ingredientID );
			// Example: 2 owned against 3 needed gives false and colorErr; 3 or more owned gives
			// true and colorOK.
			bool bResult = haveNum >= needCount;
			_labelHaveNum.text = haveNum.ToString();
			_labelHaveNum.color = bResult ? colorOK : colorErr;
			// Text 0 is a format string that receives the required count.
			_labelNeedNum.text = string.Format( _programText.GetText(0), needCount );

			_underLineRoot.SetActive( bUnderLine );

			return bResult;
		}

		private int GetNum( uint ingredientID )
		{
			// The owned count is normal plus HQ stock, or 0 when the ingredient ID has no entry.
			int result = 0;
			if( Backup.BackupData.myIngredientInfo.IsExistIngredientID( ingredientID ) )
			{
				result += Backup.BackupData.myIngredientInfo.GetMyIngredientNumNormal( ingredientID );
				result += Backup.BackupData.myIngredientInfo.GetMyIngredientNumHQ( ingredientID );
			}
			return result;
		}
		#endregion
	}
}
