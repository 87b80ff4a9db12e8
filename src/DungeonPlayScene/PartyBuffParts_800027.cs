/*
 * Raises the host character's defense by a percentage of its base defense. The amount is fixed in
 * the constructor from defenceBase and the first parameter, so later changes to defenceBase do not
 * alter it. Update plays an effect at the world origin, waits briefly, adds the defense and logs,
 * one state per call. Update returns false only during the wait.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// 対象キャラの防御力増加のバフパーツ。バフ有効。
	/// 防御力をパラメーターの%引き、ゼロなら１足して防御力を上げる
	/// </summary>
	public class PartyBuffParts_800027 : BuffPartsBase
	{
		#region Constant Members
		// ステート
		protected enum State
		{
			SkillPartsEffect,			// スキルバフパーツの専用エフェクト表示
			SkillPartsEffectWait,		// スキルバフパーツの専用エフェクト表示完了待ち
			AddingDefencePercentage,	// 防御力増加
			Log,						// ログ表示待ち
			End,						// 終了
		}

		/// <summary>
		/// The value is in seconds. With a 0.016 s frame, one countdown call returns false and the
		/// next call moves to AddingDefencePercentage.
		/// </summary>
		protected const float effectWait = 0.01f;	// 表示終了待ち時間（数値に深い意味はないので必要に応じて調整してください。）

		static private readonly Action.EffectResourceData[] effectFileInfos = new []
		{
			new Action.EffectResourceData("SkillAddDefense", 1),
		};

		static private readonly uint[] useBuffData = new uint[]
		{
			// 無し
		};
		#endregion

		#region Protected Members
		protected State						_state;		// ステート
		protected float						_effectWait;	// 待ち時間
		protected List<EffectBase>			_effectList = new List<EffectBase>();	// エフェクトリスト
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
		public PartyBuffParts_800027 (uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner)
			: base (partsID, parameters, interruptedAction, owner)
		{
			_state = State.SkillPartsEffect;
			// The target is fixed at construction and reused when the defense is added.
			targetCharacter = ownerPartyBuff.hostCharacter;

			// Float math is truncated to an int. defenceBase 80 at 10 gives 8. defenceBase 6 at 10
			// gives 0.6, stored as 0 and raised to 1 below.
			addDefense = (int)((targetCharacter.GetCharacter().defenceBase * _parameters[0].value) / 100);
			if (addDefense < 1) {
				addDefense = 1;
			}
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
				core.floorSkillEffectManager.Play (effectFileInfos[0], Vector3.zero);

				_effectWait = effectWait;
				_state = State.SkillPartsEffectWait;
				break;
			// スキルバフパーツの専用エフェクトの表示完了待ち
			case State.SkillPartsEffectWait:
				// 一定時間待つ
				if (_effectWait <= 0.0f) {
					_state = State.AddingDefencePercentage;
				} else {
					// The check comes before the subtraction, so at least one call returns false
					// before the defense is raised.
					_effectWait -= Time.deltaTime;
					return false;
				}
				break;
			// 防御力増加
			case State.AddingDefencePercentage:
				// This adds the stored addDefense; nothing is recomputed from defenceBase here.
				targetCharacter.AddDefense (addDefense);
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
