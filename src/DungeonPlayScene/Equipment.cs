/*
 * An equipment drop on the grid that shows an icon, a rarity-based base sprite and an appear tween
 * with a drop sound. A tap raises Taped, and an info balloon stays up for as long as a long press
 * lasts. SetEquipment marks the object not ready until SetTexture has applied the icon atlas. The
 * manager's IsReady reads that flag to tell when every placed object has its icon.
 */
using Evlalin;
using Game;
using Game.Prefab;
using UnityEngine;

namespace DungeonPlayScene
{
	public class Equipment : FloorObject
	{
		const float baloonOffset = 70.0f;

		public delegate void TapEventHandler( Equipment equipment );

		public UISprite _iconSprite;
		public UISprite _baseSprite;

		public GameObject _appearTweenObject;

		public event TapEventHandler Taped;

		uint _equipmentID;
		int _qualityValue;

		BundleTween _appearBundleTween;

		#region Unity Method
		protected override void Awake() {
			
			base.Awake();

			_appearBundleTween = new BundleTween( _appearTweenObject );
		}

		protected override void Start() {
			base.Start();
		}

		protected override void Update() {
			base.Update();
		}
		#endregion

		#region Public Method
		public void SetEquipment( uint equipmentID, int qualityValue ) {

			string[] SpriteName = { "EQPbase001", "EQPbase002", "EQPbase003" };

			// Stays false until SetTexture runs. That happens either just below, when the atlas
			// comes back non-null, or whenever the loader calls the SetTexture callback it was
			// given.
			_ready = false;

			_equipmentID = equipmentID;
			_qualityValue = qualityValue;

			UIAtlas atlas = TextureLoader<IconTextureLoader>.GetTexture( _equipmentID, SetTexture );
			if ( atlas != null ) {
				SetTexture( atlas, _equipmentID );
			}

			// The rarity value is used directly as an index, so it must fall in 0..2 to pick one
			// of the three base sprites.
			_baseSprite.spriteName = SpriteName[ (int)Table.EquipmentTable.GetEquipmentRarity( _equipmentID ) ];
			
		}

		public uint GetEquipmentID() {
			return _equipmentID;
		}

		public int GetQualityValue() {
			return _qualityValue;
		}

		public void Appear() {
			SetVisible( true );
			_appearBundleTween.Play();
			SoundManager.PlaySE( "SE_DUNGEON_MONSTER_DROP_FOODSTUFF" );
		}
		#endregion

		#region Private Method
		void SetTexture( UIAtlas atlas, uint equipmentID ) {
			_iconSprite.atlas = atlas;
			_iconSprite.spriteName = Table.ConvertID.ToString( equipmentID ) + "icon";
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

			BalloonEquipment balloon = core.ShowBalloon( Defines.BalloonType.EquipmentInfo ) as BalloonEquipment;
			balloon.SetParameter( _equipmentID, _qualityValue );

			// Takes a point 70 local units above the object in world space and subtracts the
			// root's position, so the balloon is placed relative to the scene root.
			Vector3 position = transform.TransformPoint( 0, baloonOffset, 0 ) - transform.root.position;
			balloon.SetPosition( position.x, position.y );

		}

		protected override void OnLongPressRelease() {

			DungeonCore core = DungeonCore.Instance;

			base.OnLongPressRelease();

			// Closes whatever balloon OnLongPressStart opened, so the info shows only while the
			// finger is held.
			core.CloseBalloon();

		}
		#endregion
	}
}
