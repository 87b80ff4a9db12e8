/*
 * Gives TextureLoader three locations for a character face icon from a table ID: a Resources path
 * under Atlas/CharaFaceS, the asset bundle folder, and a prefab file name. Each method checks the
 * ID with Table.ConvertID.IsValid and then reads its type. Only character and character graphic
 * IDs get a path, both built the same way from the ID's text and an iconSAtlas suffix. Any other
 * type, or an invalid ID, gives an empty string.
 */
namespace Game
{
	public class IconSTextureLoader : TextureLoader<IconSTextureLoader>
	{
		protected override string GetFilePath(uint tableID)
		{
			string path = string.Empty;

			// An invalid ID skips the switch, and an unlisted type passes through it unmatched, so
			// both cases leave path as the empty string set above.
			if(Table.ConvertID.IsValid(tableID) == true) {
				MinoType.IDType idType = Table.ConvertID.GetIDType(tableID);

				switch(idType) {
						case MinoType.IDType.CharaID:		path = "Atlas/CharaFaceS/" + Table.ConvertID.ToString(tableID) + "iconSAtlas";		break;
						case MinoType.IDType.CharaGraphicID:path = "Atlas/CharaFaceS/" + Table.ConvertID.ToString(tableID) + "iconSAtlas";		break;
				}
			}

			return path;
		}
        protected override string GetAssetBundleFilePath(uint tableID)
        {
            string path = string.Empty;

            if (Table.ConvertID.IsValid(tableID) == true)
            {
                MinoType.IDType idType = Table.ConvertID.GetIDType(tableID);

                switch (idType)
                {
                    case MinoType.IDType.CharaID:         path = "Assets/Resources/Atlas/CharaFaceS"; break;
                    case MinoType.IDType.CharaGraphicID:  path = "Assets/Resources/Atlas/CharaFaceS"; break;
                }
            }

            return path;
        }
        protected override string GetPrefabFilePath(uint tableID)
        {
            string path = string.Empty;

            if (Table.ConvertID.IsValid(tableID) == true)
            {
                MinoType.IDType idType = Table.ConvertID.GetIDType(tableID);

                switch (idType)
                {
                    case MinoType.IDType.CharaID:           path = Table.ConvertID.ToString(tableID) + "iconSAtlas.prefab"; break;
                    case MinoType.IDType.CharaGraphicID:    path = Table.ConvertID.ToString(tableID) + "iconSAtlas.prefab"; break;
                }
            }

            return path;
        }

        public IconSTextureLoader()
        {

        }
	}
}
