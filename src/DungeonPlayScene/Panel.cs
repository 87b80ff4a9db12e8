///
/// Panel.cs
/// ダンジョンプレイシーンの床
///
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// 板.
	/// </summary>
	public class Panel : FloorObject, TransparentPanelAnimationEvent.IAnimationEventListener
	{
		/// <summary>
		/// Raised from OnTouch with the touched panel, so one handler can serve every panel on the
		/// floor.
		/// </summary>
		public delegate void TouchEventHandler( Panel panel );
		public event TouchEventHandler Touched;

		public GameObject	_monsterIconObject;
		public GameObject	_flashObject;
		public UISprite	_panelSprite;
		public UITweener	_transparentTween;
		private UIWidget[]	_widgets;
		private bool		_beginning;
		/// <summary>
		/// 初期化.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			// Collected once here, including inactive children, so the depth shift in
			// SetTransparent also reaches widgets hidden at this point.
			_widgets		= GetComponentsInChildren<UIWidget>( true );
			_monsterIconObject.SetActive( false );
			SetVisibleFlashObject( false );
		}
		/// <summary>
		/// 開始.
		/// </summary>
		protected override void	Start()
		{
			base.Start();
		}
		/// <summary>
		/// 更新.
		/// </summary>
		protected override void	Update()
		{
			base.Update();
		}
		/// <summary>
		/// リセットする.
		/// </summary>
		public override void Reset()
		{
			// Returns flash, monster mark and transparency to their defaults so a pooled panel can
			// be placed again.
			SetVisibleFlashObject( false );
			SetVisibleMonsterMark( false );
			SetTransparent( false );
		}
		/// <summary>
		/// テクスチャを設定する.
		/// </summary>
		/// <param name="atlas">設定するアトラス</param>
		/// <param name="spriteName">スプライト.</param>
		public void SetTexture( UIAtlas atlas, string spriteName=null )
		{
			_panelSprite.atlas = atlas;
			// A null sprite name swaps only the atlas and keeps the current sprite.
			if( spriteName != null )
			{
				_panelSprite.spriteName = spriteName;
			}
		}
		/// <summary>
		/// 始まる板を設定.
		/// </summary>
		/// <param name="flag">If set to <c>true</c> flag.</param>
		public void SetVisibleFlashObject( bool flag )
		{
			_flashObject.SetActive( flag );
		}
		/// <summary>
		/// 始まる板か.
		/// </summary>
		/// <returns><c>true</c> if this instance is visible flash object; otherwise, <c>false</c>.</returns>
		public bool IsVisibleFlashObject()
		{
			return _flashObject.activeSelf;
		}
		/// <summary>
		/// モンスターが出現する板を設定.
		/// </summary>
		/// <param name="flag">If set to <c>true</c> flag.</param>
		public void SetVisibleMonsterMark( bool flag )
		{
			_monsterIconObject.SetActive( flag );
		}
		/// <summary>
		/// モンスターがの出現する板か.
		/// </summary>
		/// <returns><c>true</c> if this instance is visible monster icon object; otherwise, <c>false</c>.</returns>
		public bool IsVisibleMonsterMark()
		{
			return _monsterIconObject.activeSelf;
		}
		/// <summary>
		/// 透明か.
		/// </summary>
		/// <param name="transparent">If set to <c>true</c> transparent.</param>
		public void SetTransparent( bool transparent )
		{
			// The tween's enabled flag doubles as the transparency state; leaving early stops the
			// depth shift below from being applied twice.
			if ( transparent == _transparentTween.enabled )
			{
				return;
			}
			_transparentTween.ResetToBeginning();
			if ( transparent )
			{
				_transparentTween.PlayForward();
				// Raising every widget by 10 and lowering it by 10 on the way back keeps depths
				// balanced only because each direction runs once per change.
				foreach ( UIWidget widget in _widgets )
				{
					widget.depth += 10;
				}
				// Once the panel is transparent, any monster under it is shown directly, so the
				// monster mark is hidden.
				SetVisibleMonsterMark( false );
				DungeonCore dungeonCore = DungeonCore.Instance;
				Monster monster = dungeonCore.monsterManager[ col, row ];
				if ( monster != null )
				{
					monster.SetVisible( true );
				}
			}
			else
			{
				// Disabling the tween clears the transparent state; alpha is then forced back to
				// 1, since the tween may have stopped partway.
				_transparentTween.enabled = false;
				foreach ( UIWidget widget in _widgets )
				{
					widget.depth -= 10;
					Color color = widget.color;
					color.a = 1.0f;
					widget.color = color;
				}
			}
		}
		/// <summary>
		/// 透明か.
		/// </summary>
		/// <returns>透明か <c>true</c> 透明; そうではない は、<c>false</c>を返します</returns>
		public bool IsTransparent()
		{
			return _transparentTween.enabled;
		}
		/// <summary>
		/// リキャストが始まる板を設定.
		/// </summary>
		/// <param name="beginning">If set to <c>true</c> refreshning beginning.</param>
		public void SetBeginning( bool beginning )
		{
			// This only stores the flag; it is separate from the flash object shown by
			// SetVisibleFlashObject.
			_beginning = beginning;
		}
		/// <summary>
		/// リキャストが始まる板か.
		/// </summary>
		/// <returns><c>true</c> if this instance is refreshning beginning; otherwise, <c>false</c>.</returns>
		public bool IsBeginning()
		{
			return _beginning;
		}
		protected override void OnTouch()
		{
			base.OnTouch();
			if ( Touched != null )
			{
				Touched( this );
			}
		}
		/// <summary>
		/// Animation event callback that makes the panel transparent.
		/// </summary>
		public void OnTransparent()
		{
			SetTransparent( true );
		}
	}
}
