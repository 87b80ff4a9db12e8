
/*
 * Builds three path strings for loading a character's bust-up atlas from a table ID: a load path
 * under "Atlas/CharaBustUp/", an asset bundle path under "Assets/Resources/Atlas/Chara/", and a
 * prefab file name. Each override checks that the ID is valid, accepts only character IDs or
 * character-graphic IDs, and otherwise returns an empty string.
 */
namespace Game
{
    public class BustUpTextureLoader : TextureLoader<BustUpTextureLoader>
    {
        public BustUpTextureLoader()
        {
        }

        protected override string GetFilePath(uint tableID)
        {
            // An empty string is returned for invalid IDs and for any other ID type, so callers
            // must treat an empty result as "no path".
            string filePath = string.Empty;

            if (Table.ConvertID.IsValid(tableID))
            {
                MinoType.IDType type = Table.ConvertID.GetIDType(tableID);
                switch (type)
                {
                    case MinoType.IDType.CharaID:
                    case MinoType.IDType.CharaGraphicID:
                        // There is no separator before "bustupAtlas", so the suffix is joined
                        // directly onto the ID's string form.
                        filePath = "Atlas/CharaBustUp/" + Table.ConvertID.ToString(tableID) + "bustupAtlas";
                        break;
                }
            }

            return filePath;
        }

        protected override string GetAssetBundleFilePath(uint tableID)
        {
            string filePath = string.Empty;

            if (Table.ConvertID.IsValid(tableID))
            {
                MinoType.IDType type = Table.ConvertID.GetIDType(tableID);
                switch (type)
                {
                    case MinoType.IDType.CharaID:
                    case MinoType.IDType.CharaGraphicID:
                        // Unlike the other two paths, this one uses the "Chara" folder and adds no
                        // "bustupAtlas" suffix.
                        filePath = "Assets/Resources/Atlas/Chara/"
                                    + Table.ConvertID.ToString(tableID);
                        break;
                }
            }

            return filePath;
        }

        protected override string GetPrefabFilePath(uint tableID)
        {
            string filePath = string.Empty;

            if (Table.ConvertID.IsValid(tableID))
            {
                MinoType.IDType type = Table.ConvertID.GetIDType(tableID);
                switch (type)
                {
                    case MinoType.IDType.CharaID:
                    case MinoType.IDType.CharaGraphicID:
                        // This is a bare file name with no folder, so the caller must supply the
                        // directory.
                        filePath = Table.ConvertID.ToString(tableID) + "bustupAtlas.prefab";
                        break;
                }
            }

            return filePath;
        }
    }
}
