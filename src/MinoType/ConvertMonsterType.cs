/*
 * Turns an integer code into a MonsterType; any code of 7 or more is logged in red and returns
 * Beast.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [モンスターの種別]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertMonsterType
	{
		public static MonsterType Convert(int num)
		{
			// [モンスターの種別]の定義は最大7。
			if (num >= 7)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertMonsterType.Convert() " +
					"[モンスターの種別]の定義の変換に失敗しました。-> {0}</color>", num);
				return MonsterType.Beast;
			}

			// Codes 0 to 6 are cast unchanged.
			return (MonsterType)num;
		}
	}
}
