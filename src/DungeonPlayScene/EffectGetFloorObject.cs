/*
 * Animates a collected floor item (equipment, cookware, ingredient or gold) moving from its pickup
 * point to a fixed spot. Each SetFloorObject overload fills in the icon, frame, marks or gold text
 * and aims the position tween at targetPosition. Play places the effect and sets the tween's start
 * to the pickup point in the parent's local space. Icons are applied at once when the loader
 * returns an atlas, and otherwise arrive through the SetTexture callback.
 */
using UnityEngine;

using Evlalin;

namespace DungeonPlayScene
{
	public class EffectGetFloorObject : TweenEffect
	{
		public UISprite _iconSprite;
		public UISprite _baseSprite;
		public TweenPosition _tweenPosition;
		public UISprite _nutrientTypeSprite;
		public Animator _specialAnimator;
		public UILabel _goldLabel;
		private uint _id = Game.Defines.InvalidID;
		/// <summary>
		/// Destination in the parent's local space, used as the tween's to value for every item
		/// kind.
		/// </summary>
		private readonly Vector3 targetPosition = new Vector3(339, 465);

		public void SetFloorObject(uint id)
		{
			_id = id;
			UIAtlas atlas = Game.TextureLoader<Game.IconTextureLoader>.GetTexture(_id, SetTexture);
			if (atlas != null)
			{
				SetTexture(atlas, _id);
			}
			// Only equipment and cookware IDs get a rarity frame; other ID types leave the base
			// sprite as it was. Rarity must be 0 to 2 to index the arrays.
			switch (Table.ConvertID.GetIDType(_id))
			{
				case MinoType.IDType.EquipmentID:
				{
					string[] equipmentBaseSpriteName = { "EQPbase001", "EQPbase002", "EQPbase003" };
					_baseSprite.spriteName = equipmentBaseSpriteName[(int)Table.EquipmentTable.GetEquipmentRarity(_id)];
					break;
				}
				case MinoType.IDType.CookwareID:
				{
					string[] cookwareBaseSpriteName = { "CKWbase001", "CKWbase002", "CKWbase003" };;
					_baseSprite.spriteName = cookwareBaseSpriteName[(int)Table.CookwareTable.GetCookwareRarity(_id)];
					break;
				}
			}
			SetTweenPosition(targetPosition);
		}

		public void SetFloorObject(Ingredient ingredient)
		{
			_id = ingredient.GetIngredientID();
			UIAtlas atlas = Game.TextureLoader<Game.IconTextureLoader>.GetTexture(_id, SetTexture);
			if (atlas != null)
			{
				SetTexture(atlas, _id);
			}
			// The five quality grades get the event frame; any other grade uses the plain
			// ingredient frame.
			switch (Table.IngredientTable.GetIngredientGrade(_id))
			{
				case MinoType.IngredientGrade.Quality1:
				case MinoType.IngredientGrade.Quality2:
				case MinoType.IngredientGrade.Quality3:
				case MinoType.IngredientGrade.Quality4:
				case MinoType.IngredientGrade.Quality5:
				_baseSprite.spriteName = "INGbase_Event";
				break;
				default:
				_baseSprite.spriteName = "INGbase";
				break;
			}

			string[][] nutrientSpriteName = { new string[]{ "INGmarkMeat", "INGmarkMeat_High" }, new string[]{ "INGmarkFish", "INGmarkFish_High" }, new string[]{ "INGmarkVegeta", "INGmarkVegeta_High" }, new string[]{ "INGmarkBalance", "INGmarkBalance_High" } };
			// The good-nutrient type selects a row, so it must be 0 to 3. Column 0 always selects
			// the normal mark, never the _High one.
			_nutrientTypeSprite.spriteName = nutrientSpriteName[(int)Table.IngredientTable.GetGoodNutrientType(_id)][0];
			// The special animation is shown only for special ingredients and hidden otherwise, so
			// a reused instance does not keep it.
			_specialAnimator.gameObject.SetActive(ingredient.IsSpecial());
			SetTweenPosition(targetPosition);
		}

		public void SetFloorObject(Gold gold)
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			// The gold amount is formatted through program text entry 7.
			_goldLabel.text = dungeonCore.programText.GetText(7, false, gold.GetGold());
			SetTweenPosition(targetPosition);
		}

		private void SetTweenPosition(Vector3 position)
		{
			_tweenPosition.to = position;
			// Resetting before PlayForward restarts the tween from its from value each time an
			// item is shown.
			_tweenPosition.ResetToBeginning();
			_tweenPosition.PlayForward();
		}

		private void SetTexture(UIAtlas atlas, uint id)
		{
			_iconSprite.atlas = atlas;
			_iconSprite.spriteName = Table.ConvertID.ToString(id) + "icon";
		}

		public override void Play(Vector3 position)
		{
			base.Play(position);
			// The world pickup position is converted into the parent's local space, so from and to
			// are in the same coordinates.
			_tweenPosition.from = transform.parent.worldToLocalMatrix.MultiplyPoint(position);
		}
	}
}
