///
/// ReturnCircle.cs
/// ダンジョンプレイシーンの街へ戻る魔方陣の床
///
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// 魔方陣.
	/// </summary>
	public class ReturnCircle : FloorObject
	{
		/// <summary>
		/// Raised from OnTap with the tapped circle.
		/// </summary>
		public delegate void TapEventHandler( ReturnCircle exit );
		public event TapEventHandler Taped;

		public UITweener	_hereMarkTween;

		public GameObject	_effectObject;
		/// <summary>
		/// 初期化.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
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
		/// クリアマークを表示設定する.
		/// </summary>
		/// <param name="visible">If set to <c>true</c> visible.</param>
		public void	SetHereMarkVisible( bool visible )
		{
			// Only the mark's object is toggled here; unlike Stairs, the tween is not restarted.
			_hereMarkTween.gameObject.SetActive( visible );
		}
		/// <summary>
		/// クリアマークが表示されているか.
		/// </summary>
		/// <returns><c>true</c> クリアマークが表示されている; <c>false</c>クリアマークが表示されない.</returns>
		public bool	IsHereMarkVisible()
		{
			return _hereMarkTween.gameObject.activeSelf;
		}
		/// <summary>
		/// エフェクトをアクティブにする.
		/// </summary>
		/// <param name="active">If set to <c>true</c> active.</param>
		public void	SetEffectActive( bool active )
		{
			// Switches the circle's effect object on or off, separate from the here mark.
			_effectObject.SetActive( active );
		}
		/// <summary>
		/// 魔方陣が触られた時.
		/// </summary>
		protected override void OnTap()
		{
			base.OnTap();
			// Handlers are added by ReturnCircleManager.AddTapedEvent; with none added the tap
			// does nothing beyond the base handling.
			if ( Taped != null )
			{
				Taped( this );
			}
		}
	}
}
