/*
 * Window that fills a profile label with a character's text from the character table, looked up by
 * ID in SetInfo, and closes through its manager with result 0 when the skill button is pressed.
 */
using UnityEngine;
using Evlalin;

namespace Game.Prefab
{
    public class WindowCharaProfile : Evlalin.Window
    {
        /// <summary>
        /// プロフィールラベル
        /// </summary>
        [SerializeField]
        private UILabel _labelProfile;

        /// <summary>
        /// スキルボタンを押されたときのレスポンス
        /// </summary>
        public void ResponsePushButtonSkillCallback()
        {
            _manager.CloseWindow(0);
        }

        /// <summary>
        /// プロフィール情報をセットアップ
        /// </summary>
        public void SetInfo(uint charaID)
        {
            _labelProfile.text = Table.CharaTable.GetText(charaID);
        }
    }
}
