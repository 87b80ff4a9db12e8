/*
 * Per-slot view for the cookware picker. It toggles the selected highlight, the grey
 * non-selectable overlay, the count badge and the recipe-type sprite. It reads the table ID and
 * New flag from the attached icon's parameters, and rewrites the New flag there and in the
 * cookware backup.
 */
using UnityEngine;

namespace Game.Prefab {
	public class WindowRestaurantCookingWareSelectIcon : MonoBehaviour {

		[HideInInspector]
		public IconCookingWare	_icon;
		[HideInInspector]
		public Evlalin.ReleaseButton	_releaseButton;

		[SerializeField]
		private UISprite	_spriteRecipeType;
		[SerializeField]
		private GameObject	_goSelect;
		[SerializeField]
		private GameObject	_goNotSelect;
		[SerializeField]
		private GameObject	_goNumberBase;
		[SerializeField]
		private UILabel		_labelNumber;

		public void SetSelect( bool bSelect ) {
			_goSelect.SetActive( bSelect );
		}
		public void SetNonSelect( bool bNonSelect ) {
			_goNotSelect.SetActive( bNonSelect );
		}
		public bool GetNonSelect() {
			// The overlay's active state doubles as the non-select flag, so it returns whatever
			// SetNonSelect last wrote.
			return _goNotSelect.activeSelf;
		}
		public void SetNumber( int number ) {
			// A count of zero hides the badge, and the label keeps its old text.
			bool		isActive = (number != 0 );
			_goNumberBase.SetActive(isActive);
			if( isActive ) {
				_labelNumber.text	= number.ToString();
			}
		}
		public void SetRecipeType( string spriteName ) {
			// An empty name hides the sprite.
			bool	isActive	= (spriteName.Length > 0);
			_spriteRecipeType.gameObject.SetActive(isActive);
			_spriteRecipeType.spriteName	= spriteName;
		}

		/// <summary>newマーク記録設定</summary>
		public void SetNewMark( bool bNew ) {
			// オプションからnewマークの設定を変更
			IconBase.Parameter		param		= _icon.GetParameter();
			uint					tableID		= param._tableID;
			// The empty icon has no cookware, so neither the icon nor the backup is touched.
			if( tableID == Defines.InvalidID ) {
				return;
			}
			// User option 0, the list index, is carried over so that balloon lookups keep working
			// after the options are regenerated.
			int						mySlot		= IconCookingWare.Options.GetUserOption(param._options, 0);
			int[]					user		= {mySlot};
			int[]					options		= IconCookingWare.Options.GenerateNormal(bNew, user);
			_icon.SetParamater( tableID, options );
			Backup.BackupData.myCookwareInfo.SetMyCookwareNewMark(tableID,bNew);
		}
		/// <summary>newマーク取得</summary>
		public bool IsNewMark() {
			IconBase.Parameter		param	= _icon.GetParameter();
			return IconCookingWare.Options.IsNew(param._options);
		}
		/// <summary>クッキングウェアID取得</summary>
		public uint GetCookingWareID() {
			IconBase.Parameter	param	= _icon.GetParameter();
			return	param._tableID;
		}
	}
}
