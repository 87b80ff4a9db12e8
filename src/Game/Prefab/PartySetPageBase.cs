/*
 * Abstract base for party formation pages. Subclasses supply the slot array through
 * GetCharaSlotComponents and a page type, and this class places Characters into slots, counts
 * occupied slots and keeps the party's HP, attack and defence. SetPageChara fills one slot and can
 * recount and recalculate; Set fills a whole list with both turned off and recalculates once at
 * the end. The battle values depend on _settingCharaNum being current, because a zero count skips
 * the calculation. Query helpers read the slots' Characters to find whether a character or
 * equipment item is already in the party.
 */
using UnityEngine;
using Evlalin;
using Table;
using Backup;
using static Network.NetworkCommand;
using Debug = Evlalin.Debug;

namespace Game.Prefab
{
  //パーティ編成の基底クラス
  public abstract class PartySetPageBase : MonoBehaviour
  {
    /// <summary>
    /// ローカル変数
    /// </summary>
    protected int _pageIdx = -1;
    /// <summary>
    /// Count of non-empty slots, updated only by SetPageChara with recounting on and by Set.
    /// </summary>
    protected int _settingCharaNum;
    /// <summary>
    /// Filled by GetCharaSlotComponents in subclasses; methods here that check for null treat a
    /// page without slots as empty.
    /// </summary>
    protected PartySetCharaSlot[] _charaSlots;
    /// <summary>
    /// Last computed party values, returned by the Get methods; it is overwritten field by field
    /// rather than replaced.
    /// </summary>
    protected Table.CharaTable.BattleParameter _battleParameter = new Table.CharaTable.BattleParameter();
    

    //プロパティ
    public int pageIdx
    {
      // -1 until the first SetPageChara call records a page.
      get { return _pageIdx; }
    }

    //キャラスロットの取得
    abstract public void GetCharaSlotComponents();

    //タイプ取得
    abstract public PartySet.PageType GetPageType();


    /// <summary>
    /// 初期化
    /// </summary>
    protected virtual void Awake()
    {
      //戦力値の初期化
      _battleParameter._maxHP.value   = 0;
      _battleParameter._attack.value     = 0;
      _battleParameter._deffence.value   = 0;
    }

    //キャラが空のスロットを登録
    public void SetInvalidCharaSlots(int page)
    {
      // Every slot is reset to empty with its own index; the count and battle values are left as
      // they were.
      int index = 0;
      foreach (PartySetCharaSlot partySlot in _charaSlots)
      {
        partySlot.Set(page, index, null, PartySetUtility.OptionParameter.None);
        ++index;
      }
    }

    //スロットの取得
    public PartySetCharaSlot GetPageChara(int slot)
    {
      Debug.Assert(_charaSlots != null);
      Debug.Assert(_charaSlots.Length > slot);

      // Besides the assert, an out-of-range slot returns null instead of throwing.
      if (_charaSlots.Length <= slot)
      {
        return null;
      }

      return _charaSlots[slot];
    }

    //スロット数の取得
    public int GetPageCharaNum()
    {
      Debug.Assert(_charaSlots != null);

      // With no slot array the count is 0.
      if (_charaSlots == null)
      {
        return 0;
      }

      return _charaSlots.Length;
    }

    //Characterを元にキャラ表示
    virtual public bool SetPageChara(int page, int slot, Character gameCharacter, bool bReCalcBattleParam = false, bool bReCountSettingNum = true)
    {
      //小クラスで5と2の差があるのでその対策として追加
      Debug.Assert(_charaSlots != null);
      Debug.Assert(_charaSlots.Length > slot);

      if(_charaSlots.Length <= slot)
      {
        return false;
      }

      PartySetCharaSlot setCharaSlot = _charaSlots[slot];
      // The page index is recorded on every call, even when the slot ends up empty.
      _pageIdx = page;
      setCharaSlot.Set(_pageIdx, slot, gameCharacter, PartySetUtility.OptionParameter.None);

      //登録人数再計算
      if (bReCountSettingNum)
      {
        // Recounting scans every slot instead of adding or subtracting one, so replacing a
        // character, or clearing it with null, still gives the right count.
        _settingCharaNum = 0;
        foreach (PartySetCharaSlot partySlot in _charaSlots)
        {
          if (!partySlot.IsEmpty())
          {
            _settingCharaNum++;
          }
        }
      }

      //戦力値の再計算
      if (bReCalcBattleParam)
      {
        UpdateBattleParameter();
      }

      // Returns whether the slot is occupied after setting, which Set uses to do its own counting.
      return !setCharaSlot.IsEmpty();
    }


    /// <summary>
    /// キャラリストをセット
    /// </summary>
    public void Set(int page, Character[] partyList)
    {
      Debug.Assert(_charaSlots != null);

      // Counting is done here from the return values, and battle values are computed once after
      // the whole list is placed; a 5-slot page given 3 occupied and 2 empty entries ends with
      // _settingCharaNum 3.
      _settingCharaNum = 0;

      // Loops over partyList, not the slots, so entries past the slot count make SetPageChara
      // return false and are not counted.
      for (int i = 0; i < partyList.Length; i++)
      {
        Character gameCharacter = partyList[i];
        if (SetPageChara(page, i, gameCharacter, false, false))
        {
          _settingCharaNum++;
        }
      }

      UpdateBattleParameter();
    }

    //オプション変更
    public void UpdateOptionParameter(PartySetUtility.OptionParameter optionParameter)
    {
      if (_charaSlots != null)
      {
        foreach (PartySetCharaSlot partySlot in _charaSlots)
        {
          partySlot.UpdateOptionParameter(optionParameter);
        }
      }
    }

    //戦力値を更新
    public void UpdateBattleParameter()
    {
      if (_charaSlots != null)
      {
        // Rebuilds the party list from each slot's current Character in slot order.
        Character[] partyList = new Character[_charaSlots.Length];
        int index = 0;
        foreach (PartySetCharaSlot partySlot in _charaSlots)
        {
          partyList[index] = partySlot.GetInfo();
          ++index;
        }

        UpdateBattleParameter(partyList);
      }
    }

    public void UpdateBattleParameter(Character[] partyList)
    {
      // A zero count sets all three values to 0 without calling the calculation, so the count must
      // be current before this runs.
      if (_settingCharaNum == 0)
      {
        _battleParameter._maxHP.value = 0;
        _battleParameter._attack.value = 0;
        _battleParameter._deffence.value = 0;
      }
      else
      {
        Table.CharaTable.BattleParameter battleParameter = Calculate.GetPartyBattleParameter(partyList);
        _battleParameter._maxHP.value = battleParameter._maxHP.value;
        _battleParameter._attack.value = battleParameter._attack.value;
        _battleParameter._deffence.value = battleParameter._deffence.value;
      }
    }

    /// <summary>
    /// Preview that computes the party values as if insSlot held virtualCharaSlot, touching neither
    /// the slots nor _battleParameter; unlike UpdateBattleParameter it does not look at the
    /// character count.
    /// </summary>
    public Table.CharaTable.BattleParameter GetVirtualBattleParameter(int insSlot, Character virtualCharaSlot)
    {
      if (_charaSlots != null)
      {
        Character[] partyList = new Character[_charaSlots.Length];
        int index = 0;
        foreach (PartySetCharaSlot partySlot in _charaSlots)
        {
          partyList[index] = partySlot.GetInfo();
          ++index;
        }
        // insSlot must lie within the slot array; only that entry of the gathered list is
        // replaced.
        partyList[insSlot] = virtualCharaSlot;

        return Calculate.GetPartyBattleParameter(partyList);
      }
      else
      {
        // With no slots a fresh BattleParameter is returned.
        return new Table.CharaTable.BattleParameter();
      }
    }



    /// <summary>
    /// 所属しているキャラ数
    /// </summary>
    public int GetCharaNum()
    {
      return _settingCharaNum;
    }

    /// <summary>
    /// 攻撃力Getter
    /// </summary>
    public int GetAttack()
    {
      return _battleParameter._attack.value;
    }


    /// <summary>
    /// 防御力Getter
    /// </summary>
    public int GetDefence()
    {
      return _battleParameter._deffence.value;
    }


    /// <summary>
    /// 体力Getter
    /// </summary>
    public int GetHP()
    {
      return _battleParameter._maxHP.value;
    }

    /// <summary>
    /// キャラの顔のコライダーを設定
    /// </summary>
    public void SetIconBoxColliders(bool bEnable)
    {
      if (_charaSlots == null)
      {
        return;
      }

      foreach (PartySetCharaSlot partySlot in _charaSlots)
      {
        partySlot.SetIconBoxColliders(bEnable);
      }
    }

    /// <summary>
    /// スロットのコライダーを設定
    /// </summary>
    public void SetSlotBoxColliders(bool bEnable)
    {
      if (_charaSlots == null)
      {
        return;
      }

      foreach (PartySetCharaSlot partySlot in _charaSlots)
      {
        partySlot.SetAllBoxColliders(bEnable);
      }
    }

    /// <summary>
    /// キャラがパーティに存在してる
    /// </summary>
    public bool IsInPartyChara(uint managementCharaID)
    {
      if (_charaSlots == null)
      {
        return false;
      }
      //すでにキャラがセットされているか
      foreach (PartySetCharaSlot slot in _charaSlots)
      {
        // Slots without a Character are skipped.
        if (slot.gameCharacter == null)
        {
          continue;
        }

        if (slot.gameCharacter.managementCharaID == managementCharaID)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// 装備がパーティに存在してる
    /// </summary>
    public bool IsInPartyEquipment(uint managementEquipmentID)
    {
      if (_charaSlots == null)
      {
        return false;
      }
      //すでに装備がセットされているか
      foreach (PartySetCharaSlot slot in _charaSlots)
      {
        if (slot.gameCharacter == null)
        {
          continue;
        }

        // A Character with the invalid character ID is treated as empty, so its equipment IDs are
        // not searched.
        if (slot.gameCharacter.managementCharaID == Defines.InvalidID)
        {
          continue;
        }

        if (slot.gameCharacter.managementEquipmentIDs == null)
        {
          continue;
        }

        // Each equipment position is compared, and the first match ends the search.
        for (int i = 0; i < slot.gameCharacter.managementEquipmentIDs.Length; i++)
        {
          uint id = slot.gameCharacter.managementEquipmentIDs[i];
          if (id == managementEquipmentID)
          {
            return true;
          }
        }
      }

      return false;
    }
  }
}
