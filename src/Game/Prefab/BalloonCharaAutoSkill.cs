using UnityEngine;

namespace Game
{
namespace Prefab
{
/// <summary>
/// <para>キャラ自動スキル説明吹き出し</para>
/// </summary>
public class BalloonCharaAutoSkill : BalloonBase
{
	/// <summary>
	/// スキル名ラベル
	/// </summary>
	public UILabel _labelName;

	/// <summary>
	/// スキル説明文ラベル
	/// </summary>
	public UILabel _labelText;

	#region 外部からのイベントメソッド

	/// <summary>
	/// パラメータ設定(レベルなし)
	/// </summary>
	/// <param name='charaAutoSkillID'>キャラ自動スキルID</param>
	public void SetParameter(uint charaAutoSkillID)
	{
		_labelName.text = Table.CharaAutoSkillTable.GetName(charaAutoSkillID);
		_labelText.text = Table.CharaAutoSkillTable.GetText(charaAutoSkillID);
	}

	/// <summary>
	/// パラメータ設定
	/// </summary>
	/// <param name='charaAutoSkillID'>キャラ自動スキルID</param>
	/// <param name='level'>スキルレベル</param>
	public void SetParameter(uint charaAutoSkillID, int level)
	{
		_labelName.text = Table.CharaAutoSkillTable.GetName(charaAutoSkillID);
		_labelText.text = Table.CharaAutoSkillTable.GetText(charaAutoSkillID, level);
	}

	#endregion
}
}
}
