/*
 * Shows an unlocked recipe's name, picture and nutrient mark, all looked up from the food table by
 * food ID.
 */
using UnityEngine;

namespace Game.Prefab
{
	/// <summary>
	/// 開発開放レシピユニットコンポーネント.
	/// </summary>
	public class RestaurantRecipeUnlockUnit : MonoBehaviour
	{

		[SerializeField]
		private UILabel _labelName;			//! レシピ名ラベル
		[SerializeField]
		private Game.Utility.SpriteFood _sprite;			//! レシピ画像スプライト
		[SerializeField]
		private UISprite _mark;		//! 栄養マーク

		/// <summary>
		/// 生成.
		/// </summary>
		private void Awake()
		{
			Evlalin.Debug.Assert( _labelName != null );
			Evlalin.Debug.Assert( _sprite != null );
			Evlalin.Debug.Assert( _mark != null );

		}
		
		/// <summary>
		/// レシピ情報設定.
		/// </summary>
		public void Set( uint foodID	//! 料理ID
		                )
		{
			_labelName.text = Table.FoodTable.GetName( foodID ) ;
			_sprite.SetSprite( foodID );
			// The mark sprite name ends with the food's nutrient type enum name.
			_mark.spriteName = "Window_Restaurant_Recipe_Unlock_Mark_" + Table.FoodTable.GetGoodNutrientType(foodID).ToString();
		}
	}
}
