/*
 * Deals damage to one monster equal to the player's attack times param0. It takes the target from
 * the intercepted action's monster, or else from the monster on its target panel, and ends at once
 * if there is no living target. Otherwise it plays a shock effect at the monster, waits 0.1
 * seconds, sets the damage, dispatches DamageBefore, queues a DamageMonster action, dispatches
 * DamageAfter and posts a log. The damage itself is applied by the queued action, not by this
 * part.
 */
using System;
using UnityEngine;
using Evlalin;
using Game;
using Game.Utility;


namespace DungeonPlayScene
{
  /// <summary>
  /// モンスター１体に攻撃力の割合分のダメージ
  /// </summary>
  public class PartyBuffParts_800010 : BuffPartsBase
  {
    /// <summary>
    /// 攻撃エフェクトを鳴らしたあとの待ち時間
    /// </summary>
    const float attackEffectWait = 0.1f;


    /// <summary>
    /// パーツの動作フラグ
    /// </summary>
    protected State _state;

    /// <summary>
    /// 攻撃エフェクト
    /// </summary>
    protected EffectBase _attackEffect;

    /// <summary>
    /// 命中エフェクト
    /// </summary>
    protected EffectBase _hitEffect;

    /// <summary>
    /// ダメージエフェクト
    /// </summary>
    protected EffectBase _damageEffect;

    /// <summary>
    /// *エフェクトのプレイ後の待ち
    /// </summary>
    protected float _effectWait;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public PartyBuffParts_800010(uint partsID, float[] parameters,
      Action interruptedAction, PartyBuffBase owner)
      : base(partsID, parameters, interruptedAction, owner)
    {
      // Starts by resolving the target, which is why the first declared state is Target.
      _state = State.Target;
    }

    /// <summary>
    /// 個別に必要なエフェクトリソース情報
    /// </summary>
    static readonly Action.EffectResourceData[] effectFileInfos =
      new Action.EffectResourceData[]
    {
      new Action.EffectResourceData("SkillShock",    5),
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
          //モンスターへのターゲットを確認
        case State.Target:
          // The direct target comes first. The panel lookup, indexed as column then row, is used
          // only when there is no direct target and a panel is set.
          targetMonster = _interruptedAction.targetMonster;

          if (targetMonster == null && _interruptedAction.targetPanel != null)
          {
            targetMonster = dungeonCore.monsterManager[_interruptedAction.targetPanel.col
              , _interruptedAction.targetPanel.row];
          }

          // A missing or dead target ends the part with no effect, no damage and no log.
          if (targetMonster != null
            && targetMonster.IsAlive()
            )
          {
            _state = State.SkillPartsEffect;
          }
          else
          {
            _state = State.End;
          }
          break;

          //攻撃エフェクト表示
        case State.SkillPartsEffect:
          // targetMonster is non-null here, because only the living-target branch leads to this
          // state.
          _attackEffect = dungeonCore.floorSkillEffectManager.Play(effectFileInfos[0], targetMonster.transform.position);
          _effectWait = attackEffectWait;

          _state = State.SkillPartsEffectWait;
          break;

        case State.SkillPartsEffectWait:

          // The check runs before the subtraction, so the wait costs at least one call that
          // returns false.
          if (_effectWait <= 0.0f)
          {
            _state = State.TimingDamageBefore;
          }
          else
          {
            _effectWait -= Time.deltaTime;
            return false;
          }
          break;

          //アクション前のタイミング
        case State.TimingDamageBefore:
          //外部処理があればして、プレイヤーの攻撃力の割合分のダメージのみモンスターに付与
          damage.SetDamage((int)(DungeonCore.Instance.player.GetAttack() * _parameters[0].value)
            , MinoType.ElementType.None
            , targetMonster
            );

          //介入処理
          InterruptManager.Interrupt(GetInterruptSource()
            , MinoType.InterruptTiming.DamageBefore
            , this
                );

          // In the damage set above, an attack of 120 with param0 0.25 gives 30, and the cast
          // drops any fraction. DamageBefore is dispatched after SetDamage, with this part as its
          // argument.
          _state = State.Damage;
          break;


        case State.Damage:
          // The damage is only queued through ActionManager, with this part passed to
          // DamageMonster. This part does not wait for it and moves to DamageAfter on the next
          // call.
          ActionManager.Add(new DamageMonster(this
              , true, false
              , Defines.DamageType.Buff
              , 9999
              ));

          _state = State.TimingDamageAfter;
          break;


        case State.TimingDamageAfter:

          //介入処理
          InterruptManager.Interrupt(GetInterruptSource()
            , MinoType.InterruptTiming.DamageAfter
            , this
                );

          _state = State.Log;
          break;

          //ログ
        case State.Log:

          PutSituationMessage(0);
          _state = State.MonsterDieJudge;
          break;


        // MonsterDieJudge and TimingMonsterAlive only move to the next state.
        case State.MonsterDieJudge:


          _state = State.TimingMonsterAlive;
          break;


        case State.TimingMonsterAlive:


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
      // Becomes true after the log, or right after Target when there is no living target.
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
      Target,
      SkillPartsEffect,
      SkillPartsEffectWait,
      TimingDamageBefore,
      Damage,
      TimingDamageAfter,
      Log,
      MonsterDieJudge,
      TimingMonsterAlive,
      End,
    }
  }
}
