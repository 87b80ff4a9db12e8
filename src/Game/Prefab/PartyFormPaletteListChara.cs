/*
 * Fills the paged palette with the player's characters from backup data, skipping slots whose
 * character ID is invalid. It builds the master list, the per-page slices and a pool of item
 * views, then the pages, the sort dropdown and the tab label, and can queue icon textures ahead of
 * time. A sort selection re-slices the pages from the current master order.
 * GetUpdateBackupMyCharas collects the backup records whose lock or new-mark state differs from
 * the list entries.
 */
using System.Collections.Generic;
using Backup;
using Evlalin;
using Game.Utility;


namespace Game.Prefab
{
	public class PartyFormPaletteListChara : PartyFormPaletteListBase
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



		public enum SortType
		{
			ManagementID,
			Rarity,
			Level,
			Hp,
			Attack,
			Defence,
			Technique,

			Max
		};

		void Initialize(int defaultSortType)
		{

		}
		/// <summary>
		/// Sets a page size of 15. The template item must be cloned into the pool before
		/// CreatePages, and it is hidden only at the end. When requested, icon textures are queued
		/// using each character's graphic ID from the character table.
		/// </summary>
		public virtual void Initialize(bool bPreLoadTexture)
		{
			_dropdown.onSelectItem += SelectDropdownItemCallback;




			base.Initialize(15);

			BeginMasterItemData();
			// データ生成
			var myCharas = BackupData.myCharaInfo.slots;
			foreach (var item in myCharas)
			{
				var chara = item.Value;
				if (chara.charaID.value == Defines.InvalidID)
				{
					Debug.LogWarning("CharaID is InvalidID !!");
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
					AddItemPool(go.GetComponent<PartyFormPaletteItemChara>());
				}
			}

			EndItemDatas();

			CreatePages<PartyFormPalettePageChara>(PartyFormPalettePageChara.ITEM_NUM);
			_dropdown.Initialize(_masterItemData);


			SetTabButtonText();

			if (bPreLoadTexture)
			{
				for (int i = 0; i < _masterItemData.Count; i++)
				{
					uint graphicID = Table.CharaTable.GetCharaGraphicID(_masterItemData[i].tableID);
					TextureLoader<IconTextureLoader>.DelayLoadAsyncTexture(graphicID);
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
		/// Re-slices the pages from the current order of _masterItemData, the list given to the
		/// dropdown in Initialize, refreshes the flags, and rebuilds from page 0.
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
		public BackupData.MyCharaInfo.MyChara[] GetUpdateBackupMyCharas(bool bNew = true, bool bLock = true)
		{
			// An entry that is still marked new always clears the record's newMark and counts as
			// updated. Otherwise newMark is copied only when it differs. The lock flag is copied
			// when it differs. Entries without a backup record are skipped.
			var ret = new List<BackupData.MyCharaInfo.MyChara>();

			for (int i = 0; i < _masterItemData.Count; i++)
			{
				var itemData = _masterItemData[i];

				bool bUpdate = false;

				BackupData.MyCharaInfo.MyChara myChara;
				if (BackupData.myCharaInfo.GetMyChara(itemData.managementID, out myChara))
				{
					if (bLock && itemData.bLock != myChara.lockFlag)
					{
						myChara.lockFlag = itemData.bLock;
						bUpdate = true;
					}

					if (bNew)
					{
						if (itemData.bNew)
						{
							myChara.newMark = false;
							bUpdate = true;
						}
						else if (itemData.bNew != myChara.newMark)
						{
							myChara.newMark = itemData.bNew;
							bUpdate = true;
						}
					}

					if (bUpdate)
					{
						ret.Add(myChara);
					}
				}
			}

			return ret.ToArray();
		}


	}
}
