/*
 * Equipment palette cell that, after the base badges, shows the technique value, a category sprite
 * named "EQPtype" plus the category name, a base sprite chosen by equipment type, and the
 * equipment icon. The icon is tagged with the new flag, the level and the cell's page and slot.
 */
using UnityEngine;
using Game.Utility;

namespace Game.Prefab
{
public class PartyFormPaletteItemEquipment : PartyFormPaletteItemBase
{
    [SerializeField]
        protected IconEquipment _equipment;
    [SerializeField]
        protected UISprite _category;
    [SerializeField]
        protected UISprite _sheet;
    [SerializeField]
        protected UILabel _value;

    protected override void Awake()
    {
        base.Awake();

        Evlalin.Debug.Assert( _equipment != null);
        Evlalin.Debug.Assert( _category  != null);
        Evlalin.Debug.Assert( _sheet     != null);
        Evlalin.Debug.Assert( _value     != null);
    }

    protected override void Start()
    {
        base.Start();
    }


    public override void Initialize(int idxPage, int idxInPage)
    {
        base.Initialize( idxPage, idxInPage);
        _data = null;
    }


    public override void Set(DropdownListSort.ItemData data)
    {
        // The page and slot set by Initialize go into the icon options along with the level.
        var options = new int[] { _idxPage, _idxInPage };

        base.Set(data);
        _value .text = data.technique.ToString();
        _category.spriteName = GetCategorySpriteName( (MinoType.EquipmentCategory)data.category);
        _sheet.spriteName    = GetTypeSpriteName( Table.EquipmentTable.GetEquipmentType( data.tableID));
        _equipment.SetParamater( data.tableID,
                                 data.managementID,
                                 IconEquipment.Options.Generate( data.bNew, data.level, options)
                                );
    }


    private string GetCategorySpriteName(MinoType.EquipmentCategory category)
    {
        return "EQPtype"+category.ToString();
    }
    private string GetTypeSpriteName(MinoType.EquipmentType type)
    {
        // Only Armor uses the _PG base sprite; every other type gets the _WP base.
        if( type == MinoType.EquipmentType.Armor)
        {
            return "Base_Equipment_Icon_PG";
        }

        return "Base_Equipment_Icon_WP";
    }

}
}
