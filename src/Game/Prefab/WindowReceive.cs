/*
 * Shows a single received present. SetParameter puts the given icon prefab into the ViewPresent
 * slot that matches the present's ID type, fills in the view, toggles the new mark and arms the
 * opening sound. Update plays that sound once the window reaches Wait, and the OK button closes
 * the window with result 0.
 */
using Evlalin;
using Game.Utility;
using static Network.NetworkCommand;
using UnityEngine;
using Debug = Evlalin.Debug;

namespace Game.Prefab
{
	public class WindowReceive : Window
	{
		[SerializeField]
		private Game.Utility.ViewPresent _viewPresent;

		[SerializeField]
		private GameObject _newMark;

		[SerializeField]
		private string _opendSE = "SE_TOWN_COMMON_ITEM_GET";

		/// <summary>
		/// Set by SetParameter when a sound name is configured, and cleared after one play.
		/// </summary>
		private bool _playOpenedSE;

		public WindowReceive()
		{
		}

		protected override void Awake()
		{
			Debug.Assert(this._viewPresent != null);
			Debug.Assert(this._newMark != null);
			base.Awake();
		}

		protected override void Update()
		{
			base.Update();

			if (this._state != Window.WindowState.Wait)
			{
				return;
			}

			//NOTE: 開封時にSEを再生します.
			if (this._playOpenedSE)
			{
				SoundManager.PlaySE(this._opendSE);
				// Cleared so the sound plays only once per SetParameter call.
				this._playOpenedSE = false;
			}
		}

		public void SetParameter(GameNetworkCommand.ResponseUserPresentBoxListPresentData _presentData, bool isNew, GameObject icon)
		{
			// The ID type chosen from the present ID picks the icon slot; a type not listed here
			// sets no icon.
			MinoType.IDType iDType = Table.ConvertID.GetIDType(_presentData._presentID.value);
			int[] packed = null;

			if (iDType == MinoType.IDType.GoodsID)
			{
				this._viewPresent._prefabIconGoods = icon;
			}
			else if (iDType == MinoType.IDType.CharaID)
			{
				this._viewPresent._prefabIconChara = icon;
			}
			else if (iDType == MinoType.IDType.EquipmentID)
			{
				this._viewPresent._prefabIconEquipment = icon;
			}
			else if (iDType == MinoType.IDType.IngredientID)
			{
				this._viewPresent._prefabIconIngredient = icon;
				// For ingredients a nonzero first state value marks the icon as new inside its
				// packed options; every other type passes null options.
				bool isNew2 = (_presentData._stateValues[0].value == 0) ? false : true;
				packed = IconIngredient.Options.Generate(0, isNew2, true, false, false, null);
			}
			else if (iDType == MinoType.IDType.CookwareID)
			{
				this._viewPresent._prefabIconCookingWare = icon;
			}

			//NOTE: 開封SE

			this._playOpenedSE = ((this._opendSE != null && this._opendSE.Length > 0) ? true : false);

			this._viewPresent.SetPresentParamater(_presentData._presentID.value, _presentData._count.value, null, packed);

			// This mark follows the caller's isNew and not the ingredient state value.
			this._newMark.SetActive(isNew);
		}

		public void OnClickButtonOK()
		{
			this._manager.CloseWindow(0);
        }
    }
}
