using UnityEngine;

namespace Game
{
namespace Prefab
{
/// <summary>
/// <para>食材吹き出し(ダンジョン内)</para>
/// </summary>
public class BalloonIngredient : BalloonBase
{
	/// <summary>
	/// 食材名ラベル
	/// </summary>
	public UILabel _labelName;

	/// <summary>
	/// 上級食材の印
	/// </summary>
	public GameObject _objectSpecial;

	#region 外部からのイベントメソッド

	/// <summary>
	/// パラメータ設定
	/// </summary>
	/// <param name='ingredientID'>食材ID</param>
	/// <param name='special'>上級食材か</param>
	public void SetParameter(uint ingredientID, bool special)
	{
		_labelName.text = Table.IngredientTable.GetName(ingredientID);
		_objectSpecial.SetActive(special);
	}

	#endregion
}
}
}
