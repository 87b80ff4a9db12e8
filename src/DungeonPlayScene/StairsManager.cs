///
/// StairsManager.cs
/// ダンジョンプレイシーンの階段管理者クラス
///
using UnityEngine;
using Evlalin;

namespace DungeonPlayScene
{
	/// <summary>
	/// 階段の管理クラス.
	/// </summary>
	public class StairsManager : FloorObjectManager<Stairs>
	{
		/// <summary>
		/// タップ階段のイベントを設定
		/// </summary>
		/// <param name="Taped">触られた.</param>
		public void AddTapedEvent( Stairs.TapEventHandler Taped )
		{
			// Pooled stairs are subscribed as well as placed ones, so stairs placed later already
			// raise the handler. Calling twice subscribes twice.
			foreach( Stairs stairs in GetUnused() )
			{
				stairs.Taped += Taped;
			}
			foreach( Stairs[] stairsArray in _floorObjects )
			{
				foreach( Stairs stairs in stairsArray )
				{
					// Empty grid cells hold null.
					if( stairs != null )
					{
						stairs.Taped += Taped;
					}
				}
			}
		}
	}
}
