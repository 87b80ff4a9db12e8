/*
 * Turns an integer code into an EquipmentType; any code of 2 or more is logged in red and falls
 * back to Weapon.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [装備品の種別]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertEquipmentType
	{
		public static EquipmentType Convert(int num)
		{
			// [装備品の種別]の定義は最大2。
			if (num >= 2)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertEquipmentType.Convert() " +
					"[装備品の種別]の定義の変換に失敗しました。-> {0}</color>", num);
				return EquipmentType.Weapon;
			}

			// Only codes 0 and 1 reach this cast.
			return (EquipmentType)num;
		}
	}
}
