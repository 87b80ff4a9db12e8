using Evlalin;

namespace Game.Store
{
	/// <summary>
	/// アイテム購入処理のコールバック型
	/// </summary>
	/// <param name="bSuccess">処理に成功したか</param>
	public delegate void PurchaseItemCallback(bool bSuccess,
		ValueInt totalGem,
		ValueInt paidGem,
		ValueInt freeGem);
}
