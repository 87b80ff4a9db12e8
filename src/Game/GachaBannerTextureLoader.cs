/*
 * Gives TextureLoader the resource path for gacha banners and overrides only GetFilePath.
 */
using System;

namespace Game
{
	public class GachaBannerTextureLoader : TextureLoader<GachaBannerTextureLoader>
	{
	    protected override string GetFilePath(UInt32 tableID)
	    {
	        string filePath = String.Empty;
		
		    if (Table.ConvertID.IsValid(tableID) == true)
	        {
	            // No ID type check here; the folder and file are both named from the ID, and the
	            // file gets an "_02" suffix.
	            filePath = "Atlas/Banner/Gacha/" + Table.ConvertID.ToString(tableID) + "/" + Table.ConvertID.ToString(tableID) + "_02";
	        }

	        return filePath;
	    }
	}
}
