/*
 * An ingredient drop on the grid. It shows its icon, a base sprite chosen by grade, a
 * nutrient-type mark and, for special ingredients, an extra animator. SetIngredient marks it not
 * ready until SetTexture has applied the icon atlas. A tap raises Taped, and a long press shows an
 * info balloon until release.
 */
using Evlalin;
using Game;
using Game.Prefab;
using System;
using UnityEngine;

namespace DungeonPlayScene
{
	public class Ingredient : FloorObject
	{
		#region Delegate
		public delegate void TapEventHandler( Ingredient ingredient );
		const float baloonOffset = 70.0f;
		#endregion

		#region Field
		public UISprite _iconSprite;
		public UISprite _nutrientTypeSprite;
		public UISprite _baseSprite;

		public GameObject _appearTweenObject;

		public Animator _specialAnimator;

		public event TapEventHandler Taped;

		uint _ingredientID;
		bool _special;

		BundleTween _appearBundleTween;

		/// <summary>
		/// One row per good-nutrient type, indexed by that type's int value; SetIngredient only
		/// uses column 0, the plain mark.
		/// </summary>
		readonly string[][] nutrientTypeSpriteNames = { new string[] { "INGmarkMeat", "INGmarkMeat_High" }, 
												   new string[] { "INGmarkFish", "INGmarkFish_High" }, 
												   new string[] { "INGmarkVegeta", "INGmarkVegeta_High" }, 
												   new string[] { "INGmarkBalance", "INGmarkBalance_High" } };
		#endregion

		#region Unity Method
		protected override void Awake() {

			base.Awake();

			_appearBundleTween = new BundleTween( _appearTweenObject );

			// Starts hidden; SetVisible later turns it on only for special ingredients.
			_specialAnimator.gameObject.SetActive( false );
		}

		protected override void Start() {
			base.Start();
		}

		protected override void Update() {
			base.Update();
		}
		#endregion

		#region Public Method
		public void SetIngredient( uint ingredientID, bool special ) {

			// Cleared until SetTexture has set the icon, whether that happens just below or when
			// the loader invokes the callback.
			_ready = false;

			_ingredientID = ingredientID;
			_special = special;

			UIAtlas atlas = TextureLoader<IconTextureLoader>.GetTexture( _ingredientID, SetTexture );
			if ( atlas != null ) {
				SetTexture( atlas, _ingredientID );
			}

			// Grades Quality1 through Quality5 get the event base sprite; any other grade gets the
			// plain one.
			switch( Table.IngredientTable.GetIngredientGrade( ingredientID ) ) {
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

			// The nutrient type must fall in 0..3 to index one of the four rows.
			_nutrientTypeSprite.spriteName = nutrientTypeSpriteNames[ (int)Table.IngredientTable.GetGoodNutrientType( _ingredientID ) ][ 0 ];

			// Re-applies the current visibility so the special animator picks up the new _special
			// flag without showing or hiding the object.
			SetVisible( IsVisible() );
		}

		public uint GetIngredientID() {
			return _ingredientID;
		}

		public bool IsSpecial() {
			return _special;
		}

		public override void SetVisible( bool visible ) {
			base.SetVisible( visible );
			// On every call the animator's active state follows _special, whatever the visible
			// argument is.
			_specialAnimator.gameObject.SetActive( _special );
		}

		public void Appear() {
			SetVisible( true );
			_appearBundleTween.Play();
			SoundManager.PlaySE( "SE_DUNGEON_MONSTER_DROP_FOODSTUFF" );
		}
		#endregion

		#region Private Method
		void SetTexture( UIAtlas atlas, uint ingredientID ) {
			_iconSprite.atlas = atlas;
			_iconSprite.spriteName = Table.ConvertID.ToString( ingredientID ) + "icon";
			_ready = true;
		}
		#endregion

		#region FloorObject Method
		protected override void OnTap() {
			base.OnTap();

			if ( Taped != null ) {
				Taped( this );
			}

		}

		protected override void OnLongPressStart() {

			DungeonCore core = DungeonCore.Instance;

			base.OnLongPressStart();

			BalloonIngredient balloon = core.ShowBalloon( Defines.BalloonType.IngredientInfo ) as BalloonIngredient;
			balloon.SetParameter( _ingredientID, _special );

			// Places the balloon 70 local units above the ingredient, relative to the scene root.
			Vector3 position = transform.TransformPoint( 0, baloonOffset, 0 ) - transform.root.position;
			balloon.SetPosition( position.x, position.y );

		}

		protected override void OnLongPressRelease() {

			DungeonCore core = DungeonCore.Instance;

			base.OnLongPressRelease();

			core.CloseBalloon();

		}

		#endregion
	}
}
