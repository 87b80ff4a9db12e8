namespace Game
{
namespace Prefab
{
/// <summary>
/// <para>ショップのウィンドウ(ウィンドウマネージャーの番号)</para>
/// </summary>
public enum EvlalinWindowType
{
	FIELD_SHOP = 0,			// ショップ
	FIELD_SHOP_GEM,			// ジェム購入
	FIELD_SHOP_GOODS,		// グッズ購入
}

}
}
