/*
 * Drops an item at the host monster's cell using a two-step state machine. The first Update queues
 * a DropItem action with the item id and the wait count taken from the parameters. The second
 * Update moves to End without looking at that action's outcome, so IsEnd turns true after exactly
 * two Update calls.
 */
using System;

namespace DungeonPlayScene {
 
    //------------------------------------------------------------------
    // parameter specifications
    // 0 -> drop item id
    // 1 -> wait count to disappear to corpse effect
    //------------------------------------------------------------------
    public class MonsterBuffParts_1500010 : BuffPartsBase {

        //===============================================
        // protected labels
        //===============================================
        protected enum State {
            Drop,
            DropWait,
            End,
        };

        //===============================================
        // protected variables
        //===============================================
        protected State _state;
        //===============================================
        // public methods
        //===============================================
        public MonsterBuffParts_1500010(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
            : base(partsID, parameters, interruptedAction, owner) {
            // There is no path back to Drop, so each instance queues at most one drop.
            _state = State.Drop;
        }

        //===============================================
        // getter/setter methods
        //===============================================
        private static readonly Action.EffectResourceData[] effectFileInfos = {
        };
        private static readonly uint[] useBuffData = {
        };

        //--------------------------------------
        // retrieve data
        public static Action.EffectResourceData[] GetEffectResourceData() { return effectFileInfos; }
        public static uint[] GetUseBuffData() { return useBuffData; }

        //===============================================
        // public methods
        //===============================================
        public override bool Update() {
            switch (_state) {
            case State.Drop :
                // Both parameters are floats truncated by the casts, so 3.9 becomes 3. Col and row
                // are read from the host monster at this step, not at construction.
                ActionManager.Add(new DropItem(this, (uint)_parameters[0].value, ownerMonsterBuff.hostMonster.col, ownerMonsterBuff.hostMonster.row, (int)_parameters[1].value));
                _state = State.DropWait;
                break;
            case State.DropWait : // ignore the result
                _state = State.End;
                break;
            }
            // Every state returns true; this part has no timed wait of its own.
            return true;
        }

        public override bool IsEnd() {
            return _state == State.End;
        }
    }
}
