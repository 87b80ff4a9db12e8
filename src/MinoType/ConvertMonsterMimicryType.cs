/*
 * Turns an integer code into a MonsterMimicryType; any code of 23 or more is logged in red and
 * falls back to None.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [モンスターの擬態タイプ]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertMonsterMimicryType
	{
		public static MonsterMimicryType Convert(int num)
		{
			// [モンスターの擬態タイプ]の定義は最大23。
			if (num >= 23)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertMonsterMimicryType.Convert() " +
					"[モンスターの擬態タイプ]の定義の変換に失敗しました。-> {0}</color>", num);
				return MonsterMimicryType.None;
			}

			// Codes 0 to 22 are cast unchanged to the enum.
			return (MonsterMimicryType)num;
		}
	}
}
