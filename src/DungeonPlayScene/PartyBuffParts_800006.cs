/*
 * Lowers damageTotalMulti on the intercepted action's damage by param0 × param1 / 100, then passes
 * through two empty states to End. Every Update call returns true and nothing is drawn or logged,
 * so the part finishes after three calls.
 */
using UnityEngine;
using Evlalin;

namespace DungeonPlayScene
{
  public class PartyBuffParts_800006 : BuffPartsBase
  {
    /// <summary>
    /// エフェクトを鳴らす時の待ち時間
    /// </summary>
    const float effectWait = 1f;

    /// <summary>
    /// パーツの動作フラグ
    /// </summary>
    protected State _state;

    /// <summary>
    /// スキルエフェクト
    /// </summary>
    protected EffectBase _skillEffect;

    /// <summary>
    /// *エフェクトのプレイ後の待ち
    /// </summary>
    protected float _effectWait;


    /// <summary>
    /// コンストラクタ
    /// </summary>
    public PartyBuffParts_800006(uint partsID, float[] parameters,
      Action interruptedAction, PartyBuffBase owner)
      : base(partsID, parameters, interruptedAction, owner)
    {

      // Starts at the state that does the subtraction. Despite the state's name, no effect is
      // played in it.
      _state = State.SkillPartsEffect;
    }


    /// <summary>
    /// 個別に必要なエフェクトリソース情報
    /// </summary>
    static readonly Action.EffectResourceData[] effectFileInfos =
      new Action.EffectResourceData[]
    {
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
      switch (_state)
      {
          //ダメージ倍率を減算
        case State.SkillPartsEffect:
          // Example: parameters 10 and 3 subtract 0.3, so a total multiplier of 1.0 becomes 0.7.
          // The value is changed with -=, so it builds on any earlier changes to the same damage
          // object.
          _interruptedAction.damage.damageTotalMulti  -= _parameters[0].value * _parameters[1].value / 100;
          _state = State.SkillPartsEffectWait;
          break;

        // SkillPartsEffectWait and Log only move to the next state; neither uses a timer or writes
        // a message.
        case State.SkillPartsEffectWait:


          _state = State.Log;
          break;

        case State.Log:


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
      // True only after the third Update call.
      return _state == State.End;
    }

    /// <summary>
    /// パーツの動作状態
    /// </summary>
    protected enum State
    {
      SkillPartsEffect,
      SkillPartsEffectWait,
      Log,
      End,
    }
  }
}
