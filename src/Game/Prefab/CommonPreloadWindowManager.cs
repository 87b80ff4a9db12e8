namespace Game
{
namespace Prefab
{
/// <summary>
/// <para>共通で先読みするウィンドウ</para>
/// The windows that a scene's window manager holds in common, by index of its _windowPrefab.
/// </summary>
public class CommonPreloadWindowManager
{
	public enum WindowType
	{
		NOTICE_DETAIL,
	}
}

}
}
