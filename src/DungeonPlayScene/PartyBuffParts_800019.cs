/*
 * Tries to put the sleep debuff on one monster. The constructor chooses the target from the
 * interrupting action, and Update registers an AddMonsterDebuff action for that monster, then ends
 * on the following call. When there is no target, or the target's debuffs are at their maximum,
 * success is set to false and the part ends at once. Update returns true on every call.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// 眠り付与のバフパーツ。デバフ非有効
	/// </summary>
	public class PartyBuffParts_800019 : BuffPartsBase
	{
		#region Constant Members
		// ステート
		protected enum State
		{
			AddBuff,
			AddBuffWait,
			End,
		}

		static private readonly Action.EffectResourceData[] effectFileInfos = new []
		{
			new Action.EffectResourceData("SkillTakingSleep", 1)
		};

		/// <summary>
		/// Index 0 is passed as the debuff ID to AddMonsterDebuff.
		/// </summary>
		static private readonly uint[] useBuffData = new[]
		{
			1400000u,	// 眠り
		};
		#endregion

		#region Protected Members
		protected State				_state;				// ステート
		protected BuffIcon			_targetBuffIcon;	// 登録したバフアイコン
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
		public PartyBuffParts_800019 (uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner)
			: base (partsID, parameters, interruptedAction, owner)
		{
			DungeonCore core = DungeonCore.Instance;

			_state = State.AddBuff;

			// ターゲットを決める
			if (interruptedAction.targetMonster != null) {
				targetMonster = interruptedAction.targetMonster;
			} else if (interruptedAction.ownerMonster != null) {
				targetMonster = interruptedAction.ownerMonster;
			} else if (interruptedAction.ownerMonsterBuff != null
				&& interruptedAction.ownerMonsterBuff.hostMonster != null) {
				targetMonster = interruptedAction.ownerMonsterBuff.hostMonster;
			} else if (interruptedAction.targetPanel != null) {
				// If this lookup yields null, Update treats the target as missing and sets success
				// to false.
				targetMonster = core.monsterManager[interruptedAction.targetPanel.col, interruptedAction.targetPanel.row];
			} else {
				Monster[] monsters = core.monsterManager.GetLocatableVisibleObjects(null);
				if (monsters.Length > 0) {
					// Random.Range with int bounds excludes the upper bound, so any index from 0
					// to Length-1 can be picked. With no visible monsters, targetMonster is not
					// assigned here.
					targetMonster = monsters[Random.Range(0, monsters.Length)];
				}
			}
		}

		/// <summary>
		/// バフパーツの更新処理
		/// </summary>
		public override bool Update ()
		{
			switch (_state) {
			// 眠りを付与
			case State.AddBuff:
				// ターゲットを取得できたか
				if (targetMonster != null && targetMonster.IsDebuffMax () == false) {
					// モンスターバフを加えるアクションを登録
					ActionManager.Add (new AddMonsterDebuff(
						this,
						useBuffData[0],
						_parameters[0].value,
						effectFileInfos[0],
						false,
						ownerPartyBuff.GetInterruptSource()
					));

					// Registering the action does not finish this part. AddBuffWait ends it on the
					// next Update call.
					_state = State.AddBuffWait;
				} else {
					// 見えているモンスターがいないのでバフを使わなかったことにする
					success = false;
					_state = State.End;
				}

				break;
			// バフ付与終了待ち
			case State.AddBuffWait:
				_state = State.End;
				break;
			}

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
