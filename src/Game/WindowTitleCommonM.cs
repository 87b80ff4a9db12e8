/*
 * Title-screen dialog for the first or update download confirmation and the takeover bridge
 * prompt. SetDLFileSizeTotal writes the download size into both labels, and Yes and the back key
 * behave differently only for the takeover type.
 */
using UnityEngine;
using Evlalin;


namespace Game
{
	namespace Prefab
	{
		public class WindowTitleCommonM : WindowTitleCommonBase
		{
			public enum Type
			{
				StartDL_Update,
				StartDL_First,
				TakeOverBridge,	//引き継ぎボタン
			}

			//タイトル画面の手順ごとの表示(Typeの別名)
			public static class MethodType
			{
				public const int Menu_First		= ( int )Type.StartDL_First;
				public const int Menu_Update	= ( int )Type.StartDL_Update;
				public const int TakeOver_Error	= ( int )Type.TakeOverBridge;
			}

			//メニューから開く時の表示(Typeの別名)
			public static class PrefabType
			{
				public const int BACKUP_ROLLBACK_CHECK	= ( int )Type.TakeOverBridge;
			}

			public UILabel _labelDLSizeUpdate;
			public UILabel _labelDLSizeFirst;

			protected override void Start()
			{
				base.Start();
			}

			public void SetDLFileSizeTotal( float size )
			{
				// Needs _programText set first; text 1 is a format string given the size with one
				// decimal, so 12.34 becomes "12.3".
				string dlSizeText = string.Format( _programText.GetText( 1 ), size.ToString( "F1" ) );
				_labelDLSizeUpdate.text = dlSizeText;
				_labelDLSizeFirst.text = dlSizeText;
			}

			//Yes動作
			public void OnButtonReactionYes()
			{
				switch( ( Type )_windowType )
				{
				case Type.TakeOverBridge:
					//なにもなくマスクを残す
					CloseWindow( ReplyType.OK, true );
					break;
				default:
					base.OnButtonReactionYes();
					break;
				}
			}

			protected override void OnAndroidBackKey()
			{
				// The back key does nothing for the download types.
				switch( ( Type )_windowType )
				{
				case Type.TakeOverBridge:
					OnButtonReactionClose();
					break;
				}
			}
		}
	}
}
