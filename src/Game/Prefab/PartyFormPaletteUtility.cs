/*
 * Static helpers for a party-formation palette that clear "new" marks on item data, pick item data
 * by management ID, open character or equipment info windows and pass their close results to a
 * caller-supplied callback. AutoOrder builds a party automatically. It copies the current party,
 * fills empty equipment slots of existing characters (priority-registered equipment first, then
 * everything), fills empty character slots, drops equipment in slots that were empty before, and
 * then refills equipment. The bNowSetting flag on the shared ItemData objects marks items already
 * taken during that run. The hold lists record which items were flagged so the flags can be reset.
 */
using System;
using System.Collections.Generic;
using Evlalin;


namespace Game.Prefab
{
	public class PartyFormPaletteUtility
	{
    /// <summary>
    /// Callback that receives, for each item shown in an info window, whether its lock changed and
    /// whether it was viewed; the two bool arrays are indexed like itemDatas.
    /// </summary>
    public delegate bool WindowCloseReactionAction(
        PartyFormPaletteDragItem.Type type,
        Utility.DropdownListSort.ItemData[] itemDatas,
        bool[] bLockUpdates,
        bool[] bLookeds);

    /// <summary>
    /// Clears bNew on the passed item only for the Chara and Equipment types and reports whether it
    /// changed anything; an item already not new, or any other type, returns false.
    /// </summary>
    public static bool DisableNewMark(
        PartyFormPaletteDragItem.Type type,
        Utility.DropdownListSort.ItemData itemData)
    {
        bool bResult = false;

        if (itemData.bNew == true)
        {
            switch (type)
            {
            case PartyFormPaletteDragItem.Type.Chara:
                itemData.bNew = false;
                bResult = true;
                break;

            case PartyFormPaletteDragItem.Type.Equipment:
                itemData.bNew = false;
                bResult = true;
                break;
            }
        }

        return bResult;
    }

    /// <summary>
    /// Returns true if at least one item had its mark cleared. DisableNewMark is called before
    /// bResult is read, so every element is processed even after the first hit.
    /// </summary>
    public static bool DisableNewMarks(
        PartyFormPaletteDragItem.Type type,
        Utility.DropdownListSort.ItemData[] itemDatas)
    {
        bool bResult = false;
        for (int i = 0; i < itemDatas.Length; ++i)
        {
            bResult = (DisableNewMark(type, itemDatas[i]) == true) ? (true) : (bResult);
        }

        return bResult;
    }

    /// <summary>
    /// Looks up the palette page's item data for the management ID, then applies the same filtering
    /// as the array overload.
    /// </summary>
    public static Utility.DropdownListSort.ItemData[] GetItemDataByPaletteList(
        uint   managementID,
        PartyFormPaletteListBase paletteList,
        bool bCurrentOnly = true)
    {
        var itemDatas = paletteList.GetPageItemDatasByManagementID(managementID);
        return GetItemDataByPaletteList(managementID, itemDatas, bCurrentOnly);
    }

    /// <summary>
    /// With bCurrentOnly, returns a one-element array holding the first item whose managementID
    /// matches; otherwise returns the passed array itself. A null array, or no match, asserts and
    /// returns null.
    /// </summary>
    public static Utility.DropdownListSort.ItemData[] GetItemDataByPaletteList(
			uint	managementID,
      Utility.DropdownListSort.ItemData[] itemDatas,
			bool	bCurrentOnly = true)
    {
      if (itemDatas == null) {
        Evlalin.Debug.Assert(false, "Notfound ItemData");
        return null;
      }

      if (bCurrentOnly == true) {
        for (int i = 0; i < itemDatas.Length; ++i) {
          if (itemDatas[i].managementID == managementID) {
            return new Utility.DropdownListSort.ItemData[] {
						  itemDatas[i]
					  };
          }
        }
        Evlalin.Debug.Assert(false, "Notfound ItemData");
        return null;
      }
      return itemDatas;
    }

    /// <summary>
    /// Opens the character info window in single mode for one item, or in paged mode with
    /// currentSlot as the starting page for several. When overwriteCharas is given, it replaces
    /// each item's chara at the same index, so it must be at least as long as itemDatas. A null
    /// itemDatas opens nothing.
    /// </summary>
    public static void OpenWindowCharaInfo(
      WindowManager	windowManager,
      int	windowType,
      Utility.DropdownListSort.ItemData[] itemDatas,
      int	currentSlot,
      Character[]	overwriteCharas = null)
    {
      if (itemDatas == null) {
        return;
      }

      if (itemDatas.Length == 1) {
        var charaInfo = (CharaInfoController)windowManager.ShowWindow(windowType);
        var pChara = (overwriteCharas == null) ? (itemDatas[0].chara) : (overwriteCharas[0]);
        charaInfo.SetWindowCharaInfo(pChara,
          true,
          itemDatas[0].bLock);

      } else {
        // Both arrays line up with itemDatas; a null entry is skipped, so its slot stays null and
        // unlocked.
        var pOverrideCharas = new Character[itemDatas.Length];
        var bOverrideLocks = new bool[itemDatas.Length];
        for (int i = 0; i < itemDatas.Length; ++i) {
          if (itemDatas[i] == null) {
            continue;
          }

          if (itemDatas[i] != null) {
            pOverrideCharas[i] = (overwriteCharas == null) ? (itemDatas[i].chara) : (overwriteCharas[i]);
            bOverrideLocks[i] = itemDatas[i].bLock;
          } else {
            pOverrideCharas[i] = null;
            bOverrideLocks[i] = false;
          }
        }

        var charaInfo = (CharaInfoController)windowManager.ShowWindow(windowType);
        charaInfo.SetWindowCharaInfo(pOverrideCharas,
          currentSlot,
          true,
          bOverrideLocks);
      }
    }

    /// <summary>
    /// Builds the lock-changed and looked flags for the character window and forwards them to
    /// action, returning its result, or false without calling it when itemDatas is null.
    /// </summary>
    public static bool WindowCloseReactionFunctionForCharaInfo(
      int buttonIndex,
      Utility.DropdownListSort.ItemData[] itemDatas,
      WindowCloseReactionAction action
    )
    {
      if (itemDatas == null) {
        return false;
      }

      bool[] bLockUpdates = null;
      bool[] bLookeds = null;

      if (itemDatas.Length == 1) {
        // In single mode only the button pressed reports a change: index 0 gives no lock update,
        // any other index gives one; the one character always counts as looked.
        bLockUpdates = new bool[] { (buttonIndex != 0) };
        bLookeds = new bool[] { true };

      } else {
        // In paged mode the per-page flags are read from static state on CharaInfoController, so
        // this must run while that state still reflects the window that just closed.
        bLockUpdates = CharaInfoController.GetIsChangedLocks;
        bLookeds = CharaInfoController.GetIsLookedCharacters;
      }

      return action(
        PartyFormPaletteDragItem.Type.Chara,
        itemDatas,
        bLockUpdates,
        bLookeds);
    }

    /// <summary>
    /// Equipment is shown in the item info window: one parameter per item from its table ID, level
    /// and lock state, with currentSlot as the first page shown.
    /// </summary>
    public static void OpenWindowEquipmentInfo(
			WindowManager	windowManager,
			int	windowType,
			Utility.DropdownListSort.ItemData[] itemDatas,
			int	currentSlot)
    {
			// 装備情報はアイテム情報ウィンドウで開く
			var pParams = new WindowEquipmentInfo.Parameter[itemDatas.Length];
			for (int i = 0; i < itemDatas.Length; ++i) {
				pParams[i] = new WindowEquipmentInfo.Parameter(
					itemDatas[i].tableID,
					itemDatas[i].level,
					itemDatas[i].bLock);
			}

			Window window = windowManager.ShowWindow(windowType);
			var	equipmentInfo = window.GetComponent<WindowEquipmentInfo>();
			equipmentInfo.SetWindowParamater(pParams, currentSlot, true);
    }

    /// <summary>
    /// Unlike the character version, the flags always come from WindowEquipmentInfo's static state
    /// whatever the item count, and buttonIndex is not consulted.
    /// </summary>
    public static bool WindowCloseReactionFunctionForEquipmentInfo(
      int buttonIndex,
      Utility.DropdownListSort.ItemData[]	itemDatas,
      WindowCloseReactionAction	action
    )
    {
			if (itemDatas == null) {
				return false;
			}

      var bLockUpdates = WindowEquipmentInfo.GetIsChangedLocks;
			var bLookeds	  = WindowEquipmentInfo.GetIsLookedEquipments;

			// MEMO:ロック以外の変更はない
			return action(
				PartyFormPaletteDragItem.Type.Equipment,
				itemDatas
				, bLockUpdates
				, bLookeds
			);
    }

    /// <summary>
    /// Automatic party builder. Get is the entry point; the other members are the steps it runs,
    /// and they talk to each other through the bNowSetting flag on shared ItemData objects.
    /// </summary>
    public class AutoOrder
    {
      // MEMO:ピックアップする装備情報の数
      private const int PickupCategoryItemDataNum = 2;

			/// <summary>
			/// Equipment pickup order: category, then average, rarity, and finally management ID as
			/// the last tie-break.
			/// </summary>
			public static int ComparePickupEquipmentItemData(Utility.DropdownListSort.ItemData a, Utility.DropdownListSort.ItemData b)
			{
				int ret = Utility.DropdownListSort.CompareByCategory(a, b);
				ret = (ret == 0) ? (Utility.DropdownListSort.CompareByAverage(a, b)) : (ret);
				ret = (ret == 0) ? (Utility.DropdownListSort.CompareByRarity(a, b)) : (ret);
				ret = (ret == 0) ? (Utility.DropdownListSort.CompareByManagementID(a, b)) : (ret);
				return ret;
			}
			/// <summary>
			/// Sorts a new list holding the same ItemData objects, so the caller's list keeps its
			/// order while flags set later are still seen through both lists. A null input gives an
			/// empty list.
			/// </summary>
			private static List<Utility.DropdownListSort.ItemData> EquipmentPickupInitialize(List<Utility.DropdownListSort.ItemData> equipmentList)
			{
				if (equipmentList == null)  { return new List<Utility.DropdownListSort.ItemData>(); }

				// AVships順でソートしたリストを作る
				equipmentList = new List<Utility.DropdownListSort.ItemData>(equipmentList);
				equipmentList.Sort(ComparePickupEquipmentItemData);

				return equipmentList;
			}

			/// <summary>
			/// Keeps only the items whose table ID is registered for this character in the priority
			/// table and sorts them. When nothing is registered, the list is empty and the first
			/// equipment pass assigns nothing for that character.
			/// </summary>
			public static List<Utility.DropdownListSort.ItemData>
				EquipmentPickupPrioritizeInitialize(
					List<Utility.DropdownListSort.ItemData> equipmentList,
					uint charaID)
			{

				//	持っている優先度登録装備を検索する。
				//		優先度登録装備が有る場合、優先度別、データベース定義の順にソートし、リストを作成する

				if (equipmentList == null) { return null; }

				var tmpPrioritizeEquipments
					= GetPrioritizeEquipmentList(charaID);

				equipmentList = GetPrioritizeEquipments(equipmentList, tmpPrioritizeEquipments);

				return SortPrioritizeEquipments(equipmentList, tmpPrioritizeEquipments);
			}

			/// <summary>
			/// 装備品ピックアップ後に、AVship順でソートされた装備品リストより指定カテゴリーの装備品を最大「Pickup_Category_ItemData_Num」取得する
			/// </summary>
			private static List<Utility.DropdownListSort.ItemData>
				EquipmentPickupBestItem(
					List<Utility.DropdownListSort.ItemData> equipmentList,
					MinoType.EquipmentCategory category)
			{
				// Takes, in list order, at most PickupCategoryItemDataNum (two) items of the
				// category that are not yet taken; items after the cap are skipped, not searched.
				List<Utility.DropdownListSort.ItemData> bestItemList
					= new List<Utility.DropdownListSort.ItemData>();

				for (int i = 0; i < equipmentList.Count; ++i)
				{
					// すでに装備している
					if (equipmentList[i].bNowSetting) { continue; }

					// カテゴリーのチェック
					if (equipmentList[i].category != (int)category) { continue; }
					if (bestItemList.Count >= PickupCategoryItemDataNum) { continue; }

					// 検索で発見したアイテムを格納
					bestItemList.Add(equipmentList[i]);
				}

				return bestItemList;

			}

			/// <summary>
			/// 装備品ピックアップ後に、AVship順でソートされた装備品詳細情報リストより装備品カテゴリー毎に装備品情報を最大「Pickup_Category_ItemData_Num」取得する
			/// </summary>
			private static List<Utility.DropdownListSort.ItemData>[]
				EquipmentPickupBestItems(
					List<Utility.DropdownListSort.ItemData> equipmentList)
			{
				// Ten buckets indexed directly by the item's category value; category -1 is left
				// out, and each bucket keeps its first two untaken items in list order.
				List<Utility.DropdownListSort.ItemData>[] bestItemLists
					= new List<Utility.DropdownListSort.ItemData>[10];

				for (int i = 0; i < 10; ++i)
				{
					bestItemLists[i] = new List<Utility.DropdownListSort.ItemData>();
				}

				for (int i = 0; i < equipmentList.Count; ++i)
				{
					// すでに装備している
					if (equipmentList[i].bNowSetting) { continue; }

					// カテゴリーのチェック
					if (equipmentList[i].category == -1) { continue; }
					if (bestItemLists[equipmentList[i].category].Count >= PickupCategoryItemDataNum) { continue; }

					// 検索で発見したアイテムを格納
					bestItemLists[equipmentList[i].category].Add(equipmentList[i]);
				}

				return bestItemLists;

			}

			/// <summary>
			/// Fills only the empty slots of a character's existing loadout. For each slot the
			/// character's table allows, the first untaken item of that slot's category is used. It
			/// is flagged right away, so a later slot or character of the same category gets the
			/// next one.
			/// </summary>
			private static Character GetEquipment(
				List<Utility.DropdownListSort.ItemData> equipmentList,
				Character chara,
				ref List<Utility.DropdownListSort.ItemData> holdEquipment)
			{
				uint[] equipments = Utility.CharaEquipments.CreateEmptyEquipmets();
				if (equipments != null)
				{
					// Existing equipment IDs are copied first, so slots that already hold an item
					// are kept and skipped below.
					chara.managementEquipmentIDs.CopyTo(equipments, 0);
				}

				uint tableId = chara.charaID;

				// キャラクターのロストしているデータをそれぞれ取得
				//
				// MEMO:対象の装備品カテゴリー
				int pickupCategoryNum = Table.CharaTable.GetEquipmentCategoryNum(tableId);
				for (int j = 0; j < pickupCategoryNum; ++j)
				{
					// 装備がない場合のみ処理する
					if (equipments[j] != Defines.InvalidID) { continue; }

					MinoType.EquipmentCategory category = Table.CharaTable.GetEquipmentCategory(tableId, j);
					if (category == MinoType.EquipmentCategory.None) { continue; }

					// 各カテゴリーの一時領域に入れてもらう
					List<Utility.DropdownListSort.ItemData> bestItemData = EquipmentPickupBestItem(equipmentList, category);

					if (bestItemData.Count > 0)
					{
						equipments[j] = bestItemData[0].managementID;
						holdEquipment.Add(bestItemData[0]);
						bestItemData[0].bNowSetting = true;
					}
				}

				// The character is rebuilt from its management ID with the merged equipment array
				// rather than edited in place.
				return Character.CreateFromManagementChara(chara.managementCharaID, equipments);
			}
			/// <summary>
			/// Character pickup order: average, then rarity, then management ID as the tie-break.
			/// </summary>
			public static int ComparePickupCharaItemData(Utility.DropdownListSort.ItemData a, Utility.DropdownListSort.ItemData b)
			{
				int ret = Utility.DropdownListSort.CompareByAverage(a, b);
				ret = (ret == 0) ? (Utility.DropdownListSort.CompareByRarity(a, b)) : (ret);
				ret = (ret == 0) ? (Utility.DropdownListSort.CompareByManagementID(a, b)) : (ret);
				return ret;
			}
			public static List<Utility.DropdownListSort.ItemData> CharaPickupInitialize(List<Utility.DropdownListSort.ItemData> charaList)
			{
				// AVship順でソートしたリストを作る
				charaList = new List<Utility.DropdownListSort.ItemData>(charaList);
				charaList.Sort(ComparePickupCharaItemData);

				return charaList;
			}

			/// <summary>
			/// Picks the untaken character whose score is highest. The score is its own average
			/// plus, for each of its category slots, the average of the next untaken item from that
			/// category's bucket. The winner and the items counted for it are flagged and recorded
			/// in the hold lists.
			/// </summary>
			private static Character GetChara(
				List<Utility.DropdownListSort.ItemData> charaList,
			 	List<Utility.DropdownListSort.ItemData>[] equipmentLists,
				ref List<Utility.DropdownListSort.ItemData> holdChara,
				ref List<Utility.DropdownListSort.ItemData> holdEquipment)
			{
				// 計算用
				float total = 0.0f;

				Utility.DropdownListSort.ItemData bestCharaPickupItemData = null;
				// Both arrays are indexed by equipment slot; equipmentDatas is rebuilt for each
				// candidate, and bestItemData keeps a copy of the winner's.
				Utility.DropdownListSort.ItemData[] bestItemData = new Utility.DropdownListSort.ItemData[Defines.CharacterEquipmentSlotNum];
				Utility.DropdownListSort.ItemData[] equipmentDatas = new Utility.DropdownListSort.ItemData[Defines.CharacterEquipmentSlotNum];

				// カテゴリーごとに、-1以上の装備品を取得できたら増やして領域を確保する
				int[] equipmentNums = new int[10];

				for (int i = 0; i < charaList.Count; ++i)
				{
					Utility.DropdownListSort.ItemData currCharaItemData = charaList[i];

					// すでに装備している
					if (currCharaItemData.bNowSetting) { continue; }

					float currTotal = currCharaItemData.average;

					// カテゴリーごとの装備品の数を初期化
					for (int j = 0; j < equipmentNums.Length; ++j)
					{
						equipmentNums[j] = 0;
					}

					// 装備品の情報を初期化
					for (int j = 0; j < equipmentDatas.Length; ++j)
					{
						equipmentDatas[j] = null;
					}

					if (equipmentLists != null)
					{
						// キャラクターの持っているデータ装備
						int equipmentCategoryNum = Table.CharaTable.GetEquipmentCategoryNum(currCharaItemData.tableID);
						for (int j = 0; j < equipmentCategoryNum; ++j)
						{
							MinoType.EquipmentCategory category = Table.CharaTable.GetEquipmentCategory(currCharaItemData.tableID, j);
							if (category == MinoType.EquipmentCategory.None) { continue; }

							// equipmentNums makes two slots of one category use different items.
							// Example: a character with average 100 and two slots of one category
							// whose bucket holds averages 30 and 20 scores 100 + 30 + 20 = 150.
							int num = equipmentNums[(int)category];
							List<Utility.DropdownListSort.ItemData> srcList = equipmentLists[(int)category];

							if (srcList.Count > num)
							{
								// AVsipの計算
								currTotal += srcList[num].average;

								// 装備品の情報を保持しておく
								equipmentDatas[j] = srcList[num];

								++equipmentNums[(int)category];
							}
						}
					}

					// Strictly greater, so on a tie the earlier candidate in pickup order wins.
					// Because total starts at 0, a candidate scoring 0 or less is never chosen.
					if (currTotal > total)
					{
						bestCharaPickupItemData = currCharaItemData;
						equipmentDatas.CopyTo(bestItemData, 0);
						total = currTotal;
					}
				}

				// No candidate won, so an empty character with an invalid ID is returned and the
				// slot stays empty.
				if (bestCharaPickupItemData == null)
				{
					return Character.CreateFromManagementChara(Defines.InvalidID,
						Utility.CharaEquipments.CreateEmptyEquipmets());
				}

				uint[] equipments = Utility.CharaEquipments.CreateEmptyEquipmets();

				for (int i = 0; i < equipments.Length; ++i)
				{
					if (bestItemData[i] == null)
					{
						continue;
					}

					equipments[i] = bestItemData[i].managementID;
					bestItemData[i].bNowSetting = true;
					holdEquipment.Add(bestItemData[i]);
				}

				bestCharaPickupItemData.bNowSetting = true;

				holdChara.Add(bestCharaPickupItemData);

				// 装備と、キャラクターIDは別取り
				return Character.CreateFromManagementChara(bestCharaPickupItemData.managementID, equipments);
			}

			/// <summary>
			/// const で渡した charas の中にある装備品を装備品リストから取得してフォーメーション情報を作成する
			/// </summary>
			private static Character[] GetEquipmentParty(
				Character[] charas,
				List<Utility.DropdownListSort.ItemData> equipmentList,
				ref List<Utility.DropdownListSort.ItemData> listEquipment)
			{

				// First pass: each present character gets empty slots filled from its own
				// priority-registered equipment only.
				for (int i = 0; i < charas.Length; ++i)
				{
					Character currChara = charas[i];
					if (currChara.managementCharaID == Defines.InvalidID) { continue; }

					// 対象装備一覧を生成
					List<Utility.DropdownListSort.ItemData> pickupedEquipmentList = EquipmentPickupPrioritizeInitialize(equipmentList, currChara.charaID);

					// The priority list holds the same ItemData objects, so items taken here are
					// already flagged for the second pass.
					charas[i] = GetEquipment(pickupedEquipmentList, currChara, ref listEquipment);
				}

				// 優先度登録装備だけから装備を選択した時、\
				//   対象に選択した装備がなみだった、若しくは装備できない区分であった場合に未設定になる。
				// 既存で使われていない装備品で要求を満たすように再選択する。
				for (int i = 0; i < charas.Length; ++i)
				{
					Character currChara = charas[i];
					if (currChara.managementCharaID == Defines.InvalidID) { continue; }

					charas[i] = GetEquipment(equipmentList, currChara, ref listEquipment);
				}

				return charas;
			}

			/// <summary>
			/// フォーメーション情報より空いている部分を探して、装備品リストから取得してフォーメーション情報を作成する
			/// </summary>
			private static Character[] GetCharaParty(
				Character[] charas,
				List<Utility.DropdownListSort.ItemData> charaList,
				List<Utility.DropdownListSort.ItemData> equipmentList,
				ref List<Utility.DropdownListSort.ItemData> listChara,
				ref List<Utility.DropdownListSort.ItemData> listEquipment)
			{
				// Fills only the slots whose character ID is invalid.
				for (int i = 0; i < charas.Length; ++i)
				{
					Character currChara = charas[i];
					if (currChara.managementCharaID != Defines.InvalidID) { continue; }

					// The buckets are rebuilt for every empty slot, so equipment flagged by
					// earlier picks drops out of later scoring.
					charas[i] = GetChara(charaList, EquipmentPickupBestItems(equipmentList), ref listChara, ref listEquipment);
				}

				return charas;
			}

			/// <summary>
			/// ピックアップされた装備品リストから、持ち主を持たない装備品情報を除外する
			/// </summary>
			private static Character[] DetachEquipmentParty(
				Character[] beforeCharas,
				Character[] afterCharas,
				ref List<Utility.DropdownListSort.ItemData> listEquipment)
			{
				// For every slot index, any equipment slot that was empty in the party before
				// auto-ordering is set back to the invalid ID in the resulting character's
				// equipment array; slots that already held equipment are left as they are.
				for (int i = 0; i < afterCharas.Length; ++i)
				{
					uint[] equipments = afterCharas[i].managementEquipmentIDs;
					uint[] beforeCache = beforeCharas[i].managementEquipmentIDs;
					for (int j = 0; j < equipments.Length; ++j)
					{
						if (beforeCache[j] != Defines.InvalidID)
						{
							continue;
						}

						equipments[j] = Defines.InvalidID;
					}
				}

				// 処理終了の装備品は=もう使われない
				foreach (Utility.DropdownListSort.ItemData v in listEquipment) { v.bNowSetting = false; }

				listEquipment.Clear();

				return afterCharas;
			}

			/// <summary>
			/// nowPartySets is copied and its elements replaced, not modified; listChara and
			/// listEquipment are cleared on entry and hold the characters and equipment flagged by
			/// the final result when Get returns.
			/// </summary>
			public static Character[] Get(
				List<Utility.DropdownListSort.ItemData> masterChara,
				List<Utility.DropdownListSort.ItemData> masterEquipment,
				Character[] nowPartySets,
				ref List<Utility.DropdownListSort.ItemData> listChara,
				ref List<Utility.DropdownListSort.ItemData> listEquipment
				)
			{
				// charaListとequipmentListは、Partyに含まれるIDをNowSelectedに設定して除外して使用する
				Character[] resultCharas = new Character[nowPartySets.Length];

				// 	キャラリストを並び変えて取得
				var charaList = CharaPickupInitialize(masterChara);

				// 装備リストを並び変えて取得
				var equipmentList = EquipmentPickupInitialize(masterEquipment);

				listChara.Clear();
				listEquipment.Clear();

				// コンストで渡されているキャラ配列の値を、代入しているだけ
				nowPartySets.CopyTo(resultCharas, 0);

				// Order matters: existing members take equipment before empty slots are scored, so
				// new characters compete only for what is left.
				resultCharas = GetEquipmentParty(resultCharas, equipmentList, ref listEquipment);
				resultCharas = GetCharaParty(resultCharas, charaList, equipmentList, ref listChara, ref listEquipment);
				// After the character picks, equipment is cleared again from slots that were empty
				// in the original party and all equipment flags are released.
				resultCharas = DetachEquipmentParty(nowPartySets, resultCharas, ref listEquipment);

				// Final equipment pass over the whole party, now including the newly chosen
				// characters, using the same priority-then-general rule.
				resultCharas = GetEquipmentParty(resultCharas, equipmentList, ref listEquipment);

				return resultCharas;
			}

			/// <summary>
			/// Maps equipment ID to the character's priority entry. Dictionary.Add throws on a
			/// duplicate key, so one equipment ID may appear at most once per character.
			/// </summary>
			private static Dictionary<uint, Table.CharaAutoEquipPrioritizeTable.PrioritizeData>
				GetPrioritizeEquipmentList(uint charaID)
			{
				List<Table.CharaAutoEquipPrioritizeTable.PrioritizeData> pPriorityDatas =
					Table.CharaAutoEquipPrioritizeTable.GetPrioritizeEquipmentList(charaID);

				Dictionary<uint, Table.CharaAutoEquipPrioritizeTable.PrioritizeData> pTemp
					= new Dictionary<uint, Table.CharaAutoEquipPrioritizeTable.PrioritizeData>();

				foreach(Table.CharaAutoEquipPrioritizeTable.PrioritizeData v in pPriorityDatas)
				{
					pTemp.Add(v._equipmentID.value, v);
				}

				return pTemp;
			}

			private static
				List<Utility.DropdownListSort.ItemData> GetPrioritizeEquipments(
					List<Utility.DropdownListSort.ItemData> pickupEquipment,
					Dictionary<uint, Table.CharaAutoEquipPrioritizeTable.PrioritizeData> prioritizeData)
			{
				List<Utility.DropdownListSort.ItemData> prioritizeEquipments =
					new List<Utility.DropdownListSort.ItemData>();

				foreach(Utility.DropdownListSort.ItemData v in pickupEquipment)
				{
					// Matches on the item's tableID, so every owned copy of a registered equipment
					// is kept.
					if (prioritizeData.ContainsKey(v.tableID))
					{
						prioritizeEquipments.Add(v);
					}
				}

				return prioritizeEquipments;
			}

			/// <summary>
			/// Same as the pickup order, except that a higher priority comes first within a
			/// category: priorities 3 and 1 give b - a = 1 - 3 = -2, putting the priority-3 item
			/// ahead.
			/// </summary>
			public static int ComparePrioritizeEquipmentItemData(Utility.DropdownListSort.ItemData a, Utility.DropdownListSort.ItemData b)
			{
				int ret = Utility.DropdownListSort.CompareByCategory(a, b);
				ret = (ret == 0) ? (b.priority - a.priority) : ret;
				ret = (ret == 0) ? (Utility.DropdownListSort.CompareByAverage(a, b)) : (ret);
				ret = (ret == 0) ? (Utility.DropdownListSort.CompareByRarity(a, b)) : (ret);
				ret = (ret == 0) ? (Utility.DropdownListSort.CompareByManagementID(a, b)) : (ret);
				return ret;
			}

			private static List<Utility.DropdownListSort.ItemData> SortPrioritizeEquipments(
				List<Utility.DropdownListSort.ItemData> prioritizeEquipments,
				Dictionary<uint, Table.CharaAutoEquipPrioritizeTable.PrioritizeData> prioritizeData)
			{
				// Priority is written onto the shared ItemData objects only for the sort and then
				// reset to -1, so other code reading priority sees -1 again afterwards.
				foreach(Utility.DropdownListSort.ItemData v in prioritizeEquipments)
				{
					v.priority = prioritizeData[v.tableID]._priority.value;
				}

				prioritizeEquipments.Sort(ComparePrioritizeEquipmentItemData);

				foreach(Utility.DropdownListSort.ItemData v in prioritizeEquipments)
				{
					v.priority = -1;
				}

				return prioritizeEquipments;
			}
		}
	}
}
