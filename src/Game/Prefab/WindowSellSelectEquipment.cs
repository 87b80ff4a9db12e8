/*
 * Lets the player choose which equipment rarities to sell and whether the all option is on.
 * Initialize loads the toggle states from the menu party-set info, and Yes passes them to the
 * caller's callback. OnDestroy writes the toggles back to that info whichever button closed the
 * window, so a No still keeps any changed settings.
 */
using PlayData;
using UnityEngine;

namespace Game.Prefab
{
	public sealed class WindowSellSelectEquipment : Evlalin.Window
	{
		public delegate void SelectEquipmentCallback(bool bRritySilver, bool bRarityCopper, bool bPremiumSword, bool bAll);

		[SerializeField] private UIToggle _raritySilver = null;
		[SerializeField] private UIToggle _rarityCopper = null;
		[SerializeField] private UIToggle _rarityPremiumSword = null;
		[SerializeField] private UIToggle _radioAll = null;
		[SerializeField] private UIToggle _radioWithin = null;

		private SelectEquipmentCallback _selectEquipmentCallback = null;

		protected override void OnDestroy()
		{
			MenuData.PartysetInfo partysetInfo = MenuData.GetPartysetInfo();
			partysetInfo.bSellModeRaritySilver = this._raritySilver.value;
			partysetInfo.bSellModeRarityCopper = this._rarityCopper.value;
			partysetInfo.bSellModeRarityPremiumSword = this._rarityPremiumSword.value;
			partysetInfo.bSellModeChoiceAll = this._radioAll.value;
			MenuData.SetPartysetInfo(partysetInfo);
			this._selectEquipmentCallback = null;
			this._raritySilver.onChange.Clear();
			this._rarityCopper.onChange.Clear();
			this._rarityPremiumSword.onChange.Clear();
			this._radioAll.onChange.Clear();
			this._radioWithin.onChange.Clear();
			base.OnDestroy();
		}

		public void Initialize(SelectEquipmentCallback callback)
		{
			MenuData.PartysetInfo partysetInfo = MenuData.GetPartysetInfo();
			this._raritySilver.value = partysetInfo.bSellModeRaritySilver;
			this._rarityCopper.value = partysetInfo.bSellModeRarityCopper;
			this._rarityPremiumSword.value = partysetInfo.bSellModeRarityPremiumSword;
			this._radioAll.value = partysetInfo.bSellModeChoiceAll;
			// The two radio toggles are kept opposite. Only _radioAll is stored, so _radioWithin
			// is derived from it.
			this._radioWithin.value = !this._radioAll.value;
			this._selectEquipmentCallback = callback;
		}

		public void OnClickButtonYes()
		{
			if (this._selectEquipmentCallback != null)
			{
				this._selectEquipmentCallback.Invoke(this._raritySilver.value, this._rarityCopper.value, this._rarityPremiumSword.value, this._radioAll.value);
			}
			// Yes and No both close with 0, so the caller learns of a Yes only through the
			// callback.
			this._manager.CloseWindow(0);
		}

		public void OnClickButtonNo()
		{
			this._manager.CloseWindow(0);
		}

		public void OnChangeValueRarity()
		{
			// No sound plays while IsOpen is false, so values set before the window opens are
			// silent. Turning a rarity on plays the select sound, and turning one off plays the
			// cancel sound.
			if (!this.IsOpen()) return;
			if (UIToggle.current.value == true)
			{
				Evlalin.SoundManager.PlaySE("SE_UICOMMON_SELECT_01");
			}
			else
			{
				Evlalin.SoundManager.PlaySE("SE_UICOMMON_CANCEL_01");
			}
		}

		public void OnChangeValueChoice()
		{
			if (!IsOpen()) return;
			// Only the option turning on plays a sound, so switching between the two radio options
			// sounds once.
			if (UIToggle.current.value == true)
			{
				Evlalin.SoundManager.PlaySE("SE_UICOMMON_SELECT_01");
			}
		}

		protected override void OnAndroidBackKey()
		{
			this.OnClickButtonNo();
		}
	}
}
