using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [モニュメント配置種別]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertMonumentPlaceType
	{
		/// <summary>
		/// Codes below 2 are cast straight to the enum; 2 or above logs in red and returns AlwaysAppear.
		/// </summary>
		public static MonumentPlaceType Convert(int num)
		{
			// [モニュメント配置種別]の定義は最大2。
			if (num >= 2)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertMonumentPlaceType.Convert() " +
					"[モニュメント配置種別]の定義の変換に失敗しました。-> {0}</color>", num);
				return MonumentPlaceType.AlwaysAppear;
			}

			return (MonumentPlaceType)num;
		}
	}
}
