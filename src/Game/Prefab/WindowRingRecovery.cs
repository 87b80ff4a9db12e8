/*
 * Confirmation window for recasting the escape ring for a fixed gem price: it shows the gems held
 * and what would remain, and on Yes either opens the shop window when gems fall short or sends the
 * recast request. The response handler resets the stored last-use time, saves the dungeon backup
 * flag, deducts gems on success and closes with Yes, or with AlreadyRecovered on failure. No,
 * Close and the Android back key all close with No, and WindowCloceReaction recomputes the labels
 * and the enough flag.
 */
using UnityEngine;
using Evlalin;

namespace Game.Prefab
{
    public class WindowRingRecovery : Evlalin.Window
    {
        public UILabel _labelBeforeGem;
        public UILabel _labelAfterGem;
        public Evlalin.WindowManager _windowManager;
        
        private bool _enough;
        
        public enum ReturnValue
        {
            Yes = 0,
            No,
            AlreadyRecovered,
        };
        
        /// <summary>
        /// Price in gems; the remaining-gems label is clamped at zero, so a shortfall shows 0
        /// rather than a negative number.
        /// </summary>
        private static int EscapeRingRecastusePrice = 120; 
        
        private enum WindowType
        {
            ShopManager = 0,
        };

        protected override void Start()
        {
            base.Start();
            SetupHaveGem();
            
            InitializePileUpManager(_windowManager);
        }

        public void OnClickButtonYes()
        {
            if (!_enough) {
                _windowManager.ShowWindow((int)WindowType.ShopManager);
                return ;
            }

            GameNetworkRequestSet.RecastEscapeRing(ResponseRecastEscapeRing, GameNetworkManager.ConnectingWindowType.Mask, null);
        }

        public void OnClickButtonNo()
        {
            _manager.CloseWindow((int)ReturnValue.No);
        }

        public void OnClickButtonClose()
        {
            OnClickButtonNo();
        }

        protected override void OnAndroidBackKey()
        {
            OnClickButtonNo();
        }
        
        public void WindowCloceReaction(int buttonIndex)
        {
            SetupHaveGem();
        }

        private void SetupHaveGem()
        {
            int haveGem = PlayData.MenuData.userPropertyInfo.GetGem();

            // With 100 gems the after label shows 0 and _enough is false; with 150 it shows 30 and
            // _enough is true.
            int afterGem = Mathf.Max(haveGem - EscapeRingRecastusePrice, 0);
            
            _labelBeforeGem.text = haveGem.ToString();
            _labelAfterGem.text = afterGem.ToString();

            // 所持ゲム数が使用ゲム数以上ならtrue
            _enough = (haveGem >= EscapeRingRecastusePrice);
        }

        private void ResponseRecastEscapeRing (bool success)
        {
            // フィールド上のフラグをクリアするため、日数を昔に戻す
            var info = PlayData.MenuData.GetMainInfo();
            // Runs before the success check, so it applies on failure too; the backup flag below
            // reads IsUseEscapeRing from the info stored here, so SetMainInfo has to come first.
            info.escapeRingLastUseTime = new System.DateTime(2016, 1, 1);
            PlayData.MenuData.SetMainInfo(info);
            
            // レアンドン用のフラグを保存
            var dungeonInfo = Backup.BackupData.GetDungeonProcessInfo();
            dungeonInfo.escapeRingReady = PlayData.MenuData.GetMainInfo().IsUseEscapeRing();
            Backup.BackupData.SetDungeonProcessInfo(dungeonInfo);
            Backup.BackupData.dungeonProcessInfo.Save();
            
            if (success)
            {
                // 消費ジェムを請求する
                PlayData.MenuData.userPropertyInfo.SubGemAuto(EscapeRingRecastusePrice);
                _manager.CloseWindow((int)ReturnValue.Yes);
            }
            else
            {
                _manager.CloseWindow((int)ReturnValue.AlreadyRecovered);
            }
        }
    }
}
