/*
 * Single-slot page showing a restaurant chef's cooking stats. SetPageChara lets the base class
 * place the character first and then uses its result. When the slot is occupied, it fills the
 * technique total, each technique, originality, the optional selectivity, the cooking count and
 * the good nutrient from the Character's cooking data and the character table. Otherwise it writes
 * dash placeholders and hides the nutrient icon. Every label is rewritten on each call, so the
 * display follows the latest character.
 */
using UnityEngine;
using Evlalin;
using Table;
using Backup;
using static Network.NetworkCommand;

namespace Game.Prefab
{
  public class PartySetRestaurantChefPage : PartySetPageBase
  {
    //ローカル変数
    [SerializeField]
    protected PartySetCharaSlot _targetCharaSlot;

    [SerializeField]
    private UILabel _tecnique;

    /// <summary>
    /// Optional label; both branches check it for null before writing.
    /// </summary>
    [SerializeField]
    private UILabel _selectivity;

    [SerializeField]
    private UILabel _originality;

    [SerializeField]
    private UILabel _tecniqueBake;

    [SerializeField]
    private UILabel _tecniqueSetout;

    [SerializeField]
    private UILabel _tecniqueBoil;

    [SerializeField]
    private UILabel _tecniqueSimmer;

    [SerializeField]
    private UILabel _tecniqueFly;

    [SerializeField]
    private UILabel _tecniqueMix;

    [SerializeField]
    private UILabel _count;

    [SerializeField]
    private UILabel _goodNutrient;

    [SerializeField]
    private UISprite _nutrientIcon;

    [SerializeField]
    private ProgramText _goodNutrientText;

    [SerializeField]
    private ProgramText _chefFormSceneText;

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
      base.Awake();


    }

    //キャラスロットの取得
    public override void GetCharaSlotComponents()
    {
      _charaSlots = new PartySetCharaSlot[1];
      _charaSlots[0] = _targetCharaSlot.GetComponent<PartySetCharaSlot>();

      _charaSlots[0].Initialize(this);

    }

    public override PartySet.PageType GetPageType()
    {
      return PartySet.PageType.RestaurantChef;
    }

    public override bool SetPageChara(int page, int slot, Character gameCharacter, bool bReCalcBattleParam, bool bReCountSettingNum)
    {
      if (base.SetPageChara(page, slot, gameCharacter, bReCalcBattleParam, bReCountSettingNum))
      {
        // Maps the good nutrient type's integer value to the text index passed to
        // _goodNutrientText; it holds four entries and is indexed by that value.
        var enumValues = new uint[]{
          0u,
          1u,
          2u,
          3u,
        };

        CharaTable.CookParameter goodCook = CharaTable.GetCookParameter(gameCharacter.charaID);
        BackupData.MyCharaInfo.MyChara.CookingArtsInfo cookInfo = gameCharacter.cookingArtsInfo;

        // The technique total sums the six technique values; for example, bake 3, boil 2, fly 1,
        // mix 0, setout 4 and simmer 5 show 15.
        _tecnique.text = (cookInfo.bake.value + cookInfo.boil.value + cookInfo.fly.value + cookInfo.mix.value + cookInfo.setout.value + cookInfo.simmer.value).ToString();

        if (_selectivity != null)
        {
          _selectivity.text = cookInfo.selectivity.value.ToString();
        }

        _originality.text = cookInfo.originality.value.ToString();
        _tecniqueBake.text = cookInfo.bake.value.ToString();
        _tecniqueBoil.text = cookInfo.boil.value.ToString();
        _tecniqueFly.text = cookInfo.fly.value.ToString();
        _tecniqueMix.text = cookInfo.mix.value.ToString();
        _tecniqueSetout.text = cookInfo.setout.value.ToString();
        _tecniqueSimmer.text = cookInfo.simmer.value.ToString();
        // Text entry 2 of the chef scene text receives the cooking count as its argument; the
        // empty branch passes "--" to the same entry.
        _count.text = _chefFormSceneText.GetText(2, false, new object[] { cookInfo.cookingCount.value });

        _nutrientIcon.gameObject.SetActive(true);
        // The sprite name is Nutrient_ followed by the enum member's name, so the atlas needs a
        // sprite for each nutrient type shown.
        _nutrientIcon.spriteName = "Nutrient_" + goodCook._goodNutrientType.ToString();
        _goodNutrient.text = _goodNutrientText.GetText(enumValues[(int)goodCook._goodNutrientType], false);

        return true;
      }

      // Reached whenever the base reports an empty slot, including a rejected slot index.
      _tecnique.text = "-";
      if (_selectivity != null)
      {
        _selectivity.text = "-";
      }
      _originality.text = "-";

      _tecniqueBake.text = "-";
      _tecniqueBoil.text = "-";
      _tecniqueFly.text = "-";
      _tecniqueMix.text = "-";
      _tecniqueSetout.text = "-";
      _tecniqueSimmer.text = "-";
      _count.text = _chefFormSceneText.GetText(2, false, new object[] { "--" });
      _goodNutrient.text = string.Empty;
      _nutrientIcon.gameObject.SetActive(false);

      return false;
    }

  }
}
