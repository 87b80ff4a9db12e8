using UnityEngine;

namespace Game
{
namespace Prefab
{
/// <summary>
/// <para>説明吹き出しの基底</para>
/// A balloon is a window of a balloon manager, shown over the icon that was long pressed.
/// </summary>
public class BalloonBase : Evlalin.Window
{
	#region 外部からのイベントメソッド

	/// <summary>
	/// 表示位置設定
	/// </summary>
	/// <param name='x'>X座標(ワールド)</param>
	/// <param name='y'>Y座標(ワールド)</param>
	public void SetPosition(float x, float y)
	{
		// Only x and y move; z keeps the balloon on its own layer.
		transform.position = new Vector3(x, y, transform.position.z);
	}

	#endregion
}
}
}
