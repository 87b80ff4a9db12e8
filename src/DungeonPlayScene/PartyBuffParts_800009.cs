/*
 * Heals the player by a share of the damage last dealt by the intercepted action. It plays an
 * absorption effect and then a recovery effect, each followed by a short timed wait. It then
 * dispatches the HealBefore interrupt, heals, dispatches HealAfter and posts a log. Update returns
 * false only while one of the two waits is running.
 */
using System;
using UnityEngine;
using Evlalin;
using Game;
using Game.Utility;

namespace DungeonPlayScene
{
  public class PartyBuffParts_800009 : BuffPartsBase
  {
    /// <summary>
    /// エフェクトを鳴らす時の待ち時間
    /// </summary>
    const float effectWait = 0.01f, healEffectWait = 0.01f;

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
    public PartyBuffParts_800009(uint partsID, float[] parameters,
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
        new Action.EffectResourceData("SkillAbsorption",      1),
        new Action.EffectResourceData("SkillRecoverHp01", 1),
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
      // Index 0 is the absorption effect and index 1 the recovery effect; Update relies on this
      // order.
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
          //吸収エフェクト表示
        case State.SkillPartsEffect:
          // The effect plays at the world origin, not at the player's position.
          _skillEffect = dungeonCore.floorSkillEffectManager.Play(effectFileInfos[0], Vector3.zero);
          _effectWait = effectWait;

          _state = State.SkillPartsEffectWait;
          break;

        case State.SkillPartsEffectWait:

          // The check runs before the subtraction, so each wait costs at least one call that
          // returns false.
          if (_effectWait <= 0.0f)
          {
            _state = State.HealEffect;
          }
          else
          {
            _effectWait -= Time.deltaTime;
            return false;
          }
          break;


          //回復エフェクト表示
        case State.HealEffect:
          _skillEffect = dungeonCore.floorSkillEffectManager.Play(effectFileInfos[1], Vector3.zero);
          // _effectWait and _skillEffect are reused for the second effect, which replaces the
          // reference to the first.
          _effectWait = healEffectWait;

          _state = State.HealEffectWait;
          break;

        case State.HealEffectWait:

          if (_effectWait <= 0.0f)
          {
            _state = State.TimingHealBefore;
          }
          else
          {
            _effectWait -= Time.deltaTime;
            return false;
          }
          break;


          //回復前のタイミングを処理
        case State.TimingHealBefore:

          //介入処理
          InterruptManager.Interrupt(GetInterruptSource()
            , MinoType.InterruptTiming.HealBefore
            , this
                );

          // The heal amount is computed on the next call, after the HealBefore interrupt has been
          // dispatched with this part as its argument.
          _state = State.RecoverHP;
          break;


          //プレイヤーのHPを回復
        case State.RecoverHP:
          //恐らくこのダメージ以上の回復はしないはず
          healPoint  = (int)(_interruptedAction.damage.lastDamage * _parameters[0].value * _parameters[1].value / 100);
          // Example: lastDamage 40 with parameters 50 and 1 gives 40 × 50 × 1 / 100 = 20. A result
          // below 1, such as one from zero damage, is raised to 1, so Heal always receives at
          // least 1.
          if (healPoint < 1)
          {
            healPoint = 1;
          }

          dungeonCore.player.Heal(healPoint, true);

          _state = State.TimingHealAfter;
          break;

          //回復後のタイミング処理
        case State.TimingHealAfter:

          //介入処理
          InterruptManager.Interrupt(GetInterruptSource()
            , MinoType.InterruptTiming.HealAfter
            , this
                );

          // HealAfter is dispatched only after Heal has been called on the player.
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
      HealEffect,
      HealEffectWait,
      TimingHealBefore,
      RecoverHP,
      TimingHealAfter,
      Log,
      End,
    }
  }
}
