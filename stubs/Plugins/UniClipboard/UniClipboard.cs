// Stand-in for the UniClipboard plugin: the clipboard is kept in the process.
public static class UniClipboard
{
	static string _text = "";

	public static void SetText (string str) { _text = str ?? ""; }

	public static string GetText () { return _text; }
}
