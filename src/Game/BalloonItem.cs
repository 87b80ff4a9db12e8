using UnityEngine;

namespace Game
{
namespace Prefab
{
/// <summary>
/// <para>アイテム説明吹き出し</para>
/// </summary>
public class BalloonItem : BalloonBase
{
	/// <summary>
	/// アイテム名ラベル
	/// </summary>
	public UILabel _labelName;

	/// <summary>
	/// アイテム説明文ラベル
	/// </summary>
	public UILabel _labelText;

	#region 外部からのイベントメソッド

	/// <summary>
	/// パラメータ設定
	/// </summary>
	/// <param name='itemID'>アイテムID</param>
	public void SetParameter(uint itemID)
	{
		// Name and text are read from the item table by the same ID, so both labels always
		// describe one item.
		_labelName.text = Table.ItemTable.GetName(itemID);
		_labelText.text = Table.ItemTable.GetText(itemID);
	}

	#endregion
}

}
}
