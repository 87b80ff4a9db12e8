/*
 * Sets the host monster's soul count from _parameters[0], then logs and waits before ending. The
 * constructor reads the value into gotSoulNum and fixes targetMonster to the buff host. Update
 * then moves through SetSoulNum, Log, SkillPartsEffect, SkillPartsEffectWait and End, one step per
 * call.
 */
using System;
using MinoType;

namespace DungeonPlayScene
{
	public class MonsterBuffParts_1500047 : BuffPartsBase
	{
		protected enum State
		{
			SetSoulNum,               //獲得ソウル数設定
			Log,                      //ログ表示
			SkillPartsEffect,         //スキルパーツエフェクト
			SkillPartsEffectWait,     //スキルパーツエフェクト待ち
			End,                      //終了
		}
		protected State _state;
		protected const float effectWait = .2f;	//エフェクト待ち時間
		protected float _effectWait;
		
		public MonsterBuffParts_1500047(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
			: base(partsID, parameters, interruptedAction, owner)
		{
			_state = State.SetSoulNum;
			// The float parameter is truncated to int, so a value of 2.7 gives 2 souls.
			gotSoulNum = (int)_parameters[0].value;
			targetMonster = ownerMonsterBuff.hostMonster;
		}

		private static readonly Action.EffectResourceData[] effectFileInfos =
		{
		};
		private static readonly uint[] useBuffData =
		{
		};
		
		public static new Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}
		
		public static new uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		public override bool Update()
		{
			switch (_state){
			case State.SetSoulNum:
				targetMonster.SetSoulNum(gotSoulNum);
				_state = State.Log;
				break;
			case State.Log:
				// The message is shown only for a positive count, so a zero or negative setting is
				// applied silently.
				if (gotSoulNum > 0) {
					PutSituationMessage((uint)0);
				}
				_state = State.SkillPartsEffect;
				break;
			case State.SkillPartsEffect:
				_state = State.SkillPartsEffectWait;
				break;
			case State.SkillPartsEffectWait:
				// The wait blocks by returning false until _effectWait has dropped to zero or
				// below.
				if(_effectWait <= 0f) {
					_state = State.End;
				} else {
					_effectWait -= UnityEngine.Time.deltaTime;
					return false;
				}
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
