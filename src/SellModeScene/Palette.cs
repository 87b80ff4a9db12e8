/*
 * Builds ID lookups over the sell-mode palette's character and equipment master items and marks
 * the items used in parties or on the profile. It also passes selected items out for selling and
 * sold IDs back into the two lists. Initialize must run before SetupInParty or SetupInProfile,
 * because the dictionaries those methods read are only created there. The setup methods find
 * ItemData objects by ID and set bInParty or bInProfile on them. Since ItemData is a class, the
 * flags land on the very objects taken from masterItemData.
 */
using Backup;
using Game;
using Game.Prefab;
using Game.GameNetworkCommand;
using System.Collections.Generic;
using static Game.Utility.DropdownListSort;
using Evlalin;

namespace SellModeScene
{
    /// <summary>
    /// 売却モードにて編成パレットの表示を制御するクラス
    /// </summary>
    public class Palette : PartyFormPalette
    {
        /// <summary>
        /// マスターデータからインデックス(uint)を検索するディクショナリ
        /// </summary>
        private Dictionary<uint, ItemData> _dictChara;

        /// <summary>
        /// マスターデータからインデックス(uint)を検索するディクショナリ
        /// </summary>
        private Dictionary<uint, ItemData> _dictEquipment;

        /// <summary>
        /// 編成画面で選択されたキャラを取得
        /// </summary>
        public ItemData[] GetSellCharas()
        {
            // The character list's current selection is passed straight through, with no filtering
            // here.
            return _listChara.GetSelectedItemDatas();
        }

        /// <summary>
        /// 編成画面で選択された装備品を取得
        /// </summary>
        public ItemData[] GetSellEquipments()
        {
            return _listEquipment.GetSelectedItemDatas();
        }

        /// <summary>
        /// 売却されたデータを消す
        /// </summary>
        public void RemoveItems(uint[] charas, uint[] equipments)
        {
            // Each array goes only to its own list, so character IDs belong in charas and
            // equipment IDs in equipments.
            _listChara.RemoveItems(charas);
            _listEquipment.RemoveItems(equipments);
        }

        public override void Initialize()
        {
            // SetupDictionary runs after base.Initialize and reads each list's masterItemData as
            // it is at that moment, so items added later are not in the dictionaries.
            base.Initialize();
            SetupDictionary();
        }

        /// <summary>
        /// ディクショナリの設定
        /// </summary>
        private void SetupDictionary()
        {
            // Fresh dictionaries are made on each call, so a second Initialize drops earlier
            // entries instead of clashing with them.
            _dictChara = new Dictionary<uint, ItemData>();
            _dictEquipment = new Dictionary<uint, ItemData>();

            var charas = _listChara.masterItemData;
            for (int i = 0; i < charas.Count; ++i)
            {
                ItemData data = charas[i];
                // Dictionary.Add throws on a duplicate key, so every managementID must be unique
                // within each list's master data.
                _dictChara.Add(data.managementID, data);
            }

            var equipments = _listEquipment.masterItemData;
            for (int i = 0; i < equipments.Count; ++i)
            {
                ItemData data = equipments[i];
                _dictEquipment.Add(data.managementID, data);
            }
        }

        /// <summary>
        /// 装備したキャラと、装備器をそれぞれ
        /// パーティのキャラパレット、装備品パレットの装備済みフラグを立てる処理
        /// </summary>
        public void SetupInParty(ResponseUserPartyList list)
        {
            // A null response leaves every flag unchanged.
            if (list == null)
            {
                return;
            }

            for (int i = 0; i < list._partySetDatas.Length; ++i)
            {
                var set = list._partySetDatas[i];
                for (int j = 0; j < set._partyCharaDatas.Length; ++j)
                {
                    var chara = set._partyCharaDatas[j];
                    // Empty party slots hold InvalidID and are skipped before any lookup.
                    if (chara._MCharaID.value == Defines.InvalidID)
                    {
                        continue;
                    }
                
                    // キャラの設定
                    if (!_dictChara.ContainsKey(chara._MCharaID.value))
                    {
                        Debug.LogWarning(string.Format("Not Find MCharaID : {0}", chara._MCharaID.value));
                        // Skipping here also skips this character's equipment loop, so equipment
                        // worn by an unknown character is never marked.
                        continue;
                    }
                    
                    // Flags are only set to true and never cleared, so calling again with another
                    // party list adds to the earlier marks.
                    _dictChara[chara._MCharaID.value].bInParty = true;

                    // キャラの装備している装備器の設定
                    for (int k = 0; k < chara._MEquipmentIDs.Length; ++k)
                    {
                        var equip = chara._MEquipmentIDs[k];
                        if (equip.value == Defines.InvalidID)
                        {
                            continue;
                        }
                        if (!_dictEquipment.ContainsKey(equip.value))
                        {
                            Debug.LogWarning(string.Format("Not Find MEquipmentID : {0}", equip.value));
                            continue;
                        }
                        
                        // Equipment shared by several characters just has the same flag set again.
                        _dictEquipment[equip.value].bInParty = true;
                    }
                }
            }
        }

        /// <summary>
        /// プロフィールの設定
        /// </summary>
        /// <param name="profile">Profile.</param>
        public void SetupInProfile(ResponseUserProfile profile)
        {
            // A null profile leaves every flag unchanged.
            if (profile == null)
            {
                return;
            }

            // プロフィールカードが存在しない(InvalidID)ならチェックしない
            if (profile._MCharaID.value != Defines.InvalidID)
            {
                // キャラの設定
                if (!_dictChara.ContainsKey(profile._MCharaID.value))
                {
                    Debug.LogWarning(string.Format("Not Find MCharaID : {0}", profile._MCharaID.value));
                    // Unlike SetupInParty, an unknown profile character ends the method, so the
                    // profile's equipment stays unmarked.
                    return;
                }
                
                _dictChara[profile._MCharaID.value].bInProfile = true;

                // 装備品の設定
                for (int k = 0; k < profile._equipmentIDs.Length; ++k)
                {
                    var equip = profile._equipmentIDs[k];
                    if (equip.value == Defines.InvalidID)
                    {
                        continue;
                    }
                    if (!_dictEquipment.ContainsKey(equip.value))
                    {
                        Debug.LogWarning(string.Format("Not Find MEquipmentID : {0}", equip.value));
                        continue;
                    }
                    
                    _dictEquipment[equip.value].bInProfile = true;
                }
            }
        }
    }
}
