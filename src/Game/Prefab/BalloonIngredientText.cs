using UnityEngine;

namespace Game
{
namespace Prefab
{
/// <summary>
/// <para>食材説明吹き出し(名前と説明文)</para>
/// </summary>
public class BalloonIngredientText : BalloonBase
{
	/// <summary>
	/// 食材名ラベル
	/// </summary>
	public UILabel _labelName;

	/// <summary>
	/// 食材説明文ラベル
	/// </summary>
	public UILabel _labelText;

	#region 外部からのイベントメソッド

	/// <summary>
	/// パラメータ設定
	/// </summary>
	/// <param name='ingredientID'>食材ID</param>
	public void SetParameter(uint ingredientID)
	{
		_labelName.text = Table.IngredientTable.GetName(ingredientID);
		_labelText.text = Table.IngredientTable.GetText(ingredientID);
	}

	#endregion
}
}
}
