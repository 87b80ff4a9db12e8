/*
 * Turns an integer code into a LoginBonusHaloType; any code of 3 or more is logged in red and
 * falls back to Normal.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [ログインボーナスの後光タイプ]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertLoginBonusHaloType
	{
		public static LoginBonusHaloType Convert(int num)
		{
			// [ログインボーナスの後光タイプ]の定義は最大3。
			if (num >= 3)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertLoginBonusHaloType.Convert() " +
					"[ログインボーナスの後光タイプ]の定義の変換に失敗しました。-> {0}</color>", num);
				return LoginBonusHaloType.Normal;
			}

			// Codes 0 to 2 are cast unchanged to the enum.
			return (LoginBonusHaloType)num;
		}
	}
}
