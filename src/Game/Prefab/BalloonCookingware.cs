using UnityEngine;

namespace Game
{
namespace Prefab
{
/// <summary>
/// <para>調理器具説明吹き出し</para>
/// </summary>
public class BalloonCookingware : BalloonBase
{
	/// <summary>
	/// 調理器具名ラベル
	/// </summary>
	public UILabel _labelName;

	/// <summary>
	/// 調理器具説明文ラベル
	/// </summary>
	public UILabel _labelText;

	#region 外部からのイベントメソッド

	/// <summary>
	/// パラメータ設定
	/// </summary>
	/// <param name='cookwareID'>調理器具ID</param>
	public void SetParameter(uint cookwareID)
	{
		_labelName.text = Table.CookwareTable.GetName(cookwareID);
		_labelText.text = Table.CookwareTable.GetText(cookwareID);
	}

	#endregion
}
}
}
