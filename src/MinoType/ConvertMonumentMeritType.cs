using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [モニュメントメリット種別]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertMonumentMeritType
	{
		/// <summary>
		/// Codes below 2 are cast straight to the enum; 2 or above logs in red and returns Merit.
		/// </summary>
		public static MonumentMeritType Convert(int num)
		{
			// [モニュメントメリット種別]の定義は最大2。
			if (num >= 2)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertMonumentMeritType.Convert() " +
					"[モニュメントメリット種別]の定義の変換に失敗しました。-> {0}</color>", num);
				return MonumentMeritType.Merit;
			}

			return (MonumentMeritType)num;
		}
	}
}
