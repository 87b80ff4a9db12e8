/*
 * Opens the chosen panel and, when that panel's indication level is 0, spreads outward through
 * touching panels like a flood fill over the 5 by 6 panel grid. CreateOpenSquare numbers each
 * reached cell with its step distance from the chosen panel. Update then opens panels in order of
 * that number, scanning row by row within each number. Panels with the same number open on
 * consecutive calls, with a short wait before each new number. While any non-mimicking monster is
 * visible, only the chosen panel opens.
 */
using UnityEngine;

namespace DungeonPlayScene
{
    /// <summary>
    /// 動作：パネルを開く
    /// </summary>
    public class PanelOpen : NormalActionBase
    {
        /// <summary>
        /// 状態
        /// </summary>
        protected enum State
        {
            Target,
            NextTarget,
            OpenWait,
            Open,
            Log,
            End,
        }
		protected State _state;

        /// <summary>
        /// Grid size for openSquare and for the bounds checks. openSquare is indexed [row][col],
        /// while panelManager and indicationManager take [col, row].
        /// </summary>
        private const int panelColMax = 5;                                      //パネルの列数
        private const int panelRowMax = 6;                                      //パネルの行数

        #region 消すパネル選択
        /// <summary>
        /// Step number of the chosen panel. Open tells RemovePanel whether the current step equals
        /// it.
        /// </summary>
        private const int firstSerchIndex = 1;                                 //最初の探索位置
        private int _searchIndex = firstSerchIndex;
        #endregion

        /// <summary>
        /// Set to effectWait whenever a panel is found, then counted down by Time.deltaTime in
        /// OpenWait.
        /// </summary>
        protected float _effectWait;                                            //エフェクトWait
		protected const float effectWait = 0.08f;								//消した後のエフェクトWait

        /// <summary>
        /// Step numbers per cell built by CreateOpenSquare, with 0 for cells that were not reached.
        /// </summary>
        private int[][] _openSquare;

        /// <summary>
        /// Where GetNextSquare resumes scanning: just past the last opened panel, or 0,0 when
        /// moving to the next step number.
        /// </summary>
        private int _searchCol;
        private int _searchRow;

        /// <summary>
        /// Highest step number in _openSquare, or firstSerchIndex when spreading is blocked by a
        /// visible monster.
        /// </summary>
        private int _searchIndexMax;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="panel">対象パネル</param>
        public PanelOpen( Panel panel )
        {
            _state = State.Target;

            targetPanel = panel;
        }

		public override bool Update()
		{
			switch( _state )
			{
			case State.Target:                  //移動先の対象パネルを設定
                _searchIndexMax = CreateOpenSquare( targetPanel.col, targetPanel.row, out _openSquare );
                // If only the chosen panel was reached, the maximum is already 1 and the monster
                // check is skipped.
                if( _searchIndexMax > 1 )
                {
                    DungeonCore core = DungeonCore.Instance;
                    if( core.monsterManager.GetLocatableVisibleObjects( ( Monster monster ) => { return monster.IsMimicking() == false; } ).Length > 0 )
                    {
                        //擬態していないモンスターが見えていたら周りは開けない
                        _searchIndexMax = firstSerchIndex;
                    }
                }
                _state = State.NextTarget;
                break;
            case State.NextTarget:
                {
                    //開けるパネルを探す
                    bool isNextCandidate = false;
                    // Tries each step number in turn until a panel is found or every number up to
                    // _searchIndexMax has been scanned.
                    while( true )
                    {
                        targetPanel = GetNextSquare( _searchIndex, _searchCol, _searchRow );

                        if( targetPanel == null )
                        {
                            _searchIndex++;
                            _searchCol = 0;
                            _searchRow = 0;
                            isNextCandidate = true;

                            if( _searchIndex > _searchIndexMax )
                            {
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }

                    if( targetPanel != null )
                    {
                        _effectWait = effectWait;
                        // Only the first panel of a new step number waits in OpenWait, and later
                        // panels of that number open directly. The very first panel, at step 1,
                        // also opens directly.
                        if( isNextCandidate )
                        {
                            _state = State.OpenWait;
                        }
                        else
                        {
                            _state = State.Open;
                        }
                    }
                    else
                    {
                        _state = State.Log;
                    }
                    break;
                }
			case State.OpenWait:
                // Example: starting at 0.08 with frames of about 0.033 seconds, three decrements
                // leave about -0.019, so the fourth call moves on to Open.
                if( _effectWait <= 0 )
				{
                    _state = State.Open;
				}
				else
				{
					_effectWait -= Time.deltaTime;
					return false;
				}
				break;
            case State.Open:
                // The flag is true only for the chosen panel itself, whose step number is 1.
                ActionManager.Add( new RemovePanel( this, targetPanel, _searchIndex == firstSerchIndex, true ) );     //パネルを開く
                //「パネルを開いた回数」をカウント
                DungeonCounter.AddPanelOpenCount();

                //周りのパネル
                _searchCol = targetPanel.col + 1;
                // Scanning resumes at the cell after the opened panel so that panel is not found
                // again. For example, a panel at col 4, row 2 resumes at col 0, row 3. A row of 6
                // is off the grid, so GetNextSquare returns null and the next step number is
                // tried.
                _searchRow = targetPanel.row;
                //端に到達したら次の行に進む
                if( _searchCol >= panelColMax )
                {
                    _searchCol = 0;
                    _searchRow++;
                }
                _state = State.NextTarget;
				break;
			case State.Log:
 				_state = State.End;
				break;
			}

			return true;
		}

		public override bool IsEnd()
		{
			return _state == State.End;
		}

        /// <summary>
        /// パネルごとの開く順番を作成
        /// </summary>
        /// <param name="col">基準パネルの列</param>
        /// <param name="row">基準パネルの行</param>
        /// <param name="openSquare">作成したデータ</param>
        /// <returns>開く順番の最大値</returns>
        private static int CreateOpenSquare( int col, int row, out int[][] openSquare )
        {
            // Every cell starts at 0, meaning unreached, before the fill begins from the chosen
            // panel at step 1.
            openSquare = new int[panelRowMax][];
            for( int i = 0; i < panelRowMax; i++ )
            {
                openSquare[i] = new int[panelColMax];
                for( int j = 0; j < panelColMax; j++ )
                {
                    openSquare[i][j] = 0;
                }
            }

            int result = CheckOpenSquare( openSquare, firstSerchIndex, col, row );
            return result;
        }

        /// <summary>
        /// 開く順番を調べる
        /// </summary>
        /// <param name="openSquare">パネル消去順</param>
        /// <param name="searchIndex">探索番号</param>
        /// <param name="col">探索位置(列)</param>
        /// <param name="row">探索位置(行)</param>
        /// <returns>開く順番の最大値</returns>
        private static int CheckOpenSquare( int[][] openSquare, int searchIndex, int col, int row )
        {
            DungeonCore core = DungeonCore.Instance;

            // Returns 0 for cells off the grid, cells already holding a smaller step number, and
            // cells with no panel. Cells without a panel stay 0 and never spread.
            if( col < 0 || col >= panelColMax || row < 0 || row >= panelRowMax )
            {
                return 0;
            }

            // A cell first reached by a longer path is renumbered when a shorter path reaches it,
            // so each cell ends with its smallest step number.
            if( openSquare[row][col] != 0 && openSquare[row][col] < searchIndex )
            {
                return 0;
            }

            //パネルが存在するかチェック
            if( core.panelManager[col, row] == null )
            {
                return 0;
            }

            int result = searchIndex;

            openSquare[row][col] = searchIndex;
            // Only cells with indication level 0 spread to their eight neighbours; other cells get
            // a number but stop the fill. Example: a level-0 chosen panel at step 1 gives its
            // neighbours step 2, and a neighbour with level 2 keeps step 2 and spreads no further.
            if( core.indicationManager[col, row].level == 0 )
            {
                result = Mathf.Max( result, CheckOpenSquare( openSquare, searchIndex + 1, col - 1, row - 1 ) );
                result = Mathf.Max( result, CheckOpenSquare( openSquare, searchIndex + 1, col - 0, row - 1 ) );
                result = Mathf.Max( result, CheckOpenSquare( openSquare, searchIndex + 1, col + 1, row - 1 ) );
                result = Mathf.Max( result, CheckOpenSquare( openSquare, searchIndex + 1, col - 1, row + 0 ) );
                result = Mathf.Max( result, CheckOpenSquare( openSquare, searchIndex + 1, col + 1, row + 0 ) );
                result = Mathf.Max( result, CheckOpenSquare( openSquare, searchIndex + 1, col - 1, row + 1 ) );
                result = Mathf.Max( result, CheckOpenSquare( openSquare, searchIndex + 1, col - 0, row + 1 ) );
                result = Mathf.Max( result, CheckOpenSquare( openSquare, searchIndex + 1, col + 1, row + 1 ) );
            }

            // The largest step number reached in this branch of the fill.
            return result;
        }

        /// <summary>
        /// 指定の順番のパネルを指定位置から探して取得する
        /// </summary>
        /// <param name="searchIndex">順番</param>
        /// <param name="col">探索開始位置(列)</param>
        /// <param name="row">探索開始位置(行)</param>
        /// <returns>見つかったパネル(なければnull)</returns>
        private Panel GetNextSquare( int searchIndex, int col, int row )
        {
            DungeonCore core = DungeonCore.Instance;

            // Scans row by row from (col, row), restarting at column 0 on each later row. Returns
            // the first panel whose cell holds searchIndex and that panelManager still has.
            if( col < 0 || col >= panelColMax || row < 0 || row >= panelRowMax )
            {
                return null;
            }

            int startCol = col;
            for( int i = row; i < panelRowMax; i++ )
            {
                for( int j = startCol; j < panelColMax; j++ )
                {
                    if( _openSquare[i][j] == searchIndex && core.panelManager[j, i] != null )
                    {
                        return core.panelManager[j, i];
                    }
                }
                startCol = 0;
            }

            return null;
        }
	}
}
