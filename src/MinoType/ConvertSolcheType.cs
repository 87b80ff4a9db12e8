/*
 * Turns an integer code into a SolcheType; any code of 3 or more is logged in red and returns
 * Meat.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [ソルシェの種別]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertSolcheType
	{
		public static SolcheType Convert(int num)
		{
			// [ソルシェの種別]の定義は最大3。
			if (num >= 3)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertSolcheType.Convert() " +
					"[ソルシェの種別]の定義の変換に失敗しました。-> {0}</color>", num);
				return SolcheType.Meat;
			}

			// Codes 0 to 2 are cast unchanged.
			return (SolcheType)num;
		}
	}
}
