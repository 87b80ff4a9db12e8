/*
 * Party page whose slots are the children of a UIGrid, in the grid's child-list order; every child
 * must carry a PartySetCharaSlot. GetNetworkData turns the page into a party update request. It
 * gathers each slot's Character, runs the category and management ID checks over the whole party,
 * then asks each slot for its network entry, one per slot in the same order.
 */
using UnityEngine;
using System.Collections.Generic;
using Evlalin;
using Table;
using Backup;
using static Network.NetworkCommand;
using Game.Utility;
using Debug = Evlalin.Debug;

namespace Game.Prefab
{
  /// <summary>
  /// パーティ編成のページを作成する
  /// 
  /// _gridの子をParrtySetCharaとして扱う
  /// </summary>
  public class PartySetPage : PartySetPageBase
  {
    /*
          ローカル変数
    */
    [SerializeField]
    protected UIGrid _grid;


    //プロパティ
    public UIGrid grid
    {
      get { return _grid; }
    }


    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
      Debug.Assert(_grid != null);
      base.Awake();
    }


    //キャラスロットの取得
    public override void GetCharaSlotComponents()
    {
      List<Transform> children = _grid.GetChildList();
      // The slot count follows the grid's current child count, so slot i is the i-th child, and
      // each slot is initialized with this page as its owner.
      _charaSlots = new PartySetCharaSlot[children.Count];

      for (int i = 0; i < children.Count; i++)
      {
        Transform child = children[i];
        _charaSlots[i] = child.gameObject.GetComponent<PartySetCharaSlot>();
        _charaSlots[i].Initialize(this);
      }
    }


    //タイプ取得
    public override PartySet.PageType GetPageType()
    {
      return PartySet.PageType.Party;
    }


    //UIキャラからネットワークデータへの変換
    public RequestUserPartyListUpdatePartySetData GetNetworkData()
    {
      RequestUserPartyListUpdatePartySetData requestData = new RequestUserPartyListUpdatePartySetData();
      requestData.partyCharaDatas = new RequestUserPartyListUpdatePartyCharaData[_charaSlots.Length];

      //装備情報を取得するのにパーティーキャラ構造体を作る必要がある
      Character[] partyCharacters = new Character[_charaSlots.Length];
      // Both checks take the whole Character array and run before any slot is converted into its
      // request entry.
      for (int i = 0; i < _charaSlots.Length; i++)
      {
        partyCharacters[i] = _charaSlots[i].gameCharacter;
      }

      //パーティキャラのカテゴリチェック
      CharaEquipments.CategoryChecker(partyCharacters);
      //パーティキャラのmanagementIDのチェック(キャラ+装備)
      CharaEquipments.ManagementIDChecker(partyCharacters);


      for (int i = 0; i < _charaSlots.Length; i++)
      {
        PartySetCharaSlot slot = _charaSlots[i];
        requestData.partyCharaDatas[i] = slot.GetNetworkDataParty();
      }

      return requestData;
    }
  }
}
