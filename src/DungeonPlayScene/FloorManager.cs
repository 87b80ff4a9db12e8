/*
 * Answers grid queries by asking each registered floor-object manager in turn. Empty-square
 * searches scan 5 columns by 6 rows, and an optional check limits which squares count.
 * GetEmptySquare first counts the matching empty squares. It then walks the grid again to the
 * randomly chosen one, so every empty square is equally likely.
 */
using System.Collections.Generic;
using UnityEngine;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
	public class FloorManager
	{
		private List<IFloorObjectManager> _floorObjectManagers = new List<IFloorObjectManager>();

		public delegate bool CheckEmptySquare(int col, int row);

		public FloorManager()
		{
			
		}

		public void AddManager(IFloorObjectManager manager)
		{
			_floorObjectManagers.Add(manager);
		}

		public FloorObject GetFloorObject(int gridX, int gridY)
		{
			foreach (IFloorObjectManager manager in _floorObjectManagers)
			{
				// Managers are asked in registration order, and the first object found is
				// returned.
				FloorObject floorObject = manager.GetFloorObject(gridX, gridY);
				if (floorObject != null)
				{
					return floorObject;
				}
			}

			return null;
		}
		
		public Defines.FloorObjectManagerType GetFloorObjectType(int gridX, int gridY)
		{
			for (int i = _floorObjectManagers.Count, j = 0; j < i; j++)
			{
				if (_floorObjectManagers[j].GetFloorObject(gridX, gridY) != null)
				{
					// The manager's list index is cast to FloorObjectManagerType, so managers must
					// be added in the enum's order.
					return (Defines.FloorObjectManagerType)j;
				}
			}

			return Defines.FloorObjectManagerType.None;
		}

		/// <summary>
		/// 何も置かれていないマスの数を返す
		/// </summary>
		/// <param name="check">何も置かれていないマスであるか確認する処理を記述</param>
		/// <returns>何も置かれていないマスの数</returns>
		public int GetEmptySquareCount(CheckEmptySquare check = null)
		{
			int count = 0;
			for (int iRow = 0; iRow < 6; iRow++)
			{
				for (int iCol = 0; iCol < 5; iCol++)
				{
					if (check == null || check(iCol, iRow))
					{
						if (GetFloorObject(iCol, iRow) == null)
						{
							count++;
						}
					}
				}
			}

			return count;
		}

		/// <summary>
		/// 何も置かれていないマスをランダムで取得
		/// </summary>
		/// <param name="col">取得したマスの場所</param>
		/// <param name="row">取得したマスの場所</param>
		/// <param name="check">何も置かれていないマスであるか確認する処理を記述</param>
		/// <returns>何も置かれていないマスがあればtrue,なければfalse</returns>
		public bool GetEmptySquare(out int col, out int row, CheckEmptySquare check = null)
		{
			int count = GetEmptySquareCount(check);
			if (count > 0)
			{
				// Integer Random.Range excludes its upper bound, so randIndex is 0 to count-1. For
				// example, with 3 empty squares and randIndex 2, the third empty square in
				// row-major order is returned.
				int randIndex = Random.Range(0, count);
				for (int iRow = 0; iRow < 6; iRow++)
				{
					for (int iCol = 0; iCol < 5; iCol++)
					{
						if (check == null || check(iCol, iRow))
						{
							// This walk must apply the same filter as GetEmptySquareCount, or the
							// chosen index could pass the last matching square.
							if (GetFloorObject(iCol, iRow) == null)
							{
								if (randIndex == 0)
								{
									col = iCol;
									row = iRow;
									return true;
								}
								randIndex--;
							}
						}
					}
				}
			}

			// With no empty square, the out values are 0,0, which is itself a valid square, so
			// callers must check the return value.
			col = 0;
			row = 0;
			return false;
		}
	}
}
