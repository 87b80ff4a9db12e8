/*
 * Builds a scrollable grid of ingredient icons by cloning one template icon per target table ID,
 * marking each clone by whether the saved record shows that ingredient as obtained. Initialize
 * must run before Setup. It stores the template and the ID list, hands the child window manager
 * the scene's UIRoot, and registers this object to receive the icon's long-press messages. Those
 * messages open and close a balloon window that shows the pressed ingredient at its world
 * position. Closing, by button or Android back key, goes through the inherited manager with index
 * 0.
 */
using UnityEngine;

using Evlalin;
using static Network.NetworkCommand;

namespace Game.Prefab
{
    /// <summary>
    /// WindowObtainIngredientクラス. (WindowObtainIngredient.prefabの制御を担当する)
    /// </summary>
    public class WindowObtainIngredient : Evlalin.Window {
		/// <summary>
		/// Values index child windows of _windowManager; BalloonIngredientText (0) is the only one
		/// this window shows.
		/// </summary>
		public enum WindowType {
			BalloonIngredientText,
			Max
		}

		public enum ButtonKind
		{
			Close,
			Max
		}

		[SerializeField]
		Evlalin.WindowManager _windowManager;

		[SerializeField]
		UIGrid _grid;

		[SerializeField]
		UIScrollView _scrollview;

		/// <summary>
		/// Template set in Initialize; Setup clones it once for each entry of _targetIngredients.
		/// </summary>
		GameObject _masterIngredient;
		uint[] _targetIngredients;

		/// <summary>
		/// 有効/無効をチェックします.
		/// </summary>
		bool IsObtain(uint tableID) {
			return Backup.BackupData.recordInfo.IsGetIngredientID(tableID);
		}

		public void Initialize(GameObject masterIngredient, uint[] targets) {
			_masterIngredient = masterIngredient;
			_targetIngredients = targets;
			_windowManager._sceneRoot = transform.root.GetComponent<UIRoot>();
			InitializePileUpManager(_windowManager);

			var parameter = _masterIngredient.GetComponent<IconIngredient>();
			// The two strings match the names of the private balloon methods below, so renaming
			// either method means updating these strings as well.
			parameter.SetMessageParameter(gameObject, "OpenBalloonIngredientText", "CloseBalloonIngredientText");
			parameter.SetLongPressActionTime(0.4f);

			// The layer is set on the template before any cloning, so every clone already carries
			// the grid's layer.
			Evlalin.Utility.SetLayerChildrenAll(_masterIngredient, _grid.gameObject.layer);
		}

		public void Setup() {
			// Without data from Initialize nothing is built. An empty array builds no icons but
			// still lays out the grid.
			if (_masterIngredient == null) { return; }
			if (_targetIngredients == null) { return; }

			for (int dx = 0; dx < _targetIngredients.Length; ++dx) {
				var obj    = Instantiate(_masterIngredient);
				var icon   = obj.GetComponent<IconIngredient>();
				var option = IconIngredient.Options.GenerateObtain(IsObtain(_targetIngredients[dx]), null);

				obj.SetActive(true);
				// Passing false keeps the clone's local position and scale relative to the grid
				// rather than its world placement.
				obj.transform.SetParent(_grid.transform, false);

				icon.SetParamater(_targetIngredients[dx], option);
			}

			// Layout runs once after all clones are parented, then the scroll view returns to its
			// start.
			_grid.Reposition();
			_scrollview.ResetPosition();
		}

		/// <summary>
		/// 閉じるボタン用.
		/// </summary>
		public void OnClickButtonClose() {
			_manager.CloseWindow((int)ButtonKind.Close);
		}

		public void WindowReactionFunction(int buttonIndex) {
			Evlalin.Debug.Log("call WindowObtainIngredient.WindowReactionFunction : buttonIndex" + buttonIndex);
		}

		/// <summary>
		/// meatのWindowClose時に通るところ
		/// 各ボタンは別に記述しています
		/// </summary>
		public void WindowCloseReactionFunction(int buttonIndex) {
			Evlalin.Debug.Log("call WindowObtainIngredient.WindowCloseReactionFunction : buttonIndex" + buttonIndex);
		}

		/// <summary>
		/// バルーン材料を表示します.
		/// </summary>
		void OpenBalloonIngredientText(IconBase.ParameterForBalloon param) {
			var win = _windowManager.ShowWindow((int)WindowType.BalloonIngredientText);
			var ingredient = win.GetComponent<BalloonIngredientText>();
			ingredient.SetPosition(param._worldPosX, param._worldPosY);
			ingredient.SetParameter(param._tableID);
		}

		/// <summary>
		/// バルーン材料を非表示にします.
		/// </summary>
		void CloseBalloonIngredientText() {
			_windowManager.CloseWindow((int)WindowType.BalloonIngredientText);
		}


		/// <summary>
		/// Androidの戻るボタンをタップした時のコールバック（戻るボタンイベント拡張可能）
		/// </summary>
		protected override void OnAndroidBackKey() {
			// 「戻るボタン」が押された時にウィンドウを閉じる
			OnClickButtonClose();
		}
    }
} //namespace Game.Prefab
