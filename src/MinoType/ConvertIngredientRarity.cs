/*
 * Turns an integer code into an IngredientRarity; any code of 14 or more is logged in red and
 * returns Rare1.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [食材のレア度]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertIngredientRarity
	{
		public static IngredientRarity Convert(int num)
		{
			// [食材のレア度]の定義は最大14。
			if (num >= 14)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertIngredientRarity.Convert() " +
					"[食材のレア度]の定義の変換に失敗しました。-> {0}</color>", num);
				return IngredientRarity.Rare1;
			}

			// Codes 0 to 13 are cast unchanged to the enum.
			return (IngredientRarity)num;
		}
	}
}
