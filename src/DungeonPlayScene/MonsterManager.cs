///
/// MonsterManager.cs
/// ダンジョンプレイシーンのモンスター管理
///
using UnityEngine;
using Evlalin;

namespace DungeonPlayScene
{
	/// <summary>
	/// モンスターマネージャ.
	/// </summary>
	public class MonsterManager : FloorObjectManager<Monster>
	{
		/// <summary>
		/// 画板のタッチイベントを設定する.
		/// </summary>
		/// <param name="Taped">触られた.</param>
		public void AddTapedEvent( Monster.TapEventHandler Taped )
		{
			// Pooled, unused monsters are subscribed too, so a monster placed on the floor later
			// already carries the handler. Calling this twice subscribes twice.
			foreach( Monster monster in GetUnused() )
			{
				monster.Taped += Taped;
			}
			foreach( Monster[] monsters in _floorObjects )
			{
				foreach( Monster monster in monsters )
				{
					// Empty grid cells hold null.
					if( monster != null )
					{
						monster.Taped += Taped;
					}
				}
			}
		}
	}
}
