/*
 * Helpers for the value a formation slot can show. OptionParameter names the choices, and
 * GetOptionParameterValue reads the chosen one from a Character. Equipment and limit break options
 * return fixed negative ParameterType codes instead of stats, distinct from one another and from
 * Invalid.
 */
using UnityEngine;
using Table;
using Backup;

namespace Game.Prefab
{
  public class PartySetUtility
  {
    //データタイプ
    public enum OptionParameter
    {
      Hp,
      Attack,
      Defence,

      Technique,
      Selectivity,
      Originality,
      CookingCount,

      EquipmentWeapon,
      EquipmentArmor,

      LimitBroke,

      None,
    }

    public enum ParameterType
    {
      Invalid = -1,
      EquipmentWeapon = -2,
      EquipmentArmor  = -3,
      LimitBroke      = -4,
    }

    static public int GetOptionParameterValue(Character chara, OptionParameter option)
    {
      if (chara == null)
      {
        return -1;
      }

      BackupData.MyCharaInfo.MyChara.CookingArtsInfo cookingArtInfo = chara.cookingArtsInfo;

      switch (option)
      {
        case OptionParameter.Hp:              { return chara.maxHPBase; }
        case OptionParameter.Attack:          { return chara.attackBase; }
        case OptionParameter.Defence:         { return chara.defenceBase; }
        case OptionParameter.Technique:       { return cookingArtInfo.GetNumCookingTequnique(); }
        // Selectivity yields 0 whatever the Character holds.
        case OptionParameter.Selectivity:     { return 0; }
        case OptionParameter.Originality:     { return cookingArtInfo.originality.value; }
        case OptionParameter.CookingCount:    { return cookingArtInfo.cookingCount.value; }
        case OptionParameter.EquipmentArmor:  { return (int)ParameterType.EquipmentArmor; }
        case OptionParameter.EquipmentWeapon: { return (int)ParameterType.EquipmentWeapon; }
        case OptionParameter.LimitBroke:      { return (int)ParameterType.LimitBroke; }
      }

      // Options without a case, such as None, end here with Invalid (-1), the same value a null
      // Character gets.
      return (int)ParameterType.Invalid;
    }
  }
}
