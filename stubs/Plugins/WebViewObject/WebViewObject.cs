// Stand-in for the unity-webview plugin's WebViewObject (with the game's IsLoadComplate/IsLoadFailed additions).
// There is no web view on this host: a file:// page loads when the file exists; an http:// page is asked of the
// server stand-in (the address in GAME_SERVER_ADDRESS, as WWW sends it) and loads when it answers 200; any other
// load fails. Nothing is drawn: a loaded page that is made visible is named on the log with what it holds, and no
// keyboard opens.
using System;
using System.IO;
using System.Net.Http;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public delegate void Callback (string msg);

	static readonly HttpClient s_Http = new HttpClient();

	Callback _callback;
	bool _loadComplete = false;
	bool _loadFailed = false;
	string _url;
	string _page;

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
		_page = null;
		if (url != null && url.StartsWith("http://")) { Fetch(url); return; }
		if (url != null && url.StartsWith("file://") && File.Exists(url.Substring("file://".Length))) _loadComplete = true;
		else _loadFailed = true;
	}

	/// <summary>Asks the server stand-in for the page, waiting for its answer (so runs repeat).</summary>
	void Fetch (string url)
	{
		string address = Environment.GetEnvironmentVariable("GAME_SERVER_ADDRESS");
		if (string.IsNullOrEmpty(address)) address = "127.0.0.1:8900";
		int path = url.IndexOf('/', "http://".Length);
		try
		{
			HttpResponseMessage response = s_Http.GetAsync("http://" + address + (path < 0 ? "/" : url.Substring(path))).GetAwaiter().GetResult();
			_page = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
			if (response.IsSuccessStatusCode) _loadComplete = true;
			else _loadFailed = true;
		}
		catch (Exception) { _loadFailed = true; }
	}

	public void SetMargins (int left, int top, int right, int bottom) { }

	public void SetVisibility (bool v)
	{
		if (v && _loadComplete) Debug.Log("WebViewObject: shows " + _url + (_page != null ? " " + _page : ""));
	}

	public bool IsLoadComplate () { return _loadComplete; }

	public bool IsLoadFailed () { return _loadFailed; }
}
