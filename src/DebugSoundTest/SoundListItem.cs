/*
 * A selectable row in the sound list that shows a sound entry's label and reports clicks. A static
 * field tracks the selected row across all instances, so a click restores the previous row's
 * colors and highlights this one. It then hands the stored Root.SoundData to the callback given to
 * SetItem.
 */
using UnityEngine;

namespace DebugSoundTest
{
	public class SoundListItem : MonoBehaviour
	{
		// Prefab
		public UILabel _label;
		public UIButton _button;
		/// <summary>
		/// Set only by SetItem; the callback receives this field by reference.
		/// </summary>
		private Root.SoundData _soundData;
		
		private readonly Color selectColor = Color.blue;
		private Color _defaultColor = Color.black;
		private Color _defaultHoverColor = Color.black;
		
		public delegate void SelectCallback( ref Root.SoundData data );
		private SelectCallback _selectCallBack;

		private static SoundListItem _selectItem = null;

		//-------------------------------------------------------
		// Unityイベント
		//-------------------------------------------------------

		protected void Awake()
		{
			_defaultColor = _label.color;
			_defaultHoverColor = _button.hover;
			// Every row uses the selection color while pressed.
			_button.pressed = selectColor;
		}
		
		// Use this for initialization
		protected void Start()
		{
		}
		
		// Update is called once per frame
		protected void Update()
		{
			
		}

		//-------------------------------------------------------
		// 制御
		//-------------------------------------------------------

		public void SetItem( ref Root.SoundData data, SelectCallback selectCallBack )
		{
			_soundData = data;
			_label.text = data.label;
			_selectCallBack = selectCallBack;
		}

		public void OnClick()
		{
			if( _selectItem != null )
			{
				// Restores the previous row with the clicked row's saved defaults, not the
				// previous row's own.
				_selectItem._label.color = _defaultColor;
				_selectItem._button.defaultColor = _defaultColor;
				_selectItem._button.hover = _defaultHoverColor;
			}

			_selectItem = this;
			_selectItem._label.color = selectColor;
			_selectItem._button.defaultColor = selectColor;
			_selectItem._button.hover = selectColor;

			if( _selectCallBack != null )
			{
				// Because the field is passed by ref, a callback that assigns to the parameter
				// replaces what this row holds for later clicks.
				_selectCallBack( ref _soundData );
			}
		}
	}
}
