using UnityEngine;

namespace Game
{
namespace Prefab
{
	/// <summary>
	/// ガチャストッパー
	/// </summary>
	public class GachaStopperSingle : MonoBehaviour
	{
		#region public 変数
		#endregion

		#region private 変数
		/// <summary>
		/// 泡
		/// </summary>
		[SerializeField]
		private UISprite	_spriteBalloon;
		/// <summary>
		/// 文字
		/// </summary>
		[SerializeField]
		private UILabel		_labelCount;
		/// <summary>
		/// エフェクト
		/// </summary>
		[SerializeField]
		private GameObject	_effect;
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
		/// <param name='nowCount'>今の回数</param>
		/// <param name='limitCount'>制限回数</param>
		public void SetParameter( int nowCount, int limitCount )
		{
			// The count shown is the pulls left after the current one; for example limit 10 with
			// nowCount 9 shows 0, which switches to the second balloon and turns the effect on.
			int num = limitCount-( nowCount + 1 );
			//	数値ラベル
			_labelCount.text = num.ToString();
			//	泡の画像
			if( num == 0 )
			{
				_spriteBalloon.spriteName = "Stopper_Balloon02";
				_effect.SetActive( true );
			}
			else
			{
				_spriteBalloon.spriteName = "Stopper_Balloon01";
				_effect.SetActive( false );
			}
		}
		#endregion
	}
}
}
