using UnityEngine;
using System;
using Evlalin;
using Table;

namespace Game.Prefab
{
	public class PartyFormPaletteDragItem : UIDragDropItem
	{
		// 定数定義.

		public enum Type
		{
			Chara,     // キャラ.
			Equipment, // 装備.
			Unknown,   // 不定.
		}

		protected static Color32 _defaultColor = new Color32 (255, 255, 255, 255);
		protected static Color32 _dragColor    = new Color32 ( 102, 102, 102, 255);
		
		protected void SetTargetSpriteColorDefault()
		{
			SetTargetSpriteColor( _defaultColor );
		}
		protected void SetTargetSpriteColorDrag()
		{
			SetTargetSpriteColor( _dragColor );
		}

		protected void SetCharaSlotDefault()
		{
			if ( _hitContainer != null && _hitContainer.charSlot != null )
			{
				_hitContainer.charSlot.SetBaseSprite( false );
				_hitContainer.charSlot.SetEquipmentNG( false );
			}
		}
		protected void SetCharaSlotDragging()
		{
			if ( _hitContainer != null && _hitContainer.charSlot != null )
			{
				// 自身と異なるPageはOK/NG表示しない.
				if ( _originalItem != null && _originalItem.charSlot != null )
				{
					if ( _originalItem.charSlot.partySetPage.pageIdx != _hitContainer.charSlot.partySetPage.pageIdx )
					{
						return;
					}
				}
				_hitContainer.charSlot.SetBaseSprite( true );
				_hitContainer.charSlot.SetEquipmentNG( false );
			}
		}


		// 必要な参照.
		[SerializeField] protected Type                                _type               = Type.Unknown;
		[SerializeField] protected UIWidget                            _widget             = null;
		[SerializeField] protected IconBase                            _iconBase           = null;
		[SerializeField] protected PartyFormPaletteDropContainer       _container          = null;
		[SerializeField] protected PartyFormPaletteItemBase            _paletteItem        = null;
		[SerializeField] protected UISprite[]                          _spriteTarget       = null; // 自身の丸枠.
		[SerializeField] protected GameObject                          _targetDragDropSendMessage; // 各処理SendMessage先.

		[SerializeField] protected Evlalin.ReleaseButton              _cancelReleaseButton; // キャンセルボタン.

		// SE.
		[SerializeField] protected string                              _labelDragStartSE = "SE_UICOMMON_SELECT_01";

		// コールバック.
		[SerializeField] protected string                              _methodDragStartMessage  = string.Empty; // ドラッグ開始.
		[SerializeField] protected string                              _methodDragginMessage    = string.Empty; // ドラッグ中.
		[SerializeField] protected string                              _methodDragEndMessage    = string.Empty; // ドラッグ終了.

		// 管理用パラメータ.
		protected PartyFormPaletteDragItem                             _originalItem       = null; // クローン先。ドラッグされている要素.
		protected PartyFormPaletteDropContainer                        _hitContainer       = null;


		protected override void Awake ()
		{
			Evlalin.Debug.Assert(_type != Type.Unknown);
			Evlalin.Debug.Assert(_widget != null);
			Evlalin.Debug.Assert(_iconBase != null);
			Evlalin.Debug.Assert(_container != null);

			base.Awake();
			restriction    = UIDragDropItem.Restriction.PressAndHold;
			cloneOnDrag    = true;
			pressAndHoldDelay = 0.5f;
		}


		protected void SetCancelReelaseButton( bool bEnable )
		{
			if ( _cancelReleaseButton != null )
			{
				_cancelReleaseButton.enabled = bEnable;
			}
		}
		protected void SetTargetSpriteColor( Color32 color )
		{
			if ( _spriteTarget != null )
			{
				for ( int i = 0; i < _spriteTarget.Length; i ++ )
				{
					_spriteTarget[i].color = color;
				}
			}
		}

		/// <summary>
		/// 座標制御.
		/// </summary>
		protected override void OnPress( bool isPressed )
		{
			if ( !interactable || UICamera.currentTouchID == -2 || UICamera.currentTouchID == -3 ) return;
			
			// 押されたのを解除時はDragCancel.
			if ( isPressed == false )
			{
				OnDragEnd();
			}

			base.OnPress( isPressed );
		}

		/// <summary>
		/// Clone時なので、Cloneの中身制御.
		/// </summary>
		protected override void OnClone(GameObject original)
		{
			_originalItem = original.GetComponent<PartyFormPaletteDragItem>();

			Evlalin.Debug.Assert( _originalItem != null );

			_originalItem.SetTargetSpriteColorDrag();
			_originalItem.SetCancelReelaseButton( false );
			
			_widget.alpha = 0.5f;

			// サイズは大きく
			Vector3 scale = new Vector3();
			scale.x = _widget.transform.localScale.x * 1.2f;
			scale.y = _widget.transform.localScale.y * 1.2f;
			_widget.transform.localScale = scale;

			// 画像はドラッグされているキャラと同じものに.
			IconBase.Parameter param = _originalItem._iconBase.GetParameter();
			if ( _originalItem._type == Type.Chara )
			{
				IconChara icon = (IconChara)_iconBase;
				IconChara.Options.SetNew( param._options, false );
				icon.SetChara( param._tableID, param._managementID, param._options );
			}
			else if ( _originalItem._type == Type.Equipment )
			{
				IconEquipment icon = (IconEquipment)_iconBase;
				IconEquipment.Options.SetNew( param._options, false );
				icon.SetParamater( param._tableID, param._managementID, param._options );
			}
		}

		/// <summary>
		/// ドラッグ開始制御.
		/// </summary>
		protected override void OnDragStart()
		{
			Evlalin.Debug.Assert(restriction == UIDragDropItem.Restriction.PressAndHold);

			if (!interactable) return;

			if (!enabled || mTouch != UICamera.currentTouch) return;

			if (mDragging) return;

			#if !UNITY_EDITOR && (UNITY_FLASH || UNITY_WP8 || UNITY_METRO)
			if (UICamera.currentScheme == UICamera.ControlScheme.Controller) return;
			#endif
			
			// セクションの制御 ----------------------- >>>>
			Vector2 totalDelta = mTouch.totalDelta;
			if (Mathf.Abs(totalDelta.x) > Mathf.Abs(totalDelta.y))
			{
				// 横方向にドラッグが入ったらリリース扱い.
				OnPress(false);
				return;
			}
			// <<<<- ----------------------- セクションの制御.

			StartDragging();
		}

		/// <summary>
		/// ドラッグ開始.
		/// </summary>
		protected override void OnDragDropStart()
		{
			Evlalin.Debug.Assert(cloneOnDrag);
			Evlalin.Debug.Assert( _originalItem != null );

			SetCancelReelaseButton( false );
			
			base.OnDragDropStart();

			// コールバック.
			if ( _targetDragDropSendMessage != null && _methodDragStartMessage.Length > 0 )
			{
				_targetDragDropSendMessage.SendMessage(_methodDragStartMessage, new DragStartArg( _originalItem ) );
			}

			Evlalin.SoundManager.PlaySE(_labelDragStartSE);
		}

		/// <summary>
		/// ドラッグ中.
		/// </summary>
		protected override void OnDragDropMove(Vector2 delta)
		{
			Evlalin.Debug.Assert(cloneOnDrag);
			Evlalin.Debug.Assert( _originalItem != null );

			base.OnDragDropMove(delta);

			// ヒットしてるコンテナの検知.
			PartyFormPaletteDropContainer container = UICamera.hoveredObject ? NGUITools.FindInParents<PartyFormPaletteDropContainer>(UICamera.hoveredObject) : null;
			// 元のコンテナと異なるコンテナにヒットした際、ヒットの色を変える.
			if ( _originalItem.container != container && _hitContainer != container )
			{
				SetCharaSlotDefault();

				_hitContainer = container;

				SetCharaSlotDragging();
			}

			// コールバック.
			if ( _targetDragDropSendMessage != null && _methodDragginMessage.Length > 0 )
			{
				_targetDragDropSendMessage.SendMessage(_methodDragginMessage, new DraggingArg( _originalItem, container ) );
			}
		}

		/// <summary>
		/// ドラッグ終了.
		/// </summary>
		protected override void OnDragDropRelease(GameObject surface)
		{
			Evlalin.Debug.Assert(cloneOnDrag);
			Evlalin.Debug.Assert( _originalItem != null );
			base.OnDragDropRelease( surface );
		}
		protected override void OnDragDropEnd()
		{
			Evlalin.Debug.Assert( _originalItem != null );
			base.OnDragDropEnd();

			_originalItem.SetCancelReelaseButton( true );
			_originalItem.SetTargetSpriteColorDefault();

			SetCharaSlotDefault();
			if ( _targetDragDropSendMessage != null && _methodDragEndMessage.Length > 0 )
			{
				_targetDragDropSendMessage.SendMessage(_methodDragEndMessage, new DragEndArg( _originalItem, _hitContainer ) );
			}
			
			_originalItem = null;
			_hitContainer = null;
		}


		// パブリック関数定義.
		public Type type
		{
			get { return _type; }
		}

		public PartyFormPaletteDropContainer container
		{
			get { return _container; }
		}

		public PartySetCharaSlotDrag charSlot
		{
			get
			{
				if ( _container == null )
					return null;

				return _container.charSlot;
			}
		}

		public PartyFormPaletteItemBase paletteItem
		{
			get
			{
				return _paletteItem;
			}
		}

		// BoxCollider表示.
		public void SetBoxCollider( bool bEnable )
		{
			// 未定義.
			if ( _container.type == PartyFormPaletteDropContainer.Type.Unknown )
			{
				return;
			}
			// パレット.
			if ( _container.type == PartyFormPaletteDropContainer.Type.Palette )
			{
				return;
			}

			// 重いかもしれない.
			_container.charSlot.SetAllBoxColliders( bEnable );
		}

		// Utility.
		public Character GetRemovedPartyParameter()
		{
			Character param = _container.charSlot.GetPartyParameter();

			if ( _container.type == PartyFormPaletteDropContainer.Type.Unknown )
			{
				return param;
			}
			else if ( _container.type == PartyFormPaletteDropContainer.Type.Palette )
			{
				return param;
			}
			else if ( _container.type == PartyFormPaletteDropContainer.Type.EquipmentL )
			{
				param.managementEquipmentIDs[ 0 ] = Defines.InvalidID;
				param = Character.CreateFromManagementChara( param.managementCharaID, param.managementEquipmentIDs );
			}
			else if ( _container.type == PartyFormPaletteDropContainer.Type.EquipmentR )
			{
				param.managementEquipmentIDs[ 1 ] = Defines.InvalidID;
				param = Character.CreateFromManagementChara( param.managementCharaID, param.managementEquipmentIDs );
			}
			else
			{
				param.managementEquipmentIDs[ 0 ] = Defines.InvalidID;
				param.managementEquipmentIDs[ 1 ] = Defines.InvalidID;
				param = Character.CreateFromManagementChara( Defines.InvalidID, param.managementEquipmentIDs );
			}

			return param;
		}


		// Callbackクラス定義.
		public class DragStartArg
		{
			public DragStartArg( PartyFormPaletteDragItem original )
			{
				_item = original;
			}
			public PartyFormPaletteDragItem item
			{
				get { return _item; }
			}
			PartyFormPaletteDragItem _item;
		}
		public class DraggingArg
		{
			public DraggingArg( PartyFormPaletteDragItem original, PartyFormPaletteDropContainer container )
			{
				_item = original;
				_container = container;
			}
			public PartyFormPaletteDragItem item
			{
				get { return _item; }
			}
			public PartyFormPaletteDropContainer container
			{
				get { return _container; }
			}

			PartyFormPaletteDragItem _item;
			PartyFormPaletteDropContainer _container;
		}
		public class DragEndArg
		{
			public DragEndArg( PartyFormPaletteDragItem original, PartyFormPaletteDropContainer container )
			{
				_item = original;
				_container = container;
			}
			public PartyFormPaletteDragItem item
			{
				get { return _item; }
			}
			public PartyFormPaletteDropContainer container
			{
				get { return _container; }
			}

			PartyFormPaletteDragItem _item;
			PartyFormPaletteDropContainer _container;
		}
	}

} // namespace Game.Prefab
