/*
 * An item drop on the grid that also carries static helpers for the item's skill. Each helper
 * walks the item table's skill parts, skipping parts whose chara-skill-parts ID is invalid. They
 * either collect effect resources, collect buff IDs, or build and queue a playable action set. The
 * instance shows the item icon and raises Taped on tap. A long press opens either the use-item
 * window or an info balloon, depending on the user's item-shortcut setting.
 */
using Evlalin;
using Game;
using Game.Prefab;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DungeonPlayScene
{
	public class Item : FloorObject
	{
		#region Delegate
		public delegate void TapEventHandler( Item item );
		const float baloonOffset = 70.0f;
		#endregion

		#region Field
		public UISprite _itemSprite;

		public GameObject _appearTweenObject;

		public event TapEventHandler Taped;

		uint _itemID;

		BundleTween _appearBundleTween;
		#endregion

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
		public void SetItem( uint itemID ) {
			// Readiness is cleared until SetTexture applies the icon, either just below or through
			// the loader's callback.
			_ready = false;
			_itemID = itemID;

			UIAtlas atlas = TextureLoader<IconTextureLoader>.GetTexture( _itemID, SetTexture );
			if ( atlas != null ) {
				SetTexture( atlas, _itemID );
			}
		}

		public uint GetItemID() {
			return ( _itemID );
		}

		public static Action.EffectResourceData[] GetSkillEffectResourceData( uint itemID ) {

			// Returns an empty array for the invalid ID. Otherwise it concatenates effect data
			// from each valid skill part in table order, and logs and leaves out any part for
			// which the generator returns null.
			List<Action.EffectResourceData> effectResourceDatas = new List<Action.EffectResourceData>();

			// アイテムが未設定
			if ( itemID == Game.Defines.InvalidID ) {
				return effectResourceDatas.ToArray();
			}

			for( int i = 0; i < Table.ItemTable.GetSkillPartsNum( itemID ); ++i ) {
				Table.ItemTable.SkillPartsInfo skillPartsInfo = Table.ItemTable.GetSkillPartsInfo( itemID, i );

				if ( skillPartsInfo._charaSkillPartsID.value != Game.Defines.InvalidID ) {
					Action.EffectResourceData[] resourceDatas = CharaSkillPartsGenerator.GetSkillEffectResourceData( skillPartsInfo._charaSkillPartsID.value );
					if ( resourceDatas != null ) {
						effectResourceDatas.AddRange( resourceDatas );
					}
					else {
						Evlalin.Debug.Log( "Unsupported chara skill parts :" + Table.ConvertID.ToString(( skillPartsInfo._charaSkillPartsID.value) ));
					}
				}

			}

			return effectResourceDatas.ToArray();
		}

		public uint[] GetSkillUseBuffData() {
			return GetSkillUseBuffData( GetItemID() );
		}

		public static uint[] GetSkillUseBuffData( uint itemID ) {
			List<uint> resourceDatas = new List<uint>();

			// Same walk as GetSkillEffectResourceData, but parts with no buff data are skipped
			// without a log.
			if ( itemID != Game.Defines.InvalidID ) {

				for ( int i = 0; i < Table.ItemTable.GetSkillPartsNum( itemID ); ++i ) {
					Table.ItemTable.SkillPartsInfo skillPartsInfo = Table.ItemTable.GetSkillPartsInfo( itemID, i );

					if ( skillPartsInfo._charaSkillPartsID.value != Game.Defines.InvalidID ) {

						uint[] buffs = CharaSkillPartsGenerator.GetSkillUseBuffData( skillPartsInfo._charaSkillPartsID.value );
						if ( buffs != null ) {
							resourceDatas.AddRange( buffs );
						}
					}
				}
			}

			return resourceDatas.ToArray();
		}

		/// <summary>
		/// スキル再生
		/// </summary>
		/// <returns>再生できたら真</returns>
		public bool PlaySkill() {
			return PlaySkill( _itemID );
		}


		/// <summary>
		/// スキル再生
		/// </summary>
		/// <param name="itemID">アイテムID</param>
		/// <returns>再生できたら真</returns>
		public static bool PlaySkill( uint itemID ) {

			// Only the invalid ID returns false; any other ID queues a set and returns true, even
			// if no part could be generated.
			if ( itemID == Game.Defines.InvalidID ) {
				return false;
			}


			// スキルアクションのセットを作成
			ActionManager.CharaSkillActionSet set = new ActionManager.CharaSkillActionSet( Action.ActionType.Unknown );

			// The set opens with CommonItemBefore, then the generated parts in table order, then
			// CommonItemAfter and CommonAfterAction. An item with two parts that both generate
			// therefore yields five actions.
			set.Add( new CommonItemBefore( itemID ) );

			for( int i = 0; i < Table.ItemTable.GetSkillPartsNum( itemID ); ++i ) {

				Table.ItemTable.SkillPartsInfo skillPartsInfo = Table.ItemTable.GetSkillPartsInfo( itemID, i );

				if ( skillPartsInfo._charaSkillPartsID.value != Game.Defines.InvalidID ) {

					// パラメータを設定
					float[] parameters = new float[ 10 ];
					// Copies the first 10 parameter values into a plain float array for the
					// generator; the table entry must supply at least 10.
					for ( int j = 0; j < 10; ++j ) {
						parameters[ j ] = skillPartsInfo._parameters[ j ].value;
					}

					// パーツを生成
					CharaSkillParts parts = CharaSkillPartsGenerator.Generate( skillPartsInfo._charaSkillPartsID.value, parameters, itemID );

					if ( parts != null ) {
						set.Add( parts );
					}

				}
			}

			set.Add( new CommonItemAfter( itemID ) );
			set.Add( new CommonAfterAction() );


			// 再生開始
			ActionManager.Add( set );

			return true;
		}

		public void Appear() {
			SetVisible( true );
			_appearBundleTween.Play();
			SoundManager.PlaySE( "SE_DUNGEON_MONSTER_DROP_FOODSTUFF" );
		}
		#endregion

		#region Private Method
		void SetTexture( UIAtlas atlas, uint itemID ) {
			_itemSprite.atlas = atlas;
			// Unlike the ingredient and equipment icons, the sprite name here is the converted ID
			// with no "icon" suffix.
			_itemSprite.spriteName = Table.ConvertID.ToString( itemID );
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

			// With the shortcut setting on, a long press opens the use-item window instead of the
			// balloon. OnLongPressRelease reads the same setting and closes the balloon only when
			// the setting is off.
			if ( Backup.BackupData.GetUserInfo().flgItemShortcut ) {
				core.ShowUseItemWindow( this );
			}
			else {
				BalloonItem balloon = core.ShowBalloon( Defines.BalloonType.ItemInfo ) as BalloonItem;
				balloon.SetParameter( _itemID );

				// Places the balloon 70 local units above the item, relative to the scene root.
				Vector3 position = transform.TransformPoint( 0, baloonOffset, 0 ) - transform.root.position;
				balloon.SetPosition( position.x, position.y );
			}
		}

		protected override void OnLongPressRelease() {

			DungeonCore core = DungeonCore.Instance;

			base.OnLongPressRelease();

			if ( !Backup.BackupData.GetUserInfo().flgItemShortcut ) {
				core.CloseBalloon();
			}

		}
		#endregion
	}
}
