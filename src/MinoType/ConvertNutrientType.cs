/*
 * Turns an integer code into a NutrientType; any code of 3 or more is logged in red and returns
 * Meat.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [栄養素の種別]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertNutrientType
	{
		public static NutrientType Convert(int num)
		{
			// [栄養素の種別]の定義は最大3。
			if (num >= 3)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertNutrientType.Convert() " +
					"[栄養素の種別]の定義の変換に失敗しました。-> {0}</color>", num);
				return NutrientType.Meat;
			}

			// Codes 0 to 2 are cast unchanged.
			return (NutrientType)num;
		}
	}
}
