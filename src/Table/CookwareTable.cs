/*
 * Loads cookware records from a CSV into a static dictionary keyed by a wrapped unsigned ID, then
 * answers name, text, rarity and category lookups by ID. Each row supplies five columns in a fixed
 * order: ID, name, text, rarity code and category code. GetSize and GetID let callers walk the
 * records by position and then look each one up by ID.
 */
namespace Table
{
    public class CookwareTable
    {
        /// <summary>
        /// True only after a full load; the early return in Initialize depends on it.
        /// </summary>
        private static bool _initialize = false;
        private static System.Collections.Generic.Dictionary<Evlalin.ValueUInt, CookwareData> _datas = new System.Collections.Generic.Dictionary<Evlalin.ValueUInt, CookwareData>();
        private class CookwareData
        {
		    public string _name;
		    public string _text;
		    public MinoType.CookwareRarity _cookwareRarity;
		    public MinoType.CookCategory _cookCategory;
        }
        public static int GetSize()
        {
            return _datas.Count;
        }
        public static uint GetID(uint recordIndex)
        {
            // The key array is rebuilt on every call, so walking all n records through GetID costs
            // n times n steps.
            Evlalin.ValueUInt[] idArray = new Evlalin.ValueUInt[GetSize()];
            int i = 0;
            foreach (var item in _datas)
            {
                idArray[i] = item.Key;
                i++;
            }
            // Position follows the dictionary's enumeration order. With 3 records, GetID(2) gives
            // the third key and GetID(3) throws IndexOutOfRangeException.
            return idArray[recordIndex].value;
        }
        public static string GetName(uint cookwareID)
        {
            // The lookup builds a fresh wrapper from the ID; an ID with no row makes the indexer
            // throw KeyNotFoundException.
            return _datas[new Evlalin.ValueUInt(cookwareID)]._name;
        }
        public static string GetText(uint cookwareID)
        {
            return _datas[new Evlalin.ValueUInt(cookwareID)]._text;
        }
        public static MinoType.CookwareRarity GetCookwareRarity(uint cookwareID)
        {
            return _datas[new Evlalin.ValueUInt(cookwareID)]._cookwareRarity;
        }
        public static MinoType.CookCategory GetCookwareCategory(uint cookwareID)
        {
            return _datas[new Evlalin.ValueUInt(cookwareID)]._cookCategory;
        }
        public static void Initialize(bool reload = false)
        {
            // reload empties the table before rereading; if the asset then fails to load, the
            // table stays empty.
            if (reload) {
                _datas.Clear();
            }
            else if (_initialize) {
                return;
            }
            
            Evlalin.Debug.Log("Table.CookwareTable.Initialize()");
            
            UnityEngine.TextAsset csv;
            {				
                string path;
                csv = Game.Utility.Asset.Load<UnityEngine.TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/CookwareTable", ".csv", out path);
                if (csv == null) {
                    Evlalin.Debug.LogFormat("<color=red>[Table.CookwareTable] ERROR! Failure Asset Load.</color>");
                    return;
                }
            }
            
            string[][] grid = Evlalin.CSV.ReadCSV(csv);
            Evlalin.Debug.LogFormat("-> ver.{0}", grid[0][0]);
            
            for (int i = 1; i < grid.Length; i++) {
                int col;
                Evlalin.ValueUInt index;
                index = new Evlalin.ValueUInt();
                CookwareData data = new CookwareData();
                
                col = 0;
                // A cell that is not a plain number makes Parse throw FormatException, which stops
                // the load with the earlier rows kept.
                index.value = uint.Parse(grid[i][col]); col++;
                data._name = grid[i][col]; col++;
                data._text = grid[i][col]; col++;
                data._cookwareRarity = MinoType.ConvertCookwareRarity.Convert(int.Parse(grid[i][col])); col++;
                data._cookCategory = MinoType.ConvertCookCategory.Convert(int.Parse(grid[i][col])); col++;
                
                _datas.Add(index, data);
            }
            
            _initialize = true;
        }
    }
}
