/*
 * Loads a two-column CSV of IDs and names into a static dictionary and answers name lookups by ID.
 * GetSize and GetID give positional access to the IDs.
 */
namespace Table
{
    public class CutleryTable
    {
        private static bool _initialize = false;
        /// <summary>
        /// Keyed by the ID from column 0; Initialize is the only code that writes to it.
        /// </summary>
        private static System.Collections.Generic.Dictionary<Evlalin.ValueUInt, TableWareData> _datas = new System.Collections.Generic.Dictionary<Evlalin.ValueUInt, TableWareData>();
        private class TableWareData
        {
		    public string _name;
        }
        public static int GetSize()
        {
            return _datas.Count;
        }
        public static uint GetID(uint recordIndex)
        {
            // Rebuilt on each call from the dictionary's keys, in its enumeration order.
            Evlalin.ValueUInt[] idArray = new Evlalin.ValueUInt[GetSize()];
            int i = 0;
            foreach (var item in _datas)
            {
                idArray[i] = item.Key;
                i++;
            }
            // recordIndex must be below GetSize(); any larger value throws
            // IndexOutOfRangeException.
            return idArray[recordIndex].value;
        }
        public static string GetName(uint tableWareID)
        {
            // Throws KeyNotFoundException for an ID that is not in the CSV.
            return _datas[new Evlalin.ValueUInt(tableWareID)]._name;
        }
        public static void Initialize(bool reload = false)
        {
            if (reload) {
                _datas.Clear();
            }
            else if (_initialize) {
                return;
            }
            
            Evlalin.Debug.Log("Table.TableWareTable.Initialize()");
            
            UnityEngine.TextAsset csv;
            {				
                string path;
                // A null result ends Initialize early without marking the table loaded, so the
                // next call retries the load.
                csv = Game.Utility.Asset.Load<UnityEngine.TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/CutleryTable", ".csv", out path);
                if (csv == null) {
                    Evlalin.Debug.LogFormat("<color=red>[Table.CutleryTable] ERROR! Failure Asset Load.</color>");
                    return;
                }
            }
            
            string[][] grid = Evlalin.CSV.ReadCSV(csv);
            // Assumes at least one row; cell [0][0] is read as a version and is not stored.
            Evlalin.Debug.LogFormat("-> ver.{0}", grid[0][0]);
            
            for (int i = 1; i < grid.Length; i++) {
                int col;
                Evlalin.ValueUInt index;
                index = new Evlalin.ValueUInt();
                TableWareData data = new TableWareData();
                
                col = 0;
                index.value = uint.Parse(grid[i][col]); col++;
                // Any cells after the name column are ignored.
                data._name = grid[i][col]; col++;
                
                _datas.Add(index, data);
            }
            
            _initialize = true;
        }
    }
}
