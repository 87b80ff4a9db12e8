///
/// ReturnCircleManager.cs
/// ダンジョンプレイシーンのワープポイントのマネージャ
///
using UnityEngine;
using Evlalin;

namespace DungeonPlayScene
{
	/// <summary>
	/// ワープポイントのマネージャ.
	/// </summary>
	public class ReturnCircleManager : FloorObjectManager<ReturnCircle>
	{
		/// <summary>
		/// タップイベントを設定する.
		/// </summary>
		/// <param name="Taped">触られた.</param>
		public void AddTapedEvent( ReturnCircle.TapEventHandler Taped )
		{
			// Pooled circles are subscribed as well as placed ones, so circles placed later
			// already raise the handler. Repeated calls add duplicate subscriptions.
			foreach( ReturnCircle circle in GetUnused() )
			{
				circle.Taped += Taped;
			}
			foreach( ReturnCircle[] circles in _floorObjects )
			{
				foreach( ReturnCircle circle in circles )
				{
					// Empty grid cells hold null.
					if( circle != null )
					{
						circle.Taped += Taped;
					}
				}
			}
		}
	}
}
