/*
 * Turns an integer code into a PartyTarget; any code of 7 or more is logged in red and returns
 * SkillPlayer.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [パーティ対象]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertPartyTarget
	{
		public static PartyTarget Convert(int num)
		{
			// [パーティ対象]の定義は最大7。
			if (num >= 7)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertPartyTarget.Convert() " +
					"[パーティ対象]の定義の変換に失敗しました。-> {0}</color>", num);
				return PartyTarget.SkillPlayer;
			}

			// Codes 0 to 6 are cast unchanged.
			return (PartyTarget)num;
		}
	}
}
