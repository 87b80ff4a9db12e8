/*
 * Builds the login banner Resources path Atlas/Banner/Login/<id>/<id>_01 from the ID's text, or
 * returns an empty string for an invalid ID; the other paths are left to the base loader.
 */
namespace Game
{
    public class LoginBonusBannerSTextureLoader : TextureLoader<LoginBonusBannerSTextureLoader>
    {
        protected override string GetFilePath(uint tableID)
        {
            string path = string.Empty;

            if (Table.ConvertID.IsValid(tableID) == true)
            {
                path = "Atlas/Banner/Login/" + Table.ConvertID.ToString(tableID) + "/" + Table.ConvertID.ToString(tableID) + "_01";
            }

            return path;
        }
    }
}
