/*
 * Fills one bonus-score row and can start its animation. The title text comes from a ProgramText
 * indexed by the score type, and the mark sprite name comes from a table indexed the same way.
 * Depending on the type, Set shows either the plus block or the multiplier block. A caller can
 * start a clip through Set or PlayAnimation, then poll IsPlay until layer 0's normalized time
 * reaches 1.
 */
using UnityEngine;
using Evlalin;

namespace RestaurantCookScene
{
	public class Score : MonoBehaviour
	{
		readonly ProgramText[] ScoreNamesNo = {	ProgramText.Txt29002,
												ProgramText.Txt29007,
												ProgramText.Txt29008,
												ProgramText.Txt29009,
												ProgramText.Txt29010,
												ProgramText.Txt29011 };
		/// <summary>
		/// Indexed by (int)type, so the order must match the ScoreType values, and a type value of
		/// 6 or more throws IndexOutOfRangeException.
		/// </summary>
		readonly string[] MarkNames = {	"Bonus_Mark_FoodNutrient",
										"Bonus_Mark_Kirakira",
										"Bonus_Mark_Spices",
										"Bonus_Mark_CookingWare",
										"Bonus_Mark_Chara",
										"Bonus_Mark_Originality" };

		///<summary>ボーナス名ラベル</summary>
		[SerializeField] UILabel _labelTitle = null;
		///<summary>マークのスプライト</summary>
		[SerializeField] UISprite _spriteMark = null;
		///<summary>アニメーション処理</summary>
		[SerializeField] Animator _anime = null; 
		///<summary>プラスのボーナス時に表示するオブジェクト</summary>
		[SerializeField] GameObject _goPlus = null;
		///<summary>通常ボーナス(プラス)用のラベル</summary>
		[SerializeField] UILabel _labelPlus = null;
		///<summary>プラスボーナス用の数値</summary>
		[SerializeField] UILabel _labelPlusNumber = null;
		///<summary>倍率のボーナス時に表示するオブジェクト</summary>
		[SerializeField] GameObject _goMultiply = null;
		///<summary>倍率ボーナス用の数値</summary>
		[SerializeField] UILabel _labelMultiplyNumber = null;

		// Use this for initialization
		void Start()
		{

		}

		// Update is called once per frame
		void Update()
		{

		}

		///<summary>UIセットする</summary>
		public void Set(Root.ScoreType type, int score, bool bIn, Evlalin.ProgramText _programText, bool bSetAnime = true)
		{
			// The enum's numeric value is passed straight to GetText as the text ID, so the text
			// table must be laid out in the same order as ScoreType.
			_labelTitle.text = _programText.GetText((uint)type);
			_spriteMark.spriteName = MarkNames[(int)type];

			//スコア種別で表示切り替え
			_goPlus.SetActive(false);
			// Both blocks are hidden first, so a type not listed in the switch below shows neither
			// block.
			_goMultiply.SetActive(false);
			switch (type)
			{
				case Root.ScoreType.FoodNutrient:
				case Root.ScoreType.HQFoodBonus:
				case Root.ScoreType.CookwareBonus:
				case Root.ScoreType.CharaBonus:
					// FoodNutrient shows only the number, with the plus label hidden; the other
					// three plus types show both.
					bool bHide = type == Root.ScoreType.FoodNutrient;
					_goPlus.SetActive(true);
					_labelPlus.gameObject.SetActive(!bHide);
					_labelPlusNumber.text = score.ToString();
					break;
				case Root.ScoreType.SpicesBonus:    //薬効
				case Root.ScoreType.Originality:    //オリジナリティ
					_goMultiply.SetActive(true);
					_labelMultiplyNumber.text = score.ToString();
					break;
			}
			
			// When bSetAnime is true, type value 0 always plays Bonus_Wait. Any other type plays
			// Bonus_In when bIn is true and Bonus_Flash otherwise.
			if (bSetAnime)
			{
				//アニメを再生	点灯or往復
				PlayAnimation((int)type == 0 ? "Bonus_Wait" : (bIn ? "Bonus_In" : "Bonus_Flash"));
			}
		}

		///<summary>アニメーションする</summary>
		public void PlayAnimation(string animeName)
		{
			// Plays on the Animator's default layer from the state's start; IsPlay reads layer 0
			// to tell when it has finished.
			_anime.Play(animeName);
		}

		///<summary>アニメーションが再生中かどうか</summary>
		public bool IsPlay()
		{
			//正規化された時間を取得
			return _anime.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f;
		}
	}
}
