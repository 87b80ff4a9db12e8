/*
 * Fills one character panel. SetCharacter shows the icon, the name from Table.CharaTable and the
 * level, while SetEmpty hides the icon, shows the empty marker and blanks every label. The
 * two-argument SetCharacter runs the one-argument form first and then writes the nutrient total.
 */
using UnityEngine;
using Game;
using Game.Prefab;

namespace RestaurantIngredientSelectScene
{
  //! コース 食べるキャラ 表示
  public class CharaSelectHelper : MonoBehaviour
  {
    [Header("●Object Property")]
    [SerializeField][Tooltip("")] private IconChara _iconChara;

    [SerializeField][Tooltip("")] private UILabel _labelName;

    [SerializeField][Tooltip("")] private UILabel _labelLevel;

    // 食べて得る栄養素
    [SerializeField][Tooltip("")] private UILabel _labelGetNutrient;

    // キャラがいない時の表示
    [SerializeField][Tooltip("")] private GameObject _objectEmpty;

    // ====================================

    //! 食べるキャラを表示
    public void SetCharacter(Character chara)
    {
      // The one-argument form leaves _labelGetNutrient as it was: after SetEmpty it stays blank,
      // and after a two-argument call it keeps the old total.
      _objectEmpty.SetActive(false);
      _iconChara.gameObject.SetActive(true);
      _iconChara.SetChara(chara.charaID, chara.managementCharaID, IconChara.Options.Generate(false));
      _labelName.text = Table.CharaTable.GetName(chara.charaID);
      _labelLevel.text = chara.level.ToString();
    }

    //! 食べるキャラと、今の選び方で得る栄養素を表示
    public void SetCharacter(Character chara, Game.Utility.RestaurantCalculate.FinaleNutrientExperience result)
    {
      SetCharacter(chara);
      _labelGetNutrient.text = result._displayAllNutrient.ToString();
    }

    //! キャラなし
    public void SetEmpty()
    {
      _objectEmpty.SetActive(true);
      _iconChara.gameObject.SetActive(false);
      _labelName.text = string.Empty;
      _labelLevel.text = string.Empty;
      _labelGetNutrient.text = string.Empty;
    }
  }
}
