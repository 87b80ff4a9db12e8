/*
 * Base behaviour for one recyclable palette cell, which remembers its page and slot, holds the
 * item it shows, and toggles a status badge and its drag handles from that item. Awake caches the
 * PartyFormPaletteDragItem components under the cell, and Initialize sets the position and clears
 * the item. Set must run with an item before Reset or IsEnabledDragDrop, because both read it.
 * Subclasses extend Set to fill in their own visuals after calling the base.
 */
using UnityEngine;
using Game.Utility;

namespace Game.Prefab
{
public class PartyFormPaletteItemBase : MonoBehaviour
{
    [SerializeField]
        protected UISprite _nowSetting;
    [SerializeField]
        protected UISprite _setParty;
    [SerializeField]
        protected UISprite _setProfile;

    protected bool _bNowSetting = false;       ///< すでに設定されているか

    protected DropdownListSort.ItemData _data;
    protected PartyFormPaletteDragItem[] _dragItems;

    protected int _idxInPage  = -1;            ///< ページ内のインデックス
    protected int _idxPage    = -1;            ///< ページのインデックス

    protected virtual void Awake()
    {
        // Children that are inactive at Awake are not collected, because this overload skips
        // inactive objects.
        _dragItems = GetComponentsInChildren<PartyFormPaletteDragItem>();
    }

    protected virtual void Start()
    {
        //do nothing
    }

    //--------------------------------------------------------

    /**
     *  ページインデックス　取得
     */
    public int idxPage
    {
        get{ return _idxPage;}
    }

    /**
     *  ページ内の位置　取得
     */
    public int idxInPage
    {
        get{ return _idxInPage;}
    }

    /**
     *  設定されているか
     */
    public bool bNowSetting
    {
        get { return _bNowSetting;}
    }

    /**
     *  Data取得
     */
    public DropdownListSort.ItemData data
    {
        get{ return _data;}
    }

    //--------------------------------------------------------

    /**
     *  初期化
     */
    public virtual void Initialize(int idxPage, int idxInPage)
    {
        _idxPage  = idxPage;
        _idxInPage = idxInPage;
        _data = null;
    }


    //--------------------------------------------------------

    /**
     *  DragDropするか
     */
    public virtual bool IsEnabledDragDrop()
    {
        // An item already in the current setting cannot be dragged again.
        return ! _data.bNowSetting;
    }

    /**
     *  設定処理
     *  アイテムをリサイクルするときの処理用
     */
    public virtual void Set(DropdownListSort.ItemData data)
    {
        _data  = data;

        // All badges are hidden first, so a reused cell does not keep the previous item's badge.
        if( _nowSetting  != null) _nowSetting.gameObject.SetActive( false);
        if( _setParty    != null) _setParty.gameObject.SetActive( false);
        if( _setProfile  != null) _setProfile.gameObject.SetActive( false);

        // At most one badge shows, by priority: current setting, then profile, then party. An item
        // in both profile and party shows only the profile badge.
        if( _nowSetting != null && _data.bNowSetting)
        {
            _nowSetting.gameObject.SetActive(true);
        }
        else if( _setProfile != null && _data.bInProfile)
        {
            _setProfile.gameObject.SetActive(true);
        }
        else if( _setParty != null && _data.bInParty)
        {
            _setParty.gameObject.SetActive(true);
        }

        bool bEnabled = IsEnabledDragDrop();
        for( int index=0; index<_dragItems.Length; index++)
        {
            _dragItems[index].enabled = bEnabled;
        }
    }

    /**
     *  リセット
     */
    public void Reset()
    {
        // Re-applies the last item to refresh the badges and drag state, so it needs a prior Set.
        Set(_data);
    }
}
}
