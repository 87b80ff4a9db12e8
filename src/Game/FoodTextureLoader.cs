/*
 * Supplies TextureLoader with the resource path, asset bundle folder and prefab name for food
 * atlases. Each method returns an empty string unless the ID is valid and of the food type.
 */
using System;

namespace Game
{
	public class FoodTextureLoader : TextureLoader<FoodTextureLoader>
	{
	    protected override string GetFilePath(UInt32 tableID)
	    {
	        string filePath = String.Empty;
		
		    if (Table.ConvertID.IsValid(tableID) == true)
	        {
		        MinoType.IDType type = Table.ConvertID.GetIDType(tableID);
		        switch (type)
		        {
		            // The resource path is the Atlas/Food folder plus the ID string with an
		            // "Atlas" suffix.
		            case MinoType.IDType.FoodID: filePath = "Atlas/Food/" + Table.ConvertID.ToString(tableID) + "Atlas"; break;
                }
	        }

	        return filePath;
	    }

	    protected override string GetAssetBundleFilePath(UInt32 tableID)
	    {
	        string filePath = String.Empty;
		
		    if (Table.ConvertID.IsValid(tableID) == true)
	        {
		        MinoType.IDType type = Table.ConvertID.GetIDType(tableID);
		        switch (type)
		        {
		            // The bundle path is the same for every food ID; only the prefab name varies.
		            case MinoType.IDType.FoodID: filePath = "Assets/Resources/Atlas/Food"; break;
                }
	        }

	        return filePath;
	    }

	    protected override string GetPrefabFilePath(UInt32 tableID)
	    {
	        string filePath = String.Empty;
		
		    if (Table.ConvertID.IsValid(tableID) == true)
	        {
		        MinoType.IDType type = Table.ConvertID.GetIDType(tableID);
		        switch (type)
		        {
		            // Names the prefab file within that bundle folder, matching the resource name
		            // plus ".prefab".
		            case MinoType.IDType.FoodID: filePath = Table.ConvertID.ToString(tableID) + "Atlas.prefab"; break;
                }
	        }

	        return filePath;
	    }
	}
}
