/*
 * Maps a table ID to the icon locations this loader uses: a Resources path, an asset bundle folder
 * and a prefab file name, each chosen by the ID type that Table.ConvertID reports. Characters,
 * equipment, ingredients, cookware and food use per-type folders and an iconAtlas name. Dungeon
 * items use an Atlas name, and their bundle path already includes the file name. Auto skills,
 * monsters and the four buff and debuff types take their bundle and prefab paths from the base
 * TextureLoader, and an invalid ID or an unlisted type gives an empty string.
 */
namespace Game
{
	public class IconTextureLoader : TextureLoader<IconTextureLoader>
	{
        /// <summary>
        /// Overrides the base answer with true; the base class decides what that changes.
        /// </summary>
        protected override bool IsDontDestroy() { return true; }

		protected override string GetFilePath(uint tableID)
		{
			string path = string.Empty;

			if(Table.ConvertID.IsValid(tableID) == true) {
				MinoType.IDType idType = Table.ConvertID.GetIDType(tableID);

				switch(idType) {
						case MinoType.IDType.CharaID:		path = "Atlas/CharaFace/" + Table.ConvertID.ToString(tableID) + "iconAtlas";			break;
						case MinoType.IDType.CharaGraphicID:path = "Atlas/CharaFace/" + Table.ConvertID.ToString(tableID) + "iconAtlas";			break;
						case MinoType.IDType.CharaAutoSkillID:	path = "Atlas/AutoSkillIcon/" + Table.ConvertID.ToString(tableID) + "iconAtlas";	break;
						case MinoType.IDType.MonsterID:
							// モンスターデータのIDは画像のIDへ変換してあげる
							{
								// The icon is keyed by the monster's graphic ID from
								// Table.MonsterTable and not by the monster ID, so monsters that
								// share a graphic share one atlas, and the name ends in setAtlas
								// instead of iconAtlas.
								uint graphicID = Table.MonsterTable.GetMonsterGraphicID(tableID);
								path = "Atlas/Monster/" + Table.ConvertID.ToString(graphicID) + "setAtlas";
							}
							break;
						case MinoType.IDType.EquipmentID:	path = "Atlas/Equipment/" + Table.ConvertID.ToString(tableID) + "iconAtlas";		break;
						case MinoType.IDType.IngredientID:	path = "Atlas/Ingredient/" + Table.ConvertID.ToString(tableID) + "iconAtlas";		break;
						case MinoType.IDType.CookwareID:	path = "Atlas/CookingWare/" + Table.ConvertID.ToString(tableID) + "iconAtlas";		break;
						case MinoType.IDType.FoodID:		path = "Atlas/FoodIcon/" + Table.ConvertID.ToString(tableID) + "iconAtlas";			break;
						// Item atlases are named with Atlas alone, without the icon part that the
						// other types use.
						case MinoType.IDType.ItemID:		path = "Atlas/DungeonItem/" + Table.ConvertID.ToString(tableID) + "Atlas";			break;

						// The four buff and debuff types are listed but get an empty Resources
						// path, while the bundle and prefab methods below send them to the base
						// loader.
						case MinoType.IDType.PartyBuffID:	path = string.Empty;		break;
						case MinoType.IDType.PartyDebuffID:	path = string.Empty;		break;
						case MinoType.IDType.MonsterBuffID:	path = string.Empty;		break;
						case MinoType.IDType.MonsterDebuffID:path = string.Empty;		break;
				}
			}

			return path;
		}
		
		protected override string GetAssetBundleFilePath(uint tableID)
		{
			string	path = string.Empty;
			
			if(Table.ConvertID.IsValid(tableID) == true) {
				MinoType.IDType idType = Table.ConvertID.GetIDType(tableID);
				
				switch(idType) {
				// These six types keep the base loader's bundle path; CharaAutoSkillID and
				// MonsterID do so even though GetFilePath builds its own Resources path for them.
				case MinoType.IDType.CharaAutoSkillID:
                case MinoType.IDType.PartyBuffID:
                case MinoType.IDType.PartyDebuffID:
                case MinoType.IDType.MonsterID:
				case MinoType.IDType.MonsterBuffID:
				case MinoType.IDType.MonsterDebuffID:		path = base.GetAssetBundleFilePath(tableID);		break;

                case MinoType.IDType.CharaID:				path = "Assets/Resources/Atlas/CharaFace";			break;
                case MinoType.IDType.CharaGraphicID:		path = "Assets/Resources/Atlas/CharaFace";			break;
                case MinoType.IDType.EquipmentID:			path = "Assets/Resources/Atlas/Equipment";			break;
				case MinoType.IDType.CookwareID:			path = "Assets/Resources/Atlas/CookingWare";		break;
                case MinoType.IDType.IngredientID:			path = "Assets/Resources/Atlas/Ingredient";			break;
                case MinoType.IDType.FoodID:				path = "Assets/Resources/Atlas/FoodIcon";			break;
				// The other types return only a folder, but the item case adds the file stem,
				// which is the ID text plus Atlas.
				case MinoType.IDType.ItemID:				path = "Assets/Resources/Atlas/DungeonItem/" + Table.ConvertID.ToString(tableID) + "Atlas";	break;
				}
			}
			
			return path;
		}
		
		protected override string GetPrefabFilePath(uint tableID)
		{
			string	path = string.Empty;
			
			if(Table.ConvertID.IsValid(tableID) == true) {
				MinoType.IDType idType = Table.ConvertID.GetIDType(tableID);
				
				switch(idType) {
				case MinoType.IDType.CharaAutoSkillID:
				case MinoType.IDType.PartyBuffID:
				case MinoType.IDType.PartyDebuffID:
				case MinoType.IDType.MonsterID:
				case MinoType.IDType.MonsterBuffID:
				// The same six types as in GetAssetBundleFilePath defer to the base here, so for
				// them both the bundle folder and the prefab name come from TextureLoader.
				case MinoType.IDType.MonsterDebuffID:		path = base.GetPrefabFilePath(tableID);		break;

				case MinoType.IDType.CharaID:				path = Table.ConvertID.ToString(tableID) + "iconAtlas.prefab";		break;
				case MinoType.IDType.EquipmentID:			path = Table.ConvertID.ToString(tableID) + "iconAtlas.prefab";		break;
				case MinoType.IDType.FoodID:				path = Table.ConvertID.ToString(tableID) + "iconAtlas.prefab";		break;
				case MinoType.IDType.IngredientID:			path = Table.ConvertID.ToString(tableID) + "iconAtlas.prefab";		break;
				case MinoType.IDType.CookwareID:			path = Table.ConvertID.ToString(tableID) + "iconAtlas.prefab";		break;

                case MinoType.IDType.CharaGraphicID:        path = Table.ConvertID.ToString(tableID) + "iconAtlas.prefab";		break;
				// Item prefabs end in Atlas.prefab, which matches the item name used in
				// GetFilePath.
				case MinoType.IDType.ItemID:				path = Table.ConvertID.ToString(tableID) + "Atlas.prefab";			break;
				}
			}

			return path;
		}

        public IconTextureLoader()
        {

        }
	}
}
