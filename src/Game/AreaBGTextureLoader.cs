/*
 * Maps a dungeon background graphic ID to its atlas resource path and sprite name, both built from
 * the ID's string form in Table.ConvertID.
 */
namespace Game
{
	public class AreaBGTextureLoader : TextureLoader<AreaBGTextureLoader>
	{
		/** ゲームイメージ取得「Atlas/DungeonBg/」＋（ConvertID）のパスを返す。 */
	    protected override string GetFilePath( uint graphicID )
	    {
			string filePath = string.Empty;
			// An invalid ID gives an empty path.
			if( Table.ConvertID.IsValid( graphicID ) )
			{
				filePath = "Atlas/DungeonBg/" + Table.ConvertID.ToString( graphicID ) + "Atlas";
			}

            return filePath;
        }
		
		//! AreaのIDからSpriteの名前を取得
		public static string GetSpriteName( uint graphicID )
		{
			return Table.ConvertID.ToString( graphicID );
		}
	}
}
