/*
 * Adds sorting to the dropdown. The nested ItemData class flattens a character, equipment or
 * cookware record into comparable stats, and the static Compare methods order those items by one
 * stat each. _sortTypeList keeps sort type values with the most recently chosen first; picking a
 * dropdown entry moves its value to the front and calls the subclass's Sort. Subclasses supply the
 * default sort type and may supply saved SortInfo entries, which InitializeSortList restores and
 * UpdateBackupSortInfo writes back. Initialize must run after Awake, since it reads the items and
 * the list that Awake creates.
 */
using UnityEngine;
using System.Collections.Generic;
using Evlalin;
using Backup;
using MinoType;
using Table;

namespace Game.Utility
{
public abstract class DropdownListSort : DropdownList
{
	/// <summary>
	/// Holds one sortable entry. Which fields are filled depends on the Initialize overload used;
	/// fields an overload does not set keep their previous values, which after construction are 0,
	/// InvalidID, or -1 for priority and the two equipment categories.
	/// </summary>
	public class ItemData
	{
		/// <summary>
		/// Marks an item with no priority; every Initialize overload resets priority to it.
		/// </summary>
		public const int InvalidPriority = -1;

		bool _bNowSetting;
		bool _bInParty;
		bool _bInProfile;
		bool _bNew;
		bool _bLock;
		bool _bSelected;
		bool _bVisibled;
		bool _bLimitBroke;

		Character _chara;
		Backup.BackupData.MyCharaInfo.MyChara.CookingArtsInfo _cookingArtsInfo = new Backup.BackupData.MyCharaInfo.MyChara.CookingArtsInfo();

		ValueUInt _tableID	= new ValueUInt( Defines.InvalidID );
		ValueUInt _managementID	= new ValueUInt( Defines.InvalidID );
		ValueInt _rarity	= new ValueInt( 0 );
		ValueInt _category	= new ValueInt( 0 );
		ValueInt _level		= new ValueInt( 0 );
		ValueInt _hp		= new ValueInt( 0 );
		ValueInt _attack	= new ValueInt( 0 );
		ValueInt _defence	= new ValueInt( 0 );
		ValueInt _technique	= new ValueInt( 0 );
		ValueInt _nutrient	= new ValueInt( 0 );
		ValueInt _average	= new ValueInt( 0 );
		ValueInt _premiumPoint	= new ValueInt( 0 );
		ValueInt _optionType	= new ValueInt( 0 );
		ValueInt _optionValue	= new ValueInt( 0 );
		ValueInt _priority	= new ValueInt( -1 );

		ValueInt _weaponCategory = new ValueInt( -1 );
		ValueInt _armorCategory  = new ValueInt( -1 );

		bool	_bSelectable = true;

		public ItemData( BackupData.MyCharaInfo.MyChara myChara )
		{
			Initialize( myChara );
		}


		public ItemData( BackupData.MyEquipmentInfo.MyEquipment myEquipment )
		{
			Initialize( myEquipment );
		}


		public ItemData( BackupData.MyCookwareInfo.MyCookware myCookWare )
		{
			Initialize( myCookWare );
		}

		/// <summary>
		/// Candidate categories for GetEquipmentCategory; their order here does not matter, because
		/// the character's own equipment list decides which match is returned.
		/// </summary>
		static readonly EquipmentCategory[] weaponCategorys = new EquipmentCategory[]
		{
			EquipmentCategory.Sword,
			EquipmentCategory.Knuckle,
			EquipmentCategory.Wand,
			EquipmentCategory.Destroy,
			EquipmentCategory.Shot,
		};

		static readonly EquipmentCategory[] armorCategorys = new EquipmentCategory[]
		{ 
			EquipmentCategory.Shield,
			EquipmentCategory.Clothes,
			EquipmentCategory.Robe,
			EquipmentCategory.Armor,
			EquipmentCategory.Hat,
		};

		/// <summary>
		/// Walks the character's equippable categories in table order and returns, as an int, the
		/// first one found in categorys, or -1 when none is found. For example, a character whose
		/// table lists Hat then Sword gets Sword as its weapon category and Hat as its armor
		/// category.
		/// </summary>
		static int GetEquipmentCategory( uint charaID, EquipmentCategory[] categorys )
		{
			int equipmentNum = CharaTable.GetEquipmentCategoryNum( charaID );
			int category     = -1;

			for( int i = 0; i < equipmentNum; ++i )
			{
				EquipmentCategory cc = CharaTable.GetEquipmentCategory( charaID, i );
				int idx = System.Array.IndexOf( categorys, cc );

				if( idx == -1 )
					continue;

				category   = (int) categorys[ idx ];
				break;
			}

			return category;
		}

		public static int GetWeaponCategory( uint charaID )
		{
			return GetEquipmentCategory( charaID, weaponCategorys );
		}

		public static int GetArmorCategory( uint charaID )
		{
			return GetEquipmentCategory( charaID, armorCategorys );
		}


		public void Initialize( BackupData.MyCharaInfo.MyChara myChara )
		{
			// Because no equipment is attached, hp, attack and defence below are the character's
			// base values without gear.
			_chara			= Character.CreateFromManagementChara( myChara.managementCharaID.value, CharaEquipments.CreateEmptyEquipmets() );//装備は使わないので空装備。
			_cookingArtsInfo= _chara.cookingArtsInfo;

			_tableID.value		= _chara.charaID;
			_managementID.value	= _chara.managementCharaID;
			_rarity.value		= (int) CharaTable.GetCharaRarity( _chara.charaID );
			_level.value		= _chara.level;
			_hp.value			= _chara.maxHPBase;
			_attack.value		= _chara.attackBase;
			_defence.value		= _chara.defenceBase;
			// For characters, technique holds the number of cooking techniques.
			_technique.value	= _cookingArtsInfo.GetNumCookingTequnique();
			_premiumPoint.value	= CharaTable.GetBuyPrice( _chara.charaID );

			_weaponCategory.value = GetWeaponCategory( _tableID.value );
			_armorCategory.value  = GetArmorCategory( _tableID.value );

			CharaTable.CookParameter	table	= CharaTable.GetCookParameter( _chara.charaID );
			// nutrient is the good nutrient type from the cook table, stored as its int value.
			_nutrient.value		= (int) table._goodNutrientType;

			_average.value		= _attack.value + _defence.value + _hp.value / 3;
			_priority.value		= InvalidPriority;

			_bNew				= myChara.newMark;
			_bInParty			= false;
			_bInProfile			= false;
			_bLock				= myChara.lockFlag;
			_bSelected			= false;
			_bSelectable		= true;
			_bLimitBroke		= CharaTable.IsLimitBrokeChara( _tableID.value );
		}

		public void Initialize( BackupData.MyEquipmentInfo.MyEquipment myEquipment )
		{
			int		baseValue = EquipmentTable.GetBaseValue( myEquipment.equipmentID.value );

			// Resets the cooking arts info that originality and cookingCount read from.
			_cookingArtsInfo.Initialize();

			_tableID.value		= myEquipment.equipmentID.value;
			_managementID.value	= myEquipment.managementEquipmentID.value;
			_rarity.value		= (int) EquipmentTable.GetEquipmentRarity( _tableID.value );
			_category.value		= (int) EquipmentTable.GetEquipmentCategory( _tableID.value );
			_level.value		= myEquipment.qualityValue.value;
			// Quality serves both as level and as a bonus on the base value. Example: base value
			// 20 and quality 5 give technique 25, which becomes attack for a weapon or defence for
			// an armor, with 0 for the other stat.
			_technique.value	= baseValue + myEquipment.qualityValue.value;
			_premiumPoint.value	= EquipmentTable.GetBuyPrice( _tableID.value );
			
			_attack.value		= EquipmentTable.GetEquipmentType( _tableID.value ) == EquipmentType.Weapon ? _technique.value : 0;
			_defence.value		= EquipmentTable.GetEquipmentType( _tableID.value ) == EquipmentType.Armor  ? _technique.value : 0;

			_average.value		= _attack.value + _defence.value + _hp.value / 3;
			_priority.value		= InvalidPriority;

			_bNew				= myEquipment.newMark;
			_bInParty			= false;
			_bInProfile			= false;
			_bLock				= myEquipment.lockFlag;
			_bSelected			= false;
			_bSelectable		= true;
		}

		/// <summary>
		/// Fills only table id, rarity, category, priority and the new mark, with the owned count
		/// stored in average. Management id, level, stats and the other flags keep their previous
		/// values.
		/// </summary>
		public void Initialize( BackupData.MyCookwareInfo.MyCookware myCookWare )
		{
			_cookingArtsInfo.Initialize();

			_tableID.value		= myCookWare.cookwareID.value;
			_rarity.value		= (int) CookwareTable.GetCookwareRarity( _tableID.value );
			_category.value		= (int) CookwareTable.GetCookwareCategory( _tableID.value );
			_average.value		= myCookWare.number.value;
			_priority.value		= InvalidPriority;

			_bNew				= myCookWare.newMark;
		}

		public uint tableID				{ get{ return _tableID.value; } }
		public uint managementID		{ get{ return _managementID.value; } }
		public int  rarity				{ get{ return _rarity.value; } }
		public int	level				{ get{ return _level.value; } }
		public int	category			{ get{ return _category.value; } }
		public int	hp					{ get{ return _hp.value; } }
		public int	attack				{ get{ return _attack.value; } }
		public int	defence				{ get{ return _defence.value; } }
		public int	technique			{ get{ return _technique.value; } }
		public int	originality			{ get{ return _cookingArtsInfo.originality.value; } }
		public int	selectivity			{ get{ return 0; } } 
		public int	cookingCount		{ get{ return _cookingArtsInfo.cookingCount.value; } } 
		public int	nutrient			{ get{ return _nutrient.value; } }		
		public int	average				{ get{ return _average.value; } }
		public int	premiumPoint		{ get{ return _premiumPoint.value; } }

		public int	weaponCategory		{ get{ return _weaponCategory.value; } }
		public int	armorCategory		{ get{ return _armorCategory.value; } }

		public bool bLimitBroke			{ get{ return _bLimitBroke; } }
		public bool bNew				{ get{ return _bNew; } set{ _bNew = value; } }
	
		public bool bNowSetting			{ get{ return _bNowSetting; }	set{ _bNowSetting = value; } }
		public bool bInParty			{ get{ return _bInParty; }		set{ _bInParty = value; } }
		public bool bInProfile			{ get{ return _bInProfile; }	set{ _bInProfile = value; } }
		public bool bVisibled			{ get{ return _bVisibled; }		set{ _bVisibled = value; } }
		public bool bLock				{ get{ return _bLock; }			set{ _bLock = value; } }
		public bool bSelected			{ get{ return _bSelected; }		set{ _bSelected = value; } }
		public bool bSelectable			{ get{ return _bSelectable; }	set{ _bSelectable = value; } }

		public int	optionType			{ get{ return _optionType.value; } set{ _optionType.value = value; } }
		public int	optionValue			{ get{ return _optionValue.value; } set{ _optionValue.value = value; } }
		public int	priority			{ get{ return _priority.value; } set{ _priority.value = value; } }

		/// <summary>
		/// Set only by the character overload, so it is null for items constructed from equipment
		/// or cookware.
		/// </summary>
		public Character chara			{ get{ return _chara; } }
	}

	/// <summary>
	/// The items to be sorted, as handed to Initialize; the list itself is kept, not copied.
	/// </summary>
	protected List<ItemData>	_masterItemData;
	/// <summary>
	/// Sort type values with the most recently selected first; each value appears at most once
	/// because every insert removes it first.
	/// </summary>
	protected List<int>			_sortTypeList;
	/// <summary>
	/// Set once a selection has changed the order; UpdateBackupSortInfo writes only when this is
	/// true.
	/// </summary>
	protected bool				_isUpdateSortInfo;

	protected DropdownListSort() {}

	protected override void Awake()
	{
		base.Awake();

		_sortTypeList	= new List<int>();

		// Chained onto the base callback, so every selection of a new value reaches
		// SelectItemCallback.
		_onSelectItem	+= SelectItemCallback;
	}

	/// <summary>
	/// The sort type value whose dropdown item Initialize selects first.
	/// </summary>
	protected abstract int GetDefaultSortType();

	/// <summary>
	/// Saved sort entries to restore and update; null, which is the default, turns off both
	/// restoring and saving.
	/// </summary>
	protected virtual BackupData.SortInfo[] GetDefaultSortInfo()
	{
		return null;
	}

	protected void InitializeSortList()
	{
		BackupData.SortInfo[] sortInfos = GetDefaultSortInfo();
		if( sortInfos == null )
			return;

		Dictionary< int, int >  selectNumTypeDictionary = new Dictionary< int, int >();
		List< int > selectNumList = new List< int >();

		for( int i = 0; i < sortInfos.Length; ++i )
		{
			BackupData.SortInfo sortInfo = sortInfos[ i ];
			// Entries with -1 in either field are unused slots, as written by
			// UpdateBackupSortInfo.
			if( sortInfo.sortTypeIndex.value == -1 )
				continue;

			if( sortInfo.selectNumber.value == -1 )
				continue;

			// Two entries with the same select number make Add throw.
			selectNumTypeDictionary.Add( sortInfo.selectNumber.value, sortInfo.sortTypeIndex.value );
			selectNumList.Add( sortInfo.selectNumber.value );
		}

		// Select numbers are walked from highest to lowest, and each type is inserted at the
		// front, so the lowest number ends up first. Example: {0: type 5, 1: type 2} gives [5, 2].
		selectNumList.Sort();
		selectNumList.Reverse();
			
		for( int i = 0; i < selectNumList.Count; ++i )
		{
			int type = selectNumTypeDictionary[ selectNumList[ i ] ];
			_sortTypeList.Remove( type );
			_sortTypeList.Insert( 0, type );
		}

		// Sort is called only when something was restored.
		if( 0 < _sortTypeList.Count )
		{
			Sort();
		}
	}

	public virtual void Initialize( List<ItemData> masterItemData )
	{
		_masterItemData = masterItemData;

		InitializeSortList();		

		int defaultSortType = GetDefaultSortType();
		// Falls back to the first dropdown item when no item carries the default sort type.
		int defaultSortIdx  = 0;

		for( int i = 0; i < _items.Length; ++i )
		{
			if( _items[ i ].value == defaultSortType )
			{
				defaultSortIdx = i;
				break;
			}
		}

		// The first selection always fires the callback because _lastItem is still null.
		// SelectItemCallback then moves the default type to the front unless it is already there,
		// so it can override the order that was restored, and it marks the sort info as changed.
		base.Initialize( defaultSortIdx );		
	}
	
	/// <summary>
	/// Returns false without writing anything when nothing has changed or there are no saved
	/// entries.
	/// </summary>
	public virtual bool UpdateBackupSortInfo()
	{
		BackupData.SortInfo[] sortInfos = GetDefaultSortInfo();
		if( !_isUpdateSortInfo )
			return false;
		if( sortInfos == null )
			return false;

		for( int i = 0; i < sortInfos.Length; ++i )
		{
			// Every slot is cleared first, so slots past the current list are left unused.
			sortInfos[ i ].selectNumber.value   = -1;
			sortInfos[ i ].sortTypeIndex.value = -1;
		}

		// Only as many types as there are slots are kept; with 3 slots and 5 types, the last two
		// are dropped. Slot i gets select number i, which InitializeSortList reads back into the
		// same order.
		int updateNum    = Mathf.Min( sortInfos.Length, _sortTypeList.Count );
		for( int i = 0; i < updateNum; ++i )
		{
			sortInfos[ i ].selectNumber.value   = i;
			sortInfos[ i ].sortTypeIndex.value = _sortTypeList[ i ];
		}

		return true;
	}


	/// <summary>
	/// Subclass hook that runs whenever the order in _sortTypeList changes; the base version does
	/// nothing.
	/// </summary>
	protected virtual void Sort(){}


	private void SelectItemCallback( DropdownItem item )
	{
		// Moves the chosen type to the front unless it is already there, so earlier choices stay
		// behind it in order of recency.
		if( 0 == _sortTypeList.Count || _sortTypeList[ 0 ] != item.value)
		{
			_sortTypeList.Remove( item.value );
			_sortTypeList.Insert( 0, item.value );

			Sort();

			_isUpdateSortInfo = true;
		}
	}


	/// <summary>
	/// Ascending by table id; it compares values instead of subtracting them because the ids are
	/// uint.
	/// </summary>
	public static int CompareByTableID( ItemData a, ItemData b )
	{
		if( a.tableID > b.tableID ) return 1;
		if( a.tableID < b.tableID ) return -1;
		return 0;
	}

	/// <summary>
	/// Descending by management id.
	/// </summary>
	public static int CompareByManagementID( ItemData a, ItemData b )
	{
		if( a.managementID > b.managementID ) return -1;
		if( a.managementID < b.managementID ) return 1;
		return 0;
	}

	public static int CompareByRarity( ItemData a, ItemData b )
	{
		// The stat comparers return b minus a, which gives descending order: rarity 5 comes before
		// rarity 3.
		return b.rarity - a.rarity;
	}

	public static int CompareByLevel( ItemData a, ItemData b )
	{
		return b.level - a.level;
	}

	public static int CompareByHP( ItemData a, ItemData b )
	{
		return b.hp - a.hp;
	}

	public static int CompareByAttack( ItemData a, ItemData b )
	{
		return b.attack - a.attack;
	}

	public static int CompareByDefence( ItemData a, ItemData b )
	{
		return b.defence - a.defence;
	}

	public static int CompareByTechnique( ItemData a, ItemData b )
	{
		return b.technique - a.technique;
	}

	public static int CompareByCategory( ItemData a, ItemData b )
	{
		// Category and nutrient sort in ascending order instead.
		return a.category - b.category;
	}

	public static int CompareByAverage( ItemData a, ItemData b )
	{
		return b.average - a.average;
	}

	public static int CompareByOriginality( ItemData a, ItemData b )
	{
		return b.originality - a.originality;
	}

	public static int CompareBySelectivity( ItemData a, ItemData b )
	{
		return b.selectivity - a.selectivity;
	}

	public static int CompareByCookingCount( ItemData a, ItemData b )
	{
		return b.cookingCount - a.cookingCount;
	}

	public static int CompareByNutrient( ItemData a, ItemData b )
	{
		return a.nutrient - b.nutrient;
	}
}

}
