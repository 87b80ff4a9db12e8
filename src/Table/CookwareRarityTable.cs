/*
 * Loads a CSV of cookware rarities into a static dictionary keyed by rarity, and serves the
 * integer cook parameter of each rarity. Initialize must run before the getter. It skips the
 * header row, then reads column 0 as the rarity code and column 1 as the parameter.
 */
namespace Table
{
    public class CookwareRarityTable
    {
        /// <summary>
        /// Set only after every row has been added, so a failed or aborted load leaves it false and
        /// a later call tries again.
        /// </summary>
        private static bool _initialize = false;
        private static System.Collections.Generic.Dictionary<MinoType.CookwareRarity, CookwareRarityData> _datas = new System.Collections.Generic.Dictionary<MinoType.CookwareRarity, CookwareRarityData>();
        private class CookwareRarityData
        {
		    public Evlalin.ValueInt _cookParameter;
        }
        public static int GetSize()
        {
            return _datas.Count;
        }
        public static int GetCookParameter(MinoType.CookwareRarity cookwareRarity)
        {
            // Throws KeyNotFoundException when the CSV had no row for this rarity, which includes
            // every call made before Initialize has run.
            return _datas[cookwareRarity]._cookParameter.value;
        }
        public static void Initialize(bool reload = false)
        {
            if (reload) {
                _datas.Clear();
            }
            else if (_initialize) {
                return;
            }
            
            Evlalin.Debug.Log("Table.CookwareRarityTable.Initialize()");
            
            UnityEngine.TextAsset csv;
            {				
                string path;
                csv = Game.Utility.Asset.Load<UnityEngine.TextAsset>("Assets/Resources/_Crypt/Table", "_Crypt/Table/CookwareRarityTable", ".csv", out path);
                if (csv == null) {
                    Evlalin.Debug.LogFormat("<color=red>[Table.CookwareRarityTable] ERROR! Failure Asset Load.</color>");
                    return;
                }
            }
            
            string[][] grid = Evlalin.CSV.ReadCSV(csv);
            Evlalin.Debug.LogFormat("-> ver.{0}", grid[0][0]);
            
            // Row 0 holds the version logged above; data starts at row 1.
            for (int i = 1; i < grid.Length; i++) {
                int col;
                MinoType.CookwareRarity index;
                CookwareRarityData data = new CookwareRarityData();
                
                col = 0;
                index = MinoType.ConvertCookwareRarity.Convert(int.Parse(grid[i][col])); col++;
                data._cookParameter.value = int.Parse(grid[i][col]); col++;
                
                // Two rows that convert to the same rarity make Add throw ArgumentException, which
                // ends the load.
                _datas.Add(index, data);
            }
            
            _initialize = true;
        }
    }
}
