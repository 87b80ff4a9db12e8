/*
 * Two-button title dialog that closes with OK (0) or NO (1) as its result; the Android back key
 * answers NO.
 */
using UnityEngine;
using Evlalin;

namespace Game
{
	namespace Prefab
	{
		public class WindowTitleDALTALORApp : Window
		{
			public enum ReplyType
			{
				OK,
				NO,
			}

			protected override void Start()
			{
				base.Start();
			}

			//***********ボタン動作*************

			//OK動作
			public void OnButtonReactionOK()
			{
				CloseWindow( ReplyType.OK );
			}

			//NO動作
			public void OnButtonReactionNo()
			{
				CloseWindow( ReplyType.NO );
			}

			//ウィンドウ閉じる
			public void CloseWindow( ReplyType type, bool keepMask = false )
			{
				_manager.CloseWindow( ( int )type );
			}

			protected override void OnAndroidBackKey()
			{
				OnButtonReactionNo();
			}
		}
	}
}
