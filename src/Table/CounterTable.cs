/*
 * Holds counter records read from a CSV, each row giving an ID, a name, a type code and five
 * integer values, all kept in a static dictionary keyed by wrapped ID. Initialize fills the
 * dictionary once unless asked to reload. The getters look up a record by ID, and GetData then
 * indexes into its five values.
 */
namespace Table
{
    public class CounterTable
    {
        /// <summary>
        /// Matches the five value columns Initialize reads per row, so every row needs at least
        /// eight cells.
        /// </summary>
        public const int dataNum = 5;
        
        private static bool _initialize = false;
        private static System.Collections.Generic.Dictionary<Evlalin.ValueUInt, CounterData> _datas = new System.Collections.Generic.Dictionary<Evlalin.ValueUInt, CounterData>();
        private class CounterData
        {
		    public string _name;
		    public MinoType.CounterType _counterType;
		    /// <summary>
		    /// Always five elements, filled from columns 3 through 7.
		    /// </summary>
		    public Evlalin.ValueInt[] _datas;
        }
        public static int GetSize()
        {
            return _datas.Count;
        }
        public static uint GetID(uint recordIndex)
        {
            // Keys are copied in the dictionary's enumeration order on each call, so a position is
            // only meaningful against that order.
            Evlalin.ValueUInt[] idArray = new Evlalin.ValueUInt[GetSize()];
            int i = 0;
            foreach (var item in _datas)
            {
                idArray[i] = item.Key;
                i++;
            }
            return idArray[recordIndex].value;
        }
        public static string GetName(uint counterID)
        {
            return _datas[new Evlalin.ValueUInt(counterID)]._name;
        }
        public static MinoType.CounterType GetCounterType(uint counterID)
        {
            return _datas[new Evlalin.ValueUInt(counterID)]._counterType;
        }
        /// <param name="dataIndex">0..4</param>
        public static int GetData(uint counterID, int dataIndex)
        {
            // A dataIndex of 5 or more, or below 0, throws IndexOutOfRangeException; an unknown ID
            // throws KeyNotFoundException before that.
            return _datas[new Evlalin.ValueUInt(counterID)]._datas[dataIndex].value;
        }
        public static void Initialize(bool reload = false)
        {
            if (reload) {
                _datas.Clear();
            }
            else if (_initialize) {
                // Without reload, a second call returns here and keeps the rows already read.
                return;
            }
            
            Evlalin.Debug.Log("Table.CounterTable.Initialize()");
            
            UnityEngine.TextAsset csv;
            {				
                string path;
                csv = Game.Utility.Asset.Load<UnityEngine.TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/CounterTable", ".csv", out path);
                if (csv == null) {
                    Evlalin.Debug.LogFormat("<color=red>[Table.CounterTable] ERROR! Failure Asset Load.</color>");
                    return;
                }
            }
            
            string[][] grid = Evlalin.CSV.ReadCSV(csv);
            Evlalin.Debug.LogFormat("-> ver.{0}", grid[0][0]);
            
            for (int i = 1; i < grid.Length; i++) {
                int col;
                Evlalin.ValueUInt index;
                index = new Evlalin.ValueUInt();
                CounterData data = new CounterData();
                
                col = 0;
                index.value = uint.Parse(grid[i][col]); col++;
                data._name = grid[i][col]; col++;
                data._counterType = MinoType.ConvertCounterType.Convert(int.Parse(grid[i][col])); col++;
                data._datas = new Evlalin.ValueInt[5];
                // For a row "7,Name,2,10,20,30,40,50", columns 3 to 7 give the values 10 through
                // 50 at indices 0 to 4.
                for (int num = 0; num < 5; num++) {
                    data._datas[num].value = int.Parse(grid[i][col]); col++;
                }
                
                // A repeated ID makes Add throw ArgumentException and leaves _initialize false.
                _datas.Add(index, data);
            }
            
            _initialize = true;
        }
    }
}
