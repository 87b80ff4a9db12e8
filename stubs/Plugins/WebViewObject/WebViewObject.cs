// Stand-in for the unity-webview plugin's WebViewObject (with the game's IsLoadComplate/IsLoadFailed additions).
// There is no web view on this host: a page loads only when it is a file that exists, any other load fails,
// nothing is drawn (a loaded page that is made visible is named on the log) and no keyboard opens.
using System.IO;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public delegate void Callback (string msg);

	Callback _callback;
	bool _loadComplete = false;
	bool _loadFailed = false;
	string _url;

	public bool IsKeyboardVisible { get { return false; } }

	/// <summary>cb gets the messages (link taps) that the page sends.</summary>
	public void Init (Callback cb = null, bool transparent = false, string ua = "")
	{
		_callback = cb;
	}

	public void LoadURL (string url)
	{
		_loadComplete = false;
		_loadFailed = false;
		_url = url;
		if (url != null && url.StartsWith("file://") && File.Exists(url.Substring("file://".Length))) _loadComplete = true;
		else _loadFailed = true;
	}

	public void SetMargins (int left, int top, int right, int bottom) { }

	public void SetVisibility (bool v)
	{
		if (v && _loadComplete) Debug.Log("WebViewObject: shows " + _url);
	}

	public bool IsLoadComplate () { return _loadComplete; }

	public bool IsLoadFailed () { return _loadFailed; }
}
