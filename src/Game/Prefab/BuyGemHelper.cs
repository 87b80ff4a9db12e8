/*
 * Fills one gem purchase row from a store item and sends its button presses to the parent window.
 * The name and bonus labels come straight from the item, the price is looked up by the item's
 * charge product ID, and the icon is picked from a static table of sprite names. Awake fills that
 * table once for all instances, so SetInfo has to run after some instance's Awake.
 */
using UnityEngine;

namespace Game.Prefab{
  public class BuyGemHelper : MonoBehaviour {
    [System.NonSerialized]
    const int GemSpriteNum = 6;

    [SerializeField,Header("●Button Property"),Tooltip("")]private UIButton _buttonBuyGem = null;
    [SerializeField,Tooltip("")]private BoxCollider _colliderBuyGem = null;

    [SerializeField, Header("●Object Property"), Tooltip("")]
    private UISprite _spriteIcon = null;

    [SerializeField,Header("●Label Property"),Tooltip("")]private UILabel _labelItemName = null;
    [SerializeField,Tooltip("")]private UILabel _labelItemBonus = null;
    [SerializeField,Tooltip("")]private UILabel _labelItemPrice = null;
    [SerializeField,Tooltip("")]private Game.Store.Item _receiveGemInfo;

    [System.NonSerialized]
    public WindowBuyGem _rootScript = null;

    [System.NonSerialized]
    public static string[] stringSpriteNames = null;

    /// <summary>
    /// The button and its collider are switched together, so a disabled row neither looks active
    /// nor takes touches.
    /// </summary>
    public void SetButtonEnable(bool enable){
      this._buttonBuyGem.enabled = enable;
      this._colliderBuyGem.enabled = enable;
    }

    public void PushButtonBuyGemCallback(){
      // The row tells the window which item was pressed by its position among its siblings, so
      // reordering the rows changes the index that is passed.
      this._rootScript.PushButtonBuyGemCallback( this.transform.GetSiblingIndex() );
    }

    public void SetInfo(Game.Store.Item info,WindowShopManager.ProgramTextManager manager, int spriteIndex) {
      // Indexes past the end of the sprite table fall back to its last entry. For example, 9
      // becomes 5.
      if (spriteIndex >= GemSpriteNum) {
        spriteIndex = GemSpriteNum - 1;
      }

      this._receiveGemInfo = info;
      _labelItemName.text = info._itemName;
      _labelItemBonus.text = info._description;

      _labelItemPrice.text = (Table.ChargeProductTable.GetPrice(info._chargeProductID).ToString());

      _spriteIcon.spriteName = stringSpriteNames[spriteIndex];//画像差し替え
    }

    void Awake() {
      // The array is static and shared by every row, so only the first Awake builds it.
      if( BuyGemHelper.stringSpriteNames == null) {
        BuyGemHelper.stringSpriteNames = new string[]{ "GDS00000a" , "GDS00000b" , "GDS00000c" , "GDS00000d" , "GDS00000e" , "GDS00000f" };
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
