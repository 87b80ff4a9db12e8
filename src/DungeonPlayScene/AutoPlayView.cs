/*
 * Drives the auto-play toggle in the dungeon scene. Callers show or hide the object, set the
 * character sprite from the user's saved type through SetAuto, and subscribe to Taped, which OnTap
 * forwards to every subscriber.
 */
using UnityEngine;
using Evlalin;

namespace DungeonPlayScene
{
    /// <summary>
    /// オートプレイ切り替えボタンを制御するクラス
    /// </summary>
	public class AutoPlayView : MonoBehaviour
	{
        /// <summary>
        /// オートプレイ切り替えボタンの下敷きのタップイベントハンドラ（デリゲート）宣言
        /// </summary>
        public delegate void TapEventHandler();

        /// <summary>
        /// ソルシェとオートのUISprite
        /// </summary>
        public UISprite _solcheSprite;

        /// <summary>
        /// オートプレイスイッチボタン
        /// </summary>
        public UIButton _button;

        /// <summary>
        /// タップされたときのイベントハンドラ
        /// </summary>
        public event TapEventHandler Taped;

        /// <summary>
        /// 表示切替
        /// </summary>
        /// <param name="visible"></param>
        public void SetVisible(bool visible)
        {
            base.gameObject.SetActive(visible);
        }

        /// <summary>
        /// 表示判定
        /// 
        /// gameObject.activeSelfのエイリアス
        /// </summary>
        /// <returns></returns>
        public bool IsVisible()
        {
            return base.gameObject.activeSelf;
        }

        /// <summary>
        /// プラーニャのビジュアル反映
        /// </summary>
        /// <param name="auto"></param>
        public  void SetAuto(bool auto)
        {
            // Visibility follows the auto flag, so SetAuto(false) hides the whole object just as
            // SetVisible(false) would.
            this.gameObject.SetActive(auto );

            string[] spriteName = {
                "Soulchef001_02",
                "Soulchef002_02",
                "Soulchef003_02"
            };
            // The saved type is cast to int and used as an index into the three names, so it must
            // be 0, 1 or 2.
            if (auto)
                _solcheSprite.spriteName = spriteName[(int)(Backup.BackupData.userInfo.GetSolcheType())];
            else
                _solcheSprite.spriteName = spriteName[(int)(Backup.BackupData.userInfo.GetSolcheType())];
        }

        public void OnTap()
        {
            // The null check keeps a tap with no subscribers from throwing.
            if(this.Taped != null )
                this.Taped();
        }
    }
}
