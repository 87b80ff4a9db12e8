/*
 * Character record list: one icon per master entry, with a cached array of the owned entries in
 * sorted order. That array sets which characters the info window can page through.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace RecordScene
{
	public class CategoryChara : CategoryBase<DropdownListChara, DropdownListChara.ItemData>
	{
		[SerializeField]
		private UILabel _haveCharaNum;
		
		private DropdownListChara.ItemData[] _sortedHaveItemData;
		
	    // ウィンドウ入力部
		public override void OpenWindowInformation(Game.Prefab.IconBase.ParameterForBalloon param)
		{
			List<Game.Character> charaList = new List<Game.Character>();
			// If no owned entry matches this index, the window opens on the first owned character.
			int fixedIndex = Game.Prefab.IconChara.Options.GetUserOption(param._options, 0);
			int currentIndex = 0;
			for (int i=0; i<_sortedHaveItemData.Length; i++)
			{
				charaList.Add(_sortedHaveItemData[i].chara);
				if (_sortedHaveItemData[i].index == fixedIndex)
				{
					currentIndex = charaList.Count-1;
				}
			}
			Game.Prefab.CharaInfoController window = (Game.Prefab.CharaInfoController)_sceneRoot.OpenWindow(Root.WindowType.CharaInfo);
			window.SetWindowCharaInfo(charaList.ToArray(), currentIndex, false, null, true);
		}
	
		// ドロップダウンリスト関数群
		protected override void OnSelectDropdown (Game.Utility.DropdownItem item)
		{
			List<DropdownListChara.ItemData> listItemData = new List<DropdownListChara.ItemData>();
			for (int i=0; i<_masterItemDataList.Count; i++)
			{
				// 一度親を退避してトランスフォームをリセット
				_masterItemDataList[i].linkListItem.gameObject.transform.SetParent(_sceneRoot.gameObject.transform, false);
				_masterItemDataList[i].linkListItem.gameObject.transform.SetParent(_grid.transform, false);
				_masterItemDataList[i].linkListItem.UpdateOptionParameter();
				if (_masterItemDataList[i].bHave)
				{
					listItemData.Add(_masterItemDataList[i]);
				}
			}
			_grid.Reposition();
			_scrollBar.value = 0;
			// 所持キャラ番号の更新
			_sortedHaveItemData = listItemData.ToArray();
		}
		
		// 項目別設定のコルーチン
		protected override System.Collections.IEnumerator SetupListCore()
		{
			// Waits one frame before creating the clones.
			yield return 0;
			
			List<DropdownListChara.ItemData> listItemData = new List<DropdownListChara.ItemData>(); 
			for (int i=0; i<_masterItemDataList.Count; i++)
			{
				GameObject go = UnityEngine.Object.Instantiate(_masterIcon) as GameObject;
				ListItemChara listItemChara = go.GetComponent<ListItemChara>();
				_masterItemDataList[i].linkListItem = listItemChara;
				_masterItemDataList[i].linkListItem.Set(_masterItemDataList[i]);
				_masterItemDataList[i].linkListItem.gameObject.transform.SetParent(_grid.transform, false);
				if (_masterItemDataList[i].bHave)
				{
					listItemData.Add(_masterItemDataList[i]);
				}
			}
			_grid.Reposition();
			_scrollBar.value = 0;
			_sortedHaveItemData = listItemData.ToArray();
			// The owned count is only written here, at setup; later sorts keep it unchanged.
			_haveCharaNum.text = _sortedHaveItemData.Length.ToString();
		}
		
		// ウィンドウを閉じた時のリアクション
		public override void WindowCloseReactionFunction(int buttonIndex)
		{
		}
		
		// バックアップ更新リアクション
		public override bool UpdateBackup()
		{
			// Returns `true` only when the sort choice differs from the saved one, after storing
			// it, so callers know whether a save is needed.
			int currentSort = _dropdown.GetCurrentSortType();
			if (currentSort != Backup.BackupData.recordInfo.GetSortTypeChara())
			{
				Backup.BackupData.recordInfo.SetSortTypeChara(currentSort);
				return true;
			}
			return false;
		}
	}
}
