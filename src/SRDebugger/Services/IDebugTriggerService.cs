/*
 * Toggles the trigger and gets or sets its PinAlignment position.
 */
using SRF;
using UnityEngine;

namespace SRDebugger.Services
{
	public interface IDebugTriggerService
	{
		bool IsEnabled { get; set; }

		PinAlignment Position { get; set; }
	}
}
