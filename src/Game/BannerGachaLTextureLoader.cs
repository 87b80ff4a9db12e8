/*
 * Builds the path of a banner's large gacha atlas, Atlas/Banner/S/S_Gacha_L for a graphic ID whose
 * string form is S. The given ID is first resolved to a banner graphic ID exactly as in
 * BannerBasicTextureLoader.
 */
namespace Game
{
	//! Banner用のTextureLoader.
	public class BannerGachaLTextureLoader : TextureLoader<BannerGachaLTextureLoader>
	{
		//! パス取得.
		protected override string GetFilePath( uint tableID )
		{
			string filePath	= string.Empty;

			uint	bannerID	= GetBannerGraphicID( tableID );

			// An invalid ID yields an empty path.
			if( Table.ConvertID.IsValid( bannerID ) )
			{
				filePath = "Atlas/Banner/" + Table.ConvertID.ToString( bannerID ) + "/" + Table.ConvertID.ToString( bannerID ) + "_Gacha_L";
			}
            
            return filePath;
		}

		//! IDの取得.
		private static uint GetBannerGraphicID( uint tableID )
		{
			if( Table.ConvertID.IsIDType( tableID, MinoType.IDType.BannerGraphicID ) )
			{
				return tableID;
			}

			uint	bannerID;
			if( Table.ConvertID.IsIDType( tableID, MinoType.IDType.BannerID ) )
			{
				bannerID = tableID;
			}
			else
			{
				Table.BannerTable.GetIDByRelationID( tableID, out bannerID );
			}

			return Table.BannerTable.GetBannerGraphicID( bannerID );
		}
	}
}
