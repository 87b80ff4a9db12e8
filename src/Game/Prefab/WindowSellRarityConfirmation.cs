/*
 * Shows three counts before a sale and closes with Yes, No or Close; the back key gives Close.
 */
using UnityEngine;

namespace Game.Prefab
{
	public sealed class WindowSellRarityConfirmation : Evlalin.Window
	{
		public enum ButtonKind
		{
			Yes = 0,
			No,
			Close,

			Max,
		}

		[SerializeField] private UILabel _rarityChara = null;
		[SerializeField] private UILabel _rarityEquipment = null;
		[SerializeField] private UILabel _inParty = null;

		/// <summary>
		/// Static colors shared by every instance: zero counts use _defaultColor and nonzero counts
		/// use _selectColor.
		/// </summary>
		private static Color32 _defaultColor = new Color32(0, 0, 0, 255);
		private static Color32 _selectColor = new Color32(186, 0, 0, 255);

		public void Initialize(int rarityCharaNum, int rarityEquipNum, int inPartyNum)
		{
			// Each label is colored by its own count. For example, Initialize(0, 3, 1) leaves the
			// first label in the default color and highlights the other two.
			this._rarityChara.color = rarityCharaNum == 0 ? _defaultColor : _selectColor;
			this._rarityChara.text = rarityCharaNum.ToString();
			this._rarityEquipment.color = rarityEquipNum == 0 ? _defaultColor : _selectColor;
			this._rarityEquipment.text = rarityEquipNum.ToString();
			this._inParty.color = inPartyNum == 0 ? _defaultColor : _selectColor;
			this._inParty.text = inPartyNum.ToString();
		}

		public void OnClickButtonClose()
		{
			this._manager.CloseWindow((int)ButtonKind.Close);
		}

		public void OnClickButtonYes()
		{
			this._manager.CloseWindow((int)ButtonKind.Yes);
		}

		public void OnClickButtonNo()
		{
			this._manager.CloseWindow((int)ButtonKind.No);
		}

		protected override void OnAndroidBackKey()
		{
			this.OnClickButtonClose();
		}
	}
}
