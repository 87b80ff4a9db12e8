/*
 * Sets the damage.hitRate0 flag on the interrupted action. An idle Update follows, then situation
 * message 0 is posted and the part ends. Reaching End takes three Update calls.
 */
namespace DungeonPlayScene {
	//スキルパーツが見えない壁で無効化可能に
	public class MonsterBuffParts_1500053 : BuffPartsBase{
		//ステート
		protected enum State{
			SkillPartsEffect,				//スキルパーツ効果
			SkillPartsEffectWait,			//スキルパーツ効果完了待ち
			Log,					//ログ出力
			End,					//終了
		}
		protected State _state;

		//コンストラクタ
		public MonsterBuffParts_1500053( uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) :
			base(partsID, parameters, interruptedAction, owner){
			_state = State.SkillPartsEffect;
			// Reads owner.hostMonster, so this constructor needs a non-null owner.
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
					// Mutates the interrupted action's damage data in place instead of queueing a
					// new action.
					_interruptedAction.damage.hitRate0 = true;
				}
				_state = State.SkillPartsEffectWait;
				break;
			case State.SkillPartsEffectWait:	//スキルパーツ効果完了待ち
				_state = State.Log;
				break;
			case State.Log:			//ログ出力
				PutSituationMessage(0);
				_state = State.End;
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
