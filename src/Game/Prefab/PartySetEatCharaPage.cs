/*
 * Single-character page used when choosing a character to eat, built on PartySetPageBase. Its only
 * slot is the serialized target slot, and every character set on it is also handed to the view
 * helper before the base class places it in the slot.
 */
using UnityEngine;
using Evlalin;
using Table;
using Backup;
using static Network.NetworkCommand;
using Debug = Evlalin.Debug;

namespace Game.Prefab
{
  public class PartySetEatCharaPage : PartySetPageBase
  {
    //ローカル変数
    [SerializeField]
    protected PartySetCharaSlot _targetCharaSlot;

    [SerializeField]
    protected RestaurantFoodSelectScene.EatCharaViewHelper _viewHelper;


    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
      Debug.Assert(_viewHelper != null);
      base.Awake();
    }


    //キャラスロットの取得
    public override void GetCharaSlotComponents()
    {
      // One-element slot array, so any slot index other than 0 fails the base bounds check.
      _charaSlots    = new PartySetCharaSlot[1];
      _charaSlots[0] = _targetCharaSlot.GetComponent<PartySetCharaSlot>();

      _charaSlots[0].Initialize(this);
    }


    //タイプ取得
    public override PartySet.PageType GetPageType()
    {
      return PartySet.PageType.EatChara;
    }


    //キャラの登録
    public override bool SetPageChara(int page, int slot, Character gameCharacter, bool bReCalcBattleParam, bool bReCountSettingNum)
    {
      // The helper is updated even when the base call then rejects the slot index.
      _viewHelper.Set(gameCharacter);
      return base.SetPageChara(page, slot, gameCharacter, bReCalcBattleParam, bReCalcBattleParam);
    }
  }
}
