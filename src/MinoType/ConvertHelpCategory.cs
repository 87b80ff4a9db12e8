/*
 * Turns an integer code into a HelpCategory; any code of 5 or more is logged in red and returns
 * Party.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [ヘルプカテゴリ]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertHelpCategory
	{
		public static HelpCategory Convert(int num)
		{
			// [ヘルプカテゴリ]の定義は最大5。
			if (num >= 5)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertHelpCategory.Convert() " +
					"[ヘルプカテゴリ]の定義の変換に失敗しました。-> {0}</color>", num);
				return HelpCategory.Party;
			}

			// Codes 0 to 4 are cast unchanged.
			return (HelpCategory)num;
		}
	}
}
