/*
 * Collects one gold pile in single steps: a before-interrupt, adding its amount to the saved
 * reward total and the play log, removing it from the floor with an effect and sound, an
 * after-interrupt, then a log message. Each Update call advances exactly one state and returns
 * true, so End is reached on the fourth call.
 */
namespace DungeonPlayScene
{
    public class GetGold : NormalActionBase
    {
        protected enum State
        {
            TimingGetGoldBefore,
            GetGold,                        // 取得
            TimingGetGoldAfter,
            Log,                            // 文字送り
            End,
        }

        protected State _state;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="gold">取得するお金のオブジェクト.</param>
        public GetGold(Gold gold) : base()
        {
            _state = State.TimingGetGoldBefore;
            // The gold object comes from the caller and is used by every later step, so it must
            // not be null.
            targetGold = gold;
        }

        /// <summary>
        /// 初期化処理.
        /// </summary>
        void Initialise()
        {
        }

        /// <summary>
        /// 途中経過処理.
        /// </summary>
        public override bool Update()
        {
            DungeonCore dungeonCore = DungeonCore.Instance;
            
            switch (_state)
            {
            case State.TimingGetGoldBefore:
                InterruptManager.Interrupt(MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.GetGoldBefore, this);
                _state = State.GetGold;
                break;

            case State.GetGold:
                // The amount is read twice from the same object, once for the saved reward total
                // and once for the play log, and both happen before Remove takes the pile off the
                // floor.
                Backup.BackupData.dungeonProcessInfo.rewardInfo.AddRewardTotalGoldCount(targetGold.GetGold());
                dungeonCore.dungeonPlayLog.AddCountGetGold(targetGold.GetGold());
                dungeonCore.goldManager.Remove(targetGold);
                // The effect is placed at the pile's position and then handed the pile itself
                // through SetFloorObject.
                EffectGetFloorObject effectGetGold
                    = dungeonCore.effectManager.Play(EffectManager.EffectType.GetGold, targetGold.transform.position) as EffectGetFloorObject;
                effectGetGold.SetFloorObject(targetGold);
                // SE再生
                Evlalin.SoundManager.PlaySE("SE_DUNGEON_PLAYER_PICKUP_GOLD");
                _state = State.TimingGetGoldAfter;
                break;

            case State.TimingGetGoldAfter:
                InterruptManager.Interrupt(MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.GetGoldAfter, this);
                _state = State.Log;
                break;

            case State.Log:
                PutSituationMessage(CommonProgramText.LogMessage.Txt90001);
                _state = State.End;
                break;
            }
            
            return true;
        }
        
        /// <summary>
        /// 終了判定.
        /// </summary>
        public override bool IsEnd()
        {
            return (_state == State.End);
        }
    }
}
