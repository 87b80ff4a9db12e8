/*
 * Shows one ingredient, cookware or spice icon with an optional count. Set picks the sprite by ID
 * type, loads its atlas, resets the rotation and restores the cached start position. OnAction
 * starts a spin that Update runs after an optional wait while moving the sprite back towards y 0.
 */
using UnityEngine;
using Evlalin;
using Table;
using MinoType;

namespace RestaurantCookScene
{
#pragma warning disable 0168		// 変数宣言の警告非表示
#pragma warning disable 0219		// 変数代入の警告非表示
#pragma warning disable 0414		// 変数使用の警告非表示

public class MaterialObj : MonoBehaviour
{
	/// <summary>
	/// _goCenter and _goSprite are turned in opposite directions by AddRotate.
	/// </summary>
	[SerializeField] private GameObject _goCenter;
	[SerializeField] private GameObject _goSprite;
	[SerializeField] private GameObject _goNumber;
	[SerializeField] private Animator _anime;

	// リソース
	[SerializeField] private UISprite[] _spriteMaterials = new UISprite[(int)Material.Max];//0～2番

	[SerializeField] private UILabel _labelNumber;

	/// <summary>
	/// Running Z angle in degrees, reset to 0 by each Set.
	/// </summary>
	private float _defRotZ;

	private float _actionWait;
	private bool _bAction;

	private Vector3 _defLocalPos;
	private bool _bGetDepPos;

	// 素材種類
	private enum Material
	{
		Indredient,
		Cookware,
		Spices,

		Max
	};

	void Update ()
	{
		if(_bAction)
		{
			if(_actionWait > 0)
			{
				_actionWait -= Time.deltaTime;
			}
			else
			{
				// Spins at 320 degrees per second.
				this.AddRotate( 320.0f * Time.deltaTime );
				Vector3 loc = _goSprite.transform.localPosition;
				// While the sprite is below y 0 it moves by minus _defLocalPos.y over 1.5 per
				// second, less one unit per second; e.g. a start of y -30 gives +20 and -1, so it
				// rises 19 units per second. On reaching 0 it is clamped there and the action
				// ends.
				if(loc.y < 0)
				{
					loc.y -= (_defLocalPos.y / 1.5f) * Time.deltaTime;

					loc.y -= Time.deltaTime;
					if(loc.y >= 0)
					{
						loc.y = 0;
						_bAction = false;
					}

					_goSprite.transform.localPosition = loc;
				}
			}
		}
	}

	/**
	* @brief マテリアル表示の設定
	*
	* @param materialID	[in] マテリアルID
	* @param count		[in] 表示個数
	* 
	*/
	public void Set (ValueUInt materialID, int count, float defRot)
	{
		_bAction = false;

		// まずはすべて消す
		foreach (UISprite obj in this._spriteMaterials)
		{
			obj.gameObject.SetActive(false);
		}

		//表示切り替え
		int type = (int)Material.Spices;
		// IDs other than cookware or ingredient keep the Spices slot; an invalid ID shows the
		// Spices sprite with no art change.
		if(materialID.value != Game.Defines.InvalidID)
		{
			switch(Table.ConvertID.GetIDType(materialID.value))
			{
			case IDType.CookwareID:		type = (int)Material.Cookware;		break;
			case IDType.IngredientID:	type = (int)Material.Indredient;	break;
			}

			//テクスチャ差し替え
			this._spriteMaterials[type].atlas = GetAtlas( materialID.value );
			this._spriteMaterials[type].spriteName = Table.ConvertID.ToString(materialID.value) + "icon";
		}

		//表示位置を決定
		this._spriteMaterials[type].gameObject.SetActive(true);

		_defRotZ = 0.0f;
		AddRotate( defRot );

		// The start position is cached only on the first Set, so later calls reset to the same
		// place even after the sprite has moved.
		if(!_bGetDepPos)
		{
			_defLocalPos = _goSprite.transform.localPosition; 
			_bGetDepPos = true;
		}
		_goSprite.transform.localPosition = _defLocalPos;


		//個数を表示
		if(count > 1)
		{
			_goNumber.SetActive(true);
			_labelNumber.text = count.ToString();
		}
		else
		{
			_goNumber.SetActive(false);
		}
	}

	// アクティブにする
	public void SetActive (bool bActive)
	{
		this.gameObject.SetActive(bActive);
	}

	// 動く
	public void OnAction (float waitTime = 0)
	{
		_actionWait = waitTime;
		_bAction = true;
	}

	// 動いているか
	public bool IsAction ()
	{
		return _bAction;
	}
	
	// アニメーション再生
	public void PlayAnimation (string animeName)
	{
		_anime.Play(animeName);
	}

	// アニメーション再生中か
	public bool IsPlay()
	{
		// Checks layer 0 only; it reports false once the current state has run through once.
		return ( _anime.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f );
	}

	// ｚを回転させる
	private void AddRotate (float rot)
	{
		_defRotZ += rot;

		// The sprite gets the negative angle, so its local rotation cancels the center's.
		_goCenter.transform.localRotation = Quaternion.Euler(0.0f,0.0f,_defRotZ);
		_goSprite.transform.localRotation = Quaternion.Euler(0.0f,0.0f,-_defRotZ);
	}

	// アトラスの読み込み
	private UIAtlas GetAtlas (uint tableID)
	{
		// SetTexture is passed as the loader's callback for this table ID.
		return Game.TextureLoader<Game.IconTextureLoader>.GetTexture(tableID, SetTexture, true);		// テクスチャを差し替える
	}

	// テクスチャの設定
	private void SetTexture (UIAtlas atlas, uint tableID)
	{
		int type;

		switch(Table.ConvertID.GetIDType(tableID))
		{
		case IDType.CookwareID:		type = (int)Material.Cookware;		break;
		case IDType.IngredientID:	type = (int)Material.Indredient;	break;
		// Any other ID type is ignored here, so the Spices slot is never updated through this
		// path.
		default:	return;
		}

		this._spriteMaterials[type].atlas = atlas;
	}
}

}
