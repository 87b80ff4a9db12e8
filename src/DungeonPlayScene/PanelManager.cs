///
/// PanelManager.cs
/// ダンジョンプレイシーンの板のマネージャ
///
using UnityEngine;
using Evlalin;

namespace DungeonPlayScene
{
	/// <summary>
	/// 板のマネージャ.
	/// </summary>
	public class PanelManager : FloorObjectManager<Panel>
	{
		/// <summary>
		/// 板タッチイベントを設定する.
		/// </summary>
		/// <param name="Touched">触られた.</param>
		public void AddTouchedEvent( Panel.TouchEventHandler Touched )
		{
			// Pooled panels are subscribed as well as those on the grid, so panels placed later
			// already raise the handler. Repeated calls add duplicate subscriptions.
			foreach( Panel panel in GetUnused() )
			{
				panel.Touched += Touched;
			}
			foreach( Panel[] panels in _floorObjects )
			{
				foreach( Panel panel in panels )
				{
					if( panel != null )
					{
						panel.Touched += Touched;
					}
				}
			}
		}
		/// <summary>
		/// テクスチャを設定する.
		/// </summary>
		/// <param name="atlas">アトラス.</param>
		/// <param name="spriteName">スプライト.</param>
		public void SetTexture( UIAtlas atlas, string spriteName=null )
		{
			// Applied to pooled and placed panels alike so that every panel shown later uses the
			// same atlas. A null spriteName keeps each panel's current sprite name.
			foreach( Panel panel in GetUnused() )
			{
				panel.SetTexture( atlas, spriteName );
			}
			foreach( Panel[] panels in _floorObjects )
			{
				foreach( Panel panel in panels )
				{
					if( panel != null )
					{
						panel.SetTexture( atlas, spriteName );
					}
				}
			}
		}
	}
}
