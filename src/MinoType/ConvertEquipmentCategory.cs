/*
 * Turns an integer code into an EquipmentCategory; any code of 10 or more is logged in red and
 * falls back to Sword.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [装備品のカテゴリ]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertEquipmentCategory
	{
		public static EquipmentCategory Convert(int num)
		{
			// [装備品のカテゴリ]の定義は最大10。
			if (num >= 10)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertEquipmentCategory.Convert() " +
					"[装備品のカテゴリ]の定義の変換に失敗しました。-> {0}</color>", num);
				return EquipmentCategory.Sword;
			}

			// Codes 0 to 9 are cast unchanged, so 4 gives the member whose value is 4.
			return (EquipmentCategory)num;
		}
	}
}
