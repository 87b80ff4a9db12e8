using UnityEngine;

namespace OrderTopScene
{
	/// <summary>
	/// ガチャバナー基底クラス
	/// </summary>
	public class GachaBannerBase : MonoBehaviour
	{
		#region 外部参照クラス
		/// <summary>
		/// 初期パラメータ
		/// </summary>
		/// <remarks>
		/// 生成した直後にセットしてやる必要が在る、実際には初期でセットして使っている
		/// </remarks>
		public class Option
		{
			/// <summary>
			/// Star prefab that Initialize clones under the star root; null means no stars are
			/// drawn.
			/// </summary>
			public GameObject	_prefubStarLL;

			public Option()
			{
				_prefubStarLL = null;
			}
		}
		#endregion

		#region public 変数

		/// <summary>
		/// 名前親
		/// </summary>
		/// <remarks>
		/// 名前はLabel cloneになっている可能性があるので、
		/// 使用するものは、中身のオブジェクトを直接みつけてやる必要がある
		/// </remarks>
		public GameObject	_gameObjectLabelRoot;

		/// <summary>
		/// 星の親
		/// </summary>
		/// <remarks>
		/// 星の数が残っている可能性を考慮し、
		/// Initializeでは親の生成だけにしている
		/// </remarks>
		public GameObject	_gameObjectStarRoot;
		#endregion

		#region protected 変数
		/// <summary>
		/// 自分のID
		/// </summary>
		/// <remarks>
		/// キャラのテーブルID
		/// </remarks>
		protected uint _id;

		/// <summary>
		/// 初期化パラメータ
		/// </summary>
		/// <remarks>
		/// デフォルトの星プレハブ等が入っている
		/// </remarks>
		protected Option	_option;
		#endregion

		#region MonoBehaviour
		protected virtual void Start()
		{	// 下部のオブジェクトから1レイヤで存在が決まっているものは
			// 親切にInspectorで入力するのではなく、見つけて入れさせてもらうようにしている
			if(_gameObjectLabelRoot == null)
			{
				// Label and Star children are found by name only when the Inspector leaves the
				// field empty.
				Transform labelRoot = gameObject.transform.FindChild("Label");
				if( labelRoot != null )
				{
					_gameObjectLabelRoot = labelRoot.gameObject;
				}
			}
			if(_gameObjectStarRoot == null)
			{
				Transform starRoot = gameObject.transform.FindChild("Star");
				if( starRoot != null )
				{
					_gameObjectStarRoot = starRoot.gameObject;
				}
			}
		}
		#endregion

		#region 外部からのイベントメソッド
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name='id'>テーブルID</param>
		/// <param name='option'>プレハブ等</param>
		public virtual void Initialize( uint ID, GachaBannerBase.Option option )
		{
			// The option object is kept by reference, not copied, so later changes by the caller
			// are seen here.
			_id			= ID;
			_option		= option;	//	生成したインスタンスを入っているのでそのまま使っていい


		}
		#endregion
	}
}
