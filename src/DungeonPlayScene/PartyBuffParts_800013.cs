/*
 * Chooses up to param0 random panels that are not already flashing and have no monster on them. It
 * plays a reveal effect on each chosen panel, waits briefly, turns on each panel's flash object
 * and posts a log. Update returns false only while the timer is running.
 */
using UnityEngine;
using Evlalin;
using System.Collections.Generic;
using Game.Utility;

namespace DungeonPlayScene
{
  public class PartyBuffParts_800013 : BuffPartsBase
  {
    const float
      effectWait = 0.01f;

    /// <summary>
    /// パーツの動作フラグ
    /// </summary>
    protected State _state;

    /// <summary>
    /// *エフェクトのプレイ後の待ち
    /// </summary>
    protected float _effectWait;

    /// <summary>
    /// Filled once in the Target state and then read by the effect and mark states.
    /// </summary>
    protected List<Panel> _targetPanels = new List<Panel>();


    /// <summary>
    /// コンストラクタ
    /// </summary>
    public PartyBuffParts_800013(uint partsID, float[] parameters,
      Action interruptedAction, PartyBuffBase owner)
      : base(partsID, parameters, interruptedAction, owner)
    {

      _state = State.Target;
    }


    /// <summary>
    /// 個別に必要なエフェクトリソース情報
    /// </summary>
    static readonly Action.EffectResourceData[] effectFileInfos =
      new Action.EffectResourceData[]
    {
        new Action.EffectResourceData("SkillRevealNonMonsterPanel",      5),
    };

    /// <summary>
    /// 利用バフID
    /// </summary>
    static readonly uint[] useBuffData = new uint[]{
    };

    /// <summary>
    /// 必要エフェクトデータ取得処理
    /// </summary>
    /// <returns>ファイル名、枚数情報</returns>
    public static Action.EffectResourceData[] GetEffectResourceData()
    {
      return effectFileInfos;
    }

    public static uint[] GetUseBuffData()
    {
      return useBuffData;
    }

    /// <summary>
    /// パーツの更新処理
    /// </summary>
    /// <returns>処理が終わっていたら<c>true</c></returns>
    public override bool Update()
    {
      DungeonCore dungeonCore = DungeonCore.Instance;

      switch (_state)
      {
        case State.Target:
          var tempPanels = new List<Panel>();
          tempPanels.AddRange(dungeonCore.panelManager.GetLocatableObjects());
          // CantMark removes panels that are already flashing or that hold a monster.
          tempPanels.RemoveAll(CantMark);
          
          int num = (int)_parameters[0].value;
          
          // Example: param0 5 with only 3 eligible panels marks 3. With no eligible panels nothing
          // is marked, but the effect, wait and log states still run.
          if (num > tempPanels.Count)
          {
            num = tempPanels.Count;
          }


          // The first num entries of the table built from the eligible count choose which panels
          // are taken.
          int[] indexes = RandomTable.Create(tempPanels.Count);

          for (int i = 0; i < num; ++i)
          {
            _targetPanels.Add(tempPanels[indexes[i]]);
          }

          _state = State.SkillPartsEffect;
          break;

          //エフェクト表示
        case State.SkillPartsEffect:

          foreach (Panel panel in _targetPanels)
          {
            // One effect is played at each chosen panel's position.
            dungeonCore.floorSkillEffectManager.Play(effectFileInfos[0], panel.transform.position);
          }
          _effectWait = effectWait;

          _state = State.SkillPartsEffectWait;
          break;

        case State.SkillPartsEffectWait:

          // The check runs before the subtraction, so the wait costs at least one call that
          // returns false.
          if (_effectWait <= 0.0f)
          {
            _state = State.SetMark;
          }
          else
          {
            _effectWait -= Time.deltaTime;
            return false;
          }
          break;


        case State.SetMark:
          foreach (Panel panel in _targetPanels)
          {
            // Turning on the flash object is also what keeps CantMark from choosing this panel
            // again in a later run.
            panel.SetVisibleFlashObject(true);
          }

          _state = State.Log;
          break;


        case State.Log:
          PutSituationMessage(0);
          _state = State.End;
          break;
      }

      return true;
    }

    /// <summary>
    /// パーツ終了済みの判定
    /// </summary>
    /// <returns>パーツ終了済みなら<c>true</c></returns>
    public override bool IsEnd()
    {
      return _state == State.End;
    }

    /// <summary>
    /// もう設定しているか色々確認
    /// </summary>
    static bool CantMark(Panel panel)
    {
      DungeonCore dungeonCore = DungeonCore.Instance;

      // Reads DungeonCore.Instance on every call; the monster grid is indexed as column then row.
      return panel.IsVisibleFlashObject()
        || dungeonCore.monsterManager[panel.col, panel.row] != null;
    }

    /// <summary>
    /// パーツの動作状態
    /// </summary>
    protected enum State
    {
      Target,
      SkillPartsEffect,
      SkillPartsEffectWait,
      SetMark,
      Log,
      End,
    }
  }
}
