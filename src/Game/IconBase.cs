using UnityEngine;

namespace Game
{
namespace Prefab
{
/// <summary>
/// <para>アイコン基底クラス</para>
/// </summary>
public abstract class IconBase : MonoBehaviour
{
	#region public 変数
	/// <summary>
	/// 吹き出しのオープン時に送られるメソッド名
	/// </summary>
	/// <remarks>
	/// 吹き出し表示はインスペクタから生成プレハブが取得できないためにデフォルトの物はない。基本狂えなくていい
	/// </remarks>
	[Tooltip("method( Game.Prefab.IconBase.ParameterForBalloon )")]
	[SerializeField]
	protected string _methodNameOpenBalloon = string.Empty;
	/// <summary>
	/// 吹き出しのクローズ時に送られるメソッド名
	/// </summary>
	/// <remarks>
	/// 戻り値、引数の指定はいらないので必要に応じて可変していい
	/// </remarks>
	[Tooltip("method()")]
	[SerializeField]
	protected string _methodNameCloseBalloon = string.Empty;

	/// <summary>
	/// 吹き出しを呼んだりするオブジェクト
	/// </summary>
	[SerializeField]
	public GameObject _messageSendObject;

	/// <summary>
	/// 長押し検知コンポーネント
	/// </summary>
	[SerializeField]
	protected Evlalin.LongPress _longPress;

	/// <summary>
	/// アイコン画像
	/// </summary>
	[SerializeField]
	protected UISprite	_spriteIcon;

	/// <summary>
	/// 吹き出しを表示する位置を調節するためのオフセット値
	/// </summary>
	[SerializeField]
	protected float		_offsetToBalloon;
	#endregion

	#region protected 変数
	/// <summary>
	/// テーブルID
	/// </summary>
	/// <remarks>
	/// パーティクルにエレメントPict要素がある場合のテーブルID
	/// </remarks>
	protected Evlalin.ValueUInt	_tableID	= new Evlalin.ValueUInt( Defines.InvalidID );

	/// <summary>
	/// 管理ID
	/// </summary>
	/// <remarks>
	/// ルビーの管理IDやバナーのID等を保持する変数
	/// パーティクルにエレメントPict要素から送られてくるID値を取れる
	/// </remarks>
	/// 
	protected Evlalin.ValueUInt	_managementID	= new Evlalin.ValueUInt( Defines.InvalidID );

	/// <summary>
	/// 表示情報のオプション値
	/// </summary>
	/// <remarks>
	/// 追加情報がない場合はnull
	/// </remarks>
	protected int[]	_options;

	/// <summary>
	/// ドラッグスクロールビュー
	/// </summary>
	protected UIDragScrollView	_dragScrollView;
	#endregion

	#region MonoBehaviour
	protected virtual void Awake()
	{
	}

	/// <summary>
	/// The drag scroll view is picked up in Start; SetDragScrollView adds one later if it is absent
	/// and a BoxCollider exists.
	/// </summary>
	protected virtual void Start()
	{
		//	アタッチされているドラッグスクロールビューを取得
		_dragScrollView	= gameObject.GetComponent<UIDragScrollView>();
	}

	protected virtual void Update()
	{
	}
	#endregion

	#region 外部からのイベントメソッド
	/// <summary>
	/// 吹き出しを表示する位置のオフセット値を設定する
	/// </summary>
	public void SetOffsetToBalloon( float offsetY )
	{
		_offsetToBalloon = offsetY;
	}

	/// <summary>
	/// メッセージ送信先オブジェクトとメソッド名を設定
	/// </summary>
	/// <param name='gameObject'>メッセージ送信先オブジェクト</param>
	/// <param name='openMethodName'>吹き出し表示メソッド名</param>
	/// <param name='closeMethodName'>吹き出し終了メソッド名</param>
	public void SetMessageParameter(GameObject gameObject, string openMethodName, string closeMethodName )
	{
		_messageSendObject		= gameObject;
		_methodNameOpenBalloon	= openMethodName;
		_methodNameCloseBalloon	= closeMethodName;
	}

	/// <summary>
	/// ロングプレス検知のアクティブ設定
	/// </summary>
	public void SetActiveLongPress( bool isActive )
	{
		if( _longPress != null )
		{
			_longPress.enabled = isActive;
		}
	}
	#endregion

	/// <summary>
	/// 空の初期化
	/// </summary>
	/// <remarks>
	/// Set ParameterMethodに対するEmpty Methodになる
	/// Icon.Parameterとしては空にできないので、
	/// 根本は解消されないかもしれないけど、公開者が空の表示を行うときに状態を
	/// 不安定にしないための処置
	/// </remarks>
	public void SetEmpty()
	{
		// Clearing the IDs leaves the sprite showing whatever was last set.
		_tableID.value			= Defines.InvalidID;
		_managementID.value		= Defines.InvalidID;
		_options				= null;
	}

	/// <summary>
	/// パラメータのセット
	/// </summary>
	/// <remarks>
	/// Create.Instantiateで名前が変わることを考慮して、SetParameter関数にしない
	/// 任せる方は新しく生成したIconに対しては、別にSetParameterを呼ぶ必要がある
	/// </remarks>
	/// <param name='tableID'>Pictで情報が入っているテーブルID</param>
	/// <param name='managementID'>Pictで情報が入っているID</param>
	/// <param name='options'>オプション情報</param>
	protected void SetParamater(uint tableID, uint managementID, int[] options )
	{
		//	ID群
		_tableID.value			= tableID;
		_managementID.value		= managementID;
		//	オプション（この値はほぼ確実に使わないなはず、、、）
		_options				= options;

		//	スプライトのアトラスと名前を上書き
		_spriteIcon.atlas		= GetAtlas( tableID );
		_spriteIcon.spriteName	= GetSpriteName( tableID );
	}

	#region ロングプレスイベント
	/// <summary>
	/// 長押しイベントが発生したら、吹き出しを開くメッセージを送る
	/// </summary>
	protected virtual void ReactionLongPress(int property)
	{
		//	メッセージ送信先オブジェクトとメソッド名が入ってたら
		if( _messageSendObject != null && _methodNameOpenBalloon.Length != 0 )
		{
			//　アイコンのローカルY軸にオフセットを加えて打ち上げる
			float adjustOffsetY = _offsetToBalloon / transform.localScale.y;

			//	オフセットを加えて打ち上げたローカル座標をワールド座標に
			Vector3	pos = transform.TransformPoint( 0.0f, adjustOffsetY, 0.0f );
			//	rootのワールド座標で引く
			pos -= transform.root.position;

			//	送るパラメータ
			ParameterForBalloon	param = new ParameterForBalloon(
				pos.x,
				pos.y,
				_tableID.value,
				_managementID.value,
				_options
			);
			//	吹き出しオープンの為にメッセージを送信
			_messageSendObject.SendMessage(_methodNameOpenBalloon, param);
		}
	}

	/// <summary>
	/// 長押しリリースイベント
	/// </summary>
	protected virtual void ReactionLongPressRelease(int property)
	{
		//	メッセージ送信先オブジェクトとメソッド名が入ってたら
		if( _messageSendObject != null && _methodNameCloseBalloon.Length != 0 )
		{
			//	吹き出しクローズの為にメッセージを送信
			_messageSendObject.SendMessage(_methodNameCloseBalloon);
		}
	}
	#endregion

	#region テーブルIDから各種情報を取得

	/// <summary>
	/// 各テーブルのスプライトネームを取得
	/// </summary>
	/// <remarks>
	/// 派生して使う場合はオーバーライドする
	/// </remarks>
	/// <returns>スプライトネーム文字列</returns>
	/// <param name="tableID">テーブルID</param>
	protected virtual string GetSpriteName( uint tableID )
	{
		// The sprite name is the ID as text with "icon" appended.
		return Table.ConvertID.ToString( tableID ) + "icon";
	}

	/// <summary>
	/// アトラスを取得する関数
	/// </summary>
	/// <remarks>
	/// 派生してアトラスの数値が動的に変わるもので呼ばれる
	/// </remarks>
	/// <returns>アトラス</returns>
	/// <param name="tableID">テーブルID</param>
	protected virtual UIAtlas GetAtlas( uint tableID )
	{
		return _spriteIcon.atlas;
	}

	#endregion

	#region 吹き出し表示で必要なパラメータを公開
	/// <summary>
	/// ウインドウマネージャに渡す情報の受け渡し
	/// </summary>
	/// <remarks>
	/// スクロールバー動作時の吹き出しを閉じるときに使用する
	/// 会話イベント等は、会話を飛ばして吹き出しが開いたりすると面倒なので・・・
	/// </remarks>
	/// <returns>必要なパラメータ</returns>
	public Parameter GetParameter()
	{
		// Parameter has no position, unlike ParameterForBalloon, and carries the same ID fields
		// and options array reference.
		return new Parameter( _tableID.value, _managementID.value, _options );
	}

	/// <summary>
	/// 吹き出し表示でイベントを起動するためのパラメータ
	/// </summary>
	/// <remarks>
	/// 座標は定義順のように格納され、キューに詰めています
	/// </remarks>
	public class ParameterForBalloon
	{
		/// <summary>
		/// テーブルID
		/// </summary>
		public uint		_tableID;

		/// <summary>
		/// 管理ID
		/// </summary>
		public uint		_managementID;

		/// <summary>
		/// ワールドのX位置
		/// </summary>
		/// <remarks>
		/// ２倍の座標（切り上げ前の物、少数値）
		/// </remarks>
		public float	_worldPosX;

		/// <summary>
		/// ワールドのY位置
		/// </summary>
		/// <remarks>
		/// ２倍の座標（切り上げ前の物、少数値）
		/// </remarks>
		public float	_worldPosY;

		/// <summary>
		/// 追加情報
		/// </summary>
		public int[]	_options;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="worldPosX">ワールドのX位置</param>
		/// <param name="worldPosY">ワールドのY位置</param>
		/// <param name="tableID">テーブルID</param>
		/// <param name="managementID">管理ID</param>
		/// <param name="options">追加情報</param>
		public ParameterForBalloon(
			float		worldPosX,
			float		worldPosY,
			uint		tableID,
			uint		managementID,
			int[]		options
			)
		{
			_tableID			= tableID;
			_managementID		= managementID;

			_worldPosX			= worldPosX;
			_worldPosY			= worldPosY;

			_options			= options;
		}
	}

	/// <summary>
	/// デッキの中身の情報
	/// </summary>
	/// <remarks>
	/// キャラのIconの情報とか
	/// </remarks>
	public class Parameter
	{
		/// <summary>
		/// テーブルID
		/// </summary>
		public uint		_tableID;

		/// <summary>
		/// 管理ID
		/// </summary>
		public uint		_managementID;

		/// <summary>
		/// 追加情報
		/// </summary>
		public int[]	_options;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="tableID">テーブルID</param>
		/// <param name="managementID">管理ID</param>
		/// <param name="options">追加情報</param>
		public Parameter(
			uint		tableID,
			uint		managementID,
			int[]		options
			)
		{
			_tableID			= tableID;
			_managementID		= managementID;

			_options			= options;
		}
	}
	#endregion


	#region ドラッグスクロール操作をGameObjectにアタッチされたDragScrollViewで補佐させる
	/// <summary>
	/// ドラッグスクロール操作のスクロール先を設定
	/// </summary>
	public void SetDragScrollView(
		UIScrollView	dragTarget
	)
	{
		//	ターゲットがnullならセットしない
		if ( dragTarget == null ) { return; }
		if( _dragScrollView == null ) { _dragScrollView = gameObject.GetComponent<UIDragScrollView>(); }
		//	ドラッグスクロールビューが無く、colliderがあったらコンポーネント生成追加
		if( _dragScrollView == null && gameObject.GetComponent<BoxCollider>() != null )
		{
			_dragScrollView		= gameObject.AddComponent<UIDragScrollView>();
		}
		//	ドラッグスクロールターゲット設定
		if( _dragScrollView != null )
		{
			_dragScrollView.scrollView	= dragTarget;
		}
	}
	#endregion


}

}
}
