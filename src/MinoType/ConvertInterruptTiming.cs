using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [誘因発動の発動タイミング]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertInterruptTiming
	{
		/// <summary>
		/// Codes 0 to 120 are cast straight to the enum; 121 or above logs in red and returns None.
		/// </summary>
		public static InterruptTiming Convert(int num)
		{
			// [誘因発動の発動タイミング]の定義は最大121。
			if (num >= 121)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertInterruptTiming.Convert() " +
					"[誘因発動の発動タイミング]の定義の変換に失敗しました。-> {0}</color>", num);
				return InterruptTiming.None;
			}

			return (InterruptTiming)num;
		}
	}
}
