/*
 * Keeps the data for one row of the notice list and binds it to a pooled GameObject only while the
 * row is allocated. SetParameter decides whether the row is new, picks one of four layouts from
 * the title's line count and whether a banner exists, and starts loading the banner texture.
 * AllocateObject borrows an object of that layout from the pool, finds its child widgets by name
 * and fills them. ReleaseObject hands the object back and drops the widget references. Position,
 * new flag and banner atlas live on the item itself, so they are reapplied whenever an object is
 * allocated again.
 */
using UnityEngine;
using System;
using Evlalin;

namespace Game
{
    namespace Prefab
    {
        public class WindowNoticeListItem
        {
            public enum CategoryPlateType
            {
                Operation,

                Event,

                Campaign,

                Max
            }

            /// <summary>
            /// The pool hands out objects by this type, so every type used must have been
            /// registered in the pool.
            /// </summary>
            public enum ListItemType
            {
                Text1Only,
                Text2Only,
                Text1AndBanner,
                Text2AndBanner,

                Max
            }

            //----------------------------------------------
            // var:
            //----------------------------------------------
            public UISprite _spriteCategory;
            public UISprite _spriteBanner;
            public UISprite _spriteNew;
            public UILabel _labelTitle;
            public UILabel _labelDate;

            //----------------------------------------------
            // private var:
            //----------------------------------------------
            private WindowNoticeListItemObjectPool _listItemObjectPool;
            private GameNetworkCommand.ResponseInfoListEntry _networkResponse;
            private GameObject _gameObject;
            private ListItemType _listItemType;
            private int _sortIndex;
            private Vector3 _pos;
            private bool _isNew;

            private UIAtlas _atlasBanner;
            private string _spriteNameBanner;

            private ProgramText _programTextDateDisplay;


            //----------------------------------------------
            // functions
            //----------------------------------------------
            public WindowNoticeListItem(WindowNoticeListItemObjectPool listItemObjectPool)
            {
                _listItemObjectPool = listItemObjectPool;
            }

            public GameObject gameObject { get { return _gameObject; } }

            public int sortIndex { get { return _sortIndex; } set { _sortIndex = value; } }

            public ListItemType listItemType { get { return _listItemType; } }

            /// <summary>
            /// The copy shares the pool, response, new flag and date text, but not its position,
            /// sort index or object. Its SetParameter call measures the title and requests the
            /// banner texture again.
            /// </summary>
            public WindowNoticeListItem Clone()
            {
                WindowNoticeListItem item = new WindowNoticeListItem(_listItemObjectPool);
                item.SetParameter(_networkResponse, _isNew);
                item.SetProgramText(_programTextDateDisplay);
                return item;
            }

            public void SetListItemObjectPool(WindowNoticeListItemObjectPool listItemObjectPool)
            {
                _listItemObjectPool = listItemObjectPool;
            }

            public void SetProgramText(ProgramText dataDisplay)
            {
                _programTextDateDisplay = dataDisplay;
            }

            public void SetParameter(GameNetworkCommand.ResponseInfoListEntry networkResponse, System.DateTime lastView)
            {
                var startAt = DateTime.Parse(networkResponse._startAt);

                // The row is new only when the start time is strictly later than the last view
                // time; an equal time is not new.
                if (startAt > lastView)
                {
                    _isNew = true;
                }
                else
                {
                    _isNew = false;
                }

                SetParameterCore(networkResponse);
            }

            public void SetParameter(GameNetworkCommand.ResponseInfoListEntry networkResponse, bool isNew)
            {
                _isNew = isNew;
                SetParameterCore(networkResponse);
            }

            /// <summary>
            /// One line with a banner gives Text1AndBanner and one line without gives Text1Only.
            /// Any other line count gives the matching two-line type.
            /// </summary>
            private void SetParameterCore(GameNetworkCommand.ResponseInfoListEntry networkResponse)
            {
                _networkResponse = networkResponse;

                uint tableID;
                bool in_banner = Table.BannerTable.GetIDByNoticeID(networkResponse._infoId.value, out tableID);

                // Measuring borrows a free Text1Only object from the pool. If none is free, the
                // count is 0 and a two-line type is chosen.
                int lineNum = GetTextLineNum(_networkResponse._infoTitle);

                if (lineNum == 1)
                {
                    if (in_banner)
                    {
                        _listItemType = ListItemType.Text1AndBanner;
                    }
                    else
                    {
                        _listItemType = ListItemType.Text1Only;
                    }
                }
                else
                {
                    if (in_banner)
                    {
                        _listItemType = ListItemType.Text2AndBanner;
                    }
                    else
                    {
                        _listItemType = ListItemType.Text2Only;
                    }
                }

                if (in_banner)
                {
                    _spriteNameBanner = BannerBasicTextureLoader.GetSpriteNameCommon(tableID);
                    var atlas = TextureLoader<BannerBasicTextureLoader>.GetTexture(tableID, LoadTextureEndCallback);
                    // When GetTexture already returns an atlas, it is applied straight away
                    // through the same callback that a later load would use.
                    if (atlas)
                    {
                        LoadTextureEndCallback(atlas, tableID);
                    }
                }
            }

            //テクスチャ読み込み終了時のコールバック
            public void LoadTextureEndCallback(UIAtlas atlas, uint tableID)
            {
                _atlasBanner = atlas;
                if (_spriteBanner != null)
                {
                    _spriteBanner.atlas = _atlasBanner;
                    _spriteBanner.spriteName = _spriteNameBanner;
                }
            }

            /// <summary>
            /// The position is always stored and is pushed to the object only while one is held.
            /// AllocateObject reapplies it.
            /// </summary>
            public void SetPotision(Vector3 pos)
            {
                _pos = pos;

                if (IsHaveObject())
                {
                    _gameObject.transform.localPosition = _pos;
                }
            }

            public Vector3 GetPotision()
            {
                return _pos;
            }

            public bool IsEvent()
            {
                if (_networkResponse == null)
                {
                    return false;
                }

                // Categories 6 and 8, the ones that get the campaign and event plates, count as
                // events.
                if (_networkResponse._infoCategoryId.value == 6 || _networkResponse._infoCategoryId.value == 8)
                {
                    return true;
                }

                return false;
            }

            public bool IsOperation()
            {
                if (_networkResponse == null)
                {
                    return false;
                }
                // Both IsEvent and IsOperation return false when no response has been set.
                return !IsEvent();
            }


            public int GetInfoID()
            {
                if (_networkResponse == null)
                {
                    // Returns 0 when no response has been set.
                    return 0;
                }

                return _networkResponse._infoId.value;
            }

            public bool IsNew()
            {
                return _isNew;
            }

            public void EndNew()
            {
                // The flag is cleared even without an object, so a later AllocateObject keeps the
                // new mark hidden.
                _isNew = false;

                if (IsHaveObject())
                {
                    _spriteNew.gameObject.SetActive(false);
                }
            }

            //実オブジェクト関連
            public void AllocateObject()
            {
                DateTime startAt;
                // A start time that fails to parse leaves the row without an object and inactive.
                bool ret = DateTime.TryParse(_networkResponse._startAt, out startAt);
                if (!ret)
                {
                    return;
                }

                // An already bound object is not filled again; only its position and active state
                // are reapplied below.
                if (!IsHaveObject())
                {
                    _gameObject = _listItemObjectPool.GetObject(_listItemType);
                    if (_gameObject == null)
                    {
                        return;
                    }

                    // Only the info ID is passed to the reactioner here; its event ID is not set
                    // by this method.
                    _gameObject.GetComponent<WindowNoticeListItemReactioner>().SetInfoID(_networkResponse._infoId.value);

                    {
                        var findObject = _gameObject.transform.Find("Sprite_CategoryPlate");
                        if (findObject != null)
                        {
                            _spriteCategory = findObject.GetComponent<UISprite>();
                        }
                    }

                    {
                        var findObject = _gameObject.transform.Find("Sprite_Banner");
                        if (findObject != null)
                        {
                            _spriteBanner = findObject.GetComponent<UISprite>();
                        }
                    }

                    {
                        var findObject = _gameObject.transform.Find("Sprite_NewMark");
                        if (findObject != null)
                        {
                            _spriteNew = findObject.GetComponent<UISprite>();
                        }
                    }

                    {
                        var findObject = _gameObject.transform.Find("Label_NewsTitle");
                        if (findObject != null)
                        {
                            _labelTitle = findObject.GetComponent<UILabel>();
                        }
                    }

                    {
                        var findObject = _gameObject.transform.Find("Label_Date");
                        if (findObject != null)
                        {
                            _labelDate = findObject.GetComponent<UILabel>();
                        }
                    }

                    if (_networkResponse != null)
                    {
                        if (_spriteCategory != null)
                        {
                            switch (_networkResponse._infoCategoryId.value)
                            {
                                case 6:
                                    {
                                        _spriteCategory.spriteName = "Window_Notice_CategoryPlateCampaign";
                                        break;
                                    }

                                case 8:
                                    {
                                        _spriteCategory.spriteName = "Window_Notice_CategoryPlateEvent";
                                        break;
                                    }

                                default:
                                    {
                                        _spriteCategory.spriteName = "Window_Notice_CategoryPlateOperation";
                                        break;
                                    }
                            }
                        }

                        if (_spriteBanner != null)
                        {
                            _spriteBanner.atlas = _atlasBanner;
                            _spriteBanner.spriteName = _spriteNameBanner;
                        }

                        if (_spriteNew != null)
                        {
                            _spriteNew.gameObject.SetActive(_isNew);
                        }

                        if (_labelTitle != null)
                        {
                            _labelTitle.text = Evlalin.Utility.ActivateLineCode(_networkResponse._infoTitle);
                        }

                        if (_labelDate != null)
                        {
                            // The date is shown relative to the server's current time, using the
                            // date display texts.
                            _labelDate.text = Game.Utility.DateTimeToString.GetPastRelativeString(GameNetworkManager.GetNowTime(), startAt, _programTextDateDisplay);
                        }
                    }
                }

                SetPotision(_pos);
                SetActive(true);
            }

            public void ReleaseObject(bool dective = true)
            {
                if (!IsHaveObject())
                {
                    return;
                }

                // Passing false returns the object to the pool without deactivating it.
                if (dective)
                {
                    SetActive(false);
                }

                _listItemObjectPool.ReturnObject(_gameObject);
                _gameObject = null;

                // Widget references are dropped so this item does not touch an object the pool may
                // give to another row.
                _spriteCategory = null;
                _spriteBanner = null;
                _spriteNew = null;
                _labelTitle = null;
                _labelDate = null;
            }

            public void SetActive(bool active)
            {
                if (!IsHaveObject())
                {
                    return;
                }

                _gameObject.SetActive(active);
            }

            public bool IsHaveObject()
            {
                return _gameObject != null;
            }

            //行数取得
            private int GetTextLineNum(string text)
            {
                int lineNum = 0;

                GameObject newsObject = _listItemObjectPool.GetObject(ListItemType.Text1Only);
                if (newsObject != null)
                {
                    GameObject labelObject = newsObject.transform.Find("Label_NewsTitle").gameObject;
                    if (labelObject != null)
                    {
                        lineNum = Evlalin.Utility.GetLabelLineNum(labelObject.GetComponent<UILabel>(), text);
                    }

                    // The borrowed object is returned at once, so measuring leaves the pool's free
                    // list as it was.
                    _listItemObjectPool.ReturnObject(newsObject);
                }

                return lineNum;
            }
        }
    }
}
