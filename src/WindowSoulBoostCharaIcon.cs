/*
 * Builds and updates one character slot on the soul boost screen. BuildIcon clones an icon prefab
 * and a rarity-star prefab under two anchor objects. It fills them from the character ID, or shows
 * an empty icon and hides the stars for the invalid ID. Set and SetBoostNum show a "+N" label with
 * a dark backing. Start wraps that label in a tween, which PlayBoostPlusAnimation plays, and
 * ResetNumScale returns the label to unit scale.
 */
using UnityEngine;

using Evlalin;
using Game;
using Game.Prefab;
using Table;

/// <summary>
/// ソウルブースト画面 エース/サポート
/// </summary>
public class WindowSoulBoostCharaIcon : MonoBehaviour
{

	// アイコン数値のパラメータ.
	[Tooltip("ブースト数値")]
	[SerializeField] private UILabel _labelBoostNum;
	[Tooltip("数字表示背景")]
	[SerializeField] private GameObject _bgBlackMask;
	
    [SerializeField] private GameObject _goIconBase;
    [SerializeField] private GameObject _goStarBase;

	/// <summary>
	/// BoostプラスのエフェクトアニメーションのためのTween.
	/// </summary>
	BundleTween _tweenBoostLabel; 

	// Use this for initialization
	void Start () 
	{
		// The tween exists only after Start has run, so PlayBoostPlusAnimation needs Start to have
		// happened first.
		_tweenBoostLabel     = new BundleTween( _labelBoostNum.gameObject );
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	// 初期化.
	public void Set(uint charaID, int boostNum)
	{
        // For the invalid ID, every child collider is turned off and the label's parent is hidden,
        // so the slot takes no input and the boost value is ignored.
        if( charaID == Game.Defines.InvalidID ) {
            foreach(BoxCollider collider in GetComponentsInChildren<BoxCollider>()) {
                collider.enabled = false;
            }
			_labelBoostNum.transform.parent.gameObject.SetActive(false);
		}else{
			this.SetBoostNum(boostNum);
		}
	}


    void SetTexture( UIAtlas atlas, uint charaID ) {
    }


	/// <summary>
	/// ブースト数値のみセット可能.
	/// </summary>
	public void SetBoostNum( int boostNum )
	{
		// Zero hides the number. For example, 3 gives "+3" with the mask shown, and 0 gives empty
		// text with the mask hidden.
		bool is_view = (boostNum != 0);
		_labelBoostNum.text = is_view ? "+" + boostNum.ToString() : string.Empty;
		_bgBlackMask.SetActive(is_view);
	}

	/// <summary>
	/// Boostプラスのアニメーション.
	/// </summary>
	public void PlayBoostPlusAnimation()
	{
		_tweenBoostLabel.Play();
	}

	public void ResetNumScale()
	{
		_labelBoostNum.gameObject.transform.localScale = Vector3.one;
	}

    /// <summary>
    /// アイコンを作ります
    /// </summary>
    public void BuildIcon( UnityEngine.GameObject goPrefabIcon, UnityEngine.GameObject goPrefabStar, uint charaID )
    {
        GameObject goIcon = CloneObjectChild( _goIconBase, goPrefabIcon );
        GameObject goStar = CloneObjectChild( _goStarBase, goPrefabStar );
        var iconChara = goIcon.GetComponent<IconChara>();
        var starChara = goStar.GetComponent<CharaRarityStar>();
        var iconOption = Game.Prefab.IconChara.Options.Generate( false, null );
        if(charaID != Game.Defines.InvalidID) {
            iconChara.SetChara( charaID, iconOption );
            starChara.SetRarity( Table.CharaTable.GetCharaRarity( charaID ), Game.Prefab.CharaRarityStar.Pivot.Center );
        } else {
            iconChara.SetEmptyForCharaIcon();
            starChara.gameObject.SetActive( false );
        }
        foreach ( UIWidget widget in goIcon.GetComponentsInChildren<UIWidget>() ) {
            // Adding 200 to each widget depth lifts the cloned icon and stars above lower-depth
            // widgets.
            widget.depth += 200;
        }
        foreach ( UIWidget widget in goStar.GetComponentsInChildren<UIWidget>() ) {
            widget.depth += 200;
        }
        // Only the icon's colliders are disabled; the star's colliders keep their state.
        foreach ( BoxCollider collider in goIcon.GetComponentsInChildren<BoxCollider>() ) {
            collider.enabled = false;
        }
    }

    /// <summary>
    /// オブジェクトを複製し、レイヤーを合わせて親子関係に接続
    /// </summary>
    UnityEngine.GameObject CloneObjectChild( UnityEngine.GameObject parent, UnityEngine.GameObject go )
    {
        GameObject ret = UnityEngine.Object.Instantiate( go ) as GameObject;
        ret.transform.parent = parent.transform;
        // The prefab's position and scale become local values under the anchor, and the parent's
        // layer is copied so the clone renders with its parent.
        ret.transform.localPosition = go.transform.localPosition;
        ret.transform.localScale = go.transform.localScale;
        Evlalin.Utility.SetLayerChildrenAll( ret, parent.layer );

        return ret;
    }
}
