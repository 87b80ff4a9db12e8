/*
 * Turns an integer code into a FloorType; any code of 4 or more is logged in red and returns
 * Normal.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [フロア種別]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertFloorType
	{
		public static FloorType Convert(int num)
		{
			// [フロア種別]の定義は最大4。
			if (num >= 4)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertFloorType.Convert() " +
					"[フロア種別]の定義の変換に失敗しました。-> {0}</color>", num);
				return FloorType.Normal;
			}

			// Codes 0 to 3 are cast unchanged.
			return (FloorType)num;
		}
	}
}
