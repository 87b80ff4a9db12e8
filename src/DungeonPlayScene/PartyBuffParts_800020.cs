/*
 * Plays a skill effect at the party buff's host character, waits briefly, adds skill stock to that
 * character and posts a log message, advancing one state per Update call. The stock amount comes
 * from the first parameter, truncated in the constructor. Update returns false only while the wait
 * counts down and returns true otherwise. IsEnd reports when the End state is reached.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// スキルのバフパーツ。チャージ増加無効
	/// </summary>
	public class PartyBuffParts_800020 : BuffPartsBase
	{
		#region Constant Members
		// ステート
		protected enum State
		{
			SkillPartsEffect,		// スキルバフパーツの専用エフェクト表示
			SkillPartsEffectWait,	// スキルバフパーツの専用エフェクト表示完了待ち
			AddingStock,			// ストック数増加
			Log,					// ログ表示待ち
			End,					// 終了
		}

		/// <summary>
		/// With a 0.016 s frame time, the first wait call takes 0.01 to -0.006 and returns false,
		/// and the next call moves to AddingStock.
		/// </summary>
		protected const float effectWait = 0.01f;	// 表示終了待ち時間（数値に深い意味はないので必要に応じて調整してください。）

		static private readonly Action.EffectResourceData[] effectFileInfos = new []
		{
			new Action.EffectResourceData("SkillAddStock", 3),
		};

		static private readonly uint[] useBuffData = new uint[]
		{
			// 無し
		};
		#endregion

		#region Protected Members
		protected State					_state;				// ステート
		protected float					_effectWait;		// 待ち時間
		protected List<EffectBase>		_effectList = new List<EffectBase>();	// エフェクトリスト
		#endregion

		#region Public Members
		public static Action.EffectResourceData[] GetEffectResourceData ()
		{
			return effectFileInfos;
		}

		public static uint[] GetUseBuffData ()
		{
			return useBuffData;
		}
		#endregion

		#region PartyBuffPartsBase
		public PartyBuffParts_800020 (uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner)
			: base (partsID, parameters, interruptedAction, owner)
		{
			_state = State.SkillPartsEffect;

			// The cast truncates toward zero, so 2.9 adds 2 stock.
			addSkillStock = (int)_parameters[0].value;
		}

		/// <summary>
		/// バフパーツの更新
		/// </summary>
		public override bool Update ()
		{
			DungeonCore core = DungeonCore.Instance;

			switch (_state) {
			// スキルバフパーツの専用エフェクトの表示
			case State.SkillPartsEffect:
				// The position is the host character's position at the moment this state runs.
				core.floorSkillEffectManager.Play (effectFileInfos [0], ownerPartyBuff.hostCharacter.transform.position);

				_effectWait = effectWait;
				_state = State.SkillPartsEffectWait;
				break;
			// スキルバフパーツの専用エフェクトの表示完了待ち
			case State.SkillPartsEffectWait:
				// 一定時間待つ
				if (_effectWait <= 0.0f) {
					_state = State.AddingStock;
				} else {
					_effectWait -= Time.deltaTime;
					return false;
				}
				break;
			// ストック増加
			case State.AddingStock:
				// The host is read again at this step, so the stock goes to whoever hosts the buff
				// now.
				targetCharacter = ownerPartyBuff.hostCharacter;
				targetCharacter.AddSkillStock (addSkillStock);
				_state = State.Log;
				break;
			// ログ表示
			case State.Log:
				PutSituationMessage (0);
				_state = State.End;
				break;
			}

			// 完了済み
			return true;
		}

		/// <summary>
		/// 終了しているか
		/// </summary>
		public override bool IsEnd ()
		{
			return _state == State.End;
		}
		#endregion
	}
}
