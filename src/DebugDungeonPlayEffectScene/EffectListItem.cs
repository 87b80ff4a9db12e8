/*
 * A selectable row in the effect list that shows a name and forwards clicks. A static field tracks
 * the selected row across all instances, so clicking one row recolors the previously selected row
 * back to defaults. It then highlights itself and passes its effect name to the callback set by
 * SetItem.
 */
using UnityEngine;

namespace DebugDungeonPlayEffectScene
{
	public class EffectListItem : MonoBehaviour
	{
		// Prefab
		public UILabel _label;
		public UIButton _button;
		private string _effectName = string.Empty;
		private readonly Color selectColor = Color.blue;
		/// <summary>
		/// Captured in Awake from the label and button, so the prefab's colors become the restore
		/// colors.
		/// </summary>
		private Color _defaultColor = Color.black;
		private Color _defaultHoverColor = Color.black;
		private SelectCallback _selectCallBack;
		
		public delegate void SelectCallback( string effectName );

		private static EffectListItem _selectItem = null;

		//-------------------------------------------------------
		// Unityイベント
		//-------------------------------------------------------

		protected void Awake()
		{
			_defaultColor = _label.color;
			_defaultHoverColor = _button.hover;
			// Pressed color is set to the selection color for every row, not only the selected
			// one.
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

		public void SetItem( string effectName, SelectCallback selectCallBack )
		{
			_effectName = effectName;
			_selectCallBack = selectCallBack;
			_label.text = _effectName;
		}

		public void OnClick()
		{
			if( _selectItem != null )
			{
				// The previous row is restored using this row's own saved defaults rather than the
				// previous row's.
				_selectItem._label.color = _defaultColor;
				_selectItem._button.defaultColor = _defaultColor;
				_selectItem._button.hover = _defaultHoverColor;
			}
			
			_selectItem = this;
			_selectItem._label.color = selectColor;
			_selectItem._button.defaultColor = selectColor;
			_selectItem._button.hover = selectColor;
			
			// Rows clicked before SetItem still highlight but notify no one.
			if( _selectCallBack != null )
			{
				_selectCallBack( _effectName );
			}
		}
	}
}
