/*
 * Loads a grid of integer flags, DungeonFloorPanelNumY rows by DungeonFloorPanelNumX columns, from
 * the first CSV row; a null asset leaves flags null.
 */
namespace Game
{
	public class FixedBlockPlace
	{
		private int[][] _flags;

		public int[][] flags => _flags;

		public void Initialize(UnityEngine.TextAsset asset)
		{
			if (!(asset != null))
			{
				return;
			}
			string[][] array = Evlalin.CSV.ReadCSV(asset);
			_flags = new int[Defines.DungeonFloorPanelNumY][];
			for (int i = 0; i < Defines.DungeonFloorPanelNumY; i++)
			{
				_flags[i] = new int[Defines.DungeonFloorPanelNumX];
				for (int j = 0; j < Defines.DungeonFloorPanelNumX; j++)
				{
					// Cell (i, j) is CSV column i*NumX+j, so with a width of 10, row 2 column 3 is
					// column 23.
					_flags[i][j] = int.Parse(array[0][i * Defines.DungeonFloorPanelNumX + j]);
				}
			}
		}
	}
}
