/*
 * Error dialog with a single OK button that closes it with type 0.
 */
using UnityEngine;
using Evlalin;

namespace Game.Prefab
{
	public class WindowErrorReceive : Evlalin.Window
	{
        public WindowErrorReceive() {
        }

		public void OnClickButtonOK()
		{
			_manager.CloseWindow(0);
		}
	}
}
