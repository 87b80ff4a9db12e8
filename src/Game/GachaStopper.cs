using UnityEngine;

namespace Game
{
namespace Prefab
{
	/// <summary>
	/// ガチャストッパークラス
	/// </summary>
	public class GachaStopper : MonoBehaviour
	{
		/// <summary>
		/// 種類
		/// </summary>
		public enum Type
		{
			StandardAndEvent = 0,	// イベントストッパー
			Premium,				// プレミアムストッパー
			Max
		}

		#region public 変数
		#endregion

		#region 内部パラメータクラス
		[SerializeField]
		private GachaStopperSingle	_event;
		[SerializeField]
		private GachaStopperSingle	_premium;
		#endregion

		#region MonoBehaviour
		void Start()
		{
		}
		#endregion
		#region 外部からのイベントメソッド
		/// <summary>
		/// アクティブの設定
		/// </summary>
		/// <param name='bActive'>アクティブ値 [true / false]</param>
		public void SetActive( bool bActive )
		{
			gameObject.SetActive( bActive );
		}

		/// <summary>
		/// パラメータの設定
		/// </summary>
		/// <param name='type'>ストッパー種類</param>
		/// <param name='nowCount'>今の回数</param>
		/// <param name='limitCount'>制限回数</param>
		public void SetParameter(Type type, int nowCount, int limitCount )
		{
			// Only one of the two counters is visible at a time; any type other than Premium shows
			// the event counter.
			if( type == Type.Premium )
			{
				//	表示スイッチ設定
				_event.SetActive( false );
				_premium.SetActive( true );

				//	パラメータ設定
				_premium.SetParameter( nowCount, limitCount );
			}
			else
			{
				//	表示スイッチ設定
				_premium.SetActive( false );
				_event.SetActive( true );

				//	パラメータ設定
				_event.SetParameter( nowCount, limitCount );
			}
		}
		#endregion
	}
}
}
