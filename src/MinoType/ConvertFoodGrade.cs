/*
 * Turns an integer code into a FoodGrade; any code of 6 or more is logged in red and returns
 * Normal.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [料理グレード]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertFoodGrade
	{
		public static FoodGrade Convert(int num)
		{
			// [料理グレード]の定義は最大6。
			if (num >= 6)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertFoodGrade.Convert() " +
					"[料理グレード]の定義の変換に失敗しました。-> {0}</color>", num);
				return FoodGrade.Normal;
			}

			// Codes 0 to 5 are cast unchanged.
			return (FoodGrade)num;
		}
	}
}
