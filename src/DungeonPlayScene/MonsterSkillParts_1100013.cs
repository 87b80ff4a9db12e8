/*
 * Queues one party debuff action and finishes two Update calls later. The queued AddPartyDebuff
 * carries the buff ID also listed in useBuffData, with parameter 0 as its value and this part's
 * single effect. The debuff itself is applied by that action once ActionManager has it.
 */
namespace DungeonPlayScene {
    public class MonsterSkillParts_1100013 : MonsterSkillParts {
        protected enum State {
            AddBuff,
            AddBuffWait,
            End
        }

        protected State _state;

        public MonsterSkillParts_1100013(uint partsID, float[] parameters, Monster owner) : base(partsID, parameters, owner) {
            _state = State.AddBuff;
        }

        private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
            new Action.EffectResourceData("SkillTakePoison", 1),
        };
        /// <summary>
        /// This list must keep matching the ID passed in Update, because GetUseBuffData returns
        /// this list rather than reading the queued action.
        /// </summary>
        private static readonly uint[] useBuffData = new uint[]{
            700000u,
        };

        public static uint[] GetUseBuffData() {
            return useBuffData;
        }

        public static Action.EffectResourceData[] GetEffectResourceData() {
            return effectFileInfos;
        }

        public override bool Update() {
            switch (_state) {
            case State.AddBuff:
                ActionManager.Add(new AddPartyDebuff(
                    this,
                    700000u,
                    _parameters[0].value,
                    effectFileInfos[0],
                    false,
                    MinoType.InterruptSource.MonsterSkill
                ));
                _state = State.AddBuffWait;
                break;
            // Takes one extra Update call after queuing before IsEnd reports true.
            case State.AddBuffWait:
                _state = State.End;
                break;
            }

            return true;
        }

        public override bool IsEnd() {
            return _state == State.End;
        }
    }
}
