/*
 * Stores per-dungeon tuning values read from a CSV. Each row is an ID, a name and 29 further
 * columns of rates, counts, flags and linked IDs, parsed in a fixed column order into one record.
 * Initialize loads the table once into a static dictionary keyed by wrapped ID. Each getter looks
 * up the record by ID and returns a single field, and GetSize and GetID give positional access to
 * the IDs. Float columns are read with the invariant culture, integer and ID columns with plain
 * Parse, and flag columns by comparing the cell with "1".
 */
namespace Table
{
    public class DungeonParameterTable
    {
        private static bool _initialize = false;
        /// <summary>
        /// Filled only by Initialize; a reload clears it first.
        /// </summary>
        private static System.Collections.Generic.Dictionary<Evlalin.ValueUInt, DungeonParameterData> _datas = new System.Collections.Generic.Dictionary<Evlalin.ValueUInt, DungeonParameterData>();
        private class DungeonParameterData
        {
		    public string _name;
		    /// <summary>
		    /// This rate and the next four are floats parsed from columns 2 through 6, in field
		    /// order.
		    /// </summary>
		    public Evlalin.ValueFloat _locateCookwareRate;
		    public Evlalin.ValueFloat _locateEquipmentRate;
		    public Evlalin.ValueFloat _locateMonsterOnStairRate;
		    /// <summary>
		    /// Each value sits in a Evlalin value wrapper and is exposed only through the getters
		    /// below.
		    /// </summary>
		    public Evlalin.ValueFloat _locateReaGoldRate;
		    public Evlalin.ValueFloat _monsterDropIngredientRate;
		    /// <summary>
		    /// Parsed with int.Parse, so a decimal cell such as "1.5" throws FormatException.
		    /// </summary>
		    public Evlalin.ValueInt _monsterDropSoulNum;
		    public Evlalin.ValueFloat _openPanelHPRecoverPercent;
		    public Evlalin.ValueInt _openPanelChargeSkillNum;
		    public Evlalin.ValueInt _skillStockMax;
		    public Evlalin.ValueInt _skillStockInitial;
		    public Evlalin.ValueInt _buffStockNum;
		    public Evlalin.ValueInt _debuffStockNum;
		    public Evlalin.ValueFloat _attackHitRate;
		    public Evlalin.ValueFloat _attackCriticalRate;
		    public Evlalin.ValueFloat _avoidanceRate;
		    public Evlalin.ValueFloat _locatableGoldRate;
		    public Evlalin.ValueFloat _locatableReaGoldRate;
		    /// <summary>
		    /// True only when its cell is exactly "1"; "0", "true" and an empty cell all give
		    /// false.
		    /// </summary>
		    public bool _bossEnableFlag;
		    public Evlalin.ValueFloat _specialFloorAppearRate;
		    /// <summary>
		    /// Read from columns 21, 22 and 23 in turn.
		    /// </summary>
		    public Evlalin.ValueInt _monsterFloorRate;
		    public Evlalin.ValueInt _goldenFloorRate;
		    public Evlalin.ValueInt _serpentFloorRate;
		    public bool _itemKeepEnableFlag;
		    /// <summary>
		    /// Read from column 25 with uint.Parse.
		    /// </summary>
		    public Evlalin.ValueUInt _specialComboBonusID;
		    public Evlalin.ValueInt _floorCompleteBonusHPRecoverPercent;
		    public Evlalin.ValueInt _tacticalBonusRewardSoulNum;
		    public Evlalin.ValueInt _resurrectionNostrumUseCount;
		    /// <summary>
		    /// Read from column 29, the last numeric column before the closing flag.
		    /// </summary>
		    public Evlalin.ValueUInt _panelID;
		    public bool _finalFloorSpecialFloorDrawingInclude;
        }
        public static int GetSize()
        {
            return _datas.Count;
        }
        public static uint GetID(uint recordIndex)
        {
            // Keys are copied in dictionary enumeration order on each call; the array length is
            // GetSize(), so recordIndex must be below it.
            Evlalin.ValueUInt[] idArray = new Evlalin.ValueUInt[GetSize()];
            int i = 0;
            foreach (var item in _datas)
            {
                idArray[i] = item.Key;
                i++;
            }
            return idArray[recordIndex].value;
        }
        public static string GetName(uint dungeonParameterID)
        {
            // An ID missing from the CSV throws KeyNotFoundException here and in every getter
            // below.
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._name;
        }
        public static float GetLocateCookwareRate(uint dungeonParameterID)
        {
            // Returns the float from column 2 as written; the code does not clamp it, so a cell of
            // 1.5 comes back as 1.5.
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._locateCookwareRate.value;
        }
        public static float GetLocateEquipmentRate(uint dungeonParameterID)
        {
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._locateEquipmentRate.value;
        }
        public static float GetLocateMonsterOnStairRate(uint dungeonParameterID)
        {
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._locateMonsterOnStairRate.value;
        }
        public static float GetLocateReaGoldRate(uint dungeonParameterID)
        {
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._locateReaGoldRate.value;
        }
        public static float GetMonsterDropIngredientRate(uint dungeonParameterID)
        {
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._monsterDropIngredientRate.value;
        }
        public static int GetMonsterDropSoulNum(uint dungeonParameterID)
        {
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._monsterDropSoulNum.value;
        }
        public static float GetOpenPanelHPRecoverPercent(uint dungeonParameterID)
        {
            // This percent is a float read from column 8, while the floor-complete recovery
            // percent further down is an int.
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._openPanelHPRecoverPercent.value;
        }
        public static int GetOpenPanelChargeSkillNum(uint dungeonParameterID)
        {
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._openPanelChargeSkillNum.value;
        }
        public static int GetSkillStockMax(uint dungeonParameterID)
        {
            // Column 10; the code does not check it against the initial stock read from column 11.
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._skillStockMax.value;
        }
        public static int GetSkillStockInitial(uint dungeonParameterID)
        {
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._skillStockInitial.value;
        }
        public static int GetBuffStockNum(uint dungeonParameterID)
        {
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._buffStockNum.value;
        }
        public static int GetDebuffStockNum(uint dungeonParameterID)
        {
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._debuffStockNum.value;
        }
        public static float GetAttackHitRate(uint dungeonParameterID)
        {
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._attackHitRate.value;
        }
        public static float GetAttackCriticalRate(uint dungeonParameterID)
        {
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._attackCriticalRate.value;
        }
        public static float GetAvoidanceRate(uint dungeonParameterID)
        {
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._avoidanceRate.value;
        }
        public static float GetLocatableGoldRate(uint dungeonParameterID)
        {
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._locatableGoldRate.value;
        }
        public static float GetLocatableReaGoldRate(uint dungeonParameterID)
        {
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._locatableReaGoldRate.value;
        }
        public static bool GetIsEnableBoss(uint dungeonParameterID)
        {
            // Flag from column 19.
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._bossEnableFlag;
        }
        public static float GetIsEnableSpecialFloor(uint dungeonParameterID)
        {
            // Returns the float appearance rate from column 20, not a bool like the neighbouring
            // GetIsEnable getters.
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._specialFloorAppearRate.value;
        }
        public static bool GetIsEnableItemKeep(uint dungeonParameterID)
        {
            // Flag from column 24, true only for a cell of exactly "1".
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._itemKeepEnableFlag;
        }
        public static uint GetSpecialComboBonusID(uint dungeonParameterID)
        {
            // Returns the ID from column 25 without checking it against any other table.
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._specialComboBonusID.value;
        }
        public static int GetFloorCompleteBonusHPRecoverPercent(uint dungeonParameterID)
        {
            // Integer percent from column 26, parsed with int.Parse, unlike the float percent from
            // column 8.
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._floorCompleteBonusHPRecoverPercent.value;
        }
        public static int GetTacticalBonusRewardSoulNum(uint dungeonParameterID)
        {
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._tacticalBonusRewardSoulNum.value;
        }
        public static int GetResurrectionNostrumUseCount(uint dungeonParameterID)
        {
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._resurrectionNostrumUseCount.value;
        }
        public static uint GetPanelID(uint dungeonParameterID)
        {
            // ID from column 29.
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._panelID.value;
        }
        public static bool IsFinalFloorSpecialFloorDrawingInclude(uint dungeonParameterID)
        {
            // Flag from column 30, the last column a row must contain.
            return _datas[new Evlalin.ValueUInt(dungeonParameterID)]._finalFloorSpecialFloorDrawingInclude;
        }
        public static void Initialize(bool reload = false)
        {
            // Clearing first means a reload replaces the rows rather than adding them twice.
            if (reload) {
                _datas.Clear();
            }
            else if (_initialize) {
                return;
            }
            
            Evlalin.Debug.Log("Table.DungeonParameterTable.Initialize()");
            
            UnityEngine.TextAsset csv;
            {				
                string path;
                csv = Game.Utility.Asset.Load<UnityEngine.TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/DungeonParameterTable", ".csv", out path);
                // A missing asset logs an error and returns, leaving _initialize false so a later
                // call retries.
                if (csv == null) {
                    Evlalin.Debug.LogFormat("<color=red>[Table.DungeonParameterTable] ERROR! Failure Asset Load.</color>");
                    return;
                }
            }
            
            string[][] grid = Evlalin.CSV.ReadCSV(csv);
            // Row 0 is a header whose first cell is logged as the version, so the grid needs at
            // least one cell.
            Evlalin.Debug.LogFormat("-> ver.{0}", grid[0][0]);
            
            for (int i = 1; i < grid.Length; i++) {
                int col;
                Evlalin.ValueUInt index;
                index = new Evlalin.ValueUInt();
                DungeonParameterData data = new DungeonParameterData();
                
                col = 0;
                // For a row beginning "3,Cave,0.25", the record is keyed by 3, named Cave and gets
                // a cookware rate of 0.25. A row shorter than 31 cells throws
                // IndexOutOfRangeException partway through.
                index.value = uint.Parse(grid[i][col]); col++;
                data._name = grid[i][col]; col++;
                // float.Parse uses the invariant culture, so "0.5" reads the same under every
                // locale.
                data._locateCookwareRate.value = float.Parse(grid[i][col], System.Globalization.CultureInfo.InvariantCulture); col++;
                data._locateEquipmentRate.value = float.Parse(grid[i][col], System.Globalization.CultureInfo.InvariantCulture); col++;
                data._locateMonsterOnStairRate.value = float.Parse(grid[i][col], System.Globalization.CultureInfo.InvariantCulture); col++;
                data._locateReaGoldRate.value = float.Parse(grid[i][col], System.Globalization.CultureInfo.InvariantCulture); col++;
                data._monsterDropIngredientRate.value = float.Parse(grid[i][col], System.Globalization.CultureInfo.InvariantCulture); col++;
                // Integer columns use int.Parse with no culture argument.
                data._monsterDropSoulNum.value = int.Parse(grid[i][col]); col++;
                data._openPanelHPRecoverPercent.value = float.Parse(grid[i][col], System.Globalization.CultureInfo.InvariantCulture); col++;
                data._openPanelChargeSkillNum.value = int.Parse(grid[i][col]); col++;
                data._skillStockMax.value = int.Parse(grid[i][col]); col++;
                data._skillStockInitial.value = int.Parse(grid[i][col]); col++;
                data._buffStockNum.value = int.Parse(grid[i][col]); col++;
                data._debuffStockNum.value = int.Parse(grid[i][col]); col++;
                // The hit, critical and avoidance rates in columns 14 to 16 are floats, like the
                // placement rates.
                data._attackHitRate.value = float.Parse(grid[i][col], System.Globalization.CultureInfo.InvariantCulture); col++;
                data._attackCriticalRate.value = float.Parse(grid[i][col], System.Globalization.CultureInfo.InvariantCulture); col++;
                data._avoidanceRate.value = float.Parse(grid[i][col], System.Globalization.CultureInfo.InvariantCulture); col++;
                data._locatableGoldRate.value = float.Parse(grid[i][col], System.Globalization.CultureInfo.InvariantCulture); col++;
                data._locatableReaGoldRate.value = float.Parse(grid[i][col], System.Globalization.CultureInfo.InvariantCulture); col++;
                // Column 19: only the exact cell "1" gives true.
                data._bossEnableFlag = (grid[i][col]=="1"); col++;
                data._specialFloorAppearRate.value = float.Parse(grid[i][col], System.Globalization.CultureInfo.InvariantCulture); col++;
                data._monsterFloorRate.value = int.Parse(grid[i][col]); col++;
                data._goldenFloorRate.value = int.Parse(grid[i][col]); col++;
                data._serpentFloorRate.value = int.Parse(grid[i][col]); col++;
                data._itemKeepEnableFlag = (grid[i][col]=="1"); col++;
                // uint.Parse rejects a negative cell such as "-1" with OverflowException.
                data._specialComboBonusID.value = uint.Parse(grid[i][col]); col++;
                data._floorCompleteBonusHPRecoverPercent.value = int.Parse(grid[i][col]); col++;
                data._tacticalBonusRewardSoulNum.value = int.Parse(grid[i][col]); col++;
                data._resurrectionNostrumUseCount.value = int.Parse(grid[i][col]); col++;
                data._panelID.value = uint.Parse(grid[i][col]); col++;
                // After this, col is 31, the number of columns each row must supply.
                data._finalFloorSpecialFloorDrawingInclude = (grid[i][col]=="1"); col++;
                
                // A duplicate ID makes Add throw ArgumentException and leaves _initialize false.
                _datas.Add(index, data);
            }
            
            _initialize = true;
        }
    }
}
