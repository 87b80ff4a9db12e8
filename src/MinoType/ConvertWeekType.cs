/*
 * Turns an integer code into a WeekType; any code of 8 or more is logged in red and returns
 * Sunday.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [曜日]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertWeekType
	{
		public static WeekType Convert(int num)
		{
			// [曜日]の定義は最大8。
			if (num >= 8)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertWeekType.Convert() " +
					"[曜日]の定義の変換に失敗しました。-> {0}</color>", num);
				return WeekType.Sunday;
			}

			// Codes 0 to 7 are cast unchanged.
			return (WeekType)num;
		}
	}
}
