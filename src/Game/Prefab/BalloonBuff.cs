/*
 * Fills a buff balloon's name, text and effect-value labels from one ID. The ID's type decides
 * which table supplies the name and text, and the effect value is written out as given.
 */
using UnityEngine;

namespace Game
{
namespace Prefab
{
/// <summary>
/// <para>バフ説明吹き出し</para>
/// </summary>
public class BalloonBuff : BalloonBase
{
	/// <summary>
	/// バフ名ラベル
	/// </summary>
	public UILabel _labelName;

	/// <summary>
	/// バフ説明文ラベル
	/// </summary>
	public UILabel _labelText;

	/// <summary>
	/// 効果値ラベル
	/// </summary>
	public UILabel _labelParameter;

	#region 外部からのイベントメソッド

	/// <summary>
	/// パラメータ設定
	/// </summary>
	/// <param name='buffID'>バフID(パーティ/モンスターのバフ・デバフ、自動スキル、装備の力)</param>
	/// <param name='parameter'>効果値</param>
	public void SetParameter(uint buffID, float parameter)
	{
		// Both start empty, so a type without text (monster auto skill, equipment force) or an ID
		// type not handled by the switch leaves that label blank.
		string name = string.Empty;
		string text = string.Empty;
		// For example, an ID that Table.ConvertID reports as a party debuff reads its name and
		// text from PartyDebuffTable.
		switch (Table.ConvertID.GetIDType(buffID))
		{
		case MinoType.IDType.PartyBuffID:
			name = Table.PartyBuffTable.GetName(buffID);
			text = Table.PartyBuffTable.GetText(buffID);
			break;
		case MinoType.IDType.PartyDebuffID:
			name = Table.PartyDebuffTable.GetName(buffID);
			text = Table.PartyDebuffTable.GetText(buffID);
			break;
		case MinoType.IDType.MonsterBuffID:
			name = Table.MonsterBuffTable.GetName(buffID);
			text = Table.MonsterBuffTable.GetText(buffID);
			break;
		case MinoType.IDType.MonsterDebuffID:
			name = Table.MonsterDebuffTable.GetName(buffID);
			text = Table.MonsterDebuffTable.GetText(buffID);
			break;
		case MinoType.IDType.CharaAutoSkillID:
			name = Table.CharaAutoSkillTable.GetName(buffID);
			text = Table.CharaAutoSkillTable.GetText(buffID);
			break;
		case MinoType.IDType.MonsterAutoSkillID:
			name = Table.MonsterAutoSkillTable.GetName(buffID);
			break;
		case MinoType.IDType.EquipmentForceID:
			name = Table.EquipmentForceTable.GetName(buffID);
			break;
		}

		_labelName.text = name;
		_labelText.text = text;
		// The float goes through ToString unformatted, so 1.5 shows as 1.5.
		_labelParameter.text = parameter.ToString();
	}

	#endregion
}
}
}
