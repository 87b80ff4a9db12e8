/*
 * Makes one random roll on its first Update call. If the roll succeeds, it cancels every other
 * action in its action set that has the same actionType as this part, then ends. It plays no
 * effect and never waits.
 */
using UnityEngine;
using Evlalin;

namespace DungeonPlayScene
{
  public class PartyBuffParts_800012 : BuffPartsBase
  {
    /// <summary>
    /// エフェクトを鳴らす時の待ち時間
    /// </summary>
    const float skillEffectWait = 1f;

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
    public PartyBuffParts_800012(uint partsID, float[] parameters,
      Action interruptedAction, PartyBuffBase owner)
      : base(partsID, parameters, interruptedAction, owner)
    {

      // There are only two states, so the part finishes after one call.
      _state = State.Trying;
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
      // Random.Range with int arguments returns 0 to 9999, and the roll succeeds when the result
      // is at least param0 × 100. Example: param0 25 gives a threshold of 2500, so the roll
      // succeeds in 7500 of 10000 cases.
      switch (_state)
      {
          //発動判定
        case State.Trying:
          //判定通りなら、他の行動をキャンセルする。
          if (Random.Range(0, 10000) >= (int)(_parameters[0].value * 100))
          {
            // The comparison action != this keeps this part from cancelling itself.
            foreach (Action action in actionSet._actionList)
            {
              if (action.actionType == actionType
                && action != this
                )
              {
                action.RequestCancel();
              }
            }
          }
          // The part reaches End whether or not the roll succeeded.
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
      Trying,
      End,
    }
  }
}
