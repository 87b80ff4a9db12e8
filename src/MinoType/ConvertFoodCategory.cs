/*
 * Turns an integer code into a FoodCategory; any code of 5 or more is logged in red and returns
 * Normal.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [料理カテゴリ]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertFoodCategory
	{
		public static FoodCategory Convert(int num)
		{
			// [料理カテゴリ]の定義は最大5。
			if (num >= 5)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertFoodCategory.Convert() " +
					"[料理カテゴリ]の定義の変換に失敗しました。-> {0}</color>", num);
				return FoodCategory.Normal;
			}

			// Codes 0 to 4 are cast unchanged.
			return (FoodCategory)num;
		}
	}
}
