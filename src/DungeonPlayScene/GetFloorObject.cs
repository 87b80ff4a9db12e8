/*
 * Picks up the visible floor objects on a 5-column by 6-row grid one at a time, queuing a separate
 * pickup action for each and counting it in the play log. Update works as a state machine:
 * NextTarget scans from a saved cursor, a Get state queues the matching action, Wait pauses
 * briefly, and then scanning resumes from the same cell. When the cursor passes the last row the
 * action ends, after a half-second pause if anything was found.
 */
using UnityEngine;

namespace DungeonPlayScene
{
    /// <summary>
    /// フロアにあるオブジェクトを取得する.
    /// </summary>
    public class GetFloorObject : NormalActionBase
    {
        /// <summary>
        /// Each Update call runs one state; Wait and EndWait hold for several calls, while
        /// NextTarget can cover many cells in a single call.
        /// </summary>
        protected enum State
        {
            NextTarget,         // 次のターゲットを探す
            GetIngredient,      // 食材を取得
            GetEquipment,       // 装備を取得
            GetCookware,        // 調理器具を取得
            Wait,               // エフェクトの終了待ち
            EndWait,            // 待機して終了
            End,                // 終了
        }

        /// <summary>
        /// Seconds counted down after each queued pickup before scanning resumes.
        /// </summary>
        protected const float effectWait = 0.05f;
        protected const float endWait = 0.5f;

        protected State _state;

        /// <summary>
        /// Scan cursor, starting at (0, 0) and running across columns 0 to 4, then down rows 0 to
        /// 5; it persists between calls so each scan resumes where the last one stopped.
        /// </summary>
        protected int _searchCol;
        protected int _searchRow;
        /// <summary>
        /// Set on any find and never cleared; at the end it chooses between waiting endWait and
        /// ending at once.
        /// </summary>
        protected bool _gotObject;

        protected float _effectWait;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public GetFloorObject() : base()
        {
            _state = State.NextTarget;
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
            case State.NextTarget:
                // Loops until a cell yields a visible object or the grid runs out, so on an empty
                // floor one call checks all 30 cells.
                while (true)
                {
                    targetIngredient = dungeonCore.ingredientManager[_searchCol, _searchRow];
                    targetEquipment = dungeonCore.equipmentManager[_searchCol, _searchRow];
                    targetCookware = dungeonCore.cookwareManager[_searchCol, _searchRow];

                    // Within a cell an ingredient comes before equipment, and equipment before
                    // cookware; objects not yet appeared are passed over. The cursor stays put on
                    // a find, so a cell holding two objects yields the second only when the first
                    // is no longer found there.
                    if (targetIngredient != null && targetIngredient.IsAppeared())
                    {
                        _gotObject = true;
                        _state = State.GetIngredient;
                        break;
                    }
                    else if (targetEquipment != null && targetEquipment.IsAppeared())
                    {
                        _gotObject = true;
                        _state = State.GetEquipment;
                        break;
                    }
                    else if (targetCookware != null && targetCookware.IsAppeared())
                    {
                        _gotObject = true;
                        _state = State.GetCookware;
                        break;
                    }
                    else
                    {
                        // Example: from (4, 5) the column reaches 5 and resets to 0, the row
                        // becomes 6, and the scan is over.
                        _searchCol++;
                        if (_searchCol >= 5)
                        {
                            _searchCol = 0;
                            _searchRow++;
                            if (_searchRow >= 6)
                            {
                                if (_gotObject)
                                {
                                    _effectWait = endWait;
                                    _state = State.EndWait;
                                }
                                else
                                {
                                    _state = State.End;
                                }
                                break;
                            }
                        }
                    }
                }
                break;

            case State.GetIngredient:
                // The pickup itself runs in the queued action; this step only counts the play log
                // by ingredient ID, split by the special flag.
                ActionManager.Add(new GetIngredient(targetIngredient));
                if (targetIngredient.IsSpecial())
                {// 高品質.
                    dungeonCore.dungeonPlayLog.AddCountGetIngredientHighQuality(new Evlalin.ValueUInt(targetIngredient.GetIngredientID()), 1);
                }
                else
                {// 通常品
                    dungeonCore.dungeonPlayLog.AddCountGetIngredientNormal(new Evlalin.ValueUInt(targetIngredient.GetIngredientID()), 1);
                }
                _effectWait = effectWait;
                _state = State.Wait;
                break;

            case State.GetEquipment:
                ActionManager.Add(new GetEquipment(targetEquipment));
                dungeonCore.dungeonPlayLog.AddCountGetEquipment(new Evlalin.ValueUInt(targetEquipment.GetEquipmentID()), 1);
                _effectWait = effectWait;
                _state = State.Wait;
                break;

            case State.GetCookware:
                ActionManager.Add(new GetCookware(targetCookware));
                dungeonCore.dungeonPlayLog.AddCountGetCookWare(new Evlalin.ValueUInt(targetCookware.GetCookwareID()), 1);
                _effectWait = effectWait;
                _state = State.Wait;
                break;

            case State.Wait:
                // With a steady deltaTime of 0.02, 0.05 drops to about 0.03, 0.01 and -0.01 over
                // three calls returning false; the fourth call switches to NextTarget, and the
                // scan runs on the call after that.
                if (_effectWait <= 0.0f)
                {
                    _state = State.NextTarget;
                }
                else
                {
                    _effectWait -= Time.deltaTime;
                    return false;
                }
                break;

            case State.EndWait:
                if (_effectWait <= 0.0f)
                {
                    _state = State.End;
                }
                else
                {
                    _effectWait -= Time.deltaTime;
                    return false;
                }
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
