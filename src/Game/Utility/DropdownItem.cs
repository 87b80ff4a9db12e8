/*
 * One selectable entry of a dropdown list: it carries a serialized int value and a label, and on a
 * button click hands itself to whatever select callback its owner attached.
 */
using UnityEngine;
using Evlalin;

namespace Game.Utility
{
public class DropdownItem : MonoBehaviour 
{
	public delegate void SelectCallback( DropdownItem item );


	[SerializeField] int	_value;
	[SerializeField] UILabel	_label;

	private	SelectCallback _selectCallback;	


	public int value{ get { return _value; } }
	public string text{ get { return _label.text; } }
	public SelectCallback selectCallback{ get{ return _selectCallback; } set{ _selectCallback = value; } }


	void Awake()
	{		
		Evlalin.Debug.Assert( _label != null );
	}

	public void OnClickItemButton()
	{
		if( _selectCallback != null )
			_selectCallback( this );
	}
}

}
