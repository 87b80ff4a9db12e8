/*
 * Deals damage to the player equal to a share of the player's maximum HP. Each Update call runs
 * one step: it checks that the player is alive, sets the damage, applies it in the poison colour,
 * posts a log message, waits a short time and ends. Update returns false only while the wait timer
 * is running and returns true after every other step. IsEnd reports when End is reached, so the
 * caller keeps calling Update until IsEnd is true.
 */
using System;
using UnityEngine;
using Evlalin;
using Game;
using Game.Utility;

namespace DungeonPlayScene
{
  /// <summary>
  /// 自身にHPの%分のダメージ
  /// </summary>
  public class PartyBuffParts_800002 : BuffPartsBase
  {
    /// <summary>
    /// 効果音鳴らすまでの待ち
    /// </summary>
    const float
      effectWait = 0.01f;

    /// <summary>
    /// パーツの動作フラグ
    /// </summary>
    protected State _state;

    /// <summary>
    /// スキルエフェクト
    /// </summary>
    protected EffectBase _skillEffect;

    /// <summary>
    /// ダメージエフェクト
    /// </summary>
    protected EffectBase _damageEffect;

    /// <summary>
    /// エフェクト後の待ち
    /// </summary>
    protected float _effectWait;

    /// <summary>
    /// 割合値
    /// </summary>
    protected ValueFloat _damagePerHP = new ValueFloat(0);


    /// <summary>
    /// コンストラクタ
    /// </summary>
    public PartyBuffParts_800002(uint partsID, float[] parameters,
      Action interruptedAction, PartyBuffBase owner)
      : base(partsID, parameters, interruptedAction, owner)
    {
      // Starts at the alive check, not at the first enum member, because the enum's declaration
      // order is not the order the steps run in.
      _state = State.Target;

      // Both parameters are folded into one fraction: param0 × param1 / 100. For example, 2 and 5
      // give 0.1, so a player with 300 max HP later takes 30 damage.
      _damagePerHP.value = _parameters[0].value * _parameters[1].value / 100;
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
      DungeonCore dungeonCore = DungeonCore.Instance;

      switch (_state)
      {
        //プレイヤーが生きてるか
        case State.Target:

          if (dungeonCore.player.IsAlive())
          {
            _state = State.TimingDamageBefore;
          }
          else
          {
            // When the player is dead the part goes straight to End, so no damage and no log are
            // produced.
            _state = State.End;
          }
          break;


        //アクション前のタイミング
        case State.TimingDamageBefore:

          //HPの割合分のダメージを付与
          damage.SetDamage((int)(dungeonCore.player.GetMaxHP() * _damagePerHP.value), MinoType.ElementType.None);

          // The amount set just above is cut off by the int cast. For example, 95 max HP × 0.1 =
          // 9.5 becomes 9.
          _state = State.Damage;
          break;


        // The player receives damage.lastDamage, so the amount dealt is whatever GetDamage leaves
        // there, not necessarily the raw amount that was set.
        case State.Damage:

          //ダメージ計算
          damage.GetDamage(false, 9999);

          //プレイヤーにダメージ
          dungeonCore.player.Damage(damage.lastDamage, false, Defines.DamageColorType.Poison);


          _state = State.TimingDamageAfter;
          break;


        // TimingDamageAfter, PlayerDieJudge and TimingPlayerAlive only move to the next state, but
        // each of them still uses up one Update call.
        case State.TimingDamageAfter:

          _state = State.Log;
          break;

          //ログ
        case State.Log:

          PutSituationMessage(0);
          _state = State.SkillPartsEffect;
          break;

          //パーツエフェクト
        case State.SkillPartsEffect:
          // Only arms the timer; no effect is played, because this part's effect table is empty.
          _effectWait = effectWait;

          _state = State.SkillPartsEffectWait;
          break;


        case State.SkillPartsEffectWait:

          // The check runs before the subtraction, so even a frame longer than 0.01 seconds costs
          // one call that returns false before the next call moves on.
          if (_effectWait <= 0.0f)
          {
            _state = State.PlayerDieJudge;
          }
          else
          {
            _effectWait -= Time.deltaTime;
            return false;
          }
          break;


        case State.PlayerDieJudge:


          _state = State.TimingPlayerAlive;
          break;


        case State.TimingPlayerAlive:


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
      /// The run order is Target, TimingDamageBefore, Damage, TimingDamageAfter, Log,
      /// SkillPartsEffect, SkillPartsEffectWait, PlayerDieJudge, TimingPlayerAlive, End. States are
      /// only tested for equality, so the declaration order does not matter.
      /// </summary>
      Target,
      SkillPartsEffect,
      SkillPartsEffectWait,
      TimingDamageBefore,
      Damage,
      TimingDamageAfter,
      Log,
      PlayerDieJudge,
      TimingPlayerAlive,
      End,
    }
  }
}
