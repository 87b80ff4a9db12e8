/*
 * Turns an integer code into a LoginBonusMountType; any code of 6 or more is logged in red and
 * falls back to Silver10Days.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [ログインボーナスの台紙タイプ]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertLoginBonusMountType
	{
		public static LoginBonusMountType Convert(int num)
		{
			// [ログインボーナスの台紙タイプ]の定義は最大6。
			if (num >= 6)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertLoginBonusMountType.Convert() " +
					"[ログインボーナスの台紙タイプ]の定義の変換に失敗しました。-> {0}</color>", num);
				return LoginBonusMountType.Silver10Days;
			}

			// Codes 0 to 5 are cast unchanged to the enum.
			return (LoginBonusMountType)num;
		}
	}
}
