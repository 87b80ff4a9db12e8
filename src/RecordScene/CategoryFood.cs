/*
 * Food record list. `_listItemFood` mirrors the displayed order and holds the IDs the food info
 * window pages through. Each item is given `OpenWindowFoodInfo` as its open callback.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace RecordScene
{
	public class CategoryFood : CategoryBase<DropdownListFood, DropdownListFood.ItemData>
	{
		private List<ListItemFood> _listItemFood = new List<ListItemFood>();
	
		// ウィンドウ入力部
		public override void OpenWindowInformation(Game.Prefab.IconBase.ParameterForBalloon param)
		{
			// do nothing
		}
		// 雑で申し訳ない、とりあえずコレ（IconItemWindowLauncherではこういった引数が影響しすぎて使えない）
		public void OpenWindowFoodInfo(uint foodID)
		{
			Game.Prefab.WindowFoodInfo window = _sceneRoot.OpenWindow(Root.WindowType.FoodInfo) as Game.Prefab.WindowFoodInfo;
			int currentIndex = 0;
			List<uint> foodIDList = new List<uint>();
			for (int i=0; i<_listItemFood.Count; ++i)
			{
				if (_listItemFood[i]._foodID == foodID)
				{
					currentIndex = i;
				}
				foodIDList.Add(_listItemFood[i]._foodID);
			}
			window.SetInfo(foodIDList, currentIndex);
		}
	
		// ドロップダウンリスト関数群
		protected override void OnSelectDropdown (Game.Utility.DropdownItem item)
		{
			// Items and master entries are paired one to one, since each entry points to its own
			// item.
			Evlalin.Debug.Assert(_masterItemDataList.Count == _listItemFood.Count);
			// 一度親を退避してトランスフォームをリセット
			List<ListItemFood> sortedList = new List<ListItemFood>();
			for (int i=0; i<_masterItemDataList.Count; i++)
			{
				// Re-adding in sorted master order makes the grid's child order and
				// `_listItemFood` match the new sort.
				_masterItemDataList[i]._linkedItemFood.gameObject.transform.SetParent(_sceneRoot.gameObject.transform, false);
				_masterItemDataList[i]._linkedItemFood.transform.SetParent(_grid.transform, false);
				_masterItemDataList[i]._linkedItemFood.UpdateOptionParameter();
				sortedList.Add(_masterItemDataList[i]._linkedItemFood);
			}
			_grid.Reposition();
			_scrollBar.value = 0;
			_listItemFood = sortedList;
		}
		
		// 項目別設定のコルーチン
		protected override System.Collections.IEnumerator SetupListCore()
		{
			yield return 0;
			
			for (int i=0; i<_masterItemDataList.Count; i++)
			{
				GameObject go = UnityEngine.Object.Instantiate(_masterIcon) as GameObject;
				ListItemFood listItemFood = go.GetComponent<ListItemFood>();
				// Links run both ways: item to entry here, entry to item below, so a sort on
				// entries can find their items.
				listItemFood._linkedMasterData = _masterItemDataList[i];
				listItemFood.gameObject.transform.SetParent(_grid.transform, false);
				listItemFood.Set(_masterItemDataList[i], OpenWindowFoodInfo);
				_masterItemDataList[i]._linkedItemFood = listItemFood;
				_listItemFood.Add(listItemFood);
			}
			_grid.Reposition();
			_scrollBar.value = 0;
		}
		
		// ウィンドウを閉じた時のリアクション
		public override void WindowCloseReactionFunction(int buttonIndex)
		{
		}
		
		// バックアップ更新リアクション
		public override bool UpdateBackup()
		{
			// Stores the sort choice only when it changed, and reports whether it did.
			int currentSort = _dropdown.GetCurrentSortType();
			if (currentSort != Backup.BackupData.recordInfo.GetSortTypeFood())
			{
				Backup.BackupData.recordInfo.SetSortTypeFood(currentSort);
				return true;
			}
			return false;
		}
	}
}
