/*
 * Queues a single AddPartyDebuff action and finishes two Update calls later, leaving the debuff
 * itself to that action. The action gets the ID listed in useBuffData, parameter 0 as its value,
 * the part's one effect and MinoType.InterruptSource.MonsterSkill.
 */
namespace DungeonPlayScene {
    public class MonsterSkillParts_1100014 : MonsterSkillParts {
        protected enum State {
            AddBuff,
            AddBuffWait,
            End
        }

        protected State _state;

        public MonsterSkillParts_1100014(uint partsID, float[] parameters, Monster owner) : base(partsID, parameters, owner) {
            _state = State.AddBuff;
        }

        private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
            new Action.EffectResourceData("SkillTakeFrostbite", 1),
        };
        /// <summary>
        /// Keep this entry equal to the literal ID in Update, since callers learn the used buff
        /// only through GetUseBuffData.
        /// </summary>
        private static readonly uint[] useBuffData = new uint[]{
            700002u,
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
                    700002u,
                    _parameters[0].value,
                    effectFileInfos[0],
                    false,
                    MinoType.InterruptSource.MonsterSkill
                ));
                _state = State.AddBuffWait;
                break;
            // One spare call between queuing and End, so IsEnd first reports true on the third
            // Update call.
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
