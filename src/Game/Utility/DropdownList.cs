/*
 * Drives a popup list of DropdownItem children: Awake collects them, routes each item's click to
 * SelectAction and hides the list, and Initialize selects a default entry before sound is switched
 * on, so that first selection is silent. Opening toggles the list with a tween and a popup sound.
 * Choosing an item closes the list and plays the enter sound; only when its value differs from the
 * last one does it fire onSelectItem and show the item's text in the label.
 */
using UnityEngine;
using Evlalin;

namespace Game.Utility
{
public class DropdownList : MonoBehaviour 
{
	public delegate void SelectDropdownItemCallback( DropdownItem item );

	[SerializeField] protected GameObject	_listGameObject;
	[SerializeField] protected UILabel	_label;

	[SerializeField] protected string	_sePopupList	= "SE_UICOMMON_PULLDOWN";
	[SerializeField] protected string	_seDrowdownList	= "SE_UICOMMON_ENTER_01";

	protected	SelectDropdownItemCallback _onSelectItem;

	protected	DropdownItem[]	_items = null;
	protected	DropdownItem _lastItem = null;

	protected	BundleTween		_dropdownTween;

	protected	bool			_enableSound = false;

	public SelectDropdownItemCallback onSelectItem{ get{ return _onSelectItem; } set{ _onSelectItem = value; } }


	protected virtual void Awake()
	{
		Evlalin.Debug.Assert( _listGameObject != null );
		Evlalin.Debug.Assert( _label != null );

		_dropdownTween = new BundleTween( _listGameObject );

		_items = _listGameObject.GetComponentsInChildren<DropdownItem>();
		for( int i = 0; i < _items.Length; ++i )
		{
			DropdownItem item = _items[ i ];
			item.selectCallback += SelectAction;			
		}

		_listGameObject.SetActive( false );
	}

	protected virtual void Start ()
	{		
	}

	public virtual void Initialize( int defaultItemIdx )
	{
		if( _items == null )
			return;

		// defaultItemIdx must be a valid index into _items.
		SelectAction( _items[ defaultItemIdx ] );
		_enableSound = true;
	}


	public void OnClickButtonDropdownList()
	{
		if( _listGameObject.activeSelf )
		{
			OnClickButtonDropdownListAreaOver();
		}
		else
		{
			_listGameObject.SetActive( true );
			_dropdownTween.Play();

			if( _enableSound && 0 < _sePopupList.Length )
				SoundManager.PlaySE( _sePopupList );
		}
	}

	public void OnClickButtonDropdownListAreaOver()
	{
		_listGameObject.SetActive( false );
	}

	public DropdownItem GetLastItem()
	{
		return _lastItem;
	}

	protected void SelectAction( DropdownItem item )
	{		
		OnClickButtonDropdownListAreaOver();

		if( _enableSound && 0 < _seDrowdownList.Length )
			SoundManager.PlaySE( _seDrowdownList );

		// Reselecting the same value only closes the list; no callback runs and the label stays
		// unchanged.
		if( _lastItem != null && _lastItem.value == item.value )
			return;

		// This fires before _lastItem is updated, so GetLastItem inside the callback still returns
		// the previous item.
		if( _onSelectItem != null )
			_onSelectItem( item );

		_lastItem = item;
		_label.text = _lastItem.text;
	}
}

}
