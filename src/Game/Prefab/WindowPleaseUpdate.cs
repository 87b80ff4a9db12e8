/*
 * Shows a prompt asking the player to update the app, with caller-supplied text and a store button
 * chosen by platform. Start shows only the App Store button when running as an iPhone player, and
 * only the Google Play button on every other platform, then runs the base window start.
 * OnClickButton is handed a button name and opens the matching store page.
 */
using UnityEngine;

namespace Game.Prefab
{
	public class WindowPleaseUpdate : Evlalin.Window
	{
        public GameObject _buttonAppStore;
        public GameObject _buttonGooglePlay;
        public UILabel _labelTitle;
        public UILabel _labelMain;
        public UILabel _labelAppStoreButton;
        public UILabel _labelGooglePlayButton;

        /// <summary>
        /// テキスト設定
        /// </summary>
        /// <param name="title"></param>
        /// <param name="main"></param>
        /// <param name="appStoreButton"></param>
        /// <param name="googlePlayButton"></param>
        public void SetupText(string title, string main, string appStoreButton, string googlePlayButton) {
            // All four labels are overwritten every call, so this should run after the labels are
            // assigned and before the texts are needed on screen.
            _labelTitle.text = title;
            _labelMain.text = main;
            _labelAppStoreButton.text = appStoreButton;
            _labelGooglePlayButton.text = googlePlayButton;
        }

        public void OnClickButton(string buttonName) 
        {
            // Matching is by exact name, so the names sent by the buttons must equal these
            // strings; any other name falls through and opens nothing.
            switch (buttonName)
            {
            case "Btn_AppStore":
                Application.OpenURL("itms-apps://itunes.apple.com/jp/app/YOUR_APP_SLUG/idYOUR_APP_STORE_ID?mt=8");
                break;
            case "Btn_PlayStore":
                Application.OpenURL("market://details?id=YOUR_PLAY_STORE_PACKAGE_ID&hl=ja");
                break;
            }
        }

        protected override void Start()
        {
            // どちらが表示されるか
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _buttonAppStore.SetActive(true);
                _buttonGooglePlay.SetActive(false);
            }
            else
            {
                // Every platform other than iPhone lands here, including Android and the editor.
                _buttonAppStore.SetActive(false);
                _buttonGooglePlay.SetActive(true);
            }

            // The button visibility is set before the base start runs.
            base.Start();
        }

        protected override void Update()
        {
            base.Update();
        }
	}
}
