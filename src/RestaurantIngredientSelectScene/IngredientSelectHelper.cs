using UnityEngine;

namespace RestaurantIngredientSelectScene {
    /// <summary>
    /// 料理名の表示を制御する
    /// </summary>
    public class IngredientSelectHelper : MonoBehaviour {
        [SerializeField]
        [Tooltip("")]
        UILabel _labelFoodName;
        // Use this for initialization
        void Start () {
	    }

        /// <summary>
        /// 料理名からテーブル呼び出して名前をセット
        /// </summary>
        /// <param name="foodID">Food I.</param>
        public void SetFood(uint foodID){
            // The name comes from the food table for the given ID.
            _labelFoodName.text = Table.FoodTable.GetName(foodID);
        }
	    // Update is called once per frame
	    void Update () {
	        
        }
    }
}
