/*
 * Lowers the guard damage multiplier of the intercepted action's damage, keeping it at zero or
 * above. It then plays a hardening effect at the world origin, waits a short time and ends. Update
 * returns false only while the timer is running.
 */
using System;
using UnityEngine;
using Evlalin;
using Game;
using Game.Utility;

namespace DungeonPlayScene
{
  public class PartyBuffParts_800008 : BuffPartsBase
  {
    /// <summary>
    /// エフェクトを鳴らす時の待ち時間
    /// </summary>
    const float effectWait = 0.01f;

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
    public PartyBuffParts_800008(uint partsID, float[] parameters,
      Action interruptedAction, PartyBuffBase owner)
      : base(partsID, parameters, interruptedAction, owner)
    {

      _state = State.SkillPartsEffect;
    }


    /// <summary>
    /// 個別に必要なエフェクトリソース情報
    /// </summary>
    static readonly Action.EffectResourceData[] effectFileInfos =
      new Action.EffectResourceData[]
    {
        new Action.EffectResourceData("SkillHardening",      4),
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
      // Returns the single SkillHardening entry, with its count of 4, which Update plays through
      // index 0.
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
          //被ダメージ倍率を減算してエフェクト表示
        case State.SkillPartsEffect:
          //defenceの変換は、少ない方から見ているので、最大値を引く事で、
          //8 - 4 = 4 となりダメージが減る計算に
          _interruptedAction.damage.damageTotalMultiGuard  -= _parameters[0].value * _parameters[1].value / 100;
          // The clamp keeps the result at zero or above. Example: 0.5 minus (50 × 2 / 100 = 1.0)
          // gives -0.5, which is set to 0.
          if (_interruptedAction.damage.damageTotalMultiGuard < 0)
          {
            _interruptedAction.damage.damageTotalMultiGuard = 0;
          }
          // The effect plays at Vector3.zero, not at any character or monster.
          _skillEffect = dungeonCore.floorSkillEffectManager.Play(effectFileInfos[0], Vector3.zero);
          _effectWait = effectWait;

          _state = State.SkillPartsEffectWait;
          break;

        case State.SkillPartsEffectWait:

          // The check runs before the subtraction, so the part spends at least one call returning
          // false.
          if (_effectWait <= 0.0f)
          {
            _state = State.Log;
          }
          else
          {
            _effectWait -= Time.deltaTime;
            return false;
          }
          break;

        // Posts no message; it only ends the part.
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
      // Becomes true once the Log state has run.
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
