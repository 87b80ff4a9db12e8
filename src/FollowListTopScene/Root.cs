/*
 * Runs the follow list scene. It fetches the follow list, the follower list and the follower count
 * through one Connect object, then fills the two list views, the tab counters, the real-friend
 * count and the new-follower badge. Awake clears the follow-list cache when more than ten minutes
 * have passed since the last visit, then queues the three requests. Update runs Connect each frame
 * and, through a small phase machine, waits for IsConnectEnd before refreshing the views and
 * settling in Idle. Tapping a row opens a player-info window; when it closes, the follow list may
 * be fetched again, and in that phase only the follow side is refreshed.
 */
using System.Collections.Generic;
using UnityEngine;
using Evlalin;
using Game.Prefab;
using PlayData;
using Backup;
using MinoType;
using Table;
using Game;
using Game.Utility;
using GameNetworkCommand = Game.GameNetworkCommand;

namespace FollowListTopScene
{
    public class Root : Game.RootMenuSceneRoot
    {

        // 処理フェースのタイプ
        enum Phase
        {
            /// <summary>
            /// Waiting for the three startup requests; every view refreshes when they finish.
            /// </summary>
            InitialConnect,
            /// <summary>
            /// Waiting for a follow-list fetch after the info window closed; only follow data and
            /// real-friend marks refresh.
            /// </summary>
            UpdateFollowConnect,
            /// <summary>
            /// Nothing is pending, and Update does no refresh work.
            /// </summary>
            Idle,
        }

        enum TabType
        {
            Follow,
            Follower,
        }

        enum WindowType
        {
            /// <summary>
            /// Cast to int for WindowManager.ShowWindow, so its value 0 must match the window's
            /// slot in the WindowManager.
            /// </summary>
            PlayerInfoConnect,
        }

        // データ通信プログラム
        public Connect _connect = new Connect();

        // プレイヤーIDコピー用ラベル
        public UILabel _uiLabelPlayerID;
        /// <summary>
        /// Set by RefrehReaFre to the number of followed players flagged as real friends.
        /// </summary>
        public UILabel _uiLabelReaFreNum;
        /// <summary>
        /// This label and the next always show the same follower count, copied in
        /// RefrehFollowerList.
        /// </summary>
        public UILabel _uiLabelFollowerNum1;
        public UILabel _uiLabelFollowerNum2;
        /// <summary>
        /// Counts followers registered after the follower tab was last viewed.
        /// </summary>
        public Badge _badgeFollower;

        // フォロータブ
        public FollowTab _followTabOn;

        // フォロワータブ
        public FollowTab _followTabOff;

        // フォローリスト
        public List _followList;

        // フォロワーリスト
        public List _followerList;

        // ウィンドウマネージャ
        WindowManager _windowManager;

        // メニューカメラ
        UICamera _menuCamera;

        // 処理フェースのタイプ
        Phase _phase = Phase.InitialConnect;

        // 表示対象のタブのタイプ
        TabType _viewTabType = TabType.Follow;

        // 表示対象の相手のプレイヤーID
        ulong _viewPlayerID = 0;

        // シーン開始日時
        System.DateTime _sceneStartTime;

        protected override void Awake()
        {
            base.Awake();

            // フォロー情報を所得しておく
            MenuData.FollowInfo followInfo = MenuData.GetFollowInfo();

            // 10分以上時間が空いていたらキャッシュを消す
            if (followInfo.lastSceneInTime + new System.TimeSpan(0, 10, 0) < GameNetworkManager.GetNowTime())
            {
                // The cache is cleared when lastSceneInTime plus ten minutes is earlier than now.
                // A last visit 15 minutes ago clears it; one 5 minutes ago keeps it.
                Game.GameNetworkCacheData._getFollowListCache.Clear();
            }

            // 初期コネクト開始
            this._connect.Request(Connect.RequestType.FollowList);
            // All three requests are queued together. Update waits for IsConnectEnd before the
            // refresh methods read any of their responses.
            this._connect.Request(Connect.RequestType.FollowerList);
            this._connect.Request(Connect.RequestType.FollowerNum);

            // シーン開始日時設定
            this._sceneStartTime = GameNetworkManager.GetNowTime();

            // フォロー情報を書き込む
            followInfo.lastSceneInTime = _sceneStartTime;
            // Stores the record back, so the next visit measures the ten-minute gap from this
            // scene's start.
            MenuData.SetFollowInfo(followInfo);
        }


        // Use this for initialization
        protected override void Start()
        {
            base.Start();

            // WindowManager must sit on the same GameObject, and it is initialized here before
            // OnClickListItem can show a window.
            this._windowManager = this.gameObject.GetComponent<WindowManager>();
            this._windowManager.Initialize();

            // プレイヤーID表示更新
            {
                // Only the lowest nine digits are kept, padded to nine; e.g. 1234567890 shows as
                // 234567890.
                ulong playerID = Backup.BackupData.userInfo.GetPlayerID() % 1000000000;
                this._uiLabelPlayerID.text = string.Format("{0:D9}", playerID);
            }

            // フォローフォロワー数の表示初期化
            {
                // Counters start at zero and are only filled once InitialConnect finishes in
                // Update.
                this._uiLabelReaFreNum.text = "0";
            }

            {
                this._followTabOn.SetNum(0);
                // The follow limit comes from the restaurant rank table for the player's current
                // rank, and both tab variants show the same limit.
                this._followTabOn.SetMax(Table.RestaurantRankTable.GetFollowNum(BackupData.restaurantInfo.rank.value));
            }

            {
                this._followTabOff.SetNum(0);
                this._followTabOff.SetMax(Table.RestaurantRankTable.GetFollowNum(BackupData.restaurantInfo.rank.value));
            }

            {
                this._uiLabelFollowerNum1.text = "0";
                this._uiLabelFollowerNum2.text = "0";
            }

            {
                this._badgeFollower.SetNum(0);
            }

            // タブの表示状態を更新
            this._followList.SetVisible(this._viewTabType == TabType.Follow);
            // Only the list for the current tab is visible; the scene starts on Follow.
            this._followerList.SetVisible(this._viewTabType == TabType.Follower);
        }

        // Update is called once per frame
        protected override void Update()
        {
            // ネットワークの処理
            this._connect.Update();

            // 端末の戻るボタンの処理
            // プラットフォームによる処理は Root( Core ) クラス先で行う
            base.Update();

            // Runs after Connect.Update and base.Update in each frame.
            switch (this._phase)
            {
                case Phase.InitialConnect:
                    // Nothing is drawn from the responses until every queued request has finished.
                    if (this._connect.IsConnectEnd())
                    {
                        this.RefrehFollowList();
                        this.RefrehFollowerList();
                        this.RefrehFollowerBadge();
                        this.RefrehReaFre();
                        // Idle stops further refreshes until OnWindowClose sets a phase again.
                        this._phase = Phase.Idle;
                    }
                    break;
                case Phase.UpdateFollowConnect:
                    // Here only the follow list was fetched again, so the follower list and badge
                    // are left as they were.
                    if (this._connect.IsConnectEnd())
                    {
                        this.RefrehFollowList();
                        this.RefrehReaFre();
                        this._phase = Phase.Idle;
                    }
                    break;

                case Phase.Idle:
                    break;
            }

        }

        // インスペクタ設定 -----------------------------
        public void OnClickButtonSearchRealFriend()
        {
            // シーン遷移
            SceneManager.GetInstance().LoadNewScene("FollowSearchRealFriendTopScene");
        }

        // インスペクタ設定 -----------------------------
        public void OnClickButtonSearchPlayerID( )
        {
            // シーン遷移
            SceneManager.GetInstance().LoadNewScene( "FollowListIDSearchScene" );
        }

        // インスペクタ設定 -----------------------------
        public void OnClickButtonCopy()
        {
        }

        // インスペクタ設定 -----------------------------
        public void OnClickTabFollow()
        {
            SwitchTab(TabType.Follow);
        }

        // インスペクタ設定 -----------------------------
        public void OnClickTabFollower()
        {
            SwitchTab(TabType.Follower);
        }

        /// <summary>
        /// リストアイテム中のボタンを押したときのコールバック
        /// </summary>
        public void OnClickListItem(ulong playerID)
        {
            // The camera is fetched from RootMenu on the first tap only, and it is handed to the
            // WindowManager before any window opens.
            if (this._menuCamera == null)
            {
                this._menuCamera = RootMenu.GetInstance().GetUICamera();
                this._windowManager.SetRootMenuCamera(_menuCamera);
            }
            // Stored so that OnWindowClose can check this player against the follow list.
            this._viewPlayerID = playerID;
            Window window = this._windowManager.ShowWindow((int)WindowType.PlayerInfoConnect);
            WindowPlayerInfoConnect windowPlayerInfoConnect = window.GetComponent<WindowPlayerInfoConnect>();
            windowPlayerInfoConnect.SetParameter(WindowPlayerInfoConnect.Mode.NativeInfo, this._viewPlayerID);
        }


        /// <summary>
        /// 詳細ウィンドウを閉じるときのコールバック
        /// </summary>
        public void OnWindowClose(int returnValue)
        {
            // フォロー一覧再取得が必要かどうか調べる
            bool requestFollowList = false;
            // The window's return code chooses the test. Codes 0 and 2 fetch again when the player
            // is in the current follow list; codes 1, 3 and 4 fetch when the player is not. For
            // example, code 4 for a player missing from the list fetches, and any other code
            // fetches nothing.
            switch (returnValue)
            {
                case 0: // 詳細ボタン 以下の二つのケースは処理は同じ
                case 2: // フォローボタン(追加)
                    requestFollowList = this._followList.IsInList(this._viewPlayerID);
                    break;
                case 1: // 非フォローボタン 以下の三つのケースは処理は同じ
                case 3: // フォローボタン(削除)
                case 4: // 閉じるボタン
                    requestFollowList = !this._followList.IsInList(this._viewPlayerID);
                    break;
            }

            if (requestFollowList)
            {
                // Queues the fetch and switches phase, and Update refreshes once Connect reports
                // the end.
                this._connect.Request(Connect.RequestType.FollowList);
                this._phase = Phase.UpdateFollowConnect;
            }
        }

        void SwitchTab(TabType tabType)
        {
            // Tapping the tab that is already shown does nothing, so repeated taps cause no
            // refresh and no save.
            if (this._viewTabType == tabType)
            {
                return;
            }

            this._viewTabType = tabType;

            // タブの表示状態を更新
            this._followList.SetVisible(this._viewTabType == TabType.Follow);
            this._followerList.SetVisible(this._viewTabType == TabType.Follower);

            switch (this._viewTabType)
            {
                case TabType.Follow :
                    this.RefrehFollowList();
                    // The badge is recounted against the view time that switching to Follower last
                    // saved.
                    this.RefrehFollowerBadge();
                    this.RefrehReaFre();
                    break;
                case TabType.Follower :
                    this.RefrehFollowerList();
                    this.RefrehReaFre();

                    // 閲覧した方をセーブ
                    BackupData.userInfo.SetFollowFollowerListViewTime( _sceneStartTime );
                    // The saved view time is the scene start, not the moment of switching.
                    // Followers who registered after the scene opened still count as new on a
                    // later badge check.
                    BackupData.userInfo.Save();

                    break;
            }
        }

        // フォローリストの表示更新
        void RefrehFollowList()
        {
            // Reads Connect's last follow-list response and is called only after a fetch has
            // finished.
            GameNetworkCommand.ResponseUserFollowList response = this._connect.networkFollowList;

            // フォロー情報を所得しておく
            MenuData.FollowInfo followInfo = MenuData.GetFollowInfo();
            // The follow count kept in MenuData is the number of rows returned.
            followInfo.followNum = response._userDatas.Length;
            MenuData.SetFollowInfo(followInfo);

            this._followList.Setup( response._userDatas );

            // Both tab variants show the same count.
            this._followTabOn.SetNum( response._userDatas.Length );
            this._followTabOff.SetNum( response._userDatas.Length );
        }

        // フォロワーリストの表示更新
        void RefrehFollowerList()
        {
            GameNetworkCommand.ResponseUserFollowerList response = this._connect.networkFollowerList;

            // フォロー情報を所得しておく
            MenuData.FollowInfo followInfo = MenuData.GetFollowInfo();
            // The follower count comes from the separate FollowerNum response, not from the number
            // of follower rows.
            followInfo.followerNum = this._connect.networkFollowerNum._followerNum.value;
            MenuData.SetFollowInfo(followInfo);

            this._followerList.Setup( response._userDatas );

            this._uiLabelFollowerNum1.text = followInfo.followerNum.ToString();
            // Copied from the first label so both labels always match.
            this._uiLabelFollowerNum2.text = this._uiLabelFollowerNum1.text;
        }

        // リアルフレンドボタン表示
        void RefrehReaFre()
        {
            // Real friends are taken from the follow list only, and the same ID list goes to both
            // views.
            GameNetworkCommand.ResponseUserFollowList response = this._connect.networkFollowList;

            List<Evlalin.ValueULong> reaFreIDList = new List<ValueULong>();
            foreach (GameNetworkCommand.ResponseUserFollowListUserData userInfo in response._userDatas)
            {
                if (userInfo._realFriendFlag == true)
                {
                    reaFreIDList.Add( userInfo._playerID );
                }
            }

            // リアルフレンドボタン設定
            this._uiLabelReaFreNum.text = reaFreIDList.Count.ToString();

            // リアルフレンドＩＤ一覧設定
            this._followList.SetReaFrePlayerList( reaFreIDList );
            this._followerList.SetReaFrePlayerList( reaFreIDList );
        }

        // フォロワー一覧バッジ表示
        void RefrehFollowerBadge()
        {
            GameNetworkCommand.ResponseUserFollowerList response = this._connect.networkFollowerList;
            // The last view time saved by SwitchTab when the follower tab was opened.
            System.DateTime userFollowListViewDateTime = BackupData.userInfo.GetFollowFollowerListViewTime();

            int count = 0;
            foreach (GameNetworkCommand.ResponseUserFollowerListUserData userInfo in response._userDatas)
            {
                // 表示されていない人がいたらカウントアップ
                if (userFollowListViewDateTime < userInfo._registDate)
                {
                    // Counts followers whose registDate is strictly after the saved view time.
                    // With view time T and rows registered at T−1h, T and T+1h, the badge shows 1.
                    count++;
                }
            }

            // 更新
            this._badgeFollower.SetNum(count);
        }
    }

}
