using UnityEngine;
using Game;
using Evlalin;

namespace DebugWebView
{
	/// <summary>
	/// <para> WebViewテストのSceneRoot </para>
	/// </summary>
	public class Root : RootMenuSceneRoot
	{
		/// <summary>
		/// Web
		/// </summary>
		private WebViewCtrlJALSATO _componentWebView;

		protected override void Start()
		{
			// The WebViewCtrlJALSATO component must be on the same GameObject, or SetVisible throws.
			_componentWebView = gameObject.GetComponent<WebViewCtrlJALSATO>();
			_componentWebView.SetVisible(true);
		}

		protected override void Update()
		{
		}
	}
}
