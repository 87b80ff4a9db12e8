/*
 * Advances the floor's turn counter once per run; the counter is stored in the backup data and
 * held at no more than 9999. Warning messages appear at turns 280, 290 and 299. From turn 300 on,
 * each run deals damage and logs its own message.
 */
using UnityEngine;
using MinoType;
using Table;

namespace DungeonPlayScene
{
	public class StayFloor : SystemActionBase
	{
		protected enum State
		{
			Stay,
			End
		}
		protected State _state;

		public StayFloor() : base()
		{
			this._state = State.Stay;
		}

		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
		};

		/// <summary>
		/// Returns an empty array; this action plays no effects.
		/// </summary>
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		public override bool Update()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;

			switch (_state)
			{
			case State.Stay:
				Backup.BackupData.DungeonProcessInfo processInfo = Backup.BackupData.dungeonProcessInfo;
				int turnCount = processInfo.floorInfo.passedTurnCount.value;
				if (turnCount < 9999)
				{
					++turnCount;
				}
				processInfo.floorInfo.passedTurnCount.value = turnCount;
				Evlalin.Debug.Log("Floor turn: " + turnCount);

				if (turnCount == 280)
				{
					PutSituationMessage(CommonProgramText.LogMessage.Txt90044);
				}
				else if (turnCount == 290)
				{
					PutSituationMessage(CommonProgramText.LogMessage.Txt90045);
				}
				else if (turnCount == 299)
				{
					PutSituationMessage(CommonProgramText.LogMessage.Txt90046);
				}
				else if (turnCount >= 300)
				{
					// Damage is max HP times 0.10 plus 0.03 per turn past 300, cut to an int: at
					// turn 310 with 200 max HP, 0.40 × 200 gives about 80.
					damage.SetDamage((int)(dungeonCore.player.GetMaxHP() * (0.100f + 0.03f * (turnCount - 300))), MinoType.ElementType.None);
					damage.GetDamage(false, 9999);

					dungeonCore.player.Damage(damage.lastDamage);

					PutSituationMessage(CommonProgramText.LogMessage.Txt90047);
				}

				_state = State.End;
				break;
			}

			return true;
		}
		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}

}
