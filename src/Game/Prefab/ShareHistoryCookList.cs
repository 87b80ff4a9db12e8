/*
 * Shows one cooked food in the restaurant share history list: picture, name, nutrient count,
 * price, nutrient base sprite and sold-out mark. SetInfo can be called repeatedly. The first call
 * creates the auto-skill icon and later calls reuse it. Balloon open and close messages from that
 * icon arrive at this object's two callback methods, which forward them to the root share history
 * window.
 */
using UnityEngine;

namespace Game.Prefab
{
public class ShareHistoryCookList : MonoBehaviour
{
	[SerializeField]	[Tooltip("")]	private WindowRestaurantShareHistory _rootScript;
	[Header( "●Prefab Property")]
	[SerializeField]	[Tooltip("")]	public GameObject	_prefabAutoSkillIcon;

	[Header( "●Object Property")]
	[SerializeField]	[Tooltip("")]	public GameObject	_objectRootAutoskill;
	
	[SerializeField]	[Tooltip("")]	public	Game.Utility.SpriteFood	_componentFood;
	[SerializeField]	[Tooltip("")]	public	UISprite	_spriteSoldOut;
	[SerializeField]	[Tooltip("")]	public	UISprite	_spriteNutrientBase;
	[SerializeField]	[Tooltip("")]	public	UILabel		_labelNutrientNum;
	[SerializeField]	[Tooltip("")]	public	UILabel		_labelFoodName;
	[SerializeField]	[Tooltip("")]	public	UILabel		_labelPrice;
	

	[System.NonSerialized]	private uint		_foodID;
	[System.NonSerialized]	private IconCharaAutoSkill	_componentIconAutoSkill;

	/// <summary>
	/// Vertical offset given to the auto-skill icon's balloon.
	/// </summary>
	[SerializeField][Tooltip("")]	private float	_BalloonOffsetPosY = 50;

	/// <summary>
	/// Opens the balloon chara auto skill callback.
	/// </summary>
	public void OpenBalloonCharaAutoSkillCallback( IconBase.ParameterForBalloon param )
	{
		// Called by message from the auto-skill icon; the window that owns the balloon handles it.
		_rootScript.OpenBalloonAutoSkill( param );
	}

	/// <summary>
	/// Closes the balloon chara auto skill callback.
	/// </summary>
	public void CloseBalloonCharaAutoSkillCallback()
	{
		_rootScript.CloseBalloonAutoSkill();
	}

	/// <summary>
	/// Sets the info.
	/// </summary>
	/// <param name="foodID">Food I.</param>
	public void SetInfo( uint foodID, int nutrientNum, bool isSoldOut )
	{
		_foodID = foodID;

		// 未設定なら即生成
		if( _componentIconAutoSkill == null )
		{
			// autoskill
			{
				GameObject clone = (GameObject)Instantiate(_prefabAutoSkillIcon);
				
				//親子関係を設定
				clone.transform.SetParent( _objectRootAutoskill.transform, false );
				//レイヤー設定
				Evlalin.Utility.SetLayerChildrenAll( clone, _objectRootAutoskill.layer );
				
				//コンポーネント設定
				_componentIconAutoSkill = clone.GetComponent<IconCharaAutoSkill>();
				// メッセージ設定
				_componentIconAutoSkill.SetMessageParameter( this.gameObject, "OpenBalloonCharaAutoSkillCallback", "CloseBalloonCharaAutoSkillCallback" );
				// バルーン位置設定
				_componentIconAutoSkill.SetOffsetToBalloon( _BalloonOffsetPosY );

				// If the clone has a LongPress component, its press time is set to 0.25 seconds;
				// without one, the icon is used as is.
				Evlalin.LongPress longPress = clone.GetComponent<Evlalin.LongPress>();
				if(null != longPress)
				{
					longPress._pressTimeActionSecond = 0.25f;
				}
			}
		}

		// autoskill
		{
			//スキルID取得
			uint skillID = Table.FoodTable.GetCharaAutoSkill( foodID );
			// A skill ID of 0 is treated as missing: a warning is logged and the auto-skill
			// table's ID at index 0 is used instead.
			if( skillID == 0 )
			{
				Evlalin.Debug.LogWarning( "Invalid Chara Skill ID !! -> [" + skillID + "]" );
				skillID = Table.CharaAutoSkillTable.GetID( 0 );	// テスト表示用IDを代用
			}
			
			//コンポーネントにスキル情報を設定
			_componentIconAutoSkill.SetParamater( skillID, null );	//自動スキルはオプションの0のみ.
			
			// Icon
			UISprite spriteIcon = _componentIconAutoSkill.transform.FindChild("Sprite_Autoskill_Icon").GetComponent<UISprite>();
			spriteIcon.depth = 151;	// 吹き出し側が150にしているが、なぜかそれより上にくるので下げる。
		}
		
		//料理スプライト
		_componentFood.SetSprite( foodID );
		
		//料理名
		_labelFoodName.text = Table.FoodTable.GetName( foodID );
		
		//栄養数
		_labelNutrientNum.text = nutrientNum.ToString();

		//価格
		_labelPrice.text = Table.FoodTable.GetCellPrice(foodID).ToString();

		//基本系
		switch( Table.FoodTable.GetGoodNutrientType( foodID ) )
		{
		// Nutrient types not listed here leave the previous sprite name in place.
		case MinoType.GoodNutrientType.Vegeta:
			_spriteNutrientBase.spriteName = "Nutrient_Share_Vegeta";
			break;
		case MinoType.GoodNutrientType.Fish:
			_spriteNutrientBase.spriteName = "Nutrient_Share_Fish";
			break;
		case MinoType.GoodNutrientType.Meat:
			_spriteNutrientBase.spriteName = "Nutrient_Share_Meat";
			break;
		case MinoType.GoodNutrientType.Balance:
			_spriteNutrientBase.spriteName = "Nutrient_Share_Balance";
			break;
		}

		// The sold-out mark is shown or hidden on every call, so a reused row never keeps the
		// state from earlier data.
		_spriteSoldOut.gameObject.SetActive( isSoldOut );
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}

}
