/*
 * Displays one shared food entry in a list and keeps it in step with its ItemData: price,
 * experience, marks, relation icon and whether the eat button works. Set binds the data and
 * redraws everything, finishing with UpdateFromRelation. UpdateFromRelation ends with UpdateEat,
 * so every full redraw also refreshes the button. Eat and ChangeRelation change the stored data
 * and redraw. Update polls the fresh state each frame and, once ItemData reports it over,
 * refreshes the experience and plays the exit animation.
 */
using UnityEngine;
using Table;
using Network;
using Backup;
using RestaurantShareScene;
using Evlalin;
using Game.Prefab;
using Game.Utility;

namespace RestaurantShareScene
{
  public class ItemShareFood : MonoBehaviour
  {
    private ItemData _itemData;

    [System.NonSerialized] public ValueUInt _foodID;
    [System.NonSerialized] public ValueULong _playerID;
    [System.NonSerialized] public int _itemIndex;
    [SerializeField] private UISprite _spriteIngredientBelt;
    [SerializeField] private UILabel _labelExp;
    [SerializeField] private SpriteFood _spriteFood;
    [SerializeField] private UILabel _labelFoodName;
    [SerializeField] private UILabel _labelUserName;
    [SerializeField] private UILabel _labelEatCount;
    [SerializeField] private UILabel _labelFoodPrice;
    [SerializeField] private UILabel _labelFoodPriceUnit;
    [SerializeField] private UIButton _buttonEat;
    [SerializeField] private GameObject _blackMask;
    [SerializeField] private GameObject _markHalfPrice;
    [SerializeField] private GameObject _markFlesh;
    [SerializeField] private GameObject _markSoldOut;
    [SerializeField] private GameObject _markAlreadyEat;
    [SerializeField] private UISprite _spriteRelation;
    [SerializeField] private Animator _animator;

    /// <summary>
    /// Experience label colours, with default and fresh variants for both the text and its effect.
    /// </summary>
    static private Color32 defColorTint = new Color32(253, 255, 253, 255);
    static private Color32 defColorEffect = new Color32(36, 11, 5, 255);
    static private Color32 fleshColorTint = new Color32(59, 255, 151, 255);
    static private Color32 fleshColorEffect = new Color32(43, 11, 5, 255);

    /// <summary>
    /// Price label colours for normal and half price; the unit label copies the price colour.
    /// </summary>
    static private Color32 defGoldColorTint = new Color32(255, 235, 219, 255);
    static private Color32 halfGoldColorTint = new Color32(255, 217, 000, 255);

    // アイテム作成
    public void Set(int itemIndex, ItemData data)
    {
      // データ登録
      if(itemIndex != -1 && data != null)
      {
        _itemData = data;
        _foodID = _itemData._data._foodID;
        _playerID = _itemData._data._playerID;
        _itemIndex = itemIndex;
      }

      // データ元作成
      uint foodID = _foodID.value;
      bool bSouldOut = _itemData._bSouldOut;
      bool bFlesh = _itemData._bFlesh;
      bool bAlreadyEat = _itemData._bAlreadyEat;
      // A sold-out item never shows the already-eaten mark. Only the local copy changes here, not
      // the data.
      if(bSouldOut)
      {
        bAlreadyEat = false;
      }

      // ここから該当程度表記処理
      _spriteIngredientBelt.spriteName = "List_Nutrient_Base_" + FoodTable.GetGoodNutrientType(foodID);

      // Exp成形
      DrawExp();

      // その他
      // 事実上生成時に呼ぶロード
      _spriteFood._isDelay = true;
      _spriteFood.SetSprite(foodID);
      _labelFoodName.text = Table.FoodTable.GetName(foodID);
      _labelUserName.text = _itemData._data._playerName;
      _labelEatCount.text = _itemData._data._eatNum.value.ToString();

      _markFlesh.SetActive(bFlesh);
      if(bFlesh)
      {
        _animator.Play("Wait");
      }
      _markSoldOut.SetActive(bSouldOut);
      _markAlreadyEat.SetActive(bAlreadyEat);

      // 関係性表示をアップデートする
      UpdateFromRelation();
    }

    // 関係性アイテムに設定する
    public void ChangeRelation(WindowPlayerInfo.Relationship relation)
    {
      // MutualFollow counts as follow, and Follower counts as no relation. The Friend and Follow
      // flags are never both set.
      switch(relation)
      {
        // フレンド
        case WindowPlayerInfo.Relationship.RealFriend:
          _itemData._bFriend = true;
          _itemData._bFollow = false;
          break;
        // フォロー
        case WindowPlayerInfo.Relationship.Follow:
        case WindowPlayerInfo.Relationship.MutualFollow:
          _itemData._bFriend = false;
          _itemData._bFollow = true;
          break;
        // その他
        case WindowPlayerInfo.Relationship.None:
        case WindowPlayerInfo.Relationship.Follower:
          _itemData._bFriend = false;
          _itemData._bFollow = false;
          break;
      }

      // 関係性表示をアップデートする
      _itemData.UpdateFromRelation();
      UpdateFromRelation();
    }

    // アイテムを食べる
    public void Eat()
    {
      // Marks the item eaten and redraws, which shows the eaten mark and turns the button off
      // through UpdateEat.
      _itemData._bAlreadyEat = true;

      Set(-1, null);
    }

    // データモノの更新（自分が食べれるかどうか）
    public void UpdateEat()
    {
      // Money is rechecked on every call, so calling this again reflects a change in the player's
      // money.
      _itemData.UpdateEnoughMoney();

      bool bEnoughMoney = _itemData._bEnoughMoney;
      bool bSouldOut = _itemData._bSouldOut;
      bool bAlreadyEat = _itemData._bAlreadyEat;

      // For example, enough money but already eaten gives false: the button and its tween are
      // disabled and the black mask is shown.
      bool bEnableButton = bEnoughMoney && !bSouldOut && !bAlreadyEat;

      _buttonEat.enabled = bEnableButton;
      _buttonEat.GetComponent<UIPlayTween>().enabled = bEnableButton;
      _blackMask.SetActive(!bEnableButton);
    }

    void Update()
    {
      if(_itemData._bFlesh)
      {
       // Called every frame while the item is fresh. Once UpdateFlesh returns false, the
       // experience is recomputed and redrawn by DrawExp, and the exit animation plays.
       if(_itemData.UpdateFlesh() == false)
       {
          _itemData.UpdateExp();
          DrawExp();
          _animator.Play("Out");
        }
      }
    }

    // 該当の存在判定による経験値表記を処理する
    private void DrawExp()
    {
      bool bFlesh = _itemData._bFlesh;

      // EXPを表記する
      _labelExp.text = _itemData._exp.value.ToString();
      // Fresh items get the fresh text and effect colours; all others get the defaults.
      _labelExp.color = bFlesh ? fleshColorTint : defColorTint;
      _labelExp.effectColor = bFlesh ? fleshColorEffect : defColorEffect;
    }

    // 関係性表示をアップデートする
    private void UpdateFromRelation()
    {
      // 半額表記
      bool bHalfPrice = _itemData._bHalfPrice;
      
      // 価格を表示する
      _labelFoodPrice.text = _itemData._price.value.ToString();
      _labelFoodPrice.color = bHalfPrice ? halfGoldColorTint : defGoldColorTint;
      _labelFoodPriceUnit.color = _labelFoodPrice.color;
      
      _markHalfPrice.SetActive(bHalfPrice);
      _spriteRelation.spriteName = "Mark_Relation_";
      // Priority is Friend, then Follow, then group, then Guest. Each call resets the base name
      // first, so suffixes never pile up.
      if(_itemData._bFriend)
      {
        _spriteRelation.spriteName += "Friend";
      }
      else if(_itemData._bFollow)
      {
        _spriteRelation.spriteName += "Follow";
      }
      else if(_itemData._data._groupFlag)
      {
        _spriteRelation.spriteName += "Group";
      }
      else
      {
        _spriteRelation.spriteName += "Guest";
      }

      // Ends with UpdateEat so the button state follows any change in price.
      UpdateEat();
    }
  }

} // namespace RestaurantShareScene
