/*
 * Profile page holding a single character slot taken from the serialized target slot.
 * GetNetworkData runs the category check on that slot's Character, then returns the slot's profile
 * update request, so GetCharaSlotComponents must have run first.
 */
using UnityEngine;
using Evlalin;
using Table;
using Backup;
using static Network.NetworkCommand;
using Game.Utility;

namespace Game.Prefab
{
  public class PartySetProfilePage : PartySetPageBase
  {
    //対象のキャラスロット
    [SerializeField]
    protected PartySetCharaSlot _targetCharaSlot;


    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
      base.Awake();
    }

    //キャラスロットの取得
    public override void GetCharaSlotComponents()
    {
      _charaSlots    = new PartySetCharaSlot[1];
      _charaSlots[0] = _targetCharaSlot.GetComponent<PartySetCharaSlot>();

      _charaSlots[0].Initialize(this);
    }

    //タイプ取得
    public override PartySet.PageType GetPageType()
    {
      return PartySet.PageType.Profile;
    }


    //UIキャラからネットワークデータへの変換
    public RequestUserProfileCharaUpdate GetNetworkData()
    {
      CharaEquipments.CategoryChecker(_charaSlots[0].gameCharacter);
      return _charaSlots[0].GetNetworkDataProfile();
    }
  }
}
