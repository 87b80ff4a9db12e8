using UnityEngine;

/// <summary>
/// 料理選択のポップアップリスト。項目ごとに料理リストを持つ UIPopupList
/// </summary>
public class PopupListCustom : UIPopupList
{
}
