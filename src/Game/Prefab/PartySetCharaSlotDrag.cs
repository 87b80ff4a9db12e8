/*
 * Character slot in party formation that supports dragging equipment onto it. TrySetEqipment and
 * TrySwapEqipment ask the base class's equipments for a slot matching the item's category, passing
 * the caller's priority slot. They treat any result at or past Defines.CharacterEquipmentSlotNum
 * as no match. Each returns the resulting Characters through out parameters, rebuilt from
 * management IDs, and leaves applying them to the caller. The remaining methods only change what
 * is shown: the base sprite, the NG marker and the change effects.
 */
using UnityEngine;
using Evlalin;
using Game.Utility;
using Debug = Evlalin.Debug;

/*
        Class 定義部
*/
namespace Game.Prefab
{
  //パーティ編成のキャラスロット
  public class PartySetCharaSlotDrag : PartySetCharaSlot
  {
    //ローカル変数
    [SerializeField]
    protected UISprite _ngEquipment;
    [SerializeField]
    protected UISprite _charaBase;
    [SerializeField]
    protected PartySetEffect _effectChara;
    [SerializeField]
    protected PartySetEffect[] _effectEquipments = new PartySetEffect[Defines.CharacterEquipmentSlotNum];



    protected override void Awake()
    {
      // Serialized references are checked before base.Awake runs, so a prefab missing one is
      // reported before base initialization.
      Debug.Assert(_ngEquipment != null);
      Debug.Assert(_charaBase != null);
      Debug.Assert(_effectChara != null);
      Debug.Assert(_effectEquipments != null);
      Debug.Assert(_effectEquipments[0] != null);
      Debug.Assert(_effectEquipments[1] != null);

      base.Awake();
    }


    // Use this for initialization
    protected override void Start()
    {
      base.Start();

      // The NG marker starts hidden; only SetEquipmentNG shows it again.
      _ngEquipment.gameObject.SetActive(false);
    }



    /// <summary>
    /// 装備の変更
    /// </summary>
    public int TrySetEqipment( MinoType.EquipmentCategory category,
                               uint                       managementID,
                               int                        myPrioritySlot,
                               out Character newMyPartySet)
    {
      // The out value is filled first, so the caller gets the current Character even when the slot
      // is empty or no category matches.
      newMyPartySet = GetInfo();

      if (IsEmpty())
      {
        // An empty slot reports the slot count, the same value the caller sees when no category
        // matches.
        return Defines.CharacterEquipmentSlotNum;
      }

      int findedSlot = equipments.MatchCategory(category,
                                                myPrioritySlot);
      if( findedSlot < Defines.CharacterEquipmentSlotNum )
      {
        // Only the matched position is overwritten, then the Character is rebuilt from its
        // character ID and the updated ID array.
        newMyPartySet.managementEquipmentIDs[findedSlot] =     managementID;
        newMyPartySet = Character.CreateFromManagementChara(newMyPartySet.managementCharaID,
                                                            newMyPartySet.managementEquipmentIDs);
      }

      return findedSlot;
    }


    /// <summary>
    /// 装備の置き換え
    /// </summary>
    public int TrySwapEqipment(PartySetCharaSlotDrag fromPartySlot,
                               int                   fromSlot,
                               int myPrioritySlot,
                               out Character newFromPartySet,
                               out Character newMyPartySet)
    {
      // When the source is this same slot, both out values are the same Character, so the swap
      // below exchanges two positions of one equipment array; for example, fromSlot 0 and a match
      // at 1 swap entries 0 and 1.
      if (this == fromPartySlot)
      {
        newFromPartySet = GetInfo();
        newMyPartySet = newFromPartySet;
      }
      else
      {
        newFromPartySet = fromPartySlot.GetInfo();
        newMyPartySet = GetInfo();
      }
     
      if (IsEmpty())
      {
        return Defines.CharacterEquipmentSlotNum;
      }

      //自分のカテゴリに、送られてきた装備と同じカテゴリの装備をさがす
      CharaEquipments.Parameter param = fromPartySlot.equipments.Get(fromSlot);
      // The category comes from the dragged item in the source slot, so the search finds where
      // that item would go in this slot.
      int findedSlot = equipments.MatchCategory(param.category,
                                                myPrioritySlot);

      if (findedSlot < Defines.CharacterEquipmentSlotNum)
      {
        // Exchange through temp: the source receives what this slot held at findedSlot, and this
        // slot receives the dragged item.
        uint temp = newFromPartySet.managementEquipmentIDs[fromSlot];
        newFromPartySet.managementEquipmentIDs[fromSlot] = newMyPartySet.managementEquipmentIDs[findedSlot];
        newMyPartySet.managementEquipmentIDs[findedSlot] = temp;

        // Both sides are rebuilt so each Character matches its swapped ID array; for the same
        // slot, both builds use the same IDs.
        newFromPartySet = Character.CreateFromManagementChara(newFromPartySet.managementCharaID,
                                                              newFromPartySet.managementEquipmentIDs);

        newMyPartySet = Character.CreateFromManagementChara(newMyPartySet.managementCharaID,
                                                            newMyPartySet.managementEquipmentIDs);
      }

      return findedSlot;
    }

    #region 表示系

    /// <summary>
    /// キャラ背景のスプライト変更
    /// </summary>
    public void SetBaseSprite(bool bOnDrag)
    {
      // True selects the highlighted base sprite; false restores the normal one.
      if (bOnDrag)
      {
        _charaBase.spriteName = "partyset_character_base_able";
      }
      else
      {
        _charaBase.spriteName = "partyset_character_base";
      }
    }

    /// <summary>
    /// 装備選択NG表示
    /// </summary>
    public void SetEquipmentNG(bool bNG)
    {
      _ngEquipment.gameObject.SetActive(bNG);
    }


    /// <summary>
    /// PartySetCharaデータからパーティーのデータを作成する
    /// 
    /// ドラッグ用
    /// </summary>
    public Character GetPartyParameter()
    {
      // Unlike the Try methods, this reads the base fields _chara and _equipments directly and
      // copies each position's management ID into a fresh array from CreateEmptyEquipmets.
      IconBase.Parameter chara = _chara.GetParameter();
      uint[] equipmentIDs      = CharaEquipments.CreateEmptyEquipmets();

      for (int i = 0; i < equipmentIDs.Length; i++)
      {
        CharaEquipments.Parameter equipmentData = _equipments.Get(i);
        equipmentIDs[i] = equipmentData.managementID;
      }

      return Character.CreateFromManagementChara(chara._managementID, equipmentIDs);
    }


    /// <summary>
    /// キャラ変更の演出再生
    /// </summary>
    public void StartCharaChangeEffect()
    {
      _effectChara.Play();
    }

    public void StartEquipmentChangeEffect(int slot)
    {
      // Indexes at or past the slot count, such as the no-match value from the Try methods, play
      // no effect.
      if (slot < Defines.CharacterEquipmentSlotNum)
      {
        _effectEquipments[slot].Play();
      }
    }

    #endregion
  }
}
