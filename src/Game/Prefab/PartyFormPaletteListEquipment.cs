/*
 * Fills the paged palette with the player's equipment from backup data, skipping slots whose
 * equipment ID is invalid. It follows the same build order as the character list: master list,
 * page slices, a pool of 45 views, pages, dropdown and tab text. Sorting re-slices from the master
 * order. GetUpdateBackupMyEquipments returns the backup records whose lock or new-mark state
 * differs from the list entries.
 */
using System.Collections.Generic;
using Backup;
using Evlalin;
using Game.Utility;


namespace Game.Prefab
{
	public class PartyFormPaletteListEquipment : PartyFormPaletteListBase
	{
		// 15*3 #pageの数
		protected const int ITEM_POOL_NUM = 15 * 3;


		// Use this for initialization
		protected override void Awake()
		{
			base.Awake();
		}
		// Use this for initialization
		protected override void Start()
		{
			base.Start();
		}


		void Initialize(int defaultSortType)
		{

		}
		/// <summary>
		/// Sets a page size of 15. Pooled views are cloned before the pages are created and the
		/// template is hidden last. When preloading, each entry's tableID is used directly as the
		/// texture ID.
		/// </summary>
		public virtual void Initialize(bool bPreLoadTexture)
		{
			_dropdown.onSelectItem += SelectDropdownItemCallback;




			base.Initialize(15);

			BeginMasterItemData();
			// データ生成
			var myEquipments = BackupData.myEquipmentInfo.slots;
			foreach (var item in myEquipments)
			{
				var equipment = item.Value;
				if (equipment.equipmentID.value == Defines.InvalidID)
				{
					Debug.LogWarning("EquipmentID is InvalidID !!");
					continue;
				}

				AddMasterItemData(new DropdownListSort.ItemData(item.Value));
			}

			EndMasterItemData();

			BeginItemDatas();

			if (_masterItem != null)
			{
				for (int i = 0; i < ITEM_POOL_NUM; i++)
				{
					UnityEngine.GameObject go = UnityEngine.GameObject.Instantiate(_masterItem) as UnityEngine.GameObject;
					AddItemPool(go.GetComponent<PartyFormPaletteItemEquipment>());
				}
			}

			EndItemDatas();

			CreatePages<PartyFormPalettePageEquipment>(PartyFormPalettePageEquipment.ITEM_NUM);
			_dropdown.Initialize(_masterItemData);


			SetTabButtonText();

			if (bPreLoadTexture)
			{
				for (int i = 0; i < _masterItemData.Count; i++)
				{
					TextureLoader<IconTextureLoader>.DelayLoadAsyncTexture(_masterItemData[i].tableID);
				}
			}
			if (_masterItem != null)
			{
				_masterItem.SetActive(false);
			}
		}


		public override void Reload()
		{
			CheckFlags();
			base.Reload();
		}


		/// <summary>
		/// Re-slices from the master order shared with the dropdown, refreshes the flags, and
		/// rebuilds from page 0.
		/// </summary>
		public void SelectDropdownItemCallback(DropdownItem item)
		{
			// 表示ソート
			BeginItemDatas();
			EndItemDatas();

			CheckFlags();

			// 先頭ページ構築
			SetupDefaultPage(0);
		}

		/// <summary>
		/// ロックフラグが変わったアイテムを抽出する
		/// </summary>
		/// <returns>情報の配列</returns>
		public BackupData.MyEquipmentInfo.MyEquipment[] GetUpdateBackupMyEquipments(bool bNew = true, bool bLock = true)
		{
			// An entry still marked new clears the record's newMark and is always returned.
			// Otherwise newMark and the lock flag are copied when they differ.
			var ret = new List<BackupData.MyEquipmentInfo.MyEquipment>();

			for (int i = 0; i < _masterItemData.Count; i++)
			{
				var itemData = _masterItemData[i];

				bool bUpdate = false;

				BackupData.MyEquipmentInfo.MyEquipment myEquipment;
				if (BackupData.myEquipmentInfo.GetMyEquipment(itemData.managementID, out myEquipment))
				{
					if (bLock && itemData.bLock != myEquipment.lockFlag)
					{
						myEquipment.lockFlag = itemData.bLock;
						bUpdate = true;
					}

					if (bNew)
					{
						if (itemData.bNew)
						{
							myEquipment.newMark = false;
							bUpdate = true;
						}
						else if (itemData.bNew != myEquipment.newMark)
						{
							myEquipment.newMark = itemData.bNew;
							bUpdate = true;
						}
					}

					if (bUpdate)
					{
						ret.Add(myEquipment);
					}
				}
			}

			return ret.ToArray();
		}



	}
}
