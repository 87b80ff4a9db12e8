/*
 * Cancels randomly chosen actions of this part's actionType in actionSet._actionList, leaving
 * itself out, until at most _parameters[0] of them remain. One Update call does the cancelling.
 * The next call posts message 0, but only when _parameters[1] is non-zero, and then ends.
 */
namespace DungeonPlayScene {
	//同パネ条件のパーツがこのパーツを除いて指定個数以下になるように実行中止する
	public class MonsterBuffParts_1500052 : BuffPartsBase{
		//ステート
		protected enum State{
			ExecuteAny,				//指定個数以下になるように実行中止する
			Log,					//ログ出力
			End,					//終了
		}
		protected State _state;

		//コンストラクタ
		public MonsterBuffParts_1500052( uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) :
			base(partsID, parameters, interruptedAction, owner){
			_state = State.ExecuteAny;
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
			case State.ExecuteAny:	//指定パーツ以下になるように実行中止する
				{
					success = false;
					int num = 0;
					// Counts matching actions other than this one; the same filter is used below,
					// so indices line up.
					foreach(Action actionIns in actionSet._actionList){
						if(actionIns.actionType == actionType && actionIns != this){
							num += 1;
						}
					}
					int limit = (int)_parameters[0].value;
					if(limit > num){
						limit = num;
					}
					// limit becomes the number to cancel. With 5 matches and _parameters[0] = 2,
					// three are cancelled; with _parameters[0] = 7 it is clamped to 5, so none
					// are.
					limit = num - limit;
					// Each rand[i] is compared with an action's index among the matches, counted
					// from 0 in list order.
					int[] rand = Game.Utility.RandomTable.Create(num);
					for(int i = 0; i < limit; i++){
						int count = 0;
						foreach(Action actionIns in actionSet._actionList){
							if(actionIns.actionType == actionType && actionIns != this){
								if(count == rand[i]){
									actionIns.RequestCancel();
									break;
								}
								// count advances only for matching actions, so it is the index
								// within the same filtered sequence.
								count += 1;
							}
						}
					}
				}
				_state = State.Log;
				break;
			case State.Log:			//ログ出力
				if(_parameters[1].value != 0.0f){
					PutSituationMessage(0);
				}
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
