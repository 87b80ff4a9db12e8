/*
 * Builds a cookware picker for the restaurant's selected food. At start it clones one icon
 * template per owned cookware slot, plus a leading empty icon, and shows the food's sprite, name
 * and up to three cook category marks. The icons are filled whenever the dropdown reports a
 * selection. Each icon sends messages to _root naming the balloon open, balloon close and release
 * handlers. Releasing an enabled icon makes it the only selection and writes its ID into
 * _restaurantInfo, which only OK hands back to PlayData. Clearing a New mark sets _bSave, so the
 * cookware backup is saved once when the window closes.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Utility;

namespace Game.Prefab {
	public class WindowRestaurantCookingWareSelect : Evlalin.Window {

		/// <summary>プレハブ</summary>
		[SerializeField]
		private GameObject		_root		= null;
		[SerializeField]
		private GameObject		_prefabIcon	= null;

		/// <summary>アイコン</summary>
		[SerializeField]
		private WindowRestaurantCookingWareSelectIcon	_iconRoot	= null;
		/// <summary>
		/// Index 0 is the empty icon and index i+1 shows _listItemData[i]. The same index is stored
		/// as each icon's release property and as its icon user option 0.
		/// </summary>
		private List<WindowRestaurantCookingWareSelectIcon>	_listIcon	= new List<WindowRestaurantCookingWareSelectIcon>();

		/// <summary>アイコン配置</summary>
		[SerializeField]
		private UIGrid				_grid			= null;
		[SerializeField]
		private UIScrollView		_scrollView		= null;

		/// <summary>
		/// Holds one entry per slot in the cookware backup, filled once in Start.
		/// </summary>
		private List<DropdownListSort.ItemData>	_listItemData	= new List<DropdownListSort.ItemData>();

		[SerializeField]
		private Evlalin.WindowManager	_balloonManager	= null;
		
		[Tooltip("ドロップダウンリスト")]
		[SerializeField]
		private DropdownListCookingWare	_dropdownList	= null;

		[Tooltip("調理対象の料理スプライト")]
		[SerializeField]
		Game.Utility.SpriteFood			_spriteFood		= null;
		[Tooltip("選択中の料理名")]
		[SerializeField]
		private UILabel				_labelFoodName		= null;
		[Tooltip("調理カテゴリースプライト")]
		[SerializeField]
		private UISprite[]			_spriteCategorys	= new UISprite[categoryMax];
		static private int			categoryMax			= 3;
		/// <summary>
		/// Looked up by the CookCategory value cast to int. The empty last entry gives a hidden
		/// recipe-type sprite, since SetRecipeType hides empty names.
		/// </summary>
		static readonly string[]	cookCategorySpriteNameTbl = {
			"Mark_Bake"
		,	"Mark_Simmer"
		,	"Mark_Setout"
		,	"Mark_Fry"
		,	"Mark_Boil"
		,	"Mark_Mix"
			,	""
		};

		/// <summary>
		/// Added to the depth of every widget under the template's New mark.
		/// </summary>
		[Tooltip("NewマークのWidgetに加算する値")]
		public int				_newMarkAddWidget	= 40;

		/// <summary>プレイヤーの情報</summary>
		private PlayData.MenuData.RestaurantInfo	_restaurantInfo;

		/// <summary>
		/// Set only when a New mark is actually cleared. OnClose writes the backup only in that
		/// case.
		/// </summary>
		bool					_bSave				= false;

		// Use this for initialization
		protected override void Start () {
			base.Start();

			_balloonManager.Initialize(null);		// スキルバルーンマネージャー「BalloonManager」を初期化

			_restaurantInfo = PlayData.MenuData.GetRestaurantInfo();

			// アイテム
			GameObject goTmp	= CloneObjectChild(_iconRoot.gameObject, _prefabIcon);
			UIDragScrollView	uiDragSV	= goTmp.AddComponent<UIDragScrollView>();
			uiDragSV.scrollView	= _scrollView;
			_iconRoot._releaseButton	= goTmp.AddComponent<Evlalin.ReleaseButton>();
			_iconRoot._releaseButton._messageSendObject		= _root;
			_iconRoot._releaseButton._methodNameRelease		= "ReleaseIconCookingWare";
			_iconRoot._releaseButton._methodNameClick		= string.Empty;
			goTmp.GetComponent<Evlalin.LongPress>()._releaseButton	= _iconRoot._releaseButton;
			_iconRoot._icon	= goTmp.GetComponent<IconCookingWare>();
			_iconRoot._icon.SetMessageParameter(_root, "OpenBalloonCookingWare", "CloseBalloonCookingWare"); 

			// 新規のNewマークが背面のゲージやカーソルに被さらないよう前面に
			foreach( UIWidget uiWidget in _iconRoot._icon._newMark.GetComponentsInChildren<UIWidget>() ) {
				// This runs on the template before cloning, so each clone gets the raised depth
				// exactly once.
				uiWidget.depth += _newMarkAddWidget;
			}

			// アイテム描画用データ
			_listItemData.Clear();
			Dictionary<Evlalin.ValueUInt,Backup.BackupData.MyCookwareInfo.MyCookware>
							tbl	= Backup.BackupData.myCookwareInfo.slots;
			foreach( KeyValuePair<Evlalin.ValueUInt,Backup.BackupData.MyCookwareInfo.MyCookware> kvp in tbl ) {
				_listItemData.Add(new DropdownListSort.ItemData(kvp.Value));
			}
			// 0には空を入れる為に+1する
			_listIcon.Clear();
			// Example: three owned slots give four icons, the template at index 0 and clones at
			// indices 1 to 3.
			for( int i=0; i<_listItemData.Count+1; i++ ) {
				GameObject	go	= (i == 0) ? _iconRoot.gameObject : CloneObject(_iconRoot.gameObject);
				WindowRestaurantCookingWareSelectIcon	component	= go.GetComponent<WindowRestaurantCookingWareSelectIcon>();
				// Holds the list index, which matches the index that ReleaseIconCookingWare looks
				// up in _listIcon.
				component._releaseButton._sendProperty	= i;
				_listIcon.Add(component);
			}
			// Subscribed before Initialize, so any selection that Initialize raises already
			// reaches the callback.
			_dropdownList.onSelectItem	+= SelectDropdownItemCallback;
			_dropdownList.Initialize(_listItemData);
			// Runs after all clones exist, because each clone starts at the template's position.
			_grid.Reposition();

			uint		foodID	= _restaurantInfo.selectFoodID.value;
			_spriteFood.SetSprite(foodID);
			_labelFoodName.text	= Table.FoodTable.GetName(foodID);
			int	cookCategoryNum	= Table.FoodTable.GetCookCategoryNum(foodID);
			// Example: a food with two cook categories shows marks 0 and 1. Mark 2 stays at Max
			// and is deactivated.
			for( int i=0; i<categoryMax; i++ ) {
				MinoType.CookCategory	cookCategory	= MinoType.CookCategory.Max;
				if( i < cookCategoryNum ) {
					cookCategory	= Table.FoodTable.GetCookCategory(foodID,i);
				}
				_spriteCategorys[i].gameObject.SetActive(cookCategory!=MinoType.CookCategory.Max);
				_spriteCategorys[i].spriteName	= GetCookCategorySpriteName(cookCategory);
			}
		}
	
		// Update is called once per frame
		protected override void Update () {
			base.Update();
		}

		#region 開閉コールバック
		protected override void OnOpen() {
		}
		protected override void OnClose() {
			if( _bSave ) {
				Backup.BackupData.myCookwareInfo.Save();
			}
		}
		#endregion

		// ボタンボタンが押された
		public void OnClickButton(string buttonName) {
			// An unrecognised button name leaves result at -1, and the window still closes.
			int	result	= -1;
			switch( buttonName ) {
			case "Btn_OK":
				// Only OK passes _restaurantInfo to SetRestaurantInfo.
				PlayData.MenuData.SetRestaurantInfo(_restaurantInfo);
				result	= (int)ButtonKind.OK;
				break;
			case "Sprite_Btn_Back":
				result	= (int)ButtonKind.Close;
				break;
			}
			_manager.CloseWindow(result);
		}
		protected override void OnAndroidBackKey() {
			OnClickButton("Sprite_Btn_Back");
		}

		/// <summary>
		/// 複製して配置する
		/// </summary>
		private GameObject CloneObject( GameObject go ) {
			// The clone becomes a sibling of the source with the same local position and scale.
			// The grid lays it out later.
			GameObject	c	= (GameObject)Object.Instantiate(go);
			c.transform.parent		= go.transform.parent;
			c.transform.localPosition	= go.transform.localPosition;
			c.transform.localScale		= go.transform.localScale;
			return c;
		}
		private GameObject CloneObjectChild( GameObject parent, GameObject go ) {
			// The clone is parented under parent and all its children take parent's layer, so it
			// renders with that parent.
			GameObject	c	= (GameObject)Object.Instantiate(go);
			c.transform.parent		= parent.transform;
			c.transform.localPosition	= go.transform.localPosition;
			c.transform.localScale		= go.transform.localScale;
			Evlalin.Utility.SetLayerChildrenAll( c, parent.layer );
			return c;
		}

		private string GetCookCategorySpriteName( MinoType.CookCategory category ) {
			return cookCategorySpriteNameTbl[(int)category];
		}

		/// <summary>
		/// True when category is any of the food's cook categories. Drives the grey-out in the icon
		/// refresh.
		/// </summary>
		private bool IsSelectCategory( uint foodID, MinoType.CookCategory category ) {
			int		cookCategoryNum = Table.FoodTable.GetCookCategoryNum( foodID );
			for( int i=0; i<cookCategoryNum; i++ ) {
				MinoType.CookCategory	tmp		= Table.FoodTable.GetCookCategory( foodID, i );
				if( tmp == category ) {
					return true;
				}
			}
			return false;
		}

		enum BalloonType {
			CookingWare,
			Max
		}

		private void OpenBalloonCookingWare( IconBase.ParameterForBalloon param ) {
			// Icons whose table ID is InvalidID open no balloon.
			if( Defines.InvalidID == param._tableID ) {
				return;
			}
			// User option 0 holds the list index written in SelectDropdownItemCallback. For
			// example, the icon at _listIcon[2] was generated with options {2}.
			int		index	= IconCookingWare.Options.GetUserOption(param._options, 0);
			if( _listIcon[index].IsNewMark() ) {
				_bSave	= true;
			}
			_listIcon[index].SetNewMark(false);
			Evlalin.Debug.Log("Open");
			Evlalin.Window				window = _balloonManager.ShowWindow((int)BalloonType.CookingWare);
			BalloonCookingware	balloon= window.GetComponent<BalloonCookingware>();
			balloon.SetPosition(param._worldPosX, param._worldPosY);
			balloon.SetParameter(param._tableID);
		}
		private void CloseBalloonCookingWare() {
			if( _balloonManager.GetWindowType() == -1 ) {
				return;
			}
			Evlalin.Debug.Log("Close");
			_balloonManager.CloseWindow((int)BalloonType.CookingWare);
		}
		private void ReleaseIconCookingWare( int index ) {
			Evlalin.Debug.Log("Release="+index);
			// Greyed icons, whose category doesn't match the food, ignore releases entirely.
			if( _listIcon[index].GetNonSelect() ) {
				return;
			}
			Evlalin.SoundManager.PlaySE( "SE_UICOMMON_SELECT_01" );
			if( _listIcon[index].IsNewMark() ) {
				_bSave	= true;
			}
			_listIcon[index].SetNewMark(false);
			// Exactly one icon ends up highlighted.
			for( int i=0; i<_listIcon.Count; i++ ) {
				_listIcon[i].SetSelect(i == index);
			}

			_restaurantInfo.selectCookingWareID.value		= _listIcon[index].GetCookingWareID();
		}

		public void SelectDropdownItemCallback( DropdownItem item ) {
			// Every icon is rebuilt from _listItemData and the stored selection, whichever item
			// was chosen.
			uint	selectID	= _restaurantInfo.selectCookingWareID.value;

			// リストの更新
			for( int i=0; i<_listIcon.Count; i++ ) {
				uint	tableID;
				// The empty icon compares as InvalidID, so it is highlighted when no cookware is
				// selected.
				if( i == 0 ) {
					tableID	= Defines.InvalidID;
					_listIcon[i]._icon.SetEmptyForCookingWare();
					_listIcon[i].SetNonSelect(false);
					_listIcon[i].SetNumber(0);
					_listIcon[i].SetRecipeType(GetCookCategorySpriteName(MinoType.CookCategory.Max));
				}
				else {
					tableID	= _listItemData[i-1].tableID;

					bool	bNew			= Backup.BackupData.myCookwareInfo.GetMyCookwareNewMark(tableID);
					// The list index goes into user option 0, which the balloon handler and
					// SetNewMark read back.
					int[]	cookOption		= {i};
					int[]	iconOption		= IconCookingWare.Options.GenerateNormal(bNew,cookOption);
					_listIcon[i]._icon.SetParamater( tableID, iconOption );

					// 食材のカテゴリに合ってないものはグレー表示
					MinoType.CookCategory	category	= Table.CookwareTable.GetCookwareCategory(tableID);
					// An icon is greyed when its cookware category is not one of the selected
					// food's cook categories.
					_listIcon[i].SetNonSelect(!IsSelectCategory(_restaurantInfo.selectFoodID.value,category));
					_listIcon[i].SetNumber(Backup.BackupData.myCookwareInfo.GetMyCookwareNum(tableID));
					_listIcon[i].SetRecipeType(GetCookCategorySpriteName(category));
				}

				_listIcon[i].SetSelect(selectID == tableID);

				_listIcon[i]._icon.SetLongPressTime( 0.25f );	// 長押し
			}

			Evlalin.Debug.Log("Renewal");
		}

		#region Enum
		/// <summary>
		/// ボタンの種類
		/// </summary>
		public enum ButtonKind {
			OK,				// 選択
			Close,
			Max
		}
		#endregion
	}
}
