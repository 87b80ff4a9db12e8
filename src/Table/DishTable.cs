/*
 * Reads dish IDs and names from a CSV into a static dictionary once, then answers name lookups by
 * ID and positional ID queries. Initialize must run first; until then the table is empty and every
 * lookup throws.
 */
namespace Table
{
    public class DishTable
    {
        private static bool _initialize = false;
        private static System.Collections.Generic.Dictionary<Evlalin.ValueUInt, DishData> _datas = new System.Collections.Generic.Dictionary<Evlalin.ValueUInt, DishData>();
        private class DishData
        {
		    public string _name;
        }
        public static int GetSize()
        {
            return _datas.Count;
        }
        public static uint GetID(uint recordIndex)
        {
            // With an empty table the array has length zero, so even GetID(0) throws.
            Evlalin.ValueUInt[] idArray = new Evlalin.ValueUInt[GetSize()];
            int i = 0;
            foreach (var item in _datas)
            {
                idArray[i] = item.Key;
                i++;
            }
            return idArray[recordIndex].value;
        }
        public static string GetName(uint dishID)
        {
            // Unknown IDs throw KeyNotFoundException from the dictionary indexer.
            return _datas[new Evlalin.ValueUInt(dishID)]._name;
        }
        public static void Initialize(bool reload = false)
        {
            // Clearing first lets a reload replace every record instead of colliding with existing
            // keys on Add.
            if (reload) {
                _datas.Clear();
            }
            else if (_initialize) {
                return;
            }
            
            Evlalin.Debug.Log("Table.DishTable.Initialize()");
            
            UnityEngine.TextAsset csv;
            {				
                string path;
                csv = Game.Utility.Asset.Load<UnityEngine.TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/DishTable", ".csv", out path);
                if (csv == null) {
                    Evlalin.Debug.LogFormat("<color=red>[Table.DishTable] ERROR! Failure Asset Load.</color>");
                    return;
                }
            }
            
            string[][] grid = Evlalin.CSV.ReadCSV(csv);
            Evlalin.Debug.LogFormat("-> ver.{0}", grid[0][0]);
            
            // Starts at 1 because row 0 carries the version logged above.
            for (int i = 1; i < grid.Length; i++) {
                int col;
                Evlalin.ValueUInt index;
                index = new Evlalin.ValueUInt();
                DishData data = new DishData();
                
                col = 0;
                index.value = uint.Parse(grid[i][col]); col++;
                data._name = grid[i][col]; col++;
                
                // A second row with the same ID makes Add throw ArgumentException and ends the
                // load.
                _datas.Add(index, data);
            }
            
            _initialize = true;
        }
    }
}
