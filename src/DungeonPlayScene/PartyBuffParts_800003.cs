/*
 * Plays a sleep effect on every character that has a valid ID, waits briefly, then reserves a
 * switch of the dungeon's game state to the monster action phase and posts a log message. Update
 * moves one state per call and returns false only while the wait timer is running. IsEnd becomes
 * true once the log has been posted.
 */
using System;
using UnityEngine;
using Evlalin;
using Game;
using Game.Utility;

namespace DungeonPlayScene
{
  /// <summary>
  /// モンスターの何かしないと行動しないステートへ変更
  /// </summary>
  public class PartyBuffParts_800003 : BuffPartsBase
  {
    /// <summary>
    /// スキルエフェクトまでの待ち
    /// </summary>
    const float skillEffectWait = 0.01f;

    /// <summary>
    /// パーツの動作フラグ
    /// </summary>
    protected State _state;

    /// <summary>
    /// スキルエフェクト
    /// </summary>
    protected EffectBase _skillEffect;

    /// <summary>
    /// エフェクト待ち
    /// </summary>
    protected float _effectWait;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public PartyBuffParts_800003(uint partsID, float[] parameters,
      Action interruptedAction, PartyBuffBase owner)
      : base(partsID, parameters, interruptedAction, owner)
    {
      // Begins directly with the effect; there is no alive check or target check beforehand.
      _state = State.SkillPartsEffect;
    }

    /// <summary>
    /// 個別に必要なエフェクトリソース情報
    /// </summary>
    static readonly Action.EffectResourceData[] effectFileInfos =
      new Action.EffectResourceData[]
    {
      new Action.EffectResourceData("SkillSleep",      6),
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
      // Returns the one-entry table, the SkillSleep effect with its count of 6, which Update plays
      // through index 0.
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
      DungeonCore dungeonMain = DungeonCore.Instance;

      switch (_state)
      {
          //パーツエフェクト表示
        case State.SkillPartsEffect:
          foreach (Character character in dungeonMain.characters)
          {
            // Characters whose ID equals the invalid ID get no effect.
            if (character.GetCharaID() == Game.Defines.InvalidID) continue;

            // _skillEffect is overwritten on each pass, so only the last character's effect stays
            // referenced.
            _skillEffect = dungeonMain.floorSkillEffectManager.Play(
              effectFileInfos[0],
              character.transform.position);
          }
          // The wait is armed once after the loop, not once per character.
          _effectWait = skillEffectWait;

          _state = State.SkillPartsEffectWait;
          break;

        case State.SkillPartsEffectWait:

          if (_effectWait <= 0.0f)
          {
            _state = State.ChangeState;
          }
          else
          {
            _effectWait -= Time.deltaTime;
            return false;
          }
          break;


        case State.ChangeState:

          
          // The state change is only reserved here. This part does not wait for it to take effect
          // and goes on to logging on the next call.
          dungeonMain.ReserveChangeGameState(DungeonState.GameState.MonsterAction);
          _state = State.Log;
          break;
          
          //ログ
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

    //対象のモンスターが死んでいるか
    private static bool IsDead(Monster monster)
    {
      return !monster.IsAlive();
    }

    /// <summary>
    /// パーツの動作状態
    /// </summary>
    protected enum State
    {
      /// <summary>
      /// Here the run order matches the declaration order.
      /// </summary>
      SkillPartsEffect,
      SkillPartsEffectWait,
      ChangeState,
      Log,
      End,
    }
  }
}
