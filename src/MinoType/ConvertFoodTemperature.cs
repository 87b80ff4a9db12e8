/*
 * Turns an integer code into a FoodTemperature; any code of 2 or more, such as 5, is logged in red
 * and returns Hot.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [料理の温度]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertFoodTemperature
	{
		public static FoodTemperature Convert(int num)
		{
			// [料理の温度]の定義は最大2。
			if (num >= 2)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertFoodTemperature.Convert() " +
					"[料理の温度]の定義の変換に失敗しました。-> {0}</color>", num);
				return FoodTemperature.Hot;
			}

			// Only codes 0 and 1 reach this cast.
			return (FoodTemperature)num;
		}
	}
}
