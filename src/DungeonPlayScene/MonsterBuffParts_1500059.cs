/*
 * Picks one monster ID at random from up to six configured candidates and queues an evolve action
 * toward it. The owning buff calls Update repeatedly: the first call builds the candidate list and
 * either queues EvolveAnotherMonster or marks failure, the second moves from EvolveWait to End,
 * and then IsEnd turns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/*
 * 配合モンスター変化
 */

namespace DungeonPlayScene
{
	public class MonsterBuffParts_1500059 : BuffPartsBase
	{
		protected enum State
		{
			Evolve,
			EvolveWait,
			End
		}

		protected State _state;

		//■効果発動パーツで使用するエフェクトの素材ファイル
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillEvolvingAnotherMonster", 8)
		};

		//■使用するバフIDの配列
		private static readonly uint[] useBuffData = new uint[0];


		//■エフェクト素材情報の取得
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		//■使用バフID情報の取得
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		public MonsterBuffParts_1500059(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) :
			base(partsID, parameters, interruptedAction, owner)
		{
			_state = State.Evolve;
		}

		public override bool Update()
		{
			switch(_state)
			{
			case State.Evolve:
				List<uint> monsterList = new List<uint>();
				// Slots 4 to 9 of the parameters hold candidate IDs, and slots equal to
				// Game.Defines.InvalidID are skipped, so IDs in slots 4 and 6 alone give a
				// two-entry list.
				for (int intCnt = 0; intCnt < 6; intCnt++)
				{
					//有効モンスターの場合のみ
					if ((uint)this._parameters[4 + intCnt].value != Game.Defines.InvalidID)
					{
						monsterList.Add((uint)this._parameters[4 + intCnt].value);
					}
				}

				if(monsterList.Count > 0)
				{
					// Random.Range with int arguments excludes the maximum, so two candidates give
					// index 0 or 1; an empty list leaves targetMonsterID unchanged for the check
					// below.
					targetMonsterID = monsterList[UnityEngine.Random.Range(0, monsterList.Count)];
				}

				if (targetMonsterID != Game.Defines.InvalidID)
				{
					// Parameter 0 is cast to int, while parameters 1, 2 and 3 are compared with
					// the voice, motion and crack enum values to form three flags.
					ActionManager.Add(new EvolveAnotherMonster(this,
					                                           targetMonsterID,
					                                           (int)this._parameters[0].value,
					                                           this._parameters[1].value != (float)EvolveAnotherMonster.VoiceType.NO_VOICE,
					                                           this._parameters[2].value != (float)EvolveAnotherMonster.MotionType.NO_MOTION,
					                                           this._parameters[3].value == (float)EvolveAnotherMonster.CrackType.WITH_CRACK,
					                                           effectFileInfos[0],
					                                           0.2f,
					                                           false));
					_state = State.EvolveWait;
				}else{
					this.success = false;
					_state = State.End;
				}
				break;
			case State.EvolveWait:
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
