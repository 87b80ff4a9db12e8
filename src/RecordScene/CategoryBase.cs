/*
 * Base for a record-list category that builds one icon per master data entry under a grid, with a
 * sort dropdown. `Initialize` must run first: it stores the data list and primes the dropdown with
 * it. `SetupList` then runs the subclass's item creation and forces one sort. Subclasses supply
 * the item creation, the sort reaction, the info window and the saving of the sort choice.
 */
using System.Collections.Generic;
using UnityEngine;
using MinoType;

namespace RecordScene
{
	public abstract class CategoryBase<DropdownType, ItemDataType> : MonoBehaviour where DropdownType : DropdownListBase<ItemDataType>
	{
		[SerializeField]
		protected GameObject _masterIcon;
		[SerializeField]
		protected UIScrollView _scrollView;
		[SerializeField]
		protected UIScrollBar _scrollBar;
		[SerializeField]
		protected UIGrid _grid;
		[SerializeField]
		protected DropdownType _dropdown;
		[SerializeField]
		protected UILabel _totalNum;
		
		protected Root _sceneRoot;
		protected List<ItemDataType> _masterItemDataList = null;
		protected bool _bEndSetupList = false;
		
		public virtual void Initialize (Root root, List<ItemDataType> itemDataList)
		{
			_sceneRoot = root;
			_masterItemDataList = itemDataList;
			_totalNum.text = _masterItemDataList.Count.ToString();
			// ソートリスト初期化
			_dropdown.Initialize(_masterItemDataList);
		}
	
		/// <summary>
		/// Coroutines cannot run on an inactive object, so the object is forced active for setup
		/// and its old active state is restored at the end.
		/// </summary>
		public System.Collections.IEnumerator SetupList ()
		{
			bool bActive = this.gameObject.activeSelf;
			// 強制アクティブ化
			this.gameObject.SetActive( true );

			yield return StartCoroutine(SetupListCore());
			
			//GameObjectアクティベート切り替え後にソート呼んでないとエディタでスクロールに影響が出る
			// ドロップダウンリスト作成
			_dropdown.onSelectItemUser += OnSelectDropdown;
			_dropdown.ReSelectItem();		// 強制ソート実行（リストのソート兼現在選択しているソート種類保持用）
			
			// The template icon is only a clone source, so it is hidden once the clones exist.
			_masterIcon.SetActive(false);
			
			// アクティブ状態を戻す
			this.gameObject.SetActive( bActive );
		
			_bEndSetupList = true;
		}
		
		// ウィンドウ入力部
		public abstract void OpenWindowInformation(Game.Prefab.IconBase.ParameterForBalloon param);
		
		// ドロップダウンリスト関数群
		protected abstract void OnSelectDropdown (Game.Utility.DropdownItem item);
		
		// 項目別設定のコルーチン
		protected abstract System.Collections.IEnumerator SetupListCore();
		
		// ウィンドウを閉じた時のリアクション
		public abstract void WindowCloseReactionFunction(int buttonIndex);
		
		// バックアップ更新リアクション
		public abstract bool UpdateBackup();
		
		public bool IsEndSetupList()
		{
			return _bEndSetupList;
		}
	}
}
