/*
 * Completion window shown after an exchange. Update plays an item-get sound once, on the first
 * frame in which the window state is Wait after the base update. SetupObjects decides the NEW mark
 * by checking the saved record before adding the target ID to it, so the mark shows only the first
 * time that ID is recorded, then saves the record. It relies on _targetID having been set by
 * SetParameter.
 */
using UnityEngine;

namespace Game.Prefab {
	/// <summary>
	/// プレミアムポイント引き換え:交換完了
	/// </summary>
    public class WindowPremiumPointExchangeCompletion : WindowPremiumPointExchangeBase {
        /// <summary> アイテムNEWマーク </summary>
        public GameObject _newMarkItem = null;

        /// <summary> 料理NEWマーク </summary>
        public GameObject _newMarkFood = null;

        /// <summary> SE再生済みフラグ </summary>
        private bool _sePlayed = false;

        // ===========================================================================
		// Unity differences
		// ===========================================================================
        protected override void Update() {
            // Base update runs first, so the state check below sees the state as the base left it
            // this frame.
            base.Update();

            // 入場時のSE再生
            if (!_sePlayed && _state == Evlalin.Window.WindowState.Wait)
            {
                // The flag is set before playing so the sound plays once for the life of this
                // window, not on every frame spent in Wait.
                _sePlayed = true;
                Evlalin.SoundManager.PlaySE("SE_TOWN_COMMON_ITEM_GET", 0f, -1);
            }
        }

        // ===========================================================================
        // Setup differences
        // ===========================================================================
		/// <summary>
        /// セットアップ
        /// </summary>
		public void SetupObjects() {
			// NEWマーク
			switch (Table.ConvertID.GetIDType(_targetID)) {
			case MinoType.IDType.CharaID:
				// The check must come before the add: adding first would make the ID look already
				// owned and the mark would never show.
				_newMarkItem.SetActive(!Backup.BackupData.recordInfo.IsGetCharacterID(_targetID));
				Backup.BackupData.recordInfo.AddCharacterID(_targetID);
				break;
			case MinoType.IDType.IngredientID:
				_newMarkItem.SetActive(!Backup.BackupData.recordInfo.IsGetIngredientID(_targetID));
				Backup.BackupData.recordInfo.AddIngredientID(_targetID);
				break;
			case MinoType.IDType.CookwareID:
				_newMarkItem.SetActive(!Backup.BackupData.recordInfo.IsGetCookwareID(_targetID));
				Backup.BackupData.recordInfo.AddCookwareID(_targetID);
				break;
			case MinoType.IDType.EquipmentID:
				_newMarkItem.SetActive(!Backup.BackupData.recordInfo.IsGetEquipmentID(_targetID));
				Backup.BackupData.recordInfo.AddEquipmentID(_targetID);
				break;
			case MinoType.IDType.GoodsID:
				// Goods never show a NEW mark and are not added to the record.
				_newMarkItem.SetActive(false);
				break;
			case MinoType.IDType.FoodID:
				// Food uses the food info's own mark flag rather than the record; the flag is set
				// to true after reading, so the mark shows once per food. ID types with no case
				// here leave both marks untouched.
				_newMarkFood.SetActive(!Backup.BackupData.foodInfo.GetFoodNewMark(_targetID));
				Backup.BackupData.foodInfo.SetFoodNewMark(_targetID, true);
				break;
			}
			
			// データ保存
			Backup.BackupData.recordInfo.Save();
		}

		// ===========================================================================
		// Reaction differences
		// ===========================================================================
        /// <summary>
        /// 閉じる
        /// </summary>
		public void ButtonReaction() {
            // Close code 0 is the only result this window reports.
            _manager.CloseWindow(0);
		}
	}
}
