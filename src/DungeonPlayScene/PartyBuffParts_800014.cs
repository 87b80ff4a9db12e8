/*
 * Adds param0 souls to the soul gauge. It plays an effect at a fixed point relative to the
 * character skill effect manager and waits 0.1 seconds. It then dispatches GetSoulBefore, adds
 * gotSoulNum, dispatches GetSoulAfter and posts a log. Update returns false only while the timer
 * is running.
 */
using System;
using UnityEngine;
using Evlalin;
using Game;
using Game.Utility;

namespace DungeonPlayScene
{
  public class PartyBuffParts_800014 : BuffPartsBase
  {
    /// <summary>
    /// スキルエフェクトまでの待ち
    /// </summary>
    const float effectWait = 0.1f;

    /// <summary>
    /// パーツの動作フラグ
    /// </summary>
    protected State _state;

    /// <summary>
    /// *エフェクトのプレイ後の待ち
    /// </summary>
    protected float _effectWait;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public PartyBuffParts_800014(uint partsID, float[] parameters,
      Action interruptedAction, PartyBuffBase owner)
      : base(partsID, parameters, interruptedAction, owner)
    {
      _state = State.SkillPartsEffect;
      // The cast drops the fraction, so 2.9 gives 2. The count is fixed here, before any interrupt
      // handler runs.
      gotSoulNum = (int)_parameters[0].value;
    }

    /// <summary>
    /// 個別に必要なエフェクトリソース情報
    /// </summary>
    static readonly Action.EffectResourceData[] effectFileInfos =
      new Action.EffectResourceData[]
    {
      new Action.EffectResourceData("SkillAddSoul",      1),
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
        //エフェクト表示
        case State.SkillPartsEffect:
          // TransformPoint converts the local point (-145, 566, 0) of that manager's transform
          // into a world position.
          dungeonCore.floorSkillEffectManager.Play(effectFileInfos[0]
              , dungeonCore.charaSkillEffectManager.transform.TransformPoint(
                new Vector3(-145f, 566f)
                )
           );
          _effectWait = effectWait;

          _state = State.SkillPartsEffectWait;
          break;

        case State.SkillPartsEffectWait:

          // Unlike the other parts, the timer is lowered before the test and the test is strictly
          // below zero. A single frame longer than 0.1 seconds therefore moves on at once, without
          // a call that returns false.
          _effectWait -= Time.deltaTime;


          if (_effectWait < 0)
          {
            _state = State.TimingGetSoulBefore;
          }
          else
          {
            return false;
          }
          break;


          //加算前の外部介入チェック
        case State.TimingGetSoulBefore:

          //介入処理
          InterruptManager.Interrupt(GetInterruptSource()
            , MinoType.InterruptTiming.GetSoulBefore
            , this
            );

          // The soul is added on the next call, after the GetSoulBefore handlers have received
          // this part.
          _state = State.GetSoul;
          break;


        case State.GetSoul:
          // gotSoulNum is read at this point, after GetSoulBefore has been dispatched.
          dungeonCore.soulGauge.AddSoul(gotSoulNum);

          _state = State.TimingGetSoulAfter;
          break;


          //加算後の外部介入チェック
        case State.TimingGetSoulAfter:

          //介入処理
          InterruptManager.Interrupt(GetInterruptSource()
            , MinoType.InterruptTiming.GetSoulAfter
            , this
            );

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
      // Becomes true after the log has been posted.
      return _state == State.End;
    }

    /// <summary>
    /// パーツの動作状態
    /// </summary>
    protected enum State
    {
      SkillPartsEffect,
      SkillPartsEffectWait,
      TimingGetSoulBefore,
      GetSoul,
      TimingGetSoulAfter,
      Log,
      End,
    }
  }
}
