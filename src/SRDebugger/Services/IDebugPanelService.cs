/*
 * Panel load, visibility and tab control; ActiveTab is nullable, and VisibilityChanged passes the
 * service and a bool.
 */
using System;

namespace SRDebugger.Services
{
	public interface IDebugPanelService
	{
		event Action<IDebugPanelService, bool> VisibilityChanged;

		bool IsLoaded { get; }

		bool IsVisible { get; set; }

		DefaultTabs? ActiveTab { get; }

		void Unload();

		void OpenTab(DefaultTabs tab);
	}
}
