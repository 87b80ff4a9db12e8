/*
 * Turns an integer code into an EventScoreUpdateType; any code of 3 or more is logged in red and
 * falls back to Addition.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [イベントスコアの更新タイプ]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertEventScoreUpdateType
	{
		public static EventScoreUpdateType Convert(int num)
		{
			// [イベントスコアの更新タイプ]の定義は最大3。
			if (num >= 3)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertEventScoreUpdateType.Convert() " +
					"[イベントスコアの更新タイプ]の定義の変換に失敗しました。-> {0}</color>", num);
				return EventScoreUpdateType.Addition;
			}

			// Codes 0 to 2 are cast unchanged to the enum.
			return (EventScoreUpdateType)num;
		}
	}
}
