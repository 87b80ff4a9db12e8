/*
 * Cancels the action that this buff part interrupted, then waits before optionally showing a log
 * line. The flow is SkillPartsEffect, SkillPartsEffectWait, Log, End, and the target monster is
 * the owner of the interrupted action.
 */
using System;
using MinoType;
using CommonProgramText;


namespace DungeonPlayScene
{
	public class MonsterBuffParts_1500045 : BuffPartsBase
	{
		protected enum State
		{
			SkillPartsEffect,         //スキルパーツエフェクト
			SkillPartsEffectWait,     //スキルパーツエフェクト待ち
			Log,                      //ログ表示
			End,                      //終了
		}
		protected State _state;
		protected const float skillEffectWait = .2f;	//エフェクト待ち時間
		protected float _effectWait;


		public MonsterBuffParts_1500045(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
			: base(partsID, parameters, interruptedAction, owner)
		{
			_state = State.SkillPartsEffect;
			targetMonster = interruptedAction.ownerMonster;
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
			case State.SkillPartsEffect:
				// The cancel is requested on the first Update call, before any wait or message.
				_interruptedAction.RequestCancel();
				if(_parameters[0].value != 0) {
				}
				_state = State.SkillPartsEffectWait;
				break;
			case State.SkillPartsEffectWait:
				// While _effectWait is positive, frame time is subtracted and false is returned,
				// so the caller sees this frame as unfinished.
				if(_effectWait <= 0f) {
					_state = State.Log;
				} else {
					_effectWait -= UnityEngine.Time.deltaTime;
					return false;
				}
				break;
			case State.Log:
				// A nonzero _parameters[0] enables the message. _parameters[1] is then read as the
				// ExLogMessage to show.
				if (_parameters[0].value != 0) {
					PutExSituationMessage((ExLogMessage)_parameters[1].value);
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
