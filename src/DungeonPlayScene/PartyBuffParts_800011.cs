/*
 * Turns an attack on one monster into attacks on the monsters around it. After an expansion effect
 * at the target and a 0.1 second wait, it cancels the player's pending attack on that monster. It
 * then queues a PlayerAttack for each appeared monster in the surrounding grid cells. If something
 * was cancelled, it also queues a new attack on the centre monster and adds it to the action set.
 */
using System;
using UnityEngine;
using Evlalin;
using Game;
using Game.Utility;


namespace DungeonPlayScene
{
  /// <summary>
  /// モンスターの隣接するアクションを全部攻撃して次に移動するアクションに変更
  /// </summary>
  public class PartyBuffParts_800011 : BuffPartsBase
  {
    /// <summary>
    /// エフェクトのあとの待ち時間
    /// </summary>
    const float effectWait = 0.1f;


    /// <summary>
    /// パーツの動作フラグ
    /// </summary>
    protected State _state;

    /// <summary>
    /// 攻撃エフェクト
    /// </summary>
    protected EffectBase _skillEffect;

    /// <summary>
    /// *エフェクトのプレイ後の待ち
    /// </summary>
    protected float _effectWait;

    /// <summary>
    /// 回復量
    /// </summary>
    protected int _heal;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public PartyBuffParts_800011(uint partsID, float[] parameters,
      Action interruptedAction, PartyBuffBase owner)
      : base(partsID, parameters, interruptedAction, owner)
    {
      _state = State.SkillPartsEffect;
      // The target is read once here and then used in the first Update for the effect position, so
      // the intercepted action must already have a target monster.
      targetMonster = _interruptedAction.targetMonster;
    }

    /// <summary>
    /// 個別に必要なエフェクトリソース情報
    /// </summary>
    static readonly Action.EffectResourceData[] effectFileInfos =
      new Action.EffectResourceData[]
    {
      new Action.EffectResourceData("SkillExpansion",    5),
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
        case State.SkillPartsEffect:
          _skillEffect = dungeonCore.floorSkillEffectManager.Play(effectFileInfos[0], targetMonster.transform.position);

          _effectWait = effectWait;


          _state = State.SkillPartsEffectWait;
          break;

        case State.SkillPartsEffectWait:
          if (_effectWait <= 0.0f)
          {

            // The target's grid cell is the centre of the 3×3 scan and of the replacement attack.
            int baseCol = targetMonster.col, baseRow = targetMonster.row;
            bool isCancel = false;

            //行動をキャンセル
            if (_interruptedAction is PlayerAttackBefore)
            {
              // If the PlayerAttackBefore itself is not cancelled yet, it is cancelled. Otherwise
              // every PlayerAttack in its action set that aims at the same monster is cancelled.
              // In either case isCancel records whether anything was cancelled.
              if (!_interruptedAction.IsCancel())
              {
                _interruptedAction.RequestCancel();

                isCancel = true;
              }
              else
              {
                for (int i = 0; i < _interruptedAction.actionSet._actionList.Count; ++i)
                {
                  if (_interruptedAction.actionSet._actionList[i].targetMonster == targetMonster
                    && _interruptedAction.actionSet._actionList[i] is PlayerAttack)
                  {
                    _interruptedAction.actionSet._actionList[i].RequestCancel();

                    isCancel = true;
                  }
                }
              }
            }


            //そのモンスターの周りへのアクション増量
            for (int row = baseRow + 1; row >= baseRow - 1; row--)
            {
              // Valid rows are 0–5 and valid columns 0–4; neighbours outside the grid are skipped.
              // Example: a target at column 0, row 5 checks only (1,5), (1,4) and (0,4).
              if (row < 0 || 6 <= row) continue;

              for (int col = baseCol + 1; col >= baseCol - 1; col--)
              {
                if (col < 0 || 5 <= col) continue;

                //中央の空いている所を見てしまうので、此方で制限
                if (col == baseCol && row == baseRow) continue;

                // The grid is indexed as column then row.
                Monster monster = dungeonCore.monsterManager[col, row];

                //上下左右などを判断。
                if (monster != null
                  && monster.IsAppeared()
                  )
                {
                  // Only cells whose monster reports IsAppeared get an attack; empty cells are
                  // skipped.
                  ActionManager.Add(new PlayerAttack(monster));
                }
              }
            }
            //次のものに移ると→からヒットしないので、特例で、
            //そのモンスターへのアクションを行わせる。
            //但し、行動の一番最初が　PlayerAttackBeforeのものに限り。
            if (isCancel)
            {
              // The centre monster is looked up again from the grid rather than taken from
              // targetMonster. If that cell is empty, no replacement attack is added.
              Monster monster = dungeonCore.monsterManager[baseCol, baseRow];

              if (monster != null)
              {
                PlayerAttack act = new PlayerAttack(monster);
                ActionManager.Add(act);
                // The new attack goes both to ActionManager and to the intercepted action's set.
                _interruptedAction.actionSet.Add(act);
              }
            }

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
