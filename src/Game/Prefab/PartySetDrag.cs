/*
 * Party formation display that adds rise and fall markers to PartySet's attack, defence and HP.
 * Each two-argument setter compares the current and new values, recolors the label's gradient and
 * toggles an up or down arrow, then passes the new value to the base setter. The one-argument
 * overrides pass the same value twice, which resets the label to the normal gradient and hides the
 * arrow. Start turns gradients on for the three labels so these colors show, and hides every
 * arrow.
 */
using UnityEngine;
using Evlalin;
using Debug = Evlalin.Debug;

namespace Game.Prefab
{
  /// <summary>
  /// パーティ編成のページを表示するクラス
  /// </summary>
  public class PartySetDrag : PartySet
  {
    /*
          ローカル変数
     */
    [SerializeField]
    private UISprite _arrowAttack;
    [SerializeField]
    private UISprite _arrowDefence;
    [SerializeField]
    private UISprite _arrowHP;

    //上昇下降の上下カラー
    static private Color colorNormalTop = Color.white;
    static private Color colorNormalBottom = Color.white;

    static private Color colorUpTop = new Color32(184, 255, 84, 255);
    static private Color colorUpBottom = new Color32(0, 204, 78, 255);

    static private Color colorDownTop = new Color32(255, 149, 51, 255);
    static private Color colorDownBottom = new Color32(255, 30, 0, 255);


    protected override void Awake()
    {
      base.Awake();

      Debug.Assert(_arrowAttack != null);
      Debug.Assert(_arrowDefence != null);
      Debug.Assert(_arrowHP != null);
    }


    protected override void Start()
    {
      base.Start();

      _parameterAttack.applyGradient = true;
      _parameterDefence.applyGradient = true;
      _paramaterHP.applyGradient = true;

      _arrowAttack.gameObject.SetActive(false);
      _arrowDefence.gameObject.SetActive(false);
      _arrowHP.gameObject.SetActive(false);
    }

    /// <summary>
    /// Example: nowValue 120 and newValue 95 take the first branch, applying the down colors and
    /// showing Status_Down_Arrow; equal values hide the arrow.
    /// </summary>
    private void SetBattleParameter(int nowValue, int newValue, UILabel label, UISprite sprite)
    {
      if (nowValue > newValue)
      {  
        label.gradientTop = colorDownTop;
        label.gradientBottom = colorDownBottom;

        sprite.gameObject.SetActive(true);
        sprite.spriteName = "Status_Down_Arrow";
      }
      else if (nowValue < newValue)
      {
        label.gradientTop = colorUpTop;
        label.gradientBottom = colorUpBottom;

        sprite.gameObject.SetActive(true);
        sprite.spriteName = "Status_Up_Arrow";
      }
      else
      {
        label.gradientTop = colorNormalTop;
        label.gradientBottom = colorNormalBottom;

        sprite.gameObject.SetActive(false);
      }
    }



    public override void SetAttack(int value)
    {
      SetAttack(value, value);
    }

    public void SetAttack(int nowValue, int newValue)
    {
      SetBattleParameter(nowValue, newValue, _parameterAttack, _arrowAttack);
      // Styling is applied before the base setter writes the number, and the base always receives
      // newValue.
      base.SetAttack(newValue);
    }

    public override void SetDefence(int value)
    {
      SetDefence(value, value);
    }

    public void SetDefence(int nowValue, int newValue)
    {
      SetBattleParameter(nowValue, newValue, _parameterDefence, _arrowDefence);
      base.SetDefence(newValue);
    }

    public override void SetHP(int value)
    {
      SetHP(value, value);
    }

    public void SetHP(int nowValue, int newValue)
    {
      SetBattleParameter(nowValue, newValue, _paramaterHP, _arrowHP);
      base.SetHP(newValue);
    }
  }
}
