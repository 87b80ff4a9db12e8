/*
 * Collects one floor ingredient in single steps: a before-interrupt, recording it in the saved
 * reward info, removing it from the floor with an effect, an after-interrupt, then a log message.
 * Each Update call advances one state and returns true, so End is reached on the fourth call.
 * GetFloorObject queues this action and counts the play log itself, so this action only records
 * the reward.
 */
namespace DungeonPlayScene
{
    public class GetIngredient : NormalActionBase
    {
        protected enum State
        {
            TimingGetIngredientBefore,
            GetIngredient,
            TimingGetIngredientAfter,
            Log,                            // 文字送り
            End,
        }

        protected State _state;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="ingredient">取得する食材.</param>
        public GetIngredient(Ingredient ingredient) : base()
        {
            _state = State.TimingGetIngredientBefore;
            targetIngredient = ingredient;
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
            case State.TimingGetIngredientBefore:
                InterruptManager.Interrupt(MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.GetIngredientBefore, this);
                _state = State.GetIngredient;
                break;

            case State.GetIngredient:
                // The reward is keyed by ingredient ID and split by the special flag, one unit per
                // pickup.
                Backup.BackupData.dungeonProcessInfo.rewardInfo.AddRewardIngredient(targetIngredient.GetIngredientID(), targetIngredient.IsSpecial(), 1);

                dungeonCore.ingredientManager.Remove(targetIngredient);
                // The effect is placed at the ingredient's position and then handed the ingredient
                // through SetFloorObject; no sound is played here, unlike the gold pickup.
                EffectGetFloorObject effectGetIngredient
                    = dungeonCore.effectManager.Play(EffectManager.EffectType.GetIngredient, targetIngredient.transform.position) as EffectGetFloorObject;
                effectGetIngredient.SetFloorObject(targetIngredient);
                _state = State.TimingGetIngredientAfter;
                break;

            case State.TimingGetIngredientAfter:
                InterruptManager.Interrupt(MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.GetIngredientAfter, this);
                _state = State.Log;
                break;

            case State.Log:
                // The same message is written for every ingredient, special or not.
                PutSituationMessage(CommonProgramText.LogMessage.Txt90000);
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
