using UnityEngine;

namespace Game
{
namespace Prefab
{
/// <summary>
/// <para>装備説明吹き出し</para>
/// </summary>
public class BalloonEquipment : BalloonBase
{
	/// <summary>
	/// 装備名ラベル
	/// </summary>
	public UILabel _labelName;

	/// <summary>
	/// 装備説明文ラベル
	/// </summary>
	public UILabel _labelText;

	/// <summary>
	/// 品質ラベル
	/// </summary>
	public UILabel _labelQuality;

	#region 外部からのイベントメソッド

	/// <summary>
	/// パラメータ設定
	/// </summary>
	/// <param name='equipmentID'>装備ID</param>
	/// <param name='qualityValue'>品質値</param>
	public void SetParameter(uint equipmentID, int qualityValue)
	{
		_labelName.text = Table.EquipmentTable.GetName(equipmentID);
		_labelText.text = Table.EquipmentTable.GetText(equipmentID);
		_labelQuality.text = qualityValue.ToString();
	}

	#endregion
}
}
}
