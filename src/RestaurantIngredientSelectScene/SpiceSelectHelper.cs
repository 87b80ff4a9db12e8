/*
 * Tracks how many spices a course will use against how many the player owns and how many dishes
 * are being cooked, and mirrors the count in a label. Taps go to the Push callbacks and holds go
 * to the LongPress callbacks, and both reach the wrapped plus and minus handlers. A successful
 * change plays a sound and has the nutrient helper recalculate. When the dish count changes,
 * CheckSetUseSpiceNum pulls the selection back down to it.
 */
using UnityEngine;
using Game;
using Evlalin;

namespace RestaurantIngredientSelectScene
{
  //! コース 香辛料使用数 管理
  public class SpiceSelectHelper : MonoBehaviour
  {
    // 使用する香辛料数
    public int SelectSpiceNum { get; set; }
    // 所有している香辛料数
    public int HaveSpiceNum { get; set; }

    [SerializeField][Tooltip("")] private Root _rootScript;

    [SerializeField][Tooltip("")] private CookingCountHelper _componentCookingCount;

    [SerializeField][Tooltip("")] private AcpuisitionNutrientHelper _componentAcpuisitionNutrient;

    [Header("●Object Property")]
    [SerializeField][Tooltip("")] private UILabel _labelSelectSpiceNum;

    [SerializeField][Tooltip("")] private UILabel _labelHaveSpiceNum;

    [SerializeField][Tooltip("")] private HoldPress _holdPressPlusButton;

    [SerializeField][Tooltip("")] private HoldPress _holdPressMinusButton;

    // SE再生フラグ
    [System.NonSerialized] public bool isPlaySEForPush = true;

    // ====================================

    //! 香辛料使用数を確認し、使用数が料理数より多かったら、修正する
    public void CheckSetUseSpiceNum()
    {
      // The clamp is skipped while no spices are owned. In that case the selection stays at 0
      // anyway, because plus needs it to stay below HaveSpiceNum.
      if(HaveSpiceNum > 0 && SelectSpiceNum > _componentCookingCount.CookingNum)
      {
        // 使用数が料理数より多かったら、修正する
        SelectSpiceNum = _componentCookingCount.CookingNum;
        _labelSelectSpiceNum.text = SelectSpiceNum.ToString();
      }
    }
    //! 1作る
    public bool CommonProcessPlus()
    {
      // Both caps apply: with 3 spices owned and 2 dishes, the count stops at 2.
      if(SelectSpiceNum < HaveSpiceNum && SelectSpiceNum < _componentCookingCount.CookingNum)
      {
        SelectSpiceNum += 1;
        _labelSelectSpiceNum.text = SelectSpiceNum.ToString();

        return true;
      }

      return false;
    }

    /// <summary>
    /// isPush is true for a tap and false for hold repeats. A step blocked by the dish cap
    /// therefore plays the sound once on a tap, not on every repeat of a hold.
    /// </summary>
    public void RappedProcessPlusCallback(bool isPush = true)
    {
      Evlalin.Debug.Log(gameObject.name + "/PushButtonPlusCallback");

      // Going past the owned amount opens the root's window instead of changing the count. The
      // dish-count cap is checked inside CommonProcessPlus.
      if((SelectSpiceNum + 1) > HaveSpiceNum)
      {
        _rootScript.OpenCheckUseSpiceWindow();
      }
      else
      {
        if(CommonProcessPlus())
        {	SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
          
          //! 必要栄養素計算
          _componentAcpuisitionNutrient.CalculateNutrient();
        }
        else if( isPush ) 
        {	SoundManager.PlaySE("SE_UICOMMON_ENTER_01"); }
      }
    }
    public void PushButtonPlusCallback()
    {
      RappedProcessPlusCallback(true) ;
    }
    public void LongPressPlusCallback()
    {
      RappedProcessPlusCallback(false) ;
    }

    //! 1さげる
    public void RappedProcessMinusCallback(bool isPush = true)
    {
      Evlalin.Debug.Log(gameObject.name + "/PushButtonMinusCallback");

      // The count never goes below 0. At 0 only a tap plays the sound, and the nutrients are not
      // recalculated.
      if(SelectSpiceNum > 0)
      {
        SelectSpiceNum -= 1;
        _labelSelectSpiceNum.text = SelectSpiceNum.ToString();

        SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
        //! 必要栄養素計算
        _componentAcpuisitionNutrient.CalculateNutrient();
      }
      else if(isPush)
        SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
    }
    public void PushButtonMinusCallback()
    {
      RappedProcessMinusCallback(true) ;
    }
    public void LongPressMinusCallback()
    {
      RappedProcessMinusCallback(false) ;
    }

    public void UpdateHaveSpiceNum( int haveSpiceNum )
    {
      HaveSpiceNum = haveSpiceNum;
      // The label is optional, but the count is stored either way. The text uses entry 2 of the
      // root's program text as a format string with HaveSpiceNum as its argument.
      if( _labelHaveSpiceNum )
        _labelHaveSpiceNum.text = string.Format(_rootScript._componentProgramText.GetText(2), HaveSpiceNum);
    }
   
    //! ------[ UnityEngineコールバック ]------

    void Awake()
    {
      SelectSpiceNum = 0;
      HaveSpiceNum = 0;
    }

    void Start()
    {
      _labelSelectSpiceNum.text = SelectSpiceNum.ToString();

      if(_holdPressPlusButton != null)
      {
        // Only the hold actions are registered in code, and both hold handlers pass isPush as
        // false.
        _holdPressPlusButton.SetActionHoldPress(LongPressPlusCallback);	// 長押し
      }
      if(_holdPressMinusButton != null)
      {
        _holdPressMinusButton.SetActionHoldPress(LongPressMinusCallback);	// 長押し
      }
    }

    void Update()
    {
    }
  }
}
