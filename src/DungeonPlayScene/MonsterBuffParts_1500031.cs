/*
 * Scales the strength of a buff that is being applied when its ID matches parameter 0. The target
 * buff ID and strength are copied from the interrupted action in the constructor. Update
 * multiplies the strength, caps it and writes it back to the action. Any other buff passes through
 * unchanged, and IsEnd becomes true on the second Update call.
 */
using UnityEngine;
using DungeonPlayScene;
using Game;

namespace DungeonPlayScene
{
	/// <summary>
	/// パーツを持つモンスターバフ「効率悪化」
	/// </summary>
	public class MonsterBuffParts_1500031 : BuffPartsBase
	{
		// 状態
		protected enum State
		{
			AddingParameter = 0,	// バフ強化
			Log,
			End
		}

		protected State _state;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="partsID">パーツID</param>
		/// <param name="parameters">パーツの引数</param>
		/// <param name="interruptedAction">割り込まれた時のAction</param>
		/// <param name="owner">バフのオーナー</param>
		public MonsterBuffParts_1500031(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner)
		{
			// 開始状態設定
			_state = State.AddingParameter;

			// Copied here so Update can compare and scale them; the action itself is only changed
			// if the ID matches.
			targetBuffID = _interruptedAction.targetBuffID;
			targetBuffParameter = _interruptedAction.targetBuffParameter;
		}

		/// <summary>
		/// 必要なエフェクトの情報を取得
		/// </summary>
		/// <returns>エフェクトの情報</returns>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			
		};

		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		/// <summary>
		/// 必要なUseBuff情報を取得
		/// 必ずリソースリストで公開すること
		/// </summary>
		/// <returns>必要なバフ情報</returns>
		private static readonly uint[] useBuffData = new uint[0];

		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		/// <summary>
		/// 状態更新
		/// </summary>
		/// <returns>状態終了</returns>
		public override bool Update()
		{
			switch (_state)
			{
				case State.AddingParameter:
					{
						if (targetBuffID == _parameters[0].value)
						{
							// Multiplies by parameter 1 and caps at parameter 2. Example: 1.5
							// times 2 gives 3, and a cap of 2.5 leaves 2.5.
							targetBuffParameter = Mathf.Min(targetBuffParameter * _parameters[1].value, _parameters[2].value);

							// アクションにも、バフの強化倍率を渡す
							_interruptedAction.targetBuffParameter = targetBuffParameter;

							PutSituationMessage(0);
						}

						_state = State.Log;
					}
					break;

				// The message is already written in the previous step, so Log only spends one call
				// before End.
				case State.Log:
					_state = State.End;
					break;
			}

			return true;
		}

		/// <summary>
		/// パーツの小ネタが終わったか取得
		/// </summary>
		/// <returns>パーツの小ネタが終わったか</returns>
		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}
}
