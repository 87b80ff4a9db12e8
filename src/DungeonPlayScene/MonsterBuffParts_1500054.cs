/*
 * Queues an AddPartyBuff action for the single buff ID in useBuffData. It passes
 * _parameters[0].value, this part's effect list and its interrupt source. The next Update ends the
 * part without waiting for the buff action to finish.
 */
namespace DungeonPlayScene {
	//プレイヤーに怒り（大）を付与
	public class MonsterBuffParts_1500054 : BuffPartsBase{
		//ステート
		protected enum State{
			AddBuff,				//怒り（大）を付与
			AddBuffWait,			//怒り（大）を付与完了待ち
			End,					//終了
		}
		protected State _state;

		//コンストラクタ
		public MonsterBuffParts_1500054( uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) :
			base(partsID, parameters, interruptedAction, owner){
			_state = State.AddBuff;
		}

		/// <summary>
		/// The same array is handed to AddPartyBuff and returned by GetEffectResourceData.
		/// </summary>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
			new Action.EffectResourceData("SkillTakeIndignation", 5) ,	//効果音
		};

		//このパーツで使うエフェクトの情報のリストを返す
		public static Action.EffectResourceData[] GetEffectResourceData(){
			return effectFileInfos;
		}

		/// <summary>
		/// useBuffData[0] is the buff that Update applies; GetUseBuffData returns this same array.
		/// </summary>
		private static readonly uint[] useBuffData = new uint[]{
			600011,
		};

		//このパーツで使うバフデータの情報のリストを返す
		public static uint[] GetUseBuffData(){
			return useBuffData;
		}
		
		//更新
		public override bool Update(){
			switch(_state){
			case State.AddBuff:	//怒り（大）を付与
				ActionManager.Add( new AddPartyBuff(this, useBuffData[0], _parameters[0].value, effectFileInfos, false, GetInterruptSource()) );
				_state = State.AddBuffWait;
				break;
			case State.AddBuffWait:	//怒り（大）を付与完了待ち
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
