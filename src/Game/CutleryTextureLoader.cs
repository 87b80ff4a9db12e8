/*
 * Supplies one shared atlas path for every cutlery table ID; GetFilePath ignores the ID it is
 * given.
 */
namespace Game
{
	public class CutleryTextureLoader : TextureLoader<CutleryTextureLoader>
	{
		/// <summary>
		/// 特別なカトラリーID
		/// </summary>
		public enum SpecialType : uint
		{
			SystemSeal1 = 4100008,		// 封じる(3つの枠にまたがる)
		}

		public CutleryTextureLoader()
			: base()
		{
		}

		protected override string GetFilePath(uint tableID)
		{
			return "Atlas/Cutlery/CutleryAllAtlas";
		}
	}
}
