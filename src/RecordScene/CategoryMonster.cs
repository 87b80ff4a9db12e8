/*
 * Monster record list: one icon per master entry. Unlike the character list, the info window pages
 * through every entry, not only owned ones, in the current sorted order.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace RecordScene
{
	public class CategoryMonster : CategoryBase<DropdownListMonster, DropdownListMonster.ItemData>
	{
		// ウィンドウ入力部
		public override void OpenWindowInformation(Game.Prefab.IconBase.ParameterForBalloon param)
		{
			uint[] monsterIDs = new uint[_masterItemDataList.Count];
			// `currentIndex` stays 0 when no entry has the selected index.
			int fixedIndex = IconMonster.Options.GetUserOption(param._options, 0);
			int currentIndex = 0;
			for (int i=0; i<_masterItemDataList.Count; i++)
			{
				monsterIDs[i] = _masterItemDataList[i].monsterID;
				if (_masterItemDataList[i].index == fixedIndex)
				{
					currentIndex = i;
				}
			}
			
			DungeonPlayScene.MonsterInformationWindow window = (DungeonPlayScene.MonsterInformationWindow)_sceneRoot.OpenWindow(Root.WindowType.MonsterInfo);
			//この引数は絶対にtrueでないといけないので固定する
			window.SetParameter(monsterIDs, currentIndex, true);
		}
	
		// ドロップダウンリスト関数群
		protected override void OnSelectDropdown (Game.Utility.DropdownItem item)
		{
			// 一度親を退避してトランスフォームをリセット
			for (int i=0; i<_masterItemDataList.Count; i++)
			{
				// Re-parenting through the scene root and back puts the items in sorted list order
				// at the end of the grid's children.
				_masterItemDataList[i].linkListItem.gameObject.transform.SetParent(_sceneRoot.gameObject.transform, false);
				_masterItemDataList[i].linkListItem.gameObject.transform.SetParent(_grid.transform, false);
				_masterItemDataList[i].linkListItem.UpdateOptionParameter();
			}
			_grid.Reposition();
			_scrollBar.value = 0;
		}
		
		// 項目別設定のコルーチン
		protected override System.Collections.IEnumerator SetupListCore()
		{
			// One frame passes before the icons are created.
			yield return 0;
			
			for (int i=0; i<_masterItemDataList.Count; i++)
			{
				GameObject go = UnityEngine.Object.Instantiate(_masterIcon) as GameObject;
				ListItemMonster listItemMonster = go.GetComponent<ListItemMonster>();
				_masterItemDataList[i].linkListItem = listItemMonster;
				_masterItemDataList[i].linkListItem.Set(_masterItemDataList[i]);
				_masterItemDataList[i].linkListItem.gameObject.transform.SetParent(_grid.transform, false);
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
			// Returns `true` only when the dropdown's sort differs from the saved one, after
			// storing it.
			int currentSort = _dropdown.GetCurrentSortType();
			if (currentSort != Backup.BackupData.recordInfo.GetSortTypeMonster())
			{
				Backup.BackupData.recordInfo.SetSortTypeMonster(currentSort);
				return true;
			}
			return false;
		}
	}
}
