/*
 * Placement kinds of a monument, numbered from 0; Max counts them.
 */
namespace MinoType
{
    public enum MonumentPlaceType
    {
		BelowPanel = 0,//パネルの下に配置
		AlwaysAppear,//常時出現
		
		Max
    }
}
