/*
 * Keeps one loading/connecting overlay alive across scene loads and drives it through an Idol →
 * Open → Wait → Close state machine, with WindowManager creating and destroying the actual window.
 * Callers use ShowLoading/ShowConnecting and CloseLoading/CloseConnecting, and _isShowings records
 * which text types are still requested. The window only closes once neither type is requested.
 * Update advances the state by polling the manager, applies a pending text switch once it has
 * waited longer than 80 ms, and replays a show request that arrived while a close was in progress.
 * In Mask windows, banner IDs filtered by UpdateBannerList rotate on each open, using atlases
 * cached through SetBannerAtlas.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Evlalin;
using Game;
using Game.Prefab;
using PlayData;

namespace LoadingAdditiveScene
{
    public class Root : MonoBehaviour
    {
        /// <summary>
        /// Minimum delay before a reserved Connecting/Loading text switch is applied in Update;
        /// checked with a strict greater-than, so exactly 80 ms still waits one more frame.
        /// </summary>
        private const int ReserveTextTypeWaitMiliSeconds = 80;

        [SerializeField]
        private GameObject _cameraGameObject;

        [SerializeField]
        private WindowManager _windowManager;

        public enum State : int
        {
            Idol = 0, //!< なんもしていない
            Open = 1, //!< ウインドウ表示開始した
            Wait = 2, //!< ウインドウ表示中
            Close = 3, //!< ウインドウ非表示中
        }

        [SerializeField]
        private GameObject _objTimeInfoLabel;

        [SerializeField]
        private BoxCollider _systemCollider;

        [SerializeField]
        private BoxCollider _localCollider;

        /// <summary>
        /// Idol means no window exists. Open runs from the ShowWindow call until the manager
        /// reports the window open. Wait lasts while it is displayed, and Close until the manager
        /// reports it destroyed.
        /// </summary>
        private State _state;

        /// <summary>
        /// Set by ShowWindow from the Idol state and cleared in Update once the manager reports the
        /// window destroyed; null whenever _state is Idol.
        /// </summary>
        private WindowConnectingBase _window;

        /// <summary>
        /// Filtered banner IDs in rotation order; null means no banner qualifies, and Mask windows
        /// are then given Defines.InvalidID.
        /// </summary>
        private List<uint> _bannerList;
        /// <summary>
        /// Next position in _bannerList. It advances only when SetBanner accepts a banner, and
        /// resets to 0 whenever the list changes.
        /// </summary>
        private int _currentBannerIdx;
        //!< バナーIDに対するアトラスのキャッシュ
        private Dictionary<uint, UIAtlas> _bannerAtlas;

        private WindowConnectingBase.Type _reserveTextType;
        private DateTime _reserveTime;
        /// <summary>
        /// A pending text switch: _reserveFlag marks it, _reserveTextType is the target, and
        /// _reserveTime is when it was requested, taken from GameNetworkManager.GetNowTime.
        /// </summary>
        private bool _reserveFlag;

        //実際に表示しているウインドウ
        private DispType _dispType = DispType.Max;
        private TextType _textType = TextType.Max;

        /// <summary>
        /// Indexed by TextType value; a true entry means that text type has been shown and not yet
        /// closed. While both are true, the window stays up.
        /// </summary>
        private bool[] _isShowings = new bool[3];

        //ウインドウ非表示待ち中に来たコール
        private DispType _appointDispType = DispType.Max;
        private TextType _appointTextType = TextType.Max;

        void Awake()
        {
            if(_objTimeInfoLabel != null )
            {
                _objTimeInfoLabel.SetActive(false);
            }

            _windowManager.Initialize(null);
            _windowManager.SetTreeCameraDepth(15);
            _windowManager.DontDestroyTreeObject();

            if (_systemCollider == null)
            {
                // Fallback lookup by child name when the inspector field is empty; both colliders
                // are required, and the asserts below catch a missing child.
                _systemCollider = gameObject.transform.FindChild("SystemCollider").gameObject.GetComponent<BoxCollider>();
            }
            Evlalin.Debug.Assert(_systemCollider != null);

            if (_localCollider == null)
            {
                _localCollider = gameObject.transform.FindChild("LocalCollider").gameObject.GetComponent<BoxCollider>();
            }
            Evlalin.Debug.Assert(_localCollider != null);

            _systemCollider.gameObject.SetActive(false);
            _localCollider.gameObject.SetActive(false);

            // The overlay object survives scene loads, so the state machine and banner cache
            // persist between scenes.
            DontDestroyOnLoad(gameObject);

            _state = State.Idol;

            _isShowings[(int)TextType.Connecting] = false;
            _isShowings[(int)TextType.Loading] = false;

            _bannerList = null;
            _currentBannerIdx = 0;
            _bannerAtlas = new Dictionary<uint, UIAtlas>();

            _reserveTextType = WindowConnectingBase.Type.Connecting;
            _reserveTime = new DateTime(0);
            _reserveFlag = false;

            // ※Unity5.5にして不具合が出るようになったので再修正
            // なぜか起動直後にカメラが向こう側(2DPlane)を映してることがあるので弾く
            // この時に2DPlaneの見た目が起動画面(起動画面のままUpdateしないため)になると
            // 起動画面が見える事になったり、2DPlaneのサイズが画面に合わなかったりする
            _cameraGameObject.GetComponent<Camera>().enabled = true;
            // The camera stays inactive until SetSystemCollider(true) turns it on together with
            // the system collider.
            _cameraGameObject.SetActive(false);
        }

        void Update()
        {
            switch (_state)
            {
                case State.Open:
                    // The manager's window has finished opening, so the overlay can now take text
                    // switches and close requests as a displayed window.
                    if (_windowManager.IsOpenWindow())
                    {
                        _state = State.Wait;
                    }
                    break;
                case State.Wait:
                    if (_reserveFlag)
                    {
                        // Example: a switch reserved at t applies on the first Update after t+80
                        // ms; a second ReserveTextType before then restarts the timer.
                        TimeSpan timeSpan = GameNetworkManager.GetNowTime() - _reserveTime;

                        if (timeSpan.TotalMilliseconds > ReserveTextTypeWaitMiliSeconds)
                        {
                            _window.SetType(_reserveTextType);

                            ResetReserve();
                        }
                    }
                    break;
                case State.Close:
                    // After destruction every display field returns to its empty value (Max/null),
                    // which lets ShowWindow take the Idol path again for a replayed request.
                    if (_windowManager.IsDestroyWindow())
                    {
                        _state = State.Idol;
                        _dispType = DispType.Max;
                        _textType = TextType.Max;
                        _window = null;

                        //Close()後にきた引数をもとに再表示
                        if (_appointDispType != DispType.Max && _appointTextType != TextType.Max)
                        {
                            ShowWindow(_appointDispType, _appointTextType);
                            _appointDispType = DispType.Max;
                            _appointTextType = TextType.Max;
                        }
                    }
                    break;
            }
        }

        #region 任意で呼び出すインタフェース

        public void SetActive(bool flg)
        {
            this.enabled = flg;
        }

        public bool GetActive()
        {
            return this.enabled;
        }

        private bool ShowWindow(DispType dispType, TextType textType)
        {
            // Anything other than Mask or Tips, and any text type other than Connecting or
            // Loading, is rejected with false and leaves all state unchanged.
            if (dispType != DispType.Mask && dispType != DispType.Tips)
            {
                return false;
            }

            if (textType != TextType.Connecting && textType != TextType.Loading)
            {
                return false;
            }

            //開いているウィンドウがない状態だった場合Openへ
            if (_state == State.Idol)
            {
                _window = (WindowConnectingBase)_windowManager.ShowWindow((int)dispType);
                if (textType == TextType.Connecting)
                {
                    _window.SetType(WindowConnectingBase.Type.Connecting);
                }
                else if (textType == TextType.Loading)
                {
                    _window.SetType(WindowConnectingBase.Type.Loading);
                }

                if (dispType == DispType.Tips)
                {
                    // Tips always maps to WindowConnectingPlane and Mask to
                    // WindowConnectingMask; these casts throw if the manager's windows differ.
                    WindowConnectingPlane window = (WindowConnectingPlane)_window;
                    window.SetupAdditiveInformation(true);
                    window.SetTipsInfo();
                    window.SetDailyLuckyBonus(!window.IsActiveAdditiveInformation());
                }
                else
                {
                    WindowConnectingMask window = (WindowConnectingMask)_window;
                    // Example with three banners: index 2 shows the third banner, then wraps to 0.
                    // A missing atlas makes GetBannerAtlas return null, so the banner may not be
                    // accepted and the index holds.
                    uint bannerID = (_bannerList == null) ? Defines.InvalidID : _bannerList[_currentBannerIdx];
                    // true が返ってきたときだけバナーIDをずらす
                    // （なぜならアトラスの取得待ちでバナーを表示できないことがあるから）
                    if (window.SetBanner(bannerID, GetBannerAtlas(bannerID)))
                    {
                        _currentBannerIdx = (_currentBannerIdx + 1) % _bannerList.Count;
                    }
                    window.SetupAdditiveInformation(false);
                    window.SetDailyLuckyBonus(false);
                }

                // Records the request so CloseWindow can tell when every requested text type has
                // been closed.
                _isShowings[(int)textType] = true;
                _dispType = dispType;
                _textType = textType;
                _state = State.Open;

                return true;
            }
            //ウィンドウ非表示待ちだった場合、ユーザにOpenさせない
            else if (_state == State.Close && !_window.IsDelayWindowClose())
            {
                _appointDispType = dispType;
                _appointTextType = textType;
                return true;
            }

            // Reached for Open and Wait, and for a Close state whose close is still delayed; in
            // each case a window already exists.
            Evlalin.Debug.Assert(_window != null);

            //Open～Act間のウィンドウ非表示命令を、キャンセルする
            if (_window.IsDelayWindowClose())
            {
                _window.CancelDelayWindowClose();

                //事前に積んでいた描画があるという事なので現在の描画命令を優先 かつ ウィンドウ非表示待機を解除
                _appointDispType = DispType.Max;
                _appointTextType = TextType.Max;
                _state = State.Wait;
            }

            //コネクトとローディングが切り替わる場合のみ
            if (_textType != textType)
            {
                // While the window is up, the text is not changed at once: the switch is reserved
                // and Update applies it after the delay. _textType reflects the request
                // immediately.
                if (textType == TextType.Connecting)
                {
                    ReserveTextType(WindowConnectingBase.Type.Connecting);
                }
                else if (textType == TextType.Loading)
                {
                    ReserveTextType(WindowConnectingBase.Type.Loading);
                }
                _textType = textType;
            }
            #region メモ
            //タイプが同じであれば関数先でなにもされない
            #endregion
            _isShowings[(int)textType] = true;

            return true;
        }

        private bool CloseWindow(DispType dispType, TextType textType)
        {
            // The dispType argument is only validated here, never compared with the type actually
            // shown in _dispType.
            if (dispType != DispType.Mask && dispType != DispType.Tips)
            {
                return false;
            }

            if (textType != TextType.Connecting && textType != TextType.Loading)
            {
                return false;
            }

            //開いているウィンドウがない状態
            if (_state == State.Idol)
            {
                return false;
            }
            //ウィンドウ閉じ中の場合、コールを待機する
            else if (_state == State.Close)
            {
                //多重CloseWindowで上書きされるなら素直に上書きしておこう（もう不要しねえからよ！）
                if (_appointDispType == dispType && _appointTextType == textType)
                {
                    _appointDispType = DispType.Max;
                    _appointTextType = TextType.Max;
                    return true;
                }
                return false;
            }

            _isShowings[(int)textType] = false;

            if ((!_isShowings[(int)TextType.Loading]) && (!_isShowings[(int)TextType.Connecting]))
            {
                // Closing the last requested type asks the window to close and drops any unapplied
                // text switch, so Update in Close only waits for destruction.
                _window.WindowCloseReserve();

                ResetReserve();

                _state = State.Close;
            }
            else if (_isShowings[(int)TextType.Loading]) //LoadingとConnectingが2つ重なっている場合先に閉じた方がLoadingの場合
            {
                // One type is still requested, so the window stays open and is switched back to
                // that type's text through the reserved-switch path, using the currently shown
                // disp type.
                ShowLoading(_dispType);
            }
            else if (_isShowings[(int)TextType.Connecting])
            {
                ShowConnecting(_dispType);
            }

            return true;
        }

        /// <summary>
        /// The camera and the system collider are always switched together.
        /// </summary>
        public void SetSystemCollider(bool bEnable)
        {
            _systemCollider.gameObject.SetActive(bEnable);
            _cameraGameObject.SetActive(bEnable);
        }

        public bool IsActiveSystemCollider()
        {
            return _systemCollider.gameObject.activeSelf;
        }

        public bool ShowLoading(DispType type)
        {
            return this.ShowWindow(type, TextType.Loading);
        }

        public void CloseLoading(DispType type)
        {
            CloseWindow(type, TextType.Loading);
        }

        public bool ShowConnecting(DispType type)
        {
            return this.ShowWindow(type, TextType.Connecting);
        }

        public void CloseConnecting(DispType type)
        {
            CloseWindow(type, TextType.Connecting);
        }

        public bool IsShowWindow()
        {
            return _state != State.Idol;
        }

        public bool IsOpenWindow()
        {
            return _state == State.Open;
        }

        public bool IsCloseWindow()
        {
            return _state == State.Close;
        }

        public bool IsConnectingWindowActive()
        {
            // Reports the most recently requested text, which can run up to the reserve delay
            // ahead of what the window displays.
            if (_textType == TextType.Connecting)
            {
                return true;
            }

            return false;
        }

        public bool IsLoadingWindowActive()
        {
            if (_textType == TextType.Loading)
            {
                return true;
            }

            return false;
        }

        public DispType GetDispType()
        {
            return _dispType;
        }

        /// <summary>
        /// Returns false while either special banner's event is not open, or when all of its score
        /// rewards are collected; otherwise the banner table's scene-change view flag decides.
        /// </summary>
        private bool IsEnableBanner(uint bannerID)
        {
            if (bannerID == Defines.BannerIDGemRewardVer107)
            {
                if (!Table.EventTable.IsOpenEvent(Defines.EventIDGemRewardVer107, GameNetworkManager.GetNowTime()))
                {
                    // イベント期間側で有効かチェックして
                    return false;
                }

                if (EventData.IsReachScoreRewardAllAcquired(Defines.EventIDGemRewardVer107))
                {
                    // イベント報酬を全て受け取り済みならば疑似抽選の宣伝は必要なし
                    return false;
                }
            }
            else if (bannerID == Defines.EventIDChallengeDungeonReward)
            {
                if (!Table.EventTable.IsOpenEvent(Defines.EventIDChallengeDungeonReward, GameNetworkManager.GetNowTime()))
                {
                    // イベント期間側で有効かチェックして
                    return false;
                }

                if (EventData.IsReachScoreRewardAllAcquired(Defines.EventIDChallengeDungeonReward))
                {
                    // イベント報酬を全て受け取り済みならば宣伝は必要なし
                    return false;
                }
            }

            // ロード画面展開の有無チェック
            return Table.BannerTable.GetSceneChangeViewFlag(bannerID);
        }

        // バナーIDリストのアップデート
        public void UpdateBannerList(List<uint> bannerList)
        {
            // A null input always counts as a change, even when the stored list is already null,
            // so it always clears the atlas cache and resets rotation.
            bool bChanged = false;
            if (bannerList == null)
            {
                bChanged = true;
            }
            else
            {
                List<uint> bannerListTmp = new List<uint>();

                foreach (var bannerID in bannerList)
                {
                    if (IsEnableBanner(bannerID))
                    {
                        bannerListTmp.Add(bannerID);
                    }
                }

                // After filtering, an empty result is stored as null, so "no banners" has a single
                // representation that ShowWindow checks.
                if (bannerListTmp.Count == 0)
                {
                    bannerList = null;
                }
                else
                {
                    bannerList = bannerListTmp;
                }

                if (bannerList == null)
                {
                    bChanged = true;
                }
                else
                {
                    if (_bannerList == null)
                    {
                        bChanged = true;
                    }
                    else
                    {
                        if (_bannerList.Count != bannerList.Count)
                        {
                            bChanged = true;
                        }
                        else
                        {
                            // The comparison is by order: [5,7] against [5,7] keeps the current
                            // rotation index and cached atlases, while [7,5] counts as a change
                            // and resets both.
                            for (int i = 0; i < _bannerList.Count; i++)
                            {
                                if (_bannerList[i] != bannerList[i])
                                {
                                    bChanged = true;
                                }
                            }
                        }
                    }
                }
            }

            if (bChanged)
            {
                _bannerList = bannerList;
                _currentBannerIdx = 0;
                ClearBannerAtlas();
            }
        }
        #endregion

        // 追加情報枠を表示する（バナーの入場演出付き）
        public void AdditiveInformationIn(bool bUseGemReward)
        {
            // All three guards return silently: nothing is shown, no window exists, or the window
            // is a Tips plane rather than a Mask, for which the cast below would fail.
            if(!IsShowWindow())
            {
                return;
            }

            if(_window == null)
            {
                return;
            }

            if(_dispType != DispType.Mask)
            {
                return;
            }

            WindowConnectingMask window = (WindowConnectingMask)_window;
            window.BannerIn();
            window.SetupAdditiveInformation(bUseGemReward);
            // The daily lucky bonus is shown only when bUseGemReward is true and the additive
            // information area did not become active.
            window.SetDailyLuckyBonus(!window.IsActiveAdditiveInformation() ? bUseGemReward : false);
        }

        // 追加情報枠を非表示にする（バナーの退場演出付き）
        public void AdditiveInformationOut()
        {
            if(!IsShowWindow())
            {
                return;
            }

            if(_window == null)
            {
                return;
            }

            if(_dispType != DispType.Mask)
            {
                return;
            }

            WindowConnectingMask window = (WindowConnectingMask)_window;
            // Unlike AdditiveInformationIn, the bonus is always hidden here, whatever the previous
            // setting was.
            window.BannerOut();
            window.SetupAdditiveInformation(false);
            window.SetDailyLuckyBonus(false);
        }

        public void ResetInfoText()
        {
        }

        public void AddInfoText(string text)
        {
        }

        // バナーID情報をリセットする
        public void ClearBannerAtlas()
        {
            // Called when the banner list changes, so atlases for dropped banners are not kept; a
            // later SetBannerAtlas repopulates the cache.
            if (_bannerAtlas != null)
            {
                _bannerAtlas.Clear();
            }
        }

        // バナーアトラスをセット
        public void SetBannerAtlas(uint bannerID, UIAtlas atlas)
        {
            if(_bannerAtlas == null)
            {
                return;
            }

            if(bannerID == Defines.InvalidID)
            {
                return;
            }

            // A repeated call for the same banner replaces the cached atlas instead of throwing on
            // a duplicate key.
            if(_bannerAtlas.ContainsKey(bannerID))
            {
                _bannerAtlas[bannerID] = atlas;
            }
            else
            {
                _bannerAtlas.Add(bannerID, atlas);
            }
        }

        // バナーアトラスを取得する
        private UIAtlas GetBannerAtlas(uint bannerID)
        {
            // Returns null for the invalid ID or an uncached banner. ShowWindow passes that null
            // straight to SetBanner, and SetBanner's return value decides whether rotation
            // advances.
            if(_bannerAtlas == null)
            {
                return null;
            }

            if(bannerID == Defines.InvalidID)
            {
                return null;
            }

            if(!_bannerAtlas.ContainsKey(bannerID))
            {
                return null;
            }

            return _bannerAtlas[bannerID];
        }

        private void ReserveTextType(WindowConnectingBase.Type type)
        {
            // Any earlier pending switch is overwritten, and only the latest target is applied.
            _reserveFlag = true;
            _reserveTextType = type;
            _reserveTime = GameNetworkManager.GetNowTime();
        }

        private void ResetReserve()
        {
            // DateTime(0) together with a cleared flag marks "nothing pending"; Update reads the
            // time only while the flag is set.
            _reserveTime = new DateTime(0);
            _reserveFlag = false;
        }
    }
}
