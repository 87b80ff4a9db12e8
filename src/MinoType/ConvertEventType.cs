/*
 * Turns an integer code into an EventType; any code of 3 or more is logged in red and returns
 * Dungeon.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [イベントタイプ]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertEventType
	{
		public static EventType Convert(int num)
		{
			// [イベントタイプ]の定義は最大3。
			if (num >= 3)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertEventType.Convert() " +
					"[イベントタイプ]の定義の変換に失敗しました。-> {0}</color>", num);
				return EventType.Dungeon;
			}

			// Codes 0 to 2 are cast unchanged.
			return (EventType)num;
		}
	}
}
