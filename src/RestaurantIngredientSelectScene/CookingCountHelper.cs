/*
 * Keeps the number of dishes to cook between 1 and the number the owned ingredients allow, shows
 * it on a label, and steps it by a push or a long press of the plus and minus buttons. Initialize
 * sets the limit and resets the count to 1. Plus and minus report the change to Root and rerun the
 * nutrient calculation, and minus also lets the cookware and spice helpers check their counts.
 * Awake sets both the count and the limit to 1, so before Initialize the plus button cannot raise
 * the count.
 */
using UnityEngine;
using Game;
using Evlalin;

namespace RestaurantIngredientSelectScene
{
  //! コース 料理数 管理
  public class CookingCountHelper : MonoBehaviour
  {
    // 作る料理数
    public int CookingNum { get; set; }

    [SerializeField][Tooltip("")] private Root _rootScript;

    [SerializeField][Tooltip("")] private CookingWareSelectHelper _componentCookingWareSelect;

    [SerializeField][Tooltip("")] private SpiceSelectHelper _componentSpiceSelect;

    [SerializeField][Tooltip("")] private AcpuisitionNutrientHelper _componentAcpuisitionNutrient;

    [Header("●Object Property")]
    [SerializeField][Tooltip("")] private UILabel _labelCookingNum;

    [SerializeField][Tooltip("")] private HoldPress _holdPressPlusButton;

    [SerializeField][Tooltip("")] private HoldPress _holdPressMinusButton;

    // 手持ちの食材で作れる料理数
    private int _cookingNumMax;

    // ====================================

    //! レシピと手持ちの食材から、作れる料理数を求めて1から始める
    public void Initialize(Root.DummyRecipe recipe, Root.HaveIngredient[] haveIngredients)
    {
      // Each ingredient allows (normal + premium) / need dishes; the smallest of them is the
      // limit, e.g. 5 owned at 2 per dish and 9 owned at 3 per dish allow 2.
      _cookingNumMax = int.MaxValue;
      // If no ingredient needs more than zero, the limit stays at int.MaxValue and plus is never
      // blocked. haveIngredients is indexed in step with recipe.ingredientTbl, so it must be at
      // least ingredientNum long.
      for (int i = 0; i < recipe.ingredientNum; i++)
      {
        if (recipe.ingredientTbl[i].needNum > 0)
        {
          int num = (haveIngredients[i].normalNum + haveIngredients[i].highQualityNum) / recipe.ingredientTbl[i].needNum;
          _cookingNumMax = Mathf.Min(_cookingNumMax, num);
        }
      }

      CookingNum = 1;
      _labelCookingNum.text = CookingNum.ToString();
    }

    //! 1作る
    public bool CommonProcessPlus()
    {
      // At the limit this returns false and leaves the count and the label unchanged; the callers
      // then skip Root and the nutrient update.
      if (CookingNum < _cookingNumMax)
      {
        CookingNum += 1;
        _labelCookingNum.text = CookingNum.ToString();

        return true;
      }

      return false;
    }

    public void RappedProcessPlusCallback(bool isPush = true)
    {
      Evlalin.Debug.Log(gameObject.name + "/PushButtonPlusCallback");

      // prevCookingNum keeps the count from before the step, because CommonProcessPlus has already
      // raised CookingNum by the time Root is called.
      int prevCookingNum = CookingNum;
      if (CommonProcessPlus())
      {
        // Root takes the new count only when every ingredient covers it and answers the count
        // that stands.
        CookingNum = _rootScript.AddCookingCount(prevCookingNum);
        // The label is written again because Root's answer may differ from the count that
        // CommonProcessPlus showed.
        _labelCookingNum.text = CookingNum.ToString();
        SoundManager.PlaySE("SE_UICOMMON_ENTER_01");

        //! 必要栄養素計算
        _componentAcpuisitionNutrient.CalculateNutrient();
      }
      else if (isPush)
      {
        // When nothing changes, only a button push plays the sound, so repeated long-press steps
        // at the limit stay silent.
        SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
      }
    }
    public void PushButtonPlusCallback()
    {
      RappedProcessPlusCallback(true);
    }
    public void LongPressPlusCallback()
    {
      RappedProcessPlusCallback(false);
    }

    //! 1さげる
    public void RappedProcessMinusCallback(bool isPush = true)
    {
      Evlalin.Debug.Log(gameObject.name + "/PushButtonMinusCallback");

      // At least one dish is cooked; the cookware and spice counts follow a smaller count.
      if (CookingNum > 1)
      {
        CookingNum -= 1;
        _labelCookingNum.text = CookingNum.ToString();
        _rootScript.ReduceCookingCount();
        _componentCookingWareSelect.CheckSetUseWareNum();
        _componentSpiceSelect.CheckSetUseSpiceNum();

        SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
        //! 必要栄養素計算
        _componentAcpuisitionNutrient.CalculateNutrient();
      }
      else if (isPush)
      {
        SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
      }
    }
    public void PushButtonMinusCallback()
    {
      RappedProcessMinusCallback(true);
    }
    public void LongPressMinusCallback()
    {
      RappedProcessMinusCallback(false);
    }

    //! ------[ UnityEngineコールバック ]------

    void Awake()
    {
      CookingNum = 1;
      _cookingNumMax = 1;
    }

    void Start()
    {
      // The hold-press handlers pass isPush false, so a held button makes no sound once the count
      // stops changing.
      if (_holdPressPlusButton != null)
      {
        _holdPressPlusButton.SetActionHoldPress(LongPressPlusCallback);	// 長押し
      }
      if (_holdPressMinusButton != null)
      {
        _holdPressMinusButton.SetActionHoldPress(LongPressMinusCallback);	// 長押し
      }
    }
  }
}
