/*
 * Turns an integer code into an EquipmentRarity; any code of 3 or more is logged in red and falls
 * back to Rare1.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [装備品のレア度]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertEquipmentRarity
	{
		public static EquipmentRarity Convert(int num)
		{
			// [装備品のレア度]の定義は最大3。
			if (num >= 3)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertEquipmentRarity.Convert() " +
					"[装備品のレア度]の定義の変換に失敗しました。-> {0}</color>", num);
				return EquipmentRarity.Rare1;
			}

			// Codes 0 to 2 are cast unchanged to the enum.
			return (EquipmentRarity)num;
		}
	}
}
