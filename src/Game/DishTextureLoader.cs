/*
 * Builds resource paths for dish textures from a table ID. It returns an empty string when the ID
 * is invalid or is not a dish type.
 */
namespace Game
{
	using UnityEngine;

	public class DishTextureLoader : TextureLoader<DishTextureLoader>
	{
		public DishTextureLoader()
			: base()
		{
		}

		protected override string GetFilePath(uint tableID)
		{
			string filePath = string.Empty;

			if (Table.ConvertID.IsValid(tableID) == true)
			{
				MinoType.IDType idType = Table.ConvertID.GetIDType(tableID);

				switch (idType)
				{
				case MinoType.IDType.DishID:
					// For a dish ID whose converted string is S, this yields "Atlas/Dish/SAtlas".
					// The prefab name below uses the same S as "SAtlas.prefab".
					filePath = "Atlas/Dish/" + Table.ConvertID.ToString(tableID) + "Atlas";
					break;
				}
			}

			return filePath;
		}

		protected override string GetAssetBundleFilePath(uint tableID)
		{
			string filePath = string.Empty;

			if (Table.ConvertID.IsValid(tableID) == true)
			{
				MinoType.IDType idType = Table.ConvertID.GetIDType(tableID);

				switch (idType)
				{
				case MinoType.IDType.DishID:
					// Every dish uses this same asset bundle folder, unlike the per-ID names built
					// above and below.
					filePath = "Assets/Resources/Atlas/Dish";
					break;
				}
			}

			return filePath;
		}

		protected override string GetPrefabFilePath(uint tableID)
		{
			string filePath = string.Empty;

			if (Table.ConvertID.IsValid(tableID) == true)
			{
				MinoType.IDType idType = Table.ConvertID.GetIDType(tableID);

				switch (idType)
				{
				case MinoType.IDType.DishID:
					filePath = Table.ConvertID.ToString(tableID) + "Atlas.prefab";
					break;
				}
			}

			return filePath;
		}
	}
}
