/*
 * Turns an integer code into a LocalNotificationType; any code of 17 or more is logged in red and
 * falls back to UnFixedSolche.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [ローカルプッシュ通知タイプ]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertLocalNotificationType
	{
		public static LocalNotificationType Convert(int num)
		{
			// [ローカルプッシュ通知タイプ]の定義は最大17。
			if (num >= 17)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertLocalNotificationType.Convert() " +
					"[ローカルプッシュ通知タイプ]の定義の変換に失敗しました。-> {0}</color>", num);
				return LocalNotificationType.UnFixedSolche;
			}

			// Codes 0 to 16 are cast unchanged, so 16 is still accepted.
			return (LocalNotificationType)num;
		}
	}
}
