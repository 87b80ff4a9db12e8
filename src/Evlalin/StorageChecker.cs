using UnityEngine;

namespace Evlalin
{
	/// <summary>
	///	空き容量チェッカー
	/// </summary>
	public class StorageChecker : MonoBehaviour
	{
		/// <summary>
		/// 指定サイズ空いてるかチェック
		/// </summary>
		public static bool IsAvailable(long size)
		{
			long free = GetAvailable();
			Debug.Log("[StorageCheck]  Free:"+free+" byte  Need:"+size+" byte ");
			return (size < free);
		}

		/// <summary>
		/// 指定MBサイズ空いてるかチェック
		/// </summary>
		public static bool IsAvailableMB(float sizeMB)
		{
			return IsAvailable((long)(sizeMB*1024*1024));
		}



		/// <summary>
		/// 空きバイト数取得
		/// </summary>
		private static long GetAvailable()
		{
			long res = 0;
	
#if UNITY_IPHONE
#elif UNITY_ANDROID
			using (AndroidJavaClass player = new AndroidJavaClass(Game.Utility.Plugin.JavaMinoActivityClassName))
			{
				res = player.CallStatic<long>("GetStrageAvailableSize", Application.persistentDataPath);
			}
#endif

			return res;
		}
	}
}
