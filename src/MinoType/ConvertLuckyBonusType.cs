/*
 * Turns an integer code into a LuckyBonusType; any code of 14 or more is logged in red and falls
 * back to DropAll.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [ラッキーボーナスタイプ]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertLuckyBonusType
	{
		public static LuckyBonusType Convert(int num)
		{
			// [ラッキーボーナスタイプ]の定義は最大14。
			if (num >= 14)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertLuckyBonusType.Convert() " +
					"[ラッキーボーナスタイプ]の定義の変換に失敗しました。-> {0}</color>", num);
				return LuckyBonusType.DropAll;
			}

			// Codes 0 to 13 are cast unchanged to the enum.
			return (LuckyBonusType)num;
		}
	}
}
