///
/// Stairs.cs
/// ダンジョンプレイシーンの階段の床
///
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// 階段.
	/// </summary>
	public class Stairs : FloorObject
	{
		/// <summary>
		/// Raised from OnTap with the tapped stairs.
		/// </summary>
		public delegate void TapEventHandler( Stairs stairs );
		public event TapEventHandler Taped;

		public UITweener	_hereMarkTween;
		/// <summary>
		/// 初期化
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
		/// クリアマークを表示設定.
		/// </summary>
		/// <param name="visible">If set to <c>true</c> visible.</param>
		public void	SetHereMarkVisible( bool visible )
		{
			_hereMarkTween.gameObject.SetActive( visible );
			// Only showing the mark restarts its tween, so it always plays from the start; hiding
			// just deactivates the object.
			if ( visible )
			{
				_hereMarkTween.PlayForward();
				_hereMarkTween.ResetToBeginning();
				_hereMarkTween.PlayForward();
			}
		}
		/// <summary>
		/// クリアマークを表示しているか.
		/// </summary>
		/// <returns><c>true</c>クリアマークを表示している; <c>false</c>表示しない.</returns>
		public bool	IsHereMarkVisible()
		{
			return _hereMarkTween.gameObject.activeSelf;
		}
		/// <summary>
		/// 階段タッチした時.
		/// </summary>
		protected override void OnTap()
		{
			base.OnTap();
			// Handlers are added by StairsManager.AddTapedEvent.
			if ( Taped != null )
			{
				Taped( this );
			}
		}
	}
}
