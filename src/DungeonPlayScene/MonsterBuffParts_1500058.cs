/*
 * Scales the interrupted action's damage.damageMultiMulti by a factor built from two parameters. A
 * timed wait follows, then a situation message is chosen by the interrupted action's interrupt
 * source. Update returns false only while the wait timer is still positive. It returns true in
 * every other step.
 */
using UnityEngine;

namespace DungeonPlayScene {
	//スキルパーツに壊滅的な強さが追加
	public class MonsterBuffParts_1500058 : BuffPartsBase{
		protected const float effectWait = 0.2f;
		//ステート
		protected enum State{
			SkillPartsEffect,				//スキルパーツ効果
			SkillPartsEffectWait,			//スキルパーツ効果完了待ち
			Log,					//ログ出力
			End,					//終了
		}
		protected State _state;
		protected EffectBase _skillEffect;		//スキルエフェクト

		/// <summary>
		/// Counted down by Time.deltaTime each Update; the wait step passes once it is zero or
		/// below.
		/// </summary>
		protected float _effectWait;		//エフェクト待ち時間

		//コンストラクタ
		public MonsterBuffParts_1500058( uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) :
			base(partsID, parameters, interruptedAction, owner){
			_state = State.SkillPartsEffect;
			targetMonster = owner.hostMonster;
		}

		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[0]{
		};

		//このパーツで使うエフェクトの情報のリストを返す
		public static Action.EffectResourceData[] GetEffectResourceData(){
			return effectFileInfos;
		}

		private static readonly uint[] useBuffData = new uint[0];

		//このパーツで使うバフデータの情報のリストを返す
		public static uint[] GetUseBuffData(){
			return useBuffData;
		}
		
		//更新
		public override bool Update(){
			switch(_state){
			case State.SkillPartsEffect:	//スキルパーツ効果
				{
					// The factor is 1 + p0 × p1 / 100: with p0 = 2 and p1 = 25 it is 1.5. Because
					// it uses *=, it compounds with any multiplier already there.
					_interruptedAction.damage.damageMultiMulti *= (1.0f + _parameters[0].value * _parameters[1].value / 100.0f);
				}
				_state = State.SkillPartsEffectWait;
				break;
			case State.SkillPartsEffectWait:	//スキルパーツ効果完了待ち
				if(_effectWait <= 0.0f){
					_state = State.Log;
				}else{
					_effectWait -= Time.deltaTime;
					// Returning false keeps the part in the wait step for this frame.
					return false;
				}
				break;
			case State.Log:			//ログ出力
				{
					// The interrupt source selects message 0, 1, 2 or 3; any source not listed
					// posts nothing but still ends the part.
					MinoType.InterruptSource interrupt = _interruptedAction.GetInterruptSource();
					switch(interrupt){
					case MinoType.InterruptSource.All:
						PutSituationMessage(0);
						break;
					case MinoType.InterruptSource.PlayerNormalAction:
					case MinoType.InterruptSource.MonsterNormalAction:
						PutSituationMessage(1);
						break;
					case MinoType.InterruptSource.CharaSkill:
					case MinoType.InterruptSource.CharaAutoSKill:
					case MinoType.InterruptSource.PartyBuff:
					case MinoType.InterruptSource.PartyDebuff:
					case MinoType.InterruptSource.MonsterSkill:
					case MinoType.InterruptSource.MonsterAutoSkill:
					case MinoType.InterruptSource.MonsterBuff:
					case MinoType.InterruptSource.MonsterDebuff:
					case MinoType.InterruptSource.EquipmentEffect:
						PutSituationMessage(2);
						break;
					case MinoType.InterruptSource.Item:
						PutSituationMessage(3);
						break;
					}
					_state = State.End;
				}
				break;
			}

			return true;
		}

		//終了しているか
		public override bool IsEnd(){
			return _state == State.End;
		}
	}
}
