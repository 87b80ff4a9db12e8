namespace Evlalin
{
	/// <summary>
	/// 入力文字列の文字コードチェック
	/// Names typed by the player may hold only characters that the game's fonts and the server
	/// store: no control characters, no characters outside the basic plane (surrogate pairs such
	/// as emoji) and no private use characters.
	/// </summary>
	public class CharacterCodeChecker
	{
		public static bool IsValid(string text)
		{
			foreach (char c in text)
			{
				if (char.IsControl(c) || char.IsSurrogate(c))
				{
					return false;
				}
				// 外字(私用領域)
				if (c >= '\uE000' && c <= '\uF8FF')
				{
					return false;
				}
			}
			return true;
		}
	}
}
