/*
 * Adds param0 × param1 / 100 to the additive damage multiplier of the intercepted action's damage
 * and ends on the first Update call. It plays no effect, waits on no timer and posts no log.
 */
using UnityEngine;
using Evlalin;

namespace DungeonPlayScene
{
  public class PartyBuffParts_800005 : BuffPartsBase
  {
    /// <summary>
    /// 加算する際の待ち時間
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
    public PartyBuffParts_800005(uint partsID, float[] parameters,
      Action interruptedAction, PartyBuffBase owner)
      : base(partsID, parameters, interruptedAction, owner)
    {

      // There are only two states, so a single Update call finishes the part.
      _state = State.AddDamage;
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
          //ダメージ倍率を加算
        case State.AddDamage:
          // Example: parameters 20 and 1.5 add 0.3 to damageMultiAdd. The change is made with +=,
          // so each part that runs on the same damage object adds its own share.
          _interruptedAction.damage.damageMultiAdd += _parameters[0].value * _parameters[1].value / 100;
          _state = State.End;
          break;
      }

      // Returns true on every call; callers use IsEnd to learn that the part has finished.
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
      AddDamage,
      End,
    }
  }
}
