using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [マス条件]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertSquareTarget
	{
		/// <summary>
		/// Codes 0 to 15 are cast straight to the enum; 16 or above logs in red and returns All.
		/// </summary>
		public static SquareTarget Convert(int num)
		{
			// [マス条件]の定義は最大16。
			if (num >= 16)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertSquareTarget.Convert() " +
					"[マス条件]の定義の変換に失敗しました。-> {0}</color>", num);
				return SquareTarget.All;
			}

			return (SquareTarget)num;
		}
	}
}
