/*
 * Fills one limit-break food item for a given character and picks which status view to show. Set
 * reads recipe 0 and decides whether the decision button may be enabled. It stores that decision
 * in _bButtonEnabled and enables the button at once; SetButtonEnable applies the stored value
 * afterwards. For a valid character exactly one status view ends up shown, chosen in a fixed
 * priority order.
 */
using System;
using UnityEngine;
using Game;

namespace RestaurantFoodSelectScene
{
	public class ItemRelease : MonoBehaviour
	{
		#region - SerializeField -

		[SerializeField]
		private Game.Utility.SpriteFood _spriteFood;

		[SerializeField]
		private GameObject _newMark;

		[SerializeField]
		private UILabel _labelFoodName;

		[SerializeField]
		private Ingredient _ingredient;

		[SerializeField]
		private UIButton _buttonDecesion;


		[SerializeField]
		private GameObject _viewNoneUse		= null;
		[SerializeField]
		private GameObject _viewNotMaxLevel	= null;
		[SerializeField]
		private GameObject _viewNotEnough		= null;
		[SerializeField]
		private GameObject _viewPossibleLimitBreak	= null;
		[SerializeField]
		private GameObject _viewAlreadyLimitBreak	= null;
		[SerializeField]
		private GameObject _spriteMask	= null;

		#endregion

		#region - Var -

		[NonSerialized]
		public uint _foodID = Defines.InvalidID;

		#endregion

		/// <summary>
		/// 開始時
		/// </summary>
		void Start()
		{
		}

		#region -

		/// <summary>
		/// Same sum as Ingredient.GetNum: normal plus HQ stock, or 0 when the ingredient has no
		/// entry.
		/// </summary>
		private int GetNum( uint ingredientID )
		{
			int result = 0;
			if( Backup.BackupData.myIngredientInfo.IsExistIngredientID( ingredientID ) )
			{
				result += Backup.BackupData.myIngredientInfo.GetMyIngredientNumNormal( ingredientID );
				result += Backup.BackupData.myIngredientInfo.GetMyIngredientNumHQ( ingredientID );
			}
			return result;
		}

		/// <summary>
		/// Covers the five status views but not _spriteMask.
		/// </summary>
		private void SetActiveForAllLabel( bool enable )
		{
			_viewNoneUse.SetActive( enable );
			_viewNotEnough.SetActive( enable );
			_viewNotMaxLevel.SetActive( enable );
			_viewPossibleLimitBreak.SetActive( enable );
			_viewAlreadyLimitBreak.SetActive( enable );
		}

		#endregion

		private bool _bButtonEnabled = true;
		public void Set( uint foodID, Character chara )
		{
			_foodID = foodID;
			Backup.BackupData.FoodInfo foodData = Backup.BackupData.foodInfo;

			_labelFoodName.text = Table.FoodTable.GetName( _foodID );

			_spriteFood._isDelay = true;
			_spriteFood.SetSprite(_foodID);
			_newMark.SetActive( foodData.GetFoodNewMark( _foodID ) );

			// レシピ
			// リリースレシピは 0 を使用する
			Table.FoodTable.RecipeInfo recipe = Table.FoodTable.GetRecipeInfo( _foodID, 0 );
			bool isSatisfiedRecipe = _ingredient.Set( recipe._ingredientID.value, recipe._num.value, true);// 所持数が足りていて、キャラが条件を満たしている
			// Kept apart from the row result so the not-enough view can be chosen after the
			// limit-break food check.
			bool isHaveEnoughIngridient = GetNum( recipe._ingredientID.value ) >= recipe._num.value;

			_buttonDecesion.isEnabled = true;
			
			uint characterID = chara.charaID;
			if( characterID != Defines.InvalidID )
			{
				bool isMaxLevel = chara.level == Table.CharaTable.GetMaxLevel( characterID ); 
				bool isLimitBreakFood = _foodID == Table.CharaTable.GetLimitBleakFoodID( characterID );

				// The recipe stays satisfied only when the stock suffices, this food is the
				// character's limit-break food and the character is at max level.
				if( isSatisfiedRecipe )
				{
					if ( !isLimitBreakFood || !isMaxLevel )
					{
						isSatisfiedRecipe = false;

					}
				}

				_bButtonEnabled = isSatisfiedRecipe;

				// All views are hidden first, and each return below leaves one shown. Priority:
				// wrong food (masked, already-broken or not-usable view), then not enough stock,
				// then not max level, then possible. Example: the right food with enough stock at
				// level 49 of max 50 shows only the not-max-level view, and the button is
				// disabled.
				_viewNoneUse		.SetActive( false );
				_viewNotEnough		.SetActive( false );
				_viewNotMaxLevel	.SetActive( false );
				_viewPossibleLimitBreak	.SetActive( false );
				_viewAlreadyLimitBreak	.SetActive( false );
				_spriteMask.SetActive( false );

				// この料理はリミットブレイクじゃない		== 使えない
				if( !isLimitBreakFood )
				{
					if ( Table.CharaTable.IsLimitBrokeChara( characterID ) )
					{
						_viewAlreadyLimitBreak.SetActive( true );
					}
					else
					{
						_viewNoneUse.SetActive( true );
					}
					_spriteMask.SetActive( true );
					return;
				}
				// 材料足りない
				if ( !isHaveEnoughIngridient )
				{
					_viewNotEnough.SetActive( true );
					return;
				}
				// レベルマックスじゃない
				if ( !isMaxLevel )
				{
					_viewNotMaxLevel.SetActive( true );
					return;
				}
				// .. いける？
				if( isSatisfiedRecipe )
				{
					_viewPossibleLimitBreak.SetActive( true );
				}
			}
			else
			{
				// Without a valid character only the not-usable view shows under the mask, and the
				// button is disabled once SetButtonEnable runs.
				SetActiveForAllLabel( false );
				_viewNoneUse		.SetActive( false );
				_viewNotMaxLevel	.SetActive( false );
				_viewNoneUse		.SetActive( true );
				_spriteMask.SetActive( true );
				_bButtonEnabled = false;
			}

		}

		public void SetButtonEnable()
		{
			bool isEnable = _bButtonEnabled;
			_buttonDecesion.isEnabled = isEnable;
		}
	}
}
