/*
 * Lets the player look up another player by a numeric ID typed or pasted into a label, then opens
 * a player info window or an error window. OnInput enables the search button whenever the label is
 * non-empty. Pasting validates the clipboard text, cuts it to nine characters and refreshes that
 * button. Searching pads the ID with zeros to nine digits, rejects non-digits and the player's own
 * ID, and parses the label text for the info window. Windows come from a WindowManager on the same
 * object, and its camera is set up only on first use.
 */
using UnityEngine;
using Evlalin;
using Game;

namespace FollowListIDSearchScene
{
    public class Root : Game.RootMenuSceneRoot
    {
        public UILabel _uiLabelPlayerID;            //プレイヤーIDのテキスト

        public GameObject _gameObjectButtonSerch;   //検索ボタンのゲームオブジェクト

        public Evlalin.ProgramText _programText;

        Evlalin.WindowManager _windowManager;
        UICamera _menuCamera;

        /// <summary>
        /// Values are window indexes in _windowManager: PlayerInfoConnect is 0 and ErrorCommon is
        /// 1.
        /// </summary>
        enum WindowType
        {
            PlayerInfoConnect,
            ErrorCommon,
        }


        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();

            _windowManager = gameObject.GetComponent<WindowManager>();
            _windowManager.Initialize();

            // Stays disabled until OnInput sees non-empty label text.
            _gameObjectButtonSerch.GetComponent<UIButton>().isEnabled = false;
        }

        protected override void Update()
        {
            base.Update();
        }

        public void OnClickButtonSearch()
        {
            string playerID = _uiLabelPlayerID.text;

            if (playerID == string.Empty) { return; }

            // Padding does not change the numeric value, so parsing the unpadded label text below
            // gives the same number. For example, "42" becomes "000000042" for the checks and 42
            // for the window.
            playerID = FillInZero(playerID);

            if (!IsNumber(playerID))
            {
                ShowError(_programText.GetText(2) ,"数字以外の文字を入力することは\nできません。");
                return;
            }

            if (IsMyPlayerID(playerID))
            {
                ShowError(_programText.GetText(2), _programText.GetText(4));
                return;
            }

            ShowPlayerInfo(ulong.Parse(_uiLabelPlayerID.text));
        }


        public void OnClickButtonPastePlayerID()
        {
            var pasteText = UniClipboard.GetText();

            // Validation runs on the full clipboard text before it is cut, so "123456789012"
            // passes and then becomes "123456789".
            if(!IsNumber(pasteText))
            {
                ShowError(_programText.GetText(2), "数字以外の文字を入力することは\nできません。");
                return;
            }

            //ペーストしたテキストが９桁を超えないようにカット
            if (pasteText.Length > 9) pasteText = pasteText.Substring(0, 9);

            _uiLabelPlayerID.text = pasteText;

            OnInput();
        }


        public void OnInput()
        {
            //プレイヤーIDが空でなければ、検索を押せるようにする
            _gameObjectButtonSerch.GetComponent<UIButton>().isEnabled = _uiLabelPlayerID.text != string.Empty;
        }


        //入力されたテキストが数値に変換できるか
        bool IsNumber(string text)
        {
            // ulong.TryParse accepts leading and trailing white space under its default style, so
            // spaces, full-width spaces and newlines are refused first. TryParse then rejects
            // empty text and values beyond ulong.MaxValue.
            if (text.IndexOf(" ") != -1 || text.IndexOf("　") != -1 || text.IndexOf("\n") != -1) return false;

            ulong result;

            return ulong.TryParse(text, out result);
        }


        //入力された値が自分のプレイヤーIDかどうか
        bool IsMyPlayerID(string text)
        {
            //自分のプレイヤーIDかどうか
            string id = Backup.BackupData.userInfo.playerID.value.ToString();

            // Compares the padded input with the last nine digits of the own ID, so own ID
            // 1234567890 gives "234567890". Substring requires the own ID to have at least nine
            // digits.
            return FillInZero(text) == id.Substring(id.Length - 9, 9);
        }

        //指定した文字を９桁に満たないと０で頭を埋める
        string FillInZero(string text)
        {
            int length = text.Length;

            if (length < 9)
            {
                // Prepends one zero per missing digit, so text of nine or more characters is
                // returned unchanged.
                for (int i = 0; i < 9 - length; i++) text = "0" + text;
            }

            return text;
        }

        //問題があったときエラーを表示させる
        private void ShowError(string title, string text)
        {
            SetupWindowCamera();

            Window window = _windowManager.ShowWindow(((int)WindowType.ErrorCommon));
            Game.Prefab.WindowErrorCommon script = window.GetComponent<Game.Prefab.WindowErrorCommon>();
            script.SetWindowParamater(title, text, Game.Prefab.WindowErrorCommon.WindowType.OK);
        }

        //プレイヤー情報を表示
        private void ShowPlayerInfo(ulong playerID)
        {
            SetupWindowCamera();

            Window window = _windowManager.ShowWindow((int)WindowType.PlayerInfoConnect);
            Game.Prefab.WindowPlayerInfoConnect script = window.GetComponent<Game.Prefab.WindowPlayerInfoConnect>();
            script.SetParameter(Game.Prefab.WindowPlayerInfoConnect.Mode.FoundPlayer, playerID);
        }


        private void SetupWindowCamera()
        {
            //カメラはWindowが必要になったときにセットアップする
            if (_menuCamera == null)
            {
                // Assigned once, and later windows reuse the cached camera.
                _menuCamera = RootMenu.GetInstance().GetUICamera();
                _windowManager.SetRootMenuCamera(_menuCamera);
            }
        }
    }
}
