/*
 * Turns an integer code into a PartyParameter; any code of 23 or more is logged in red and falls
 * back to HP.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [パーティパラメータ]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertPartyParameter
	{
		public static PartyParameter Convert(int num)
		{
			// [パーティパラメータ]の定義は最大23。
			if (num >= 23)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertPartyParameter.Convert() " +
					"[パーティパラメータ]の定義の変換に失敗しました。-> {0}</color>", num);
				return PartyParameter.HP;
			}

			// Codes 0 to 22 are cast unchanged.
			return (PartyParameter)num;
		}
	}
}
