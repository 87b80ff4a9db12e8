/*
 * Shows a character's rarity as star art. Awake looks up the child sprite
 * "Sprite_Chara_Rarity_Star" once, and each SetRarity call then builds that sprite's name from the
 * rarity and a pivot layout; if the child is missing, SetRarity still checks its arguments but
 * changes nothing.
 */
using UnityEngine;
using Evlalin;

namespace Game
{
namespace Prefab
{
	/// <summary>
	/// ☆表示用クラス（ガチャ＆マイページ用）
	/// </summary>
	public class CharaRarityStar : MonoBehaviour
	{
		/// <summary>
		/// ピボット情報
		/// </summary>
		public	enum	Pivot
		{
			Center	= 0,	//	中央（左右対称に☆が上に表示される)
			Left,			//	左　（左詰めで☆が上に配置される）
			Max
		}

		#region public 変数

		#endregion

		#region private 変数
		/// <summary>
		/// キャラのレアリティスプライト
		/// </summary>
		private UISprite _sprite;
		#endregion

		#region MonoBehaviour
		void Awake()
		{
			Transform _tf_chara_rarity_star = gameObject.transform.FindChild("Sprite_Chara_Rarity_Star");
			if( _tf_chara_rarity_star != null )
			{
				_sprite = _tf_chara_rarity_star.gameObject.GetComponent<UISprite>();
			}
		}

		void Update()
		{
		}
		#endregion

		#region 外部からのイベントメソッド
		/// <summary>
		/// キャラのレアリティセット
		/// </summary>
		/// <param name='rarity'>レアリティ</param>
		public void SetRarity( MinoType.CharaRarity rarity, Pivot pivot = Pivot.Center )
		{
			// An out-of-range rarity or pivot is logged in red and the call returns without
			// touching the sprite.
			if( rarity >= MinoType.CharaRarity.Max)
			{
				Evlalin.Debug.LogFormat(
					"<color=red>Game.Prefab.CharaRarityStar.SetRarity() 不正なキャラレアリティです。-> {0}</color>",
					rarity
				);
				return;
			}

			if( pivot >= Pivot.Max )
			{
				Evlalin.Debug.LogFormat(
					"<color=red>Game.Prefab.CharaRarityStar.SetRarity() 不正なピボットです。-> {0}</color>",
					pivot
				);
				return;
			}

			if( _sprite != null )
			{
				// The pivot indexes this two-entry array, and the guard above keeps it at 0 or 1;
				// for example, a rarity with enum value 2 and Pivot.Left give
				// "Chara_Rarity_Star_Left_03".
				string[]	format =
				{
					"Chara_Rarity_Star_Center_{0:00}",	//	中央
					"Chara_Rarity_Star_Left_{0:00}",	//	左配置
				};

				//	ファイル名生成
				_sprite.spriteName = string.Format( format[ (int)pivot ], (int)rarity + 1 );	//	実際は定義が0から始まっているので、+1している
			}
		}
		#endregion
	}
}

}
