/*
 * Character palette cell that, on top of the base badges, shows rarity stars, level, the character
 * icon tagged with the cell's page and slot, the preferred nutrient icon and one optional sort
 * parameter. SetOptionParameter chooses what that parameter area shows from the optionType and
 * optionValue the dropdown sort wrote on the item. The display therefore depends on Sort having
 * run with the current key.
 */
using UnityEngine;
using Game.Utility;

namespace Game.Prefab
{
public class PartyFormPaletteItemChara : PartyFormPaletteItemBase
{
    [SerializeField]
        protected CharaRarityStar _rarity;
    [SerializeField]
        protected IconChara _chara;
    [SerializeField]
        protected Utility.LabelCharaLevel _level;
    [SerializeField]
        protected UISprite _nutrientIcon;

    [SerializeField]
        protected UILabel _sortParameter;
    [SerializeField]
        protected UISprite _equipmentParameter;
    [SerializeField]
        protected GameObject _limitBrokeParameter;

    protected override void Awake()
    {
        base.Awake();

        // _nutrientIcon, _equipmentParameter and _limitBrokeParameter are not asserted, because
        // Set and SetOptionParameter check them before use.
        Evlalin.Debug.Assert( _rarity        != null);
        Evlalin.Debug.Assert( _chara         != null);
        Evlalin.Debug.Assert( _level         != null);
        Evlalin.Debug.Assert( _sortParameter != null);
    }

    protected override void Start()
    {
        base.Start();
    }


    public override void Initialize( int idxPage, int idxInPage)
    {
        base.Initialize( idxPage, idxInPage);
    }

    public override void Set(DropdownListSort.ItemData data)
    {
        // The page and slot come from Initialize and are passed to the icon options.
        var options = new int[] { _idxPage, _idxInPage };

        base.Set(data);
        _rarity.SetRarity  ((MinoType.CharaRarity)data.rarity, CharaRarityStar.Pivot.Center);
        _level .Set( data.tableID, data.level);

        _chara.SetChara ( data.tableID    ,
                          data.managementID ,
                          IconChara.Options.Generate( data.bNew, options ) );

        if( _nutrientIcon != null)
        {
            Table.CharaTable.CookParameter cookData = Table.CharaTable.GetCookParameter(data.tableID);
            // The sprite name is built from the enum member name, so a type named X gives
            // "Nutrient_X", and the atlas needs one sprite per member.
            _nutrientIcon.spriteName = "Nutrient_" + cookData._goodNutrientType.ToString();
        }
        SetOptionParameter(data);
    }


    /**
     *  Equipment Parameter displaying
     */
    protected void SetParameterEquipmentIcon(MinoType.EquipmentCategory category )
    {
        if( _equipmentParameter == null)
        {
            return;
        }

        // None hides the icon; every other category uses "EQPtype" plus the member name.
        if(category == MinoType.EquipmentCategory.None )
        {
            _equipmentParameter.gameObject.SetActive(false);
        }
        else
        {
            _equipmentParameter.gameObject.SetActive(true);
            _equipmentParameter.spriteName = "EQPtype" + category.ToString();
        }
    }


    protected virtual void SetOptionParameter(DropdownListSort.ItemData data)
    {
        // The label's parent object is what gets hidden or shown, so everything under it goes with
        // it. Checks run in order: optionType -2 or -3 shows the weapon or armor category icon,
        // and -4 shows the limit-broke marker when bLimitBroke is set. After those, optionValue -1
        // hides everything, and any other value is shown as a number, so 1200 shows "1200".
        if( data.optionType == -2 ) // weapon
        {
            _sortParameter.gameObject.transform.parent.gameObject.SetActive(false);
            SetParameterEquipmentIcon((MinoType.EquipmentCategory)data.weaponCategory );
            if( _limitBrokeParameter)
            {
                _limitBrokeParameter.SetActive(false);
            }
        }
        else if( data.optionType == -3 ) // armor
        {
            _sortParameter.gameObject.transform.parent.gameObject.SetActive(false);
            SetParameterEquipmentIcon((MinoType.EquipmentCategory)data.armorCategory );
            if( _limitBrokeParameter)
            {
                _limitBrokeParameter.SetActive(false);
            }
        }
        else if( data.optionType == -4 )
        {
            _sortParameter.gameObject.transform.parent.gameObject.SetActive(false);
            SetParameterEquipmentIcon(MinoType.EquipmentCategory.None);
            if( _limitBrokeParameter)
            {
                _limitBrokeParameter.SetActive(data.bLimitBroke);
            }
        }
        else if( data.optionValue == -1)
        {
            _sortParameter.gameObject.transform.parent.gameObject.SetActive(false);
            SetParameterEquipmentIcon(MinoType.EquipmentCategory.None);
            if( _limitBrokeParameter)
            {
                _limitBrokeParameter.SetActive(false);
            }
        }
        else
        {
            _sortParameter.gameObject.transform.parent.gameObject.SetActive(true);
            _sortParameter.text = data.optionValue.ToString();
            SetParameterEquipmentIcon(MinoType.EquipmentCategory.None);
            if( _limitBrokeParameter)
            {
                _limitBrokeParameter.SetActive(false);
            }
        }
    }
}
}
