/*
 * Fills one goods row from a ReceiveGoodsInfo and hands that info back to the parent window when
 * the row is pressed. The fixed gem price is always shown, and the sale prices appear only when
 * the item is on sale. The name and both text lines are looked up in the exchange goods table by
 * the goods ID. The icon is chosen by goods type, and ingredients are split further by ID range.
 */
using UnityEngine;

namespace Game.Prefab{
  public class BuyGoodsHelper : MonoBehaviour {
    [SerializeField, Header("●Object Property"), Tooltip("")]private UISprite _spriteIcon = null;

    [SerializeField, Header("●Label Property"), Tooltip("")]private UILabel _labelGoodsName = null;
    [SerializeField, Tooltip("")]private UILabel _labelGoodsBonus = null;
    [SerializeField, Tooltip("定価")]private UILabel _labelFixiedNeedGem = null;
    [SerializeField, Tooltip("セール")]private UILabel _labelSaleNeedGem01 = null;
    [SerializeField, Tooltip("セール")]private UILabel _labelSaleNeedGem02 = null;
    [SerializeField, Tooltip("セール")]private UILabel _labelSaleNeedGem03 = null;
    [SerializeField, Tooltip("")]private UILabel _labelExplain = null;

    [System.NonSerialized]
    public WindowBuyGoods _rootScript = null;

    [SerializeField, Tooltip("")]
    private WindowBuyGoods.ReceiveGoodsInfo _receiveGoodsInfo = new WindowBuyGoods.ReceiveGoodsInfo();

    public void PushButtonBuyGoodsCallback(){
      // The window gets the whole info object stored by SetInfo, not an index, so the row order
      // does not matter here.
      this._rootScript.PushButtonBuyGoodsCallback(_receiveGoodsInfo);
    }

    public void SetInfo(Game.Prefab.WindowBuyGoods.ReceiveGoodsInfo info,WindowShopManager.ProgramTextManager manager) {
      this._receiveGoodsInfo = info;
      _labelFixiedNeedGem.text = info._fixedGemNum.value.ToString();
      // One parent object holds the sale labels, so hiding it hides them all. When the item is not
      // on sale, the labels keep their old text but stay hidden.
      _labelSaleNeedGem01.transform.parent.gameObject.SetActive(info._isSale);
      if (info._isSale) {
        // All three sale labels show the same sale price.
        _labelSaleNeedGem01.text = info._saleGemNum.value.ToString();
        _labelSaleNeedGem02.text = info._saleGemNum.value.ToString();
        _labelSaleNeedGem03.text = info._saleGemNum.value.ToString();
      }
      _labelGoodsName.text = Table.GemExchangeGoodsTable.GetName(info._shopGoodsID.value);
      _labelGoodsBonus.text = Table.GemExchangeGoodsTable.GetText1(info._shopGoodsID.value);
      _labelExplain.text = Table.GemExchangeGoodsTable.GetText2(info._shopGoodsID.value);
      switch (info._type) {
        case WindowBuyGoods.ReceiveGoodsInfo.TmpGoodsType.Recovery:
          _spriteIcon.spriteName = "GDS00002a";
          break;
        case WindowBuyGoods.ReceiveGoodsInfo.TmpGoodsType.Ingredient:
          // The special ingredient threshold is checked first, so an ID that passes both
          // thresholds gets the special icon. An ID below both thresholds leaves the current
          // sprite unchanged.
          if (info._shopGoodsID.value >= WindowBuyGoods.BaseGoodsIDIngredientSp) {
            _spriteIcon.spriteName = "GDS00004a";
          } else if (info._shopGoodsID.value >= WindowBuyGoods.BaseGoodsIDIngredient) {
            _spriteIcon.spriteName = "GDS00003a";
          }
          break;
        case WindowBuyGoods.ReceiveGoodsInfo.TmpGoodsType.Spice:
          _spriteIcon.spriteName = "GDS00005a";
          // Types not listed here leave the icon as it was.
          break;
      }
    }

    // Use this for initialization
    void Start () {

    }
	
    // Update is called once per frame
    void Update () {
	
    }
  }
}
