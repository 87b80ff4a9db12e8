/*
 * Opens the URL held by a clicked button's ButtonInfo and skips buttons whose URL is empty.
 */
using UnityEngine;

namespace MenuOfficialInfoScene
{
	// ルート
	public class Root : Game.RootMenuSceneRoot 
	{
		// ボタン押し
		// @param info	ボタン情報
		public void OnClickButton( ButtonInfo info )
		{
			if( info.url.Length > 0 )
			{
				Application.OpenURL( info.url );
			}
		}
	}
}
