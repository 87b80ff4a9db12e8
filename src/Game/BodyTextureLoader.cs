/*
 * Builds resource, asset bundle and prefab paths for body images from a table ID, switching on its
 * ID type. Character IDs use the ID itself, while GetFilePath first turns a monster ID into a
 * monster graphic ID through the monster table.
 */
namespace Game
{
	public class BodyTextureLoader : TextureLoader<BodyTextureLoader>
	{
		/** ゲームイメージ取得「Atlas/CharaBody/」または「Atlas/Monster/」＋（ID）のパスを返す。 */
	    protected override string GetFilePath( uint tableID )
	    {
			string filePath	= string.Empty;
			if( Table.ConvertID.IsValid( tableID ) )
			{
				MinoType.IDType idType	= Table.ConvertID.GetIDType( tableID );
				// ID types other than the three handled cases leave the path empty.
				switch( idType )
				{
					case MinoType.IDType.CharaID:
					case MinoType.IDType.CharaGraphicID:
					{
						filePath = "Atlas/CharaBody/" + Table.ConvertID.ToString( tableID ) + "bodyAtlas";
					} break;

					case MinoType.IDType.MonsterID:
					{
						uint	monsterGraphicID	= Table.MonsterTable.GetMonsterGraphicID( tableID );
						filePath = "Atlas/Monster/" + Table.ConvertID.ToString( monsterGraphicID ) + "setAtlas";
					} break;
				}
			}

            return filePath;
        }

		/** アセットファイルパスの取得. */
		protected override string GetAssetBundleFilePath(uint tableID)
		{
			string ret = string.Empty;

			if (Table.ConvertID.IsValid(tableID))
			{
				MinoType.IDType idType = Table.ConvertID.GetIDType(tableID);
				switch (idType)
				{
				case MinoType.IDType.CharaID:
				case MinoType.IDType.CharaGraphicID:
				{				
					ret = "Assets/Resources/Atlas/Chara/" + Table.ConvertID.ToString(tableID);
				}
					break;

				// Valid non-character IDs, monsters included, fall back to the base class path; an
				// invalid ID gives an empty string.
				default:
					ret = base.GetAssetBundleFilePath(tableID);
					break;
				}
			}

			return ret;
		}		

		/** アセットファイルパスの取得. */
		protected override string GetPrefabFilePath(uint tableID)
		{
			string ret = string.Empty;
			
			if (Table.ConvertID.IsValid(tableID))
			{
				MinoType.IDType idType = Table.ConvertID.GetIDType(tableID);
				switch (idType)
				{
				case MinoType.IDType.CharaID:
				case MinoType.IDType.CharaGraphicID:
				{				
					// The prefab name is the file name from GetFilePath plus the .prefab
					// extension.
					ret = Table.ConvertID.ToString(tableID) + "bodyAtlas.prefab";
				}
					break;
					
				default:
					ret = base.GetPrefabFilePath(tableID);
					break;
				}
			}
			
			return ret;
		}
	}
}
