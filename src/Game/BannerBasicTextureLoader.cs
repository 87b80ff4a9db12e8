/*
 * Resolves a banner-related table ID to a banner graphic ID, then builds the path of that banner's
 * basic atlas and the names of its sprites. GetFilePath and every sprite-name helper go through
 * GetBannerGraphicID, so they accept the same range of IDs.
 */
namespace Game
{
	//! Banner用のTextureLoader.
	public class BannerBasicTextureLoader : TextureLoader<BannerBasicTextureLoader>
	{
		//! パス取得.
		protected override string GetFilePath( uint tableID )
		{
			string filePath	= string.Empty;

			uint	bannerID	= GetBannerGraphicID( tableID );

			// The folder and file are both named from the graphic ID: an ID that converts to S
			// gives Atlas/Banner/S/S_Basic, and an invalid ID gives an empty path.
			if( Table.ConvertID.IsValid( bannerID ) )
			{
				filePath = "Atlas/Banner/" + Table.ConvertID.ToString( bannerID ) + "/" + Table.ConvertID.ToString( bannerID ) + "_Basic";
			}
            
            return filePath;
		}

		//! IDの取得.
		private static uint GetBannerGraphicID( uint tableID )
		{
			// A graphic ID is used as it is, and a banner ID is looked up directly. Any other ID
			// is first mapped to a banner ID through the table's relation lookup.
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

		//! スプライト名の取得
		public static string GetSpriteNameCommon( uint tableID )
		{
			uint bannerID = GetBannerGraphicID( tableID );
			return Table.ConvertID.ToString( bannerID ) + "_Common_L";
		}

		//! スプライト名の取得
		public static string GetSpriteNameMainS( uint tableID )
		{
			uint bannerID = GetBannerGraphicID( tableID );
			return Table.ConvertID.ToString( bannerID ) + "_Main_S";
		}

		//! スプライト名の取得
		public static string GetSpriteNameGachaS( uint tableID )
		{
			uint bannerID = GetBannerGraphicID( tableID );
			return Table.ConvertID.ToString( bannerID ) + "_Gacha_Select";
		}

		//! スプライト名の取得
		public static string GetSpriteNameArea( uint tableID )
		{
			uint bannerID = GetBannerGraphicID( tableID );
			return Table.ConvertID.ToString( bannerID ) + "_Area";
		}

		//! スプライト名の取得
		public static string GetSpriteNameRanking( uint tableID )
		{
			uint bannerID = GetBannerGraphicID( tableID );
			return Table.ConvertID.ToString( bannerID ) + "_Ranking";
		}

		//! スプライト名の取得
		public static string GetSpriteNameLoginBonus( uint tableID )
		{
			uint bannerID = GetBannerGraphicID( tableID );
			return Table.ConvertID.ToString( bannerID ) + "_Loginbonus";
		}
	}
}
