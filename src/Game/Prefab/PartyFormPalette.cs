/*
 * Groups a character palette list and an optional equipment list for party forming. It forwards
 * setup, callbacks, reloads, backup queries and teardown to both, skipping the equipment list when
 * it is absent. Initialize must run first: it initializes both lists, queues delayed icon texture
 * loads for every master entry, and hooks a one-shot handler so the first tab change on the
 * character list moves it to its reserve page.
 */
using System;
using System.Collections.Generic;
using Game.Utility;
using UnityEngine;

namespace Game.Prefab
{
	public class PartyFormPalette : MonoBehaviour
	{
		[SerializeField]
		protected PartyFormPaletteListChara _listChara;

		[SerializeField]
		protected PartyFormPaletteListEquipment _listEquipment;

		public PartyFormPaletteListChara listChara
		{
			get
			{
				return this._listChara;
			}
		}

		public PartyFormPaletteListEquipment listEquipment
		{
			get
			{
				return this._listEquipment;
			}
		}

		private void Awake()
		{
		}

		private void Start()
		{
		}

		protected void InitializeDefaultPage(PartyFormPaletteListBase curList)
		{
			// Detaches itself after the first call, so the reserve page change happens once per
			// Initialize.
			curList.ChangeReservePage();
			curList.onTabChangeValue -= new PartyFormPaletteListBase.OnTabChangeValueCallback(this.InitializeDefaultPage);
		}

		public virtual void Initialize()
		{
			List<DropdownListSort.ItemData> itemDataList = new List<DropdownListSort.ItemData>();
			List<DropdownListSort.ItemData> itemDataList2 = new List<DropdownListSort.ItemData>();
			this._listChara.Initialize(false);
			itemDataList = this._listChara.masterItemData;
			if (this._listEquipment != null)
			{
				this._listEquipment.Initialize(false);
				itemDataList2 = this._listEquipment.masterItemData;
			}
			// Walks up to the longer list's count so one loop covers both; 30 characters and 12
			// equipment entries queue 42 loads. Characters are keyed by graphic ID and equipment
			// by table ID, the same keys IconChara and IconEquipment request.
			int num = Mathf.Max(itemDataList.Count, itemDataList2.Count);
			for (int i = 0; i < num; i++)
			{
				if (i < itemDataList.Count)
				{
					uint charaGraphicID = Table.CharaTable.GetCharaGraphicID(itemDataList[i].tableID);
					TextureLoader<IconTextureLoader>.DelayLoadAsyncTexture(charaGraphicID, true, null);
				}
				if (i < itemDataList2.Count)
				{
					TextureLoader<IconTextureLoader>.DelayLoadAsyncTexture(itemDataList2[i].tableID, true, null);
				}
			}
			// The handler is attached before SetToggle, so it is already in place when the
			// character tab is toggled on.
			this._listChara.onTabChangeValue += new PartyFormPaletteListBase.OnTabChangeValueCallback(this.InitializeDefaultPage);
			this._listChara.SetToggle(true);
		}

		public void Reload()
		{
			this._listChara.Reload();
			if (this._listEquipment != null)
			{
				this._listEquipment.Reload();
			}
		}

		public void SetTabTextFormat(string charaTabTextFormat = null, string equipmentTabTextFormat = null)
		{
			this._listChara.formatLabelTabText = charaTabTextFormat;
			if (this._listEquipment != null)
			{
				this._listEquipment.formatLabelTabText = equipmentTabTextFormat;
			}
		}

		public void SetTabChangeCallback(PartyFormPaletteListBase.OnTabChangeValueCallback callback)
		{
			// Adds rather than replaces, so each call stacks another handler. The setting and
			// party callbacks below are assigned and replace earlier ones.
			this._listChara.onTabChangeValue += callback;
			if (this._listEquipment != null)
			{
				this._listEquipment.onTabChangeValue += callback;
			}
		}

		public void SetNowSettingCallback(PartyFormPaletteListBase.IsNowSettingCallback charaCallback, PartyFormPaletteListBase.IsNowSettingCallback equipmentCallback)
		{
			this._listChara.isNowSetting = charaCallback;
			if (this._listEquipment != null)
			{
				this._listEquipment.isNowSetting = equipmentCallback;
			}
		}

		public void SetInPartyCallback(PartyFormPaletteListBase.IsInPartyCallback charaCallback, PartyFormPaletteListBase.IsInPartyCallback equipmentCallback)
		{
			this._listChara.isInParty = charaCallback;
			if (this._listEquipment != null)
			{
				this._listEquipment.isInParty = equipmentCallback;
			}
		}

		public List<DropdownListSort.ItemData> GetCharaMasterItemDatas()
		{
			if (this._listChara == null)
			{
				return null;
			}
			return this._listChara.masterItemData;
		}

		public List<DropdownListSort.ItemData> GetEquipmentMasterItemDatas()
		{
			if (this._listEquipment == null)
			{
				return null;
			}
			return this._listEquipment.masterItemData;
		}

		public PartyFormPalettePageBase GetCurrentPage()
		{
			// Uses the static current list shared by all palette lists, which is not necessarily
			// one of this palette's, and returns null when none is set.
			if (PartyFormPaletteListBase.currentList == null)
			{
				return null;
			}
			return PartyFormPaletteListBase.currentList.GetCurrentPage();
		}

		public Backup.BackupData.MyCharaInfo.MyChara[] GetUpdateBackupMyCharas(bool bNew, bool bLock)
		{
			// Returns an empty array instead of null when there is no character list.
			return (!(this._listChara != null)) ? new Backup.BackupData.MyCharaInfo.MyChara[0] : this._listChara.GetUpdateBackupMyCharas(bNew, bLock);
		}

		public Backup.BackupData.MyEquipmentInfo.MyEquipment[] GetUpdateBackupMyEquipments(bool bNew, bool bLock)
		{
			return (!(this._listEquipment != null)) ? new Backup.BackupData.MyEquipmentInfo.MyEquipment[0] : this._listEquipment.GetUpdateBackupMyEquipments(bNew, bLock);
		}

		public Character[] GetAutoOrder(Character[] nowPartySets, ref List<DropdownListSort.ItemData> listChara, ref List<DropdownListSort.ItemData> listEquipment)
		{
			Character[] array = new Character[nowPartySets.Length];
			List<DropdownListSort.ItemData> listOrigin = this._listChara.masterItemData;
			// A palette without an equipment list passes null as the equipment source. The two ref
			// lists are handed straight through to the utility.
			List<DropdownListSort.ItemData> listOrigin2 = (this._listEquipment != null) ? this._listEquipment.masterItemData : null;
			return PartyFormPaletteUtility.AutoOrder.Get(listOrigin, listOrigin2, nowPartySets, ref listChara, ref listEquipment);
		}

		public bool UpdateBackupSortyInfo()
		{
			bool result = false;
			if (this._listChara != null)
			{
				// The update call sits left of ||, so it runs for both lists even after one has
				// returned true. The result is true if either list reported a change.
				result = (this._listChara.dropdown.UpdateBackupSortInfo() || result);
			}
			if (this._listEquipment != null)
			{
				result = (this._listEquipment.dropdown.UpdateBackupSortInfo() || result);
			}
			return result;
		}

		public virtual void PreDestroy()
		{
			if (this._listChara != null)
			{
				this._listChara.PreDestroy();
			}
			if (this._listEquipment != null)
			{
				this._listEquipment.PreDestroy();
			}
		}
	}
}
