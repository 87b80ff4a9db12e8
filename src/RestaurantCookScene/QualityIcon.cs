/*
 * Sets a food's quality icon, effect sprites and entry animation from its FoodGrade, which serves
 * as the index into three parallel name tables.
 */
using UnityEngine;
using Table;
using MinoType;

namespace RestaurantCookScene
{
#pragma warning disable 0168		// 変数宣言の警告非表示
#pragma warning disable 0219		// 変数代入の警告非表示
#pragma warning disable 0414		// 変数使用の警告非表示

public class QualityIcon : MonoBehaviour {
	/// <summary>
	/// Grades 0 and 1 have no icon name, and grades 0 to 2 have no effect name.
	/// </summary>
	private readonly string[] SpriteIconNames =
	{
		null,//alert
		null,
		"Quality2",
		"Quality3",
		"Quality4",
		"Quality5",
	};
	private readonly string [] SpriteEffectNames =
	{
		null,//アラート
		null,
		null,
		"Comp_Eff_Flash_Quality3",
		"Comp_Eff_Flash_Quality4",
		"Comp_Eff_Flash_Quality4",
	};
	private readonly string[] AnimationNames =
	{
		"Quality_Icon_In_1",//アラート
		"Quality_Icon_In_1",//普通1
		"Quality_Icon_In_2",//普通2
		"Quality_Icon_In_3",//上等
		"Quality_Icon_In_4",//特上
		"Quality_Icon_In_5",//至高
	};
	
	void Start () 
	{
	}
	
	void Update ()
	{
	}
	
	public void Set(uint foodID)
	{
		FoodGrade grade = FoodTable.GetFoodGrade( foodID );
		UISprite sprite = GetComponent<UISprite>();
		Animator animator = GetComponent<Animator>();
		// The search includes this object's own UISprite, so the loop skips it and gives the
		// effect name only to the others.
		UISprite[] effectSprites = GetComponentsInChildren<UISprite>();
		
		sprite.spriteName = SpriteIconNames[(int)grade];
		for(int i=0;i<effectSprites.Length;++i)
		{
			if(sprite!=effectSprites[i])
				effectSprites[i].spriteName = SpriteEffectNames[(int)grade];
		}
		// The grade must lie from 0 to 5 to index these arrays.
		animator.Play( AnimationNames[(int)grade] );
	}
}
}
